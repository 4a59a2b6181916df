/*
 * Turns rows of an import sheet into report and export schedules, and asks the application server
 * to run an export now. Each import method reads cells by column header through Cell, so a column
 * the sheet lacks reads as empty instead of throwing. A row with a blank name cell is skipped with
 * false. E-mail recipients are stored only after the schedule row has been inserted and its new id
 * has come back positive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        private static string Cell(DataRow row, string column)
        {
            // Example: a sheet without a "Description" column gives "" for @desc, and a cell "
            // Daily " becomes "Daily".
            return row.Table.Columns.Contains(column) ? row[column].ToString().Trim() : string.Empty;
        }

        /// <summary>Adds a report schedule from a row of the import sheet (its column headers); true when it was stored.</summary>
        public static bool ImportFileIntoReportScheduler(DataRow row)
        {
            string name = Cell(row, "Template Name");
            if (name == string.Empty) return false;
            Dictionary<string, object> p = P("@name", name, "@start", Cell(row, "Start Run"), "@desc", Cell(row, "Description"), "@every", Cell(row, "Every"),
                "@data", Cell(row, "Date"), "@format", Cell(row, "Report Format"), "@lang", Cell(row, "Report Language"), "@enabled", Cell(row, "Active"),
                "@useremail", Cell(row, "Email Selected User"), "@runtime", Cell(row, "Hour (24 hr format)"), "@user", SystemSettings.SystemUserID);
            // The insert, the update and the id query go in one batch, so LAST_INSERT_ID refers to
            // this insert. list_order takes the new row's own id. Desc is backquoted because DESC
            // is a MySQL keyword.
            string id = clsCommon.SQLGetSingleRecord("INSERT INTO reportscheduler (created_by, ReportName, StartRun, `Desc`, Every, `Data`, export_format, export_language, Enabled, Opt_user_email, Runtime)" +
                " VALUES (@user, @name, @start, @desc, @every, @data, @format, @lang, @enabled, @useremail, @runtime);" +
                " UPDATE reportscheduler SET list_order = LAST_INSERT_ID() WHERE id = LAST_INSERT_ID(); SELECT LAST_INSERT_ID()", p);
            // A non-numeric or empty result converts to 0 or less, which counts as not stored.
            if (clsCommon.ToInt(id) <= 0) return false;
            foreach (string email in Cell(row, "Email").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                clsCommon.SQLUpdateCommand("INSERT IGNORE INTO reportscheduleremail (SchedulerID, email_address, email_type) VALUES (@id, @email, 'To')",
                    P("@id", clsCommon.ToInt(id), "@email", email.Trim()));
            return true;
        }

        /// <summary>Adds an export schedule from a row of the import sheet (its column headers); true when it was stored.</summary>
        public static bool ImportFileIntoExportScheduler(DataRow row)
        {
            string type = Cell(row, "ExportName");
            if (type == string.Empty) return false;
            string id = clsCommon.SQLGetSingleRecord("INSERT INTO exportscheduler (ExportType, Every, Data, RunTime, Start_Run, Enabled, Description, userid)" +
                " VALUES (@type, @every, @data, @runtime, @start, @enabled, @desc, @user); SELECT LAST_INSERT_ID()",
                P("@type", type, "@every", Cell(row, "Every"), "@data", Cell(row, "Data"), "@runtime", Cell(row, "RunTime"), "@start", Cell(row, "StartRun"),
                  "@enabled", Cell(row, "Enable"), "@desc", Cell(row, "Description"), "@user", SystemSettings.SystemUserID));
            if (clsCommon.ToInt(id) <= 0) return false;
            foreach (string email in Cell(row, "Email").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                clsCommon.SQLUpdateCommand("INSERT IGNORE INTO exportscheduleremail (SchedulerID, Email, Type) VALUES (@id, @email, 0)",
                    P("@id", clsCommon.ToInt(id), "@email", email.Trim()));
            return true;
        }

        /// <summary>Asks the application server to run an export now (its command); true when the request is sent.</summary>
        public static bool InsertSchedulerExportCommand(string command)
        {
            return core.Client.SendCommandToServer(core.Client.Client_RunExportScheduler(command));
        }
    }
}
