using AppLib.IngressLib;
using Ingress.Utilities;

namespace Ingress.Login
{
    /// <summary>The server settings screen's test and save of an application server.</summary>
    internal static class ClsServerConnection
    {
        /// <summary>True when the application server at this address and port answers.</summary>
        public static bool ReLogin(string serverAddress, int port)
        {
            return Helper.IsServerEstablished(serverAddress, port);
        }

        /// <summary>Saves the new server to the server settings file and marks the change.</summary>
        public static bool ChangeServerSetting(string serverAddress, string port)
        {
            if (!Helper.SaveServerConfig(serverAddress, port))
                return false;
            SystemSettings.IsServerConfigChange = true;
            return true;
        }
    }
}
