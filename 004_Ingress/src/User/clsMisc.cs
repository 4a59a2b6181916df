using System;
using System.Net.Sockets;

namespace Ingress.User
{
    /// <summary>Small checks the user upload makes before it calls a terminal's web service.</summary>
    internal static class clsMisc
    {
        /// <summary>True when a TCP connection to the address and port opens within three seconds.</summary>
        public static bool IsWebAccessAvailable(string address, int port)
        {
            if (string.IsNullOrWhiteSpace(address)) return false;
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult result = client.BeginConnect(address.Trim(), port, null, null);
                    bool connected = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3)) && client.Connected;
                    if (connected) client.EndConnect(result);
                    return connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
