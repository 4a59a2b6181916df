using System;
using System.Collections.Generic;
using System.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The exportscheduler columns that wExportOptions stores, and the parameters of an export schedule.
        private const string ExportSchedulerSet =
            "ExportType = @type, Every = @every, Data = @data, RunTime = @runtime, Start_Run = @start, Enabled = @enabled," +
            " Opt_user = @users, Opt_department = @depts, TemplateType = @template, CompanyName = @company, Batch = @batch," +
            " Description = @desc, Email_Subject = @subject, Email_Body = @body, ExportPath = @path, AuditListID = @audit," +
            " Append = @append, FileUsage = @usage, FalseLog = @falselog, DeviceId = @devices";

        private static Dictionary<string, object> ExportSchedulerParameters(objExportReport o)
        {
            return P("@type", o.ExportType ?? "", "@every", o.Every ?? "", "@data", o.Data ?? "", "@runtime", o.Runtime ?? "",
                     "@start", o.StartRun ?? "", "@enabled", o.Enabled ?? "", "@users", o.Opt_user ?? "", "@depts", o.Opt_department ?? "",
                     "@template", o.TemplateType ?? "", "@company", o.CompanyName ?? "", "@batch", o.Batch ?? "", "@desc", o.Description ?? "",
                     "@subject", o.Email_subject ?? "", "@body", o.Email_body ?? "", "@path", o.Export_Path ?? "", "@audit", o.AuditListID ?? "ALL",
                     "@append", o.Append ?? "0", "@usage", o.FileMode ?? "", "@falselog", o.FalseLog ?? "", "@devices", o.Opt_device ?? "");
        }

        /// <summary>Adds an export schedule made by the current system user (userid); its new ID, 0 when it could not be stored.</summary>
        public static long InsertSchedulerExport(objExportReport info)
        {
            Dictionary<string, object> parameters = ExportSchedulerParameters(info);
            parameters["@user"] = SystemSettings.SystemUserID;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord(
                "INSERT INTO exportscheduler SET " + ExportSchedulerSet + ", userid = @user; SELECT LAST_INSERT_ID()", parameters));
        }

        /// <summary>Stores the options of an existing export schedule.</summary>
        public static bool UpdateSchedulerExport(objExportReport info, string schedulerID)
        {
            Dictionary<string, object> parameters = ExportSchedulerParameters(info);
            parameters["@id"] = clsCommon.ToInt(schedulerID);
            return clsCommon.SQLUpdateCommand("UPDATE exportscheduler SET " + ExportSchedulerSet + " WHERE ID = @id", parameters);
        }

        /// <summary>One export schedule's stored options; no rows when it doesn't exist.</summary>
        public static DataTable GetExportScheduler(string schedulerID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM exportscheduler WHERE ID = @id", P("@id", clsCommon.ToInt(schedulerID)));
        }

        // The columns of pnlExportSchedular's list: the users and departments as ID lists (userID/UserName, deptID/DeptName)
        // and empty username/userCount that the list fills in; imgEnabled (the Enabled flag its column shows); status ("1" when enabled) and commandSchedule (its ID) for its run.
        private const string ExportSchedulerList =
            "SELECT e.ID AS reportID, ExportType AS name, ExportType, TemplateType AS ReportTemplateType, Every AS every, Data AS data," +
            " RunTime AS runtime, Start_Run AS startRun, Enabled AS enabled, Description AS description, '' AS language, LastRun, createdate," +
            " IFNULL(Opt_user, '') AS userID, IFNULL(Opt_user, '') AS UserName, IFNULL(Opt_department, '') AS deptID," +
            " IFNULL(Opt_department, '') AS DeptName, '' AS username, '' AS userCount," +
            " CASE WHEN Enabled = '" + clsConst.YesNo_Yes + "' THEN '1' ELSE '0' END AS status, CAST(e.ID AS CHAR) AS commandSchedule, Enabled AS imgEnabled FROM exportscheduler e";

        /// <summary>The current system user's export schedules.</summary>
        public static DataTable GetAllExportScheduler()
        {
            return clsCommon.SQLDataTable(ExportSchedulerList + " WHERE e.userid = @user ORDER BY e.ID", P("@user", SystemSettings.SystemUserID));
        }

        /// <summary>Every system user's export schedules.</summary>
        public static DataTable GetAllExportScheduler_All()
        {
            return clsCommon.SQLDataTable(ExportSchedulerList + " ORDER BY e.ID");
        }

        /// <summary>
        /// The export runs between two times, each with its schedule's list columns and the run's
        /// time as createdate; the caller's condition (" and ...") narrows them further.
        /// </summary>
        public static DataTable GetExportSchedulerHistory(DateTime start, DateTime end, string sLogin)
        {
            return clsCommon.SQLDataTable(ExportSchedulerList.Replace(" createdate,", " h.creationdate AS createdate,") +
                " JOIN exportschedulerhistory h ON h.exportscheduler_id = e.ID WHERE h.creationdate BETWEEN @start AND @end " + (sLogin ?? string.Empty) +
                " ORDER BY h.creationdate DESC", P("@start", start, "@end", end));
        }

        /// <summary>Deletes an export schedule.</summary>
        public static bool RemoveExportScheduler(string schedulerID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM exportscheduler WHERE ID = @id", P("@id", clsCommon.ToInt(schedulerID)));
        }

        /// <summary>The addresses an export schedule is mailed to (Type 0 To, 1 CC), with their names in the system address list.</summary>
        public static DataTable GetExportSchedulerDetail_Email(string schedulerID)
        {
            return clsCommon.SQLDataTable(
                "SELECT e.Type, e.Email, IFNULL(s.Name, e.Email) AS Display, IFNULL(s.Name, e.Email) AS User_Name" +
                " FROM exportscheduleremail e LEFT JOIN systememail s ON s.Email = e.Email WHERE e.SchedulerID = @id ORDER BY e.Type, e.Email",
                P("@id", clsCommon.ToInt(schedulerID)));
        }

        /// <summary>Adds an address an export schedule is mailed to: as a recipient (0) or a copy (1).</summary>
        public static bool InsertExportSchedulerEmail(string schedulerID, string email, int type)
        {
            return clsCommon.SQLUpdateCommand("INSERT IGNORE INTO exportscheduleremail (SchedulerID, Email, Type) VALUES (@id, @email, @type)",
                P("@id", clsCommon.ToInt(schedulerID), "@email", (email ?? string.Empty).Trim(), "@type", type));
        }

        /// <summary>Removes every address an export schedule is mailed to.</summary>
        public static bool RemoveEmailExportScheduler(string schedulerID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM exportscheduleremail WHERE SchedulerID = @id", P("@id", clsCommon.ToInt(schedulerID)));
        }
    }
}
