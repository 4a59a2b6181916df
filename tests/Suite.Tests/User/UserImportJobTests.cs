using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>Import from a terminal (ImportFromDevice's importers) and from a USB disk (ReadFromUSB.ImportUser) as they store a user.</summary>
    [Collection("SystemSettings")]
    public class UserImportJobTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        private static Dictionary<string, object> P(string name, object value) => new Dictionary<string, object> { [name] = value };

        [Fact]
        public void TerminalCardAndFingerprintsReachTheUsersRecordAndCounts()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "im" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsSQL.User_InsertUserInfo(user, Function.FromDeviceUsername("Ann"), "", 0, true, "0", string.Empty));
                string owner = string.Empty;
                Assert.False(clsSQL.User_CheckCardNoExisted(user, "4455", ref owner));
                Assert.True(Function.User_UpdateCardNo(user, user, "4455", string.Empty));

                // ImportUserTempBySDK: the finger index, then the template and its length.
                Assert.False(clsSQL.User_CheckFPFingerIndexExisted(user, 6, true));
                Assert.True(clsSQL.User_InsertFPTemplate(user, 6, "TPL", 3, 1, ""));
                Assert.True(clsSQL.User_CheckFPFingerIndexExisted(user, 6, true));
                Assert.True(clsSQL.User_UpdateFPTemplate(user, 6, "TPL2", 4, 1, ""));

                Assert.Equal("4455", clsCommon.SQLGetSingleRecord("SELECT CardNo FROM users WHERE UserID = @u", P("@u", user)));
                DataRow row = clsSQL.User_GetBioMetric_UserList(user).Rows[0];
                Assert.Equal(1, clsCommon.ToInt(row["FingerCount"]));
                Assert.Equal("TPL2", clsCommon.SQLGetSingleRecord("SELECT Template FROM usertemplate WHERE UserID = @u AND FingerIndex = 6", P("@u", user)));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", P("@u", user));
            }
        }

        [Fact]
        public void UsbUserIsAddedWithNameIssueDateAndFingerprint()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "ub" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsSQL.User_InsertUserInfo(user, "Ann", "", 0, true, "0", string.Empty));
                Assert.True(clsSQL.User_UpdateUserRead(user, true, true, true, false, false, false, "Ann", "Lee", "", "", new DateTime(2024, 2, 3).ToString("yyyy-MM-dd"), "", ""));
                Assert.False(Function.CheckFP_Existed("USBTPL" + user, "10", false));
                Assert.True(clsSQL.User_InsertFPTemplate(user, 2, "USBTPL" + user, 10, 1, 10));
                Assert.True(Function.CheckFP_Existed("USBTPL" + user, "10", false));

                DataRow row = clsFuncs.GetSingleUserInformation(user).Rows[0];
                Assert.Equal("Ann", row["name"]);
                Assert.Equal(new DateTime(2024, 2, 3), clsCommon.ToDateTime(row["issueDate"].ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", P("@u", user));
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", P("@u", user));
            }
        }
    }
}
