using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using BiConnection;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShareBookmark.Tests
{
	/// <summary>
	/// Closes the main windows that a test leaves open, so that none waits on a question.
	/// </summary>
	public class UiTest : IDisposable
	{
		public void Dispose()
		{
			foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
				if (form is FormMain && !form.IsDisposed)
					H.Exit((FormMain)form);
		}
	}

	/// <summary>
	/// Shared steps: a fresh registry and data folder, a login, the stand-in server, and access to
	/// the forms' private parts.
	/// </summary>
	static class H
	{
		public static SyncServer.Server Server = StartServer();

		public static SyncServer.Server StartServer()
		{
			SyncServer.Server server = new SyncServer.Server();
			server.Start(Cons._port);
			return server;
		}

		/// <summary>
		/// No settings in the registry and a new, empty folder for the data; Utils loads them.
		/// </summary>
		public static void Fresh()
		{
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Reg.COMPANY_NAME, false);
			NewDataFolder();
			Utils.Load();
		}

		public static void NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
		}

		public static string NewEmail()
		{
			return "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@test.com";
		}

		/// <summary>
		/// Fills in the active login and registers it on the server.
		/// </summary>
		public static Manager Registered(string email)
		{
			Utils.FtpTitle = "Title " + email;
			Utils.FtpEmail = email;
			Utils.FtpPwd = "secret";
			Manager manager = new Manager();
			manager.DoRegister();
			manager.Load();
			return manager;
		}

		public static List<MangerEventArgs> Listen(Manager manager)
		{
			List<MangerEventArgs> events = new List<MangerEventArgs>();
			manager._listener += delegate(object sender, MangerEventArgs e) { events.Add(e); };
			return events;
		}

		public static List<string> Texts(List<MangerEventArgs> events, MangerEventArgs.Act act)
		{
			return events.FindAll(e => e.Event == act).ConvertAll(e => e.Text);
		}

		public static T Get<T>(object o, string name)
		{
			return (T)Field(o.GetType(), name).GetValue(o);
		}

		public static void Set(object o, string name, object value)
		{
			Field(o.GetType(), name).SetValue(o, value);
		}

		static FieldInfo Field(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null)
					return f;
			}
			throw new MissingFieldException(name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			for (Type type = o.GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args.Length)
						return m.Invoke(o, args);
			}
			throw new MissingMethodException(name);
		}

		/// <summary>
		/// The main window as Program.Main makes it, shown.
		/// </summary>
		public static FormMain Main(Manager manager)
		{
			FormMain form = new FormMain(manager);
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// The main window with a login that has connected before, so it starts without the
		/// network.
		/// </summary>
		public static FormMain MainWithLogin(out Manager manager)
		{
			Fresh();
			Utils.FtpTitle = "Home";
			Utils.FtpEmail = NewEmail();
			Utils.FtpPwd = "secret";
			Utils.FtpHadConnected = true;
			Utils.SaveModified();
			manager = new Manager();
			return Main(manager);
		}

		/// <summary>
		/// Menu → Exit, saving what is unsaved. The progress window goes first: its timer would
		/// close it later, through the disposed main window, in another test.
		/// </summary>
		public static void Exit(FormMain form)
		{
			foreach (Form owned in form.OwnedForms)
				owned.Close();
			using (Answer(DialogResult.Yes))
				Call(form, "exitToolStripMenuItem_Click", null, EventArgs.Empty);
			form.Dispose();
		}

		/// <summary>
		/// Runs action once the window loop runs again, for answering a modal window.
		/// </summary>
		public static void Later(Action action)
		{
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate { timer.Stop(); action(); };
			timer.Start();
		}

		/// <summary>
		/// Answers every message box with result until the timer is disposed.
		/// </summary>
		public static Timer Answer(DialogResult result)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Name == "MessageBoxForm")
					{
						f.DialogResult = result;
						break;
					}
			};
			timer.Start();
			return timer;
		}

		/// <summary>
		/// Drops data on a tree or list as a mouse drag ends at point of control.
		/// </summary>
		public static void Drop(Control control, object data, System.Drawing.Point point)
		{
			System.Drawing.Point screen = control.PointToScreen(point);
			Cursor.Position = screen;
			Application.DoEvents();
			Call(control, "OnDragDrop", new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Move));
		}

		public static void Pump(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		public static string[] Opened()
		{
			string log = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "xdg-open.log");
			for (int i = 0; i < 50 && !File.Exists(log); i++)
				System.Threading.Thread.Sleep(100);
			System.Threading.Thread.Sleep(200);
			return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
		}
	}
}
