/*
 * Runs the steps of the main program's start against a live database. It writes and reads back the
 * saved server setting, then signs in as new system users and checks the account fields, rights
 * and device count that the start reads. The constructor points the static SystemSettings at the
 * test database before each test. The xUnit collection keeps these tests from running in parallel
 * with other classes that change the same statics. Each test first deletes rows left under its
 * fixed user names, creates its own rows, and removes them again in finally.
 */
using System.Data;
using System.IO;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress;
using Helper = Ingress.Utilities.Helper;
using Xunit;

namespace Suite.Tests.MainWindowStart
{
    /// <summary>The main program's start, from the saved server to the home page, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class StartTests
    {
        public StartTests()
        {
            // xUnit makes a new instance for every test, so these static settings are set again
            // each time rather than left to whatever another class wrote last.
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void TheSavedServerReadsBack()
        {
            // The current config file's text is kept, or null when the file does not exist, so
            // that finally can put the machine's own setting back or delete the file the test
            // created.
            string path = Helper.GetConfigFilePath();
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                Assert.True(Helper.SaveServerConfig("127.0.0.1", "8001"));
                // ReadServerConfig gives the host and then the port as a two-element array, in the
                // same order SaveServerConfig took them.
                Assert.Equal(new[] { "127.0.0.1", "8001" }, Helper.ReadServerConfig());
            }
            finally
            {
                if (saved == null) File.Delete(path); else File.WriteAllText(path, saved);
            }
        }

        [Fact]
        public void AnAdministratorMayViewTheUserDeviceAndSystemSettingPagesAndADeviceIsSeen()
        {
            // An account left by an interrupted run is removed first, so the insert below creates
            // the only account under this name.
            clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username = 'StartTests3'");
            // wAddDevice's Add.
            long device = AppLib.Data.Function.InsertDevice_WithDeviceGroup("10.35.0.1", "", 4370, "", "0", "StartTests" + System.Guid.NewGuid().ToString("N").Substring(0, 6), 0, "0", "", 1, "", 0);
            // A positive result means the account was inserted. The role "1" and the active flag
            // "Y" are what give it the rights asserted below; the login test shows the "N" case.
            Assert.True(clsFuncs.InsertSystemUser("StartTests3", "pw3", "1", "Y", "") > 0);
            // The signed-in user ID is static, so it is saved here and restored in finally to
            // leave later tests signed in as before.
            int userID = SystemSettings.SystemUserID;
            try
            {
                // As MainWindow's start: the login read, then InitializeModules' roles; its pages and the
                // header click's no-device branches (pSystemSetting_MouseDown) test these rights and the device count.
                using (DataTable dt = clsFuncs.GetSystemUserInfo("StartTests3", "pw3"))
                    SystemSettings.SystemUserID = clsCommon.ToInt(dt.Rows[0]["UserID"]);
                // This runs after SystemUserID is set because the rights it fills in UserPrivilege
                // follow from that user; it returns true when they were assigned.
                Assert.True(clsFuncs.AssignSystemUserRoles());
                Assert.True(UserPrivilege.SystemSettings.View);
                Assert.True(UserPrivilege.User.View);
                Assert.True(UserPrivilege.Device.View);
                // This holds because the device inserted above exists until finally removes it.
                Assert.True(clsFuncs.HasAtLeastOneDevice());
            }
            finally
            {
                SystemSettings.SystemUserID = userID;
                clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username = 'StartTests3'");
                // The device is deleted by the ID that InsertDevice_WithDeviceGroup returned,
                // because its name carries a random suffix.
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @id", new System.Collections.Generic.Dictionary<string, object> { ["@id"] = device });
            }
        }

        [Fact]
        public void APasswordTypedWithSpacesAroundItLogsInToTheAccountSavedWithIt()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username = 'StartTests5'");
            // wSystem_Account saves txtPassword.Text.Trim(); LoginScreen passes txtPassword.Text as typed.
            Assert.True(clsFuncs.InsertSystemUser("StartTests5", " pw5 ".Trim(), "1", "Y", "") > 0);
            try
            {
                // The account holds "pw5" while the login passes " pw5 " as typed, and exactly one
                // row comes back. So the login read finds the trimmed account despite the spaces
                // around the password.
                Assert.Equal(1, clsFuncs.GetSystemUserInfo("StartTests5", " pw5 ").Rows.Count);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username = 'StartTests5'");
            }
        }

        [Fact]
        public void TheLoginReadsTheAccountUnderItsNamesAndOnlyAnAllowedOneIsActive()
        {
            clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username IN ('StartTests1', 'StartTests2')");
            // The two accounts differ only in the active flag, "Y" against "N", so the Status
            // checks below separate an allowed account from a barred one.
            Assert.True(clsFuncs.InsertSystemUser("StartTests1", "pw1", "1", "Y", "") > 0);
            Assert.True(clsFuncs.InsertSystemUser("StartTests2", "pw2", "1", "N", "") > 0);
            try
            {
                // As LoginScreen.SuccessLogin reads it.
                using (DataTable dt = clsFuncs.GetSystemUserInfo("StartTests1", "pw1"))
                {
                    Assert.Equal("Active", dt.Rows[0]["Status"].ToString());
                    // The UserID of the login row must equal the ID the name lookup returns, so
                    // both reads resolve to the same account.
                    Assert.Equal(clsFuncs.GetSystemUserIDByUserName("StartTests1"), dt.Rows[0]["UserID"].ToString());
                    Assert.Equal("StartTests1", dt.Rows[0]["UserName"].ToString());
                    Assert.Equal("1", dt.Rows[0]["UserRoles"].ToString());
                    // An account saved with an empty last argument comes back with an empty
                    // DefaultHomePage.
                    Assert.Equal("", dt.Rows[0]["DefaultHomePage"].ToString());
                    // and as the terminal's login reads it
                    Assert.Equal("1", dt.Rows[0]["AllowLogin"].ToString());
                    Assert.Equal("1", dt.Rows[0]["SystemRoleID"].ToString());

                    // the fingerprint login's read of the same account
                    using (DataTable fp = AppLib.Data.Function.SystemUser_Get(dt.Rows[0]["UserID"].ToString()))
                        Assert.Equal("Active", fp.Rows[0]["Status"].ToString());
                }
                // The barred account is still returned by the login read and only its Status
                // differs, so a caller must test Status rather than the row count.
                using (DataTable dt = clsFuncs.GetSystemUserInfo("StartTests2", "pw2"))
                    Assert.NotEqual("Active", dt.Rows[0]["Status"].ToString());
                // The right name with the other account's password returns no rows.
                Assert.Equal(0, clsFuncs.GetSystemUserInfo("StartTests1", "pw2").Rows.Count);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE Username IN ('StartTests1', 'StartTests2')");
            }
        }
    }
}
