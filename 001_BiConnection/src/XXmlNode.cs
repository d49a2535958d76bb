/*
 * Extends XmlElement with typed access to the attributes that TXmlDoc writes: id, name, fileinfo,
 * url and the UTC timestamps. TXmlDoc's CreateElement override calls the internal constructor, so
 * each element in such a document is an XXmlNode and the child loops here cast directly. Find,
 * FindSameOrNewer and FindOldest walk the subtree depth-first by id and LastWriteTimeUtc. Object
 * lets a caller attach any value to a node.
 */
using System;
using System.Xml;

namespace BiConnection
{
	/// <summary>
	/// Wrapper for System.Xml.XmlElement
	/// </summary>
	public class XXmlNode:XmlElement
	{
		internal XXmlNode(string prefix, string localName, string namespaceURI, TXmlDoc doc) 
			: base(prefix,localName,namespaceURI,doc)
		{
		}

		/// <summary>
		/// Held only in memory, not as an attribute, so it is not saved with the document and
		/// CreateCopy does not carry it over.
		/// </summary>
		private object _obj=null;
		public TXmlDoc OwnerDoc
		{
			get
			{
				return (TXmlDoc)base.OwnerDocument;
			}

		}
		/// <summary>
		/// Attached Object
		/// </summary>
		public object Object
		{
			get
			{
				return _obj;
			}
			set
			{
				_obj=value;
			}
		}

		#region Properties
		public string NodeTag
		{
			get
			{
				return this.Name;
			}
		}
		public string NodeID
		{
			get
			{
				string id=GetAttribute(ATT.ID);
				// A node without an id yields an empty string, which Find treats as matching
				// nothing.
				return id!=null && id.Length > 0 ? id:"";
			}
		}
		public string NodeName
		{
			get
			{
				string name=GetAttribute(ATT.NAME);
				return (name!=null && name.Length > 0) ? name:"";
			}
			set
			{
				SetAttribute(ATT.NAME,value);
			}
		}
		public string DisplayName
		{
			get
			{
				string name=GetAttribute(ATT.NAME);
				// Falls back to the tag, so a node without a name displays as, for example,
				// "folder".
				return (name!=null && name.Length > 0) ? name:NodeTag;
			}
		}
		/// <summary>
		/// Just get
		/// </summary>
		public TNodeType TNodeType
		{
			get
			{
				// The tag is matched case-insensitively; Document has no branch, so a "document"
				// tag yields None.
				if(NodeTag.ToLower()=="folder")
					return TNodeType.Folder;
				if(NodeTag.ToLower()=="location")
					return TNodeType.Location;
				if(NodeTag.ToLower()=="description")
					return TNodeType.Description;
				if(NodeTag.ToLower()=="solution")
					return TNodeType.Solution;
				if(NodeTag.ToLower()=="project")
					return TNodeType.Project;
				return TNodeType.None;
			}
		}
		/// <summary>
		/// Case Insensitive Is type of node
		/// </summary>
		public bool IsType(TNodeType nt)
		{
			// Compares the enum's name, so IsType(TNodeType.Solution) is true for the tags
			// "solution" and "SOLUTION".
			return nt.ToString().ToLower()==NodeTag.ToLower();
		}
		public bool IsFolder
		{
			get
			{
				return TNodeType==TNodeType.Folder;
			}
		}
		public bool IsSolution
		{
			get
			{
				return IsType(TNodeType.Solution);
			}
		}
		#endregion


		public void CreateGUID()
		{
			SetAttribute (ATT.ID, Guid.NewGuid().ToString());
		}
		public static string Now()
		{
			DateTime dt = DateTime.Now;
			dt = dt.ToUniversalTime();
			return dt.ToString("R");	
		}
		public void UpdateLastWriteTimeUtc()
		{
		    SetAttribute("LastWriteTimeUtc", Now());
		}
		public DateTime LastWriteTimeUtc
		{
			get
			{
				string dt=GetAttribute("LastWriteTimeUtc");
				// A missing stamp gives DateTime's default (year 1), so an unstamped node counts
				// as older than any stamped one.
				if(dt==null || dt.Length==0)
					return new DateTime();
				DateTime d=DateTime.Parse(dt);
				return d;
			}
		}
		/// <summary>
		/// FileInfo of actual file
		/// </summary>
		public System.IO.FileInfo FileInfo
		{
			get
			{
				string fi=GetAttribute(ATT.FILEINFO);
				if(fi==null || fi.Length==0)
					return null;
				return new System.IO.FileInfo(fi);
			}
			set
			{
				// Stores FileInfo.ToString(), the path the FileInfo was built from; value must not
				// be null.
				SetAttribute(ATT.FILEINFO,value.ToString());
			}
		}
        public string PathInfo
        {
            get
            {
                string fi = GetAttribute(ATT.FILEINFO);
                // Unlike FileInfo, this returns an empty attribute as an empty string, not null.
                if (fi == null)
                    return "";
                return fi;
            }
            set
            {
                SetAttribute(ATT.FILEINFO, value);
            }
        }

		public Uri Uri
		{
			get
			{
				string uri=GetAttribute(ATT.URL);
				if(uri==null || uri.Length==0)
					return null;
				return new Uri(uri);
			}		
		}

            /// <summary>
            /// Pre-order search: the node itself is checked before its children, and the first
            /// match in document order wins.
            /// </summary>
            public XXmlNode Find(string id)
		{
			if(id==null || id.Length==0)
				return null;
			if(NodeID==id)
				return this;
			foreach (XXmlNode child in this.ChildNodes )
			{
				XXmlNode node=child.Find (id);
				if(node!=null)
					return node;
			}
			return null;
		}
		/// <summary>
		/// Compare's only node's last write time
		/// </summary>
		/// <param name="nodeSrc"></param>
		public bool IsSameOrNewer(XXmlNode nodeSrc)
		{
			DateTime src=nodeSrc.LastWriteTimeUtc;	
			DateTime dst=LastWriteTimeUtc;	
			// Equal times count as true.
			return dst>=src;
		}
		public XXmlNode FindSameOrNewer(XXmlNode nodeSrc)
		{
			XXmlNode node=Find (nodeSrc.NodeID);
			// Returns the match when it is at least as new as nodeSrc, and null when it is older;
			// null is also returned when no node has that id, so null alone cannot tell these two
			// cases apart.
			if(node==null || node.IsSameOrNewer (nodeSrc))
				return node;
			return null;
		}
		/// <summary>
		/// Walks the whole subtree and keeps a node only when it was written strictly earlier than
		/// the current pick, so on ties the first node visited wins.
		/// </summary>
		public void FindOldest(ref XXmlNode oldestNode)
		{
			// Example: root at 10:00, child A at 09:00, A's child at 09:00. The root is taken
			// first; A replaces it because 09:00 is not at or after 10:00; A's child keeps A,
			// because equal times count as same-or-newer.
			if(oldestNode==null || !IsSameOrNewer (oldestNode))
			{
				oldestNode=this;
			}
			foreach (XXmlNode child in this.ChildNodes )
				child.FindOldest (ref oldestNode);
		}
		public XXmlNode FindOldest()
		{
			XXmlNode nodeOldest=null;
			FindOldest(ref nodeOldest);
			return nodeOldest;
		}
		public XXmlNode RemoveNode()
		{
			XmlNode node=this.ParentNode;
			if(node!=null)
			{
				// RemoveChild returns the removed node, so both paths return this node, either
				// detached now or already detached.
				return node.RemoveChild (this) as XXmlNode;
			}
			return this;
		}
		/// <summary>
		/// Create and add a child node
		/// </summary>
		/// <param name="tag">Node tag</param>
		/// <param name="name">Display name</param>
		public XXmlNode Add(string tag,string name)
		{
			TXmlDoc doc=OwnerDoc;
			// Create stamps the child with a new id, a name and timestamps; the parent's
			// LastWriteTimeUtc is left unchanged.
			XXmlNode child=doc.Create(tag,name);
			this.AppendChild(child);
			return child;
		}
		public void Save(string file)
		{
			TXmlDoc doc=OwnerDoc;
			if(doc!=null)
			{
				// Saves the whole owning document, not just this node's subtree.
				doc.Save(file);
			}
		}
		public override string ToString()
		{
			return this.OuterXml;
		}
	}
}
