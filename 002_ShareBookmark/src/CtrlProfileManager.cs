/*
 * Shows the profiles in a list view and passes each user action to the shared Man object: menu
 * clicks, the Delete key and label edits. Man does the create, open, rename, delete and save work.
 * Man reports results back through ProcessManagerEvent, which moves onto the UI thread and
 * rebuilds the whole list rather than editing it in place. The menu helpers walk the solution's
 * node tree and store each node in the item's Tag, so one shared click handler can open whichever
 * node was chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
    public class CtrlProfileManager : IPageCtrl
    {
        #region Private data
        /// <summary>
        /// Owns the context menu; it is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TListView listViewProjects;
        private System.Windows.Forms.ContextMenuStrip contextMenuProjects;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem newProfileToolStripMenuItem;
        /// <summary>
        /// Holds the single 32x32 icon used for every large-icon item.
        /// </summary>
        private ImageList _imageList = new ImageList();
        /// <summary>
        /// Joined straight onto Reg.AppImagesFolder with no separator, so that folder value has to
        /// end in a path separator.
        /// </summary>
        private string sFileName = "file-icon32.png";
        #endregion
        public CtrlProfileManager()
        {
            // Has to run first, because the try block below assigns to listViewProjects, which is
            // created here.
            InitializeComponent();
            try  // Wrapped in a try block for maximum robustness.
            {
                // Tuned for 32x32 icons.
                _imageList.ImageSize = new Size(32, 32);
                string s = Reg.AppImagesFolder + sFileName;
                _imageList.Images.Add(Image.FromFile(s));
                // If the file is missing or unreadable, Image.FromFile throws before this line,
                // the empty catch swallows it, and the list view is left without a large image
                // list.
                listViewProjects.LargeImageList = _imageList;
            }
            catch {}
        }

        #region IPageCtrl interface implementation
        /// <summary>
        /// New is always available and Save always is too, through CanSave. Delete depends on the
        /// list view's selection, and every other action is reported as unavailable.
        /// </summary>
        public override bool BMCanDoAction(Action a) {
            switch (a)
            {
                case Action.New:    return true;
                case Action.Save:   return CanSave();
                case Action.Delete: return CanDelete();
                default:            return false;
            }
        }

        /// <summary>
        /// Man.OnPrepare runs before Man.OnGUIActivated; the console line only traces the
        /// activation.
        /// </summary>
        public override void OnTabActivated() {
            Man.OnPrepare();
            Console.WriteLine(Name + "::OnActivated");
            Man.OnGUIActivated();
        }

        public override void Save() {
            Man.SaveSolution();
        }

        /// <summary>
        /// CanDelete is checked again because the Delete key and the context menu also reach this
        /// method. Any exception is shown in a message box, and the list is refreshed later through
        /// the ProjectDeleted event rather than here.
        /// </summary>
        public override void Delete() {
            try
            {
                if (!CanDelete()) return;
                XXmlNode xEntry = SelectedProject();
                if (xEntry != null)
                {
                    string sMsg = "Are you sure you want to delete the project '" + xEntry.NodeName + "'?";
                    // Any answer other than Yes leaves the project untouched.
                    if (MessageBox.Show(this, sMsg, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                    Man.DeleteProject(xEntry);
                }
            } catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }
        
        public override bool CanDelete() {
            return listViewProjects.CanDelete();
        } //[end] bool CanDelete()

        public override bool CanOpen() {
            return listViewProjects.CanOpen();
        } //[end] bool CanOpen()

        public bool CanEdit() {
            return listViewProjects.CanEdit();
        } //[end] bool CanEdit()

        /// <summary>
        /// Always true, so Save is always offered.
        /// </summary>
        public override bool CanSave() { return true; }

        /// <summary>
        /// Does nothing when the list view reports that nothing can be opened; otherwise the
        /// selected node goes to Man.
        /// </summary>
        public override void Open() {
            if (!CanOpen()) return;
            Man.OpenProject(SelectedProject());
        } //[end] Open()
        #endregion

        #region Utilities
        /// <summary>
        /// Rebuilds every item from Man; ProcessManagerEvent calls it after deletes, solution loads
        /// and login changes.
        /// </summary>
        private void Populate()     { listViewProjects.Populate(Man); }
        private XXmlNode Get(ListViewItem item) { return listViewProjects.Get(item); }
        private XXmlNode SelectedProject()      { return listViewProjects.SelectedProject(); }
        private void SelectProject(XXmlNode node) { listViewProjects.SelectProject(node); }
        private void EditProject(XXmlNode node)   { listViewProjects.EditProject(node); }
        private void Edit() { listViewProjects.Edit(); }

        /// <summary>
        /// Only asks Man to create the project. The new node comes back through the ProjectCreated
        /// event, which opens it and starts label editing.
        /// </summary>
        public void New()
        {
            try
            {
                Man.CreateNewProject();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Adds one item per child of xmlparent, then recurses into that child so the submenus
        /// follow the tree's depth. Example: a top node holding folder A, which holds P1, gives
        /// item "A" with no click handler and a submenu holding "P1", which opens on click.
        /// </summary>
        public void ShowProjectsMenu(XXmlNode activeNode, XXmlNode xmlparent, ToolStripItemCollection dropDown)
        {
            foreach (XXmlNode xn in xmlparent.ChildNodes)
            {
                ToolStripMenuItem tsmi = new ToolStripMenuItem();
                tsmi.Name = "ProjectMenuItem";
                tsmi.Size = new System.Drawing.Size(163, 22);
                tsmi.Text = xn.NodeName;
                tsmi.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
                // Folders are not openable.
                if (!xn.IsType(TNodeType.Folder))
                    tsmi.Click += new System.EventHandler(this.OpenProjectMenuItem_Click);

                // the node of each menu item will be used by some event handlers and must be stored somehow 
                tsmi.Tag = xn;
                // Matches by NodeID rather than by reference, so a different node object with the
                // same ID still gets the check mark.
                if (activeNode != null)
                    if (xn.NodeID == activeNode.NodeID) tsmi.Checked = true;

                dropDown.Add(tsmi);

                // and do the same wiht this node
                ShowProjectsMenu(activeNode, xn, tsmi.DropDownItems);
            }
        }

        /// <summary>
        /// Turns the given item into the "Activate Profile" submenu. Clearing its old entries first
        /// keeps repeated calls from piling up duplicates.
        /// </summary>
        public void ShowProjectsMenu(ToolStripMenuItem Item)
        {
            TXmlDoc xdSln = Man.SolutionDoc;
            XXmlNode xnTop = xdSln.TopNode;
            // Returning here leaves the item's existing drop-down unchanged.
            if (xnTop == null) return;
            XXmlNode xnActiveProject = Man.ActiveProject;

            Item.DropDownItems.Clear();
            Item.Name = "ProjectMenuItem";
            Item.Size = new System.Drawing.Size(163, 22);
            Item.Text = "Activate Profile";
            Item.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;

            ShowProjectsMenu(xnActiveProject, xnTop, Item.DropDownItems);
        } //[end] ProjectsMenu

        #endregion Utilities

        #region IPageCtrl Protected Utilities
        /// <summary>
        /// Passes MenuBuilder the same click handler that ShowProjectsMenu uses, so its items open
        /// projects the same way; the using block disposes the builder.
        /// </summary>
        public override void PopulateMenuOpen(ToolStripDropDownButton toolStrip)   {
            using (MenuBuilder builder = new MenuBuilder(Man, new System.EventHandler(OpenProjectMenuItem_Click)))
            {
                builder.ShowOpenProfileMenu(toolStrip);
            }
        }

        /// <summary>
        /// Adds one enabled "New Profile" entry that leads to New.
        /// </summary>
        public override void PopulateMenuNew(ToolStripDropDown toolStrip)
        {
            ToolStripMenuItem tsmi;

            // 
            // newPrfileToolStripMenuItem
            // 
            tsmi = new ToolStripMenuItem();
            tsmi.Name = "newPrfileToolStripMenuItem";
            tsmi.Size = new System.Drawing.Size(157, 22);
            tsmi.Text = "New Profile";
            tsmi.Enabled = true;
            tsmi.Click += new System.EventHandler(this.newProfileToolStripMenuItem_Click);
            toolStrip.Items.Add(tsmi);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Handle a project menu event
        /// </summary>
        private void OpenProjectMenuItem_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // Tag was set to the item's node when the menu was built.
                var node = item.Tag as XXmlNode;
                Man.OpenProject(node);
            }
        }

        private void newProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            New();
        }

        /// <summary>
        /// Whitespace-only text skips Man, so the item text is reset to the node's current name.
        /// For example, "  " trims to length 0, no rename happens, and the old name is shown again.
        /// If the returned node is null, the item is left as it is.
        /// </summary>
        private void RenameProject(ref ListViewItem item, string sLabel)
        {
            XXmlNode node = Get(item);
            if ((sLabel != null) && (sLabel.Trim().Length > 0))
            {
                node = Man.RenameProject(sLabel, node);
            }
            if (node != null)
            {
                item.Text = node.NodeName;
                SelectProject(node);
            }
        } //[end] RenameProject

        /// <summary>
        /// Manager events may arrive off the UI thread. In that case this method calls itself again
        /// through Invoke on the control's thread and returns, so the switch only ever runs on the
        /// UI thread.
        /// </summary>
        public override void ProcessManagerEvent(object sender, MangerEventArgs e)
        {
            // invoke if required
            if (InvokeRequired)
            {
                OnEventFromManager d = ProcessManagerEvent;
                // Invoke blocks the calling thread until the UI thread has handled the event.
                Invoke(d, new Object[] { sender, e } );
                return;
            }

            switch (e.Event)
            {
                case MangerEventArgs.Act.ProjectDeleted:
                case MangerEventArgs.Act.SolutionOpened:
                case MangerEventArgs.Act.FtpLoginChanged:
                    Populate(); 
                    break;
                // The new node is opened before the list is rebuilt. Label editing starts only
                // when this control's tab page is the selected tab of its TabControl.
                case MangerEventArgs.Act.ProjectCreated:
                    {
                        // open new project after creation
                        var newItem = e.Node;
                        Man.OpenProject(newItem);
                        Populate();

                        // edit label if displayed
                        var page = this.Parent as System.Windows.Forms.TabPage;
                        var tabControl = page.Parent as System.Windows.Forms.TabControl;
                        if (tabControl.SelectedTab == page)
                            EditProject(newItem);
                    }

                    break;

                // An opened project needs no change to the list.
                case MangerEventArgs.Act.ProjectOpened:
                    break;
            }
        }

        private void listViewProjects_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem lvItem = (sender as System.Windows.Forms.ListView).Items[e.Item];
            // Cancelling keeps the list view from applying the typed text itself. RenameProject
            // then sets the text from the node Man returns, so the shown name matches the stored
            // one.
            e.CancelEdit = true;

            // Mono hands over the label with the line break of the Enter that ended the edit.
            RenameProject(ref lvItem, e.Label == null ? null : e.Label.TrimEnd('\r', '\n'));
        }

        /// <summary>
        /// The Delete key leads to the same confirmed deletion as the context menu.
        /// </summary>
        private void listViewProjects_KeyUp(object sender, KeyEventArgs keyEvent)
        {
            if (keyEvent.KeyCode == Keys.Delete) { Delete(); }
        }
        #endregion
        #region Designer Events
        /// <summary>
        /// Each entry is enabled from the current selection every time the menu opens; New Profile
        /// is never disabled.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            deleteToolStripMenuItem.Enabled   = CanDelete();
            renameToolStripMenuItem.Enabled   = CanEdit();
            activateToolStripMenuItem.Enabled = CanOpen();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Delete();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Edit();
        }

        private void activateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open();
        }

        private void newProfileToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            New();
        }
        #endregion

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The list view fills the control and uses single selection. LabelEdit is enabled so that
        /// AfterLabelEdit fires, and the context menu entries are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listViewProjects = new ShareBookmark.TListView();
            this.contextMenuProjects = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.activateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuProjects.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewProjects
            // 
            this.listViewProjects.AllowDrop = true;
            this.listViewProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewProjects.ContextMenuStrip = this.contextMenuProjects;
            this.listViewProjects.LabelEdit = true;
            this.listViewProjects.Location = new System.Drawing.Point(0, 0);
            this.listViewProjects.MultiSelect = false;
            this.listViewProjects.Name = "listViewProjects";
            this.listViewProjects.Size = new System.Drawing.Size(176, 194);
            this.listViewProjects.TabIndex = 0;
            this.listViewProjects.UseCompatibleStateImageBehavior = false;
            this.listViewProjects.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewProjects_AfterLabelEdit);
            this.listViewProjects.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewProjects_KeyUp);
            // 
            // contextMenuStrip
            // 
            this.contextMenuProjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activateToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator1,
            this.newProfileToolStripMenuItem});
            this.contextMenuProjects.Name = "contextMenuStrip";
            this.contextMenuProjects.Size = new System.Drawing.Size(140, 98);
            this.contextMenuProjects.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // activateToolStripMenuItem
            // 
            this.activateToolStripMenuItem.Name = "activateToolStripMenuItem";
            this.activateToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.activateToolStripMenuItem.Text = "Activate";
            this.activateToolStripMenuItem.Click += new System.EventHandler(this.activateToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(136, 6);
            // 
            // newProfileToolStripMenuItem
            // 
            this.newProfileToolStripMenuItem.Name = "newProfileToolStripMenuItem";
            this.newProfileToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.newProfileToolStripMenuItem.Text = "New Profile";
            this.newProfileToolStripMenuItem.Click += new System.EventHandler(this.newProfileToolStripMenuItem_Click_1);
            // 
            // CtrlProfileManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listViewProjects);
            this.Name = "CtrlProfileManager";
            this.Size = new System.Drawing.Size(176, 194);
            this.contextMenuProjects.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
