/*
 * Integration tests for the user import's database calls: User_Insert takes a dictionary of column
 * names and values, and User_Update replaces only the columns given. The constructor points the
 * static settings at the local MySQL database, and xUnit builds a new instance for each test, so
 * it runs before every test. Fixed or GUID-based IDs keep the rows apart, and each finally block
 * deletes what its test wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
        /// <summary>
        /// Connection string stored in the static SystemSettings, which all classes in the
        /// collection share.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// Runs before each test, because xUnit creates a fresh instance of the class for each one.
        /// </summary>
        public UserImportSqlTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
        }

        [Fact]
        public void AnImportedUserIsAddedAndAReplaceSetsOnlyTheChosenColumns()
        {
            // "I" plus eight GUID hex digits gives a unique user ID for this run.
            string user = "I" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // The apostrophe in the name checks that the insert handles a quote in a value.
                // Enabled is passed as the integer 0 and read back as "0".
                Assert.True(clsSQL.User_Insert(new Dictionary<string, object> { { "UserID", user }, { "Name", "Ann O'Neil" }, { "Email", "ann@x.org" }, { "Enabled", 0 } }));
                // Only Name is passed, so Email and Enabled must keep their inserted values, as
                // the reads below check.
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

        [Fact]
        public void AnImportedUsersPayClassNameIsStoredAsItsPayClass()
        {
            try
            {
                // Creates schedule 34150 of type 3, named Night Pay, and makes it a pay class. The
                // && skips the pay class if the schedule fails.
                Assert.True(clsSQL.Schedule_Create("34150", "Night Pay", "", 3) && clsSQL.Schedule_PayClass_Create("34150"));
                // winAddRead.VerifyPayClass (winAddRead.Lost.cs) on the file's "night pay", then UserColumns' PayClassID to User_Insert.
                DataRow pc = clsSQL.PayClass_Get().Rows.Cast<DataRow>().Single(r => string.Equals(r["Name"].ToString().Trim(), "night pay", StringComparison.OrdinalIgnoreCase));
                // The pay class found by a trimmed, case-insensitive name match gives its
                // PayClassID, passed to User_Insert as text.
                Assert.True(clsSQL.User_Insert(new Dictionary<string, object> { { "UserID", "971001" }, { "Name", "Ann" }, { "PayClassID", clsCommon.ToInt(pc["PayClassID"]).ToString() } }));
                // The user's pay class is expected to be 34150, the ID the schedule was created
                // with.
                Assert.Equal("34150", clsSQL.PayClass_GetUser().Select("UserID = '971001'").Single()["PayClassID"].ToString());
            }
            finally
            {
                // userinfo and users rows go first, then the schedule itself is removed.
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = '971001'");
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = '971001'");
                clsSQL.Schedule_Remove("34150");
            }
        }

        [Fact]
        public void AnImportedUsersVerifyTypeIsStoredAsTheUsersVerifyType()
        {
            try
            {
                // UserColumns' VerifyType (index 25) to User_Insert, then a replace of that field alone; pnlUser.UserDetails:155 reads it back.
                Assert.True(clsSQL.User_Insert(new Dictionary<string, object> { { "UserID", "978001" }, { "Name", "Ann" }, { "VerifyType", "3" } }));
                // Inserted as "3" and expected to read back through verifyType as "3".
                Assert.Equal("3", clsFuncs.GetSingleUserInformation("978001").Rows[0]["verifyType"].ToString());
                // A replace with VerifyType alone changes it to "4", and the read below expects
                // exactly that.
                Assert.True(clsSQL.User_Update("978001", new Dictionary<string, object> { { "VerifyType", "4" } }));
                Assert.Equal("4", clsFuncs.GetSingleUserInformation("978001").Rows[0]["verifyType"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = '978001'");
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = '978001'");
            }
        }
    }
}
