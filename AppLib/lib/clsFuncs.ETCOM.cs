using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Adds the attendance records cleared from the terminals to the text, one line each:
        /// terminal, serial number, checksum, user, date, time, in/out, work code, verify type,
        /// separated by commas.
        /// </summary>
        public static void Convert_ETCOM(StringBuilder sbText, List<ObjETCOM> lstRecords)
        {
            if (sbText == null || lstRecords == null)
                return;
            foreach (ObjETCOM obj in lstRecords)
            {
                sbText.AppendLine(string.Join(",", obj.TerminalID, obj.SerialNo, obj.CtrlSum, obj.UserID, obj.Date, obj.Time, obj.IO, obj.WorkCode, obj.VerifyType));
            }
        }

        /// <summary>
        /// Keeps the text of the records cleared from the terminals in a file of its own in the log
        /// folder (ETCOM_yyyyMMdd_HHmmss.txt), so they survive the clearing; false when it can't be written.
        /// </summary>
        public static bool WriteETCOM(StringBuilder sbText)
        {
            if (sbText == null || sbText.Length == 0)
                return false;
            try
            {
                File.WriteAllText(Path.Combine(GetLogFolder(), "ETCOM_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt"), sbText.ToString());
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorLog("AppLib", "clsFuncs", "WriteETCOM", ex.Message);
                return false;
            }
        }
    }
}
