/*
 * Wraps a FileInfo and derives display strings from its file name: DisplayName drops everything
 * from the first dot, and RootName cuts at a "(" counter suffix or else at the first dot.
 * ReplaceDisplayName points the wrapper at a ".txt" file in the same directory, changing only the
 * path held, not the file on disk.
 */
using System;
using System.IO;
using System.Windows.Forms;

using BiConnection;

namespace ShareBookmark
{
	public class FInfo 
	{
		FileInfo _info;

		public FInfo(string fileName) 
    {
			_info = new FileInfo(fileName);
		}

		public FInfo(FileInfo v) 
    {
			_info = v;
		}

    public FileInfo FileInfo {
			get {
				return _info;
			}
		}

    // Replaces only the file name part of the FileInfo
		public void ReplaceDisplayName(string s) 
    {
			FileInfo nf = new FileInfo(_info.DirectoryName + "\\" + s + ".txt");
			_info = nf;
		}

		public virtual string FullName 
    {
			get {
				return _info.FullName;
			}
		}

    // Hidden extension file name
		public string DisplayName 
    {
			get {
				string s = _info.Name;
				int n = s.IndexOf(".");
				if(n != -1) s = s.Substring(0, n);
				return s;
			}
		}
		public string RootName 
    {
			get {
				string sRet = _info.Name;
				// "Doc(2).txt" gives "Doc", and "Doc.txt" also gives "Doc".
				int n = sRet.IndexOf("(");
				if(n != - 1) 
				{
					// "name(123)"
					sRet = sRet.Substring(0, n);
				}
				else 
				{
					n = sRet.IndexOf("."); // for name like "xxx.txt"
					if(n != -1) sRet = sRet.Substring(0, n);
				}
				return sRet;
			}
		}

		public override string ToString() 
    {
			return DisplayName;
		}
	}
	
}
