using System;
using System.IO;
using System.Text;
using System.Xml;

namespace BiConnection
{
	/// <summary>
	/// A request to the server: one element whose Cmd is GET, PUT or QUIT and whose What names
	/// the subject (Login, Register, File, Solution); a document sent with it is its child.
	/// </summary>
	public class XWriter : TXmlDoc
	{
		eTag _tag;
		eWhat _what;

		public XWriter(eTag tag, eWhat what)
		{
			_tag = tag;
			_what = what;
			AppendChild(CreateElement("Request"));
			Set(ATT.CMD, tag.ToString().ToUpper());
			// eWhat's names are the What values in lower case: login gives "Login".
			string s = what.ToString();
			Set(ATT.WHAT, s.Substring(0, 1).ToUpper() + s.Substring(1));
		}

		public eTag Tag
		{
			get { return _tag; }
		}

		public eWhat What
		{
			get { return _what; }
		}

		public void Set(string name, string value)
		{
			DocumentElement.SetAttribute(name, value);
		}

		public void SetData(XmlDocument doc)
		{
			if (doc != null && doc.DocumentElement != null)
				DocumentElement.AppendChild(ImportNode(doc.DocumentElement, true));
		}
	}

	/// <summary>
	/// A reply of the server: Cmd is ACK, NACK, DATA or QUIT; DATA carries a document as its child.
	/// </summary>
	public class XReader : TXmlDoc
	{
		public XReader(string xml)
		{
			LoadXml(xml);
		}

		string Cmd
		{
			get { return DocumentElement.GetAttribute(ATT.CMD); }
		}

		public bool IsAck { get { return Cmd == ATT.ACK; } }
		public bool IsNack { get { return Cmd == ATT.NACK; } }
		public bool IsQuit { get { return Cmd == ATT.QUIT; } }
		public bool IsData { get { return Cmd == ATT.DATA; } }

		/// <summary>
		/// The document of a DATA reply, empty when the server has none; null for other replies.
		/// </summary>
		public TXmlDoc GetData()
		{
			if (!IsData)
				return null;
			TXmlDoc doc = new TXmlDoc();
			foreach (XmlNode node in DocumentElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					doc.AppendChild(doc.ImportNode(node, true));
					break;
				}
			}
			return doc;
		}
	}

	/// <summary>
	/// The attributes of a reply.
	/// </summary>
	public class AttrRW
	{
		XmlElement _element;

		public AttrRW(XReader reply)
		{
			_element = reply.DocumentElement;
		}

		public string What
		{
			get { return _element.GetAttribute(ATT.WHAT); }
		}

		public string Msg
		{
			get { return _element.GetAttribute(ATT.MSG); }
		}
	}

	/// <summary>
	/// One message on the socket: the length of its UTF-8 text, then the text.
	/// </summary>
	public class SockMsg
	{
		string _text;

		public SockMsg(string text)
		{
			_text = text;
		}

		public string Text
		{
			get { return _text; }
		}

		public static SockMsg Read(BinaryReader reader)
		{
			int length = reader.ReadInt32();
			byte[] bytes = reader.ReadBytes(length);
			if (bytes.Length < length)
				throw new EndOfStreamException();
			return new SockMsg(Encoding.UTF8.GetString(bytes));
		}

		public static void Write(BinaryWriter writer, XmlDocument doc)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(doc.OuterXml);
			writer.Write(bytes.Length);
			writer.Write(bytes);
			writer.Flush();
		}
	}
}
