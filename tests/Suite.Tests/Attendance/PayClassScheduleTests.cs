/*
 * Tests the pay-class side of the schedule tables through clsSQL and clsFuncs, as the attendance
 * windows call them. It covers creating a pay class (a schedule of type 3 plus its pay-class
 * record), listing, renaming and removing it, the settings names its Apply saves under against
 * those its loader reads, and how MaxOT is stored and shown. It also checks that a schedule
 * planned only as a second shift counts as in use. Connect sets the shared database settings, and
 * every test uses fixed ids that it removes in finally.
 */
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
    /// <summary>The attendance tree's pay classes as winNewSchedule and pnlPayClass call AppLib, and a schedule planned as a later shift, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class PayClassScheduleTests
    {
        private static void Connect()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void APayClassIsListedCheckedAndRemovedWhereAddPayClassWritesIt()
        {
            Connect();
            try
            {
                // "PayClass" opens in frmSchedule: the pay class name check, then CreateSchedule(…, 3).
                Assert.False(clsSQL.PayClass_CheckNameExisted("AT957Pay"));
                // && skips the pay-class record when the schedule create fails, and both must
                // succeed.
                Assert.True(clsSQL.Schedule_Create("957101", "AT957Pay", "", 3) && clsSQL.Schedule_PayClass_Create("957101"));
                // The tree's node (f_*), pnlAttendance's list, pnlUserPayClass's picker (PayClassID, Name) and pnlUserRoster's combo (iCode, sDescription).
                DataRow row = clsSQL.PayClass_Get().Select("PayClassID = '957101'").Single();
                // The same id and name appear under three column pairs, one pair per reader, so
                // each reader finds them under its own column names.
                Assert.Equal("957101 AT957Pay 957101 AT957Pay 957101 AT957Pay", string.Join(" ", new[] { "f_Index", "f_Name", "PayClassID", "Name", "iCode", "sDescription" }.Select(c => row[c])));
                Assert.True(clsSQL.PayClass_CheckNameExisted("AT957Pay"));
                // The users' pay class combo (pnlUser, AddNewUser, winMultipleChange), then the tree's Rename.
                Assert.Contains(clsFuncs.List_GetAllPayClass(), c => c.iValue == 957101 && c.sDisplay == "AT957Pay");
                // Renames the class from AT957Pay to AT957Pay2; the name check that follows finds
                // the new name.
                Assert.True(clsFuncs.Update_ScheduleInformation("AT957Pay2", "AT957Pay", "PayClass", "957101", "AT957Pay", "Rename"));
                Assert.True(clsSQL.PayClass_CheckNameExisted("AT957Pay2"));
                Assert.True(clsSQL.PayClass_Remove("957101"));
                // Removing the pay class also takes away its schedule row, so the remove in
                // finally finds nothing left.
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
                // The overtime step strips the stored MaxOT's last character before it compares.
                string maxOT = row.Rows[0]["MaxOT"].ToString();
                // A fresh pay class's MaxOT, minus its last character, reads 0.00, so the stored
                // default carries one more trailing character.
                Assert.Equal("0.00", maxOT.Remove(maxOT.Length - 1, 1));

                // Each name the Apply (pnlPayClass.SaveRounding, .RecordUpdate, pnlPay's General tab) saves and compares under, with the one pnlPayClass.LoadSettings loads it under.
                var names = new Dictionary<string, string> { [Col.SCHEDULESETTINGS_GENERAL_WORKROUNDINGUNIT] = "RoundWork", [Col.SCHEDULESETTINGS_GENERAL_OVERTIMEROUNDINGUNIT] = "RoundOvertime",
                    [Col.SCHEDULESETTINGS_GENERAL_WORKROUNDING] = "RoundWorkForm", [Col.SCHEDULESETTINGS_GENERAL_OVERTIMEROUNDING] = "RoundOvertimeForm",
                    [Col.SCHEDULESETTINGS_GENERAL_COMMINGOTBEGINWINDOW] = "FirstHeader", [Col.SCHEDULESETTINGS_GENERAL_COMMINGOTENDWINDOW] = "FirstFooter",
                    [Col.SCHEDULESETTINGS_GENERAL_GOINGOTBEGINWINDOW] = "LastHeader", [Col.SCHEDULESETTINGS_GENERAL_GOINGOTENDWINDOW] = "LastFooter",
                    [Col.SCHEDULESETTINGS_GENERAL_COMMINGOTROUNDTIME] = "FirstReportHeader", [Col.SCHEDULESETTINGS_GENERAL_GOINGOTROUNDTIME] = "LastReportHeader",
                    [Col.SCHEDULESETTINGS_SPECIFIC_AUTOUSESIMPLESCHEDULED] = "IgnoreBreak", [Col.SCHEDULESETTINGS_SPECIFIC_AUTODEDUCTIONTICKED] = "AutoDeduction",
                    [Col.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIMETICKED] = "AutoAddition", [Col.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMOT] = "DeductBreakFromOT",
                    [Col.SCHEDULESETTINGS_SPECIFIC_OVERTIMEEXCEED] = "OvertimeExceed", [Col.SCHEDULESETTINGS_SPECIFIC_DEDUCTBREAKFROMWORK] = "DeductBreakFromWork",
                    [Col.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEEXCEED] = "TotalWorkExceed", [Col.SCHEDULESETTINGS_SPECIFIC_AUTOADDTIME] = "AutoAddTime",
                    [Col.SCHEDULESETTINGS_SPECIFIC_TOTALWORKSTIMEPASSEDLEAVEEARLY] = "WorkSurpassed", [Col.SCHEDULESETTINGS_GENERAL_SHORTTIMEROUNDINGUNIT] = Col.SCHEDULESETTINGS_GENERAL_SHORTTIMEROUNDINGUNIT,
                    [Col.SCHEDULESETTINGS_GENERAL_SHORTTIMEROUNDING] = "RoundShortType", ["AddOvertimeFrom"] = "WorkExceeds",
                    ["TotalWorkAddOT"] = "DifferentialOvertime", ["RestdayDoubleTime"] = "DoubleTime", ["OffdayDoubleTime"] = "DoubleTime_O", ["HolidayDoubleTime"] = "DoubleTime_H",
                    ["RestdayDeductBreakTime"] = "DoubleIgnore", ["OffdayDeductBreakTime"] = "DoubleIgnore_O", ["HolidayDeductBreakTime"] = "DoubleIgnore_H",
                    ["IOP"] = "InOutMethod", ["MaxWork"] = "MaxWorkHours", ["SepHours"] = "SeparationHours", ["LastOut"] = "LastOutTime" };
                // Every save name is a column of the loaded settings table, alongside the loader
                // names that the mapping points to.
                Assert.All(names.Keys, n => Assert.True(row.Columns.Contains(n), n));
                // A new pay class's rounding methods as pnlPayClass.LoadSettings puts them in cboRoundWork, cboRoundOvertime and cboRoundShort, which the round step reads with ToString().
                Assert.All(new[] { "RoundWorkForm", "RoundOvertimeForm", "RoundShortType" }, n => Assert.Equal("", row.Rows[0][n].ToString()));
                // Each setting saved with its own name as its value, as the steps' set lists reach Schedule_Settings_UpdateSingleRecord.
                Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord("957102", string.Join(", ", names.Keys.Select(n => n + " = '" + n + "'"))));
                DataRow loaded = clsSQL.Schedule_GetScheduleSettings("957102").Rows[0];
                // For every pair, the loader column must hold the save name. The short-time
                // rounding unit maps to itself.
                Assert.Equal(names.Keys, names.Keys.Select(n => loaded[names[n]].ToString()));
            }
            finally
            {
                clsSQL.Schedule_Remove("957102");
            }
        }

        [Fact]
        public void APayClasssMaxOTIsShownAsItsApplySavedIt()
        {
            Connect();
            try
            {
                Assert.True(clsSQL.Schedule_Create("1190004", "Pay2055", "", 3) && clsSQL.Schedule_PayClass_Create("1190004"));
                // Schedule_RecordUpdate's set list; pnlPayClass.LoadSettings drops the loaded MaxOT's last character.
                Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord("1190004", "MinOT = '30', MaxOT = '2.00'"));
                DataRow row = clsSQL.Schedule_GetScheduleSettings("1190004").Rows[0];
                string maxOT = row["MaxOT"].ToString();
                Assert.Equal("30 2.00", row["MinOT"] + " " + maxOT.Remove(maxOT.Length - 1, 1));
            }
            finally
            {
                clsSQL.Schedule_Remove("1190004");
            }
        }

        [Fact]
        public void APayClassMadeBeforeShowsTheMaxOTItsApplySavesSince()
        {
            Connect();
            try
            {
                // A pay class made before its MaxOT was saved as Max_OT keeps the MaxOT "0.000" it was made with.
                Assert.True(clsSQL.Schedule_Create("1200001", "Pay2056", "", 3) && clsCommon.SQLUpdateCommand("INSERT INTO schedulesetting (ScheduleID, Name, Value) VALUES (@id, 'MaxOT', '0.000')",
                    new Dictionary<string, object> { { "@id", "1200001" } }));
                // The update must reach that existing row: the loaded value, minus its last
                // character, then reads 01:30.
                Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord("1200001", "MaxOT = '01:30'"));
                string maxOT = clsSQL.Schedule_GetScheduleSettings("1200001").Rows[0]["MaxOT"].ToString();
                Assert.Equal("01:30", maxOT.Remove(maxOT.Length - 1, 1));
            }
            finally
            {
                clsSQL.Schedule_Remove("1200001");
            }
        }

        [Fact]
        public void ASchedulePlannedAsASecondShiftIsInUse()
        {
            Connect();
            DateTime day = new DateTime(2033, 3, 7);
            try
            {
                // Two ordinary schedules of type 0 to plan as the first and second shift.
                Assert.True(clsSQL.Schedule_Create("957201", "AT957First", "", 0) && clsSQL.Schedule_Create("957202", "AT957Second", "", 0));
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                // Plans 957201 as the first shift and 957202 as the second for one user on one
                // day.
                new global::Ingress.Attendance.UserDutySetBatch(new global::Ingress.Attendance.UserDutyPlanner { IsSche = true, Sche1 = "957201", Sche2 = "957202", Sche3 = "" }, "AT957001", day, day)
                    .SetData(users.Rows.Add("AT957001"));
                // A schedule that appears only in the second slot still counts as in use.
                Assert.True(clsSQL.Schedule_CheckInUsed("957202"));
            }
            finally
            {
                // Clears every row the batch wrote for the user before the two schedules are
                // removed.
                foreach (string table in new[] { "attendancesheet", "ts_t_planner", "plannerfield" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = 'AT957001'");
                clsSQL.Schedule_Remove("957201");
                clsSQL.Schedule_Remove("957202");
            }
        }
    }
}
