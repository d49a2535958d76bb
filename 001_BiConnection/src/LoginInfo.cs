using System;

namespace BiConnection
{
	/// <summary>
	/// One login profile: the account on the server and the folder its data is kept in.
	/// </summary>
	public class LoginInfo
	{
		public static string _app_name = "";
		public static string _version = "";

		public string _email = "";
		public string _host = "";
		public string _user = "";
		public string _pwd = "";
		public string _folder = "";
		public string _title = "";
		public string _id = "";
		public string _active_project_id = "";

		public bool bOwnServer = false;
		public bool FtpHadConnected = false;
		public ConnectionStatus bAlive = ConnectionStatus.unk;

		/// <summary>
		/// What the last CheckLoginInfo found wrong, one line a field; empty when all is right.
		/// </summary>
		public string errorString = "";

		public string UserName
		{
			get { return _user; }
		}

		/// <summary>
		/// True when the login names its data folder: an e-mail, or with an own server a host and
		/// a user.
		/// </summary>
		public bool Valid
		{
			get
			{
				if (bOwnServer)
					return _host.Length > 0 && _user.Length > 0;
				return _email.Length > 0;
			}
		}

		/// <summary>
		/// Nothing filled in yet.
		/// </summary>
		public bool Empty
		{
			get
			{
				return (_email + _host + _user + _pwd + _title).Length == 0;
			}
		}

		public void CreateGUID()
		{
			_id = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// The rules of the Login tab: a title, an e-mail such as name@host.com and a password of
		/// at least 3 characters.
		/// </summary>
		public bool CheckLoginInfo()
		{
			errorString = "";
			if (_title.Length == 0)
				errorString += "Please enter the title\n";

			int dot = _email.LastIndexOf('.');
			int hou = _email.Length - dot - 1;
			if (_email.Length < 8 || _email.IndexOf('@') < 1 || dot < 3 || hou < 2 || hou > 3)
				errorString += "Please enter the email address\n";

			if (_pwd.Length < 3)
				errorString += "Please enter the password\n";

			errorString = errorString.TrimEnd('\n');
			return errorString.Length == 0;
		}
	}

	/// <summary>
	/// An error of the connection or a refusal of the server.
	/// </summary>
	public class BiException : Exception
	{
		public BiException(string message)
			: base(message)
		{
		}
	}
}
