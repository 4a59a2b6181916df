/*
 * Round-trips the saved options of many report screens through reportsetting. Each test stores the
 * string a panel's save would write, constructs that report's options class for the same system
 * user, and checks the fields it parses back. The separator differs per report (semicolons,
 * commas, "<@>", "|", "##" or the clsCommon separators). Several tests go on to feed the restored
 * values into the report's query, to show they select the same rows as the original picks.
 * NewSystemUser points SystemSettings at the database and picks the user ID, and Forget deletes
 * that user's saved options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The options the tardiness and wages report screens save, read back when they open again.</summary>
    [Collection("SystemSettings")]
    public class ReportSavedOptionsTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// Returns id when one is given, else a random six-digit ID. Either way it sets the
        /// database settings first, so every test calls it before any query.
        /// </summary>
        internal static int NewSystemUser(int id = 0)
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            return id != 0 ? id : new Random().Next(100000, 999999);
        }

        /// <summary>
        /// Removes every report's saved row for the user, since some tests save under more than one
        /// report name.
        /// </summary>
        internal static void Forget(int user)
        {
            clsCommon.SQLUpdateCommand("DELETE FROM reportsetting WHERE SystemUserID = @user", new Dictionary<string, object> { ["@user"] = user });
        }

        [Fact]
        public void SavedTardinessOptionsComeBackWithTheChosenUsers()
        {
            int user = NewSystemUser();
            // pnlReport_Tardiness saves its operator box's text ("<", the second of ">", "<", "="), which its load restores as an index.
            Assert.True(Function.InsertReportSettingSelectedField(user, "0;20261201;20261205;(12;),(15;);2;1;1;0;1;1;0;0;1;0;0;1;0;<;45", "Tardiness"));

            TardinessReport o = new TardinessReport(user);

            Assert.False(o.bAllUser);
            // Each bracketed entry becomes one dtUser row, whose Badge_ID is the text before its
            // semicolon.
            Assert.Equal(new[] { "12", "15" }, o.dtUser.Rows.Cast<System.Data.DataRow>().Select(r => r["Badge_ID"].ToString()));
            Assert.Equal(new DateTime(2026, 12, 1), DateTime.Parse(o.DateStart));
            Assert.Equal(2, o.CboOrderBy);
            Assert.Equal(1, o.CboDirection);
            Assert.True(o.ChkGroupByDept);
            Assert.True(o.ChkTardinessAbsent);
            Assert.True(o.ChkTardinessLateIn);
            Assert.False(o.RbAll);
            Assert.Equal(1, o.CboOperator);
            Assert.Equal("45", o.sTotal);
            Forget(user);
        }

        [Fact]
        public void TardinessSavedForAllUsersChoosesNoOne()
        {
            int user = NewSystemUser();
            // Compared with the string above, this one sets the leading field to 1, puts the
            // all-users text in the users field and changes the flags. The report takes it as all
            // users and builds no badge rows.
            Assert.True(Function.InsertReportSettingSelectedField(user, "1;20261201;20261205;All User(s);0;0;0;0;0;1;1;1;1;1;1;1;1;0;", "Tardiness"));

            TardinessReport o = new TardinessReport(user);

            Assert.True(o.bAllUser);
            Assert.Equal(0, o.dtUser.Rows.Count);
            Assert.Equal(1, o.CboDateSelectedIndex);
            Assert.True(o.RbAll);
            Forget(user);
        }

        [Fact]
        public void SavedGrossWagesOptionsComeBackWithTheChosenUsers()
        {
            int user = NewSystemUser();
            // Users are saved as JSON objects, which hold no commas, so splitting on commas still
            // yields two users.
            Assert.True(Function.InsertReportSettingSelectedField(user, "0,2026-11-01,2026-11-30,{\"UserID\":\"7\"},{\"UserID\":\"9\"},1,0,0,1,1,0", "GrossWagesReport"));

            GrossWagesReport o = new GrossWagesReport(user);

            Assert.False(o.bAllUser);
            Assert.Equal(2, o.dtUser.Rows.Count);
            Assert.Equal(new DateTime(2026, 11, 30), DateTime.Parse(o.DateEnd));
            Assert.Equal(1, o.CboOrderBy);
            Assert.False(o.ChkGroupByDept);
            Assert.True(o.ChkShowZeroHour);
            Assert.True(o.ChkRatePerHr);
            Assert.False(o.ChkJobCost);
            // A "*" in the users field reads as all users. The weekly report is saved under its
            // own name for the same system user.
            Assert.True(Function.InsertReportSettingSelectedField(user, "0,2026-11-01,2026-11-30,*,2,1", "WeeklyWagesReport"));
            WeeklyWagesReport weekly = new WeeklyWagesReport(user);
            Assert.True(weekly.bAllUser);
            Assert.Equal(2, weekly.CboOrderBy);
            Forget(user);
        }

        [Fact]
        public void SavedEventLogOptionsComeBackWithTheChosenEventsDoorsAndUsers()
        {
            int user = NewSystemUser();
            // Fields are split by "<@>": the flag, two date-times, then the event picks
            // "False;True;5,6;" (controller kind not all, standalone kind all, controller types 5
            // and 6). After those come doors 4 and 6, users 12 and 15, order 1 and two more flags.
            Assert.True(Function.InsertReportSettingSelectedField(user, "0<@>01/12/2026 00:00<@>05/12/2026 23:59<@>False;True;5,6;<@>4,6<@>12,15<@>1<@>0<@>1", "AccessControlEvent"));

            EventLogReport o = new EventLogReport(user);

            Assert.False(o.bAllIngressus);
            Assert.True(o.bAllStand);
            Assert.Equal(new[] { "5", "6" }, o.IngressusList.Keys);
            Assert.False(o.bAllDoor);
            // pnlReport_AccessControl_Event: DoorSel.dtDoor (a copy), then wDoor adds (id, name, group)
            System.Data.DataTable doors = o.dtDoor.Copy();
            // The added row fills ControllerID and DoorName from its first two values, while
            // IntercomID and ControllerChannel stay empty, so a picked door carries only its ID
            // and name.
            doors.Rows.Add("9", "Back door", "");
            Assert.Equal(new[] { "4", "6", "9" }, new[] { doors.Rows[0]["ControllerID"], doors.Rows[1]["ControllerID"], doors.Rows[2]["ControllerID"] });
            Assert.Equal("Back door", doors.Rows[2]["DoorName"]);
            Assert.Equal("", doors.Rows[2]["IntercomID"].ToString() + doors.Rows[2]["ControllerChannel"]);
            Assert.False(o.bAllUser);
            Assert.Equal(2, o.dtUser.Rows.Count);
            Assert.Equal("12", o.dtUser.Rows[0]["Badge_ID"]);
            // Restored users carry only the badge; the key and Wiegand columns stay empty.
            Assert.Equal("", o.dtUser.Rows[0]["UserKeyID"].ToString() + o.dtUser.Rows[0]["WiegandNumber"]);
            Assert.Equal(1, o.CboOrderBy);
            Forget(user);
        }

        [Fact]
        public void DetailedETCSavedForAllUsersKeepsItsSortAndChecks()
        {
            int user = NewSystemUser();
            // The users field holds "All", which is read as all users, followed by order 2,
            // direction 1 and the flags after them.
            Assert.True(Function.InsertReportSettingSelectedField(user, "0|01 Dec 2026|05 Dec 2026|All||2|1|1|0|0|1|0|1", "M8B"));

            DetailedETCReport o = new DetailedETCReport(user);

            Assert.True(o.bAllUser);
            Assert.Equal(2, o.CboOrderBy);
            Assert.Equal(1, o.CboDirection);
            Assert.True(o.ChkGroupByDept);
            Assert.True(o.ChkRatePerHr);
            Assert.True(o.ChkDetailedShort);
            Forget(user);
        }

        private static void Rows(string sql)
        {
            // Asserting the update's result makes a failed insert or delete fail the test at that
            // line.
            Assert.True(clsCommon.SQLUpdateCommand(sql, new Dictionary<string, object>()));
        }

        [Fact]
        public void TheDeviceActivitysSavedDevicesAndDatesComeBackAndListTheSameClockings()
        {
            // A fixed system user ID, which differs in its last digit from the other fixed-ID
            // tests here.
            int user = NewSystemUser(1230901);
            string serial = "S37.1230001";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The test writes its dates with dd/MM/yyyy and parses them back with DateTime.Parse,
            // so the culture is pinned here and restored in the finally block.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Two clockings on two serials that differ only in their last digit; only the
                // first serial is saved as the picked device.
                Rows("INSERT INTO auditdata (serialno, userid, checktime) VALUES ('S37.1230001', '1230001', '2058-12-05 08:00'), ('S37.1230002', '1230001', '2058-12-05 09:00')");
                // pnlReport_DeviceActivity.SaveSetting: date index|start|end (dd/MM/yyyy)|Regex.Escape(GetSelectedDevice())|order|direction
                DateTime from = new DateTime(2058, 12, 5), to = new DateTime(2058, 12, 6);
                // Regex.Escape turns the serial's dot into "\.", and the assert on DeviceSerialNo
                // shows the read strips both the escape and the quotes.
                Assert.True(Function.InsertReportSettingSelectedField(user, "0|" + from.ToString("dd/MM/yyyy") + "|" + to.ToString("dd/MM/yyyy") + "|"
                    + Regex.Escape("'" + serial + "'") + "|2|1", "PTADReportNo"));

                DeviceActivityReport o = new DeviceActivityReport(user);

                Assert.False(o.bAllDevice);
                Assert.Equal(serial, o.DeviceSerialNo);
                Assert.Equal(from, DateTime.Parse(o.DateStart));
                Assert.Equal(2, o.CboOrderBy);
                Assert.Equal(1, o.CboDirection);
                // the reopened panel's GetSelectedDevice and dates list the saved device's one clocking
                Assert.Equal(1, Function.Report_GetDeviceMovement("'" + o.DeviceSerialNo + "'", "EN", DateTime.Parse(o.DateStart), DateTime.Parse(o.DateEnd), false).Rows.Count);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                // The LIKE underscore matches exactly one character, so this covers both serials.
                Rows("DELETE FROM auditdata WHERE serialno LIKE 'S37.123000_'");
                Forget(user);
            }
        }

        [Fact]
        public void TheReservedAndCurrentStatusVisitorsSavedEmailAndMobileComeBackAndFindTheSameVisitors()
        {
            int user = NewSystemUser(1230902);
            try
            {
                // Two visitors with the same name, told apart only by e-mail and mobile number.
                Rows("INSERT INTO visitor (VisitorID, Name, Email, MobileNo, IsPrebook, PrebookDate, CheckIn) VALUES (1230001, 'S37 visitor', 's37@x', '0123001', 1, '2058-12-05 09:00', '2058-12-05 09:00'),"
                    + " (1230002, 'S37 visitor', 's37b@x', '0123002', 1, '2058-12-05 09:00', '2058-12-05 09:00')");
                // pnlReport_VMS: SaveSettingsReservedVisitorProfile (no ID card) and SaveSettingsCurrentStatus (no ID card, no e-mail)
                Assert.True(Function.InsertReportSettingSelectedField(user, "0##2058-12-05##2058-12-06##S37 visitor####s37@x##0123001", "'ReservedVisitorProfile'"));
                Assert.True(Function.InsertReportSettingSelectedField(user, "0##2058-12-05##2058-12-06##S37 visitor####0123002", "'CurrentStatus'"));

                ReservedVisitorReport reserved = new ReservedVisitorReport(user);
                CurrentStatusReport current = new CurrentStatusReport(user);

                Assert.Equal("s37@x", reserved.Email);
                Assert.Equal("0123001", reserved.MobileNo);
                Assert.Equal("0123002", current.MobileNo);
                DateTime from = DateTime.Parse(current.DateStart), to = DateTime.Parse(current.DateEnd);
                // The e-mail and mobile tell the visitors apart, so each query returns only the
                // visitor whose values were saved.
                Assert.Equal(new[] { "1230001" }, clsSQL.VMS_Report_PrebookProfile(from, to, reserved.Name, reserved.CompanyName, reserved.Email, reserved.MobileNo).Rows.Cast<DataRow>().Select(r => r["VisitorID"].ToString()));
                Assert.Equal(new[] { "1230002" }, clsSQL.VMS_Report_CurrentStatus(from, to, current.Name, current.CompanyName, current.MobileNo).Rows.Cast<DataRow>().Select(r => r["VisitorID"].ToString()));
            }
            finally
            {
                Rows("DELETE FROM visitor WHERE VisitorID IN (1230001, 1230002)");
                Forget(user);
            }
        }

        [Fact]
        public void TheDoorListingsPickedDoorsAreSavedByTheColumnsItsSaveReadsAndListTheSameDoors()
        {
            int user = NewSystemUser(1230903);
            try
            {
                Rows("INSERT INTO door (DoorID, DoorName, DoorNo) VALUES (1230001, 'S37 A', 1), (1230002, 'S37 B', 2), (1230003, 'S37 C', 3)");
                // DoorSelection.dtDoor as the panel opens with it, then wDoor's OK adds (id, name, group) for each door picked
                DataTable picked = new DoorListingReport(user).dtDoor.Copy();
                picked.Rows.Add("1230001", "S37 A", "");
                picked.Rows.Add("1230003", "S37 C", "");
                // pnlReport_Door.SaveSettings reads each pick's DoorIDKey, DoorNameKey and CenterNameKey, saves the IDs, then order, direction, group
                Assert.Equal(new[] { "S37 A", "S37 C" }, picked.Rows.Cast<DataRow>().Select(r => r[clsCommon.DoorNameKey] + r[clsCommon.CenterNameKey].ToString()));
                string doors = string.Join(clsCommon.RecordSeparator, picked.Rows.Cast<DataRow>().Select(r => r[clsCommon.DoorIDKey].ToString()));
                // The door IDs are joined by RecordSeparator, then come GroupSeparator, order 1
                // and direction 1 joined by RecordSeparator, GroupSeparator and group 0.
                Assert.True(Function.InsertReportSettingSelectedField(user, doors + clsCommon.GroupSeparator + "1" + clsCommon.RecordSeparator + "1" + clsCommon.GroupSeparator + "0", clsCommon.ContentName_DoorListing));

                DoorListingReport o = new DoorListingReport(user);

                Assert.False(o.bAllDoor);
                Assert.Equal(1, o.CboOrderBy);
                Assert.Equal(1, o.CboDirection);
                // DoorSelection.GetDoor reads each row's first column
                string reopened = string.Join(",", o.dtDoor.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                // With order 1 and direction 1, the listing returns the two picked doors with
                // 1230003 before 1230001, and leaves the unpicked 1230002 out.
                Assert.Equal(new[] { "1230003", "1230001" }, Function.Report_GetDoorListing(0, reopened, "0", "1", "1").Rows.Cast<DataRow>().Select(r => r["DoorID"].ToString()));
            }
            finally
            {
                Rows("DELETE FROM door WHERE DoorID BETWEEN 1230001 AND 1230003");
                Forget(user);
            }
        }

        [Fact]
        public void TheMonthlyRostersPickedDesignationsListTheirUsersAndComeBackAsSaved()
        {
            int user = NewSystemUser(1230904);
            try
            {
                // Three designations and three users on one roster with one scheduled day; only
                // the first two designations get picked.
                Rows("INSERT INTO designation (nDesignationID, sDsgDesignation) VALUES (1230001, 'S37A'), (1230002, 'S37B'), (1230003, 'S37C')");
                Rows("INSERT INTO roster (RosterID, RosterName) VALUES ('1230001', 'S37 roster')");
                Rows("INSERT INTO rostercalendar (RosterID, WorkDate, Name, Value) VALUES ('1230001', '2058-12-03', 'Schedule', 'S')");
                Rows("INSERT INTO users (UserID, Name, Designation, DutyGroup) VALUES ('1230001', 'S37 a', 'S37A', '1230001'), ('1230002', 'S37 b', 'S37B', '1230001'), ('1230003', 'S37 c', 'S37C', '1230001')");
                // MultiSelectComboBoxControl.GetDesignation renames the first column Column1 (shown, and what it ticks a saved pick by);
                // its DropDownClosed hands on Column2 as the pick, ReturnSelectedString "(A,B)"
                DataTable box = Function.GetDesignation();
                box.Columns[0].ColumnName = "Column1";
                DataRow[] rows = box.Select("Column1 IN ('S37A', 'S37B')");
                // picked is the Column2 values of the two rows in parentheses, the form the roster
                // query takes.
                string picked = "(" + string.Join(",", rows.Select(r => r["Column2"].ToString())) + ")";
                Func<string, IEnumerable<string>> users = designation => Function.Report_GetMonthlyStaffRoster(new DateTime(2058, 12, 1), new DateTime(2058, 12, 31), "'1230001'", designation, false, "0")
                    .Rows.Cast<DataRow>().Select(r => r["UserID"].ToString());
                // The third user, whose designation was not picked, is left out.
                Assert.Equal(new[] { "1230001", "1230002" }, users(picked));
                // pnlReport_MonthlyStaffRoster.SaveSettings
                Assert.True(Function.InsertReportSettingSelectedField(user, "0,2058-12-01,2058-12-31,All,1,0,1," + picked, clsLanguage.MonthlyStaffRoster));

                MonthlyStaffRosterReport o = new MonthlyStaffRosterReport(user);

                Assert.Equal(1, o.CboOrderBy);
                Assert.Equal(0, o.CboDirection);
                Assert.True(o.ChkScheCount);
                // GetDesignation ticks the rows whose "'" + Column1 + "');" is one of the entries it is given
                string[] ticked = box.Rows.Cast<DataRow>().Where(r => o.sDesignation.Split(',').Contains("'" + r["Column1"] + "');")).Select(r => r["Column2"].ToString()).ToArray();
                Assert.Equal(new[] { "1230001", "1230002" }, users("(" + string.Join(",", ticked) + ")"));
            }
            finally
            {
                // A string BETWEEN covers the three user IDs, since all three are seven characters
                // long.
                Rows("DELETE FROM users WHERE UserID BETWEEN '1230001' AND '1230003'");
                Rows("DELETE FROM rostercalendar WHERE RosterID = '1230001'");
                Rows("DELETE FROM roster WHERE RosterID = '1230001'");
                Rows("DELETE FROM designation WHERE nDesignationID BETWEEN 1230001 AND 1230003");
                Forget(user);
            }
        }
    }
}
