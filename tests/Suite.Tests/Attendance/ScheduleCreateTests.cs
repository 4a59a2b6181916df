/*
 * Checks how new schedules are created and how their saved settings read back. It covers the
 * seven-day weekly layout, a daily schedule's range times and overtime, and a flexible schedule's
 * rounding, breaks, overtime and devices. It also covers the device list that the multi-select box
 * ticks. Each test sets the static SystemSettings to the local database and creates a schedule
 * under a random six-digit or fixed ID. It writes through the save calls a panel uses and asserts
 * on the names the panel loads from, which often differ from the names written. Schedule_Remove in
 * finally deletes each schedule.
 */
using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>A new schedule's week as the new-schedule window creates it, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class ScheduleCreateTests
    {
        /// <summary>
        /// Connection string shared by every test in this class.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ANewWeeklyScheduleHasSevenDaysWithTheRestDayOff()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // RestingDay is static; its current value is kept so finally can restore it.
            RestdaySelection restingDay = SystemSettings.RestingDay;
            // A random six-digit ID, from 100000 to 999998, so reruns seldom meet an earlier row.
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                // Friday is set before the week is built, because the new week's rest day follows
                // this setting.
                SystemSettings.RestingDay = RestdaySelection.Friday;
                // The last argument is 0 here; the daily tests pass 1 and the flexible ones pass
                // 2.
                Assert.True(clsSQL.Schedule_Create(sche, "Weekly", "", 0));
                Assert.True(clsSQL.Schedule_Weekly_Create(sche));

                DataTable week = clsSQL.Schedule_GetScheduleWeekday(sche);
                Assert.Equal(7, week.Rows.Count);
                // Sorted by Weekday, the only day type "1" is the sixth entry, Friday's slot; the
                // other six days are "0".
                Assert.Equal(new[] { "0", "0", "0", "0", "0", "1", "0" },
                    week.Rows.Cast<DataRow>().OrderBy(r => clsCommon.ToInt(r["Weekday"])).Select(r => r[clsSQL.ScheduleWeekday_DayType].ToString()).ToArray());
            }
            finally
            {
                SystemSettings.RestingDay = restingDay;
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void LayingOutTheWeekAgainKeepsTheDaysAlreadySet()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Daily", "", 1));
                // Weekday "2" gets day type 1 before the daily layout runs. Schedule_Daily_Create
                // must keep that value, not reset it.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, "2", new[] { clsSQL.ScheduleWeekday_DayType }, new[] { "1" }));
                Assert.True(clsSQL.Schedule_Daily_Create(sche));

                DataTable week = clsSQL.Schedule_GetScheduleWeekday(sche);
                Assert.Equal(7, week.Rows.Count);
                // Still seven rows, so the layout added none beside the day already present.
                Assert.Equal("1", week.Rows.Cast<DataRow>().Single(r => clsCommon.ToInt(r["Weekday"]) == 2)[clsSQL.ScheduleWeekday_DayType].ToString());
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void ADailySchedulesRangeTimesAreLoadedBackUnderTheNamesItsGridSavesThemFrom()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Daily", "", 1));
                // pnlScheduleDaily's save of the range grid's row.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, "list", new[] { "strWorking_IO", "strDone_IO" }, new[] { "08:00", "17:00" }));
                // The daily reader returns the range under strWorking, strDone and strBreak,
                // without the _IO suffix the save used. The "" argument is passed as the second
                // parameter.
                DataRow range = clsSQL.Schedule_GetScheduleWeekday_Daily(sche, "").Rows.Cast<DataRow>().Single();
                // ToString turns each cell into text, so the break, which was never saved,
                // compares as an empty string.
                Assert.Equal(new object[] { "08:00", "17:00", "" }, new[] { range["strWorking"], range["strDone"], range["strBreak"] }.Select(v => (object)v.ToString()).ToArray());
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void ADailySchedulesOvertimeIsReloadedUnderTheNamesItsPanelLoadsThem()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // A fixed ID; finally removes it so the next run can create it again.
            string sche = "1190001";
            try
            {
                // The && skips the daily layout if Schedule_Create fails, and either failure fails
                // the test.
                Assert.True(clsSQL.Schedule_Create(sche, "Daily2055", "", 1) && clsSQL.Schedule_Daily_Create(sche));
                // pnlScheduleDaily's overtime Apply (UpdateSchedule_Settings) drops the stored MaxOT's last character before it compares, then saves its boxes.
                string maxOT = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0]["MaxOT"].ToString();
                // A fresh schedule's MaxOT, less its final character, is "0.00", the value the
                // panel compares against.
                Assert.Equal("0.00", maxOT.Remove(maxOT.Length - 1, 1));
                // The names written here (MinOT, MaxOT, InTime, AddOT, DoubleTime, DoubleIgnore_O)
                // are not the names the load reads below.
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "MinOT", "MaxOT", "DiffOT_From", "InTime", "AddOT", "DoubleTime", "DoubleIgnore_O" },
                    new[] { "30", "02.00", "18:00", "Include In Time", "00:15", "Yes", "False" }));
                // Its load (SetControlData) ticks on "1" and drops MaxOAfterShift's last character.
                DataRow row = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0];
                string maxShift = row["MaxOAfterShift"].ToString();
                // The expected string traces each value through. MinOT 30 becomes MinOTAfterShift
                // 30, MaxOT 02.00 becomes MaxOAfterShift, and DiffOT_From 18:00 becomes
                // DiffOTTime_Start. "Include In Time" becomes InTimeFlag 1, AddOT 00:15 becomes
                // AddOTAfterShift, "Yes" becomes AbsentDouble 1 and "False" becomes OffDayIgnore
                // 0.
                Assert.Equal("30 02.00 18:00 1 00:15 1 0", string.Join(" ", row["MinOTAfterShift"], maxShift.Remove(maxShift.Length - 1, 1), row["DiffOTTime_Start"],
                    row["InTimeFlag"], row["AddOTAfterShift"], row["AbsentDouble"], row["OffDayIgnore"]));
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void AnExpandedDailySchedulesOvertimeIsLoadedAndComparedWithItsMaxOT()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = "1200002";
            // Schedule_DailyExpand_Create is found by name, so it must have a single overload, or
            // GetMethod throws an ambiguous-match error.
            System.Reflection.MethodInfo create = typeof(AppLib.Data.Function).GetMethod("Schedule_DailyExpand_Create");
            // One slot per parameter; all but the first, the schedule ID, stay null. For a
            // value-type parameter, Invoke passes null as that type's default.
            object[] args = new object[create.GetParameters().Length];
            args[0] = sche;
            try
            {
                // winNewSchedule.CreateSchedule's Add of a daily schedule from its expanded panel; pnlScheduleDaily's load and overtime Apply drop MaxOAfterShift's and MaxOT's last character.
                Assert.True(clsSQL.Schedule_Create(sche, "Daily2056", "", 1) && (bool)create.Invoke(null, args));
                DataRow row = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0];
                string maxShift = row["MaxOAfterShift"].ToString(), maxOT = row["MaxOT"].ToString();
                // The expanded layout's two maxima both read "0.00" once their last character is
                // dropped.
                Assert.Equal("0.00 0.00", maxShift.Remove(maxShift.Length - 1, 1) + " " + maxOT.Remove(maxOT.Length - 1, 1));
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void AFlexibleSchedulesRoundingBreakAndOvertimeAreReloadedUnderTheNamesItsPanelLoadsThem()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = "1090001";
            try
            {
                // Kind 2 and Schedule_Flexi_Create build a flexible schedule with its settings
                // row.
                Assert.True(clsSQL.Schedule_Create(sche, "Flexi2047", "", 2) && clsSQL.Schedule_Flexi_Create(sche));
                // pnlScheduleFlexi's Apply: UpdateRecord compares its rounding with the row's ID; UpdateSettings/UpdateSettings1 save a ticked box as Y.
                Assert.Equal("", clsSQL.Schedule_GetScheduleSettings(sche).Rows[0]["ID"].ToString());
                // Ticked boxes are saved as "Y". tb_round_tin, flexi_break, Break_Time and Max_OT
                // come back as RoundInMinute, FlexiBreak, DeductBreak and MaxOT.
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "tb_round_tin", "flexi_break", "Break_Time", "Ignore_Break", "Auto_Add_Break", "Max_OT" },
                    new[] { "5", "30", "1.00", "Y", "Y", "2.00" }));
                // Its load (pnlScheduleFlexi.LoadSettings) ticks on "1" (the automatic break on "0") and drops MaxOT's last character.
                DataRow row = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0];
                string maxOT = row["MaxOT"].ToString();
                // "Y" reads back as IgnoreBreak 1 but as AutoAddBreak 0, and MaxOT 2.00 returns
                // with one extra character.
                Assert.Equal("5 30 1.00 1 0 2.00", string.Join(" ", row["RoundInMinute"], row["FlexiBreak"], row["DeductBreak"], row["IgnoreBreak"], row["AutoAddBreak"], maxOT.Remove(maxOT.Length - 1, 1)));
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void AFlexibleSchedulesDeductBreakFromWorkIsComparedAndReloadedUnderTheNameItsApplySaves()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = "1470001";
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Flexi1470001", "", 2) && clsSQL.Schedule_Flexi_Create(sche));
                // pnlScheduleFlexi's Apply (UpdateSettings) saves the deduct-break-from-work box under Deduct_break_from_OT and compares with that column.
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "Deduct_break_from_OT" }, new[] { "1.50" }));
                // Its load (pnlScheduleFlexi.LoadSettings) fills the box from DeductBreakFromWork.
                DataRow row = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0];
                // Both columns read 1.50, so the column the Apply compares with and the column the
                // load fills from hold the same saved value.
                Assert.Equal("1.50 1.50", row["Deduct_break_from_OT"] + " " + row["DeductBreakFromWork"]);
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void AScheduleReopenedWithSavedDevicesTicksThemInTheDeviceBox()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Two devices with fixed IDs are inserted directly; this test creates no schedule.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, SerialNo) VALUES (1260001, 's38 gate a', 'S38A'), (1260002, 's38 gate b', 'S38B')");
            try
            {
                // The flexible schedule's Apply saves the picked devices by name (GetDeviceNames); on reopening,
                // MultiSelectComboBoxControl.GetDevice ticks the rows of Function.Device() whose InIDList is in that list
                // and shows their first column.
                DataRow[] picked = AppLib.Data.Function.Device().Select("InIDList in ('s38 gate a','s38 gate b')");
                // InIDList matches on the device names, while the first column returns the
                // DeviceIDs 1260001 and 1260002.
                Assert.Equal(new[] { "1260001", "1260002" }, picked.Select(r => r[0].ToString()).ToArray());
            }
            finally
            {
                // Deleted by the same two fixed IDs that were inserted.
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID IN (1260001, 1260002)");
            }
        }

        [Fact]
        public void AFlexibleSchedulesSavedDevicesAreReloadedTickedInItsDeviceBoxes()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = "1305001";
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Flexi2060", "", 2) && clsSQL.Schedule_Flexi_Create(sche));
                // pnlScheduleFlexi's Apply (UpdateRecord): the boxes' IDs "1305001,1305002" as names (GetDeviceNames), "all devices" as _ALL_.
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "dev_tin", "dev_tbreakout", "dev_tresume", "dev_tout", "dev_tot", "dev_tdone" },
                    new[] { "s38f gate a,s38f gate b", "_ALL_", "s38f gate b", "s38f gate a", "s38f gate a", "s38f gate b" }));
                // Its load (pnlScheduleFlexi.LoadSettings) hands DeviceIn.. to GetDevice, which keeps every row ticked for "All", else ticks the rows whose InIDList is listed.
                DataRow row = clsSQL.Schedule_GetScheduleSettings(sche).Rows[0];
                // _ALL_ comes back in DeviceBreak as "All", and the other five lists return
                // unchanged, including the comma list.
                Assert.Equal("s38f gate a,s38f gate b|All|s38f gate b|s38f gate a|s38f gate a|s38f gate b",
                    string.Join("|", row["DeviceIn"], row["DeviceBreak"], row["DeviceResume"], row["DeviceOut"], row["DeviceOT"], row["DeviceDone"]));
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }
    }
}
