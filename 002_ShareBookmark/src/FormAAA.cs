/*
 * Main window showing the manager's bookmark document in a tree. The constructor that takes a
 * Manager subscribes to its events. Loading the form asks Utils and then the manager to load. A
 * ProjectOpened event, handled on the UI thread, rebinds the tree to the manager.
 */
using System;
using System.Windows.Forms;

namespace ShareBookmark
{
	public partial class FormAAA : Form
	{
		private Manager _manager;

		public FormAAA()
		{
			InitializeComponent();
		}

		public FormAAA(Manager manager)
		{
			InitializeComponent();
			_manager = manager;
			_manager._listener += new OnEventFromManager(ProcessManagerEvent);
		}


		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The manager no longer calls into this window once it is closed.
			if (_manager != null)
				_manager._listener -= new OnEventFromManager(ProcessManagerEvent);
			base.OnFormClosed(e);
		}

		private void FormAAA_Load(object sender, EventArgs e)
		{
			Utils.Load();
			_manager.Load();
		}

		private void Populate()
		{
			tTreeView.Show(_manager);
		}

		public void ProcessManagerEvent(object sender, MangerEventArgs e)
		{
			// Events can arrive from another thread. Invoke reruns this handler on the window's
			// thread and waits for it, because controls may only be touched there.
			if (this.InvokeRequired)
			{
				OnEventFromManager d = new OnEventFromManager( ProcessManagerEvent );
				this.Invoke(d, new object[] { sender, e });
			}
			else
			{
				switch(e.Event)
				{
					case MangerEventArgs.Act.ProjectOpened   : Populate(); break;
					default : break;
				}
			}
		}

		private void tTreeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			TreeView tView = (TreeView)sender;
			TTreeNode node = e.Item as TTreeNode;

			tView.SelectedNode = node;
			if (node != null)
			{
				tView.DoDragDrop(node.Clone(), DragDropEffects.All);
			}
		}


	}
}
