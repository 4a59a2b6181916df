/*
 * Checks that report options saved in reportsetting come back through each report's options class,
 * against a live MySQL database. Each test writes its settings with
 * InsertReportSettingSelectedField or SaveReportSettingsSelectedField under a system user ID and a
 * report name. It then constructs the options class for that user and compares the fields it
 * parses. The zone, remark and duty calendar tests also insert the rows the report would list, and
 * show that the lists return them. The finally blocks delete the settings and any rows made.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The saved options that the report panels restore when they open.</summary>
    [Collection("SystemSettings")]
    public class ReportOptionsTests
    {
        /// <summary>
        /// Shared by every test here; each test sets it into SystemSettings before touching the
        /// database.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void SavedZoneListingOptionsComeBackWithTheZoneTypesNames()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // 989060 serves as the system user, the zone type and the zone ID at once, which lets
            // one finally block clear all three.
            var p = new Dictionary<string, object> { ["@t"] = 989060 };
            try
            {
                // wZoneZoneType's picks are zone types; a zone of the same ID must not name them
                clsCommon.SQLUpdateCommand("INSERT INTO zonetype (ZoneTypeID, ZoneTypeName) VALUES (@t, 'Lift type'); INSERT INTO zone (ZoneID, ZoneName, ZoneTypeID) VALUES (@t, 'Lobby', 1)", p);
                // The asserts tie the leading 0 to bAllZone being false, 989060 to the one picked
                // zone type, 2 and 1 to order and direction, and the last 1 to ChkShowDevice.
                Assert.True(Function.InsertReportSettingSelectedField(989060, "0;989060;2;1;0;1", "Zone_Listing"));

                ZoneListingReport o = new ZoneListingReport(989060);

                Assert.False(o.bAllZone);
                // The name is the zone type's, not "Lobby" from the zone that shares the ID, so
                // the lookup goes by zone type.
                Assert.Equal("Lift type", o.ZoneList["989060"]);
                Assert.Equal(2, o.CboOrderBy);
                Assert.Equal(1, o.CboDirection);
                Assert.True(o.ChkShowDevice);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportsetting WHERE SystemUserID = @t; DELETE FROM zone WHERE ZoneID = @t; DELETE FROM zonetype WHERE ZoneTypeID = @t", p);
            }
        }

        [Fact]
        public void TheZoneListingListsTheZonesOfTheZoneTypesPicked()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            var p = new Dictionary<string, object> { ["@t"] = 989061, ["@z"] = 989062 };
            try
            {
                // zone 989061 of type 1 (its ID is the picked type's; zone types have no save), then wAddZone's InsertNewZone of 'Lift' of type 989061
                clsCommon.SQLUpdateCommand("INSERT INTO zonetype (ZoneTypeID, ZoneTypeName) VALUES (@t, 'Lift type'); " +
                    "INSERT INTO zone (ZoneID, ZoneName, ZoneTypeID) VALUES (@t, 'Lobby', 1)", p);
                // @z is replaced by the new zone's ID, so the cleanup removes the zone
                // InsertNewZone made.
                p["@z"] = clsFuncs.InsertNewZone("Lift", "989061");
                // pnlReport_Zone's GetZone(): the keys of wZoneZoneType's dictionary
                DataTable dt = Function.Report_GetZoneListing(clsCommon.GetQueryString(new Dictionary<string, string> { ["989061"] = "Lift type" }), "0", "EN");
                // Only the new zone is listed. The "Lobby" zone, whose ID equals the picked key,
                // is left out because its type is 1.
                DataRow row = Assert.Single(dt.Select());
                Assert.Equal("Lift", row["ZoneName"]);
                Assert.Equal("Lift type", row["ZoneTypeName"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM zone WHERE ZoneID IN (@t, @z); DELETE FROM zonetype WHERE ZoneTypeID = @t", p);
            }
        }

        [Fact]
        public void DeviceListingWithoutSavedOptionsListsAllDevices()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int user = new Random().Next(100000, 999999);

            // A random system user has no saved row, so the constructor falls back to all devices
            // and an empty serial.
            DeviceListingReport o = new DeviceListingReport(user);

            Assert.True(o.bAllDevice);
            Assert.Equal(string.Empty, o.DeviceSerialNo);
        }

        [Fact]
        public void VisitorOptionsSavedUnderTheQuotedNameAreFoundAndUpdatedUnderThePlainOne()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int user = new Random().Next(100000, 999999);
            try
            {
                // pnlReport.VMS: CheckReportExisted("VisitorProfile"), then Save/Insert "'VisitorProfile'"
                Assert.True(Function.InsertReportSettingSelectedField(user, "0##2026-12-01##2026-12-05##Ann##", "'VisitorProfile'"));
                Assert.True(Function.CheckReportExisted(user, "VisitorProfile"));
                Assert.True(Function.SaveReportSettingsSelectedField(user, "0##2026-12-01##2026-12-05##Bob##", "'VisitorProfile'"));

                Assert.Equal("Bob", new VisitorProfileReport(user).Name);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportsetting WHERE SystemUserID = @user", new Dictionary<string, object> { ["@user"] = user });
            }
        }

        [Fact]
        public void RemarkListingOptionsAreSavedUnderTheNameItsCheckAndReaderUse()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int user = new Random().Next(100000, 999999);
            try
            {
                // pnlReport_RemarkListing.SaveSettings: "order,direction" under "RemarkListing"
                Assert.True(Function.InsertReportSettingSelectedField(user, "2,1", "RemarkListing"));
                Assert.True(Function.CheckReportExisted(user, "RemarkListing"));

                RemarkListingReport o = new RemarkListingReport(user);
                Assert.Equal(2, o.CboOrderBy);
                Assert.Equal(1, o.CboDirection);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM reportsetting WHERE SystemUserID = @user", new Dictionary<string, object> { ["@user"] = user });
            }
        }

        [Fact]
        public void TheDutyCalendarAndRemarkListingHandTheirRowsUnderTheTablesTheirPanelsBind()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string roster = new Random().Next(100000, 999999).ToString();
            DateTime day = new DateTime(2031, 9, 3);
            var p = new Dictionary<string, object> { ["@r"] = "Remark " + roster };
            try
            {
                // Creates a roster whose ID and name are both the random number, then sets the
                // value "5" on the test day.
                clsSQL.Roster_Create(roster, roster, "Shift A", 1);
                clsSQL.Roster_Calendar_UpdateSingleRecord(roster, day, "SHIFT_3", "5");
                // pnlRemark's save of a new row (remark, work code, description)
                Assert.NotEqual(0, clsSQL.Remark_Create(p["@r"].ToString(), roster, ""));
                // pnlReport_DutyCalendar binds DataMember "Work", pnlReport_RemarkListing "Remark_DB".
                Assert.Contains(Function.Report_GetDutyCalendar(day, day, roster, false, "0").Tables["Work"].Rows.Cast<DataRow>(), r => r["Value"].ToString() == "5");
                Assert.Contains(Function.Report_GetRemarkListing().Tables["Remark_DB"].Rows.Cast<DataRow>(), r => r["Remark"].Equals(p["@r"]));
            }
            finally
            {
                clsSQL.Roster_Remove(roster);
                // The remark is deleted by its text, which carries the random roster number.
                clsCommon.SQLUpdateCommand("DELETE FROM remark WHERE Remark = @r", p);
            }
        }
    }
}
