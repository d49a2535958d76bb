// Stand-in for the sync server, which can't be had: serves BiConnection's protocol on
// 127.0.0.1 and keeps its accounts and their files in memory until it stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using BiConnection;

namespace SyncServer
{
	/// <summary>
	/// Serves the request protocol over loopback TCP: Start opens the listener and an accept
	/// thread, each client gets its own thread that reads framed requests until QUIT or an
	/// IOException, and Answer replies from accounts kept in memory under one lock. A connection
	/// must log in before file or solution requests, and a solution is stored as a file under a
	/// fixed name.
	/// </summary>
	public class Server
	{
		class Account
		{
			public string Pwd;
			public Dictionary<string, string> Files = new Dictionary<string, string>();
		}

		const string SOLUTION = "Solution.txt";

		Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
		TcpListener _listener;

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 13001;
			new Server().Start(port);
			Console.WriteLine("Sync server stand-in on 127.0.0.1:" + port);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			// A restarted server takes the port at once.
			_listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			_listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Stop();
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = _listener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
				// stopped
			}
		}

		void Serve(TcpClient client)
		{
			Account account = null;
			using (client)
			{
				NetworkStream stream = client.GetStream();
				BinaryReader reader = new BinaryReader(stream);
				BinaryWriter writer = new BinaryWriter(stream);
				try
				{
					while (true)
					{
						XmlDocument request = new XmlDocument();
						request.LoadXml(SockMsg.Read(reader).Text);
						XmlElement r = request.DocumentElement;
						if (r.GetAttribute(ATT.CMD) == ATT.QUIT)
							return;
						SockMsg.Write(writer, Answer(r, ref account));
					}
				}
				catch (IOException)
				{
					// the client has gone
				}
			}
		}

		XmlDocument Answer(XmlElement r, ref Account account)
		{
			string cmd = r.GetAttribute(ATT.CMD), what = r.GetAttribute(ATT.WHAT);
			string email = r.GetAttribute(ATT.EMAIL), name = r.GetAttribute(ATT.NAME);
			lock (_accounts)
			{
				if (cmd == ATT.PUT && what == ATT.REGISTER)
				{
					if (_accounts.ContainsKey(email))
						return Reply(ATT.NACK, what, "The e-mail " + email + " is already registered");
					_accounts[email] = new Account { Pwd = r.GetAttribute(ATT.PWD) };
					return Reply(ATT.ACK, what, "Registered " + email);
				}
				if (cmd == ATT.GET && what == ATT.LOGIN)
				{
					Account found;
					if (!_accounts.TryGetValue(email, out found))
						return Reply(ATT.NACK, what, "No account for " + email);
					if (found.Pwd != r.GetAttribute(ATT.PWD))
						return Reply(ATT.NACK, what, "Wrong password for " + email);
					account = found;
					return Reply(ATT.ACK, what, "Logged in as " + email);
				}
				if (account == null)
					return Reply(ATT.NACK, what, "Please log in first");
				if (what == ATT.SOLUTION)
					name = SOLUTION;
				else if (what != ATT.FILE)
					return Reply(ATT.NACK, what, "Unknown request " + cmd + " " + what);

				if (cmd == ATT.PUT)
				{
					XmlElement data = r.FirstChild as XmlElement;
					account.Files[name] = data == null ? "" : data.OuterXml;
					return Reply(ATT.ACK, what, "Stored " + name);
				}
				string text;
				if (!account.Files.TryGetValue(name, out text))
				{
					// An account without a solution gets an empty one, so that the first sync
					// sends everything.
					if (what == ATT.SOLUTION)
						text = "";
					else
						return Reply(ATT.NACK, what, "No file " + name);
				}
				XmlDocument reply = Reply(ATT.DATA, what, "");
				if (text.Length > 0)
				{
					XmlDocumentFragment fragment = reply.CreateDocumentFragment();
					fragment.InnerXml = text;
					reply.DocumentElement.AppendChild(fragment);
				}
				return reply;
			}
		}

		static XmlDocument Reply(string cmd, string what, string msg)
		{
			XmlDocument reply = new XmlDocument();
			XmlElement e = reply.CreateElement("Reply");
			e.SetAttribute(ATT.CMD, cmd);
			e.SetAttribute(ATT.WHAT, what);
			e.SetAttribute(ATT.MSG, msg);
			reply.AppendChild(e);
			return reply;
		}
	}
}
