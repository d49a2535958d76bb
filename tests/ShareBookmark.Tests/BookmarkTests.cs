/*
 * Drives the bookmark page of the main window through its own handlers and menu items, builds
 * small trees node by node, and checks the tree, the saved document and what Play opens.
 * WithProfile and NewNode are shared setup. WithProfile gives a window with a fresh profile.
 * NewNode adds a folder or bookmark under a chosen node by selecting that node first, so each
 * later step depends on which node is selected. OnText gives a point on a node's label for drops
 * into that node, while points near a node's bottom edge test drops beside it. Each test ends by
 * exiting the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BiConnection;
using Xunit;

namespace ShareBookmark.Tests
{
	/// <summary>
	/// The Bookmarks tab: editing, Copy and Paste, drag and drop, Play and the import from
	/// Internet Explorer's Favorites.
	/// </summary>
	public class BookmarkTests : UiTest
	{
		/// <summary>
		/// The main window on a new profile whose empty tree is shown.
		/// </summary>
		static FormMain WithProfile(out Manager manager, out CtrlBookMark page, out TTreeView tree)
		{
			// The manager is prepared before the profile is created, the same order every test
			// here uses, and only then are the page and its tree looked up.
			FormMain form = H.MainWithLogin(out manager);
			manager.OnPrepare();
			manager.CreateNewProject();
			page = H.Get<CtrlBookMark>(form, "ctrlBookMark");
			tree = H.Get<TTreeView>(page, "treeView");
			return form;
		}

		/// <summary>
		/// The new node always goes under the selected node, so that node is selected first.
		/// NewFolder or NewDoc leaves the new node selected, and the name and URL typed into the
		/// page's boxes land on it, as the checks after the first calls show. A null url leaves the
		/// description box alone, which is how folders are made.
		/// </summary>
		static TTreeNode NewNode(CtrlBookMark page, TTreeView tree, TTreeNode under, bool folder, string name, string url)
		{
			tree.SelectedNode = under;
			if (folder)
				page.NewFolder();
			else
				page.NewDoc();
			H.Get<TextBox>(page, "textBoxName").Text = name;
			if (url != null)
				H.Get<TextBox>(page, "textBoxDescription").Text = url;
			return (TTreeNode)tree.SelectedNode;
		}

		/// <summary>
		/// The point is three pixels right of and two pixels below the node's top-left corner, so
		/// it lies on the label itself and not near the bottom edge, where a drop lands beside the
		/// node rather than inside it.
		/// </summary>
		static Point OnText(TreeNode node)
		{
			return new Point(node.Bounds.X + 3, node.Bounds.Y + 2);
		}

		[Fact]
		public void BookmarksAreEditedMovedDeletedAndSaved()
		{
			Manager manager;
			CtrlBookMark page;
			TTreeView tree;
			FormMain form = WithProfile(out manager, out page, out tree);
			TTreeNode root = tree.RootNode;
			TTreeNode folder = NewNode(page, tree, root, true, "Folder A", null);
			TTreeNode news = NewNode(page, tree, root, false, "News", "http://news.example/");
			TTreeNode mail = NewNode(page, tree, root, false, "Mail", "http://mail.example/");
			Assert.Equal("News", news.NodeName);
			Assert.Equal("http://news.example/", news.NodeURL);

			// Dropped just below itself or just below Root, a bookmark stays where it is.
			using (H.Answer(DialogResult.OK))
			{
				H.Drop(tree, news, new Point(news.Bounds.X + 3, news.Bounds.Bottom - 2));
				H.Drop(tree, news, new Point(root.Bounds.X + 3, root.Bounds.Bottom - 2));
			}
			// News was created second, after Folder A and before Mail, so finding it still at
			// index 1 among three nodes shows that both drops changed nothing.
			Assert.Same(news, root.Nodes[1]);
			Assert.Equal(3, root.Nodes.Count);

			// Cut removes Mail from the tree at once, leaving Folder A and News.
			tree.SelectedNode = mail;
			H.Call(page, "cutToolStripMenuItem_Click", null, EventArgs.Empty);
			Assert.Equal(2, root.Nodes.Count);

			// Delete key, confirmed.
			tree.SelectedNode = news;
			using (H.Answer(DialogResult.Yes))
				H.Call(page, "treeView_KeyUp", tree, new KeyEventArgs(Keys.Delete));
			Assert.Equal(1, root.Nodes.Count);

			TTreeNode moved = NewNode(page, tree, root, false, "Moved", "http://moved.example/");
			// The tree is expanded before each drop so that the node the drop point is read from
			// has bounds on screen.
			tree.ExpandAll();
			H.Drop(tree, moved, OnText(folder));
			// Root now holds only Folder A, so Nodes[0] is that folder and Moved must be its first
			// child.
			Assert.Equal("Moved", ((TTreeNode)tree.RootNode.Nodes[0].Nodes[0]).NodeName);

			// A URL dropped as text becomes a bookmark.
			tree.ExpandAll();
			// Root's first node is Folder A, so the bookmark made from the dropped text goes
			// inside it and ends up selected.
			H.Drop(tree, "http://dropped.example/page", OnText(tree.RootNode.Nodes[0]));
			Assert.Equal("http://dropped.example/page", ((TTreeNode)tree.SelectedNode).NodeURL);

			// Save writes the tree into manager.Doc. The form is exited before a new Manager
			// loads, so the comparison covers only what was stored, and any change lost between
			// tree, document and disk fails here.
			page.Save();
			string saved = manager.Doc.OuterXml;
			H.Exit(form);
			Manager again = new Manager();
			Utils.Load();
			again.Load();
			Assert.Equal(saved, again.Doc.OuterXml);
			// In the reloaded document Moved sits where the tree put it: the first child of the
			// first child of the top node.
			Assert.Equal("Moved", ((XXmlNode)again.Doc.TopNode.FirstChild.FirstChild).NodeName);
		}

		[Fact]
		public void PastedBookmarkKeepsItsNameAndOnlyItGetsNewIds()
		{
			Manager manager;
			FormMain form = H.MainWithLogin(out manager);
			CtrlBookMark page = H.Get<CtrlBookMark>(form, "ctrlBookMark");
			TTreeView tree = H.Get<TTreeView>(page, "treeView");
			// With no profile shown the tree is empty and its menu's Copy does nothing.
			Assert.Equal(0, tree.Nodes.Count);
			// With no profile the tree is empty, and opening the menu and clicking Copy must not
			// throw.
			H.Call(page, "contextMenuStrip_Opening", tree, new CancelEventArgs());
			H.Get<ToolStripMenuItem>(page, "copyToolStripMenuItem").PerformClick();
			manager.OnPrepare();
			manager.CreateNewProject();
			TTreeNode root = tree.RootNode;
			TTreeNode folder = NewNode(page, tree, root, true, "Folder", null);
			TTreeNode other = NewNode(page, tree, folder, false, "Other", "http://other.example/");
			// The accented name and URL check that the text passes through Copy and Paste
			// unchanged.
			TTreeNode cafe = NewNode(page, tree, root, false, "Café", "http://café.example/crème");
			// The IDs are captured before the paste, so the last check catches any existing node
			// that the paste renumbered.
			string[] ids = { root.NodeID, folder.NodeID, other.NodeID, cafe.NodeID };

			tree.SelectedNode = cafe;
			H.Call(page, "copyToolStripMenuItem_Click", null, EventArgs.Empty);
			tree.SelectedNode = folder;
			Assert.True(folder.CanPasteFromClipboard());
			H.Call(page, "pasteToolStripMenuItem_Click", null, EventArgs.Empty);

			// Folder already holds Other at index 0, so the pasted copy must be at index 1.
			TTreeNode copy = (TTreeNode)folder.Nodes[1];
			Assert.Equal("Café", copy.NodeName);
			Assert.Equal(cafe.NodeURL, copy.NodeURL);
			Assert.DoesNotContain(copy.NodeID, ids);
			Assert.Equal(ids, new[] { root.NodeID, folder.NodeID, other.NodeID, cafe.NodeID });
			H.Exit(form);
		}

		[Fact]
		public void PlayOpensTheUrlOfABookmarkNotOfAFolder()
		{
			Manager manager;
			CtrlBookMark page;
			TTreeView tree;
			FormMain form = WithProfile(out manager, out page, out tree);
			TTreeNode folder = NewNode(page, tree, tree.RootNode, true, "Folder", null);
			TTreeNode news = NewNode(page, tree, tree.RootNode, false, "News", "http://news.example/a?b=1&c=2");
			// The log is deleted first so that opens from earlier runs are not counted.
			File.Delete(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "xdg-open.log"));

			// A folder cannot be played, and double-clicking it must open nothing. The three opens
			// expected below therefore come from the double-click, the toolbar button and the menu
			// item, all on News.
			tree.SelectedNode = folder;
			Assert.False(page.CanPlay());
			H.Call(page, "treeView_DoubleClick", tree, EventArgs.Empty);
			tree.SelectedNode = news;
			H.Call(page, "treeView_DoubleClick", tree, EventArgs.Empty);
			H.Get<ToolStripButton>(form, "toolStripButtonPlay").PerformClick();
			H.Call(page, "playToolStripMenuItem_Click", null, EventArgs.Empty);
			string[] opened = H.Opened();
			// Opens may be recorded after the calls return, so the list is read up to 30 more
			// times until three entries appear.
			for (int i = 0; i < 30 && opened.Length < 3; i++)
				opened = H.Opened();
			// The query with its & must arrive unchanged every time.
			Assert.Equal(Enumerable.Repeat("http://news.example/a?b=1&c=2", 3), opened);
			H.Exit(form);
		}

		[Fact]
		public void FavoritesAreImportedByDragIntoAFolder()
		{
			// This builds a Favorites folder with two top-level shortcuts, a News folder whose
			// shortcut file has a section before [InternetShortcut], and a read-only Work folder
			// holding a 600-character URL.
			string favorites = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Favorites");
			string longUrl = "http://long.example/" + new string('x', 600);
			Directory.CreateDirectory(Path.Combine(favorites, "News"));
			DirectoryInfo work = Directory.CreateDirectory(Path.Combine(favorites, "Work"));
			work.Attributes |= FileAttributes.ReadOnly;
			File.WriteAllText(Path.Combine(favorites, "Example.url"), "[InternetShortcut]\r\nURL=http://example.com/\r\n");
			File.WriteAllText(Path.Combine(favorites, "Crème.url"), "[InternetShortcut]\r\nURL=http://creme.example/\r\n");
			File.WriteAllText(Path.Combine(favorites, "News", "Paper.url"), "[DEFAULT]\r\nBASEURL=x\r\n[InternetShortcut]\r\nURL=http://paper.example/\r\n");
			File.WriteAllText(Path.Combine(favorites, "Work", "Long.url"), "[InternetShortcut]\r\nURL=" + longUrl + "\r\n");

			Manager manager;
			CtrlBookMark page;
			TTreeView tree;
			FormMain form = WithProfile(out manager, out page, out tree);
			TTreeNode target = NewNode(page, tree, tree.RootNode, true, "Imported", null);
			H.Get<ToolStripMenuItem>(form, "fromInternetExplorerToolStripMenuItem").PerformClick();
			FormImportIe import = H.Get<FormImportIe>(form, "_IEImportDlg");
			TTreeNode top = (TTreeNode)H.Get<IETreeView>(import, "treeView").Nodes[0];
			TTreeNode news = top.Nodes.Cast<TTreeNode>().Single(n => n.NodeName == "News");
			TTreeNode readOnly = top.Nodes.Cast<TTreeNode>().Single(n => n.NodeName == "Work");
			TTreeNode example = top.Nodes.Cast<TTreeNode>().Single(n => n.NodeName == "Example");
			Assert.True(news.IsFolder);
			// The read-only flag makes the attributes differ from plain Directory, yet Work still
			// loads as a folder and its long URL stays whole.
			Assert.NotEqual(FileAttributes.Directory, work.Attributes);
			Assert.True(readOnly.IsFolder);
			Assert.Equal(longUrl, ((TTreeNode)readOnly.Nodes[0]).NodeURL);
			Assert.Equal("http://example.com/", example.NodeURL);

			tree.ExpandAll();
			// News is dropped into Imported, so its child Paper arrives one level below Imported.
			H.Drop(tree, news, OnText(target));
			tree.ExpandAll();
			H.Drop(tree, example, OnText(target));
			// Dropped just below the folder, beside it.
			tree.ExpandAll();
			// Crème is dropped near the bottom edge of the target, so it lands beside the folder
			// and not inside it.
			H.Drop(tree, top.Nodes.Cast<TTreeNode>().Single(n => n.NodeName == "Crème"), new Point(target.Bounds.X + 3, target.Bounds.Bottom - 2));
			page.Save();
			import.Close();

			// The profile is read back through LoadProject, not taken from the open document, so
			// these checks cover what Save stored.
			XXmlNode saved = (XXmlNode)manager.LoadProject(manager.ActiveProject).TopNode.FirstChild;
			Assert.Equal("Imported", saved.NodeName);
			XXmlNode paper = (XXmlNode)saved.FirstChild.FirstChild;
			Assert.Equal("Paper", paper.NodeName);
			Assert.Equal("http://paper.example/", paper.GetAttribute("url"));
			// Example was dropped after News, so it is Imported's last child. Crème, dropped
			// beside the folder, is Imported's next sibling.
			Assert.Equal("http://example.com/", ((XXmlNode)saved.LastChild).GetAttribute("url"));
			Assert.Equal("Crème", ((XXmlNode)saved.NextSibling).NodeName);
			H.Exit(form);
		}
	}
}
