/*
 * Checks, with no window, which reply commands a transaction accepts for each kind of request,
 * what GetData returns for DATA and other replies, and the error text that CheckLoginInfo builds
 * from a login's fields.
 */
using BiConnection;
using Xunit;

namespace ShareBookmark.Tests
{
	/// <summary>
	/// Which reply answers which request, and the checks of a login.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// Builds a request with the given tag and kind, attaches a reply with the given Cmd and
		/// What, and returns whether the transaction accepts that pair.
		/// </summary>
		static bool Valid(eTag tag, eWhat what, string cmd, string replyWhat)
		{
			XTrans trans = new XTrans(new XWriter(tag, what));
			trans.Reply = new XReader("<Reply Cmd=\"" + cmd + "\" What=\"" + replyWhat + "\" />");
			return trans.Valid;
		}

		[Fact]
		public void ARequestIsAnsweredOnlyByItsOwnKindsOfReply()
		{
			// A get login accepts ACK or QUIT, a get solution accepts DATA, and put file or
			// register accepts ACK or NACK. DATA for the wrong request and ACK for a put login are
			// refused.
			Assert.True(Valid(eTag.get, eWhat.login, ATT.ACK, ATT.LOGIN));
			Assert.True(Valid(eTag.get, eWhat.login, ATT.QUIT, ATT.LOGIN));
			Assert.False(Valid(eTag.get, eWhat.login, ATT.DATA, ATT.LOGIN));
			Assert.True(Valid(eTag.get, eWhat.solution, ATT.DATA, ATT.SOLUTION));
			Assert.False(Valid(eTag.get, eWhat.file, ATT.ACK, ATT.FILE));
			Assert.True(Valid(eTag.put, eWhat.register, ATT.NACK, ATT.REGISTER));
			Assert.True(Valid(eTag.put, eWhat.file, ATT.ACK, ATT.FILE));
			Assert.False(Valid(eTag.put, eWhat.file, ATT.DATA, ATT.FILE));
			Assert.False(Valid(eTag.put, eWhat.login, ATT.ACK, ATT.LOGIN));
			// With no reply attached, the transaction is not valid.
			Assert.False(new XTrans(new XWriter(eTag.get, eWhat.login)).Valid);
		}

		[Fact]
		public void ADataReplyCarriesItsDocumentOrAnEmptyOne()
		{
			XReader reply = new XReader("<Reply Cmd=\"DATA\" What=\"Solution\"><solution id=\"s\" /></Reply>");
			Assert.Equal("s", reply.GetData().TopNode.NodeID);
			// A DATA reply with no content still yields a document, but one with no top node. A
			// NACK reply yields no document at all.
			Assert.Null(new XReader("<Reply Cmd=\"DATA\" What=\"Solution\" />").GetData().TopNode);
			Assert.Null(new XReader("<Reply Cmd=\"NACK\" What=\"File\" />").GetData());
		}

		[Fact]
		public void LoginNeedsATitleAnEmailAndAPassword()
		{
			LoginInfo info = new LoginInfo();
			Assert.True(info.Empty);
			Assert.False(info.Valid);
			Assert.False(info.CheckLoginInfo());
			// Each missing field adds its own line, joined by newlines in the order title, email,
			// password.
			Assert.Equal("Please enter the title\nPlease enter the email address\nPlease enter the password", info.errorString);

			info._title = "Home";
			info._pwd = "abc";
			// Title and password are set, so each of these addresses fails with only the email
			// line.
			foreach (string email in new[] { "me@ab.c", "me@host.comma", "@hostname.com", "me.x@hostname" })
			{
				info._email = email;
				Assert.False(info.CheckLoginInfo());
				Assert.Equal("Please enter the email address", info.errorString);
			}
			info._email = "me@host.org";
			Assert.True(info.CheckLoginInfo());
			Assert.Equal("", info.errorString);
			Assert.True(info.Valid);
			// A two-character password fails where the three-character one passed.
			info._pwd = "ab";
			Assert.False(info.CheckLoginInfo());
			Assert.Equal("Please enter the password", info.errorString);
		}
	}
}
