using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.Data.model;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The rows of the attendance, wages, movement, device, fire roll call and health screening
    /// reports: the attendance sheet's values (one row per user, day, shift and value), the
    /// clockings and the logs, for the users listed (empty: all) within the system user's
    /// departments ("0": all).
    /// </summary>
    public static partial class Function
    {
        /// <summary>A date given as a date, as text, or as a list of dates (the first, or the last for an end).</summary>
        private static DateTime ReportDate(object value, bool end)
        {
            if (value is IEnumerable<string> list && !(value is string))
            {
                List<DateTime> dates = list.Select(d => clsCommon.ToDateTime(d)).ToList();
                return dates.Count == 0 ? DateTime.Today : (end ? dates.Max() : dates.Min());
            }
            return clsCommon.ToDateTime(value);
        }

        private static DataSet InDataSet(DataTable dt, string name)
        {
            DataSet ds = new DataSet();
            if (dt.Rows.Count == 0) return ds;
            dt.TableName = name;
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>The attendance sheet's values of the users between two days (one of its value names only, when given).</summary>
        private static DataTable AttendanceRows(object start, object end, string userIDs, string userRoleDepartment, string valueName = "")
        {
            Dictionary<string, object> p = P("@from", ReportDate(start, false).Date, "@to", ReportDate(end, true).Date, "@name", valueName);
            return clsCommon.SQLDataTable("SELECT a.UserID, u.Name AS UserName, u.EmployeeID, COALESCE(d.DepartmentName, '') AS DepartmentName, u.DutyGroup," +
                " a.WorkDate, a.ShiftNo, a.Name, a.Value FROM attendancesheet a JOIN users u ON u.UserID = a.UserID LEFT JOIN department d ON d.DepartmentID = u.DepartmentID" +
                " WHERE a.WorkDate BETWEEN @from AND @to" + (valueName == string.Empty ? string.Empty : " AND a.Name = @name") +
                InList("a.UserID", userIDs, p, "u") + RoleDepartments("u.DepartmentID", userRoleDepartment, p) +
                " ORDER BY DepartmentName, a.UserID, a.WorkDate, a.ShiftNo, a.Name", p);
        }

        /// <summary>Whether users are given rosters, leave types are set up and holidays are set up.</summary>
        public static void Roster_CheckOptions(ref bool hasRoster, ref bool hasLeave, ref bool hasHoliday)
        {
            hasRoster = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE DutyGroup <> ''")) > 0;
            hasLeave = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM leavetype")) > 0;
            hasHoliday = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM holiday")) > 0;
        }

        public static DataSet Report_GetAttendanceSummary(object start, object end, string userIDs, bool workOTTotal, bool workDoneInDays, string userRoleDepartment, bool activeOnly)
        {
            return InDataSet(AttendanceRows(start, end, userIDs, userRoleDepartment), "dtAttendanceSummary");
        }

        public static DataSet Report_GetAttendanceAnalysis(object start, object end, string userIDs, string userRoleDepartment, bool activeOnly)
        {
            return InDataSet(AttendanceRows(start, end, userIDs, userRoleDepartment), "dtAttendanceAnalysis");
        }

        public static DataSet Report_GetDayByDayAnalysis(object start, object end, string userIDs, bool workOTTotal, string userRoleDepartment, string languageCode, bool activeOnly)
        {
            return InDataSet(AttendanceRows(start, end, userIDs, userRoleDepartment), "dtDayByDayAnalysis");
        }

        public static DataSet Report_GetMonthByMonthAnalysis(object start, object end, string userIDs, bool groupBy, bool workOTTotal, string userRoleDepartment, bool activeOnly)
        {
            return InDataSet(AttendanceRows(start, end, userIDs, userRoleDepartment), "dtMonthByMonthAnalysis");
        }

        public static DataSet Report_GetOvertimeApproval(object start, object end, string userIDs, bool workOTTotal, string userRoleDepartment, string languageCode, bool activeOnly)
        {
            return InDataSet(AttendanceRows(start, end, userIDs, userRoleDepartment), "dtOvertimeApproval");
        }

        public static DataSet Report_GetCorrection(object start, object end, string userIDs, bool workOTTotal, int notValidOnly, string userRoleDepartment, string languageCode, bool activeOnly)
        {
            return InDataSet(AttendanceRows(start, end, userIDs, userRoleDepartment), "dtCorrection");
        }

        public static DataSet Report_GetDetailedETC(object start, object end, string userIDs, bool workOTTotal, int originalClocking, bool showZeroHour, bool ratePerHour, bool shortOnly, string userRoleDepartment, string languageCode, bool activeOnly)
        {
            return InDataSet(AttendanceRows(start, end, userIDs, userRoleDepartment), "ReportResult");
        }

        /// <summary>
        /// The users' leave days between two days as Generate leaves them (the sheet's LeaveType: a leave
        /// type's ID, or its code, which is its name; none is empty or -1), with the leave type's name
        /// (table "dtOnLeaveListing", the DataMember pnlReport_OnLeaveListing binds).
        /// </summary>
        public static DataSet Report_GetOnLeaveListing(DateTime from, DateTime to, string userIDs, string userRoleDepartment)
        {
            Dictionary<string, object> p = P("@from", from.Date, "@to", to.Date);
            return InDataSet(clsCommon.SQLDataTable("SELECT a.UserID, u.Name AS UserName, u.EmployeeID, COALESCE(d.DepartmentName, '') AS DepartmentName, a.WorkDate, a.Value AS LeaveType," +
                " COALESCE(l.Name, a.Value) AS LeaveTypeName FROM attendancesheet a JOIN users u ON u.UserID = a.UserID LEFT JOIN department d ON d.DepartmentID = u.DepartmentID" +
                " LEFT JOIN leavetype l ON CAST(l.LeaveTypeID AS CHAR) = a.Value WHERE a.Name = 'LeaveType' AND a.Value NOT IN ('', '-1') AND a.WorkDate BETWEEN @from AND @to" +
                InList("a.UserID", userIDs, p, "u") + RoleDepartments("u.DepartmentID", userRoleDepartment, p) + " ORDER BY DepartmentName, a.UserID, a.WorkDate", p), "dtOnLeaveListing");
        }

        // The sheet values (as Generate writes them) of the tardiness panel's kinds, in its flags' order: Absent;EarlyOut;ExtendedBreak;LateIn;MissPunch;OnLeave;OT.
        private static readonly string[] TardinessNames = { "Absent", "EarlyOut", "ExtendedBreak", "LateIn", "MissPunch", "LeaveType", "OT" };

        /// <summary>
        /// The tardiness values of the users: those of the kinds whose flag is 1 (the panel's
        /// "1;0;0;1;0;0;0;..." in the order of TardinessNames, ';' or ','; none: all), of the days that have them (not empty, 0, 0:00 or the user roster's empty cell -1).
        /// </summary>
        public static DataSet Report_GetTardiness(object start, object end, string userIDs, string kinds, bool departmentTotal, int groupTotalType, string userRoleDepartment, string languageCode, bool activeOnly)
        {
            DataTable dt = AttendanceRows(start, end, userIDs, userRoleDepartment);
            string[] flags = (kinds ?? string.Empty).Split(';', ',');
            HashSet<string> wanted = new HashSet<string>(TardinessNames.Where((name, i) => i < flags.Length && flags[i].Trim() == "1"));
            if (wanted.Count > 0)
            {
                foreach (DataRow row in dt.Select().Where(r => !wanted.Contains(r["Name"].ToString()) || new[] { "", "0", "0:00", "-1" }.Contains(r["Value"].ToString())))
                    row.Delete();
                dt.AcceptChanges();
            }
            return InDataSet(dt, "dtTardiness");
        }

        public static DataTable Report_GetJobCostAnalysis(object start, object end, string userIDs, int originalClocking, bool showRateHour, string userRoleDepartment, string languageCode, bool activeOnly)
        {
            DataTable dt = AttendanceRows(start, end, userIDs, userRoleDepartment);
            dt.TableName = "dtJobCostAnalysis";
            return dt;
        }

        /// <summary>The worked values of the users with their pay rate, for the wages reports.</summary>
        private static DataTable WagesRows(object start, object end, string userIDs, string userRoleDepartment)
        {
            DataTable dt = AttendanceRows(start, end, userIDs, userRoleDepartment);
            dt.Columns.Add("PayRate");
            foreach (DataRow row in dt.Rows)
                row["PayRate"] = clsCommon.SQLGetSingleRecord("SELECT PayRate FROM users WHERE UserID = @id", P("@id", row["UserID"].ToString()));
            return dt;
        }

        public static DataSet Report_GetGrossWages(object start, object end, string userIDs, string userRoleDepartment, bool showZeroHour, bool showRateHour, bool showJobCost, object wages, bool activeOnly)
        {
            return InDataSet(WagesRows(start, end, userIDs, userRoleDepartment), "Gross_Wages");
        }

        public static DataSet Report_GetWeeklyWages(object start, object end, string userIDs, string userRoleDepartment, bool activeOnly)
        {
            return InDataSet(WagesRows(start, end, userIDs, userRoleDepartment), "Weekly_Wages");
        }

        /// <summary>The users of the pay classes (a list of IDs; empty: all) with their values between two days.</summary>
        public static DataTable Report_GetMonthlyPayClass(object start, object end, string payClassIDs, string userRoleDepartment)
        {
            Dictionary<string, object> p = P("@from", ReportDate(start, false).Date, "@to", ReportDate(end, true).Date);
            DataTable dt = clsCommon.SQLDataTable("SELECT i.PayClassID, COALESCE(c.ScheduleName, i.PayClass) AS PayClass, a.UserID, u.Name AS UserName, a.WorkDate, a.Name, a.Value" +
                " FROM userinfo i JOIN users u ON u.UserID = i.UserID LEFT JOIN schedule c ON c.ScheduleType = 3 AND c.ScheduleID = i.PayClassID" +
                " JOIN attendancesheet a ON a.UserID = i.UserID WHERE a.WorkDate BETWEEN @from AND @to" + InList("i.PayClassID", payClassIDs, p, "pc") +
                RoleDepartments("u.DepartmentID", userRoleDepartment, p) + " ORDER BY PayClass, a.UserID, a.WorkDate", p);
            dt.TableName = "dtMonthlyPayClass";
            return dt;
        }

        /// <summary>The users of the rosters (a list of IDs; empty: all), of the designations picked (the designation box's "(A,B)"; empty: all), with their roster's days.</summary>
        public static DataTable Report_GetMonthlyStaffRoster(DateTime from, DateTime to, string rosterIDs, string designation, bool showScheduleCount, string userRoleDepartment)
        {
            DataTable dt = Report_GetWeeklyStaffRoster(from, to, rosterIDs, userRoleDepartment);
            if (!string.IsNullOrWhiteSpace(designation))
            {
                Dictionary<string, object> p = new Dictionary<string, object>();
                HashSet<string> users = new HashSet<string>(clsCommon.SQLDataTable("SELECT UserID FROM users WHERE 1 = 1" + InList("Designation", designation, p, "d"), p).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                foreach (DataRow row in dt.Select().Where(r => !users.Contains(r["UserID"].ToString())))
                    row.Delete();
                dt.AcceptChanges();
            }
            dt.TableName = "dtMonthlyStaffRoster";
            return dt;
        }

        /// <summary>The schedules (a list of IDs; empty: all) with their weekday settings.</summary>
        public static DataSet Report_GetClockingSchedule(string scheduleIDs)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            DataTable dt = clsCommon.SQLDataTable("SELECT s.ScheduleID, s.ScheduleName, s.Long_Description, w.Weekday, w.Name, w.Value FROM schedule s" +
                " LEFT JOIN scheduleweekday w ON w.ScheduleID = s.ScheduleID WHERE 1 = 1" + InList("s.ScheduleID", scheduleIDs, p, "s") + " ORDER BY s.ScheduleName, w.Weekday, w.Name", p);
            return InDataSet(dt, "dtClockingSchedule");
        }

        /// <summary>The users' clockings between two times (with the device they were made on).</summary>
        public static DataTable Report_GetUserMovement(string userIDs, string userRoleDepartment, string languageCode, DateTime from, DateTime to, bool bBadgeNumber, bool bFingerDetails)
        {
            Dictionary<string, object> p = P("@from", from, "@to", to);
            DataTable dt = clsCommon.SQLDataTable("SELECT a.userid AS UserID, u.Name AS UserName, u.CardNo, a.checktime, a.checktype, a.verifytype, a.serialno, COALESCE(d.DeviceName, a.serialno) AS DeviceName" +
                " FROM auditdata a JOIN users u ON u.UserID = a.userid LEFT JOIN device d ON d.SerialNo = a.serialno WHERE a.checktime BETWEEN @from AND @to" +
                InList("a.userid", userIDs, p, "u") + RoleDepartments("u.DepartmentID", userRoleDepartment, p) + " ORDER BY a.userid, a.checktime", p);
            dt.TableName = "dtUserMovement";
            return dt;
        }

        /// <summary>The clockings made on the devices (serial numbers; empty: all) between two times.</summary>
        public static DataTable Report_GetDeviceMovement(string serialNos, string languageCode, DateTime from, DateTime to, bool activeOnly)
        {
            Dictionary<string, object> p = P("@from", from, "@to", to);
            DataTable dt = clsCommon.SQLDataTable("SELECT COALESCE(d.DeviceName, a.serialno) AS DeviceName, a.serialno, a.userid AS UserID, COALESCE(u.Name, a.username) AS UserName, a.checktime, a.checktype, a.verifytype" +
                " FROM auditdata a LEFT JOIN device d ON d.SerialNo = a.serialno LEFT JOIN users u ON u.UserID = a.userid WHERE a.checktime BETWEEN @from AND @to" +
                InList("a.serialno", serialNos, p, "sn") + " ORDER BY DeviceName, a.checktime", p);
            dt.TableName = "dtDeviceMovement";
            return dt;
        }

        /// <summary>The devices' operation log (connections and the rest) between two times.</summary>
        public static DataTable Report_GetDeviceConnectivity(DateTime from, DateTime to, string serialNos)
        {
            Dictionary<string, object> p = P("@from", from, "@to", to);
            DataTable dt = clsCommon.SQLDataTable("SELECT COALESCE(d.DeviceName, o.SerialNo) AS DeviceName, o.SerialNo, o.OpTime, o.Operation, o.Admin, o.Param1, o.Param2" +
                " FROM deviceoplog o LEFT JOIN device d ON d.SerialNo = o.SerialNo WHERE o.OpTime BETWEEN @from AND @to" +
                InList("o.SerialNo", serialNos, p, "sn") + " ORDER BY DeviceName, o.OpTime", p);
            dt.TableName = "dtDeviceConnectivity";
            return dt;
        }

        /// <summary>
        /// The door controllers' events between two times (an end given as a date only, as pnlReport_AccessControl_Event passes
        /// clsCommon.ToDate's, counts to the end of that day), of the doors' devices, the event types
        /// (controller and terminal lists) and the users chosen, sorted by time, user or event (0, 1, 2).
        /// Each list narrows its own kind ("": all of that kind, "-1": none): the controllers' events
        /// (source 'controller') and the standalone terminals' (the other sources). Limited, as the
        /// user listing, to the system user's departments (the events' users) and door groups (the
        /// events' doors); "0" or none: all.
        /// </summary>
        public static DataTable Report_GetEventLog(string startDate, string endDate, string doorIDs, string controllerEvents, string standEvents, string userIDs,
            string userRoleDepartment, string userRoleDoorGroup, string languageCode, int sortBy, string direction, bool activeOnly)
        {
            Dictionary<string, object> p = P("@from", clsCommon.ToDateTime(startDate), "@to", DayEnd(endDate));
            string events = " AND ((e.source = 'controller'" + InList("e.eventtype", controllerEvents, p, "ce") + ") OR (e.source <> 'controller'" + InList("e.eventtype", standEvents, p, "se") + "))";
            string doors = string.IsNullOrWhiteSpace(doorIDs) ? string.Empty : " AND e.deviceid IN (SELECT DeviceID FROM door WHERE 1 = 1" + InList("DoorID", doorIDs, p, "door") + ")";
            if (!string.IsNullOrWhiteSpace(userRoleDoorGroup) && userRoleDoorGroup.Trim() != "0")
                doors += " AND e.deviceid IN (SELECT DeviceID FROM door WHERE 1 = 1" + InList("DoorGroupID", userRoleDoorGroup, p, "grp") + ")";
            DataTable dt = clsCommon.SQLDataTable("SELECT e.eventtime, e.source, COALESCE(d.DeviceName, '') AS DeviceName, e.eventtype, COALESCE(t.Value, e.description) AS EventName," +
                " e.userid AS UserID, COALESCE(u.Name, '') AS UserName, e.cardno, e.inoutstate FROM eventlog e LEFT JOIN device d ON d.DeviceID = e.deviceid" +
                " LEFT JOIN eventtype t ON t.EventID = e.eventtype AND t.Kind = CASE WHEN e.source = 'controller' THEN 'controller' ELSE 'stand' END LEFT JOIN users u ON u.UserID = e.userid" +
                " WHERE e.eventtime BETWEEN @from AND @to" + events + doors + InList("e.userid", userIDs, p, "u") + RoleDepartments("u.DepartmentID", userRoleDepartment, p) +
                " ORDER BY " + OrderColumn(new[] { "e.eventtime", "e.userid", "e.eventtype" }, sortBy) + SortDirection(direction), p);
            dt.TableName = "tblEventLog";
            return dt;
        }

        /// <summary>Who is in now: each user's last clocking today, when it was an entry (check type 0).</summary>
        public static DataTable Report_GetFireRoll()
        {
            return FireRoll(DateTime.Today, DateTime.Now, string.Empty, string.Empty);
        }

        /// <summary>As the fire roll call, between two times (an end given as a date only, as pnlReport_FireRollCall passes clsCommon.ToDate's,
        /// counts to the end of that day), of the departments and emergency doors chosen (lists; empty: all).</summary>
        public static DataTable Report_GetFireRollAdvance(string startDate, string endDate, string departmentIDs, string doorIDs)
        {
            return FireRoll(clsCommon.ToDateTime(startDate), DayEnd(endDate), departmentIDs, doorIDs);
        }

        /// <summary>A report's end time; a date only (clsCommon.ToDate's yyyy-MM-dd) is the end of that day.</summary>
        private static DateTime DayEnd(string endDate)
        {
            return clsCommon.ToDateTime(endDate).AddSeconds((endDate ?? string.Empty).Trim().Length <= 10 ? 86399 : 0);
        }

        private static DataTable FireRoll(DateTime from, DateTime to, string departmentIDs, string doorIDs)
        {
            Dictionary<string, object> p = P("@from", from, "@to", to);
            string devices = string.IsNullOrWhiteSpace(doorIDs) ? string.Empty
                : " AND a.serialno IN (SELECT d.SerialNo FROM door r JOIN device d ON d.DeviceID = r.DeviceID WHERE 1 = 1" + InList("r.DoorID", doorIDs, p, "door") + ")";
            DataTable dt = clsCommon.SQLDataTable("SELECT u.UserID, u.Name AS UserName, COALESCE(dp.DepartmentName, '') AS DepartmentName, a.checktime, a.serialno FROM auditdata a" +
                " JOIN (SELECT userid, MAX(checktime) AS last FROM auditdata WHERE checktime BETWEEN @from AND @to GROUP BY userid) l ON l.userid = a.userid AND l.last = a.checktime" +
                " JOIN users u ON u.UserID = a.userid LEFT JOIN department dp ON dp.DepartmentID = u.DepartmentID WHERE a.checktype = '0'" +
                InList("u.DepartmentID", departmentIDs, p, "dept") + devices + " ORDER BY DepartmentName, u.Name", p);
            dt.TableName = "dtFireRoll";
            return dt;
        }

        /// <summary>The health screenings of the users between two times (withOther: also those of no user).</summary>
        public static List<RptHealthScreenSummary_obj> Report_GetHealthScreenSummary(DateTime from, DateTime to, string userIDs, string userRoleDepartment, string languageCode, int withOther, bool activeOnly)
        {
            Dictionary<string, object> p = P("@from", from.Date, "@to", to.Date);
            string users = InList("h.UserId", userIDs, p, "u");
            DataTable dt = clsCommon.SQLDataTable("SELECT h.UserId, COALESCE(u.Name, '') AS Name, h.LogDate, h.Time, h.Temperature, h.Mask, h.Door, h.Remark FROM healthscreening h" +
                " LEFT JOIN users u ON u.UserID = h.UserId WHERE h.Visitor = 'No' AND h.LogDate BETWEEN @from AND @to" +
                (users == string.Empty ? string.Empty : (withOther == 1 ? " AND (u.UserID IS NULL OR" + users.Substring(4) + ")" : users)) + " ORDER BY h.LogDate, h.Time", p);
            return dt.Rows.Cast<DataRow>().Select(r => new RptHealthScreenSummary_obj
            {
                UserID = r["UserId"].ToString(), Name = r["Name"].ToString(), LogDate = clsCommon.ToDateTime(r["LogDate"]), Time = r["Time"].ToString(),
                Temperature = r["Temperature"].ToString(), Mask = r["Mask"].ToString(), Door = r["Door"].ToString(), Remark = r["Remark"].ToString()
            }).ToList();
        }

        /// <summary>
        /// The visitors' health screenings between two times at the doors (names; empty: all): all,
        /// or only those above the temperature threshold (temperature) or without a mask (mask).
        /// </summary>
        public static List<RptHealthScreenVisitor_obj> Report_GetHealthScreenVisitor(DateTime from, DateTime to, string doors, bool all, bool temperature, bool mask, object threshold)
        {
            Dictionary<string, object> p = P("@from", from.Date, "@to", to.Date);
            DataTable dt = clsCommon.SQLDataTable("SELECT h.UserId, h.LogDate, h.Time, h.Temperature, h.Mask, h.Door, h.Remark FROM healthscreening h WHERE h.Visitor = 'Yes'" +
                " AND h.LogDate BETWEEN @from AND @to" + InList("h.Door", doors, p, "door") + " ORDER BY h.LogDate, h.Time", p);
            double limit = clsCommon.ToDouble(threshold);
            return dt.Rows.Cast<DataRow>()
                .Where(r => all || (temperature && clsCommon.ToDouble(r["Temperature"]) > limit) || (mask && !string.Equals(r["Mask"].ToString(), "Yes", StringComparison.OrdinalIgnoreCase)))
                .Select(r => new RptHealthScreenVisitor_obj
                {
                    VisitorID = r["UserId"].ToString(), LogDate = clsCommon.ToDateTime(r["LogDate"]), Time = r["Time"].ToString(),
                    Temperature = r["Temperature"].ToString(), Mask = r["Mask"].ToString(), Door = r["Door"].ToString(), Remark = r["Remark"].ToString()
                }).ToList();
        }
    }
}
