using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The holidays that fall in a year of the system's calendar (every column of the holiday table).</summary>
        public static DataTable Attendance_GetHoliday(string sYear)
        {
            DateTime dtStart = DateTime.MinValue, dtEnd = DateTime.MinValue;
            bool isLeapYear = false;
            clsFuncs.Get_CurrentYearStartEnd(clsCommon.ToInt(sYear), ref dtStart, ref dtEnd, ref isLeapYear);
            return clsCommon.SQLDataTable("SELECT * FROM holiday WHERE StartDate <= @to AND EndDate >= @from ORDER BY StartDate",
                new Dictionary<string, object> { { "@from", dtStart }, { "@to", dtEnd } });
        }
    }
}
