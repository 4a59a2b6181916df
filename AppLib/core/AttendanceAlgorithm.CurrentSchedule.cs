using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.lib;

namespace AppLib.core
{
    public static partial class AttendanceAlgorithm
    {
        /// <summary>
        /// The schedules of the user's shifts (up to three) on a date: the planner's day of the
        /// user (or the public day) first, its shifts' Sche1ID..Sche3ID (Planner_Get's sche_id..sche_id3: the roster import's "a|b|c" or the duty batch's Sche1..Sche3, "id"
        /// or "id-name", whichever wrote the day last) else its code, else the schedules that the user's roster (the DutyGroup of
        /// dtUserRoster, else users.DutyGroup) gives the date: its month's schedule of the day (Atnd_RosterCalendar's A&lt;day&gt;, as
        /// winHolidaySche sets it and a roster page's save of the day clears it), else its calendar's shifts of the day
        /// (SHIFT_&lt;day&gt;, "1|2|3", as the roster pages save them); a day that gives none keeps the previous
        /// day's. isRowExisted tells per shift whether the sheet (dtAttn: UserID, WorkDate,
        /// ShiftNo) already holds the day; isOpenSche whether the user's roster (of dtRosters)
        /// works on an open schedule (OpenSchedCode set).
        /// </summary>
        public static int[] GetCurrentSchedule(string userID, DateTime date, DataTable dtRosters, DataTable dtUserRoster, DataTable dtPlanner,
            DataTable dtAttn, int[] iPrevSche, ref bool[] isRowExisted, ref bool isOpenSche)
        {
            int[] iSche = iPrevSche == null ? new[] { -1, -1, -1 } : (int[])iPrevSche.Clone();
            List<int> found = new List<int>();

            if (dtPlanner != null && dtPlanner.Columns.Contains("UserID") && dtPlanner.Columns.Contains("WorkDate") && dtPlanner.Columns.Contains("Code"))
            {
                DataRow day = dtPlanner.Rows.Cast<DataRow>()
                    .Where(r => Convert.ToDateTime(r["WorkDate"]).Date == date.Date && (r["UserID"].ToString() == userID || r["UserID"].ToString() == string.Empty))
                    .OrderByDescending(r => r["UserID"].ToString() == userID).FirstOrDefault();
                foreach (string duty in new[] { "Sche1ID", "Sche2ID", "Sche3ID" })
                    if (day != null && dtPlanner.Columns.Contains(duty) && int.TryParse(day[duty].ToString().Split('-')[0], out int sche))
                        found.Add(sche);
                if (found.Count == 0 && day != null && int.TryParse(day["Code"].ToString(), out int code))
                    found.Add(code);
            }
            string dutyGroup = dtUserRoster != null && dtUserRoster.Columns.Contains("UserID") && dtUserRoster.Columns.Contains("DutyGroup")
                ? dtUserRoster.Rows.Cast<DataRow>().Where(r => r["UserID"].ToString() == userID).Select(r => r["DutyGroup"].ToString()).FirstOrDefault() : null;
            if (found.Count == 0)
            {
                string roster = "COALESCE(@group, (SELECT u.DutyGroup FROM users u WHERE u.UserID = @userid))";
                string shifts = clsCommon.SQLGetSingleRecord("SELECT COALESCE(NULLIF((SELECT a.A" + date.Day + " FROM Atnd_RosterCalendar a WHERE a.RosterCode = " + roster + " AND a.AYear = @year AND a.AMonth = @month), ''), " +
                    "(SELECT rc.Value FROM rostercalendar rc WHERE rc.RosterID = " + roster + " AND rc.WorkDate = @date AND rc.Name = @name))",
                    new Dictionary<string, object> { { "@group", (object)dutyGroup ?? DBNull.Value }, { "@userid", userID }, { "@date", date.Date }, { "@name", clsSQL.RosterCalendar_Shift + date.Day }, { "@year", date.Year }, { "@month", date.Month } });
                foreach (string shift in shifts.Split('|'))
                    if (int.TryParse(shift, out int sche))
                        found.Add(sche);
            }
            if (found.Count > 0)
                for (int i = 0; i < iSche.Length; i++)
                    iSche[i] = i < found.Count ? found[i] : -1;

            if (isRowExisted == null || isRowExisted.Length < iSche.Length)
                isRowExisted = new bool[iSche.Length];
            for (int i = 0; i < iSche.Length; i++)
                isRowExisted[i] = dtAttn != null && dtAttn.Columns.Contains("UserID") && dtAttn.Columns.Contains("WorkDate") && dtAttn.Columns.Contains("ShiftNo")
                    && dtAttn.Rows.Cast<DataRow>().Any(r => r["UserID"].ToString() == userID && Convert.ToDateTime(r["WorkDate"]).Date == date.Date && r["ShiftNo"].ToInt() == i);

            isOpenSche = dutyGroup != null && dtRosters != null && dtRosters.Columns.Contains("RosterID") && dtRosters.Columns.Contains("OpenSchedCode")
                && dtRosters.Rows.Cast<DataRow>().Any(r => r["RosterID"].ToString() == dutyGroup && r["OpenSchedCode"].ToString() != string.Empty);
            return iSche;
        }
    }
}
