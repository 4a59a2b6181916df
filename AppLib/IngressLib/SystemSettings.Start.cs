using System.Net.Sockets;
using AppLib.lib;

namespace AppLib.IngressLib
{
    public static partial class SystemSettings
    {
        /// <summary>The main program's connection to the application server, once it is made (MainWindow.ConnectServer).</summary>
        public static TcpClient Client;
        public static NetworkStream ClientStream;

        /// <summary>Whether a device of the system is activated (set by the main window as it enables its modules).</summary>
        public static bool IsDeviceActivated = false;

        /// <summary>
        /// The application server as the database records it: [0] its address (system setting
        /// ServerIPAddress; empty when none is recorded), [1] its port (system setting ServerPort).
        /// </summary>
        public static string[] GetIPAddress_ServerPortFromDataBase()
        {
            return new[] { clsFuncs.GetSystemSettingsValue("ServerIPAddress").Trim(), clsFuncs.GetSystemSettingsValue("ServerPort").Trim() };
        }
    }
}
