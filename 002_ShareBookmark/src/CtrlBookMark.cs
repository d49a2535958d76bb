/*
 * Edits one bookmark project as a tree, with two text boxes below it for the selected node's name
 * and URL. Selecting a node loads its name and URL into the boxes and stores its ID on Man. Typing
 * in a box writes straight back to the selected node and calls SetModified. While the code fills
 * the boxes itself, _bLockDrawings is set so the TextChanged handlers skip those writes. Manager
 * events are moved onto the UI thread and rebuild the tree through ShowProject, and CanNew,
 * CanDelete and CanPlay decide both which menu items are enabled and whether the actions run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BiConnection;

namespace ShareBookmark
{
	public class CtrlBookMark : IPageCtrl
	{
		private System.ComponentModel.IContainer components;
		private ShareBookmark.TTreeView treeView;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem playToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addFolderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addDocumentToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;

		// Dispose overriden
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		// Component Designer generated method - do not modify
		// its contents with the code editor.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.treeView = new ShareBookmark.TTreeView();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.playToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.addFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addDocumentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxDescription.Location = new System.Drawing.Point(0, 220);
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(150, 20);
			this.textBoxDescription.TabIndex = 2;
			this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
			// 
			// textBoxName
			// 
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxName.Location = new System.Drawing.Point(0, 194);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(150, 20);
			this.textBoxName.TabIndex = 1;
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			// 
			// treeView
			// 
			this.treeView.AllowDrop = true;
			this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.treeView.ContextMenuStrip = this.contextMenuStrip;
			this.treeView.HideSelection = false;
			this.treeView.ImageIndex = 0;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(150, 188);
			this.treeView.TabIndex = 0;
			this.treeView.DoubleClick += new System.EventHandler(this.treeView_DoubleClick);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyUp);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playToolStripMenuItem,
            this.toolStripSeparator1,
            this.addFolderToolStripMenuItem,
            this.addDocumentToolStripMenuItem,
            this.toolStripSeparator2,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator3,
            this.deleteToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(156, 198);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// playToolStripMenuItem
			// 
			this.playToolStripMenuItem.Name = "playToolStripMenuItem";
			this.playToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.playToolStripMenuItem.Text = "Play";
			this.playToolStripMenuItem.Click += new System.EventHandler(this.playToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(152, 6);
			// 
			// addFolderToolStripMenuItem
			// 
			this.addFolderToolStripMenuItem.Name = "addFolderToolStripMenuItem";
			this.addFolderToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.addFolderToolStripMenuItem.Text = "New Folder";
			this.addFolderToolStripMenuItem.Click += new System.EventHandler(this.addFolderToolStripMenuItem_Click);
			// 
			// addDocumentToolStripMenuItem
			// 
			this.addDocumentToolStripMenuItem.Name = "addDocumentToolStripMenuItem";
			this.addDocumentToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.addDocumentToolStripMenuItem.Text = "New Bookmark";
			this.addDocumentToolStripMenuItem.Click += new System.EventHandler(this.addDocumentToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(152, 6);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.pasteToolStripMenuItem.Text = "Paste";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(152, 6);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// cutToolStripMenuItem
			// 
			this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
			this.cutToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.cutToolStripMenuItem.Text = "Cut";
			this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
			// 
			// CtrlBookMark
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.treeView);
			this.Name = "CtrlBookMark";
			this.Size = new System.Drawing.Size(150, 243);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public CtrlBookMark()
		{
			InitializeComponent();
		}

		//-------------------------------------------------------------------------
		// IPageCtrl overrites
		//-------------------------------------------------------------------------

		public override bool BMCanDoAction(IPageCtrl.Action a) 
		{
			// Any action not matched below reports false, so the caller treats it as unavailable.
			switch(a) 
			{
			case IPageCtrl.Action.Save:
				return CanSave();
			case IPageCtrl.Action.New:
				return CanNew();
			case IPageCtrl.Action.Delete:
				return CanDelete();
			case IPageCtrl.Action.Play:
				return CanPlay();
			default:
				return false;
			}
		}

		public override void Save() 
		{
			Man.SaveProject();
		}

		public override bool CanSave()
		{
			return true;
		}

		public override void OnTabActivated()
		{
			Man.OnPrepare();
			Console.WriteLine(Name + "::OnActivated");
			Man.OnGUIActivated();
		}

		private bool ShowProject()
		{
			// Raised so that clearing the boxes and selecting a node below do not rename nodes or
			// change URLs through the TextChanged handlers.
			_bLockDrawings = true;

			treeView.Show(Man);
			textBoxDescription.Text = "";
			textBoxName.Text = "";

			// Restores the selection stored by treeView_AfterSelect; when that ID is not in the
			// shown project, the root is selected so CanNew has a folder to add under.
			treeView.SelectNode(Man.SelectedNodeID);
			if(treeView.SelectedNode == null)
				treeView.SelectNode(treeView.RootNode);

			_bLockDrawings = false;

			return true;
		}

		public override void Play() 
		{
			TTreeNode node = treeView.ActiveNode; 
			// Folders are not played, also on a double click, which no menu state guards.
			if(CanPlay()) {
				Man.Play(node.NodeURL);
			}
		}

		public override bool CanPlay()
		{
			TTreeNode node = treeView.ActiveNode; 
			// A null node means nothing is selected; folders hold bookmarks and have nothing to
			// play.
			return node != null && !node.IsFolder;
		}

		public override void PopulateMenuOpen(ToolStripDropDownButton toolStrip)
		{
			// The using block disposes the builder after the menu is filled;
			// OpenProjectMenuItem_Click reads the clicked item's Tag as the project node to open.
			using(MenuBuilder MB = new MenuBuilder(Man, OpenProjectMenuItem_Click))
			{
				MB.ShowOpenProfileMenu(toolStrip);
			}
		}

		private void OpenProjectMenuItem_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem mi = sender as ToolStripMenuItem;

			if(mi != null) 
			{
				XXmlNode url = mi.Tag as XXmlNode;
				Man.OpenProject(url);
			}
		}

		public override void PopulateMenuNew(ToolStripDropDown toolStrip)
		{
			ToolStripMenuItem mi;

			mi = new ToolStripMenuItem();
			mi.Name = "newFolderToolStripMenuItem";
			mi.Size = new System.Drawing.Size(157, 22);
			mi.Text = "New Folder";
			// Enabled is fixed when the drop-down is filled, from the selection at that moment;
			// NewFolder and NewDoc check CanNew again when clicked.
			mi.Enabled = CanNew();
			mi.Click += new System.EventHandler(NewFolderMenuItem_Click);
			toolStrip.Items.Add(mi);

			mi = new ToolStripMenuItem();
			mi.Name = "newDocumentToolStripMenuItem";
			mi.Size = new System.Drawing.Size(157, 22);
			mi.Text = "New Bookmark";
			mi.Enabled = CanNew();
			mi.Click += new System.EventHandler(NewDocumentMenuItem_Click);
			toolStrip.Items.Add(mi);
		}

		private void PlayMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem mi = sender as ToolStripMenuItem;

			if(mi != null) 
			{
				XXmlNode url = mi.Tag as XXmlNode;
				Man.Play(url);
			}
		}

		public void NewFolder()
		{
			if(!CanNew()) return;

			TTreeNode node = treeView.AddNew(TNodeType.Folder, "NewFolder");

			// Selecting the new node fires treeView_AfterSelect, which loads its placeholder name
			// into textBoxName; focusing the box lets the user type the real name at once.
			treeView.SelectedNode = node;
			
			textBoxName.Focus();
		}

		public void NewDoc()
		{
			if(!CanNew()) return;

			TTreeNode node = treeView.AddNew(TNodeType.Document, "NewBookmark");
			treeView.SelectedNode = node;
			textBoxName.Focus();
		}

		public bool CanNew() 
		{
			// Only a selected folder can take new children, so New is refused with nothing
			// selected or a bookmark selected.
			return treeView.ActiveNode != null && treeView.ActiveNode.IsFolder;
		}

		public override void Delete() 
		{
			if(!CanDelete()) return;

			TTreeNode node = treeView.ActiveNode;
			if(node == null) return;

			string msg = "Are you sure you want to delete node '" + node.NodeName + "'?";

			// Any answer but Yes cancels the delete.
			if(MessageBox.Show(this, msg, "Confirmation", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question)
				!= System.Windows.Forms.DialogResult.Yes
				) return;

			node.RemoveNode();

			SetModified();
		}

		public override bool CanDelete()
		{
			TTreeNode rootNode = treeView.RootNode;
			TTreeNode activeNode = treeView.ActiveNode;
			// The root cannot be deleted or cut, so the tree keeps its top folder.
			return activeNode != null && activeNode != rootNode;
		}

		public override void ProcessManagerEvent(object sender, MangerEventArgs e)
		{
			// Manager events can be raised off the UI thread; Invoke re-runs this method on the
			// control's thread and waits until it returns.
			if(InvokeRequired)
			{
				OnEventFromManager d = new OnEventFromManager(ProcessManagerEvent);
				Invoke(d, new object[] { sender, e });
			}
			else
			{
				switch(e.Event)
				{
				// Opening a project, deleting one or changing the FTP login all rebuild the tree;
				// other events are ignored here.
				case MangerEventArgs.Act.ProjectOpened:
					ShowProject();
					break;
				case MangerEventArgs.Act.ProjectDeleted:
				case MangerEventArgs.Act.FtpLoginChanged:
					ShowProject();
					break;
				}
			}
		}

		//-----------------------------------------

		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TTreeNode node = treeView.ActiveNode;

			if(node == null) return;

			// Set while the boxes are filled from the node, so their TextChanged handlers do not
			// write the same values back and call SetModified.
			_bLockDrawings = true;

			textBoxDescription.Text = node.NodeURL;
			textBoxName.Text = node.NodeName;

			// Kept by ID so ShowProject can select the same node again after the tree is rebuilt.
			Man.SelectedNodeID = node.NodeID;

			_bLockDrawings = false;
		}

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			if(_bLockDrawings) return;

			TTreeNode node = treeView.ActiveNode;
			if(node == null) return;

			TextBox tb = sender as TextBox;

			node.NodeName = tb.Text;

			SetModified();
		}

		private void textBoxDescription_TextChanged(object sender, System.EventArgs e)
		{
			if(_bLockDrawings) return;

			TTreeNode node = treeView.ActiveNode;
			if(node == null) return;

			TextBox tb = sender as TextBox;

			// The lower box edits the node's URL, the value Play passes to Man.
			node.NodeURL = tb.Text;

			SetModified();
		}

		private void treeView_DoubleClick(object sender, System.EventArgs e)
		{
			Play();
		}

		private void treeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Delete)	Delete();
		}

		private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A right-click selects the node under the cursor first, so every check below refers
			// to it; over empty space the previous selection stays.
			TTreeNode node = treeView.GetNodeUnderCursor();
			if(node != null)
				treeView.SelectNode(node);

			deleteToolStripMenuItem.Enabled = CanDelete();
			playToolStripMenuItem.Enabled  = CanPlay();
			addFolderToolStripMenuItem.Enabled = CanNew();
			addDocumentToolStripMenuItem.Enabled  = CanNew();

			// Paste looks at the node under the cursor, not the active node, so it is disabled
			// when the menu opens over empty space.
			pasteToolStripMenuItem.Enabled = node != null && node.CanPasteFromClipboard();
			// An empty tree has no node to copy.
			copyToolStripMenuItem.Enabled = treeView.ActiveNode != null;
			// Cut removes the node, so it follows the delete rule and is disabled on the root.
			cutToolStripMenuItem.Enabled = CanDelete();
		}

		private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Delete();
		}

		private void playToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Play();
		}

		private void addFolderToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			NewFolder();
		}

		private void addDocumentToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			NewDoc();
		}

		private void NewFolderMenuItem_Click(object sender, System.EventArgs e)
		{
			NewFolder();
		}

		private void NewDocumentMenuItem_Click(object sender, System.EventArgs e)
		{
			NewDoc();
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TTreeNode node = treeView.ActiveNode;
			node.CopyToClipboard();
		}

		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TTreeNode node = treeView.ActiveNode;
			// The item is enabled only when Opening found a node under the cursor and selected it,
			// so ActiveNode is that node.
			node.PasteFromClipboard();
			SetModified();
		}

		private void cutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TTreeNode node = treeView.ActiveNode;
			// Copied before removal so the clipboard keeps the node; unlike Delete, no
			// confirmation is asked.
			node.CopyToClipboard();
			node.RemoveNode();
			SetModified();
		}
	}	
}
