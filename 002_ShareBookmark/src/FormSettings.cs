/*
 * Settings dialog that copies three options into checkboxes and writes changes back: always-on-top
 * goes to the registry, while work-offline and auto-sync go to the manager. When built it
 * subscribes itself and its login page to manager events. On closing it saves pending changes,
 * then unsubscribes both.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ShareBookmark
{
	public partial class FormSettings : Form
	{
		internal Manager	_manager;
		private	Reg reg = new Reg();

		public FormSettings(Manager manager)
		{
			// Assigned before the checkboxes are set below. Turning a box from unchecked to
			// checked there fires its CheckedChanged handler, which reads Man.
			_manager = manager;

			InitializeComponent();

			checkBoxAlwaysOnTop.Checked = reg.AlwaysOnTop;
			checkBoxWorkOffline.Checked = _manager.bWorkOffline;
			checkBoxAutoSync.Checked    = _manager.bAutoSync;


			ctrlRStorage.AddListener(manager);
			_manager._listener += new OnEventFromManager(ProcessManagerEvent);
		}

		public Manager Man
		{
			get
			{
				return _manager;
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UpdateStatus();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			Utils.SaveModified();
			// The manager no longer calls into this window or its login page once it is closed.
			ctrlRStorage.RemoveListener(_manager);
			_manager._listener -= new OnEventFromManager(ProcessManagerEvent);
			base.OnFormClosing(e);
		}

		public void ProcessManagerEvent(object sender, MangerEventArgs e)
		{
			// Manager events may come from another thread, so Invoke replays this call on the
			// dialog's thread.
			if (this.InvokeRequired)
			{
				OnEventFromManager d = new OnEventFromManager(ProcessManagerEvent);
				this.Invoke(d, new object[] { sender, e });
			}
			else
			{
				switch(e.Event)
				{
					case MangerEventArgs.Act.WorkOfflineChanged  :
						UpdateStatus();
						break;

					default : break;
				}
			}
		}

		private void UpdateStatus()
		{
		}

		private void checkBoxAlwaysOnTop_CheckedChanged(object sender, EventArgs e)
		{
			bool check = checkBoxAlwaysOnTop.Checked;
			// Written through a key opened now: under Mono a key opened before another handle on it
			// was closed (a sync's Utils.Save) writes nothing.
			using (Reg reg = new Reg())
				reg.AlwaysOnTop = check;
			if (Man != null)
			{
				Man.Notify(MangerEventArgs.Act.AlwaysOnTopChanged,null);
			}
		}

		private void checkBoxWorkOffline_CheckedChanged(object sender, EventArgs e)
		{
			if (Man != null )
			{
				Man.bWorkOffline      = checkBoxWorkOffline.Checked;

				Man.Notify(MangerEventArgs.Act.WorkOfflineChanged,  null);
			}
		}

		private void checkBoxAutoSync_CheckedChanged(object sender, EventArgs e)
		{
			// Unlike the other two boxes, this one only stores the flag and notifies no listener.
			if (Man != null)
			{
				Man.bAutoSync = checkBoxAutoSync.Checked;
			}
		}

	}
}
