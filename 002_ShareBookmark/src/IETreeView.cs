using System;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
	public class IETreeView : TTreeView
	{
		private string GetFavoritesPath()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
		}

		/// <summary>
		/// Loads one "Favorites" folder root between BeginUpdate and EndUpdate so the tree repaints
		/// once, then selects that root.
		/// </summary>
		public void LoadFavorites()
		{
			BeginUpdate();
			Nodes.Clear();
			IETreeNode node = new IETreeNode(TNodeType.Folder, "Favorites", _doc);
			Nodes.Add(node);
			node.Load();
			node.Expand();
			EndUpdate();
			SelectedNode = null;
			if (Nodes.Count > 0)
			{
				SelectedNode = Nodes[0];
			}
		}

		public void SaveFavorites()
		{
			// In the user's own data folder: the root of the system drive is not writable by a user.
			_doc.Save(Reg.AppDataBaseFolder + "Favorites.txt");
		}
	}
}
