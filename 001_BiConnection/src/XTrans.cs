/*
 * Pairs one outgoing request (an XWriter) with the reply that later arrives for it (an XReader)
 * and answers questions about that exchange. Tag and What come from the request. The reply is
 * assigned afterwards through Reply, and until then most reply-based properties return false or an
 * empty message. Valid checks that the reply's What attribute names the same kind of request, and
 * that its status is one that this request kind allows.
 */
using System;
using System.Diagnostics;

namespace BiConnection
{
	/// <summary>
	/// description: Sanity check to maintain coherent conversation.
	/// remarks: Not foolproof, just a check to not get to far out on a limb.
	/// </summary>
	public class XTrans
	{
		XWriter _request;
		XReader _reply;
		public XTrans(XWriter request)
		{
			_request=request;
		}
		/// <summary>
		/// Reply from request
		/// </summary>
		public XReader Reply
		{
			get
			{
				return _reply;
			}
			set
			{
				_reply=value;
			}
		}
		/// <summary>
		/// Tag and What read the request without a null check, so they need the constructor to have
		/// received a request.
		/// </summary>
		public eTag Tag
		{
			get
			{
				return _request.Tag;
			}
		}
		public eWhat What
		{
			get
			{
				return _request.What;
			}
		}

		public bool LoginRequest
		{
			get
			{
				if(_request==null)
					return false;
				return this.What==eWhat.login;
			}
		}
		/// <summary>
		/// Calls GetData on the reply directly, so read it only after Reply has been set.
		/// </summary>
		public TXmlDoc DocReply
		{
			get
			{
				return _reply.GetData();
			}
		}
		public string ReplyMsg
		{
			get
			{
				if(_reply==null)
					return "";
				AttrRW attr=new AttrRW(_reply);
				return attr.Msg;
			}
		}
		public bool LoginAck
		{
			get
			{
				if(_reply==null)
					return false;
				AttrRW attr=new AttrRW(_reply);
				// Only a login request can be acknowledged here; for any other What the switch
				// falls through to false, even when the reply is an ACK.
				switch(What)
				{
					case eWhat.login:
						return attr.What == ATT.LOGIN && _reply.IsAck; //Sanity check
				}
				return false;
			}
		}


		/// <summary>
		/// Any Type that has been completed
		/// </summary>
		public bool Valid
		{
			get
			{
				if(_request==null || _reply==null)
					return false;
				AttrRW attr=new AttrRW(_reply);
				//sanity check only
				if(Tag == eTag.get)
				{
					switch(What )
					{
						case eWhat.login:
							Debug.Assert(attr.What == ATT.LOGIN);
							if(attr.What != ATT.LOGIN)
								return false;
							return _reply.IsAck || _reply.IsQuit || _reply.IsNack;
						case eWhat.file:
							Debug.Assert(attr.What == ATT.FILE);
							if(attr.What != ATT.FILE)
								return false;
							return _reply.IsData || _reply.IsNack;
						case eWhat.solution:
							Debug.Assert(attr.What == ATT.SOLUTION);
							if(attr.What != ATT.SOLUTION)
								return false;
							return _reply.IsData || _reply.IsNack;
					}
				}
				// A put expects a plain ACK or NACK for register, file and solution alike; no DATA
				// reply is accepted.
				if(Tag == eTag.put)
				{
					switch(What )
					{
						case eWhat.register:
							Debug.Assert(attr.What == ATT.REGISTER);
							if(attr.What != ATT.REGISTER)
								return false;
							return _reply.IsAck || _reply.IsNack; 
						case eWhat.file:
							Debug.Assert(attr.What == ATT.FILE);
							if(attr.What != ATT.FILE)
								return false;
							return _reply.IsAck || _reply.IsNack; 
						case eWhat.solution:
							Debug.Assert(attr.What == ATT.SOLUTION);
							if(attr.What != ATT.SOLUTION)
								return false;
							return _reply.IsAck || _reply.IsNack;
					}
				}
				// Any other pairing, such as a put login or a sync tag, is never valid.
				return false;
			}
		}
		public bool Nack
		{
			get
			{
				// Nack also treats a QUIT reply as a refusal; the IsNack wrapper below does not.
				return _reply!=null && (_reply.IsNack || _reply.IsQuit);
			}
		}
		public bool Quit
		{
			get
			{
				return _reply!=null && _reply.IsQuit;
			}
		}

		//Wrappers
		public bool IsAck
		{
			get
			{
				return _reply!=null && _reply.IsAck;
			}
		}
		public bool IsNack
		{
			get
			{
				return _reply!=null && _reply.IsNack;
			}
		}
		public bool IsQuit
		{
			get
			{
				return _reply!=null && _reply.IsQuit;
			}
		}
	}
}
