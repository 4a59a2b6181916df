using System;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Writes an error with the user and the time it happened at to the error log file.</summary>
        public static void WriteErrorLog(string strFunction, string strUser, DateTime dtTime, string strMsg)
        {
            WriteErrorLog(strFunction, strUser, dtTime.ToString("yyyy-MM-dd HH:mm:ss"), strMsg);
        }
    }
}
