/*
 * A sizable tool window, kept off the taskbar, holding only a docked IETreeView; the constructor
 * builds the layout and OnLoad then fills the tree.
 */
using System;
using System.Windows.Forms;

namespace ShareBookmark
{
	/// <summary>
	/// Shows the Internet Explorer Favorites as a tree whose nodes are dragged onto the Bookmarks
	/// tree.
	/// </summary>
	public class FormImportIe : System.Windows.Forms.Form
	{
		private ShareBookmark.IETreeView treeView;

		public FormImportIe()
		{
			InitializeComponent();
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// Load runs once, just before the window is first shown.
			treeView.LoadFavorites();
		}

		private void InitializeComponent()
		{
			this.treeView = new ShareBookmark.IETreeView();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.HideSelection = false;
			this.treeView.Name = "treeView";
			// 
			// FormImportIe
			// 
			this.ClientSize = new System.Drawing.Size(250, 350);
			this.Controls.Add(this.treeView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FormImportIe";
			this.ShowInTaskbar = false;
			this.Text = "Import from Internet Explorer";
			this.ResumeLayout(false);
		}
	}
}
