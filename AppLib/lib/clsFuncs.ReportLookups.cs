using System;
using System.Data;
using System.IO;
using System.Linq;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The modules that audit entries are written under (the ClientLog_TableName the screens write, then the client logs'
        /// kinds): ModuleID (also Module) is the module's position in the report pickers, after their blank "all" entry; ModuleName (also Menu_Code) is the name the entries store.
        /// </summary>
        public static DataTable GetAllModules()
        {
            DataTable dt = new DataTable("dtModule");
            foreach (string c in new[] { "ModuleID", "ModuleName", "Module", "Menu_Code" }) dt.Columns.Add(c);
            string[] names = Enum.GetNames(typeof(clsConst.ClientLog_TableName));
            names = names.Concat(new[] { "ClientAttendanceLog", "ClientUserLog", "ClientAccessLog", "ClientSystemLog", "ClientCardLog", "CardLog" }).ToArray();
            for (int i = 0; i < names.Length; i++) dt.Rows.Add((i + 1).ToString(), names[i], (i + 1).ToString(), names[i]);
            return dt;
        }

        /// <summary>The modules a system role can be given, with the module each belongs under (ModuleRelatedID).</summary>
        public static DataTable GetSystemUserRoleModuleDetails()
        {
            return clsCommon.SQLDataTable("SELECT ModuleID, ModuleName, ModuleRelatedID, IsVisibleStandardVersion FROM systemmodule ORDER BY ModuleRelatedID, ModuleID");
        }

        /// <summary>Whether differential overtime is worked out per fortnight: a bi-weekly pay period and a roster with differential overtime.</summary>
        public static bool IsRosterDiffOvertimeUsingBiweekly()
        {
            return IngressLib.SystemSettings.PayrollCycle == PayrollCycle.BiWeekly
                && clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM roster WHERE DiffOTOnlyAfter <> ''")) > 0;
        }

        /// <summary>Empties the system user's temporary records (kept while the account window is open).</summary>
        public static bool RemoveSystemUserTempData(string sSystemUserID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemusertemp WHERE SystemUserID = @id",
                new System.Collections.Generic.Dictionary<string, object> { { "@id", clsCommon.ToInt(sSystemUserID) } });
        }

        /// <summary>The entries of the error log files of the days from start to end (time, module, class, method, message).</summary>
        internal static DataTable ReadErrorLog(DateTime start, DateTime end)
        {
            DataTable dt = new DataTable("dtErrorLog");
            dt.Columns.Add("LogTime", typeof(DateTime));
            foreach (string c in new[] { "Module", "Class", "Method", "Message" }) dt.Columns.Add(c);
            for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                string file = Path.Combine(GetLogFolder(), "ErrorLog_" + day.ToString("yyyyMMdd") + ".txt");
                if (!File.Exists(file)) continue;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] f = line.Split('\t');
                    DateTime time;
                    if (f.Length < 5 || !DateTime.TryParse(f[0], out time) || time < start || time > end) continue;
                    dt.Rows.Add(time, f[1], f[2], f[3], string.Join("\t", f, 4, f.Length - 4));
                }
            }
            return dt;
        }

        /// <summary>Whether the scheduler service makes the scheduled reports (system setting "Report_Scheduler_Run", "True"/"False" as pnlReportScheduler reads it).</summary>
        public static bool UpdateReportSchedulerPerformJob(bool perform)
        {
            return UpdateSystemSettings("Report_Scheduler_Run", perform ? "True" : "False");
        }

        /// <summary>Asks the application server to make a scheduled report now; true when the request is sent.</summary>
        public static bool InsertReportSchedulerCommand(string reportSchedulerID)
        {
            return core.Client.SendCommandToServer(core.Client.Client_RunReportScheduler(reportSchedulerID));
        }

        /// <summary>The event types of the standalone terminals (EventID, Description, also as Name, and the alarm Priority the event has, empty for none), as wEventType lists them.</summary>
        public static DataTable GetAllEventTypeStandAlone_Multilangual()
        {
            return EventTypesWithPriority("stand", "Access");
        }

        /// <summary>The event types of the door controllers, as GetAllEventTypeStandAlone_Multilangual gives them.</summary>
        public static DataTable GetAllEventTypeIngressus_Multilangual()
        {
            return EventTypesWithPriority("controller", "Ingress");
        }

        private static DataTable EventTypesWithPriority(string sKind, string sPriorityType)
        {
            return clsCommon.SQLDataTable("SELECT e.EventID, e.Value AS Description, e.Value AS Name, p.Priority FROM eventtype e" +
                " LEFT JOIN systemeventpriorityevent p ON p.EventID = e.EventID AND p.EventType = @type WHERE e.Kind = @kind ORDER BY e.EventID",
                Params("@type", sPriorityType, "@kind", sKind));
        }

        /// <summary>The standalone terminals' event types of a stored selection ("...: id,id"), by ID.</summary>
        public static System.Collections.Generic.Dictionary<string, string> GerReportSchedulerDetail_StandAloneEvent(string sSelection)
        {
            return EventsOfSelection("stand", sSelection);
        }

        /// <summary>The door controllers' event types of a stored selection ("...: id,id"), by ID.</summary>
        public static System.Collections.Generic.Dictionary<string, string> GerReportSchedulerDetail_IngressusEvent(string sSelection)
        {
            return EventsOfSelection("controller", sSelection);
        }

        private static System.Collections.Generic.Dictionary<string, string> EventsOfSelection(string sKind, string sSelection)
        {
            System.Collections.Generic.Dictionary<string, string> events = new System.Collections.Generic.Dictionary<string, string>();
            string sList = sSelection ?? string.Empty;
            if (sList.IndexOf(':') >= 0) sList = sList.Substring(sList.IndexOf(':') + 1);
            foreach (string sID in sList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string id = sID.Trim().Trim('\'');
                string value = clsCommon.SQLGetSingleRecord("SELECT Value FROM eventtype WHERE Kind = @kind AND EventID = @id",
                    new System.Collections.Generic.Dictionary<string, object> { { "@kind", sKind }, { "@id", id } });
                events[id] = string.IsNullOrEmpty(value) ? id : value;
            }
            return events;
        }

        /// <summary>The column of the pickers' tables that holds the name as the user chose to show it.</summary>
        public static string GetMultiLanguageDataColumn()
        {
            return "NAMEORIENT";
        }
    }
}
