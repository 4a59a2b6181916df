using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;
using Col = Ingress.Attendance.DataTableColumn;

namespace Suite.Tests.Attendance
{
    /// <summary>The attendance tree's Add Schedule, Add Roster and pay classes as winNewSchedule and pnlPayClass call AppLib, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class PayClassScheduleTests
    {
        private static void Connect()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void AddScheduleMakesAScheduleAndAddRosterARoster()
        {
            Connect();
            try
            {
                // "Schedule" opens in frmCopySchedule: its checks, then CreateSchedule with the panel's type (0) and its week.
                Assert.False(clsSQL.Schedule_CheckExisted("957001") || clsSQL.Schedule_CheckNameExisted("AT957Sche"));
                Assert.True(clsSQL.Schedule_Create("957001", "AT957Sche", "", 0) && clsSQL.Schedule_Weekly_Create("957001"));
                // "Roster" opens in frmRoster: the roster's checks, then CreateRoster (type 0, its year by the week).
                Assert.False(clsSQL.Roster_CheckExisted("957002") || clsSQL.Roster_CheckNameExisted("AT957Roster"));
                Assert.True(clsSQL.Roster_Create("957002", "AT957Roster", "", 0) && clsSQL.Roster_Weekly_Create("957002"));

                Assert.Equal("0", clsSQL.Schedule_GetSingleRecord("957001", "ScheduleType"));
                Assert.Empty(clsSQL.PayClass_Get().Select("PayClassID = '957001'"));
                Assert.Single(clsSQL.Roster_Get("0").Select("RosterID = '957002'"));
                Assert.False(clsSQL.Schedule_CheckExisted("957002"));
            }
            finally
            {
                clsSQL.Schedule_Remove("957001");
                clsSQL.Roster_Remove("957002");
            }
        }

        [Fact]
        public void APayClassIsListedCheckedAndRemovedWhereAddPayClassWritesIt()
        {
            Connect();
            try
            {
                // "PayClass" opens in frmSchedule: the pay class name check, then CreateSchedule(…, 3).
                Assert.False(clsSQL.PayClass_CheckNameExisted("AT957Pay"));
                Assert.True(clsSQL.Schedule_Create("957101", "AT957Pay", "", 3) && clsSQL.Schedule_PayClass_Create("957101"));
                // The tree's node (f_*), pnlAttendance's list and pnlUserPayClass's picker (PayClassID, Name).
                DataRow row = clsSQL.PayClass_Get().Select("PayClassID = '957101'").Single();
                Assert.Equal("957101 AT957Pay 957101 AT957Pay", row["f_Index"] + " " + row["f_Name"] + " " + row["PayClassID"] + " " + row["Name"]);
                Assert.True(clsSQL.PayClass_CheckNameExisted("AT957Pay"));
                Assert.True(clsSQL.PayClass_Remove("957101"));
                Assert.False(clsSQL.Schedule_CheckExisted("957101"));
            }
            finally
            {
                clsSQL.Schedule_Remove("957101");
            }
        }

        [Fact]
        public void APayClasssApplyIsReadBackByItsLoader()
        {
            Connect();
            try
            {
                Assert.True(clsSQL.Schedule_Create("957102", "AT957Pay2", "", 3) && clsSQL.Schedule_PayClass_Create("957102"));
                DataTable row = clsSQL.Schedule_GetScheduleSettings("957102");
                // The Apply's rounding and exceed steps compare with Rows[0][each setting]; its overtime step strips MaxOT's last character.
                Assert.All(typeof(Col).GetFields().Where(f => !f.Name.EndsWith("DEFAULT") && !f.Name.EndsWith("TABLENAME")), f => Assert.True(row.Columns.Contains((string)f.GetValue(null)), f.Name));
                string maxOT = row.Rows[0]["MaxOT"].ToString();
                Assert.Equal("0.00", maxOT.Remove(maxOT.Length - 1, 1));

                // The three steps' set lists (pnlPayClass.5, .6 and pnlPay's General tab).
                var set = new Dictionary<string, string> { [Col.SCHEDULESETTINGS_GENERAL_WORKROUNDINGUNIT] = "30", [Col.SCHEDULESETTINGS_GENERAL_OVERTIMEROUNDING] = "2",
                    [Col.SCHEDULESETTINGS_GENERAL_COMMINGOTBEGINWINDOW] = "07:30", [Col.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEPASSEDLEAVEEARLY] = "08:00", ["MaxOT"] = "2.50",
                    ["IOP"] = "Just In And Out", ["MaxWork"] = "10:00", ["SepHours"] = "04:00", ["LastOut"] = "23:00" };
                Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord("957102", string.Join(", ", set.Select(s => s.Key + " = '" + s.Value + "'"))));

                // What LoadScheduleSettings reads (pnlPayClass.3:57-194).
                DataRow loaded = clsSQL.Schedule_GetScheduleSettings("957102").Rows[0];
                Assert.Equal(new[] { "30", "2", "07:30", "08:00", "2.50", "Just In And Out", "10:00", "04:00", "23:00" },
                    new[] { "RoundWork", "RoundOvertimeForm", "FirstHeader", "WorkSurpassed", "MaxOT", "InOutMethod", "MaxWorkHours", "SeparationHours", "LastOutTime" }.Select(n => loaded[n].ToString()));
            }
            finally
            {
                clsSQL.Schedule_Remove("957102");
            }
        }

        [Fact]
        public void ASchedulePlannedAsASecondShiftIsInUse()
        {
            Connect();
            DateTime day = new DateTime(2033, 3, 7);
            try
            {
                Assert.True(clsSQL.Schedule_Create("957201", "AT957First", "", 0) && clsSQL.Schedule_Create("957202", "AT957Second", "", 0));
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                new global::Ingress.Attendance.UserDutySetBatch(new global::Ingress.Attendance.UserDutyPlanner { IsSche = true, Sche1 = "957201", Sche2 = "957202", Sche3 = "" }, "AT957001", day, day)
                    .SetData(users.Rows.Add("AT957001"));
                Assert.True(clsSQL.Schedule_CheckInUsed("957202"));
            }
            finally
            {
                foreach (string table in new[] { "attendancesheet", "ts_t_planner", "plannerfield" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = 'AT957001'");
                clsSQL.Schedule_Remove("957201");
                clsSQL.Schedule_Remove("957202");
            }
        }
    }
}
