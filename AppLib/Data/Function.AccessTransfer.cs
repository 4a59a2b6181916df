using System;
using System.Collections.Generic;
using System.Data;
using AppLib.Data.api;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The holidays (rows as clsFuncs.Holiday_GetGlobalization gives them, a row a day) for the
        /// online service, a day each (start and end "yyyy-MM-dd"), leaving out the days that the
        /// service's list already holds.
        /// </summary>
        public static List<AdmsAccHoliday> ADMS_GetHolidayFromDataTable(DataTable dtHoliday, List<AdmsAccHoliday> lstExisting)
        {
            HashSet<string> setExisting = new HashSet<string>();
            foreach (AdmsAccHoliday holiday in lstExisting ?? new List<AdmsAccHoliday>())
                setExisting.Add(holiday.starttime ?? string.Empty);
            List<AdmsAccHoliday> lstHoliday = new List<AdmsAccHoliday>();
            foreach (DataRow dr in dtHoliday.Rows)
            {
                string sDate = new DateTime(clsCommon.ToInt(dr[clsConst.HolidayColumn_Year]), clsCommon.ToInt(dr[clsConst.HolidayColumn_Month]), clsCommon.ToInt(dr[clsConst.HolidayColumn_Day])).ToString("yyyy-MM-dd");
                if (setExisting.Add(sDate))
                    lstHoliday.Add(new AdmsAccHoliday { starttime = sDate, endtime = sDate });
            }
            return lstHoliday;
        }
    }
}
