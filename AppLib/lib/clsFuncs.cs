using System;
using System.IO;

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
        public static string GetLogFolder()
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
        public static void WriteErrorLog(string sModule, string sClass, string sMethod, string sMessage)
        {
            AppendLogFile("ErrorLog", sModule + "\t" + sClass + "\t" + sMethod + "\t" + sMessage);
        }

        /// <summary>Writes a message to the debug file, used where no database may be reached yet.</summary>
        public static void WriteErrorDebugFile(string sMessage)
        {
            AppendLogFile("Debug", sMessage);
        }
    }
}
