/*
 * Base user control for pages driven by a Manager. It subscribes a page's ProcessManagerEvent to
 * the manager's listener and forwards notifications and the modified flag to it. Each action gets
 * a pair of virtual methods whose defaults do nothing or return false, so a page overrides only
 * what it supports.
 */
using System;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
	public delegate void OnEventFromManager(object sender, MangerEventArgs e );
	public class IPageCtrl : UserControl
	{
		public enum Action : int
		{
			None   ,
			New    ,
			Play   ,
			Open   ,
			Delete ,
			Save   ,
			Sync   ,
		};

		protected bool _bLockDrawings;
		internal Manager _manager;

		public virtual bool BMCanDoAction(Action a)
		{
			return false;
		}

		public void AddListener(Manager manager)
		{
			_manager = manager;
			// Each call adds another subscription, so two calls make ProcessManagerEvent run twice
			// per event until RemoveListener is also called twice.
			_manager._listener += new OnEventFromManager(ProcessManagerEvent);
		}

		public void RemoveListener(Manager manager)
		{
			if (manager != null)
			{ 
				// A new delegate removes the earlier one because delegates compare equal by target
				// and method.
				manager._listener -= new OnEventFromManager(ProcessManagerEvent);
			}
		}

		public Manager Man
		{
			get
			{
				return _manager;
			}
		}

		public bool bModified
		{
			get
			{
				// Needs AddListener to have run first, since Man is dereferenced without a check.
				return Man.bModified;
			}
		}

		public void SetModified()
		{
			Man.SetModified();
		}

		public virtual void Delete()
		{
		}
		public virtual bool CanDelete()
		{
			return false;
		}

		public virtual void Open()
		{
		}
		public virtual bool CanOpen()
		{
			return false;
		}

		public virtual void Save()
		{
		}
		public virtual bool CanSave()
		{
			return false;
		}

		public virtual void Play()
		{
		}
		public virtual bool CanPlay()
		{
			return false;
		}

		public virtual void Modify()
		{
		}
		public virtual bool CanModify()
		{
			return false;
		}

		public virtual void OnTabActivated()
		{ 
		}

		public virtual void PopulateMenuNew(ToolStripDropDown toolStrip)
		{ 
		}

		public virtual void PopulateMenuOpen(ToolStripDropDownButton toolStrip)
		{ 
		}

		internal void Notify(MangerEventArgs.Act e, XXmlNode node )
		{
			if (Man != null)
			{
				Man.Notify(e, node);
			}
		}

		public virtual void ProcessManagerEvent(object sender, MangerEventArgs e) 
		{
		}



	}
}
