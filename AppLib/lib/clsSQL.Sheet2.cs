using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The schedules that keep job costing (ScheduleID).</summary>
        public static DataTable Schedule_GetJobCosting()
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID FROM schedulesetting WHERE Name = 'JobCosting' AND Value = '1' ORDER BY ScheduleID");
        }

        /// <summary>The rosters (RosterID) whose calendar uses one of the schedules of a comma list.</summary>
        public static DataTable Roster_GetScheduleExisted(string scheduleIDs)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            List<string> names = new List<string>();
            foreach (string part in (scheduleIDs ?? string.Empty).Split(','))
            {
                string id = part.Trim().Trim('\'', '"').Trim();
                if (id.Length == 0) continue;
                names.Add("@s" + names.Count);
                p[names[names.Count - 1]] = id;
            }
            if (names.Count == 0) return new DataTable();
            return clsCommon.SQLDataTable("SELECT DISTINCT RosterID FROM rostercalendar WHERE Value IN (" + string.Join(",", names) + ") ORDER BY RosterID", p);
        }

        /// <summary>
        /// One field of the attendance sheet buffer (a row of clsFuncs.TableBuffer_Init) as a
        /// record of the batch that AttnSheet_UpdateAttnTime_Set stores (fields tab-separated, one a line).
        /// </summary>
        public static string AttnSheet_UpdateAttnTime_Get(DataRow buffer)
        {
            return buffer["UserID"] + "\t" + ((System.DateTime)buffer["WorkDate"]).ToString("yyyy-MM-dd") + "\t" + buffer["ShiftNo"] + "\t" +
                buffer["Name"] + "\t" + buffer["Value"].ToString().Replace("\t", " ").Replace("\n", " ") + "\n";
        }

        /// <summary>Stores a batch of AttnSheet_UpdateAttnTime_Get's records on the attendance sheet (each field replaced).</summary>
        public static bool AttnSheet_UpdateAttnTime_Set(string records)
        {
            bool ok = true;
            foreach (string record in (records ?? string.Empty).Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = record.Split('\t');
                if (f.Length < 5) continue;
                Dictionary<string, object> p = P("@userid", f[0], "@workdate", clsCommon.ToDateTime(f[1]).Date, "@shiftno", clsCommon.ToInt(f[2]), "@name", f[3], "@value", f[4]);
                ok &= clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @userid AND WorkDate = @workdate AND ShiftNo = @shiftno AND Name = @name", p)
                    && clsCommon.SQLUpdateCommand("INSERT INTO attendancesheet (UserID, WorkDate, ShiftNo, Name, Value) VALUES (@userid, @workdate, @shiftno, @name, @value)", p);
            }
            return ok;
        }
    }
}
