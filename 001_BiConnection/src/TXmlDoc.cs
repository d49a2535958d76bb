/*
 * Extends XmlDocument so that every element it creates is an XXmlNode, which lets the other code
 * cast created elements and DocumentElement to XXmlNode. Create builds a node with a new GUID id,
 * a name and matching UTC creation and last-write stamps. CreateTopNode uses Create to add a
 * single root, and CreateCopy clones a node tree one attribute and child at a time.
 */
using System;
using System.Xml;

namespace BiConnection
{
	/// <summary>
	/// Wrapper for System.Xml.XmlDocument
	/// </summary>
	public class TXmlDoc:XmlDocument
	{
		public TXmlDoc()
		{
			
		}
		public TXmlDoc(string tag,string name)
		{
			CreateTopNode(tag, name);
		}
	
		#region Methods
		/// <summary>
		/// XmlDocument.CreateElement(string) routes through this overload, so the casts in Create,
		/// CreateEmpty and CreateCopy rely on it; without it they would throw InvalidCastException.
		/// </summary>
		public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
		{
			XXmlNode node=new XXmlNode(prefix,localName, namespaceURI,this);
			return node;
		}

		public XXmlNode Create(string tag,string name)
		{
			// One timestamp is used for both attributes, so a new node's creation and write times
			// match exactly.
			string dt=Now();
			XXmlNode node=(XXmlNode)base.CreateElement(tag);
			node.CreateGUID();
			node.SetAttribute(ATT.NAME,name);
		    node.SetAttribute("CreationTimeUtc",dt);
			node.SetAttribute("LastWriteTimeUtc",dt);
			return node;
		}
		public XXmlNode CreateEmpty(string tag)
		{
			XXmlNode node=(XXmlNode)base.CreateElement(tag);
			return node;		
		}
		public void CreateTopNode(string tag, string name)
		{
			// Only one root is allowed; a second call keeps the existing root and ignores tag and
			// name.
			if (TopNode != null)
				return;
			XXmlNode r = Create(tag,name);
			this.AppendChild(r);
		}
		/// <summary>
		/// Create copy of node
		/// </summary>
		/// <param name="nodeSrc">Node to copy</param>
		/// <returns>New XXmlNode</returns>
		public XXmlNode CreateCopy(XXmlNode nodeSrc)
		{
			XXmlNode nodeCopy=(XXmlNode)base.CreateElement(nodeSrc.NodeTag);
			XmlAttributeCollection attList=nodeSrc.Attributes;
			foreach (XmlAttribute xml in attList)
			{
				nodeCopy.SetAttribute(xml.Name, xml.Value);
			}
			// The foreach casts each child to XXmlNode, so the source must contain only element
			// children.
			foreach (XXmlNode child in nodeSrc.ChildNodes)
			{
				XXmlNode tmp=CreateCopy(child);
				nodeCopy.AppendChild(tmp);
			}
			return nodeCopy;
		}
		public string Now()
		{
			DateTime dt = DateTime.Now;
			dt = dt.ToUniversalTime();
			// The "R" format gives RFC1123 text, which XXmlNode.LastWriteTimeUtc parses back.
			return dt.ToString("R");	
		}
		#endregion
	
		#region Properties
		public XXmlNode TopNode
		{
			get
			{
				return DocumentElement as XXmlNode;
			}
		}
		public bool IsSolution
		{
			get
			{
				return TopNode != null ? TopNode.IsSolution : false;
			}
		}
		#endregion
	}
}
