/*
 * Holds the program's shared settings as static state: the list of logins, the active login, the
 * offline and auto-sync flags and the map of selected node IDs. Load reads the registry and then
 * the active login's settings file. Save always writes both; SaveModified writes each only when
 * its own modified flag is set. File paths are built from the active login's data folder, so
 * switching logins changes which settings file SelNodes reads and writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
	//
	//	ユーティリティ・クラス
	//
	public static class Utils
	{
		//	作業用ファイル名の取得
		public static string WorkingFolder
		{
			get{ return Reg.AppDataFolder(_ftp);}
		}
		public static string SOLUTION_FILENAME
		{
			get{ return Reg.SOLUTION_NAME; }
		}
		public static string SOLUTION_PATHNAME
		{
			get{ return Reg.AppDataFolder(_ftp)+Reg.SOLUTION_NAME; }
		}
		public static string SETTINGS_FILENAME
		{
			// This depends on _ftp, so call Load or Save on the node map only after the intended
			// login is active.
			get{ return Reg.AppDataFolder(_ftp)+Reg.SETTINGS_NAME; }
		}

		//	Profileへのアクセス
		static private LoginInfo _ftp = new LoginInfo();
		public static LoginInfo			Ftp{ get{ return _ftp; }}
		public static string			FtpTitle{ 
			get{ return _ftp._title; }
			set{ _ftp._title = value; bModified = true;}
		}
		public static string			FtpHost{ 
			get{ return _ftp._host; }
			set{ _ftp._host = value; bModified = true;}
		}
		public static string			FtpUser{ 
			get{ return _ftp._user; }
			set{ _ftp._user = value; bModified = true;}
		}
		public static string			FtpPwd{ 
			get{ return _ftp._pwd; }
			set{ _ftp._pwd = value; bModified = true;}
		}
		public static string			FtpId{
			get{return _ftp._id;}
		}
		public static string			FtpEmail{ 
			get{ return _ftp._email; }
			set{ _ftp._email = value; bModified = true;}
		}
		public static bool				bOwnServer{
			get{ return _ftp.bOwnServer; }
			set{ _ftp.bOwnServer = value; bModified = true;}
		}
		public static bool				FtpHadConnected{ 
			get{ return _ftp.FtpHadConnected; }
			set{ _ftp.FtpHadConnected = value; bModified = true;}
		}
		public static ConnectionStatus		bAlive{ 
			get{ return _ftp.bAlive; }
			// The only setter here that does not mark the settings as modified.
			set{ _ftp.bAlive = value; }
		}
		public static string FtpActiveProjectId
		{ 
			get{ return _ftp._active_project_id; }
			set{ _ftp._active_project_id = value; bModified = true;}
		}
		public static bool bWorkOffline
		{ 
			get{ return _bWorkOffline; }
			set{ _bWorkOffline = value; bModified = true;}
		}
		public static bool bAutoSync
		{ 
			get{ return _bAutoSync; }
			set{ _bAutoSync = value; bModified = true;}
		}

		//	Solutionへのアクセス
		public static List<LoginInfo> _logins = new List<LoginInfo>();
		private static SelNodes _nodes = new SelNodes();
		private static bool _bModified = false;
		private static bool _bWorkOffline = false;
		private static bool _bAutoSync = false;
 		
		private static bool bModified
		{
			get {return _bModified ;}
			set{ _bModified = value; }
		}

		private static void ReadReg()
		{
			Reg reg = new Reg();
			string sFtpCount = reg.FtpCount;
			string sFtpActiveConnectionId = reg.FtpActiveConnection;
			_bWorkOffline = reg.WorkOffline;
			_bAutoSync = reg.AutoSync;
			reg.Close();
			_logins.Clear();

			int n;
			// A missing, unparseable or zero count starts with one fresh login instead.
			if( !Int32.TryParse( sFtpCount, out n ) || n == 0 )
			{
				FtpNew();
				return;
			}
			
			for( int i=0 ; i<n ; i++ )
			{
				LoginInfo ftp = new LoginInfo();
				// Each login is read from its own numbered key, FTP0 up to FTP(n-1).
				using( reg = new Reg("FTP"+i) )
				{
					reg.Read( ref ftp );
				}
				_logins.Add( ftp );
			}
			FtpActivate( sFtpActiveConnectionId );
		}
		private static void WriteReg()
		{
			Reg reg;
			int i = 0;
			foreach( LoginInfo ftp in _logins )
			{
				// Empty logins are skipped, and i counts only the ones written, so the numbering
				// has no gaps. For logins [A, empty, B], A goes to FTP0, B to FTP1, and the count
				// is 2.
				if( !ftp.Empty )
				{
					using( reg = new Reg("FTP"+i++) )
					{
						reg.Write( ftp );
					}
				}
			}
			using( reg = new Reg() )
			{
				reg.FtpCount = i.ToString();
				reg.FtpActiveConnection = _ftp._id;
				reg.WorkOffline = _bWorkOffline;
				reg.AutoSync = _bAutoSync;
			}
			bModified = false;
		}

		//	Save and Load
		public static void Load()
		{
			ReadReg();
			_nodes.Load();
		}

		public static void Save()
		{
			WriteReg();
			_nodes.Save();
		}

		public static void SaveModified()
		{
			if( bModified )
				WriteReg();
			_nodes.SaveModified();
		}

		//	New Ftp
		public static void FtpAdd( LoginInfo ftp )
		{
			_ftp = ftp;
			// The added login gets a new GUID and becomes the active one.
			_ftp.CreateGUID();
			_logins.Add( _ftp );
			bModified = true;
		}

		//	node ID
		public static string GetNodeID( string sProjectID )
		{
			try
			{
				return _nodes[sProjectID];
			}
			catch(KeyNotFoundException)
			{
				return "";
			}
		}

		public static void SetNodeID( string sProjectID, string sNodeID )
		{
			_nodes[sProjectID] = sNodeID;
			// Marks the registry side as modified too, besides the map's own flag.
			bModified = true;
		}

		public static bool CheckLoginInfo()
		{
			return _ftp.CheckLoginInfo();
		}

		public static void FtpActivate( string sID )
		{
			// Falls back to the first login whenever sID is null, empty or not found.
			if( _logins.Count > 0 )
				_ftp = _logins[0];

			if( sID == null || sID.Length == 0 )
				return;

			foreach( LoginInfo o in _logins )
			{
				if( o._id == sID )
				{
					FtpActivate( o );
					break;
				}
			}
		}

		public static void FtpActivate( LoginInfo o )
		{
			_ftp = o;
		}

		public static void FtpNew()
		{
			// Pending changes are written first, while the old login's paths are still in effect.
			SaveModified();
			_nodes = new SelNodes();
			FtpAdd( new LoginInfo() );
		}

		public static void PrepareProfileFolder()
		{
			_nodes = new SelNodes();
		}

		public static bool FtpCanDelete()
		{
			return ( _ftp != null && _logins.Count > 1 );
		}

		public static void FtpDelete()
		{
			// The last remaining login is never deleted.
			if( _logins.Count <= 1 )
				return;
			foreach( LoginInfo o in _logins )
			{
				if( o._id == _ftp._id )
				{
					_logins.Remove( o );
					break;
				}
			}
			// After removal, the first login becomes active.
			FtpActivate( _logins[0] );
		}

		public static FileInfo FileInfo( XXmlNode project )
		{
			// Only the file name of the project's path is kept and moved into the active login's
			// folder; for a path ending in "p.xml", the result is AppDataFolder plus "p.xml".
			FileInfo	fi = new FileInfo( project.PathInfo );
			return new FileInfo( Reg.AppDataFolder(_ftp) + fi.Name );
		}
		public static string LocalDir()
		{
			return Reg.AppDataFolder(_ftp);
		}

	}
}
