// Stand-in for VideoOS.Platform.SDK.Environment: the SDK's connection to the video management
// servers. No server can be reached, so Login fails with ServerNotFoundMIPException.
using System;
using System.Collections.Generic;
using System.Net;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.Platform.SDK
{
    public static class Environment
    {
        private static readonly List<Uri> servers = new List<Uri>();

        public static void Initialize()
        {
        }

        public static void AddServer(Uri uri, NetworkCredential credential, bool masterOnly)
        {
            servers.Add(uri);
        }

        public static void Login(Uri uri, bool masterOnly)
        {
            throw new ServerNotFoundMIPException("The server " + uri + " cannot be reached");
        }

        public static void Logout()
        {
        }

        public static void RemoveAllServers()
        {
            servers.Clear();
        }
    }
}
