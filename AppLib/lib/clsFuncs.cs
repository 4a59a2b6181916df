using System;
using System.IO;
using AppLib.IngressLib;

namespace AppLib.lib
{
    /// <summary>
    /// The shared functions of the programs: logging, the text of the chosen language, settings,
    /// conversions and the device checks. Its members stand in several files by subject.
    /// </summary>
    public static partial class clsFuncs
    {
        private static readonly object objLogLock = new object();

        /// <summary>The folder beside the program that holds the log files.</summary>
        private static string GetLogFolder()
        {
            string sFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            if (!Directory.Exists(sFolder))
                Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        /// <summary>Appends one entry to the day's file of the given name; a failure to write is ignored.</summary>
        private static void AppendLogFile(string sFilePrefix, string sText)
        {
            try
            {
                lock (objLogLock)
                {
                    string sFile = Path.Combine(GetLogFolder(), sFilePrefix + "_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
                    File.AppendAllText(sFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + sText + Environment.NewLine);
                }
            }
            catch { /*Logging must never break the caller*/ }
        }

        /// <summary>Writes an error with where it happened to the error log file.</summary>
        public static void WriteErrorLog(string strModule, string strClass, string strMethod, string strMsg)
        {
            AppendLogFile("ErrorLog", strModule + "\t" + strClass + "\t" + strMethod + "\t" + strMsg);
        }

        /// <summary>Writes an error with the class it happened in to the error log file.</summary>
        public static void WriteErrorLog(string strModule, string strClass, string strMsg)
        {
            WriteErrorLog(strModule, strClass, string.Empty, strMsg);
        }

        /// <summary>Writes an error of a module, sub-module and function to the error log file.</summary>
        public static void WriteErrorLog_(object objModule, object objSubModule, object objFunction, string strMsg)
        {
            WriteErrorLog(Convert.ToString(objModule), Convert.ToString(objSubModule), Convert.ToString(objFunction), strMsg);
        }

        /// <summary>Writes a message to the debug file when the setting "WriteDebugLog" is on.</summary>
        public static void WriteErrorDebugLog(string sMessage)
        {
            if (SystemSettings.IsWriteDebugLog)
                AppendLogFile("Debug", sMessage);
        }

        /// <summary>Writes what a download found wrong, or a licence limit that was reached (isLicense), to its log file.</summary>
        public static void WriteLogDownloadOrLicense(string sModule, object objType, string sMessage, bool isLicense)
        {
            AppendLogFile(isLicense ? "LicenseLog" : "DownloadLog", sModule + "\t" + Convert.ToString(objType) + "\t" + sMessage);
        }

        /// <summary>Records that data of the given kind changed and must go to the devices (or came from them).</summary>
        public static void WriteUpdateSyncLog(string sCommand, bool isDevice, bool isDone)
        {
            AppendLogFile("SyncLog", sCommand + "\t" + (isDevice ? "Device" : "Data") + "\t" + (isDone ? "Done" : "Pending"));
        }

        /// <summary>Writes a message to the debug file, used where no database may be reached yet.</summary>
        public static void WriteErrorDebugFile(string sMessage)
        {
            AppendLogFile("Debug", sMessage);
        }
    }
}
