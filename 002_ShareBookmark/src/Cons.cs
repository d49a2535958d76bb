/*
 * Holds fixed settings shared across the program: a server host name and port, a reply wait limit
 * in milliseconds, and two icon image file names.
 */
using System;

using BiConnection;

namespace ShareBookmark
{
    static public class Cons
    {
        public const string _sServer = "sync-host.example";
        public const Int32 _port = 13001;
        public const int WAIT_REPLY_MSECONDS = 5000;// 5 seconds is the max waiting for server

        public const string sFolderIcon = "Folder-icon16.png";
        public const string sDocumentIcon = "Text-Document-icon16.png";
    }
}
