using System;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Windows.Media;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Helpers;
using Ingress.Utilities;

namespace Ingress
{
    /// <summary>
    /// The program-wide start-up steps that MainWindow's constructor runs before the login:
    /// the program's names and config settings, culture, the saved application server and the
    /// database configuration the server hands out.
    /// </summary>
    internal static class Globals
    {
        /// <summary>The program's name and version, and the settings read from Ingress.exe.config.</summary>
        public static void AppInitSettings()
        {
            AppHelper.InitializeApplicationInfo();
            DTCLIB.clsCommon.ConcurrentConnectSDK();
            DTCLIB.clsCommon.SystemExportFormat();
        }

        /// <summary>The folder the application server is installed in: this program's folder.</summary>
        public static string ServerPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
        }

        /// <summary>Threads started later take the culture that the main thread was given.</summary>
        public static void AppSetCulture()
        {
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(clsConst.CultureCode_USA);
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(clsConst.CultureCode_USA);
        }

        public static ImageSource AppCustomLogo()
        {
            return AppHelper.LoadBitmapApp();
        }

        /// <summary>Reads this PC's time zone afresh, so that local times follow its current setting.</summary>
        public static void SetCurrentTimeZone()
        {
            TimeZoneInfo.ClearCachedData();
        }

        /// <summary>
        /// Whether the server's address is pinged before the program connects to it
        /// (MainWindow.ConnectServer): only where this PC has a network to ping over.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>The time this run of the program started.</summary>
        public static void AppSetStartupTime()
        {
            SystemSettings.AppLastUpdatedTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The text encoding of the user's own culture (kept in CulturePC before the switch to en-US).</summary>
        public static Encoding GetEncoding()
        {
            return Encoding.GetEncoding(SystemSettings.CulturePC.TextInfo.ANSICodePage);
        }

        /// <summary>True when an application server's address and port are saved.</summary>
        public static bool ReadServerSettings()
        {
            string[] server = Helper.ReadServerConfig();
            return !string.IsNullOrEmpty(server[0]) && !string.IsNullOrEmpty(server[1]);
        }

        /// <summary>
        /// Asks the saved application server for the database configuration, which sets
        /// SystemSettings.ConnectionString (empty when the server gives none, "13" when it has no
        /// database). A server that does not answer throws.
        /// </summary>
        public static void TestServerConfig_v2()
        {
            string[] server = Helper.ReadServerConfig();
            if (!Helper.IsServerEstablished(server[0], clsCommon.ToInt(server[1])))
                throw new InvalidOperationException("The application server " + server[0] + ":" + server[1] + " does not answer.");
            SystemSettings.ConnectionString = "";
            Helper.RequestDatabaseConfig(server[0], server[1]);
        }

        /// <summary>[0] this PC's address, [1] the saved server port.</summary>
        public static string[] GetCurrentPCIPAddress_WithPort()
        {
            return new string[] { AppLib.lib.clsFuncs.GetCurrentPCIPAddress()[0], Helper.ReadServerConfig()[1] ?? "" };
        }

        public static bool ServerExternalAvailable(string serverAddress, int port)
        {
            return Helper.IsServerEstablished(serverAddress, port);
        }

        /// <summary>Saves the server and asks it for the database configuration (SystemSettings.ConnectionString).</summary>
        public static void SaveServerConfigFile(string serverAddress, string port)
        {
            Helper.SaveServerConfig(serverAddress, port);
            SystemSettings.ConnectionString = "";
            Helper.RequestDatabaseConfig(serverAddress, port);
        }

        /// <summary>The largest image (in KB) that may be stored: the setting FileSize, 1024 where it is not set.</summary>
        public static int ExternalAppFileSize()
        {
            int size = clsCommon.ToInt(ConfigurationManager.AppSettings["FileSize"]);
            return size > 0 ? size : 1024;
        }
    }
}
