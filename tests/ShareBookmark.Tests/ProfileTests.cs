using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BiConnection;
using Xunit;

namespace ShareBookmark.Tests
{
	/// <summary>
	/// The Profiles tab and the toolbar's Open and New menus.
	/// </summary>
	public class ProfileTests : UiTest
	{
		static string[] Names(ListView list)
		{
			return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		/// <summary>
		/// Posts text, then Enter, to the box in which list edits a label, and lets the window
		/// loop handle them.
		/// </summary>
		static void Type(string text, ListView list)
		{
			object items = H.Get<object>(list, "item_control");
			IntPtr box = H.Get<TextBox>(items, "edit_text_box").Handle;
			MethodInfo post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
				.First(m => m.Name == "PostMessage" && m.GetParameters()[0].ParameterType == typeof(IntPtr));
			Type msg = post.GetParameters()[1].ParameterType;
			foreach (char c in text)
				post.Invoke(null, new object[] { box, Enum.ToObject(msg, 0x102), (IntPtr)c, IntPtr.Zero });
			post.Invoke(null, new object[] { box, Enum.ToObject(msg, 0x100), (IntPtr)Keys.Enter, IntPtr.Zero });
			H.Pump(300);
		}

		[Fact]
		public void ProfilesAreMadeRenamedActivatedReorderedMergedAndDeleted()
		{
			Manager manager;
			FormMain form = H.MainWithLogin(out manager);
			H.Get<TabControl>(form, "tabControl").SelectedIndex = 1;
			CtrlProfileManager profiles = H.Get<CtrlProfileManager>(form, "ctrlProjectsManager");
			TListView list = H.Get<TListView>(profiles, "listViewProjects");
			// A new profile's name is edited at once: "Home" typed and Enter, as keys reach the
			// edit box; Enter alone keeps the name given.
			profiles.New();
			Type("Home", list);
			profiles.New();
			Type("", list);
			Assert.Equal(new[] { "Home", "NewProfile" }, Names(list));
			list.SelectedItems.Clear();
			list.Items[0].Selected = true;
			profiles.Open();
			Assert.Equal("Home", manager.ActiveProject.NodeName);
			Assert.Equal("Home", H.Get<TabPage>(form, "tabPageBookmark").Text);

			// Dropped on the lower edge of the other profile it moves behind it.
			Rectangle second = list.Items[1].Bounds;
			H.Drop(list, list.Get(list.Items[0]).Clone(), new Point(second.X + 5, second.Bottom - 3));
			Assert.Equal(new[] { "NewProfile", "Home" }, Names(list));

			// Dropped on the other profile's name, and confirmed, the two merge.
			manager.OpenProject(list.Get(list.Items[0]));
			manager.Doc.TopNode.Add("HTTP", "Mail").SetAttribute("url", "http://mail.example/");
			manager.SaveProject();
			Rectangle home = list.Items[1].Bounds;
			using (H.Answer(DialogResult.Yes))
				H.Drop(list, list.Get(list.Items[0]).Clone(), new Point(home.X + 5, home.Y + 5));
			XXmlNode merged = list.Get(list.Items[1]);
			Assert.Equal("Home_NewProfile", merged.NodeName);
			Assert.Equal("Mail", ((XXmlNode)manager.LoadProject(merged).TopNode.FirstChild.FirstChild).NodeName);

			// The active profile goes, then another: no error.
			using (H.Answer(DialogResult.Yes))
			{
				list.Items[0].Selected = true;
				profiles.Delete();
				Assert.Equal(new[] { "Home_NewProfile" }, Names(list));
				Assert.Null(manager.ActiveProject);
				list.Items[0].Selected = true;
				profiles.Delete();
				H.Pump(500);
			}
			Assert.Empty(Names(list));
			H.Exit(form);
		}

		[Fact]
		public void ToolbarOpenActivatesAndNewFollowsTheTab()
		{
			Manager manager;
			FormMain form = H.MainWithLogin(out manager);
			TabControl tabs = H.Get<TabControl>(form, "tabControl");
			tabs.SelectedIndex = 1;
			ToolStripDropDownButton newButton = H.Get<ToolStripDropDownButton>(form, "toolStripDropDownButtonNew");
			H.Call(form, "toolStripDropDownButtonNew_DropDownOpening", newButton, EventArgs.Empty);
			Assert.Equal("New Profile", newButton.DropDownItems[0].Text);
			newButton.DropDownItems[0].PerformClick();
			newButton.DropDownItems[0].PerformClick();

			ToolStripDropDownButton open = H.Get<ToolStripDropDownButton>(form, "toolStripDropDownButton");
			H.Call(form, "toolStripDropDownButton_DropDownOpening", open, EventArgs.Empty);
			Assert.Equal(new[] { "NewProfile", "NewProfile(2)" }, open.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
			open.DropDownItems[0].PerformClick();
			Assert.Equal("NewProfile", manager.ActiveProject.NodeName);

			tabs.SelectedIndex = 0;
			H.Call(form, "toolStripDropDownButtonNew_DropDownOpening", newButton, EventArgs.Empty);
			Assert.Equal(new[] { "New Folder", "New Bookmark" }, newButton.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
			newButton.DropDownItems[0].PerformClick();
			Assert.Equal("NewFolder", ((XXmlNode)manager.Doc.TopNode.FirstChild).NodeName);
			manager.SaveProject();
			H.Exit(form);
		}
	}
}
