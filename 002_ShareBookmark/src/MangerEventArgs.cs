/*
 * Carries a manager notification as an Act code plus one payload object, which callers read
 * through Node or Text; whichever type the payload is not, that getter returns null. BMException
 * is an exception that carries only a message.
 */
using System;

namespace ShareBookmark
{
	public class MangerEventArgs : EventArgs
	{
		public enum Act {
			None,
			ProjectCreated,
			ProjectOpened,
			ProjectDeleted,
			SolutionOpened,
			ProgressStatus,
			ErrorStatus,
			FtpLoginChanged,
			WorkOfflineChanged,
			AlwaysOnTopChanged,
			NodeSelected,
			SyncStarted,
			SyncDone
		};

		Act _act;
		object _node = null;

		public MangerEventArgs(Act e, object node) 
		{
			_act = e;
			_node = node;
		}

		public Act Event {
			get { return _act; }
		}

		public BiConnection.XXmlNode Node
		{
			get { return _node as BiConnection.XXmlNode; }
		}

		public	string Text
		{
			get { return _node as string; }
		}
	}

	public class BMException : Exception
	{
		public BMException(string message)
			: base(message)
		{
    
		}
	}
}
