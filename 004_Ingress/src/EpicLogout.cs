/*
 * Holds the logout reply: data text and the service's status message.
 */
using AppLib.core;
using Newtonsoft.Json;

namespace Ingress
{
    public class EpicLogout
    {
        public string data { get; set; }
        public string message { get; set; }
    }
}
