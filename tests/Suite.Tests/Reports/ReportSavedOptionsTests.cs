using System;
using System.Collections.Generic;
using System.Linq;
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

        internal static int NewSystemUser()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            return new Random().Next(100000, 999999);
        }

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
            Assert.True(Function.InsertReportSettingSelectedField(user, "0<@>01/12/2026 00:00<@>05/12/2026 23:59<@>False;True;5,6;<@>4,6<@>12,15<@>1<@>0<@>1", "AccessControlEvent"));

            EventLogReport o = new EventLogReport(user);

            Assert.False(o.bAllIngressus);
            Assert.True(o.bAllStand);
            Assert.Equal(new[] { "5", "6" }, o.IngressusList.Keys);
            Assert.False(o.bAllDoor);
            // pnlReport_AccessControl_Event: DoorSel.dtDoor (a copy), then wDoor adds (id, name, group)
            System.Data.DataTable doors = o.dtDoor.Copy();
            doors.Rows.Add("9", "Back door", "");
            Assert.Equal(new[] { "4", "6", "9" }, new[] { doors.Rows[0]["ControllerID"], doors.Rows[1]["ControllerID"], doors.Rows[2]["ControllerID"] });
            Assert.Equal("Back door", doors.Rows[2]["DoorName"]);
            Assert.Equal("", doors.Rows[2]["IntercomID"].ToString() + doors.Rows[2]["ControllerChannel"]);
            Assert.False(o.bAllUser);
            Assert.Equal(2, o.dtUser.Rows.Count);
            Assert.Equal("12", o.dtUser.Rows[0]["Badge_ID"]);
            Assert.Equal("", o.dtUser.Rows[0]["UserKeyID"].ToString() + o.dtUser.Rows[0]["WiegandNumber"]);
            Assert.Equal(1, o.CboOrderBy);
            Forget(user);
        }

        [Fact]
        public void DetailedETCSavedForAllUsersKeepsItsSortAndChecks()
        {
            int user = NewSystemUser();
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

        [Fact]
        public void DeviceActivityAndMonthlyStaffRosterOpenWithWhatTheirScreensSaved()
        {
            int user = NewSystemUser();
            Assert.True(Function.InsertReportSettingSelectedField(user, "1;01 Dec 2026;05 Dec 2026;0;2;1;SN9", "PTADReportNo"));
            Assert.True(Function.InsertReportSettingSelectedField(user, "1,2026-12-01,2026-12-05,All,2,1,1, ", clsLanguage.MonthlyStaffRoster));

            DeviceActivityReport device = new DeviceActivityReport(user);
            MonthlyStaffRosterReport roster = new MonthlyStaffRosterReport(user);

            Assert.False(device.bAllDevice);
            Assert.Equal("SN9", device.DeviceSerialNo);
            Assert.Equal(2, roster.CboOrderBy);
            Assert.True(roster.ChkScheCount);
            Forget(user);
        }
    }
}
