// Stand-in for VideoOS.Platform.SDK.Platform.InvalidCredentialsMIPException: the server refused the
// user name or password.
using System;

namespace VideoOS.Platform.SDK.Platform
{
    public class InvalidCredentialsMIPException : Exception
    {
        public InvalidCredentialsMIPException(string message) : base(message)
        {
        }
    }
}
