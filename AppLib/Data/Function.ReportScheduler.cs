using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The options of wReportOptions that a schedule stores: one reportscheduler column each.
        private static readonly PropertyInfo[] ReportSchedulerOptions = typeof(objReportOptions).GetProperties();

        /// <summary>
        /// Stores the schedule of wReportOptions: updates the schedule of that ID when it exists,
        /// else adds a new one (made by the current system user). Returns the schedule's ID; 0 when
        /// it could not be stored.
        /// </summary>
        public static long AddUpdateReportScheduler(objReportOptions info, string schedulerID)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            foreach (PropertyInfo option in ReportSchedulerOptions)
                parameters["@" + option.Name] = option.GetValue(info) ?? string.Empty;

            long id;
            if (long.TryParse(schedulerID, out id) &&
                clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM reportscheduler WHERE id = @id", P("@id", id)).ToInt() > 0)
            {
                parameters["@id"] = id;
                string set = string.Join(", ", ReportSchedulerOptions.Select(o => "`" + o.Name + "` = @" + o.Name));
                return clsCommon.SQLUpdateCommand("UPDATE reportscheduler SET " + set + " WHERE id = @id", parameters) ? id : 0;
            }

            parameters["@created_by"] = SystemSettings.SystemUserID;
            string columns = string.Join(", ", ReportSchedulerOptions.Select(o => "`" + o.Name + "`"));
            string values = string.Join(", ", ReportSchedulerOptions.Select(o => "@" + o.Name));
            string newID = clsCommon.SQLGetSingleRecord("INSERT INTO reportscheduler (created_by, " + columns + ") VALUES (@created_by, " + values + ");" +
                                                        " UPDATE reportscheduler SET list_order = LAST_INSERT_ID() WHERE id = LAST_INSERT_ID();" +
                                                        " SELECT LAST_INSERT_ID()", parameters);
            return long.TryParse(newID, out id) ? id : 0;
        }

        /// <summary>The stored options of one schedule (its reportscheduler row); no rows when it doesn't exist.</summary>
        public static DataTable GetReportScheduler(string schedulerID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM reportscheduler WHERE id = @id", P("@id", clsCommon.ToInt(schedulerID)));
        }

        /// <summary>
        /// The schedules of the scheduler list, with the columns the list shows. The condition
        /// comes after a ":" (" : list_order >= 0 AND ri.created_by = 5"); removed schedules
        /// have list_order -1. Enabled is "True" for a schedule stored enabled ("1", as
        /// wReportOptions stores its box), the text the list's run checks, else "False".
        /// </summary>
        public static DataTable GetAllReportScheduler(string strWhere)
        {
            string condition = strWhere ?? string.Empty;
            int colon = condition.IndexOf(':');
            if (colon >= 0)
                condition = condition.Substring(colon + 1);
            DataTable dt = clsCommon.SQLDataTable(ReportSchedulerList + " FROM reportscheduler ri LEFT JOIN systemuser su ON su.SystemUserID = ri.created_by" +
                (condition.Trim() == string.Empty ? string.Empty : " WHERE " + condition) +
                " ORDER BY ri.list_order");
            foreach (DataRow row in dt.Rows)
                row["Enabled"] = (row["Enabled"].ToString() == "1").ToString();
            return dt;
        }

        /// <summary>The runs of every schedule (reportscheduler_id, creationdate), for the list's last run.</summary>
        public static DataTable GetReportSchedulerLastGenerate()
        {
            return clsCommon.SQLDataTable("SELECT reportscheduler_id, creationdate FROM reportschedulerhistory");
        }

        /// <summary>
        /// The runs between two times, each with its schedule's list columns and the run's time as
        /// createdate; the caller's condition (" WHERE ..." on ri) narrows them further.
        /// </summary>
        public static DataTable GetReportSchedulerHistory(DateTime start, DateTime end, string strWhere)
        {
            string condition = (strWhere ?? string.Empty).Trim();
            if (condition.StartsWith("WHERE", StringComparison.OrdinalIgnoreCase))
                condition = condition.Substring(5);
            return clsCommon.SQLDataTable(ReportSchedulerList + ", h.creationdate AS createdate FROM reportschedulerhistory h" +
                " JOIN reportscheduler ri ON ri.id = h.reportscheduler_id LEFT JOIN systemuser su ON su.SystemUserID = ri.created_by" +
                " WHERE h.creationdate BETWEEN @start AND @end" + (condition == string.Empty ? string.Empty : " AND " + condition) +
                " ORDER BY h.creationdate DESC", P("@start", start, "@end", end));
        }

        // The columns of pnlReportScheduler's lists (imgEnabled: the Enabled flag its column shows).
        private const string ReportSchedulerList =
                "SELECT ri.*, ri.ReportName AS reportid, ri.ReportName AS name, ri.`Desc` AS description, ri.export_language AS language," +
                " IF(ri.Opt_user = 'A_L_L', 'ALL', ri.Opt_user) AS userbyip, IF(ri.Opt_department = 'A_L_L', 'ALL', ri.Opt_department) AS departmentids, ri.email_body AS email_content," +
                " CASE WHEN ri.Opt_user = 'A_L_L' THEN 'All' WHEN IFNULL(ri.Opt_department, '') <> '' THEN 'Department' ELSE '' END AS userselection," +
                " su.Username AS username, ri.Enabled AS imgEnabled";

        /// <summary>Takes a schedule off the list (list_order -1); its row stays for its history.</summary>
        public static bool UpdateReportScheduler(string schedulerID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE reportscheduler SET list_order = -1 WHERE id = @id", P("@id", clsCommon.ToInt(schedulerID)));
        }
    }
}
