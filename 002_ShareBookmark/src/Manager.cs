/*
 * Keeps the bookmark solution and its active project in memory, saves them to the local profile
 * folder and syncs them with a server through RStorage. Edits made through Manager call
 * SetModified, which starts a 33-second Windows Forms timer. DoSync runs when that timer fires, or
 * when the window is activated after an hour without activation, but only if auto sync is on, the
 * program is online and no reply is pending. DoSync saves everything, compares local and server
 * solutions node by node, moves project files both ways, then rewrites, uploads and reloads the
 * solution. Listeners follow every change through the _listener event, which Notify raises
 * synchronously. RStorage opens one server connection per instance, makes each request a blocking
 * wait that pumps window messages, and logs out when disposed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;

using BiConnection;

namespace ShareBookmark
{

	public class Manager 
	{
        // in milliseconds
        private const int TICK_INTERVAL = 5 * 1000;
        /// <summary>
        /// 720 ticks of 5 s make 3600 s; OnGUIActivated starts a sync only when the whole count has
        /// run out.
        /// </summary>
        private const int INACTIVITY_INTERVAL = 12 * 60;// in ticks, one hour
        private const int AUTO_SYNC_INTERVAL = 33 * 1000;// 33 seconds

        /// <summary>
        /// Unsaved changes to _doc only; bModified also folds in the solution's own flag.
        /// </summary>
        private bool _bModified;
        /// <summary>
        /// Ticks left before an activation triggers a sync. It is decremented on a thread-pool
        /// thread and reset on the window thread, so both sides take lock(this).
        /// </summary>
        private int _inactivity_count;

        /// <summary>
        /// Raised synchronously by Notify on whatever thread calls it; with no subscribers the
        /// notification is dropped.
        /// </summary>
        public event OnEventFromManager _listener;


        private BiConnection.TXmlDoc _doc = new BiConnection.TXmlDoc();// the currently opened project
        private Solution _solution = new Solution();// a temporary Solution created on the disk
        private BiConnection.TXmlDoc _remoteSolution = new BiConnection.TXmlDoc();// the Solution as it appears in the server
        /// <summary>
        /// Refilled by UploadModified in each sync; only its count is used, to decide whether the
        /// solution must be uploaded.
        /// </summary>
        private List<string> _uploaded = new List<string>();// the nodes that were uploaded
        private List<string> _downloaded = new List<string>();// the nodes that were downloaded
        /// <summary>
        /// _deleted survives across syncs until LoadSolution clears it. DownloadModified skips
        /// these IDs, so a deleted project is not fetched back from the server.
        /// </summary>
        private List<string> _deleted = new List<string>();// the nodes that were deleted

        // Ticks on the window thread that starts it, as a sync runs there.
        private System.Windows.Forms.Timer _autoSyncTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why OnTimedTick
        /// touches only the counter, and only under the lock.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();

        public Manager()
        {
            // Auto-sync timer, started when something is modified
            _autoSyncTimer.Tick += new EventHandler(OnTimedEvent);
            _autoSyncTimer.Interval = AUTO_SYNC_INTERVAL;
            // Stays off until AcknowledgeActivity, so nothing is synced automatically before the
            // first edit.
            _autoSyncTimer.Enabled = false;

            // Tick every 5 seconds to count down the inactivity
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedTick);
            _timer.Interval = TICK_INTERVAL;

            // Starts full, so the first activation after start does not sync.
            _inactivity_count = INACTIVITY_INTERVAL;

            _timer.Enabled = true;
        }

        private void OnTimedEvent(Object source, EventArgs e)
        {
            // Switching the timer off first makes it fire once per arming; a later SetModified
            // arms it again.
            _autoSyncTimer.Enabled = false;
            // If bModified is false by now, for example because SaveProject cleared the project
            // flag and the solution reports no change, no sync runs.
            if (bModified)
            {
                if (CanSync)
                {
                    DoSync();
                }
            }
        }

        // Every INACTIVITY_INTERVAL * TICK_INTERVAL ms the Timed-Events must wake up
        // So it will be controlled only timer that will determine the activity
        // Otherwise the sequence of events in the main GUI-loop will overwrite _inactivity_count-variable
        private void OnTimedTick(Object source, System.Timers.ElapsedEventArgs e)
        {
            lock (this)
            {
                // Stops at zero, so a zero count means at least 720 ticks (an hour) have passed
                // since the last activation.
                if (_inactivity_count > 0) _inactivity_count--;
            }
        }
        public void OnGUIActivated()
        {
            int inactivity_count = 0;
            lock (this)
            {
                // Reading and refilling happen in one locked step, so a tick between them can't be
                // lost or undo the reset.
                inactivity_count = _inactivity_count;
                _inactivity_count = INACTIVITY_INTERVAL;
            }
            // Example: after 20 minutes the count is 720 − 240 = 480 and nothing happens; after 70
            // minutes it is 0 and a sync starts.
            if (inactivity_count == 0)
            {
                if (CanSync)
                {
                    DoSync();
                }
            }
        }

        private bool CanSync
        {
            get
            {
                // Automatic syncs need the option on, offline mode off and a usable connection;
                // manual DoConnect and DoSync skip this check.
                return bAutoSync && !bWorkOffline && CommunicationAvailable;
            }
        }

        private void AcknowledgeActivity()
        {
            // With auto sync off, edits never arm the timer, and since CanSync also requires
            // bAutoSync, no automatic sync happens at all.
            if (bAutoSync)
            {
                _autoSyncTimer.Interval = AUTO_SYNC_INTERVAL;
                _autoSyncTimer.Enabled = true;
            }
        }
        private bool CommunicationAvailable
        {
            get
            {
                // Needs valid login info and a connection that has completed a sync once (DoSync
                // sets FtpHadConnected). A pending reply also blocks it: DoSync sets
                // WAIT_FOR_REPLY for its whole run, so timer ticks or activations pumped by
                // RStorage.Wait's DoEvents can't start a nested sync.
                return Utils.Ftp.CheckLoginInfo() && Utils.Ftp.FtpHadConnected && Utils.bAlive != ConnectionStatus.WAIT_FOR_REPLY; 
            }
        }

        public XmlNodeList Projects
        {
            get
            {
                return _solution.ProjectNodes;
            }
        }
        public BiConnection.TXmlDoc Doc
        {
            get
            {
                return _doc;
            }
        }
        public BiConnection.TXmlDoc SolutionDoc
        {
            get
            {
                return _solution.Doc;
            }
        }
        public bool bModified
        {
            get
            {
                // True if either the open project or the solution copy has unsaved changes;
                // ProjectSaveModified therefore rewrites the project file even when only the
                // solution changed.
                return _bModified || _solution.bModified;
            }
        }
        public void SetModified()
        {
            _bModified = true;
            // Starts the 33-second auto-sync timer again when auto sync is on.
            AcknowledgeActivity();
            if (_bModified)
            {
                // Marks the solution for saving too, so the project's new time outlasts this run.
                _solution.bModified = true;
            }
        }
        /// <summary>
        /// Both options live in Utils, so every Manager instance sees the same offline and
        /// auto-sync settings.
        /// </summary>
        public bool bWorkOffline
        {
            set
            {
                Utils.bWorkOffline = value;
            }
            get
            {
                return Utils.bWorkOffline;
            }
        }
        public bool bAutoSync
        {
            set
            {
                Utils.bAutoSync = value;
            }
            get
            {
                return Utils.bAutoSync;
            }
        }
        /// <summary>
        /// The selection is stored in Utils per project, keyed by the active project's NodeID. With
        /// no active project the getter gives an empty string, and the setter does nothing and
        /// sends no notification.
        /// </summary>
        public string SelectedNodeID
        {
            get
            {
                XXmlNode project = ActiveProject;
                if (project != null)
                {
                    return Utils.GetNodeID(project.NodeID);
                }
                return "";
            }
            set
            {
                XXmlNode project = ActiveProject;
                if (project != null)
                {
                    Utils.SetNodeID(project.NodeID, value);
                    Notify(MangerEventArgs.Act.NodeSelected, null);
                }
            }
        }
        public void Notify(MangerEventArgs.Act e, object node)
        {
            if (_listener != null)
            {
                _listener(this, new MangerEventArgs(e, node));
            }
        }
        public void WriteStatus(string s)
        {
            Notify(MangerEventArgs.Act.ProgressStatus, s);
        }
        public void WriteErrorStatus(string s)
        {
            Notify(MangerEventArgs.Act.ErrorStatus, s);
        }

        // --------------------------------------------------------------------
        // The procedures that work with files in BiCon
        //

        public void Load()
        {
            // The solution has to be loaded first, because OpenProject opens the solution's active
            // project.
            LoadSolution();
            OpenProject();
        }
        public void Save()
        {
            SaveSolution();
            SaveProject();
        }

        // Create new temporary copy of the current solution
        public void LoadSolution()
        {
            // Deletions are remembered only until the solution is reloaded; DoSync reloads right
            // after it has uploaded a solution without the deleted projects.
            _deleted.Clear();
            // Unsaved edits of the temporary copy are written before Load reads it back, so they
            // are not lost.
            _solution.SaveModified();
            _solution.Load();
            Notify(MangerEventArgs.Act.SolutionOpened, null);
        }
        private void PrepareProfileFolder()
        {
            string dir = Utils.WorkingFolder;
            // Utils.PrepareProfileFolder runs only when the folder had to be created; an existing
            // folder is left as it is.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
                Utils.PrepareProfileFolder();
            }
        }
        public void OnPrepare()
        {
            PrepareProfileFolder();
            // A changed solution path reloads both the solution and the project from the new
            // place.
            if (_solution.IsPathChanged)
            {
                Load();
            }
        }

        // Save the current temporary copy of solution
        public void SaveSolution()
        {
            _solution.Save();
        }

        public void SaveProject()
        {
            try
            {
                FileInfo fileInfo = _solution.ActiveProjectFileInfo;
                // With no active project file on disk nothing is written and _bModified stays set,
                // so a later save tries again.
                if (fileInfo != null && fileInfo.Exists)
                {
                    // An empty document is not written, but the flag is still cleared below.
                    if (_doc != null && _doc.TopNode != null)
                    {
                        _doc.Save(fileInfo.FullName);
                    }
                    _bModified = false;
                }
            }
            catch (IOException ex)
            {
                // An IOException leaves _bModified set, because the flag is cleared only after the
                // write; other exceptions reach the caller.
                Console.WriteLine(ex.Message);
            }
        }
        public void ProjectSaveModified()
        {
            if (bModified)
            {
                SaveProject();
            }
        }
        public void SaveModifiedAll()
        {
            // Order: program settings, then the solution copy, then the project file.
            Utils.SaveModified();
            _solution.SaveModified();
            if (bModified)
            {
                SaveProject();
            }
        }
        public void FtpActivateConnection(LoginInfo info)
        {
            // Everything is saved under the old login before the in-memory state is dropped.
            // ClearProject's reset of _bModified keeps the emptied document from being saved over
            // the old file.
            SaveModifiedAll();
            ClearProject();
            ClearSolution();
            Utils.FtpActivate(info);
            Notify(MangerEventArgs.Act.FtpLoginChanged, null);
            // Reloads the solution and project for the newly activated login.
            Load();
        }
        public void FtpDelete()
        {
            SaveModifiedAll();
            ClearProject();
            ClearSolution();
            // Unlike FtpActivateConnection, no Load follows, so the solution and project stay
            // cleared after the change.
            Utils.FtpDelete();
            Notify(MangerEventArgs.Act.FtpLoginChanged, null);
        }
        public void FtpNew()
        {
            SaveModifiedAll();
            ClearProject();
            ClearSolution();
            Utils.FtpNew();
            Notify(MangerEventArgs.Act.FtpLoginChanged, null);
        }
        private void ClearProject()
        {
            _doc = new BiConnection.TXmlDoc();
            _bModified = false;// so that is won't be saved
        }
        private void ClearSolution()
        {
            _solution.Clear();
        }

        // switch the context to another project and open it
        public bool OpenProject(XXmlNode project)
        {
            try
            {
                // The old project is saved before _doc is replaced.
                ProjectSaveModified();
                ClearProject();

                // ActivateProject's result is used from here on; it may differ from the argument
                // or be null.
                project = _solution.ActivateProject(project);
                if (project != null)
                {
                    FileInfo fileInfo = Utils.FileInfo(project);

                    // A missing file leaves an empty document that is not marked modified.
                    if (fileInfo != null && fileInfo.Exists)
                    {
                        _doc.Load(fileInfo.FullName);
                        _bModified = false;
                    }
                }
                // Listeners get ProjectOpened even when no project could be activated, with a null
                // node.
                Notify(MangerEventArgs.Act.ProjectOpened, project);
                return true;
            }
            catch (Exception ex)
            {
                // On an exception the method returns false and sends no ProjectOpened.
                Console.WriteLine(ex.Message);
            }
            return false;
        }

        // Load a project by project node info. No changing of active project for the Solution
        public TXmlDoc LoadProject(XXmlNode project)
        {
            // Works on its own document and leaves _doc, _bModified and the active project
            // untouched.
            TXmlDoc doc = new BiConnection.TXmlDoc();
            try
            {
                if (project != null)
                {
                    FileInfo fileInfo = Utils.FileInfo(project);

                    if (fileInfo != null && fileInfo.Exists)
                    {
                        doc.Load(fileInfo.FullName);
                    }
                }
                return doc;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // A failure gives a new empty document, so callers never get null.
            return new BiConnection.TXmlDoc();
        }

        public bool OpenProject()
        {
            try
            {
                return OpenProject(_solution.ActiveProject);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return false;
        }
        public XXmlNode ActiveProject
        {
            get
            {
                return _solution.ActiveProject;
            }
        }
        public XXmlNode CreateNewProject()
        {
            // New projects are always named NewProfile; listeners hear ProjectCreated before the
            // solution is marked modified.
            XXmlNode newProject = _solution.CreateNewProject("NewProfile");
            Notify(MangerEventArgs.Act.ProjectCreated, newProject);
            SetModified();
            return newProject;
        }
        public XXmlNode RenameProject(string sNewName, XXmlNode node)
        {
            XXmlNode project = _solution.RenameProject(sNewName, node);
            // Listeners that show the active project get ProjectOpened again, with the renamed
            // node.
            if (project == _solution.ActiveProject)
            {
                Notify(MangerEventArgs.Act.ProjectOpened, project);
            }
            SetModified();
            return project;
        }
        public void DeleteProject(XXmlNode v)
        {
            // Decided by NodeID before the solution removes v; v must not be null.
            bool active = (_solution.ActiveProject != null && v.NodeID == _solution.ActiveProject.NodeID);
            _solution.DeleteProject(v);
            // Recorded so the next DownloadModified does not bring the project back, and so DoSync
            // counts the deletion as a change and uploads the solution.
            _deleted.Add(v.NodeID);
            if (active)
            {
                ClearProject();
            }
            Notify(MangerEventArgs.Act.ProjectDeleted, v);
            SetModified();
        }
        public void MoveProject(XXmlNode nodeFrom, XXmlNode nodeTo)
        {
            // Only a move that the solution reports as done is announced and marked modified.
            if (_solution.MoveProject(nodeFrom, nodeTo))
            {
                Notify(MangerEventArgs.Act.SolutionOpened, null);
                SetModified();
            }
        }
        public void AppendProject(XXmlNode nodeFrom, XXmlNode nodeTo)
        {
            // Checked before the append; when nodeTo is the active project, it is reopened from
            // its file afterwards.
            bool active = (_solution.ActiveProject != null && nodeTo.NodeID == _solution.ActiveProject.NodeID);
            _solution.AppendProject(nodeFrom, nodeTo);
            if (active)
            {
                OpenProject();
            }
            Notify(MangerEventArgs.Act.SolutionOpened, null);
            SetModified();
        }

        public void Play(string sURL)
        {
            try
            {
                if (sURL == null || sURL.Trim().Length == 0) return;
                Uri uri;
                if (!Uri.TryCreate(sURL.Trim(), UriKind.Absolute, out uri)) return;
                if (uri.Scheme != Uri.UriSchemeHttp &&
                    uri.Scheme != Uri.UriSchemeHttps &&
                    uri.Scheme != Uri.UriSchemeFtp) return;
                // Mono 6.8 on Linux hands a URL to no program by itself; xdg-open opens it there.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    System.Diagnostics.Process.Start("xdg-open", "\"" + uri.AbsoluteUri + "\"");
                else
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
            catch (Exception ex)
            {
                // Any failure to start the program is shown to the user instead of being thrown.
                MessageBox.Show(ex.Message);
            }
        }
        public void Play(XXmlNode node)
        {
            // Folders and nodes without a Uri are not opened.
            if (node == null || node.Uri == null || node.IsFolder) return;
            Play(node.Uri.ToString());
        }
        private bool CheckLoginInfo()
        {
            if (!Utils.Ftp.CheckLoginInfo())
            {
                WriteErrorStatus(Utils.Ftp.errorString);
                return false;
            }
            return true;
        }


        private void ShowServerReply(RStorage storage)
        {
            // Ack replies go to the status line and Nack or Quit replies to the error status;
            // other replies show nothing.
            XTrans reply = storage.Reply;
            if (reply.IsAck)
            {
                WriteStatus(reply.ReplyMsg);
            }
            else if (reply.IsNack || reply.IsQuit)
            {
                WriteErrorStatus(reply.ReplyMsg);
            }
        }

        private void UploadModified(RStorage storage, XXmlNode TopNode, XXmlNode RemoteTopNode)
        {
            _uploaded.Clear();
            foreach (XXmlNode node in TopNode)
            {
                // Uploaded when the remote solution's FindSameOrNewer finds no match for it; only
                // direct children of TopNode are compared.
                XXmlNode anotherNode = RemoteTopNode.FindSameOrNewer(node);
                if (anotherNode == null)
                {
                    WriteStatus("Uploading '" + node.NodeName + "'");
                    storage.Upload(node);
                    _uploaded.Add(node.NodeID);
                    Console.WriteLine("Upload " + node.NodeName);
                }
            }
        }
        private void DownloadModified(RStorage storage, XXmlNode TopNode, XXmlNode RemoteTopNode)
        {
            _downloaded.Clear();
            foreach (XXmlNode remoteNode in RemoteTopNode)
            {
                // Projects deleted locally since the last solution load are never fetched back.
                if (_deleted.IndexOf(remoteNode.NodeID) >= 0) continue;
             
                // Downloaded when the local solution's FindSameOrNewer finds no match. The file is
                // written to disk here, but DoSync replaces the local solution entry later.
                XXmlNode node = TopNode.FindSameOrNewer(remoteNode);
                if (node == null)
                {
                    WriteStatus("Downloading '" + remoteNode.NodeName + "'");
                    storage.Download(remoteNode);
                    _downloaded.Add(remoteNode.NodeID);
                    Console.WriteLine("Download " + remoteNode.NodeName);
                }
            }
        }
        private bool UploadAll(RStorage storage)
        {
            XXmlNode TopNode = _solution.TopNode;
            // DoSync ignores this result.
            if (TopNode == null) return false;
            foreach (XXmlNode node in TopNode)
            {
                WriteStatus("Uploading '" + node.NodeName + "'");
                storage.Upload(node);
            }
            // The solution file goes up last, after every project file.
            storage.Upload(Utils.SOLUTION_FILENAME);
            return true;
        }
        
        // Try to prove internet connection
        private bool TryConnect()
        {
            WriteStatus("Connecting to server");

            if (!CheckLoginInfo()) return false;

            try
            {
                // Marks a reply as pending, so CanSync blocks automatic syncs during the login.
                Utils.bAlive = ConnectionStatus.WAIT_FOR_REPLY;
                using (RStorage storage = new RStorage(Utils.LocalDir(), Utils.Ftp))
                {
                    storage.Login();
                    ShowServerReply(storage);
                }
                // Only a BiException marks the connection broken.
                Utils.bAlive = ConnectionStatus.alive;
                return true;
            }
            catch (BiConnection.BiException ex)
            {
                Console.WriteLine("Manager::Connect::BiException: {0}", ex.Message);
                Utils.bAlive = ConnectionStatus.broken;
                WriteErrorStatus(ex.Message);
                return false;
            }
        }

        // Synchronize local solution with that on the server
        // Control which nodes have to be resend
        public bool DoSync()
        {
            bool bChanges = false;
            WriteStatus("Sync is starting...");
            // A failed login check returns before the try, so bAlive is untouched and neither
            // SyncStarted nor SyncDone is sent.
            if (!CheckLoginInfo()) return false;

            OnPrepare();
            // Upload reads project files from disk, so unsaved edits are written first to go out
            // with this sync.
            SaveModifiedAll();
            
            // From here until the finally block, CanSync is false.
            Utils.bAlive = ConnectionStatus.WAIT_FOR_REPLY;
            Notify(MangerEventArgs.Act.SyncStarted, "");
            try
            {
                using (RStorage storage = new RStorage(Utils.LocalDir(), Utils.Ftp))
                {
                    storage.Login();
                    
                    WriteStatus("Connecting to server");
                    _remoteSolution = storage.DownloadSolution();

                    WriteStatus("Refreshing the files");
                    XXmlNode TopNode = _solution.TopNode;
                    XXmlNode RemoteTopNode = _remoteSolution.TopNode;
                    // With no remote solution, the sync is treated as the account's first: every
                    // local project and the solution are uploaded, and nothing is downloaded.
                    if (RemoteTopNode == null)
                    {// send everything
                        UploadAll(storage);
                        Utils.FtpHadConnected = true;
                    }
                    else
                    {
                        // Without a local solution there is nothing to compare, but the finally
                        // block still marks the connection broken and sends SyncDone.
                        if (TopNode == null) return false;

                        UploadModified(storage, TopNode, RemoteTopNode);
                        DownloadModified(storage, TopNode, RemoteTopNode);

                        // Example: one upload and no downloads make bChanges true, so the solution
                        // is saved, uploaded and reloaded; a sync with nothing to move leaves the
                        // solution alone.
                        if (_uploaded.Count > 0 || _deleted.Count > 0)
                        {
                            bChanges = true;
                        }
                        foreach (string strNodeId in _downloaded)
                        {
                            XXmlNode remoteNode = RemoteTopNode.Find(strNodeId);
                            if (remoteNode != null)
                            {
                                // The remote node belongs to another document, so a copy is made
                                // in the solution's own document. The old entry is removed, and
                                // the copy is added after the remaining children.
                                XXmlNode copyNode = _solution.Doc.CreateCopy(remoteNode);
                                XXmlNode node = TopNode.Find(strNodeId);
                                if (node != null)
                                {
                                    node.RemoveNode();
                                }
                                TopNode.AppendChild(copyNode);
                                bChanges = true;
                            }
                        }
                        WriteStatus("Refreshing the solution");
                        // The uploaded solution already reflects the deletions, and the
                        // LoadSolution that follows clears _deleted.
                        if (bChanges)
                        {
                            SaveSolution();
                            storage.UploadSolution(_solution.Doc);
                            LoadSolution();
                        }
                        // Any download reopens the active project, whichever project was
                        // downloaded.
                        if (_downloaded.Count > 0)
                        {
                            WriteStatus("Refreshing current project");
                            OpenProject();
                        }
                        // FtpHadConnected, set only when a sync gets this far, is what lets
                        // CommunicationAvailable allow automatic syncs.
                        Utils.FtpHadConnected = true;
                    }
                }
                Utils.bAlive = ConnectionStatus.alive;
                WriteStatus("Sync done");
                return true;
            }
            catch (BiConnection.BiException ex)
            {
                Console.WriteLine("Manager::Sync::BiException: {0}", ex.Message);
                WriteErrorStatus(ex.Message);
                // Only BiException is caught; other exceptions pass through the finally block to
                // the caller.
                return false;
            }
            finally
            {
                // A sync that failed or stopped early waits for no reply any more, so auto sync
                // can run again.
                if (Utils.bAlive == ConnectionStatus.WAIT_FOR_REPLY)
                    Utils.bAlive = ConnectionStatus.broken;
                Notify(MangerEventArgs.Act.SyncDone, "");
            }
        }



        // manual
        public bool DoConnect()
        {
            // After one successful sync, a manual connect only logs in; before that, a connect is
            // a full sync.
            if (Utils.FtpHadConnected)
            {
                return TryConnect();
            }
            return DoSync();
        }

        // manual
        public void DoRegister()
        {
            WriteStatus("Registering to server");
            if (!CheckLoginInfo()) return;
            try
            {
                using (RStorage storage = new RStorage(Utils.LocalDir(), Utils.Ftp))
                {
                    // Registering leaves Utils.bAlive as it is.
                    storage.Register();
                    ShowServerReply(storage);
                }
            }
            catch (BiConnection.BiException ex)
            {
                Console.WriteLine("Manager::Register::BiException: {0}", ex.Message);
                WriteErrorStatus(ex.Message);
            }
        }
    }

	// Responses for network operations
	public class RStorage : IStorage, IDisposable
	{
        /// <summary>
        /// Prefix for local file paths; LocalFile appends the name directly, so it must end with a
        /// path separator.
        /// </summary>
        private string _localdir;
        private LoginInfo _info;
        /// <summary>
        /// Each RStorage gets a fresh connection; callers wrap each one in using, so Dispose logs
        /// out at the end of every sync, connect or register.
        /// </summary>
        private ClientConn _conn = new ClientConn(Cons._sServer, Cons._port);

		public RStorage( string localdir, LoginInfo info)
		{
            _localdir = localdir;
            _info = info;
		}
		public void Dispose()
		{
            Logout();
		}
        private Uri RemoteFile(string filename)
        {
            return new Uri(filename);
        }
        private FileInfo LocalFile(string filename)
        {
            return new FileInfo( _localdir + filename);
        }
        public XTrans Reply
        {
            get { 
                return _conn.Trans; 
            }
        }
        
        // Wait for the server's response. milliseconds must be at least 100
        private bool Wait(int milliseconds)
        {
            // Counts 100 ms slices; for example, 5000 ms allows 50 failed waits, about five
            // seconds.
            int Timeout = milliseconds / 100;
            
            while (!_conn.WaitHandle.WaitOne(100))
            {
                // Pumping messages keeps the window responsive while waiting, but it also runs
                // timer and UI handlers in the middle of a request; CanSync's WAIT_FOR_REPLY check
                // keeps those from starting another sync.
                Application.DoEvents();

                --Timeout;
                if (Timeout == 0)
                {
                    return false;
                }
            }
            XTrans trans = _conn.Trans;
            // A signalled reply that is a Nack becomes a BiException carrying the server's
            // message, so callers get true only for accepted requests.
            if (trans != null && trans.Nack)
            {
                string str = "Server has rejected request, the reason is:\n";
                throw new BiConnection.BiException(str + trans.ReplyMsg);
            }
            return true;
        }
        public void Wait()
        {
            // A timeout also becomes a BiException, which DoSync and the other callers turn into
            // an error status.
            if (!Wait(Cons.WAIT_REPLY_MSECONDS))
            {
                throw new BiConnection.BiException("No answer from the server");
            }
        }

        public void Login()
        {
            _conn.Login(_info);
            Wait();
        }
        public void Register()
        {
            _conn.Register(_info);
            Wait();
        }
        public void Logout()
        {
            // Quit is sent only over a live connection.
            if (_conn.Connected)
            {
                _conn.Quit();
            }
        }
        public void Upload(string filename)
        {
            FileInfo fileLocal = LocalFile(filename);

            // A missing local file fails before anything is sent.
            if (!fileLocal.Exists)
            {
                throw new BiConnection.BiException("Wrong local path :\n" + fileLocal.FullName);
            }
            BiConnection.TXmlDoc doc = new BiConnection.TXmlDoc();
            // The file is parsed as XML and sent under its bare name.
            doc.Load(fileLocal.FullName);
            _conn.PutFile(doc, filename);
            Wait();
        }
        public void Upload(XXmlNode node)
        {
            // Only the file name is used; the file itself is looked up in the local folder.
            string filename = node.FileInfo.Name;
            Upload( filename);
        }

        public TXmlDoc DownloadSolution()
        {
            _conn.GetSolution();
            Wait();
            // The solution comes back in DocReply, the document of the last reply.
            return _conn.DocReply;
        }

        public void UploadSolution(BiConnection.TXmlDoc doc)
        {
            _conn.PutSolution(doc);
            Wait();
        }
        
        // Without any response doc from the server will be null
        public TXmlDoc DownloadDoc(string srcFileName)
        {
            _conn.GetFile(srcFileName);
            Wait();
            return _conn.DocReply;
        }
        
        public void Download(string filename)
        {
            FileInfo fileLocal = LocalFile(filename);

            BiConnection.TXmlDoc doc = DownloadDoc( filename);
            // With no document in the reply, the local file is left as it was.
            if (doc == null) return;
            doc.Save(fileLocal.FullName);
        }
        
        public void Download(XXmlNode node)
        {
            string filename = node.FileInfo.Name;
            Download( filename);
        }
	}
}
