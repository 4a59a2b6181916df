using System;
using System.IO;

namespace Ingress.Utilities
{
    partial class Helper
    {
        /// <summary>
        /// The file that holds the application server's address and port (SaveServerConfig,
        /// ReadServerConfig): ServerConfig.txt in the program's data folder under ProgramData.
        /// </summary>
        public static string GetConfigFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppLib.lib.clsConst.Application_Name, "ServerConfig.txt");
        }
    }
}
