/*
 * Runs Manager's register, connect and sync against a server started for the tests, and reads the
 * outcome from the status events Manager raises and from the Utils settings it changes. Each test
 * begins from H.Fresh with a registered login. The two-computer test switches XDG_CONFIG_HOME
 * between two data folders so that one login acts as two machines. Tests that stop the server or
 * turn auto sync on restore it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BiConnection;
using Xunit;

namespace ShareBookmark.Tests
{
	/// <summary>
	/// Register, Connect, Sync and auto sync through Manager against the stand-in server, and
	/// connections.
	/// </summary>
	public class SyncTests : UiTest
	{
		[Fact]
		public void RegisterOnceThenTheServerRefuses()
		{
			H.Fresh();
			string email = H.NewEmail();
			Manager manager = H.Registered(email);
			List<MangerEventArgs> events = H.Listen(manager);
			// The same login registering a second time is refused with an error.
			manager.DoRegister();
			Assert.Contains("already registered", H.Texts(events, MangerEventArgs.Act.ErrorStatus)[0]);

			H.Fresh();
			// A new email under another title registers and reports no error.
			Utils.FtpTitle = "Other";
			Utils.FtpEmail = H.NewEmail();
			Utils.FtpPwd = "secret";
			events = H.Listen(manager);
			manager.DoRegister();
			Assert.Contains("Registered " + Utils.FtpEmail, H.Texts(events, MangerEventArgs.Act.ProgressStatus));
			Assert.Empty(H.Texts(events, MangerEventArgs.Act.ErrorStatus));
		}

		[Fact]
		public void ConnectChecksThePasswordAndLogsIn()
		{
			H.Fresh();
			string email = H.NewEmail();
			Manager manager = H.Registered(email);
			List<MangerEventArgs> events = H.Listen(manager);
			Utils.FtpPwd = "wrong";
			Assert.False(manager.DoConnect());
			Assert.Contains("Wrong password for " + email, H.Texts(events, MangerEventArgs.Act.ErrorStatus)[0]);

			// A login that never connected syncs; the second sync finds the server's solution.
			Utils.FtpPwd = "secret";
			Assert.True(manager.DoConnect());
			Assert.True(manager.DoConnect());
			// After the first successful connect, the login is marked as having connected.
			Assert.True(Utils.FtpHadConnected);
			events.Clear();
			// Events are cleared first, so only the third connect is checked for the Logged in
			// message.
			Assert.True(manager.DoConnect());
			Assert.Contains("Logged in as " + email, H.Texts(events, MangerEventArgs.Act.ProgressStatus));
		}

		[Fact]
		public void StartConnectsALoginThatNeverConnected()
		{
			H.Fresh();
			Manager manager = H.Registered(H.NewEmail());
			// The settings are saved and a new Manager is made, so the window starts with a login
			// that never connected. It syncs at start without opening the Settings window.
			Utils.SaveModified();
			manager = new Manager();
			List<MangerEventArgs> events = H.Listen(manager);
			FormMain form = H.Main(manager);
			Assert.Contains("Sync done", H.Texts(events, MangerEventArgs.Act.ProgressStatus));
			Assert.Null(H.Get<FormSettings>(form, "_dlgTools"));
			H.Exit(form);
		}

		[Fact]
		public void SyncCarriesProfilesBetweenTwoComputers()
		{
			H.Fresh();
			Manager first = H.Registered(H.NewEmail());
			// Each computer's data folder is kept so the test can switch back by resetting
			// XDG_CONFIG_HOME.
			string firstFolder = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			first.OnPrepare();
			first.OpenProject(first.CreateNewProject());
			first.Doc.TopNode.Add("HTTP", "Example").SetAttribute("url", "http://example.com/");
			first.SetModified();
			Assert.True(first.DoSync());

			// The same login on a computer with nothing yet.
			H.NewDataFolder();
			string secondFolder = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Manager second = new Manager();
			second.Load();
			Assert.Equal(0, second.Projects.Count);
			Assert.True(second.DoSync());
			Assert.Equal("NewProfile", ((XXmlNode)second.Projects[0]).NodeName);
			Assert.Equal("Example", ((XXmlNode)second.Doc.TopNode.FirstChild).NodeName);

			// A change on the second reaches the first at its next sync.
			Thread.Sleep(1100);
			second.Doc.TopNode.Add("HTTP", "Second").SetAttribute("url", "http://second.example/");
			second.SetModified();
			Assert.True(second.DoSync());
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", firstFolder);
			Assert.True(first.DoSync());
			Assert.Equal("Second", ((XXmlNode)first.Doc.TopNode.LastChild).NodeName);

			// An edit saved at Exit without a sync goes up at the first sync of the next run.
			Thread.Sleep(1100);
			first.Doc.TopNode.Add("HTTP", "Saved").SetAttribute("url", "http://saved.example/");
			first.SetModified();
			// SaveModifiedAll stores the edit locally without syncing. A new Manager loaded from
			// the same folder must then upload it at its first sync.
			first.SaveModifiedAll();
			first = new Manager();
			first.Load();
			Assert.True(first.DoSync());
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", secondFolder);
			Assert.True(second.DoSync());
			Assert.Equal("Saved", ((XXmlNode)second.Doc.TopNode.LastChild).NodeName);
		}

		[Fact]
		public void AutoSyncAfterAChangeAndAfterAnHourIdle()
		{
			H.Fresh();
			Manager manager = H.Registered(H.NewEmail());
			manager.OnPrepare();
			manager.OpenProject(manager.CreateNewProject());
			Assert.True(manager.DoSync());
			Assert.True(manager.DoSync());
			// The Settings window that the first start opens, closed again.
			FormSettings settings = new FormSettings(manager);
			settings.Show();
			settings.Close();
			List<MangerEventArgs> events = H.Listen(manager);
			int syncThread = 0;
			// The listener records the thread that raised each event, so the test can compare it
			// with its own thread.
			manager._listener += delegate(object sender, MangerEventArgs e) { syncThread = Thread.CurrentThread.ManagedThreadId; };
			Utils.bAutoSync = true;
			try
			{
				// The auto sync runs on the window thread, as every other sync does.
				manager.SetModified();
				// Messages are pumped in 100 ms steps for at most 450 rounds, about 45 seconds,
				// until SyncDone arrives.
				for (int i = 0; i < 450 && !events.Exists(e => e.Event == MangerEventArgs.Act.SyncDone); i++)
					H.Pump(100);
				Assert.True(events.Exists(e => e.Event == MangerEventArgs.Act.SyncDone));
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, syncThread);

				events.Clear();
				// An activation right after a sync raises no event. With _inactivity_count set to
				// 0, the next activation syncs.
				manager.OnGUIActivated();
				Assert.Empty(events);
				H.Set(manager, "_inactivity_count", 0);
				manager.OnGUIActivated();
				Assert.Contains("Sync done", H.Texts(events, MangerEventArgs.Act.ProgressStatus));
			}
			finally
			{
				Utils.bAutoSync = false;
			}
		}

		[Fact]
		public void SyncAndConnectReportAServerThatCannotBeReached()
		{
			H.Fresh();
			Manager manager = H.Registered(H.NewEmail());
			List<MangerEventArgs> events = H.Listen(manager);
			H.Server.Stop();
			try
			{
				// A failed sync or connect waits for no reply, so auto sync can try again.
				Assert.False(manager.DoSync());
				Assert.Equal(ConnectionStatus.broken, Utils.bAlive);
				// The failed sync left the connection broken. It is marked alive and as having
				// connected, so connect also tries the server and fails.
				Utils.FtpHadConnected = true;
				Utils.bAlive = ConnectionStatus.alive;
				Assert.False(manager.DoConnect());
				Assert.Equal(ConnectionStatus.broken, Utils.bAlive);
				List<string> errors = H.Texts(events, MangerEventArgs.Act.ErrorStatus);
				Assert.Equal(2, errors.Count);
				// Both errors, one from the sync and one from the connect, name the configured
				// server.
				Assert.All(errors, s => Assert.StartsWith("Cannot reach the server " + Cons._sServer, s));
			}
			finally
			{
				// A new server replaces the stopped one for the tests that follow.
				H.Server = H.StartServer();
			}
		}

		[Fact]
		public void ConnectToListsSwitchesAndAddsConnections()
		{
			H.Fresh();
			Manager manager = H.Registered(H.NewEmail());
			// Home gets a profile, then FtpNew adds a second login, Work, which has none.
			Utils.FtpTitle = "Home";
			manager.OnPrepare();
			manager.CreateNewProject();
			manager.FtpNew();
			Utils.FtpTitle = "Work";
			Utils.FtpEmail = H.NewEmail();
			Utils.FtpPwd = "secret";
			manager.OnPrepare();

			FormMain form = new FormMain(manager);
			ToolStripMenuItem connectTo = new ToolStripMenuItem();
			form.PopulateMenuConnectTo(connectTo);
			ToolStripItemCollection items = connectTo.DropDownItems;
			// The menu lists logins by title, then a separator, then New Connection, with the
			// current login, Work, checked.
			Assert.Equal(new[] { "Home", "Work", "", "New Connection..." },
				new[] { items[0].Text, items[1].Text, items[2].Text, items[3].Text });
			Assert.True(((ToolStripMenuItem)items[1]).Checked);

			// Switching to Home brings back its profile, and switching to Work again shows no
			// profiles.
			items[0].PerformClick();
			Assert.Equal("Home", Utils.FtpTitle);
			Assert.Equal("NewProfile", ((XXmlNode)manager.Projects[0]).NodeName);
			items[1].PerformClick();
			Assert.Equal(0, manager.Projects.Count);

			// New Connection adds a third, empty login and opens the Settings window.
			items[3].PerformClick();
			Assert.Equal(3, Utils._logins.Count);
			Assert.True(Utils.Ftp.Empty);
			Assert.True(H.Get<FormSettings>(form, "_dlgTools").Visible);
			H.Exit(form);
		}
	}
}
