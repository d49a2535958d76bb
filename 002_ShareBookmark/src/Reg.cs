/*
 * Stores the program's settings as strings in one HKCU registry key per section, named by RegPath,
 * and builds its data folder paths. Booleans are kept as "True" or "False", rectangles as
 * RectangleConverter text, and the FTP password as DPAPI-encrypted base64. Readers turn missing or
 * bad values into "", false or an empty rectangle. Read and Write copy a LoginInfo to and from the
 * key. Each instance keeps its key open until Close or Dispose, after which getters return those
 * defaults and setters do nothing.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using BiConnection;

namespace ShareBookmark
{
	public class Reg : IDisposable
	{
		#region Registry Keys

		public const string COMPANY_NAME = "JalmeLia.net";
		public const string SOFTWARE_NAME = "ShareBookmark";

		public const string SOLUTION_NAME = "Solution.txt";
		public const string SETTINGS_NAME = "Settings.txt";

		// sections
		public const string SETTINGS_SEC = "Settings";
		public const string MAIN_FORM_BOUNDS = "Form Bounds";
		public const string TOOLBAR_FORM_BOUNDS = "ToolBar Bounds";
		public const string WORK_OFFLINE = "Work Offline";
		public const string FTP_ACTIVE = "Ftp Active Connection";
		public const string ALWAYS_ONTOP = "Always On Top";
		public const string USE_OWN_SERVER = "Use Own Server";
		public const string AUTO_SYNC = "Auto Sync";

		// ftp
		public const string FTP_EMAIL = "Email";
		public const string FTP_HOST = "Ftp Host";
		public const string FTP_USER = "Ftp User";
		public const string FTP_PWD = "Ftp Pwd";
		public const string FTP_FOLDER = "Ftp Folder";
		public const string FTP_COUNT = "Ftp Count";
		public const string FTP_TITLE = "Ftp Title";
		public const string FTP_ID = "Ftp ID";
		public const string FTP_HAD_CONNECTED = "Ftp Had Connected";
		public const string FTP_ACTIVE_PROJECT = "Ftp Active Project";

		// URL
		public const string COMPANY_URL = "http://www.vendor.example";
		public const string BOOKMARK_URL = "http://www.product.example";
		public const string SUPPORT_URL = "http://www.product.example/support";
		public const string HELP_URL = "http://www.product.example/help";

		#endregion

        private RegistryKey _reg;

		public Reg(string section)
		{
			// Opens or creates HKCU\Software\JalmeLia.net\ShareBookmark\<section>; every accessor
			// below reads and writes only inside this one key.
			_reg = Registry.CurrentUser.CreateSubKey(RegPath(section));
		}

		public Reg()
		{
			// Same as Reg(SETTINGS_SEC).
			_reg = Registry.CurrentUser.CreateSubKey(RegPath(SETTINGS_SEC));
		}

		public void Close()
		{
			if (_reg != null)
			{
				_reg.Close();
			}

			// Nulling lets Close run twice and sends later calls down their null paths.
			_reg = null;
		}

		public void Dispose()
		{
			Close();
		}

		static public void DeleteSection(string section)
		{
			// The one-argument DeleteSubKey throws when the section is absent or still has child
			// keys.
			Registry.CurrentUser.DeleteSubKey(RegPath(section));
		}

		/// <summary>
		/// Gives the per-login data folder, e.g.
		/// &lt;AppData&gt;\JalmeLia.net\ShareBookmark\Srv\&lt;email&gt;\ when own server is off; an
		/// invalid login gets only the shared base folder.
		/// </summary>
		public static string AppDataFolder(LoginInfo info)
		{
			string sValue = AppDataBaseFolder;

			if (info.Valid)
			{
				if (info.bOwnServer)
				{
					// This branch is never taken after Read, because FtpUseOwnServer reads back
					// false.
					sValue += info._host + "\\";					
					sValue += info.UserName + "\\";
				}
				else
				{
					sValue += "Srv\\";
					sValue += info._email + "\\";
				}
			}

			return sValue;
		}

		public static string AppDataBaseFolder 
		{
			get
			{
				// For example, the roaming ApplicationData folder plus "\" and the relative part,
				// always ending in a backslash.
				string sValue = AppDataSpecialFolder + AppDataFolderRelative;
				return sValue;
			}
		}

		public static string AppDataFolderRelative
		{
			get
			{
				string sValue = @"JalmeLia.net\ShareBookmark\";
				return sValue;
			}
		}

		public static string AppDataSpecialFolder
		{
			get
			{
				string sValue = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\";
				return sValue;
			}
		}

		public static string AppImagesFolder
		{
			get
			{
				string sValue = @"";
				// Built under Program Files rather than ApplicationData, and ends in Images\.
				sValue += Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\";
				sValue += @"JalmeLia.net\ShareBookmark\";
				sValue += @"Images\";

				return sValue;
			}
		}

		public string FtpActiveProjectID
		{
			get { return GetValue(FTP_ACTIVE_PROJECT);  }
			set { SetValue(FTP_ACTIVE_PROJECT, value);  }
		}

		public string FtpHost
		{
			get { return GetValue(FTP_HOST);  }
			set { SetValue(FTP_HOST, value);  }
		}

		public string FtpUser
		{
			get { return GetValue(FTP_USER);  }
			set { SetValue(FTP_USER, value);  }
		}

		public string EMail
		{
			get { return GetValue(FTP_EMAIL);  }
			set { SetValue(FTP_EMAIL, value);  }
		}

		/// <summary>
		/// Stored encrypted for the current user (DPAPI); a value stored in plain text before is
		/// read as it is.
		/// </summary>
		public string FtpPwd
		{
			get
			{
				string sValue = GetValue(FTP_PWD);
				try
				{
					// Base64-decodes, then decrypts with the current user's key. Text that is not
					// base64 or does not decrypt for this user falls to the catch and is returned
					// as stored.
					return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(sValue), null, DataProtectionScope.CurrentUser));
				}
				catch
				{
					return sValue;
				}
			}
			// Every write encrypts, so after one Write a plain stored password is replaced by
			// cipher text that only the same Windows user can decrypt.
			set { SetValue(FTP_PWD, Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser)));  }
		}

		public string FtpFolder
		{
			get { return GetValue(FTP_FOLDER);  }
			set { SetValue(FTP_FOLDER, value);  }
		}

		public string FtpCount
		{
			get { return GetValue(FTP_COUNT);  }
			set { SetValue(FTP_COUNT, value);  }
		}

		public string FtpActiveConnection
		{
			get { return GetValue(FTP_ACTIVE);  }
			set { SetValue(FTP_ACTIVE, value);  }
		}
		public string FtpId
		{
			get { return GetValue(FTP_ID);  }
			set { SetValue(FTP_ID, value);  }
		}
		public string FtpTitle
		{
			get { return GetValue(FTP_TITLE);  }
			set { SetValue(FTP_TITLE, value);  }
		}

		/// <summary>
		/// The getter always returns false whatever was stored, so Read always loads bOwnServer as
		/// false.
		/// </summary>
		public bool FtpUseOwnServer
		{
			get { return false; }
			set { SetBool(USE_OWN_SERVER, value); }
		}

		public bool FtpHadConnected
		{
			get { return GetBool(FTP_HAD_CONNECTED); }
			set { SetBool(FTP_HAD_CONNECTED, value); }
		}

		public Rectangle FormBounds
		{
			get
			{
				return GetRectangle(MAIN_FORM_BOUNDS);
			}
			set
			{
				SetRectangle(MAIN_FORM_BOUNDS, value);
			}
		}

		public Rectangle ToolbarBounds
		{
			get
			{
				return GetRectangle(TOOLBAR_FORM_BOUNDS);
			}
			set
			{
				SetRectangle(TOOLBAR_FORM_BOUNDS, value);
			}
		}

		public bool WorkOffline
		{
			get { return GetBool(WORK_OFFLINE); }

			set { SetBool(WORK_OFFLINE, value); }
		}

		public bool AlwaysOnTop
		{
			get { return GetBool(ALWAYS_ONTOP); }

			set { SetBool(ALWAYS_ONTOP, value); }
		}

		public bool AutoSync
		{
			get { return GetBool(AUTO_SYNC); }

			set { SetBool(AUTO_SYNC, value); }
		}

		/// <summary>
		/// A missing value becomes "" rather than null.
		/// </summary>
		public void Read(ref LoginInfo info)
		{
			// Each getter here runs twice, once for the null test and once for the value, so each
			// setting is fetched twice from the registry.
			info._email = EMail != null ? EMail : "";
			info._host = FtpHost != null ? FtpHost : "";
			info._user = FtpUser != null ? FtpUser : "";
			info._pwd = FtpPwd != null ? FtpPwd : "";
			info._folder = FtpFolder != null ? FtpFolder : "";
			info._title = FtpTitle != null ? FtpTitle : "";
			info._id = FtpId != null ? FtpId : "";
			info._active_project_id = FtpActiveProjectID != null ? FtpActiveProjectID : "";
			info.bOwnServer = FtpUseOwnServer;
			info.FtpHadConnected = FtpHadConnected;
	
			// A blank or whitespace id gets a fresh GUID, but it is kept only in info until Write
			// is called.
			if (info._id.Trim().Length == 0)
			{
				info.CreateGUID();
			}
		}

		/// <summary>
		/// Stores info into the registry, the reverse of Read.
		/// </summary>
		public void Write(LoginInfo info)
		{
			EMail = info._email;
			FtpHost = info._host;
			FtpUser = info._user;
			FtpPwd = info._pwd;
			FtpFolder = info._folder;
			FtpTitle = info._title;
			FtpId = info._id;
			FtpActiveProjectID = info._active_project_id;
			// Stored, but the getter ignores it.
			FtpUseOwnServer = info.bOwnServer;
			FtpHadConnected = info.FtpHadConnected;
		}

		public static string RegPath(string section)
		{
			// For example, section "Settings" gives Software\<company
			// constant>\ShareBookmark\Settings, opened under HKEY_CURRENT_USER.
			return string.Format(@"Software\{0}\{1}\{2}", COMPANY_NAME, SOFTWARE_NAME, section);
		}

        public void AddKey(string key)
        {
            if (_reg == null) return;

            _reg.CreateSubKey(key);
        }

        public void AddValue(string key, string value)
        {
            if (_reg == null) return;

            _reg.SetValue(key, value);
        }

		public void DeleteValue(string key)
		{
			if (_reg == null) return;

            // RegistryKey.DeleteValue with one argument throws when the value is absent; the
            // private overload lets a caller pass false to ignore that.
            _reg.DeleteValue(key);
		}

		void DeleteValue(string name, bool throwOnMissingValue)
		{
			if (_reg == null) return;

			_reg.DeleteValue(name, throwOnMissingValue);
		}

		public void SetValue(string name, string value)
		{
			if (_reg == null) return;
		
			_reg.SetValue(name, value);
		}

		/// <summary>
		/// Returns true only for a present, non-empty value, and a missing one leaves the caller's
		/// string as it was. ToString lets non-string kinds such as a DWORD be read too.
		/// </summary>
		public bool GetValue(string name, ref string value)
		{		
			if (_reg == null) return false;

			Object objValue = _reg.GetValue(name);
			if (objValue == null)
					return false;

			value = objValue.ToString();

			return value != null && value.Length > 0;
		}

		public string GetValue(string name)
		{
			if (_reg == null) return "";

			// A value of a non-string registry kind makes this cast throw; GetBool catches that,
			// and other callers get the exception.
			string value = (string) _reg.GetValue(name);

			if (value == null) return "";

			return value;
		}

		public bool GetBool(String sName)
		{
			try
			{
				String sValue = GetValue(sName);
				if (sValue == null || sValue.Length == 0) return false;

				// bool.Parse takes "True" or "false" in any case, with surrounding spaces;
				// anything else throws and reads as false.
				bool bValue = bool.Parse(sValue);
				return bValue;
			}
			catch
			{
				return false;
			}
		}

		public void SetBool(String	sName, bool value)
		{
			try
			{
				// Failures are swallowed, so a setting that cannot be written keeps its old value
				// without notice.
				SetValue(sName, value.ToString());
			}
			catch
			{
			}
		}
		
		public Rectangle GetRectangle(String sName)
		{
			try
			{
				String sValue = "";
				// A missing or unparsable value ends in the catch and yields an empty rectangle,
				// which FormBar's position check then replaces with its default.
				GetValue(sName, ref sValue);

				RectangleConverter rc = new RectangleConverter();
				Rectangle rValue = (Rectangle) rc.ConvertFromString(sValue);
				return rValue;
			}
			catch
			{
			}

			return new Rectangle();
		}
		
		public void SetRectangle(String sName, Rectangle value)
		{
			try
			{
				RectangleConverter rc = new RectangleConverter();
				// The text is x, y, width and height joined by the current culture's list
				// separator, e.g. "10, 20, 75, 250", and GetRectangle parses it with the same
				// culture.
				String sValue = rc.ConvertToString(value);
				SetValue(sName, sValue);
			}
			catch
			{
			}
		}

	}
}
