/*
 * Holds the string constants shared by the protocol and XML code: command words such as GET, PUT,
 * DATA, ACK and NACK, and attribute names. XXmlNode reads and writes attributes through ID, NAME,
 * URL and FILEINFO, and XTrans compares a reply's What with LOGIN, FILE, SOLUTION and REGISTER.
 */
namespace BiConnection
{
	/// <summary>
	/// Protocol attribute names and command values.
	/// </summary>
	public static class ATT
	{
		public const string PUT= "PUT";
		public const string GET= "GET";
		public const string DATA= "DATA";
		public const string SYNC= "SYNC";
		public const string NACK= "NACK";
		public const string ACK= "ACK";
		public const string CMD = "Cmd";
		public const string WHAT = "What";
		public const string LOGIN = "Login";
		public const string REGISTER = "Register";
		public const string LIST = "List";
		public const string FILE = "File";
		public const string SOLUTION = "Solution";
		/// <summary>
		/// XML names are case-sensitive, so the mixed casing here (id, name versus User, Email)
		/// must be kept exactly.
		/// </summary>
		public const string USERINFO = "userinfo";
		public const string ID = "id";
		public const string NAME = "name";
		public const string URL = "url";
        public const string FILEINFO = "fileinfo";
        public const string USER = "User";
        public const string EMAIL = "Email";
        public const string PWD = "pwd";
        public const string APP = "app";
        public const string VER = "ver";
        public const string MSG = "Msg";
		public const string QUIT = "QUIT";
	}
}
