// Stand-in for VideoOS.Platform.SDK.Platform.ServerNotFoundMIPException: the server cannot be reached.
using System;

namespace VideoOS.Platform.SDK.Platform
{
    public class ServerNotFoundMIPException : Exception
    {
        public ServerNotFoundMIPException(string message) : base(message)
        {
        }
    }
}
