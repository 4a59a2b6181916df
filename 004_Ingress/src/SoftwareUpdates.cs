using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using AppLib.lib;

namespace Ingress
{
    /// <summary>
    /// Whether a newer setup of the program has been downloaded (by Windows Update, into the
    /// WSUSContent folder beside the install folder, where wSoftwareUpdate starts it from).
    /// </summary>
    internal class SoftwareUpdates
    {
        public bool IsSoftwareUpToDate()
        {
            string setup = Path.GetDirectoryName(System.Windows.Forms.Application.StartupPath) + "\\" + clsConst.Application_Name + "/WSUSContent/" + clsConst.Application_Name + "Setup.exe";
            if (!File.Exists(setup))
                return true;
            Version setupVersion;
            if (!Version.TryParse(FileVersionInfo.GetVersionInfo(setup).FileVersion, out setupVersion))
                return true;
            return setupVersion <= Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
