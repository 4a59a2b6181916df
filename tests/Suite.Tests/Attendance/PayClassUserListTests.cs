using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The pay class panel's user list, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class PayClassUserListTests
    {
        [Fact]
        public void AUserAddedToThePayClassIsListedUnderIt()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@user"] = user };
            Assert.True(clsSQL.User_InsertUserInfo(user, user, "", 0, true, "0", ""));
            try
            {
                // pnlPayClass.6's save of its user list, then pnlPayClass.3's read of the class's users.
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "SchedulePair_ID", "@PayClass", "9917", DbType.String));
                Assert.Contains(clsSQL.PayClass_GetUser("9917").Rows.Cast<DataRow>(), r => r["PersonID"].ToString() == user);
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "SchedulePair_ID", "@PayClass", "0", DbType.String));
                Assert.Empty(clsSQL.PayClass_GetUser("9917").Rows.Cast<DataRow>().Where(r => r["PersonID"].ToString() == user));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
            }
        }
    }
}
