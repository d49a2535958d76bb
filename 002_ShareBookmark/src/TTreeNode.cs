/*
 * Extends a WinForms tree node so that each node mirrors an XXmlNode in a TXmlDoc, with name, id
 * and url stored as attributes on that XML node. CreateChildren builds the tree side from XML that
 * already exists. AddNew, the insert helpers and the move methods change the tree and the XML
 * together, keeping both in the same order. Copy and paste send a node's string form through the
 * clipboard and parse it back as XML into a copy inside this document; the copy and its
 * descendants then get fresh GUIDs.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Xml;
using BiConnection;
using System.Collections.Generic;

namespace ShareBookmark
{
	//
	//	TreeNode拡張クラス
	//
	public class TTreeNode : TreeNode
	{
		//
		//	定数
		//
		const string	_CLIPBOARD_FORMAT = "TTreeNode";
		const int		FOLDER_INDEX = 0;
		const int		DOC_INDEX = 1;

		//
		//	プロパティ
		//
		private XXmlNode	_xmlNode;

		//
		//	コンストラクター
		//
		public TTreeNode( XXmlNode xmlNode ) : base ( xmlNode.GetAttribute("name") )
		{
			this._xmlNode = xmlNode;
		}


		/// <summary>
		/// If doc has no root element yet, the new node becomes the root; otherwise it stays
		/// unattached until BindXml or an insert places it.
		/// </summary>
		public TTreeNode( string sTag, string sName, TXmlDoc doc ) : base( sName )
		{
			this._xmlNode = doc.Create( sTag, sName );
			if( doc.DocumentElement == null )
				doc.AppendChild( _xmlNode );
		}

		public TTreeNode( TNodeType nodetype, string sName, TXmlDoc doc ) : base( sName )
		{
			string sTag = nodetype.ToString();
			this._xmlNode = doc.Create( sTag, sName );
			if( doc.DocumentElement == null )
				doc.AppendChild( _xmlNode );
		}

		//	Copyコンストラクター
		public override object Clone()
		{
			// The clone shares the same _xmlNode, so editing either one changes a single XML node,
			// but it is a tree node of its own: no tree, parent or children of this one.
			TTreeNode node = new TTreeNode( _xmlNode );
			// The children are new tree nodes built from the shared XML's child nodes.
			node.CreateChildren();
			return node;
		}

		//
		//	プロパティ
		//
		public TXmlDoc Doc
		{
			get{ return _xmlNode.OwnerDoc; }
		}

		public TNodeType TNodeType
		{
			get{ 
				if( _xmlNode != null )
					return _xmlNode.TNodeType;
				// A node with no XML node reports the enum's default value.
				return default(TNodeType);
			}
		}
		public bool IsFolder
		{
			get{ 
				return ( this.TNodeType == TNodeType.Folder );
			}
		}


		//	Method
		//
		public bool IsDescendant( TTreeNode refNode )
		{
			// Returns true when refNode lies below this node. Ancestors are matched by the id
			// attribute, not by reference, so any ancestor with an equal id string counts.
			if( this == refNode )
				return false;

			TTreeNode parent;
			for( parent = refNode.Parent as TTreeNode ;
				 parent != null ;
				 parent = parent.Parent as TTreeNode )
			{
				if( parent.NodeID == this.NodeID )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This is a depth-first, pre-order search that returns the first node whose id matches, or
		/// null.
		/// </summary>
		public TTreeNode Find( string id )
		{
			if( this.GetAttribute("id") == id )
				return this;

			foreach( TTreeNode c in Nodes )
			{
				TTreeNode node = c.Find( id );
				if( node != null )
					return node;
			}
			return null;
		}

		//	GUID
		public void CreateGUID()
		{
			if( _xmlNode != null )
				_xmlNode.CreateGUID();
		}

		public void RemoveXmlNode()
		{
			if( _xmlNode != null )
				_xmlNode.RemoveNode();
		}

		//	ノードを削除する
		public void RemoveNode()
		{
			// Detaches both sides: the XML node through its own RemoveNode, and this tree node
			// from its parent.
			this.RemoveXmlNode();
			this.Remove();
		}

		//	XmlNodeの関連付け
		public void BindXml( TTreeNode node )
		{
			if( _xmlNode != null && node._xmlNode != null )
				_xmlNode.AppendChild( node._xmlNode );
		}
		public void InsertBeforeXml( TTreeNode newNode, TTreeNode refChild )
		{
			if( _xmlNode != null && newNode._xmlNode != null && refChild._xmlNode != null )
				_xmlNode.InsertBefore( newNode._xmlNode, refChild._xmlNode );
		}
		public void InsertAfterXml( TTreeNode newNode, TTreeNode refChild )
		{
			if( _xmlNode != null && newNode._xmlNode != null && refChild._xmlNode != null )
				_xmlNode.InsertAfter( newNode._xmlNode, refChild._xmlNode );
		}
	

		//	コピーしたノードのGUIDを再生成する
		public void FixGUID()
		{
			// Gives this node and every descendant a new GUID, so a pasted copy never shares ids
			// with its source.
			this.CreateGUID();
			foreach( TTreeNode node in Nodes )
			{
				node.FixGUID();
			}
		}

		public void FixNodeImage()
		{
			if( IsFolder )
			{
				ImageIndex = FOLDER_INDEX;
				SelectedImageIndex = FOLDER_INDEX;
			}
			else
			{
				ImageIndex = DOC_INDEX;
				SelectedImageIndex = DOC_INDEX;
			}
		}

		//	Copy & Paste
		public bool CanCopyToClipboard()
		{
			return true;
		}
		public void CopyToClipboard()
		{
			// PasteFromClipboard parses this string as XML, so the string form must be XML text
			// for a round trip to work.
			string strings = this.ToString();
			//	ClipBoardにはstream受取は無さそうなので文字列経由で渡す
			Clipboard.SetData( _CLIPBOARD_FORMAT, strings );
			return;
		}
		//	ClipBoardからの入手有無
		public bool CanPasteFromClipboard()
		{
			// Pasting is only allowed into folders.
			return ( IsFolder && Clipboard.ContainsData( _CLIPBOARD_FORMAT ) );
		}
		public void PasteFromClipboard()
		{
			if( !CanPasteFromClipboard() )
				return;

			string strings = (string)Clipboard.GetData( _CLIPBOARD_FORMAT );
			TTreeNode node = this.AddNode( strings );

			// Only the pasted node and its children receive new IDs.
			if( node != null )
				node.FixGUID();	//	ペーストしたのでGUIDを再割り当てする。
		}

		//	子供を前に持っていく
		public void MoveUp()
		{
			TTreeNode parent = this.Parent as TTreeNode;
			TTreeNode prev = this.PrevNode as TTreeNode;

			if( parent == null || prev == null )
				return;

			// The index is taken before removal. For children A,B,C with this = C, prev is B at
			// index 1; removing C and inserting at 1 gives A,C,B, and the XML is reattached before
			// B.
			int i = prev.Index;
			this.RemoveNode();
			parent.Nodes.Insert( i, this );
			parent.InsertBeforeXml( this, prev );
		}
		public bool CanMoveUp()
		{
			return !(this.PrevNode==null);
		}
		//	子供を後ろに持っていく
		public void MoveDown()
		{
			TTreeNode parent = this.Parent as TTreeNode;
			TTreeNode next = this.NextNode as TTreeNode;

			if( parent == null || next == null )
				return;

			// After this node is removed, next moves down one place, so the old index puts this
			// after it. For A,B,C with this = A, i = 1; removing A gives B,C, and inserting at 1
			// gives B,A,C.
			int i = next.Index;
			this.RemoveNode();
			parent.Nodes.Insert( i, this );
			parent.InsertAfterXml( this, next );
		}
		public bool CanMoveDown()
		{
			return !(this.NextNode==null);
		}

		public void InsertAfter(TTreeNode refNode )
		{
			TTreeNode parent = refNode.Parent as TTreeNode;

			if( parent == null )
				return;

			// Inserts directly after refNode in both the tree and the XML. This node is not
			// removed first, so it must not already be in a tree.
			int i = refNode.Index + 1;
			parent.Nodes.Insert( i, this );
			parent.InsertAfterXml( this, refNode );
		}

		/// <summary>
		/// Adds only the tree node and sets its icon. CreateChildren uses this because the XML
		/// child already exists.
		/// </summary>
		public int AddNode( TTreeNode node )
		{
			int n = Nodes.Add( node );
			node.FixNodeImage();
			return n;
		}

		public int AddNew( TTreeNode node )
		{
			// Used for nodes whose XML is not yet under this node's XML; BindXml appends it there.
			int n = AddNode( node );
			this.BindXml( node );
			return n;
		}

		public TTreeNode AddNode( string fromString )
		{
			if( fromString.Length == 0 )
				return null;

			try
			{
				// The string is parsed into a separate document with no resolver, and its top node
				// is copied into this node's document. The copy is attached as the last child on
				// both sides, and its subtree is built.
				TXmlDoc owner = _xmlNode.OwnerDoc;

				byte[] bytes = Encoding.UTF8.GetBytes( fromString );
				MemoryStream ms = new MemoryStream( bytes );

				TXmlDoc xdoc = new TXmlDoc();
				xdoc.XmlResolver = null;
				xdoc.Load( ms );

				XXmlNode xnode = owner.CreateCopy( xdoc.TopNode );
				TTreeNode tn = new TTreeNode( xnode );
				this.AddNode( tn );
				this.BindXml ( tn );
				tn.CreateChildren();
				return tn;
			}
			catch( XmlException )
			{
				// Text that fails to parse as XML, or an empty string, gives null.
				;	// 来るのか>まぁしかたないわな
			}
			return null;
		}

		public TTreeNode InsertAfter( string fromString )
		{
			if( fromString.Length == 0 )
				return null;

			try
			{
				TXmlDoc owner = _xmlNode.OwnerDoc;

				byte[] bytes = Encoding.UTF8.GetBytes( fromString );
				MemoryStream ms = new MemoryStream( bytes );

				TXmlDoc xdoc = new TXmlDoc();
				xdoc.XmlResolver = null;
				xdoc.Load( ms );

				XXmlNode xnode = owner.CreateCopy( xdoc.TopNode );
				TTreeNode tn = new TTreeNode( xnode );
				// Places the parsed copy as the next sibling of this node. It returns null if this
				// node has no TTreeNode parent in the tree.
				tn.InsertAfter( this );
				tn.CreateChildren();
				return tn;
			}
			catch( XmlException )
			{
				;	// 来るのか>まぁしかたないわな
			}
			return null;
		}

		//	子供を作る
		public void CreateChildren()
		{
			if( _xmlNode == null )
				return;

			// Every XML child becomes a tree node, recursively, so the tree mirrors the whole XML
			// subtree.
			foreach( XXmlNode node in _xmlNode.ChildNodes )
			{
				TTreeNode child =  new TTreeNode(node);
				AddNode( child );
				child.CreateChildren();
			}
		}

		//
		//	Attribute
		//
		public void SetAttribute( string name, string attr )
		{
			if( _xmlNode != null )
				_xmlNode.SetAttribute( name, attr );
		}
		public string GetAttribute( string name )
		{
			string s = "";
			if( _xmlNode != null )
				s = _xmlNode.GetAttribute( name );
			return s;
		}

		public string NodeName
		{
			get{ return GetAttribute("name"); }
			set{
				SetAttribute("name", value );
				// Updates the XML attribute and the visible label together.
				this.Text = value;
			}
		}
		public string NodeID
		{
			get{ return GetAttribute("id"); }
		}
		public string NodeURL
		{
			get{ return GetAttribute("url"); }
			set{
				SetAttribute("url", value );
			}
		}
		public string NodeTag
		{
			get{ 
				string s = "";
				if( _xmlNode != null )
					s = _xmlNode.NodeTag;
				return s;
			}
		}

		//	Overrider
		public override string ToString()
		{
			if( _xmlNode != null )
				return _xmlNode.ToString();
			return base.ToString();
		}

	}
}
