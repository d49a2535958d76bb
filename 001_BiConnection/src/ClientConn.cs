using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace BiConnection
{
	/// <summary>
	/// Connection to the sync server. Each request starts a transaction; its reply is read in the
	/// background and WaitHandle is set once a reply that answers it has come.
	/// </summary>
	public class ClientConn
	{
		TcpClient _client;
		BinaryWriter _writer;
		ManualResetEvent _wait = new ManualResetEvent(false);
		XTrans _trans;
		ClientCallback _callback;

		public ClientConn(string host, int port)
		{
			try
			{
				_client = new TcpClient(host, port);
			}
			catch (SocketException ex)
			{
				throw new BiException("Cannot reach the server " + host + ":" + port + "\n" + ex.Message);
			}
			NetworkStream stream = _client.GetStream();
			_writer = new BinaryWriter(stream);
			_callback = new ClientCallback(OnReply);
			Thread reader = new Thread(delegate() { Read(new BinaryReader(stream)); });
			reader.IsBackground = true;
			reader.Start();
		}

		public bool Connected
		{
			get { return _client.Connected; }
		}

		public WaitHandle WaitHandle
		{
			get { return _wait; }
		}

		public XTrans Trans
		{
			get { return _trans; }
		}

		/// <summary>
		/// The document of the current reply; null while there is none.
		/// </summary>
		public TXmlDoc DocReply
		{
			get { return _trans == null || _trans.Reply == null ? null : _trans.DocReply; }
		}

		public void Login(LoginInfo info)
		{
			Send(Account(new XWriter(eTag.get, eWhat.login), info));
		}

		public void Register(LoginInfo info)
		{
			Send(Account(new XWriter(eTag.put, eWhat.register), info));
		}

		public void GetSolution()
		{
			Send(new XWriter(eTag.get, eWhat.solution));
		}

		public void PutSolution(TXmlDoc doc)
		{
			XWriter request = new XWriter(eTag.put, eWhat.solution);
			request.SetData(doc);
			Send(request);
		}

		public void GetFile(string name)
		{
			XWriter request = new XWriter(eTag.get, eWhat.file);
			request.Set(ATT.NAME, name);
			Send(request);
		}

		public void PutFile(TXmlDoc doc, string name)
		{
			XWriter request = new XWriter(eTag.put, eWhat.file);
			request.Set(ATT.NAME, name);
			request.SetData(doc);
			Send(request);
		}

		public void Quit()
		{
			try
			{
				SockMsg.Write(_writer, new XWriter(eTag.quit, eWhat.quit));
			}
			catch (IOException)
			{
			}
			_client.Close();
		}

		XWriter Account(XWriter request, LoginInfo info)
		{
			request.Set(ATT.EMAIL, info._email);
			request.Set(ATT.PWD, info._pwd);
			request.Set(ATT.APP, LoginInfo._app_name);
			request.Set(ATT.VER, LoginInfo._version);
			return request;
		}

		void Send(XWriter request)
		{
			_wait.Reset();
			_trans = new XTrans(request);
			try
			{
				SockMsg.Write(_writer, request);
			}
			catch (IOException ex)
			{
				throw new BiException("The connection to the server is lost\n" + ex.Message);
			}
		}

		void Read(BinaryReader reader)
		{
			try
			{
				while (true)
					_callback(SockMsg.Read(reader));
			}
			catch (Exception)
			{
				// The connection is closed or broken; a request still waiting gets no answer.
			}
		}

		/// <summary>
		/// A reply that does not answer the current request is dropped.
		/// </summary>
		void OnReply(SockMsg msg)
		{
			XTrans trans = _trans;
			if (trans == null)
				return;
			trans.Reply = new XReader(msg.Text);
			if (trans.Valid)
				_wait.Set();
			else
				trans.Reply = null;
		}
	}
}
