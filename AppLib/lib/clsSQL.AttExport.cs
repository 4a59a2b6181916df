using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The listed users' (all when the list is empty) attendance of each day of the period,
        /// for the summary export: UserID, EmployeeID, Name, Date, In, Out, Hours.
        /// </summary>
        public static DataTable ExportAttn_Summary_v2(string users, DateTime start, DateTime end, bool bIsInvalid)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            foreach (string u in (users ?? string.Empty).Split(','))
                if (u.Trim().Trim('\'') != string.Empty) list.Add(u.Trim().Trim('\''));
            return Data.PayrollExport.DailyAttendance(list.Count == 0 ? null : list, start, end);
        }
    }
}
