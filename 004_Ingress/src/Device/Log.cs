using System;
using System.IO;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>
    /// A named log: each message goes on its own line in the day's file of that name in the log folder.
    /// </summary>
    public class Log
    {
        private static readonly object objLock = new object();
        private readonly string sName;

        public Log(string name)
        {
            sName = name;
        }

        public void WriteMessage(string sMessage)
        {
            try
            {
                lock (objLock)
                    File.AppendAllText(Path.Combine(clsFuncs.GetLogFolder(), sName + "_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"), sMessage + Environment.NewLine);
            }
            catch { }
        }
    }
}
