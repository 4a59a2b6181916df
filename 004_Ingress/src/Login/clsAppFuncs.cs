using System;
using System.IO;
using System.Reflection;
using DevExpress.Xpf.Core;
using Ingress.Helpers;
using Ingress.Utilities;

namespace Ingress.Login
{
    /// <summary>
    /// What the login screen asks of the program: the saved server, whether it answers, the
    /// account's login state at the server and the database configuration it hands out.
    /// </summary>
    internal static class clsAppFuncs
    {
        /// <summary>The saved application server: [0] its address, [1] its port.</summary>
        public static string[] GetSystemSettings()
        {
            return Helper.ReadServerConfig();
        }

        /// <summary>True when the application server at this address and port answers.</summary>
        public static bool IsSocketConnect(string serverAddress, int port)
        {
            return Helper.IsServerEstablished(serverAddress, port);
        }

        /// <summary>
        /// The server's answer for this account: 1 it may log in, 2 it is logged in elsewhere,
        /// 0 no answer.
        /// </summary>
        public static int CheckLoginStatus(string userID)
        {
            return Helper.CheckLoginPolicy(userID);
        }

        /// <summary>Asks the saved server for the database's connection string and type again.</summary>
        public static void ConnectDatabase()
        {
            Helper.LoadDatabaseConfig();
        }

        public static void InitializeWindow(DXWindow window)
        {
            AppHelper.InitializeWindow(window);
        }

        /// <summary>The date the program was built: the time its file was written.</summary>
        public static string GetApplicationReleaseDate()
        {
            return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location).ToString("yyyy-MM-dd");
        }
    }
}
