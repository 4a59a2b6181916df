using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The attendance jobs as their screens call AppLib, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AttendanceJobTests
    {
        private static void Connect()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        private static Dictionary<string, object> P(string name, object value)
        {
            return new Dictionary<string, object> { { name, value } };
        }

        [Fact]
        public void APunchImportedFromUSBPassesTheChecksumOfTheProcessingStep()
        {
            Connect();
            string user = "U" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string time = "2026-03-05 08:02:00";
            // winDownloadAttUSB writes the record (its checksum under "AuditData_Insert") and then checks it under "Insert".
            string sum = AttendanceAlgorithm.AuditData_GetCheckSum(clsCommon.ToDateTime(time), user, "USB1", "AuditData_Insert");
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand(clsSQL.AuditData_CreateQuery("USB1", user, "0", time, "1", "0", "1900-01-01 00:00:00", sum, "AuditData_Insert")));
                DataRow row = clsSQL.AuditData_Get_WithoutProcess().Select("userid = '" + user + "'")[0];
                Assert.True(AttendanceAlgorithm.AuditData_IsValidCheckSum(clsCommon.ToDateTime(row["issuetime"].ToString()), row["checksum"].ToString(), row["userid"].ToString(), row["deviceserialno"].ToString(), "Insert"));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", P("@u", user)); }
        }

        [Fact]
        public void AMillionTemplatesSavedLeaveTypesAreReadBackByItsPanelAndTheLeaveScreenWhichRemovesADeletedOne()
        {
            Connect();
            long id = AppLib.Data.MillionPayroll.ExportAttn_Template_CreateMillionPayroll("T" + Guid.NewGuid().ToString("N").Substring(0, 8), "1");
            try
            {
                Assert.True(AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Create(id.ToString(), "1"));
                // winTemplate's save of the MILLION template's leave grid.
                Assert.True(AppLib.Data.Function.ExportAttn_Payroll_Leave("UPDATE tblattnexporttemplate SET Import_Leave='5,Annual|7,Sick|' where TemplateID = " + id));

                Assert.Equal("5,Annual|7,Sick|", AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Get(id.ToString(), "ESP").Rows[0]["ExportTemplate"]);
                DataRow row = AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_GetAll().Select("rowid = '" + id + "'")[0];
                Assert.Equal("5,Annual|7,Sick|", row["data_objMatch"]);

                // The leave screen's removal of leave type 7 (pnlLeaveType.DeleteLeaveFromDB) cuts its item out of the grid (it stayed).
                string data = row["data_objMatch"].ToString();
                foreach (string item in row["line_nameMatch"].ToString().Split('|'))
                    if (item.Split(',')[0] == "7" && data.Contains(item)) data = data.Remove(data.IndexOf(item, 0), item.Length + 1);
                if (data != row["data"].ToString()) AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_UpdateExportTemplate(row["rowid"].ToString(), data);
                Assert.Equal("5,Annual|", AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Get(id.ToString(), "ESP").Rows[0]["ExportTemplate"]);
            }
            finally
            {
                clsSQL.ExportAttn_Template_Remove(id.ToString());
                clsCommon.SQLUpdateCommand("DELETE FROM tblattnexporttemplate WHERE TemplateID = @id", P("@id", id));
            }
        }

        [Fact]
        public void AnImportedRosterDayIsWrittenAndUpdated()
        {
            Connect();
            string user = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime day = new DateTime(2026, 3, 5), planned = day.AddDays(1);
            try
            {
                // winImportRosterFile's insert of a new day with two shifts ("770003|770004"); the planner's readers see both.
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO ts_t_planner (userid, remark, sche_id, sche_id2, day_type, code, change_date) VALUES ('" + user + "', 'night', '770003', '770004', 'R', '" + day.ToString("dd/MM/yyyy") + "', '" + clsSQL.gSqlGetDate + "');"));
                bool[] existed = null;
                bool open = false;
                Assert.Equal(new[] { 770003, 770004, -1 }, AttendanceAlgorithm.GetCurrentSchedule(user, day, null, null, clsSQL.Planner_Get(day, day), null, null, ref existed, ref open));

                // The user roster sets the next day to 770001; a re-import finds the day (its user list "','user" less
                // its leading separator) and updates it to 770002, which the day then has.
                Assert.True(clsSQL.Planner_Create(user, planned, "770001"));
                Assert.Single(AppLib.Data.Function.Planner_GetUser(user).Select("userid = '" + user + "' and code = '" + planned.ToString() + "'"));
                Assert.True(clsCommon.SQLUpdateCommand("UPDATE ts_t_planner SET remark = 'day' , sche_id = '770002' WHERE userid ='" + user + "' and code = '" + planned.ToString("dd/MM/yyyy") + "';"));
                Assert.Equal(new[] { 770002, -1, -1 }, AttendanceAlgorithm.GetCurrentSchedule(user, planned, null, null, clsSQL.Planner_Get(planned, planned), null, null, ref existed, ref open));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM ts_t_planner WHERE userid = @u", P("@u", user)); }
        }

        [Fact]
        public void GeneratingTheSheetWorksOutEachDayAgainstItsScheduleHolidayAndLeave()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString(), user = "G" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime day = new DateTime(2031, 7, 10), holiday = day.AddDays(2), leave = day.AddDays(3), plannedLeave = day.AddDays(4);
            string annual = clsSQL.LeaveType_Create(user, "Annual").ToString();
            try
            {
                // 08:00-17:00, lunch 12:00-13:00, 5 minutes' grace, the first punch rounded up to a quarter, overtime from 0:30 to 2:00.
                Assert.True(clsSQL.Schedule_Create(sche, "Office", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "sche_out", "sche_break", "sche_resume", "in_grace", "round_in", "round_in_min", "min_ot", "max_ot" },
                    new[] { "480", "1020", "720", "780", "5", "1", "15", "30", "120" }));
                for (int i = 0; i < 5; i++) Assert.True(clsSQL.Planner_Create(user, day.AddDays(i), sche));
                // The user's roster moves overtime past 2:00 a month (OTOnlyAfterIf not 1) to differential overtime.
                Assert.True(clsSQL.Roster_Create(user, user, "", 0));
                Assert.True(clsFuncs.Update_RosterDetails("2:00", "", "DiffOTOnlyAfter", user, "Roster", "DiffOTOnlyAfterChanged"));
                Assert.True(clsSQL.User_InsertUserInfo(user, user, "", 0, true, "0", user));
                // The duty batch (winUserDutyBatch) plans the last day as annual leave.
                DataTable batchUsers = new DataTable();
                batchUsers.Columns.Add("UserID");
                new global::Ingress.Attendance.UserDutySetBatch(new global::Ingress.Attendance.UserDutyPlanner { IsLeaveType = true, LeaveType = annual, LeaveHour = "8" }, user, plannedLeave, plannedLeave)
                    .SetData(batchUsers.Rows.Add(user));
                Assert.True(clsSQL.Holiday_Create(user, holiday, holiday));
                clsSQL.Attn_Sheet_UpdateSingleRecord(user, leave, "0", "LeaveType", "AL");
                // The user roster stores its empty leave and day type cells as -1 (the second day stays a workday).
                clsSQL.Attn_Sheet_UpdateSingleRecord(user, day.AddDays(1), "0", "LeaveType", "-1");
                clsSQL.Attn_Sheet_UpdateSingleRecord(user, day.AddDays(1), "0", "DayType", "-1");
                foreach (string t in new[] { "08:07", "12:00", "13:10", "18:40" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", day.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));
                foreach (string t in new[] { "09:00", "12:30" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", holiday.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));

                clsFuncs.ProcessAutoGeneratev3(user, day, plannedLeave);

                DataTable sheet = clsSQL.Attn_Get(user, day, plannedLeave);
                Assert.Equal(5, sheet.Rows.Count);
                DataRow worked = sheet.Rows[0], absent = sheet.Rows[1], onHoliday = sheet.Rows[2], onLeave = sheet.Rows[3], onPlannedLeave = sheet.Rows[4];
                // In 08:07 rounds up to 08:15: 08:15-12:00 and 13:10-18:40 are 9:15 worked, 8:00 of it
                // scheduled (9 hours less the hour's lunch), 1:15 overtime; 08:15 is past the 5 minutes' grace: late 08:15 - 08:00 = 0:15;
                // 1:10 lunch taken, 0:10 over the hour.
                // The month's overtime stays within 2:00: no differential overtime.
                Assert.Equal(new object[] { "08:15", "18:40", "8:00", "1:15", "9:15", "1:10", "0:10", "1", "0:15", "0:00", "", "", "0:00", "1", "" },
                    Values(worked, "InTime", "OutTime", "WorkHour", "OT", "Total", "Break", "ExtendedBreak", "WorkDays", "LateIn", "EarlyOut", "MissPunch", "Absent", "DiffOT", "Overtime", "DiffOTDay"));
                Assert.Equal(new object[] { "1", "0:00", "0" }, Values(absent, "Absent", "WorkHour", "WorkDays"));
                // A holiday has no scheduled work: its 3:30 are overtime, held to the 2:00 maximum;
                // with the month's 1:15 before it, 3:15 passes 2:00 by 1:15: 0:45 OT, 1:15 DiffOT.
                Assert.Equal(new object[] { user, "0:00", "0:45", "1:15", "2:00", "1", "1", "0:00", "" },
                    Values(onHoliday, "Holiday", "WorkHour", "OT", "DiffOT", "Total", "Overtime", "DiffOTDay", "LateIn", "Absent"));
                Assert.Equal(new object[] { "AL", "", "0" }, Values(onLeave, "LeaveType", "Absent", "WorkDays"));
                Assert.Equal(new object[] { annual, "", "0", "0:00" }, Values(onPlannedLeave, "LeaveType", "Absent", "WorkDays", "WorkHour"));
                Assert.Empty(clsSQL.AuditData_User_Get_WithoutProcess().Select("userid = '" + user + "'"));

                // The sheet screen's table and its totals' absent count (AttendanceSheet.GetGroupSummaries).
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                users.Rows.Add(user);
                DataTable grid = clsSQL.Attn_Sheet_Get(false, null, users, day, plannedLeave, string.Empty);
                DataRow[] absentDays = grid.Select("(InTime IS NULL OR InTime = '') AND (OutTime IS NULL OR OutTime = '') AND (LeaveType IS NULL OR LeaveType = '')", "DateValue");
                Assert.Equal(day.AddDays(1), Assert.Single(absentDays)["DateValue"]);
                // The filter GetJobCostData runs on it before it binds the grid.
                Assert.Empty(grid.Select(" TMP_Job_Hour_C <> '00:00' AND user_group = 3"));
                // Run with a day type keeps the rows of the roster typed (AttendanceSheet.Run: "RosterName like"); the name column shows the user's name.
                DataRow[] rostered = clsSQL.Attn_Sheet_Get(false, null, users, day, plannedLeave, string.Empty).Select("RosterName like '%" + user.Substring(2) + "%'");
                Assert.Equal(5, rostered.Length);
                Assert.Equal(user, rostered[0]["UserName"]);
                Assert.Empty(grid.Select("RosterName like '%" + user + "x%'"));

                // The screen's open and each Generate load the sheet (AttendanceCore) and select it by user_id and date, and read
                // the period's leaves (ShowPanel's completion): the duty batch's 8 hours of annual leave are 480 minutes of the last day.
                Assert.Single(clsSQL.Attn_Sheet_Get(false, day, plannedLeave, "DateRange").Select("user_id = '" + user + "' AND date = '" + plannedLeave.ToString("yyyy-MM-dd") + "'"));
                DataRow planned = Assert.Single(clsSQL.Planner_GetLeave(day, plannedLeave).Select("user_id = '" + user + "'"));
                Assert.Equal(new object[] { annual, plannedLeave.ToString(), plannedLeave.AddDays(1).ToString(), "480" }, Values(planned, "leave_type_id", "leave_start_o", "leave_end_o", "total_min"));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "plannerfield", "ts_t_planner", "users" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM holiday WHERE Name = @u", P("@u", user));
                clsSQL.Schedule_Remove(sche);
                clsSQL.Roster_Remove(user);
                clsSQL.LeaveType_Remove(annual);
            }
        }

        // A user's day planned with the 08:00-17:00 schedule (lunch 12:00-13:00), and the duty batch's (winUserDutyBatch) leave on it.
        private static void PlanLeave(string user, DateTime day, string leaveType, string leaveHour)
        {
            Assert.True(clsSQL.Schedule_Create(user, "Office", "", 0));
            Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(user, new[] { "sche_in", "sche_out", "sche_break", "sche_resume" }, new[] { "480", "1020", "720", "780" }));
            Assert.True(clsSQL.Planner_Create(user, day, user));
            DataTable users = new DataTable();
            users.Columns.Add("UserID");
            new global::Ingress.Attendance.UserDutySetBatch(new global::Ingress.Attendance.UserDutyPlanner { IsLeaveType = true, LeaveType = leaveType, LeaveHour = leaveHour }, user, day, day)
                .SetData(users.Rows.Add(user));
        }

        private static void RemovePlan(string user)
        {
            foreach (string table in new[] { "attendancesheet", "plannerfield", "ts_t_planner", "users" })
                clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
            clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", P("@u", user));
            clsSQL.Schedule_Remove(user);
        }

        [Fact]
        public void AHalfDaysLeaveHoursLeaveTheRestOfTheDayItsScheduledWork()
        {
            Connect();
            string user = "1140001";
            DateTime day = new DateTime(2051, 3, 9);
            try
            {
                // 4 hours' leave of the 8-hour day, worked 08:00-12:00: 4:00 worked, no overtime.
                PlanLeave(user, day, "1140001", "4");
                foreach (string t in new[] { "08:00", "12:00" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", day.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));
                clsFuncs.ProcessAutoGeneratev3(user, day, day);
                Assert.Equal(new object[] { "1140001", "4:00", "0:00", "4:00", "1", "" },
                    Values(clsSQL.Attn_Get(user, day, day).Rows[0], "LeaveType", "WorkHour", "OT", "Total", "WorkDays", "Absent"));
            }
            finally { RemovePlan(user); }
        }

        [Fact]
        public void AHalfDaysLeaveOnARestDayLeavesAllItsWorkOvertime()
        {
            Connect();
            string user = "1160001";
            DateTime day = new DateTime(2053, 3, 4);
            try
            {
                // The roster import (winImportRosterFile) gives the planned day the rest day type O and 4 hours' leave: worked 08:00-12:00 is all OT.
                Assert.True(clsSQL.Schedule_Create(user, "Office", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(user, new[] { "sche_in", "sche_out", "sche_break", "sche_resume" }, new[] { "480", "1020", "720", "780" }));
                Assert.True(clsSQL.Planner_Create(user, day, user));
                Assert.True(clsCommon.SQLUpdateCommand("UPDATE ts_t_planner SET day_type = 'O', leave_hour = '4', leave_type = @u WHERE userid = @u", P("@u", user)));
                foreach (string t in new[] { "08:00", "12:00" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", day.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));
                clsFuncs.ProcessAutoGeneratev3(user, day, day);
                Assert.Equal(new object[] { "0:00", "4:00" }, Values(clsSQL.Attn_Get(user, day, day).Rows[0], "WorkHour", "OT"));
            }
            finally { RemovePlan(user); }
        }

        [Fact]
        public void ALeaveTakenOffThePlannerAfterGenerateLeavesTheNextGeneratesSheetDayAndListing()
        {
            Connect();
            string user = "1140002";
            DateTime day = new DateTime(2051, 3, 8);
            try
            {
                PlanLeave(user, day, "1140002", "8");
                Assert.True(clsSQL.User_InsertUserInfo(user, user, "", 0, true, "0", ""));
                clsFuncs.ProcessAutoGeneratev3(user, day, day);
                Assert.Single(AppLib.Data.Function.Report_GetOnLeaveListing(day, day, user, "0").Tables[0].Rows);
                // The leave is taken off the day (its planner day back to the schedule alone) and the sheet generated again:
                // a workday without punches (the leave stayed on the sheet and in the On Leave listing).
                Assert.True(clsSQL.Planner_Remove(user, day));
                Assert.True(clsSQL.Planner_Create(user, day, user));
                clsFuncs.ProcessAutoGeneratev3(user, day, day);
                Assert.Equal(new object[] { "", "1" }, Values(clsSQL.Attn_Get(user, day, day).Rows[0], "LeaveType", "Absent"));
                Assert.Empty(AppLib.Data.Function.Report_GetOnLeaveListing(day, day, user, "0").Tables);
            }
            finally { RemovePlan(user); }
        }

        [Fact]
        public void AFlexibleSchedulesMinAndMaxOTInDecimalHoursHoldTheGeneratedOvertime()
        {
            Connect();
            string sche = "1030001", user = "1030002";
            DateTime sunday = new DateTime(2042, 1, 5), nextSunday = sunday.AddDays(7);
            try
            {
                // winNewSchedule.CreateSchedule's Add of a flexible schedule (type 2): its week has Sunday, the resting day, off.
                Assert.True(clsSQL.Schedule_Create(sche, "Flexi", "", 2) && clsSQL.Schedule_Flexi_Create(sche));
                // pnlScheduleFlexi's Apply in decimal mode (UpdateSettings1): the stored work-exceeds less its last character
                // against the empty box's "0.00", then Min OT "0.50" and Max OT "2.00" as typed.
                string exceeds = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0]["Approved_Wrk_Exceeds_OT"].ToString();
                Assert.Equal("0.00", exceeds.Remove(exceeds.Length - 1, 1));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new List<string> { "Min_OT", "Max_OT" }, new List<string> { "0.50", "2.00" }));
                foreach (string t in new[] { "05 08:00", "05 13:00", "12 08:00", "12 08:20" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", "2042-01-" + t + ":00", "0", "0", "", "", ""));
                foreach (DateTime day in new[] { sunday, nextSunday })
                {
                    Assert.True(clsSQL.Planner_Create(user, day, sche));
                    clsFuncs.ProcessAutoGeneratev3(user, day, day);
                }
                // A rest day's work is all overtime: 5:00 held to the 2:00 maximum; 0:20 is under the 0:30 minimum.
                Assert.Equal(new object[] { "2:00", "0:00" }, clsSQL.Attn_Get(user, sunday, nextSunday).Rows.Cast<DataRow>().Select(r => (object)r["OT"].ToString()).ToArray());
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "ts_t_planner" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", P("@u", user));
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void AnExpandedFlexibleSchedulesMaxOTInWholeDecimalHoursIsSavedAndHeldInHours()
        {
            Connect();
            string sche = "1070001";
            object[] args = new object[42];
            args[0] = sche;
            try
            {
                // winNewSchedule.CreateSchedule's Add of a flexible schedule from its expanded panel, then pnlScheduleFlexi's Apply in decimal mode
                // (UpdateSettings1: the stored work-exceeds less its last character, then Max OT "2" as typed).
                Assert.True(clsSQL.Schedule_Create(sche, "Flexi", "", 2) && (bool)typeof(AppLib.Data.Function).GetMethod("Schedule_FlexiExpand_Create").Invoke(null, args));
                string exceeds = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0]["Approved_Wrk_Exceeds_OT"].ToString();
                Assert.Equal("0.00", exceeds.Remove(exceeds.Length - 1, 1));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new List<string> { "Max_OT" }, new List<string> { "2" }));
                var settings = new AppLib.model.ObjScheSettings();
                clsFuncs.SetObjectSchedule(new AppLib.model.ObjSche(), settings, new DateTime(2046, 1, 7), int.Parse(sche));
                Assert.Equal(120, settings.max_ot);
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void AVerifyTypesTimeZoneAndVerifyModeAreSavedWhereItsPanelReadsThem()
        {
            Connect();
            int id = clsSQL.Access_CreateVerify("V" + Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                Assert.True(clsSQL.Access_CreateVerify_TZ(id.ToString()));
                // pnlVerify's save of time zone 1 of Monday (day 2): 08:00-17:00, verify mode 03.
                DataRow day = clsSQL.Access_GetVerify_TimeZone(id.ToString(), "2").Rows[0];
                string modes = day["VerifyMode"].ToString().Remove(0, 2).Insert(0, "03");
                Assert.True(clsSQL.Access_Verify_UpdateVerifyType(id.ToString(), "2", "TimeZone1 = '08001700'", modes));

                // What the panel shows: the week's second row, its TimeZone1 and the first two digits of its modes.
                DataRow shown = clsSQL.Access_GetVerify_TimeZone(id.ToString()).Rows[1];
                Assert.Equal("08001700", shown["TimeZone1"]);
                Assert.Equal("03", shown["VerifyMode"].ToString().Substring(0, 2));

                Assert.True(clsSQL.Access_RemoveVerifyType_Verify(id.ToString(), "2", "TimeZone1", modes.Remove(0, 2).Insert(0, "00")));
                Assert.Equal("00000000", clsSQL.Access_GetVerify_TimeZone(id.ToString(), "2").Rows[0]["TimeZone1"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM verifyday WHERE VerifyID = @id", P("@id", id));
                clsCommon.SQLUpdateCommand("DELETE FROM verify WHERE VerifyID = @id", P("@id", id));
            }
        }

        [Fact]
        public void ANewLeaveTypeIsListedUnderTheNamesItsScreensRead()
        {
            Connect();
            string name = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long id = clsSQL.LeaveType_Create(name, "Annual");
            try
            {
                // pnlLeaveType reads Id, the roster import finds a leave by its code, the schedule panel reads Leave_Name.
                DataRow row = clsSQL.LeaveType_Get().Select("code = '" + name + "'")[0];
                Assert.Equal(new object[] { id.ToString(), name, "Annual", name }, Values(row, "Id", "Name", "Leave_Description", "Leave_Name"));
            }
            finally { clsSQL.LeaveType_Remove(id.ToString()); }
        }

        [Fact]
        public void TheSchedulePanelsApplyStepsReadTheSettingsTheyCompareWith()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Weekly", "", 0));
                // pnlSchedule's apply (BindScheduleSetting, BindRoundingType, BindOtherSettings) compares with these columns of the row.
                using (DataTable settings = clsSQL.Schedule_GetScheduleSettings(sche))
                    foreach (string column in new[] { "Work_ActWork", "Work_ActGrace", "Work_ActToleranceMINS_Leave", "Work_ActEarlyToleranceMINS_Hours", "R_Work_Type", "R_Last_To", "F_Method", "F_Overtime_Exceed" })
                        Assert.Equal(string.Empty, settings.Rows[0][column].ToString());
            }
            finally { clsSQL.Schedule_Remove(sche); }
        }

        [Fact]
        public void AScheduleSavedByItsPanelGivesTheSheetItsTimesAndGrace()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString();
            DateTime day = new DateTime(2031, 7, 10);
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Weekly", "", 0));
                // pnlSchedule's save: the week day's times and the schedule's grace and rounding.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, ((int)day.DayOfWeek).ToString(), new[] { "MIN_IN", "MIN_BREAK", "MIN_RESUME", "MIN_OUT" }, new[] { "09:00", "13:00", "14:00", "18:00" }));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "GraceIn", "GraceOut", "RoundIn", "RoundInUnit" }, new[] { "10", "5", "15", "1" }));

                AppLib.model.ObjSche read = new AppLib.model.ObjSche();
                clsFuncs.SetObjectSchedule(read, new AppLib.model.ObjScheSettings(), day, int.Parse(sche));
                Assert.Equal(new[] { 540, 780, 840, 1080, 10, 5, 15, 1 }, new[] { read.sche_in, read.sche_break, read.sche_resume, read.sche_out, read.in_grace, read.out_grace, read.round_in_min, read.round_in });
            }
            finally { clsSQL.Schedule_Remove(sche); }
        }

        [Fact]
        public void ADailySchedulesMinAndMaxOTAreTheOnesTheCalculationReads()
        {
            Connect();
            string sche = "1190002";
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Daily2055", "", 1) && clsSQL.Schedule_Daily_Create(sche));
                // pnlScheduleDaily's overtime Apply (UpdateSchedule_Settings): Min OT in minutes, Max OT "02:00" written "02.00".
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "MinOT", "MaxOT" }, new[] { "30", "02.00" }));
                AppLib.model.ObjScheSettings read = new AppLib.model.ObjScheSettings();
                clsFuncs.SetObjectSchedule(new AppLib.model.ObjSche(), read, new DateTime(2055, 3, 1), int.Parse(sche));
                Assert.Equal(new[] { 30, 120 }, new[] { read.min_ot, read.max_ot });
            }
            finally { clsSQL.Schedule_Remove(sche); }
        }

        [Fact]
        public void APeriodsOvertimeAfterItsHoursAndTheSeventhDayInARowAreWrittenOnTheSheet()
        {
            Connect();
            string user = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime from = new DateTime(2031, 8, 4), to = from.AddDays(6);
            try
            {
                for (int i = 0; i < 7; i++)
                    clsSQL.Attn_Sheet_UpdateMultiRecord(user, from.AddDays(i), "0", new[] { "Total", "DayType" }, new[] { "8:00", i == 6 ? "1" : i == 5 ? "Holiday" : "0" });
                // The roster: overtime only after 32:00 of the week, seventh-day overtime on; rest days (type 1) and holidays (the holiday list's "Holiday") do not count.
                AppLib.model.ObjRoster roster = new AppLib.model.ObjRoster { OT_Only_After = 1920, Seventh_Day_OT = 1 };
                DataTable totals = clsSQL.Attn_Sheet_GetTotalSum(user, from, to, "0");
                AttendanceAlgorithm.InsertAttendanceTotalsSum(roster, totals, new[] { true, false, true, false });

                // Five counted days of 8:00 are 40:00, 8:00 past the 32:00; the seventh day in a row takes its 8:00.
                Assert.Equal("8:00", totals.Rows[0]["OTOnlyAfter"]);
                Assert.Equal("8:00", clsSQL.Attn_Sheet_GetSingleRecord(user, to, "0", "OTOnlyAfter"));
                Assert.Equal("8:00", clsSQL.Attn_Sheet_GetSingleRecord(user, to, "0", "OT7thDay"));
                Assert.Equal("NULL", clsSQL.Attn_Sheet_GetSingleRecord(user, to.AddDays(-1), "0", "OT7thDay"));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @u", P("@u", user)); }
        }

        [Fact]
        public void AWeeklySchedulesFirstSaveIsLoadedBackByItsPanel()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Week", "", 0));
                // pnlSchedule's save of a new schedule compares with the stored row and writes what differs.
                DataTable stored = clsSQL.Schedule_GetScheduleSettings(sche);
                Assert.Equal("", stored.Rows[0]["ROUND_IN"].ToString());
                // AddChangedValue (pnlSchedule.SaveSettings) lists its second argument: RoundIn, RoundInUnit, GraceBreak, FlexiBreak (pnlSchedule.SaveGrid).
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new List<string> { "RoundIn", "RoundInUnit", "GraceBreak", "FlexiBreak" }, new List<string> { "15", "2", "5", "30" }));
                // Its load, and the next save's comparison.
                DataRow loaded = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0];
                Assert.Equal(new object[] { "15", "2", "5", "30", "", "15", "5" }, Values(loaded, "IN_Round", "IN_RoundType", "BRK_Grace", "FBrk_Mins", "OT_Max", "ROUND_IN", "BREAK_GRACE"));
                // Its week grid's save (pnlSchedule.SaveGrid) of a day, the grid's load (pnlSchedule.Load) and the next save's comparison.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, "1", new[] { "WEEK_DAY", "MIN_IN", "MIN_OUT" }, new[] { "Monday", "08:00", "17:00" }));
                Assert.Equal(new object[] { "1", "Monday", "08:00", "17:00", "", "Monday", "08:00" }, Values(clsSQL.Schedule_GetScheduleWeekday(sche, "").Rows[0], "ID", "WeekDay", "MinIn", "MinOut", "MinOT", "Day", "MIN_IN"));
            }
            finally { clsSQL.Schedule_Remove(sche); }
        }

        [Fact]
        public void ARostersDetailsAndAutoScheduleAreLoadedBackByItsPanel()
        {
            Connect();
            string roster = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsSQL.Roster_Create(roster, "Shift", "night shift", 0));
                // pnlRoster's save of its details, pnlRosterShift's of the auto schedule.
                Assert.True(clsFuncs.Update_RosterDetails("Y", "", "7thDayOT", roster, "Roster", "_7thDayOTChanged"));
                Assert.True(clsFuncs.Update_RosterDetails("1", "", "OTOnlyAfterIf", roster, "Roster", "OTOnlyAfterIfChanged"));
                Assert.True(clsSQL.Roster_UpdateSingleRecord(roster, "OpenSchedCode", "12"));
                Assert.True(clsSQL.Roster_UpdateMultiRecord(roster, new[] { "AutoSche_DayType", "AutoSche_Sche_1", "AutoSche_Sche_2", "AutoSche_Sche_3" }, new[] { "1", "5", "", "" }));
                // pnlRoster's load.
                Assert.Equal(new object[] { "night shift", "12", "1", "Y", "1", "5", "" },
                    Values(clsSQL.Roster_GetAllInfo(roster).Rows[0], "Descr", "OpenBreakHour", "OTAfterStatus", "AutoCalSnDayOT", "AutoSchedule", "AutoSchedule_Schedule_1", "AutoSchedule_Rest"));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @r", P("@r", roster)); }
        }

        [Fact]
        public void APunchAfterMidnightOfANightShiftGoesOnTheShiftsDay()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString(), user = "N" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime day = new DateTime(2031, 9, 1);
            try
            {
                // 22:00 to 06:00, the user's planned schedule of the day (the planner the USB import hands in).
                Assert.True(clsSQL.Schedule_Create(sche, "Night", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "sche_out" }, new[] { "1320", "360" }));
                DataTable planner = new DataTable();
                planner.Columns.Add("UserID");
                planner.Columns.Add("WorkDate", typeof(DateTime));
                planner.Columns.Add("Code");
                planner.Rows.Add(user, day, sche);
                DataTable buffer = clsFuncs.TableBuffer_Init();
                int[] previous = { -1, -1, -1 };
                // winDownloadAttUSB's step: 21:58 and the next morning's 05:57 go on the shift's day; 15:00 is nearer the next 22:00 than the shift's 06:00 end.
                foreach (DateTime punch in new[] { day.AddHours(21).AddMinutes(58), day.AddDays(1).AddMinutes(357), day.AddDays(1).AddHours(15) })
                    AttendanceAlgorithm.ConvertAuditData(new AppLib.model.AuditData { userid = user, cDate = punch }, null, null, null, planner, null, buffer, previous, true);
                Assert.Equal(new object[] { day, "In1", day, "Out1", day.AddDays(1), "In1" }, new object[] { buffer.Rows[0]["WorkDate"], buffer.Rows[0]["Name"], buffer.Rows[1]["WorkDate"], buffer.Rows[1]["Name"], buffer.Rows[2]["WorkDate"], buffer.Rows[2]["Name"] });
            }
            finally { clsSQL.Schedule_Remove(sche); }
        }

        [Fact]
        public void TheSheetScreenAndGeneratePutANightShiftsMorningPunchOnTheShiftsDay()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString(), user = "M" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime day = new DateTime(2031, 9, 8);
            try
            {
                // 22:00 to 06:00, planned for the user on Monday the 8th and Tuesday the 9th.
                Assert.True(clsSQL.Schedule_Create(sche, "Night", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "sche_out" }, new[] { "1320", "360" }));
                Assert.True(clsSQL.Planner_Create(user, day, sche));
                Assert.True(clsSQL.Planner_Create(user, day.AddDays(1), sche));
                // Monday 21:55 to Tuesday 06:03 (out after the shift's end), Tuesday 22:10 to Wednesday 05:40.
                DateTime[] punches = { day.AddHours(21).AddMinutes(55), day.AddDays(1).AddMinutes(363), day.AddDays(1).AddHours(22).AddMinutes(10), day.AddDays(2).AddMinutes(340) };

                // The sheet screen's step (ProcessRawDataAttendance_v2).
                DataTable buffer = clsFuncs.TableBuffer_Init();
                int[] previous = { -1, -1, -1 };
                foreach (DateTime punch in punches)
                    AttendanceAlgorithm.ConvertAuditData(new AppLib.model.AuditData { userid = user, cDate = punch }, null, null, null, null, null, buffer, previous, new bool[3], true);
                Assert.Equal(new object[] { day, "In1", day, "Out1", day.AddDays(1), "In1", day.AddDays(1), "Out1" },
                    new object[] { buffer.Rows[0]["WorkDate"], buffer.Rows[0]["Name"], buffer.Rows[1]["WorkDate"], buffer.Rows[1]["Name"], buffer.Rows[2]["WorkDate"], buffer.Rows[2]["Name"], buffer.Rows[3]["WorkDate"], buffer.Rows[3]["Name"] });

                // Generate: Monday 21:55 to 06:03 are 8:08 worked, 8:00 of the 8:00 scheduled and 0:08 OT, neither late nor early;
                // Tuesday 22:10 to 05:40 are 7:30, 0:10 late, 0:20 early.
                foreach (DateTime punch in punches)
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", punch.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "", "", ""));
                clsFuncs.ProcessAutoGeneratev3(user, day, day.AddDays(1));
                DataTable sheet = clsSQL.Attn_Get(user, day, day.AddDays(1));
                Assert.Equal(new object[] { "21:55", "06:03", "8:00", "0:08", "0:00", "0:00", "" }, Values(sheet.Rows[0], "In1", "Out1", "WorkHour", "OT", "LateIn", "EarlyOut", "MissPunch"));
                Assert.Equal(new object[] { "22:10", "05:40", "7:30", "0:00", "0:10", "0:20" }, Values(sheet.Rows[1], "In1", "Out1", "WorkHour", "OT", "LateIn", "EarlyOut"));

                // A week later the user leaves at 23:50, before midnight: 6:10 early.
                DateTime later = day.AddDays(7);
                Assert.True(clsSQL.Planner_Create(user, later, sche));
                foreach (DateTime punch in new[] { later.AddHours(21).AddMinutes(58), later.AddHours(23).AddMinutes(50) })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", punch.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "", "", ""));
                clsFuncs.ProcessAutoGeneratev3(user, later, later);
                Assert.Equal("6:10", clsSQL.Attn_Get(user, later, later).Rows[0]["EarlyOut"].ToString());
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "ts_t_planner", "auditdata" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void EveryRunGivesEachShiftOfADayItsRowFromThePunchesThatFallInItAndNoRowOfAShiftPlannedAway()
        {
            Connect();
            string morning = new Random().Next(100000, 499999).ToString(), afternoon = (int.Parse(morning) + 500000).ToString(), whole = (int.Parse(morning) + 400000).ToString();
            string user = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime day = new DateTime(2033, 5, 17), monday = day.AddDays(-1), sunday = day.AddDays(5);
            try
            {
                // 08:00-12:00 and 13:00-17:00, 10 minutes' grace in and 5 out; the duty batch plans both on the day.
                Assert.True(clsSQL.Schedule_Create(morning, "Morning", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(morning, new[] { "sche_in", "sche_out", "in_grace", "out_grace" }, new[] { "480", "720", "10", "5" }));
                Assert.True(clsSQL.Schedule_Create(afternoon, "Afternoon", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(afternoon, new[] { "sche_in", "sche_out", "in_grace", "out_grace" }, new[] { "780", "1020", "10", "5" }));
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                new global::Ingress.Attendance.UserDutySetBatch(new global::Ingress.Attendance.UserDutyPlanner { IsSche = true, Sche1 = morning, Sche2 = afternoon, Sche3 = "" }, user, day, day)
                    .SetData(users.Rows.Add(user));
                foreach (string t in new[] { "08:05", "12:00", "13:20", "17:10" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", day.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));

                clsFuncs.ProcessAutoGeneratev3(user, day, day);

                // 08:05 and 12:00 fall in the morning, 13:20 in the afternoon, 17:10 is 10 minutes past its end (the morning is 5:10 away).
                // Morning: 08:05-12:00 are 3:55 of its 4:00, 0:05 late within the grace, out on time.
                // Afternoon: 13:20-17:10 are 3:50 of its 4:00, 13:20 past the grace: late 13:20 - 13:00 = 0:20; out after the end.
                DataTable sheet = clsSQL.Attn_Get(user, day, day);
                Assert.Equal(2, sheet.Rows.Count);
                Assert.Equal(new object[] { "0", morning, "08:05", "12:00", "3:55", "0:00", "3:55", "0:00", "0:00", "" },
                    Values(sheet.Rows[0], "ShiftNo", "ScheduleID", "In1", "Out1", "WorkHour", "OT", "Total", "LateIn", "EarlyOut", "MissPunch"));
                Assert.Equal(new object[] { "1", afternoon, "13:20", "17:10", "3:50", "0:00", "3:50", "0:20", "0:00", "" },
                    Values(sheet.Rows[1], "ShiftNo", "ScheduleID", "In1", "Out1", "WorkHour", "OT", "Total", "LateIn", "EarlyOut", "MissPunch"));

                // The period's totals after an edit (AttendanceSheet.RawData) count both shifts: 3:55 + 3:50 = 7:45, 0:45 past overtime-only-after 7:00.
                DataTable totals = clsSQL.Attn_Sheet_GetTotalSum(user, day, day, false, false);
                AttendanceAlgorithm.InsertAttendanceTotalsSum(new AppLib.model.ObjRoster { OT_Only_After = 420 }, totals, (bool[])null);
                Assert.Equal(new object[] { "7:45", "0:45" }, Values(totals.Rows[0], "Total", "OTOnlyAfter"));

                // The user panel's regenerate over the week (pnlUser.Buttons: the schedules, the week's planner, the shifts' seed new int[3]) gives the day the same two rows.
                using (DataTable planner = clsSQL.Planner_Get(monday, sunday))
                {
                    clsFuncs.RegenerateAttendanceSheet(clsSQL.Sche_All_Get(), null, users, clsSQL.Attn_Get_Sche(monday, sunday), planner, clsSQL.AttnSheet_GetAuditData(user, monday, sunday),
                        users.Rows[0], monday, sunday, new int[3], false);
                    clsFuncs.ReCalculateAttendanceSheet(clsSQL.Sche_All_Get(), null, users, clsSQL.Attn_Get(user, monday, sunday), planner, user, day, new[] { -1, -1, -1 }, false);
                }
                sheet = clsSQL.Attn_Get(user, day, day);
                Assert.Equal(2, sheet.Rows.Count);
                Assert.Equal(new object[] { "0", morning, "08:05", "12:00", "", "3:55" }, Values(sheet.Rows[0], "ShiftNo", "ScheduleID", "In1", "Out1", "In2", "Total"));
                Assert.Equal(new object[] { "1", afternoon, "13:20", "17:10", "", "3:50" }, Values(sheet.Rows[1], "ShiftNo", "ScheduleID", "In1", "Out1", "In2", "Total"));

                // Replanned to one shift, 08:00-17:00, and generated again: one row. 08:05-12:00 and 13:20-17:10 are 7:45 of its 9:00,
                // 0:05 late within the grace, out after the end; 1:20 between the pairs.
                Assert.True(clsSQL.Schedule_Create(whole, "Day", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(whole, new[] { "sche_in", "sche_out", "in_grace", "out_grace" }, new[] { "480", "1020", "10", "5" }));
                new global::Ingress.Attendance.UserDutySetBatch(new global::Ingress.Attendance.UserDutyPlanner { IsSche = true, Sche1 = whole, Sche2 = "", Sche3 = "" }, user, day, day)
                    .SetData(users.Rows[0]);
                clsFuncs.ProcessAutoGeneratev3(user, day, day);
                sheet = clsSQL.Attn_Get(user, day, day);
                Assert.Equal(new object[] { "0", whole, "08:05", "12:00", "13:20", "17:10", "7:45", "0:00", "7:45", "1:20", "0:00", "0:00", "" },
                    Values(Assert.Single(sheet.Rows.Cast<DataRow>()), "ShiftNo", "ScheduleID", "In1", "Out1", "In2", "Out2", "WorkHour", "OT", "Total", "Break", "LateIn", "EarlyOut", "MissPunch"));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "ts_t_planner", "plannerfield", "auditdata" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsSQL.Schedule_Remove(morning);
                clsSQL.Schedule_Remove(afternoon);
                clsSQL.Schedule_Remove(whole);
            }
        }

        [Fact]
        public void ARosterCalendarDayTakesItsShiftsInARangeRunAndADayWithoutAPlanKeepsTheDayBeforesInEveryRun()
        {
            Connect();
            string morning = new Random().Next(100000, 499999).ToString(), afternoon = (int.Parse(morning) + 500000).ToString(), roster = "R" + morning;
            string user = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime day = new DateTime(2033, 5, 17), next = day.AddDays(1), monday = day.AddDays(-1), sunday = day.AddDays(5);
            try
            {
                // 08:00-12:00 and 13:00-17:00; the user's roster (users.DutyGroup) gives the 17th both (winRosterBatch's s17, so17), the 18th nothing.
                Assert.True(clsSQL.Schedule_Create(morning, "Morning", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(morning, new[] { "sche_in", "sche_out" }, new[] { "480", "720" }));
                Assert.True(clsSQL.Schedule_Create(afternoon, "Afternoon", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(afternoon, new[] { "sche_in", "sche_out" }, new[] { "780", "1020" }));
                Assert.True(clsSQL.User_InsertUserInfo(user, "Rose", "", 0, true, "0", roster));
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord(roster, day, "s17='" + morning + "', so17='" + afternoon + "'"));
                foreach (DateTime d in new[] { day, next })
                    foreach (string t in new[] { "08:05", "12:00", "13:20", "17:10" })
                        Assert.True(clsSQL.AuditData_Create("SN7", user, "1", d.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));
                object[][] split = { new object[] { "0", morning, "08:05", "12:00", "" }, new object[] { "1", afternoon, "13:20", "17:10", "" } };

                // The sheet's Generate of the 18th alone: the 17th's two shifts, each with its punches.
                clsFuncs.ProcessAutoGeneratev3(user, next, next);
                Assert.Equal(split, clsSQL.Attn_Get(user, next, next).Rows.Cast<DataRow>().Select(r => Values(r, "ShiftNo", "ScheduleID", "In1", "Out1", "In2")).ToArray());

                // The user panel's regenerate over the week (pnlUser.Buttons' values): the 17th and the 18th the same two rows.
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                using (DataTable planner = clsSQL.Planner_Get(monday, sunday))
                    clsFuncs.RegenerateAttendanceSheet(clsSQL.Sche_All_Get(), null, users, clsSQL.Attn_Get_Sche(monday, sunday), planner, clsSQL.AttnSheet_GetAuditData(user, monday, sunday),
                        users.Rows.Add(user), monday, sunday, new int[3], false);
                Assert.Equal(split.Concat(split), clsSQL.Attn_Get(user, day, next).Rows.Cast<DataRow>().Select(r => Values(r, "ShiftNo", "ScheduleID", "In1", "Out1", "In2")));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "auditdata", "users" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @r", P("@r", roster));
                clsSQL.Schedule_Remove(morning);
                clsSQL.Schedule_Remove(afternoon);
            }
        }

        [Fact]
        public void AWeeklySchedulesRestDaysAreNoAbsenceAndTakeTheScheduleInARunOfTheirOwn()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString(), user = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime saturday = new DateTime(2031, 10, 4), sunday = saturday.AddDays(1);
            try
            {
                // A weekly schedule, 09:00-18:00 every day (pnlSchedule's week grid), grace in 10, out 5;
                // its day type grid makes Saturday and Sunday rest days.
                Assert.True(clsSQL.Schedule_Create(sche, "Week", "", 0));
                Assert.True(clsSQL.Schedule_Weekly_Create(sche));
                for (int d = 0; d < 7; d++)
                    Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, d.ToString(), new[] { "MIN_IN", "MIN_OUT" }, new[] { "09:00", "18:00" }));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "GraceIn", "GraceOut" }, new[] { "10", "5" }));
                foreach (string d in new[] { "6", "0" })
                    Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, d, new[] { clsSQL.ScheduleWeekday_DayType }, new[] { "1" }));
                // The user works it from Monday to Friday (the user roster's days); Saturday 10:00 to 12:00.
                for (int d = 1; d <= 5; d++) Assert.True(clsSQL.Planner_Create(user, saturday.AddDays(d - 6), sche));
                foreach (string t in new[] { "10:00", "12:00" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", saturday.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));

                // Generate of Saturday and Sunday alone: both carry Friday's schedule; a rest day has no
                // scheduled work, so Saturday's 2:00 are overtime, and neither day is late or absent.
                clsFuncs.ProcessAutoGeneratev3(user, saturday, sunday);
                DataTable sheet = clsSQL.Attn_Get(user, saturday, sunday);
                Assert.Equal(new object[] { sche, "0:00", "2:00", "0:00", "0:00", "" }, Values(sheet.Rows[0], "ScheduleID", "WorkHour", "OT", "LateIn", "EarlyOut", "Absent"));
                Assert.Equal(new object[] { sche, "0:00", "0", "" }, Values(sheet.Rows[1], "ScheduleID", "WorkHour", "WorkDays", "Absent"));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "ts_t_planner", "auditdata" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void ADailyScheduleSavedByItsPanelIsLoadedBackAndGenerated()
        {
            Connect();
            string sche = new Random().Next(100000, 999999).ToString(), user = "Y" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime wednesday = new DateTime(2031, 10, 8);
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Daily", "", 1));
                Assert.True(clsSQL.Schedule_Daily_Create(sche));
                // pnlScheduleDaily's save (callWebServiceDailySaveData) compares with these columns of the week days and settings it loads.
                DataTable weekdays = clsSQL.Schedule_GetScheduleWeekday(sche), settings = clsSQL.Schedule_GetScheduleSettings(sche);
                Assert.Equal(new object[] { "", "", "" }, Values(weekdays.Rows[3], "GraceIn", "GraceOut", "GraceOTDone"));
                Assert.Equal(new object[] { "", "", "" }, Values(settings.Rows[0], "InRoundValue", "InRoundBy", "GraceOTDone"));
                // Its writes for Wednesday's row (the grid's fourth) changed to 08:00-17:00, lunch 12:00-13:00, and for
                // the changed rules: the first punch rounded up (1) to a quarter, grace in 5, out 10, done 3.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, "3", new[] { "InTime", "BreakTime", "ResumeTime", "OutTime", "OTTime", "OT2Time" }, new[] { "08:00", "12:00", "13:00", "17:00", "", "" }));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new List<string> { "InRoundValue", "InRoundBy", "GraceIn", "GraceOut", "GraceOTDone" }, new List<string> { "15", "1", "5", "10", "3" }));

                // Its load (genCode1's grid, SetControlData) and the next save's comparison.
                Assert.Equal(new object[] { "08:00", "17:00", "08:00" }, Values(clsSQL.Schedule_GetScheduleWeekday_Daily(sche, "").Rows[3], "InTime", "OutTime", "GraceIn"));
                Assert.Equal(new object[] { "15", "1", "5", "10", "3", "15", "3" }, Values(clsSQL.Schedule_GetScheduleSettings(sche).Rows[0], "RoundIn", "RoundInType", "GraceIn", "GraceOut", "GraceDone", "InRoundValue", "GraceOTDone"));

                // Generate of a user planned on it: 08:07 rounds up to 08:15, past 08:00 and the grace, so 0:15 late;
                // 08:15-12:00 and 13:00-16:40 are 7:25 of the 8:00 scheduled; 16:40 is 0:20 before 17:00, past the grace.
                Assert.True(clsSQL.Planner_Create(user, wednesday, sche));
                foreach (string t in new[] { "08:07", "12:00", "13:00", "16:40" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", wednesday.ToString("yyyy-MM-dd ") + t + ":00", "0", "0", "", "", ""));
                clsFuncs.ProcessAutoGeneratev3(user, wednesday, wednesday);
                Assert.Equal(new object[] { "08:15", "7:25", "0:00", "0:15", "0:20", "" }, Values(clsSQL.Attn_Get(user, wednesday, wednesday).Rows[0], "InTime", "WorkHour", "OT", "LateIn", "EarlyOut", "Absent"));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "ts_t_planner", "auditdata" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void TheDownloadReadsTheTimeOfTheLastRecordItKept()
        {
            Connect();
            string user = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsSQL.AuditData_Create("SN9", user, "1", "2031-10-02 07:45:00", "0", "0", "", "", ""));
                string id = clsCommon.SQLGetSingleRecord("SELECT id FROM auditdata WHERE userid = @u", P("@u", user));
                // winDownloadAtt's resume point: the stored record's TransDateTime (and LatestLogTime).
                DataRow row = clsSQL.AuditData_GetByID(id).Rows[0];
                Assert.Equal(new DateTime(2031, 10, 2, 7, 45, 0), clsCommon.ToDateTime(row["TransDateTime"].ToString()));
                Assert.Equal(new DateTime(2031, 10, 2, 7, 45, 0), clsCommon.ToDateTime(row["LatestLogTime"].ToString()));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", P("@u", user)); }
        }

        [Fact]
        public void TheSheetsPayslipTakesTheDayTypesThatCount()
        {
            Connect();
            // AttendanceSheet's payslip flags: rows 0 to 3 of the day types, X 1 when the day type counts (the schema's four all count).
            DataTable dayTypes = clsSQL.DayType_Get();
            Assert.Equal(new[] { "1", "1", "1", "1" }, Enumerable.Range(0, 4).Select(y => dayTypes.Rows[y]["X"].ToString()));
        }

        [Fact]
        public void APayrollExportsChosenUsersAreReadUnderItsNames()
        {
            Connect();
            string user = "Y" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // ReadFromFile's import of a new user: the user, then its first name and employee ID.
                Assert.True(clsSQL.User_InsertUserInfo(user, "Ann Lee", "", 0, true, "0", ""));
                Assert.True(clsSQL.User_UpdateUserRead(user, true, false, false, true, false, false, "Ann Lee", "Ann", "", "E77", "", "", ""));
                // winPayrollUS, winPayrollSA and winPayrollHK read the chosen users so.
                Assert.Equal(new object[] { user, "E77", "Ann Lee", user, "Ann Lee", "Ann", "E77" },
                    Values(clsSQL.User_GetTransferList_New(user).Rows[0], "TransferID", "IDCode", "UserName", "fEnrollNumber", "fName", "sFirstName", "sEmployeeNo"));
            }
            finally { clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user)); }
        }

        [Fact]
        public void ANewUsersSheetFromTheAddScreenStartsOnTheIssueDate()
        {
            Connect();
            string sche = "955541", user = "AT95541", roster = "AT95541";
            DateTime start = new DateTime(2026, 12, 1), end = new DateTime(2026, 12, 31), issue = new DateTime(2026, 12, 10);
            try
            {
                // The user's roster gives 08:00-17:00 every day of December; punches 08:00 and 17:00 on the 5th and the 11th.
                Assert.True(clsSQL.Schedule_Create(sche, "Day", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "sche_out" }, new[] { "480", "1020" }));
                Assert.True(clsSQL.User_InsertUserInfo(user, user, "", 0, true, "0", user));
                foreach (DateTime d in clsFuncs.EachDay(start, end)) Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord(roster, d, "s" + d.Day + "='" + sche + "'"));
                foreach (string t in new[] { "05 08:00", "05 17:00", "11 08:00", "11 17:00" })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", "2026-12-" + t + ":00", "0", "0", "", "", ""));

                // winAddNew's AddAttendanceRow over the period: its user row, its loop from the issue date, the regenerate, the recalculation.
                DataTable users = new DataTable();
                foreach (string c in new[] { "UserID", "DutyGroup", "PayClass", "dtValidFrom", "dtValidTo" }) users.Columns.Add(c);
                DataRow row = users.Rows.Add(user, roster, "", issue.ToString(), issue.AddYears(1).ToString());
                int[] iSche = new int[1];
                bool[] existed = new bool[3];
                bool open = false;
                using (DataTable all = clsSQL.Roster_All_Get(roster), sches = clsSQL.Sche_All_Get(), planner = clsSQL.Planner_Get(start, end), attn = clsSQL.Attn_Get_Sche(start, end))
                {
                    foreach (DateTime d in clsFuncs.EachDay(issue, end))
                    {
                        iSche = AttendanceAlgorithm.GetCurrentSchedule(user, d, all, users, planner, attn, iSche, ref existed, ref open);
                        clsFuncs.CreateNewAttendanceRow(all, planner, users, attn, user, d, iSche, false, existed, open);
                    }
                    clsFuncs.RegenerateAttendanceSheet(sches, all, users, clsSQL.Attn_Get(user, start, end), planner, clsSQL.AttnSheet_GetAuditData(user, start, end), row, start, end, iSche, false);
                    DataTable sheet = clsSQL.Attn_Get(user, start, end);
                    foreach (DateTime d in clsFuncs.EachDay(issue, end)) clsFuncs.ReCalculateAttendanceSheet(sches, all, users, sheet, planner, user, d, iSche, false);
                }
                // The 10th to the 31st: 22 days, none before; the 11th's 08:00-17:00 are its 9:00.
                Assert.Equal(22, clsSQL.Attn_Get(user, start, end).Rows.Count);
                Assert.Equal(new object[] { "08:00", "17:00", "9:00" }, Values(clsSQL.Attn_Get(user, issue.AddDays(1), issue.AddDays(1)).Rows[0], "In1", "Out1", "WorkHour"));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "auditdata", "users" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @r", P("@r", roster));
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void TheUserPanelsRegenerateGivesTheLastNightShiftItsMorningPunchAndNoOlderSlot()
        {
            Connect();
            string sche = "955542", day = "955543", user = "AT95542";
            DateTime mon = new DateTime(2031, 9, 8), tue = mon.AddDays(1);
            try
            {
                // 22:00 to 06:00 on Monday and Tuesday, 08:00 to 17:00 on Wednesday; Monday 21:55 to Tuesday 06:03, Tuesday 22:10 to Wednesday 05:40,
                // Wednesday's 07:30 (nearer its 08:00 than the night's end); Tuesday still holds In2/Out2 23:00/23:30 of an earlier run whose punches are gone.
                Assert.True(clsSQL.Schedule_Create(sche, "Night", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "sche_out" }, new[] { "1320", "360" }));
                Assert.True(clsSQL.Schedule_Create(day, "Day", "", 0));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(day, new[] { "sche_in", "sche_out" }, new[] { "480", "1020" }));
                Assert.True(clsSQL.Planner_Create(user, mon, sche));
                Assert.True(clsSQL.Planner_Create(user, tue, sche));
                Assert.True(clsSQL.Planner_Create(user, tue.AddDays(1), day));
                foreach (DateTime punch in new[] { mon.AddMinutes(1315), tue.AddMinutes(363), tue.AddMinutes(1330), tue.AddMinutes(1780), tue.AddMinutes(1890) })
                    Assert.True(clsSQL.AuditData_Create("SN7", user, "1", punch.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "", "", ""));
                clsSQL.Attn_Sheet_UpdateMultiRecord(user, tue, "0", new[] { "In2", "Out2" }, new[] { "23:00", "23:30" });

                // pnlUser.Buttons' calls over Monday and Tuesday: its user row, iYear { -1, -1, -1 }, iMonthIndex new int[3].
                DataTable users = new DataTable();
                foreach (string c in new[] { "UserID", "rosterName", "payClass", "issueDate", "expiryDate" }) users.Columns.Add(c);
                DataRow row = users.Rows.Add(user, "", "", "", "");
                int[] year = { -1, -1, -1 };
                using (DataTable sches = clsSQL.Sche_All_Get(), planner = clsSQL.Planner_Get(mon, tue), original = clsSQL.Attn_Get_Sche(mon, tue))
                {
                    clsFuncs.GenerateAttendanceRow(null, planner, users, original, user, mon, tue, "", "", year, false);
                    clsFuncs.RegenerateAttendanceSheet(sches, null, users, original, planner, clsSQL.AttnSheet_GetAuditData(user, mon, tue), row, mon, tue, new int[3], false);
                    using (DataTable sheet = clsSQL.Attn_Get(user, mon, tue))
                        foreach (DateTime d in new[] { mon, tue }) clsFuncs.ReCalculateAttendanceSheet(sches, null, users, sheet, planner, user, d, year, false);
                }
                // Tuesday 22:10 to 05:40: 7:30 of the 8:00, 22:10 - 22:00 = 0:10 late, 06:00 - 05:40 = 0:20 early, no pair open.
                Assert.Equal(new object[] { "22:10", "05:40", "7:30", "0:00", "0:10", "0:20", "" },
                    Values(clsSQL.Attn_Get(user, tue, tue).Rows[0], "In1", "Out1", "WorkHour", "OT", "LateIn", "EarlyOut", "MissPunch"));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "ts_t_planner", "plannerfield", "auditdata" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @u", P("@u", user));
                clsSQL.Schedule_Remove(sche);
                clsSQL.Schedule_Remove(day);
            }
        }

        [Fact]
        public void AReadingAddedOnTheHealthScreeningWindowTakesItsUserDateAndTimeAndIsSavedAsNew()
        {
            Connect();
            string user = "1250002";
            DateTime day = new DateTime(2026, 3, 2);
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO healthscreening (Id, UserId, LogDate, Time, Temperature, Mask) VALUES (1250002, @u, '2026-03-02', '08:15', '36.6', 'Yes')", P("@u", user)));
                DataTable dtAll = AppLib.Data.Function.HealthScreening_Get(day, false);
                // winTemperature.btnAdd_Click (winTemperature.xaml.cs:453) on the Logs copy of the day's table.
                DataTable logs = dtAll.Clone();
                logs.Rows.Add(0, 0, user, day.ToString("yyyy-MM-dd"), "09:30", "", "", false, "", "", "");
                DataRow added = logs.Rows[0];
                Assert.Equal(new object[] { user, day, "09:30", "", "I" }, new object[] { added["UserId"], added["Date"], added["Time"], added["Temperature"], added["Operation"] });
                // ApplyChanged: the stored reading is no insert and is found again by its LogPersonId.
                DataRow stored = dtAll.Select("UserId = '" + user + "'")[0];
                Assert.NotEqual("I", stored["Operation"].ToString());
                Assert.Equal("36.6", dtAll.Select("UserID = '" + stored["LogPersonId"] + "'")[0]["Temperature"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM healthscreening WHERE UserId = @u", P("@u", user));
            }
        }

        [Fact]
        public void TheJobListShowsEachPunchsDeviceClockingAndRemark()
        {
            Connect();
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, MachineNo, SerialNo) VALUES (1310001, 's38 Front Gate', 7, 'S38AN01')");
                Assert.True(clsSQL.AuditData_Create("S38AN01", "1310001", "1", "2026-03-02 09:30:00", "0", "2", "", "", "Site visit"));
                // winJobList.LoadData (winJobList.xaml.cs:99-139) on the user and day that Attendance.JobChange passes.
                DataRow d = clsSQL.JobList_Get("1310001", new DateTime(2026, 3, 2)).Rows[0];
                Assert.Equal(new object[] { 1310001, 7, "s38 Front Gate", "09:30", "Site visit", 0 },
                    new object[] { Convert.ToInt32(d["DeviceID"]), clsCommon.ToInt(d["MachineNo"]), d["DeviceName"].ToString(), d["Clocking"].ToString(), d["Remark"].ToString(), Convert.ToInt32(d["IsManual"]) });
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = '1310001'");
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = 1310001");
            }
        }

        [Fact]
        public void TheJobListStillShowsTheDaysPunchesAfterOneOfTheirDevicesWasRemoved()
        {
            Connect();
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, MachineNo, SerialNo) VALUES (1405001, 's38t Kept Gate', 3, 'S38TA01'), (1405002, 's38t Old Gate', 4, 'S38TA02')");
                Assert.True(clsSQL.AuditData_Create("S38TA02", "1405001", "1", "2026-03-03 08:00:00", "0", "0", "", "", ""));
                Assert.True(clsSQL.AuditData_Create("S38TA01", "1405001", "1", "2026-03-03 17:00:00", "1", "0", "", "", ""));
                // DeviceFunc.RemoveDevice's last step takes the old gate out; its punch stays.
                Assert.True(clsFuncs.RemoveDeviceAndDeviceStatus(1405002));
                // winJobList.LoadData (winJobList.xaml.cs:119-126) reads every punch's IsManual and DeviceID with Convert.ToInt32;
                // one throw leaves the dialog with no rows.
                var read = clsSQL.JobList_Get("1405001", new DateTime(2026, 3, 3)).Rows.Cast<DataRow>()
                    .Select(d => Convert.ToInt32(d["IsManual"]) + "/" + Convert.ToInt32(d["DeviceID"]) + "/" + d["DeviceName"]).ToList();
                Assert.Equal(new[] { "0/0/", "0/1405001/s38t Kept Gate" }, read);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = '1405001'");
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID IN (1405001, 1405002)");
            }
        }

        [Fact]
        public void TheTemplateDetailsPanelShowsItsTemplatesLastUpdateAndLogTarget()
        {
            Connect();
            string user = SystemSettings.SystemUserName;
            SystemSettings.SystemUserName = "s38 clerk";
            // winTemplate.InsertNewDetails makes the template the details panel opens.
            long id = clsSQL.ExportAttn_Template_Create(clsLocale.EnID, "s38 details " + Guid.NewGuid().ToString("N").Substring(0, 6));
            try
            {
                // pnlTemplateDetails2.LoadInfo (pnlTemplateDetails2.xaml.cs:165-176) in Details mode.
                DataRow row = clsSQL.ExportAttn_Template_Get(id.ToString(), "Details").Rows[0];
                string lastUpdate = clsFuncs.Process_DateTime(clsCommon.ToDateTime(row["UpdateDate"].ToString()), row["UpdateUser"].ToString(), true, true);
                Assert.EndsWith(" - s38 clerk", lastUpdate);
                Assert.Equal(id + "|EnID|", row["TargetID"].ToString() + "|" + row["TargetType"].ToString() + "|");
            }
            finally
            {
                SystemSettings.SystemUserName = user;
                clsCommon.SQLUpdateCommand("DELETE FROM exporttemplate WHERE TemplateID = @id", P("@id", id));
            }
        }

        private static object[] Values(DataRow row, params string[] columns)
        {
            return Array.ConvertAll(columns, c => (object)row[c].ToString());
        }
    }
}
