using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>The rows of the log, zone and roster reports.</summary>
    public static partial class Function
    {
        private static string OrderColumn(string[] columns, int order)
        {
            return columns[order >= 0 && order < columns.Length ? order : 0];
        }

        /// <summary>
        /// The audit trail between two times (table "dtResult", the DataMember pnlReport_Log_Client binds), of one module (its position
        /// in the module picker, clsFuncs.GetAllModules' ModuleID; "0" or empty: all) and one system user (empty: all), sorted by
        /// time, user or module (order 0, 1, 2).
        /// </summary>
        public static DataSet Report_GetAuditTrail(string startDate, string endDate, string module, string userName, int orderBy, string direction,
            string userRoleDepartment, string languageCode)
        {
            DateTime start = clsCommon.ToDateTime(startDate), end = clsCommon.ToDateTime(endDate);
            Dictionary<string, object> p = P("@start", start.Date, "@end", end.Date.AddDays(1).AddSeconds(-1), "@module", ModuleAt(module), "@user", userName ?? string.Empty);
            string sql = "SELECT a.logtime, a.tablename, a.action, a.userid, a.username, a.oldvalue, a.newvalue, a.remark, a.description FROM audittrail a" +
                " WHERE a.logtime BETWEEN @start AND @end" +
                (clsCommon.ToInt(module) <= 0 ? string.Empty : " AND a.tablename = @module") +
                (string.IsNullOrEmpty(userName) ? string.Empty : " AND a.username = @user") +
                " ORDER BY " + OrderColumn(new[] { "a.logtime", "a.username", "a.tablename" }, orderBy) + SortDirection(direction);
            DataTable dt = clsCommon.SQLDataTable(sql, p);
            dt.TableName = "dtResult";
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        private static string ModuleAt(string position)
        {
            using (DataTable modules = clsFuncs.GetAllModules())
            {
                int index = clsCommon.ToInt(position);
                return index > 0 && index <= modules.Rows.Count ? modules.Rows[index - 1]["ModuleName"].ToString() : string.Empty;
            }
        }

        /// <summary>
        /// The error log's entries between two times, of one module (its position in the module list;
        /// "0": all), sorted by time, module or method (order 0, 1, 2).
        /// </summary>
        public static DataTable Report_GetErrorLog(string startDate, string endDate, string moduleIndex, int orderBy, string direction, string languageCode)
        {
            DataTable dt = clsFuncs.ReadErrorLog(clsCommon.ToDateTime(startDate).Date, clsCommon.ToDateTime(endDate).Date.AddDays(1).AddSeconds(-1));
            if (clsCommon.ToInt(moduleIndex) > 0)
            {
                string name = ModuleAt(moduleIndex);
                foreach (DataRow row in dt.Select().Where(r => r["Module"].ToString() != name))
                    row.Delete();
                dt.AcceptChanges();
            }
            dt.DefaultView.Sort = OrderColumn(new[] { "LogTime", "Module", "Method" }, orderBy) + SortDirection(direction);
            return dt.DefaultView.ToTable("dtErrorLog");
        }

        /// <summary>The zones of the zone types (a list of IDs, as wZoneZoneType gives them; empty: all) with their type and their devices, a row per device.</summary>
        public static DataTable Report_GetZoneListing(string zoneIDs, string userRoleDepartment, string languageCode)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            DataTable dt = clsCommon.SQLDataTable("SELECT z.ZoneID, z.ZoneName, COALESCE(t.ZoneTypeName, '') AS ZoneTypeName, COALESCE(d.DeviceName, '') AS DeviceName," +
                " COALESCE(d.SerialNo, '') AS SerialNo, COALESCE(zd.ModeAntipassback, '') AS ModeAntipassback, COALESCE(zd.ModeInterlocking, '') AS ModeInterlocking" +
                " FROM zone z LEFT JOIN zonetype t ON t.ZoneTypeID = z.ZoneTypeID LEFT JOIN zonedevice zd ON zd.ZoneID = z.ZoneID LEFT JOIN device d ON d.DeviceID = zd.DeviceID" +
                " WHERE 1 = 1" + InList("z.ZoneTypeID", zoneIDs, p, "zone") + " ORDER BY z.ZoneName, d.DeviceName", p);
            dt.TableName = "dtZoneListing";
            return dt;
        }

        /// <summary>
        /// The calendar days of the rosters (a list of IDs; empty: all) between two dates (table
        /// "Work", the DataMember pnlReport_DutyCalendar binds); with showEmployee also the rosters' users (table "dtEmployee").
        /// </summary>
        public static DataSet Report_GetDutyCalendar(DateTime from, DateTime to, string rosterIDs, bool showEmployee, string userRoleDepartment)
        {
            DataSet ds = new DataSet();
            Dictionary<string, object> p = P("@from", from.Date, "@to", to.Date);
            DataTable days = clsCommon.SQLDataTable("SELECT c.RosterID, r.RosterName, c.WorkDate, c.Name, c.Value FROM rostercalendar c JOIN roster r ON r.RosterID = c.RosterID" +
                " WHERE c.WorkDate BETWEEN @from AND @to" + InList("c.RosterID", rosterIDs, p, "r") + " ORDER BY r.RosterName, c.WorkDate, c.Name", p);
            if (days.Rows.Count == 0) return ds;
            days.TableName = "Work";
            ds.Tables.Add(days);
            if (showEmployee)
            {
                Dictionary<string, object> pu = new Dictionary<string, object>();
                DataTable users = clsCommon.SQLDataTable("SELECT u.UserID, u.Name, u.DutyGroup AS RosterID FROM users u WHERE u.DutyGroup <> ''" +
                    InList("u.DutyGroup", rosterIDs, pu, "r") + RoleDepartments("u.DepartmentID", userRoleDepartment, pu) + " ORDER BY u.DutyGroup, u.UserID", pu);
                users.TableName = "dtEmployee";
                ds.Tables.Add(users);
            }
            return ds;
        }

        /// <summary>The users of the rosters (a list of IDs; empty: all) with their roster's calendar days between two dates. The roster's
        /// ID is read as the users' DutyGroup: read as r.RosterID, the key of the one roster picked, the table kept one row per roster.</summary>
        public static DataTable Report_GetWeeklyStaffRoster(DateTime from, DateTime to, string rosterIDs, string userRoleDepartment)
        {
            Dictionary<string, object> p = P("@from", from.Date, "@to", to.Date);
            DataTable dt = clsCommon.SQLDataTable("SELECT u.UserID, u.Name, u.DutyGroup AS RosterID, r.RosterName, c.WorkDate, c.Name AS Field, c.Value FROM users u" +
                " JOIN roster r ON r.RosterID = u.DutyGroup JOIN rostercalendar c ON c.RosterID = r.RosterID WHERE c.WorkDate BETWEEN @from AND @to" +
                InList("r.RosterID", rosterIDs, p, "r") + RoleDepartments("u.DepartmentID", userRoleDepartment, p) + " ORDER BY r.RosterName, u.UserID, c.WorkDate", p);
            dt.TableName = "dtWeeklyStaffRoster";
            return dt;
        }
    }
}
