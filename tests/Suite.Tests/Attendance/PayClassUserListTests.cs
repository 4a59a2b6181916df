/*
 * Tests PayClass_GetUser, the read of users assigned to a pay class. A user's pay class is set
 * through UserInfo_UpdateSingleRecord on SchedulePair_ID, and the read is checked both directly
 * and after the pay class is given a new id. Each test inserts its user with User_InsertUserInfo
 * and deletes it from userinfo and users in finally.
 */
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
            // A GUID-based id keeps the user apart from rows left by other runs.
            string user = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@user"] = user };
            Assert.True(clsSQL.User_InsertUserInfo(user, user, "", 0, true, "0", ""));
            try
            {
                // pnlPayClass.RecordUpdate's save of its user list, then pnlPayClass.LoadSettings's read of the class's users.
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "SchedulePair_ID", "@PayClass", "9917", DbType.String));
                Assert.Contains(clsSQL.PayClass_GetUser("9917").Rows.Cast<DataRow>(), r => r["PersonID"].ToString() == user);
                // Setting the field back to 0 takes the user off 9917's list.
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord(user, "SchedulePair_ID", "@PayClass", "0", DbType.String));
                Assert.Empty(clsSQL.PayClass_GetUser("9917").Rows.Cast<DataRow>().Where(r => r["PersonID"].ToString() == user));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
            }
        }

        [Fact]
        public void TheUsersOfAPayClassGivenANewIDAreListedUnderIt()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            var p = new Dictionary<string, object> { ["@user"] = "1420001" };
            // The pay class and its user share the id 1420001.
            Assert.True(clsSQL.Schedule_Create("1420001", "s38i Pay", "", 3));
            Assert.True(clsSQL.User_InsertUserInfo("1420001", "s38i Ann", "", 0, true, "0", ""));
            try
            {
                // pnlPayClass.RecordUpdate's save of its user list.
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord("1420001", "SchedulePair_ID", "@PayClass", "1420001", DbType.String));
                // pnlPay.Update_ScheduleSingleRecord, then StoreID_ToDPT_ID.
                Assert.True(clsSQL.Schedule_UpdateSingleRecord("1420001", "Schedule", "1420002"));
                clsSQL.Schedule_UpdateScheduleID("1420002", "1420001");

                // pnlPayClass.LoadSettings's read of the class's users under its new ID.
                Assert.Equal("1420001", Assert.Single(clsSQL.PayClass_GetUser("1420002").Rows.Cast<DataRow>())["PersonID"].ToString());
            }
            finally
            {
                // Both ids are removed, since the run may have left the schedule under either one.
                clsSQL.Schedule_Remove("1420001");
                clsSQL.Schedule_Remove("1420002");
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
            }
        }
    }
}
