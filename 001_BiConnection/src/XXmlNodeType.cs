/*
 * Lists the node kinds that XXmlNode maps tag names onto, and pairs a kind with display text in
 * TXmlNodeType, whose ToString returns that text.
 */
using System;

namespace BiConnection
{
	public enum TNodeType:byte
	{
		None		= 0,
		Solution	= 1,
		Project		= 2,
		Folder		= 3,
		Document	= 4,		
		Location	= 5,
		Description	= 6
	}
	public class TXmlNodeType 
	{
	    public TNodeType	_nodeType = TNodeType.None;
		public string	    _sName="";
		/// <param name="nodeType">ID</param>
		/// <param name="name">Text</param>
		public TXmlNodeType(TNodeType nodeType, string name)
		{
			_nodeType=nodeType;
			_sName=name;
		}
		public override string ToString()
		{
			return _sName;
		}
		/// <summary>
		/// Case Insensitive Equal
		/// </summary>
		public static bool IsEqual(TNodeType nt,string snt)
		{
			// Compares the enum's name with the text ignoring case, so Folder equals "FOLDER"; a
			// null snt throws.
			return nt.ToString().ToLower() == snt.ToLower();
		}
	}
}
