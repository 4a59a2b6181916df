/*
 * Plain container with two settable string properties, data and message.
 */
using System.Net.Sockets;

namespace Ingress
{
    public class WelberixLogout
    {
        public string data { get; set; }
        public string message { get; set; }
    }
}
