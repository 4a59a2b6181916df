using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.User;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The PC reader's enrolment (winOFIS.SavingInfo) as it stores a template, and the user screens' count of it.</summary>
    [Collection("SystemSettings")]
    public class UserEnrolJobTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void EnrolledFingerIsStoredWhereTheUserScreensCountIt()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "en" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", p);
                foreach (string table in new[] { ColNames.Table_HR_Employee_FingerPrint, ColNames.Table_HR_Employee_FingerPrint_fp10 })
                {
                    string sql = "INSERT INTO " + table + "(" + ColNames.code + "," + ColNames.nFPSize + "," + ColNames.sTmpValue + "," + ColNames.nFP_No + "," +
                        ColNames.nDeviceID + "," + ColNames.fpVersion + "," + ColNames.nFPSourceType + ") VALUES ('" + user + "', '512', 'TPL', '3', '0', 'SN1', '2')";
                    Assert.True(Function.winOfis_user_template_Create(sql));
                }
                Assert.Equal(2, clsCommon.ToInt(clsSQL.User_GetBioMetric_UserList(user).Rows[0]["FingerCount"]));
                Assert.True(clsSQL.User_CheckFPFingerIndexExisted(user, 3, true));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", p);
            }
        }
    }
}
