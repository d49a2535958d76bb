/*
 * Builds ToolStrip menus that mirror XML node trees: one item per node, nested as the nodes are,
 * with the node in the item's Tag and the click handler on every item that is not a folder. The
 * manager constructor takes the solution tree, the project tree and the active project. The
 * document constructor sets only a project tree and node, so the profile menus then add nothing.
 * Dispose only drops the references.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
	public class MenuBuilder : IDisposable
	{ 
		/// <summary>
		/// Null when built with the document constructor, and Man is then null too.
		/// </summary>
		private Manager _manager = null; // can be null

		private System.EventHandler	_handler;
		public ShareBookmark.Manager Man { get { return _manager; } }

		private BiConnection.XXmlNode _rootNodeSolution = null; 
		private BiConnection.XXmlNode _rootNodeProject = null; 
		
		private BiConnection.XXmlNode _projectNode = null; 

		public MenuBuilder(Manager manager, System.EventHandler handler)
		{		
			_manager = manager;
			_handler = handler;

			// Reads TopNode of both the solution and the project documents, so both must exist
			// when this runs.
			_rootNodeSolution = Man.SolutionDoc.TopNode;
			_rootNodeProject = Man.Doc.TopNode;

			_projectNode = Man.ActiveProject;
		}

		public MenuBuilder(TXmlDoc doc, XXmlNode project, System.EventHandler handler)
		{		
			_handler = handler;

			_rootNodeProject = doc.TopNode;		
			_projectNode = project;
		}

		public void Dispose()
		{
			_manager = null;
			_handler = null;

			_rootNodeProject = null; 
			_rootNodeSolution = null; 
			_projectNode = null;
		}

		#region ProjectsMenu

		private void ShowProjectsMenu(XXmlNode activeNode, XXmlNode xmlparent, ToolStripItemCollection dropDown)
		{
			foreach (XmlNode node in xmlparent.ChildNodes)
			{
				// Every child of the tree must be an XXmlNode, or the cast throws.
				BiConnection.XXmlNode xmlNode = (BiConnection.XXmlNode) node;

				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				menuItem.Name = "ProjectMenuItem";
				menuItem.Size = new System.Drawing.Size(163, 22);
				menuItem.Text = xmlNode.NodeName;
				menuItem.RightToLeft = RightToLeft.Inherit;

				if (!xmlNode.IsType(TNodeType.Folder))
				{
					menuItem.Click += _handler;	
				}
			
				menuItem.Tag = xmlNode;

				// The active project is matched by NodeID, so its item is checked however deep it
				// lies.
				if (activeNode != null && xmlNode.NodeID == activeNode.NodeID )
					menuItem.Checked = true;

				dropDown.Add(menuItem);

				// Recursing into the item's own dropdown gives folders their contents and leaves a
				// leaf's submenu empty.
				ShowProjectsMenu(activeNode, xmlNode, menuItem.DropDownItems);
			}
		}

		public void ShowOpenProfileMenu(ToolStripDropDownButton toolStrip)
		{
			if (_rootNodeSolution == null)
				return;
			
			ShowProjectsMenu(_projectNode, _rootNodeSolution, toolStrip.DropDownItems);
		}

		public void ShowOpenProfileMenuTray(ToolStripMenuItem Item)
		{
			if (_rootNodeSolution == null)
				return;

			// Clearing first keeps repeated calls from adding the items twice.
			Item.DropDownItems.Clear();
			Item.Name = "ProjectMenuItem";
			Item.Size = new System.Drawing.Size(163, 22);
			Item.Text = "Activate Profile";
			Item.RightToLeft = RightToLeft.Inherit;

			ShowProjectsMenu(_projectNode, _rootNodeSolution, Item.DropDownItems);
		}

		#endregion
		#region BookmarkMenu

		/// <summary>
		/// Same walk as ShowProjectsMenu, without the check mark.
		/// </summary>
		private void ShowBookmarkMenu(XXmlNode xmlparent, ToolStripItemCollection dropDown)
		{
			foreach (XmlNode node in xmlparent.ChildNodes)
			{
				BiConnection.XXmlNode xmlNode = (BiConnection.XXmlNode) node;

				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				menuItem.Name = "MenuItem";
				menuItem.Size = new System.Drawing.Size(163, 22);
				menuItem.Text = xmlNode.NodeName;
				menuItem.RightToLeft = RightToLeft.Inherit;

				if (xmlNode.IsType(TNodeType.Folder) == false)
				{
					menuItem.Click += _handler;	
				}
					
				menuItem.Tag = xmlNode;
		
				dropDown.Add(menuItem);

				ShowBookmarkMenu(xmlNode, menuItem.DropDownItems);
			}
		}

		public void ShowBookmarkMenuTray(ToolStripMenuItem bookmarksMenuItem)
		{
			if (_rootNodeProject == null)
				return;

			// Without a project node the menu is titled "Bookmarks".
			string projectName = _projectNode == null ? "Bookmarks" : _projectNode.NodeName;
		
			bookmarksMenuItem.DropDownItems.Clear();
			bookmarksMenuItem.Name = "MenuItem";
			bookmarksMenuItem.Size = new System.Drawing.Size(163, 22);
			bookmarksMenuItem.Text = projectName;
			bookmarksMenuItem.RightToLeft = RightToLeft.Inherit;

			ShowBookmarkMenu(_rootNodeProject, bookmarksMenuItem.DropDownItems);
		}

		/// <summary>
		/// Overload for FormBar's dropdown buttons; unlike the menu item version, it leaves
		/// RightToLeft as set.
		/// </summary>
		public void ShowBookmarkMenuTray(ToolStripDropDownItem bookmarksMenuItem)
		{
			if (_rootNodeProject == null)
				return;
			
			string projectName = _projectNode == null ? "Bookmarks" : _projectNode.NodeName;
		
			bookmarksMenuItem.DropDownItems.Clear();
			bookmarksMenuItem.Name = "MenuItem";
			bookmarksMenuItem.Size = new System.Drawing.Size(163, 22);
			bookmarksMenuItem.Text = projectName;
		
			ShowBookmarkMenu(_rootNodeProject, bookmarksMenuItem.DropDownItems);
		}
			
		#endregion

	}
}
