using System;
using System.Diagnostics;

namespace AppLib
{
    /// <summary>The program's trace log: one line a call, with its level, where it was written and what.</summary>
    public class clsLoger
    {
        public static readonly clsLoger LoggerInstance = new clsLoger();

        public void WriteLate(clsLogEnum level, string sWhere, string sMessage)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + sWhere + ": " + sMessage);
        }
    }
}
