/*
 * Tree view of a manager's bookmark document, with drag and drop. Show binds a Manager and its
 * document, and Redraw rebuilds the nodes from the document's top node; edits need Show first,
 * since each marks the manager modified. During a drag, GetPos puts the cursor on a node's upper
 * half (drop inside) or lower half (insert after), and MoveUnderscore shows a thin button as the
 * insertion line or selects the target. On drop, text becomes a URL node, files become document
 * nodes, tree nodes are moved and Favorites nodes are imported.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using BiConnection;
using System.Drawing;

namespace ShareBookmark
{
	public class TTreeView : TreeView
	{
		private enum CursorPosition : byte
		{
			none = 0,
			ontext = 1,
			between = 2
		}

		private enum DataType : byte
		{
			none = 0,
			text = 1,
			file = 2,
			node = 3,
			IEnode = 4
		}

		private ImageList _imageList = new ImageList();
		/// <summary>
		/// Empty until Show replaces it with the manager's document; new nodes are created against
		/// whichever document is current.
		/// </summary>
		protected TXmlDoc _doc = new TXmlDoc();
		/// <summary>
		/// Drop marker: a button a few pixels high that MoveUnderscore lays along a node's lower
		/// edge; it is hidden when the drag leaves or ends.
		/// </summary>
		private Button _button = new Button();
		private Manager _manager;

		public TTreeView()
		{
			// If an image file fails to load, the catch ends construction quietly and the later
			// steps, including adding the marker button, do not run.
			try
			{
				_imageList.ImageSize = new Size(16,16);
				// 0
				_imageList.Images.Add(Image.FromFile(Reg.AppImagesFolder + Cons.sFolderIcon));
				// 1
				_imageList.Images.Add(Image.FromFile(Reg.AppImagesFolder + Cons.sDocumentIcon));

				ImageList = _imageList;

				_button.ClientSize = new Size(40,5);
				_button.AutoSize = false;
				_button.Text = "...";
				_button.Visible = false;
				this.Controls.Add(_button);
			}
			catch
			{
			}
		}

		private bool bModified
		{
			get
			{
				return _manager.bModified;
			}
		}

		public void SetModified()
		{
			_manager.SetModified();
		}

		public void Show(Manager manager)
		{
			_manager = manager;
			_doc = _manager.Doc;
			Redraw();
		}

		public void Redraw()
		{
			try
			{
				// Cleared first, so a null top node leaves the tree empty and an XmlException
				// leaves it partly built.
				Nodes.Clear();
				XXmlNode nodeHead = _doc.TopNode;
				if (nodeHead == null) { return; }

				TTreeNode top = new TTreeNode(nodeHead);
				Nodes.Add(top);
				top.FixNodeImage();
				top.CreateChildren();
			}
			catch (XmlException ex)
			{
				MessageBox.Show(ex.Message);
			}
		}


		// used when inserting
		public TTreeNode ActiveNode
		{
			get
			{
				Debug.Assert(Nodes.Count > 0 );
				// Falls back to the root when nothing is selected. The Assert runs only in debug
				// builds, and on an empty tree the result is null.
				return this.SelectedNode != null ? (TTreeNode)this.SelectedNode : this.RootNode;
			}
		}

		public TTreeNode RootNode
		{
			get
			{
				return Nodes.Count > 0 ? Nodes[0] as TTreeNode : null ;
			}
		}

		public void SelectNode(string id)
		{
			// Null or empty ids are ignored. Each top node is searched in turn, and the first
			// match is selected and expanded. With no match, the selection is left as it was.
			if (id == null || id.Length==0 ) {return;}

			TTreeNode node;
			foreach(TTreeNode top in Nodes)
			{
				node = top.Find(id);
				if (node != null)
				{
					this.SelectedNode = node;
					node.Expand();
					break;
				}
			}
		}

		public void SelectNode(XXmlNode node)	
		{
			if (node==null) {return;}
			SelectNode(node.NodeID);
		}

		public void SelectNode(TTreeNode node)
		{
			if (node==null) {return;}
			SelectNode(node.NodeID);
		}

		public TTreeNode AddNew(TTreeNode node)
		{
			try
			{
				// The new node goes under the selected node, or under the root. Only an empty tree
				// takes it at top level, where Parent is null and nothing is expanded.
				TTreeNode activeNode = ActiveNode;
				if (activeNode !=null )
				{
					activeNode.AddNew(node);
				}
				else
				{
					Nodes.Add(node);
				}

				SetModified();
				// expand parent
				TTreeNode parentNode = node.Parent as TTreeNode;
				if (parentNode != null )
				{
					parentNode.Expand();
				}
				return node;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			return null;
		}

		public TTreeNode AddNew(TNodeType nodetype, string sName)
		{
			return AddNew(new TTreeNode(nodetype, sName, _doc));
		}

		public TTreeNode GetNodeUnderCursor()
		{
			Point screenPos = System.Windows.Forms.Cursor.Position;
			Point pos = this.PointToClient(screenPos);
			TTreeNode node = GetNodeAt(pos) as TTreeNode;
			return node;
		}

		/// <summary>
		/// Returns the node under the cursor through node, along with where on it the cursor is.
		/// The test area is the node's bounds narrowed by a pixel on each side and cut to the upper
		/// half. For Bounds Y=100 and Height=16, deltaHeight is 8 and the area spans y 100 to 107,
		/// because Contains excludes the bottom edge. A cursor at y 104 is ontext, and one at y 110
		/// is between.
		/// </summary>
		private CursorPosition GetPos(ref TTreeNode node)
		{
			CursorPosition position = CursorPosition.none;
			Point screenPos = System.Windows.Forms.Cursor.Position;
			Point pos = this.PointToClient(screenPos);

			node = GetNodeAt(pos) as TTreeNode;
			if (node == null) { return position; }

			// whether the pointer is on the text or between nodes
			// get boundaries of the text
			Rectangle rect = node.Bounds;
			int deltaHeight = rect.Height / 2;
			int x1 = rect.X + 1;
			int y1 = rect.Y ;
			int x2 = rect.X + rect.Width - 1;
			int y2 = rect.Y + rect.Height - deltaHeight ;
			rect = Rectangle.FromLTRB(x1,y1,x2,y2);

			if ( rect.Contains(pos) )
			{
				position = CursorPosition.ontext;
			}
			else
			{
				position = CursorPosition.between;
			}

			return position;
		}

		private CursorPosition MoveUnderscore(ref TTreeNode node)
		{
			CursorPosition position = GetPos(ref node);

			switch(position)
			{
				// Selection is cleared so no highlight suggests dropping inside. node is non-null
				// here because GetPos returns none when it finds no node.
				case CursorPosition.between:
					Rectangle rect = node.Bounds;
					_button.Bounds = new Rectangle(rect.X+5, rect.Y + rect.Height - 2, rect.Width, 3);
					_button.Visible = true;
					SelectedNode = null;
					break;

				case CursorPosition.ontext:
					_button.Visible = false;
					SelectedNode = node;
					break;

				default:
					_button.Visible = false;
					break;
			}

			return position;
		}

		private void HideUnderscore()
		{
			_button.Visible = false;
		}

		private DataType CheckDataType(DragEventArgs e)
		{
			// The first format present wins, so data that offers text as well as files or a node
			// is handled as text.
			if (e.Data.GetDataPresent(DataFormats.Text))
			{
				return DataType.text;
			}

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				return DataType.file;
			}
			if (e.Data.GetDataPresent(typeof(TTreeNode)))
			{
				return DataType.node;
			}

			if (e.Data.GetDataPresent(typeof(IETreeNode)))
			{
				return DataType.IEnode;
			}

			return DataType.none;
		}

		/// <summary>
		/// Text and files get Copy between nodes or onto a folder, and None onto a non-folder. Tree
		/// and Favorites nodes get Move between nodes and Copy onto any node. An empty tree, or a
		/// cursor off every node, gives None.
		/// </summary>
		private void CheckDragData(DragEventArgs e)
		{
			if (Nodes.Count == 0)
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			TTreeNode node = null;
			CursorPosition position = MoveUnderscore(ref node);
			if (node == null)
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			switch(CheckDataType(e))
			{
				case DataType.text :  // OK
				case DataType.file : // OK

					switch(position)
					{
						case CursorPosition.between: e.Effect = DragDropEffects.Copy; break;
						case CursorPosition.ontext : e.Effect = node.IsFolder ? DragDropEffects.Copy : DragDropEffects.None; break;
						default: e.Effect = DragDropEffects.None; break;
					}
					break;

				case DataType.node:
				case DataType.IEnode:
					switch (position)
					{
						case CursorPosition.between: e.Effect = DragDropEffects.Move; break;
						case CursorPosition.ontext: e.Effect = DragDropEffects.Copy; break;
						default: e.Effect = DragDropEffects.None; break;
					}
					break;

				default:
					e.Effect = DragDropEffects.None;
					break;
			}
		}

		// Initiates drag and drop
		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			TTreeNode node = e.Item as TTreeNode;

			SelectedNode = node;
			if (node != null)
			{
				// The node itself is dragged: Mono finds a copy's index in no collection, so a move
				// of a copy fails.
				// Mono's tree keeps a click pending until the mouse leaves the click's area, and then
				// reads its highlighted node, which SelectedNode = null clears during the drag. A
				// move outside settles the click first.
				base.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0));
				DoDragDrop(node, DragDropEffects.All);
			}
		}

		// A new url
		private void DropURL(string s, CursorPosition pos, TTreeNode refNode)
		{
			// Uri
			Uri uri = new Uri(s);
			// new Uri above throws on text that is not an absolute URI, and OnDragDrop's catch
			// shows the message. The node is made from the scheme in capitals and the URI's host
			// and any port.
			TTreeNode nodeNew = new TTreeNode(uri.Scheme.ToUpper(), uri.Authority, _doc);
			nodeNew.NodeURL = uri.AbsoluteUri;

			DropNode(nodeNew, pos, refNode);
			SetModified();
			SelectNode(nodeNew);
		}
		// A new file
		private void DropFiles(string[] ss, CursorPosition pos, TTreeNode refNode)
		{
			TTreeNode node = null;
			System.IO.FileInfo info;
			Uri uri;

			// can drop more than 1 file
			foreach (string s in ss)
			{
				// Each path becomes a Document node named by its file name and holding its file
				// URI, dropped at the same position against the same reference node.
				info = new System.IO.FileInfo(s);
				uri = new Uri(s);
				node = new TTreeNode(TNodeType.Document, info.Name, _doc);
				node.NodeURL = uri.ToString();

				DropNode(node, pos, refNode);
			}
			SetModified();
			// Selects the last file's node. An empty array leaves node null, which SelectNode
			// ignores.
			SelectNode(node);
		}

		// An already existing node
		private void DropNode_(TTreeNode nodeDrop, CursorPosition pos, TTreeNode refNode)
		{
			switch(pos)
			{
				case CursorPosition.between:		// insert between nodes, same level
					nodeDrop.FixNodeImage();
					nodeDrop.InsertAfter(refNode);
					break;

				case CursorPosition.ontext:				// inside
					nodeDrop.FixNodeImage();
					refNode.AddNew(nodeDrop);
					break;
			}
		}
		// An already existing node
		private void DropNode(TTreeNode nodeDrop, CursorPosition pos, TTreeNode refNode)
		{
			// refNode is null when the drop is off every node. Nodes are compared by NodeID, not
			// by reference.
			if (refNode == null || nodeDrop == null) { return; }

			TTreeNode parent = nodeDrop.Parent as TTreeNode;

			switch(pos)
			{
				case CursorPosition.between:		// insert between nodes, same level
					// All checks run before RemoveNode, so a rejected drop leaves the tree
					// untouched. A node dropped after itself or after the root would be removed
					// with nothing to insert it after.
					if (refNode.NodeID == nodeDrop.NodeID || refNode.Parent == null || nodeDrop.IsDescendant(refNode))
					{
						MessageBox.Show("Wrong destination folder", "Wrong destination");
						return;
					}

					nodeDrop.RemoveNode();
					nodeDrop.InsertAfter(refNode);
					SetModified();
					break;

				case CursorPosition.ontext:				// add inside	- refNode should be always folder
					// && binds tighter than ||, so the parent test is a single term. The drop is
					// refused onto itself, onto a non-folder, onto the folder that already holds
					// it, or when IsDescendant(refNode) holds.
					if (refNode.NodeID == nodeDrop.NodeID || !refNode.IsFolder || parent !=null && parent.NodeID == refNode.NodeID || nodeDrop.IsDescendant(refNode))
					{
						MessageBox.Show("Wrong destination folder", "Wrong destination");
						return;
					}

					nodeDrop.RemoveNode();
					refNode.AddNew(nodeDrop);
					SetModified();
					break;
			}
		}
		
		// used in drops from the IE Favorites
		private void ImportNode(string sNodeDrop, CursorPosition pos, TTreeNode refNode)
		{
			// The Favorites node arrives in its string form and is handed as a string to
			// InsertAfter or AddNode.
			if (refNode == null) { return; }

			switch(pos)
			{
				case CursorPosition.between:		// insert between nodes, same level
					// Unlike DropNode, inserting after a node has no folder or root check here,
					// and the new node is not selected.
					refNode.InsertAfter(sNodeDrop);
					SetModified();
					break;

				case CursorPosition.ontext:				// inside
					if (!refNode.IsFolder)
					{
						MessageBox.Show("Wrong destination folder", "Wrong destination");
						return;
					}

					TTreeNode node = refNode.AddNode(sNodeDrop);
					SelectNode(node);
					SetModified();
					break;
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			try
			{
				TTreeNode node = null;
				// Position is read again from the cursor at drop time rather than kept from the
				// last DragOver.
				CursorPosition pos = GetPos( ref node);
				switch(CheckDataType(e))
				{
					// A new url
					case DataType.text:
						string s = (string)e.Data.GetData(DataFormats.Text);
						DropURL(s, pos, node);
						break;

					// A new file
					case DataType.file: // A new file
						string[] ss = (string[])e.Data.GetData(DataFormats.FileDrop);
						DropFiles(ss, pos, node);
						break;

					// An already existing node
					case DataType.node:
					case DataType.IEnode :
						// A TTreeNode payload is tried first; an IETreeNode is looked for only
						// when none is present.
						TTreeNode nodeDrop = e.Data.GetData(typeof(TTreeNode)) as TTreeNode ;
						if (nodeDrop != null)
						{
							DropNode(nodeDrop, pos, node);
						}
						else
						{
							IETreeNode IEnodeDrop = e.Data.GetData(typeof(IETreeNode)) as IETreeNode ;
							if (IEnodeDrop != null)
							{
								string sNodeDrop = IEnodeDrop.ToString();
								ImportNode(sNodeDrop, pos, node);
							}
						}
						break;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				// The marker is hidden however the drop ends, including after an exception.
				_button.Visible = false;
			}
		}


		protected override void OnDragLeave(EventArgs e)
		{
			HideUnderscore();
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			CheckDragData(e);
		}

		//Override the OnDragOver method 
		protected override void OnDragOver(DragEventArgs e)
		{
			CheckDragData(e);
		}

	}
}
