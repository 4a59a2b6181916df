using System;
using System.Collections.Generic;
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The names the report panels save their options under, as their checks and readers name them.</summary>
    [Collection("SystemSettings")]
    public class ReportSettingNameTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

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
    }
}
