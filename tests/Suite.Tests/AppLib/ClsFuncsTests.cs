/*
 * Checks helpers of clsFuncs: language lookup with fallback, refusal of unverifiable activation
 * keys, hour format conversions, and an audit trail write read back from MySQL. The language test
 * points SystemSettings.StartupPath at a temporary folder and restores it afterwards, because
 * these tests share global settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    [Collection("SystemSettings")]
    public class ClsFuncsTests
    {
        [Fact]
        public void TextsComeFromTheChosenLanguageThenEnglishThenTheDefault()
        {
            // Language texts are read from a Language folder under the startup path, so the test
            // builds one in a unique temporary folder.
            string sFolder = Path.Combine(Path.GetTempPath(), "applib-lang-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(sFolder, "Language"));
            // Each file holds key=value lines, and a line starting with "#" is not read as a text.
            File.WriteAllText(Path.Combine(sFolder, "Language", "ms-MY.txt"), "# Malay\nbtnLogin=Log Masuk\n");
            File.WriteAllText(Path.Combine(sFolder, "Language", "en-US.txt"), "btnLogin=Login\nlblPassword=Password\n");
            // Keeps the shared startup path so the finally block can put it back for other tests.
            string sOldPath = SystemSettings.StartupPath;
            try
            {
                SystemSettings.StartupPath = sFolder;
                clsFuncs.SetLanguageCode_Startup("ms-MY");

                Assert.Equal("Log Masuk", clsFuncs.PopulateMultilangual("btnLogin"));
                // lblPassword is missing from ms-MY.txt, so its text comes from en-US.txt.
                Assert.Equal("Password", clsFuncs.PopulateMultilangual("lblPassword"));
                // A key in neither file falls back to the supplied default. PopulateMultilangual
                // returns the key itself and GetMultilangual returns an empty string.
                Assert.Equal("Remember Me", clsFuncs.PopulateMultilangual_Original("chkRememberMe", "Remember Me"));
                Assert.Equal("chkRememberMe", clsFuncs.PopulateMultilangual("chkRememberMe"));
                Assert.Equal(string.Empty, clsFuncs.GetMultilangual("chkRememberMe"));
            }
            finally
            {
                SystemSettings.StartupPath = sOldPath;
                // Clears the chosen language so later tests do not read texts from the deleted
                // folder.
                clsFuncs.SetLanguageCode_Startup(string.Empty);
                Directory.Delete(sFolder, true);
            }
        }

        [Fact]
        public void ADeviceActivationKeyThatCannotBeVerifiedIsRefused()
        {
            bool isTrial = true;
            // A key that cannot be verified gives a non-zero result and clears isTrial. An empty
            // key with trial off is refused as well.
            Assert.NotEqual(0, clsFuncs.IsDeviceActivationValid_TrailCheck("SN0001", "ABCD-EFGH-IJKL", "", true, ref isTrial));
            Assert.False(isTrial);
            Assert.NotEqual(0, clsFuncs.IsDeviceActivationValid_TrailCheck("SN0001", "", "", false, ref isTrial));
        }

        [Fact]
        public void HoursConvertBetweenDecimalAndHourMinute()
        {
            // 1.5 hours is 1h30. The reverse gives two decimals, "1.50", while zero gives plain
            // "0".
            Assert.Equal("01:30", clsFuncs.ConvertHHTOHM("1.5"));
            Assert.Equal("1.50", clsFuncs.ConvertHMToHH("1:30"));
            Assert.Equal("0", clsFuncs.ConvertHMToHH("0:00"));
        }

        [Fact]
        public void EnteredTimesAreStoredInTwentyFourHourForm()
        {
            // "02:30 PM" becomes "14:30". With false the colon is dropped, and 14 × 60 + 30 gives
            // 870 minutes.
            Assert.Equal("14:30", clsFuncs.ProcessDateTimeFormat("02:30 PM", true));
            Assert.Equal("1430", clsFuncs.ProcessDateTimeFormat("14:30", false));
            Assert.Equal(870, "14:30".GetTotalMinute());
        }
        [Fact]
        public void AnAuditTrailEntryIsWrittenAndReadBackFromMariaDB()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string sID = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

            // The remark, old value and new value passed here are read back from the remark,
            // oldvalue and newvalue columns for the unique user ID.
            clsFuncs.WriteAuditTrail("SystemSetting", "Update", sID, "tester", "FirstDayOfWeek", "Sunday", "Monday", "Update Completed !");

            DataTable dt = clsCommon.SQLDataTable("SELECT tablename, remark, oldvalue, newvalue, description FROM audittrail WHERE userid = @sID", new Dictionary<string, object> { ["@sID"] = sID });
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("FirstDayOfWeek", dt.Rows[0]["remark"].ToString());
            Assert.Equal("Sunday", dt.Rows[0]["oldvalue"].ToString());
            Assert.Equal("Monday", dt.Rows[0]["newvalue"].ToString());
            clsCommon.SQLUpdateCommand("DELETE FROM audittrail WHERE userid = @sID", new Dictionary<string, object> { ["@sID"] = sID });
        }
    }
}
