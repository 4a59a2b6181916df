using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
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

        /// <summary>
        /// Stores a punch that a mobile terminal left as a photo file (c_/t_/f_... .jpg) as an
        /// attendance record of the device under the given log ID, with the photo beside it.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> Device_SaveEventLog(string fileName, int deviceID, int classNum, string employeeID, string location,
            long logID, int verifyMode, int verifyType, System.DateTime eventTime, string photoFolder)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                string serialNo = clsCommon.SQLGetSingleRecord("SELECT SerialNo FROM device WHERE DeviceID = @id", P("@id", deviceID));
                Dictionary<string, object> p = P("@id", logID, "@serial", serialNo ?? string.Empty, "@user", employeeID, "@verify", verifyType.ToString(),
                    "@time", eventTime, "@check", verifyMode.ToString(), "@memo", location);
                bool ok = clsCommon.SQLUpdateCommand("INSERT INTO auditdata (id, serialno, userid, verifytype, checktime, checktype, memo) VALUES (@id, @serial, @user, @verify, @time, @check, @memo)", p);
                string photo = System.IO.Path.Combine(photoFolder, fileName);
                if (ok && System.IO.File.Exists(photo))
                    ok = clsCommon.SQLUpdateCommand("INSERT INTO attnphoto (serialno, userid, checktime, flag, photo) VALUES (@serial, @user, @time, 'event', @photo)",
                        P("@serial", serialNo ?? string.Empty, "@user", employeeID, "@time", eventTime, "@photo", System.Convert.ToBase64String(System.IO.File.ReadAllBytes(photo))));
                return ok;
            });
        }

        /// <summary>Marks an attendance record worked (processed is the flag) with the sheet day and time slot it went to.</summary>
        public static bool AuditData_SetProcessed(string id, int flag, System.DateTime attendDate, int attendSlot)
        {
            return clsCommon.SQLUpdateCommand("UPDATE auditdata SET processed = @flag, attn_date = @date, attn_slot = @slot WHERE id = @id",
                P("@flag", flag, "@date", attendDate == System.DateTime.MinValue ? (object)System.DBNull.Value : attendDate.Date, "@slot", attendSlot, "@id", clsCommon.ToLong(id)));
        }

        /// <summary>
        /// True when the user has an attendance record on the day at the time a sheet cell was
        /// given (the value, its quotes dropped; the field and the cell's stored time are not needed).
        /// </summary>
        public static bool AuditData_CheckExisted(string userID, System.DateTime day, string field, string storedTime, string value)
        {
            System.DateTime time = clsCommon.ToDateTime(day.Date.ToString("yyyy-MM-dd") + " " + (value ?? string.Empty).Trim('\'', ' '));
            return time != System.DateTime.MinValue && AuditData_CheckExisted(userID, time);
        }

        /// <summary>Keeps when a screen (its name) last looked the records over (the time given); the flag tells nothing more here.</summary>
        public static bool Scanner_UpdateWhenOpenSpecific(string screen, System.DateTime scanDate, bool isForced)
        {
            Dictionary<string, object> p = P("@code", "Scanner." + screen, "@value", scanDate.ToString("yyyy-MM-dd HH:mm:ss"));
            return clsCommon.SQLUpdateCommand("DELETE FROM systemsettings WHERE Code = @code", p)
                && clsCommon.SQLUpdateCommand("INSERT INTO systemsettings (Code, Value) VALUES (@code, @value)", p);
        }

        /// <summary>Marks the planned days whose schedule keeps job costing (plannerfield JobCosting = 1) where they aren't yet.</summary>
        public static bool Plan_InsertJobTimeCostFromM_talaSch()
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO plannerfield (UserID, WorkDate, Name, Value) SELECT p.UserID, p.WorkDate, @name, '1' FROM ts_t_planner p " +
                "JOIN schedulesetting s ON s.ScheduleID = p.sche_id AND s.Name = @name AND s.Value = '1' " +
                "WHERE NOT EXISTS (SELECT 1 FROM plannerfield f WHERE f.UserID = p.UserID AND f.WorkDate = p.WorkDate AND f.Name = @name)", P("@name", "JobCosting"));
        }

        /// <summary>Removes a holiday.</summary>
        public static bool Holiday_Remove(int holidayID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM holiday WHERE HolidayID = @id", P("@id", holidayID));
        }

        /// <summary>Adds a holiday from its first to its last day (an end before the start falls in the next year), with the first holiday time zone as the migration wizard gives its holidays (0, none, when there is no holiday time zone).</summary>
        public static bool Holiday_Create(string name, System.DateTime start, System.DateTime end)
        {
            if (end < start) end = end.AddYears(1);
            return clsCommon.SQLUpdateCommand("INSERT INTO holiday (Name, StartDate, EndDate, TimeZoneID) VALUES (@name, @start, @end, @timezone)",
                P("@name", (name ?? string.Empty).Trim(), "@start", start.Date, "@end", end.Date, "@timezone", Access_GetFirstHolidayTZ()));
        }
    }
}
