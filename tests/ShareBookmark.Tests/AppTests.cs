/*
 * Runs the main window and its helper windows with a real Manager, and checks what a user sees and
 * what persists between runs. The tests cover the first-start settings prompt, the single-copy
 * check, login and options kept in the registry, and menu actions. They also cover the progress
 * window's timeout, hiding into the tray, the bookmark bar and saved window bounds. The tests name
 * private controls and handlers by strings such as "_progress" and "timer_tick", so renaming those
 * members breaks them.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BiConnection;
using Xunit;

namespace ShareBookmark.Tests
{
	/// <summary>
	/// The main window: start, settings, menu, progress window, tray and window places.
	/// </summary>
	public class AppTests : UiTest
	{
		/// <summary>
		/// A first start without login shows both tabs, the tray icon, the settings dialog and a
		/// progress window asking for the connection.
		/// </summary>
		[Fact]
		public void StartWithoutLoginOpensSettingsAndAsksForConnection()
		{
			H.Fresh();
			FormMain form = H.Main(new Manager());

			TabControl tabs = H.Get<TabControl>(form, "tabControl");
			Assert.IsType<CtrlBookMark>(tabs.TabPages[0].Controls[0]);
			Assert.IsType<CtrlProfileManager>(tabs.TabPages[1].Controls[0]);
			Assert.NotNull(H.Get<ToolStrip>(form, "toolStrip").Items["toolStripButtonSync"].Image);
			Assert.True(H.Get<NotifyIcon>(form, "notifyIcon").Visible);
			Assert.True(H.Get<FormSettings>(form, "_dlgTools").Visible);
			FormProgress progress = H.Get<FormProgress>(form, "_progress");
			Assert.Equal("Please, specify connection", progress.Text);
			Assert.Contains("Please enter the email address", H.Get<Label>(progress, "label").Text);
			H.Exit(form);

			// With a process of the same name running, a second copy says so and closes, and
			// leaves the bounds that the first one saved.
			Rectangle bounds = new Reg().FormBounds;
			// Copying /bin/sleep under this test process's name gives a second running process
			// with the same name, so this part needs a Unix system with /bin/sleep.
			string sameName = Path.Combine(Path.GetTempPath(), Process.GetCurrentProcess().ProcessName);
			File.Copy("/bin/sleep", sameName, true);
			using (Process other = Process.Start(sameName, "60"))
			{
				try
				{
					using (H.Answer(DialogResult.OK))
						form = H.Main(new Manager());
					Assert.True(form.IsDisposed);
					Assert.Null(H.Get<FormSettings>(form, "_dlgTools"));
					Assert.Equal(bounds, new Reg().FormBounds);
				}
				finally
				{
					// Otherwise the helper keeps sleeping for 60 seconds; killing it in finally
					// keeps it from outliving a failed assertion.
					other.Kill();
				}
			}
		}

		[Fact]
		public void LoginAndOptionsAreKeptInTheRegistry()
		{
			H.Fresh();
			Manager manager = new Manager();
			manager.Load();
			FormSettings settings = new FormSettings(manager);
			settings.Show();
			CtrlRStorage login = H.Get<CtrlRStorage>(settings, "ctrlRStorage");
			ErrorProvider marks = H.Get<ErrorProvider>(login, "errorProvider");
			TextBox email = H.Get<TextBox>(login, "textBoxEMail");
			// The empty e-mail box is marked with an error before anything is typed; typing an
			// address clears the mark.
			Assert.Equal("Please enter the email address", marks.GetError(email));

			H.Get<TextBox>(login, "textBoxTitle").Text = "Home";
			email.Text = "me@home.com";
			H.Get<TextBox>(login, "textBoxPwd").Text = "secret";
			Assert.Equal("", marks.GetError(email));
			// A sync writes the settings key in between, as after Register and Connect.
			Utils.Save();
			H.Get<CheckBox>(settings, "checkBoxAlwaysOnTop").Checked = true;
			H.Get<CheckBox>(settings, "checkBoxWorkOffline").Checked = true;
			H.Get<CheckBox>(settings, "checkBoxAutoSync").Checked = true;
			settings.Close();

			Utils.Load();
			Assert.Equal("Home", Utils.FtpTitle);
			Assert.Equal("me@home.com", Utils.FtpEmail);
			Assert.Equal("secret", Utils.FtpPwd);
			// Utils gives the password back as typed, while the value stored under FTP0 differs
			// from it.
			Assert.NotEqual("secret", new Reg("FTP0").GetValue(Reg.FTP_PWD));
			Assert.True(new Reg().AlwaysOnTop);
			Assert.True(Utils.bWorkOffline);
			Assert.True(Utils.bAutoSync);
			// Switching the shared options back off and saving them keeps later tests from
			// starting offline with auto sync on.
			Utils.bAutoSync = false;
			Utils.bWorkOffline = false;
			Utils.SaveModified();
		}

		[Fact]
		public void MenuWorkOfflineHelpAboutAndExit()
		{
			Manager manager;
			FormMain form = H.MainWithLogin(out manager);
			ToolStripMenuItem offline = H.Get<ToolStripMenuItem>(form, "workOfflineToolStripMenuItem");
			ToolStripButton sync = H.Get<ToolStripButton>(form, "toolStripButtonSync");
			// Work offline disables the sync button, and a second click enables it again.
			offline.PerformClick();
			Assert.True(manager.bWorkOffline);
			Assert.False(sync.Enabled);
			offline.PerformClick();
			Assert.True(sync.Enabled);

			H.Get<ToolStripMenuItem>(form, "helpToolStripMenuItem").PerformClick();
			Assert.Contains("http://www.bookmark-product.example/help", H.Opened());

			// The name and version as Program.Main reads them from the program.
			Assembly program = typeof(FormMain).Assembly;
			LoginInfo._app_name = ((AssemblyProductAttribute)program.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
			LoginInfo._version = program.GetName().Version.ToString();
			FormAbout about = new FormAbout();
			Label label = H.Get<Label>(about, "labelProduct");
			H.Later(delegate { H.Get<Button>(about, "buttonOK").PerformClick(); });
			Assert.Equal(DialogResult.OK, about.ShowDialog(form));
			// The label joins the product attribute's value and the version with a line break.
			Assert.Equal("ShareBookmark\nVersion " + LoginInfo._version, label.Text);

			// Exit asks to save what is unsaved; H.Exit answers Yes.
			manager.OnPrepare();
			manager.OpenProject(manager.CreateNewProject());
			manager.Doc.TopNode.Add("HTTP", "Unsaved");
			manager.SetModified();
			H.Exit(form);
			Assert.True(form.IsDisposed);
			// A fresh Manager reads the project file from disk, which shows that the bookmark was
			// saved when the window closed.
			Assert.Equal("Unsaved", ((XXmlNode)new Manager().LoadProject(manager.ActiveProject).TopNode.FirstChild).NodeName);
		}

		[Fact]
		public void ProgressWindowShowsStatusAndGoesAway()
		{
			Manager manager;
			FormMain form = H.MainWithLogin(out manager);
			// An error status gives the window the title Problem; a later plain status replaces
			// the text but keeps the window open.
			manager.WriteErrorStatus("Something failed");
			FormProgress progress = H.Get<FormProgress>(form, "_progress");
			Assert.Equal("Problem", progress.Text);
			manager.WriteStatus("Sync done");
			Assert.Equal("Sync done", H.Get<Label>(progress, "label").Text);
			Assert.True(progress.Visible);
			// Its timer ticks once a second.
			for (int i = 0; i < 4; i++)
				H.Call(progress, "timer_tick", null, EventArgs.Empty);
			// Four ticks leave the window up; the fifth closes it and clears the form's _progress
			// field.
			Assert.True(progress.Visible);
			H.Call(progress, "timer_tick", null, EventArgs.Empty);
			Assert.Null(H.Get<FormProgress>(form, "_progress"));
			H.Exit(form);
		}

		[Fact]
		public void TrayHidesTheWindowAndItsToolbarPlaysBookmarks()
		{
			Manager manager;
			FormMain form = H.MainWithLogin(out manager);
			manager.OnPrepare();
			XXmlNode work = manager.CreateNewProject();
			manager.OpenProject(work);
			Assert.Equal(work.NodeID, manager.ActiveProject.NodeID);
			manager.Doc.TopNode.Add("HTTP", "News").SetAttribute("url", "http://news.example/");
			manager.SetModified();
			manager.SaveModifiedAll();

			// Closing from the program only hides the window into the tray and takes it off the
			// taskbar; double-clicking the tray icon brings it back.
			form.Close();
			Assert.False(form.IsDisposed);
			Assert.False(form.ShowInTaskbar);
			// Windows closing it, as at logoff, is not turned into hiding.
			FormClosingEventArgs logoff = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
			H.Call(form, "OnFormClosing", logoff);
			Assert.False(logoff.Cancel);
			H.Call(form, "notifyIcon_DoubleClick", null, EventArgs.Empty);
			Assert.True(form.ShowInTaskbar);

			FormBar bar = new FormBar(manager);
			bar.Show();
			ToolStrip strip = H.Get<ToolStrip>(bar, "toolStrip1");
			ToolStripDropDownButton button = (ToolStripDropDownButton)strip.Items[0];
			// The bar has one drop-down per project, titled with the project's name; hovering
			// fills it with the project's bookmarks, and clicking one opens its URL.
			Assert.Equal("NewProfile", button.Text);
			H.Call(bar, "OnMouseEnter", button, EventArgs.Empty);
			Assert.Equal("News", button.DropDownItems[0].Text);
			button.DropDownItems[0].PerformClick();
			Assert.Contains("http://news.example/", H.Opened());
			bar.Close();
			H.Exit(form);
		}

		/// <summary>
		/// The bounds of the main window and of the bar are each stored when the window closes and
		/// restored when it is shown again.
		/// </summary>
		[Fact]
		public void WindowPlacesAreKept()
		{
			Manager manager;
			FormMain form = H.MainWithLogin(out manager);
			form.Bounds = new Rectangle(100, 120, 300, 400);
			H.Exit(form);
			FormBar bar = new FormBar(manager);
			bar.Show();
			bar.Bounds = new Rectangle(500, 100, 80, 260);
			bar.Close();

			form = H.Main(new Manager());
			Assert.Equal(new Rectangle(100, 120, 300, 400), form.Bounds);
			bar = new FormBar(manager);
			bar.Show();
			Assert.Equal(new Rectangle(500, 100, 80, 260), bar.Bounds);
			bar.Close();
			H.Exit(form);
		}
	}
}
