using System;
using System.Data;
using AppLib.lib;
using AppLib.SetupData;

namespace AppLib.core
{
    /// <summary>Moves the hours worked on days that are not working days into overtime.</summary>
    public static class DistributeWorkingHour
    {
        /// <summary>
        /// For each sheet day of the table (UserID, WorkDate, ShiftNo and its fields) that is not a
        /// working day of the user (a holiday, or a day with no schedule), sets the day's
        /// NonWorkingDayOT to its worked time (WorkHour) and clears its WorkHour.
        /// </summary>
        public static void ProcessNonWorkingDayOT(DataTable rosterTotalShift, DataTable leaveTypes, DataTable leaves, DataTable days, DataTable holidays,
            string userID, bool isKeepModified, bool isDaily, PaysliparamSet payslip)
        {
            if (days == null || !days.Columns.Contains("WorkDate") || !days.Columns.Contains("WorkHour")) return;
            foreach (DataRow day in days.Rows)
            {
                if (isKeepModified && days.Columns.Contains("Modified") && day["Modified"].ToString() == "1") continue;
                DateTime workDate = clsCommon.ToDateTime(day["WorkDate"]).Date;
                bool isHoliday = false;
                if (holidays != null && holidays.Columns.Contains("StartDate") && holidays.Columns.Contains("EndDate"))
                    foreach (DataRow holiday in holidays.Rows)
                        if (clsCommon.ToDateTime(holiday["StartDate"]).Date <= workDate && clsCommon.ToDateTime(holiday["EndDate"]).Date >= workDate) isHoliday = true;
                bool hasSchedule = days.Columns.Contains("ScheduleID") && day["ScheduleID"].ToString() != string.Empty;
                string worked = day["WorkHour"].ToString();
                if ((isHoliday || !hasSchedule) && worked != string.Empty)
                    clsSQL.Attn_Sheet_UpdateMultiRecord(userID, workDate, days.Columns.Contains("ShiftNo") ? day["ShiftNo"].ToString() : "0",
                        new[] { "NonWorkingDayOT", "WorkHour" }, new[] { worked, string.Empty });
            }
        }
    }
}
