using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The user import's add and replace of users' columns, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class UserImportSqlTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        public UserImportSqlTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
        }

        [Fact]
        public void AnImportedUserIsAddedAndAReplaceSetsOnlyTheChosenColumns()
        {
            string user = "I" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Assert.True(clsSQL.User_Insert(new Dictionary<string, object> { { "UserID", user }, { "Name", "Ann O'Neil" }, { "Email", "ann@x.org" }, { "Enabled", 0 } }));
                Assert.True(clsSQL.User_Update(user, new Dictionary<string, object> { { "Name", "Ann Smith" } }));

                DataTable dt = clsSQL.User_Get(user);
                Assert.Equal(1, dt.Rows.Count);
                Assert.Equal("Ann Smith", dt.Rows[0]["Name"].ToString());
                Assert.Equal("ann@x.org", dt.Rows[0]["Email"].ToString());
                Assert.Equal("0", dt.Rows[0]["Enabled"].ToString());
                // A second add of the same user ID fails.
                Assert.False(clsSQL.User_Insert(new Dictionary<string, object> { { "UserID", user }, { "Name", "Other" } }));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", new Dictionary<string, object> { ["@id"] = user });
            }
        }
    }
}
