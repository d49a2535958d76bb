using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using BiConnection;

namespace ShareBookmark
{
	/// <summary> 
    /// IETreeNode inherits from TTreeNode and loads the Internet Explorer favorites
    /// </summary>
    public class IETreeNode : TTreeNode
    {
        /// <summary>
        /// Write a value in Ini-file, if doesn't exists create automated
        ///</summary> 
		[DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Read value in Ini-file if exists
        ///</summary> 
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Constructor: It calls constructor for TTreeNode with type, name and TXmlDoc parameters
        ///</summary>
        public IETreeNode(BiConnection.TNodeType nodetype, string sName, TXmlDoc doc) : base(nodetype, sName, doc) { }

        /// <summary>
        /// Constructor: It calls constructor for TTreeNode with type, name and TXmlDoc parameters
        ///</summary>
        public IETreeNode(string tag, string sName, TXmlDoc doc) : base(tag, sName, doc) { }

        /// <summary>
        /// It returns the right path where to pick internet explorer favorites
        ///</summary> 
        private string GetFavoritesPath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
            // Where the system names no Favorites folder, the one in the user's profile is used.
            if (path.Length == 0)
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Favorites");
            return path;
        }
        /// <summary>
        /// IniRreadValue: Read value in Ini-file if exists
        ///</summary>
        public string IniReadValue(string section, string key, string path)
        {
            // The buffer grows until the value fits: a full buffer means it was cut.
            int size = 255;
            StringBuilder temp;
            do
            {
                size *= 2;
                temp = new StringBuilder(size);
            }
            while (GetPrivateProfileString(section, key, "", temp, size, path) == size - 1);
            return temp.ToString();
        }

		/// <summary>
		/// AddURL:  Add URL to Favorites
		///</summary> 
		private IETreeNode AddURL(string url)
        {
            Uri uri = new Uri(url);

            FileInfo fileInfo = new FileInfo(url);
            // A folder counts as a directory whatever other attributes, such as ReadOnly or
            // Hidden, it has.
            bool isDir = uri.IsFile && (fileInfo.Attributes & FileAttributes.Directory) != 0;

            string type = isDir ? TNodeType.Folder.ToString() : uri.Scheme.ToUpper();         
            // A folder's name has no extension to drop, even with a dot in it.
            string name = isDir ? fileInfo.Name : Path.GetFileNameWithoutExtension(fileInfo.Name);

            // The favorites folder named "Links" is shown as the "Favorites Bar" and always
            // treated as a folder.
            if (name == "Links")
            {
                name = "Favorites Bar";
                type = TNodeType.Folder.ToString();
            }

            IETreeNode node = new IETreeNode(type, name, Doc);
            if (!isDir)
            {
                // .url files are INI files whose [InternetShortcut] URL entry holds the link; a
                // missing entry gives "".
                node.NodeURL = IniReadValue("InternetShortcut", "URL", fileInfo.FullName);
            }
            else
            {
                node.NodeURL = "";
            }
            
            AddNew(node);
            node.FixNodeImage();

            return node;
        }
        /// <summary>
        /// Load: Load the Favorites
        ///</summary>
        public void Load()
        {
            DirectoryInfo dirInfo = new DirectoryInfo(GetFavoritesPath());
            Load(dirInfo);
        }

        /// <summary>
        /// Subfolders are added before files, each subfolder loading its own tree recursively, so
        /// folders come before links at every level.
        /// </summary>
        private void Load(DirectoryInfo dirInfo)
        {
            DirectoryInfo[] dirInfos = dirInfo.GetDirectories();
            if (dirInfos == null) 
                return;

            foreach (DirectoryInfo di in dirInfos)
            {
                IETreeNode node = AddURL(di.FullName);
                node.Load(di);
            }

            // Only .URL shortcuts are imported; other files in Favorites are ignored. The pattern
            // is in the case Windows gives them, as Linux tells the cases apart.
            FileInfo[] fileInfos = dirInfo.GetFiles("*.url");
            if (fileInfos == null) 
                return;

            foreach (FileInfo fi in fileInfos)
            {
                AddURL(fi.FullName);
            }
        }
    }

}
