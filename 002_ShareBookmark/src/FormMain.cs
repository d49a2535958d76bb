/*
 * Hosts the bookmark and profile page controls, sends toolbar and menu commands to whichever page
 * is selected, and updates itself from Manager events. The constructor connects both page controls
 * and this form to one Manager, whose _listener calls ProcessManagerEvent; that method moves the
 * call onto the UI thread when needed. OnLoad reads the saved settings and bounds, checks the
 * bounds against the screens, loads the manager, and then either connects or opens the settings
 * dialog. Status text appears in a progress form placed below or over this window. A user close
 * hides the window to the tray unless _bExit was set first, and the settings, import and tray
 * toolbar windows are each held in a field that their close handler resets to null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BiConnection;

namespace ShareBookmark
{
    public partial class FormMain : Form
    {
        #region[Init]
        /// <summary>
        /// Set just before Close() when the application should really end; while it is false,
        /// OnFormClosing turns a user close into hiding the window to the tray.
        /// </summary>
        bool _bExit;

        /// <summary>
        /// Set once OnLoad has read the settings. A copy that closes before that saves nothing,
        /// so the running copy's bounds and settings stay as they are.
        /// </summary>
        bool _bLoaded;

        /// <summary>
        /// Created on demand by ShowProgress and reset to null when that form closes, so the next
        /// status message builds a fresh one.
        /// </summary>
        FormProgress _progress;   // progress form
        /// <summary>
        /// Non-null while the settings dialog is open; its FormClosing handler clears it.
        /// </summary>
        FormSettings _dlgTools;   // tools form

        Manager _manager;         // bookmark manager

        public FormMain(Manager manager)
        {
            // Must run first, because the lines below use the designer-created page controls and
            // tray icon.
            InitializeComponent();

            _manager = manager;
            
            ctrlProjectsManager.AddListener(_manager);
            ctrlBookMark.AddListener(_manager);

            // Creates and places the progress form, since ShowProgress(true) runs inside
            // WriteStatus; the next call hides it so later messages reuse it. The empty text means
            // no balloon is shown.
            WriteStatus("", "", false);
            ShowProgress(false,"", Color.White, false);

            // From here on, manager events reach this form only through ProcessManagerEvent.
            _manager._listener += new OnEventFromManager(ProcessManagerEvent);
        }

        Manager Man
        {
            get { return _manager; }
        }

        protected override void OnActivated(EventArgs e)
        {
            Console.WriteLine("FormMain::OnActivated");
            base.OnActivated(e);
            // Runs each time the window gains focus, after the base class has raised Activated.
            Man.OnGUIActivated();
  
        }

        #region[Life Cycle]
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // Sets _bExit first, so the Close() call below ends the app instead of hiding it
                // to the tray; nothing is loaded after it.
                if ( IsApplicationAlreadyRunning() )
                {
                    _bExit = true;
                    MessageBox.Show(this, "The application already running", "ShareBookmark");
                    Close();
                    return;
                }

                // Utils.Load opens and closes the same registry key, which under Mono leaves a key
                // opened before it empty, so the settings are read after it.
                Utils.Load();
                _bLoaded = true;
                Reg reg = new Reg();

                // The registry value sets the initial topmost state; the AlwaysOnTopChanged event
                // reads it again later.
                TopMost = reg.AlwaysOnTop;
                bool bConnected = Utils.CheckLoginInfo();

                Rectangle rectForm = reg.FormBounds;
                reg.Close();
                // Placed here and by AdjustFormPosition; Mono would centre it again after OnLoad.
                StartPosition = FormStartPosition.Manual;
                Bounds = rectForm;

                // Without valid login info the window is centred, even when the saved bounds fit a
                // screen.
                bool bCenter = !bConnected;

                AdjustFormPosition(bCenter);

                // The manager loads only after the window is placed, so the status calls it causes
                // are positioned against the final bounds.
                _manager.Load();

                UpdateStatus();

                // Nothing network-related runs in offline mode. Online, a missing login opens
                // settings with a warning. A login that has not connected yet triggers a connect
                // attempt; on failure the UI thread sleeps 5000 ms before settings open.
                if(! Man.bWorkOffline)
                {
                    if (!bConnected)
                    {
                        DoSettings();
                        WriteWarning(Utils.Ftp.errorString, "Please, specify connection");
                    }
                    else if (!Utils.FtpHadConnected)
                    {
                        if (!Man.DoConnect())
                        {
                            System.Threading.Thread.Sleep(5000);
                            DoSettings();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The window stays open after a failure here. DoEvents lets pending messages be
                // handled before the modal box appears.
                Console.WriteLine("FormMain::OnLoad::Exception: {0}", ex.Message);

                Application.DoEvents();
                MessageBox.Show(this, ex.Message, "ShareBookmark");
            }
        }

        /// <summary>
        /// Counts every process with this process's name, this one included, so a second copy sees
        /// a length of 2 and returns true.
        /// </summary>
        bool IsApplicationAlreadyRunning()
        {
            string thisprocessname = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            System.Diagnostics.Process[] processList = System.Diagnostics.Process.GetProcessesByName(thisprocessname);
            return processList.Length > 1;
        }
        #endregion

        #region [Form Position]
        /// <summary>
        /// Keeps the saved bounds only if one screen's working area holds them completely and they
        /// are at least 120 wide and 200 high. Otherwise the window becomes 200x300 and is centred.
        /// Example: bounds (-500, 10, 300, 400) on a single screen with its left edge at 0 fail the
        /// left test, so the window is reset. In that fallback bCenter has no effect, since the
        /// window is centred anyway.
        /// </summary>
        void AdjustFormPosition(bool bCenter)
        {
            bool bFound = false;

            Screen[] screens = Screen.AllScreens;
            // The loop stops at the first screen that fits.
            for (int i = 0; i < screens.Length && !bFound; i++)
            {
                Screen screen = screens[i];
                Rectangle area = screen.WorkingArea;

                bFound = this.Bounds.Left >= area.Left
                    && this.Bounds.Top >= area.Top
                    && this.Bounds.Right <= area.Right
                    && this.Bounds.Bottom <= area.Bottom
                    && (this.Bounds.Width >= 120 && this.Bounds.Height >= 200);
            }

            if (!bFound)
            {
                Rectangle rect = new Rectangle(0, 0, 200, 300);
                this.Bounds = rect;
                CenterToScreen();
                return;
            }

            if (bCenter)
                CenterToScreen();
        }

        #endregion

        #region[Update&Status]

        /// <summary>
        /// Returns the first child of the selected tab as an IPageCtrl. It returns null when no tab
        /// is selected, the tab has no children, or the first child does not implement the
        /// interface.
        /// </summary>
        IPageCtrl SelectedPage
        {
            get
            {
                Control.ControlCollection coll;
                if ( tabControl.SelectedTab == null)
                    return null;

                coll = tabControl.SelectedTab.Controls;
                if (coll == null)
                    return null;

                if(coll.Count <= 0)
                    return null;

                return coll[0] as IPageCtrl;
            }
        }

        /// <summary>
        /// With no page, Cut, Play and Save keep their last enabled state. Sync depends only on
        /// offline mode and shows "Offline Mode" as its tooltip while disabled.
        /// </summary>
        public void UpdateStatus()
        {
            IPageCtrl page = SelectedPage;
            if (page != null)
            {
                toolStripButtonCut.Enabled = page.BMCanDoAction(IPageCtrl.Action.Delete);
                toolStripButtonPlay.Enabled = page.BMCanDoAction(IPageCtrl.Action.Play);
                toolStripButtonSave.Enabled = page.BMCanDoAction(IPageCtrl.Action.Save);
            }
            bool bWorkOffline = Man.bWorkOffline;
            workOfflineToolStripMenuItem.Checked = bWorkOffline;

            toolStripButtonSync.Enabled = !bWorkOffline;
            toolStripButtonSync.ToolTipText = bWorkOffline ? "Offline Mode" : "Sync";
        }
        #endregion

        #region[Process Status Messages]
        /// <summary>
        /// Always shows the progress form with a white background below the window. A balloon
        /// appears only when asked for and the text is not empty. DoEvents lets the new text paint
        /// while long work runs on the UI thread.
        /// </summary>
        public void WriteStatus(string s, string sTitle, bool bShowBalloon)
        {
            ShowProgress(true, sTitle, Color.White, false);

            if (_progress != null)
                _progress.WriteStatus(s);

            if (bShowBalloon && s.Length>0)
                notifyIcon.ShowBalloonTip(500, "ShareBookmark", s, ToolTipIcon.Info);

            Application.DoEvents();
        }
        /// <summary>
        /// Short form used for manager progress events, titled "Synchronizing" and without a
        /// balloon.
        /// </summary>
        public void WriteStatus(string s)
        {
            WriteStatus(s, "Synchronizing", false);
        }

        /// <summary>
        /// Light-yellow variant centred over the window; any non-empty text also pops a balloon
        /// with a 5 ms timeout.
        /// </summary>
        public void WriteWarning(string s, string sTitle)
        {
            ShowProgress(true, sTitle, Color.LightYellow, true);

            if (_progress != null)
                _progress.WriteStatus(s);

            if ( s.Length > 0)
                notifyIcon.ShowBalloonTip(5, "ShareBookmark", s, ToolTipIcon.Info);

            Application.DoEvents();
        }
        /// <summary>
        /// Orange variant for problems; it passes 10 to the progress form's WriteStatus and, like a
        /// warning, is centred with a balloon.
        /// </summary>
        public void WriteErrorStatus(string s, string sTitle)
        {
            ShowProgress(true, sTitle, Color.Orange, true);

            if (_progress != null)
                _progress.WriteStatus(s, 10);

            if (s.Length > 0)
                notifyIcon.ShowBalloonTip(5, "ShareBookmark", s, ToolTipIcon.Info);

            Application.DoEvents();
        }

        void ShowProgress(bool bShow, string sTitle, Color color, bool bCenter)
        {
            if (bShow)
            {
                // Created also means a disposed form is replaced, not just a null field.
                if ( _progress == null || !_progress.Created)
                {
                    _progress = new FormProgress("");
                    _progress.FormClosed += new FormClosedEventHandler(OnFormProgressClosed);
                }

                _progress.Text = sTitle;
                _progress.SetColor(color);
  
                Rectangle progress = _progress.Bounds;
                Rectangle rectForm = this.Bounds;

                // The base position lies directly under the window, at the window's width and the
                // progress form's own height.
                Rectangle rect = new Rectangle(rectForm.X,
                    rectForm.Y + rectForm.Height,
                    rectForm.Width,
                    progress.Height);

                // Centring moves it up by half of each height. Example: window at y=100, height
                // 356, progress height 80; base y = 456, shift = -(178+40) = -218, so y = 238 and
                // both centres sit at 278.
                int nshift = bCenter ? -(rectForm.Height/2 + progress.Height/2) : 0;

                 _progress.SetBounds(rect.X, rect.Y + nshift, rect.Width, rect.Height);

                if(!_progress.Visible)
                    _progress.Show(this);
            }
            else
            {
                // Only hidden, not closed, so the same instance and its handlers are reused.
                if (_progress != null)
                    _progress.Hide();
            }
        }

        /// <summary>
        /// Clearing the field makes the next ShowProgress build a new form.
        /// </summary>
        void OnFormProgressClosed(object sender, FormClosedEventArgs e)
        {
            _progress = null;
            UpdateStatus();
        }

        #endregion

        #region[Saving]
        /// <summary>
        /// Without a prompt it saves everything and returns Yes. With a prompt it asks only when
        /// the manager reports changes. Yes saves, No reloads from the manager to drop the edits,
        /// and Cancel changes nothing and is returned so callers can stop. Unmodified data returns
        /// Yes.
        /// </summary>
        public DialogResult SaveModified(bool bPrompt)
        {
            DialogResult result = DialogResult.Yes;

            if (!bPrompt)
            {
                _manager.SaveModifiedAll();
                return result;
            }

            if (_manager.bModified)
            {
                result = MessageBox.Show(this, "Would you like to save changes?", "Confirmation",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                    _manager.SaveModifiedAll();
                else if (result == DialogResult.No)
                {
                    _manager.Load();
                }
            }

            return result;
        }

        #endregion


        /// <summary>
        /// Both overloads pass straight to the manager, which decides how the target opens.
        /// </summary>
        void Play(string sURL)
        {
            _manager.Play( sURL );
        }
        void Play(XXmlNode node)
        {
            _manager.Play(node);
        }

        #region[Service Dlg Positioning]
        /// <summary>
        /// Integer midpoint. Example: (10, 20, 101, 50) gives (60, 45), because 101/2 truncates to
        /// 50.
        /// </summary>
        public Point Center(Rectangle rect)
        {
            return new System.Drawing.Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }
        /// <summary>
        /// Rectangle is a struct, so Offset moves this method's copy only; the result is that
        /// rectangle moved so its midpoint equals center.
        /// </summary>
        public Rectangle Center(Rectangle rect, Point center)
        {
            Point point = Center(rect);
            rect.Offset(center.X - point.X, center.Y - point.Y);
            return rect;
        }

        /// <summary>
        /// bSmart is fixed to true, so the dialog is centred over the main window.
        /// </summary>
        void AdjustSettings(FormSettings dlgTools)
        {
            bool bSmart = true;
            Rectangle rectTools = dlgTools.Bounds;
            Rectangle rectForm = this.Bounds;

            Screen scrForm = Screen.FromControl(this);
            Rectangle areaForm = scrForm.WorkingArea;
            Rectangle rectNew = new Rectangle(
                rectForm.X - rectTools.Width, rectForm.Y,
                rectTools.Width, rectTools.Height);
            if (bSmart)
            {
                Point center = Center(rectForm);
                Rectangle rectCenter = Center(rectTools, center);
                dlgTools.SetBounds(rectCenter.X, rectCenter.Y, rectCenter.Width, rectCenter.Height);
            }
            else
            {
                int left = -areaForm.X + rectNew.X;
                int top = -rectNew.Y + (areaForm.Y + areaForm.Height - rectNew.Height);
                if (left < 0)
                    rectNew.Offset(rectNew.Width + rectForm.Width, 0);
                if (top < 0)
                    rectNew.Offset(0, top);
                dlgTools.SetBounds(rectNew.X, rectNew.Y, rectNew.Width, rectNew.Height);
            }
        }

        /// <summary>
        /// A second request focuses the open dialog instead of making another one. Manual start
        /// position keeps the bounds from AdjustSettings from being replaced when the dialog is
        /// shown.
        /// </summary>
        void DoSettings()
        {
            if (_dlgTools != null && _dlgTools.Created)
            {
                _dlgTools.Focus();
                return;
            }

            _dlgTools = new FormSettings(_manager);

            _dlgTools.FormClosing += new FormClosingEventHandler(OnFormSettings_FormClosing);
            _dlgTools.StartPosition = FormStartPosition.Manual;
            AdjustSettings(_dlgTools);

            _dlgTools.Show(this);
        }

        /// <summary>
        /// Cleared on closing, so the next DoSettings creates a new dialog.
        /// </summary>
        void OnFormSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            _dlgTools = null;
        }

        #endregion

        #region[Menu & Buttons]

        #region[Sync]
        /// <summary>
        /// Local changes are saved without a prompt before syncing. Any exception is shown with the
        /// "Cannot make sync" prefix instead of propagating.
        /// </summary>
        void DoSync()
        {
            string sMsg = "Cannot make sync:\n";
            try
            {
                SaveModified(false);

                _manager.DoSync();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, sMsg + e.Message, "Error");
            }

        }

        #endregion


        #endregion

        /// <summary>
        /// Invoke calls this same method again on the UI thread and waits for it, so the switch
        /// below always runs on that thread. Event kinds not listed are ignored.
        /// </summary>
        public void ProcessManagerEvent(object sender, MangerEventArgs e)
        {
            if (this.InvokeRequired)
            {
                OnEventFromManager d = new OnEventFromManager(ProcessManagerEvent);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                switch(e.Event)
                {
                    // During sync the tabs and toolbar are disabled and the window is dimmed to
                    // 44% opacity; SyncDone undoes all three.
                    case MangerEventArgs.Act.SyncStarted:
                        {
                            tabControl.Enabled = false;
                            toolStrip.Enabled = false;

                            this.Opacity = .44;

                            Console.WriteLine("Syncing");
                            break;
                        }
                    case MangerEventArgs.Act.SyncDone:
                        {
                            tabControl.Enabled = true;
                            toolStrip.Enabled = true;
                            this.Opacity = 1.0;
                            break;
                        }
                    case MangerEventArgs.Act.WorkOfflineChanged:
                    case MangerEventArgs.Act.NodeSelected:
                        {
                            UpdateStatus();
                            break;
                        }
                    // The bookmark tab takes the opened node's name and is left blank when no node
                    // comes with the event.
                    case MangerEventArgs.Act.ProjectOpened:
                        {
                            if(e.Node != null)
                                tabPageBookmark.Text = e.Node.NodeName;
                            else
                                tabPageBookmark.Text = "";

                            this.Text = "ShareBookmark - " + Utils.FtpTitle;
                            UpdateStatus();
                            break;
                        }
                    // The tab title is cleared only when it matches the node in the event, so
                    // removing another project leaves the open one's title as it is.
                    case MangerEventArgs.Act.ProjectDeleted:
                    case MangerEventArgs.Act.FtpLoginChanged:
                    {
                        this.Text = "ShareBookmark - " + Utils.FtpTitle;
 
                        if (e.Node != null && tabPageBookmark.Text == e.Node.NodeName)
                           tabPageBookmark.Text = "";

 
                        UpdateStatus();
                        break;
                    }

                    case MangerEventArgs.Act.ProgressStatus:
                    {
                        WriteStatus(e.Text);
                        break;
                    }
                    case MangerEventArgs.Act.ErrorStatus:
                    {
                        WriteErrorStatus(e.Text, "Problem");
                        break;
                    }
                    case MangerEventArgs.Act.SolutionOpened:
                    {
                        UpdateStatus();
                        break;
                    }
                    // Re-reads the registry value, the same one OnLoad used.
                    case MangerEventArgs.Act.AlwaysOnTopChanged:
                        {
                            using (Reg reg = new Reg())
                                TopMost = reg.AlwaysOnTop;
                            break;
                        }

                }
            }

            return;
        }
        #endregion

        #region[Cmd]
        /// <summary>
        /// The command handlers below act on the selected page and do nothing when there is none.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page == null)
                return;

            page.Save();
        }

        private void toolStripButtonPlay_Click(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page == null)
                return;
            page.Play();
        }

        private void treeView_DoubleClick(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page == null)
                return;

            page.Play();

        }
        private void toolStripButtonCut_Click(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page == null)
                return;

            page.Delete();

        }

        #region[Open]

        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page == null)
                return;
            page.Open();
        }
        #endregion
        #region[Sync]
        private void toolStripButtonSync_Click(object sender, EventArgs e)
        {
            DoSync();
        }
 
        #endregion
        #endregion

        #region[Window State]
        /// <summary>
        /// Minimised and absent from the taskbar, the window is reachable only through the tray
        /// icon; true brings it back to normal size.
        /// </summary>
        void ShowForm(bool bYes)
        {
            if (bYes)
            {
                WindowState = FormWindowState.Normal;
                ShowInTaskbar = true;
            }
            else
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
            }
        }
        /// <summary>
        /// A copy that never loaded skips everything here. Bounds and settings are written before
        /// the save prompt, so they are stored even if Cancel then stops the close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_bLoaded)
                return;

            using (Reg reg = new Reg())
            {
                reg.FormBounds = this.Bounds;
            }

            Utils.Save();
            if ( SaveModified(true) == DialogResult.Cancel )
            {
                e.Cancel = true;
                return;
            }

            // A close by the user, other than an explicit exit, just hides the window to the tray;
            // a close by Windows, such as at logoff, goes through.
            if (!_bExit && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                ShowForm(false);
                return;
            }
        }
        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            ShowForm(true);
        }
        /// <summary>
        /// Only the left button acts. An open tray toolbar is activated instead of duplicated.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (_toolbar != null && _toolbar.Created)
            {
                _toolbar.Activate();
                return;
            }
            
            _toolbar = new FormBar(_manager);
            _toolbar.FormClosing += new FormClosingEventHandler(OnToolbar_FormClosing);
            Rectangle rect = _toolbar.Bounds;
            Point pt = Cursor.Position;

            // Places the toolbar's bottom-right corner at the cursor, 5 px higher. Example: cursor
            // (1000, 700) with a 150x40 toolbar gives (850, 655).
            rect = new Rectangle(pt.X - rect.Width,
                pt.Y - rect.Height - 5, rect.Width, rect.Height);
            _toolbar.Bounds = rect;
            _toolbar.Show();
        }
        private void OnToolbar_FormClosing(object sender, FormClosingEventArgs e)
        {
            _toolbar = null;
        }
        /// <summary>
        /// Minimising through the title bar also removes the taskbar entry, matching the tray
        /// behaviour.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (FormWindowState.Minimized == this.WindowState)
                ShowForm(false);
        }
        #endregion

        #region[Tray Menu]
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowForm(true);
        }

        /// <summary>
        /// Setting _bExit lets OnFormClosing finish the close after its save prompt, instead of
        /// hiding the window.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _bExit = true;
            Close();
        }

        private void centerToScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CenterToScreen();
            ShowForm(true);
        }

        #endregion

        #region [Tab]

        /// <summary>
        /// The page is told first that it is active, so the buttons then reflect its current state.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page != null)
                page.OnTabActivated();
            
            UpdateStatus();
        }
        #endregion
        #region[Menus]

        /// <summary>
        /// Menu items carry their node in Tag; the cast yields null for any other Tag.
        /// </summary>
        private void PlayMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                BiConnection.XXmlNode node = menuItem.Tag as BiConnection.XXmlNode;
                Play(node);
            }
        }
 
        /// <summary>
        /// Cancel in the save prompt leaves the open project as it is.
        /// </summary>
        private void OpenProjectMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                if (SaveModified(true) == DialogResult.Cancel)
                    return;

                BiConnection.XXmlNode sol = item.Tag as BiConnection.XXmlNode;
                _manager.OpenProject(sol);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAbout dlg = new FormAbout();
            dlg.ShowDialog(this);
        }
        /// <summary>
        /// CheckOnClick has already flipped Checked before Click fires, so this reads the new
        /// state. ProcessManagerEvent answers WorkOfflineChanged with UpdateStatus.
        /// </summary>
        private void workOfflineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ( _manager != null)
            {
                Man.bWorkOffline = workOfflineToolStripMenuItem.Checked;
                _manager.Notify(MangerEventArgs.Act.WorkOfflineChanged, null);
            }
        }
        /// <summary>
        /// The New menu is rebuilt by the selected page on every opening; with no page the old
        /// items stay.
        /// </summary>
        private void toolStripDropDownButtonNew_DropDownOpening(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page == null)
                return;

            toolStripDropDownButtonNew.DropDown.Items.Clear();
            page.PopulateMenuNew(toolStripDropDownButtonNew.DropDown);
        }
        /// <summary>
        /// The Open menu is rebuilt the same way, but the button itself, not its drop-down, is
        /// passed to the page.
        /// </summary>
        private void toolStripDropDownButton_DropDownOpening(object sender, EventArgs e)
        {
            IPageCtrl page = SelectedPage;
            if (page == null)
                return;

            toolStripDropDownButton.DropDown.Items.Clear();
            page.PopulateMenuOpen(toolStripDropDownButton );


        }

        /// <summary>
        /// Both help entries open a fixed address through the manager's Play.
        /// </summary>
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            const string sLink = "http://www.bookmark-product.example/help";
            Play(sLink);

        }

        private void reportABugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            const string sLink = "http://www.bookmark-product.example/support";
            Play(sLink);
        }

        #endregion
        #region[Settings]
        private void settingsMenuItem_Click(object sender, EventArgs e)
        {
            DoSettings();
 
        }

        private void toolStripButtonSettings_Click(object sender, EventArgs e)
        {
            DoSettings();
        }
        #endregion
        #region[Menu: Connect To]
        /// <summary>
        /// Rebuilds the list on every call: one item per stored login, checked when its id equals
        /// the active FTP id, with the LoginInfo kept in Tag. A separator and "New Connection..."
        /// always follow, so with no logins only those two appear.
        /// </summary>
        public void PopulateMenuConnectTo(ToolStripMenuItem toolStrip)
        {
            ToolStripDropDown popup = toolStrip.DropDown;
            popup.Items.Clear();

            int i;
            for (i = 0; i < Utils._logins.Count; i++)
            {
                LoginInfo login = Utils._logins[i];

                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Name = "NewLoginInfoMenuItem";
                menuItem.Size = new System.Drawing.Size(157, 22);
                menuItem.Text = login._title;
                menuItem.Enabled = true;
                menuItem.Checked = Utils.FtpId == login._id;
                menuItem.Tag = login;
                menuItem.Click += new EventHandler(activateConnectionMenuItem_Click);
                popup.Items.Add(menuItem);
            }
            ToolStripSeparator sep = new ToolStripSeparator();
            sep.Name = "Separator";
            sep.Size = new System.Drawing.Size(149, 6);
            popup.Items.Add(sep);

            ToolStripMenuItem menuItemNew = new ToolStripMenuItem();
            menuItemNew.Name = "NewConn";
            menuItemNew.Text = "New Connection...";
            menuItemNew.Size = new System.Drawing.Size(157, 22);
            menuItemNew.Enabled = true;
            menuItemNew.Checked = false;
            menuItemNew.CheckOnClick = false;
            menuItemNew.Click += new EventHandler(newConnectionToolStripMenuItem_Click);
            popup.Items.Add(menuItemNew);
 
        }

        /// <summary>
        /// The Tag was set to the login by PopulateMenuConnectTo.
        /// </summary>
        private void activateConnectionMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            LoginInfo login = item.Tag as LoginInfo;

            Man.FtpActivateConnection(login);
        }

        /// <summary>
        /// A new connection entry is made first, then the settings dialog opens to edit it.
        /// </summary>
        private void newConnectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Man.FtpNew();
            DoSettings();
        }

 

        #endregion
        #region[Separate Dialog]
        /// <summary>
        /// Refreshes the Connect To list just before the menu opens, so the check follows the
        /// active connection.
        /// </summary>
        private void toolStripDropDownButtonMenu_DropDownOpening(object sender, EventArgs e)
        {
             PopulateMenuConnectTo(connectToToolStripMenuItem);
        }

        /// <summary>
        /// One import dialog at a time; the field is cleared only when that dialog has closed.
        /// </summary>
        private void fromInternetExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_IEImportDlg == null)
            {
                _IEImportDlg = new FormImportIe();

                _IEImportDlg.FormClosed += new FormClosedEventHandler(dlg_FormClosed);
                _IEImportDlg.Show(this);
            }
            else
                _IEImportDlg.Focus();
        }

        void dlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            _IEImportDlg = null;
        }
        private FormImportIe _IEImportDlg;

        #endregion

        #region[Form]
        /// <summary>
        /// The tray toolbar opened by a left click on the icon; its FormClosing handler resets this
        /// to null.
        /// </summary>
        private FormBar _toolbar;
        #endregion
    }

}
