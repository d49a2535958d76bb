/*
 * Shows a tool window with one vertical button per manager project; hovering a button loads that
 * project into its dropdown, and clicking a bookmark passes its node to the manager's Play.
 * Manager events for created, opened or deleted projects and for an opened solution rebuild the
 * buttons. Bounds and always-on-top come from the registry on load, and closing saves the bounds
 * and unsubscribes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
	public class FormBar : System.Windows.Forms.Form
	{
		#region Controls

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStrip toolStrip1;

		#endregion
		#region Variables

		private ShareBookmark.Manager _manager = null;

		#endregion
		#region Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(69, 214);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// FormBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(69, 214);
			this.Controls.Add(this.toolStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FormBar";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBar_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		#endregion

		public FormBar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public FormBar(ShareBookmark.Manager manager)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_manager = manager;
			// Paired with the removal in FormBar_FormClosing. A fresh delegate for the same method
			// and instance compares equal, so that removal matches this subscription.
			_manager._listener += new ShareBookmark.OnEventFromManager(ProcessManagerEvent);
		}

		ShareBookmark.Manager Man { get { return _manager; } }

		#region Form

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			try
			{
				Reg	reg = new Reg();
				// The saved bounds may be empty or off-screen; AdjustFormPosition below corrects
				// them.
				// Placed here and by AdjustFormPosition; Mono would centre it again after OnLoad.
				this.StartPosition = FormStartPosition.Manual;
				this.Bounds = reg.ToolbarBounds;
				this.TopMost = reg.AlwaysOnTop;

				// With false, bounds that pass the on-screen check stay where they were saved
				// rather than being centred.
				AdjustFormPosition(false);

				Populate();
			}
			catch (System.Exception ex)
			{
				// A failure while reading settings or building buttons is shown in a message box,
				// and the form still opens.
				MessageBox.Show(this, ex.Message, "ShareBookmark");
			}
		}

		/// <summary>
		/// Accepts the bounds only if they lie wholly inside one screen's working area and measure
		/// at least 45 by 70, and the loop stops at the first screen that holds them. Otherwise the
		/// window becomes 75 by 250 and is centred; for example, an empty saved rectangle fails the
		/// width test and is replaced.
		/// </summary>
		private void AdjustFormPosition(bool bCenter)
		{
			bool		bInside = false;
			Screen[]	screens = Screen.AllScreens;

			for (int k = 0; k < screens.Length && !bInside; k++)
			{
				Screen screen = screens[k];
				Rectangle r = screen.WorkingArea;

				bInside = 
					this.Bounds.Left >= r.Left &&
					this.Bounds.Top >= r.Top &&
					this.Bounds.Right <= r.Right &&
					this.Bounds.Bottom <= r.Bottom &&
					this.Bounds.Width >= 45 &&
					this.Bounds.Height >= 70;
			}

			if (!bInside)
			{
				Rectangle rect = new Rectangle(0, 0, 75, 250);
				this.Bounds = rect;
				this.CenterToScreen();
				return;
			}
			
			if (bCenter)
			{
				this.CenterToScreen();
			}
		}

		#endregion

		#region Populate

		private void Populate()
		{
			toolStrip1.SuspendLayout();
			// Clearing drops any dropdowns built by earlier hovers, so they are built again on the
			// next hover.
			toolStrip1.Items.Clear();

			if (Man.Projects != null)
			{
				foreach (XXmlNode n in Man.Projects)
				{
					Add(n);
				}
			}

			toolStrip1.ResumeLayout();
		}

		private void Add(BiConnection.XXmlNode n)
		{
			if (n == null)
				return;

			System.Windows.Forms.ToolStripDropDownButton	button = new System.Windows.Forms.ToolStripDropDownButton();
				
			button.ShowDropDownArrow = false;
			button.RightToLeft = RightToLeft.Yes;
			button.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			button.Name = n.NodeName;
			button.Size = new System.Drawing.Size(83, 17);
			button.Text = n.NodeName;

			button.Tag = n;
		
			button.MouseEnter += new System.EventHandler(this.OnMouseEnter);
	
			toolStrip1.Items.Add(button);
		}

		private void OnMouseEnter(object sender, EventArgs e)
		{
			ToolStripDropDownItem	button = sender as ToolStripDropDownItem;
			// The dropdown is built once per button: a filled one means the project was already
			// loaded.
			if (button.DropDown.Items.Count > 0) return;

			BiConnection.XXmlNode n = button.Tag as BiConnection.XXmlNode;

			BiConnection.TXmlDoc	doc = Man.LoadProject(n);

			MenuBuilder menu = new MenuBuilder(doc, n, new System.EventHandler(this.PlayMenuItem_Click));
			// Fills the button's dropdown with the project's bookmark tree and sets its text to
			// the project name, and bookmark items call PlayMenuItem_Click.
			menu.ShowBookmarkMenuTray(button);
		}

		#endregion 

		#region Events

		protected override void OnGotFocus(System.EventArgs e)
		{
			Console.WriteLine("FOCUS(" + (++step) + ")");
		}

		private void PlayMenuItem_Click(object sender, System.EventArgs e)
		{
			// at the point Profiles has been changed, WinForm event "Checked" is lost

			ToolStripMenuItem	menuItem = sender as ToolStripMenuItem;
			if (menuItem != null)
			{
				// The Tag holds the bookmark node that MenuBuilder attached to the item.
				BiConnection.XXmlNode n = menuItem.Tag as BiConnection.XXmlNode;
				Man.Play(n);
			}
		}

		public void ProcessManagerEvent(object sender, ShareBookmark.MangerEventArgs e)
		{
			// Events raised off the UI thread are passed to it with Invoke, which waits until this
			// method has run again there.
			if (this.InvokeRequired)
			{
				ShareBookmark.OnEventFromManager d = new ShareBookmark.OnEventFromManager(ProcessManagerEvent);
				this.Invoke(d, new object[] { sender, e });
				return;
			}

			switch (e.Event)
			{
				case ShareBookmark.MangerEventArgs.Act.ProjectCreated:
				case ShareBookmark.MangerEventArgs.Act.ProjectOpened:
				case ShareBookmark.MangerEventArgs.Act.ProjectDeleted:
				case ShareBookmark.MangerEventArgs.Act.SolutionOpened:		
				Populate();
				break;

				default:
				break;
			}
		}

		#endregion

		#region Private Stuff

		private int step = 0;

		private void FormBar_FormClosing(object sender, FormClosingEventArgs e)
		{
			Reg	reg = new Reg();
			// Only the bounds are saved here; AlwaysOnTop is only read in OnLoad.
			reg.ToolbarBounds = this.Bounds;
			
			_manager._listener -= new ShareBookmark.OnEventFromManager(ProcessManagerEvent);
		}

		#endregion
	}
}
