using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>A user's change of ID (winChangeUserID's OK, then pnlUser's handler) as it stores the new ID.</summary>
    [Collection("SystemSettings")]
    public class UserChangeIDJobTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void NewIDTakesTheUserItsTemplatesAndItsAttendance()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string oldID = "co" + Guid.NewGuid().ToString("N").Substring(0, 8), newID = "cn" + oldID.Substring(2);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@o"] = oldID, ["@n"] = newID };
            DateTime time = new DateTime(2026, 3, 4, 9, 0, 0);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@o, 'Ann')", p);
                Assert.True(clsSQL.User_InsertFPTemplate(oldID, 1, "TPL", 3, 1, 10));
                Assert.True(clsSQL.AuditData_Create("SN7", oldID, "1", time.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "t",
                    AttendanceAlgorithm.AuditData_GetCheckSum(time, oldID, "SN7", "Insert"), ""));

                Assert.False(clsSQL.User_CheckUserExisted(newID));
                using (DataTable dt = clsSQL.User_GetAuditData(oldID))
                {
                    Assert.True(clsSQL.User_UpdateUserID(newID, oldID));
                    foreach (DataRow row in dt.Rows)
                        Assert.True(clsCommon.SQLUpdateCommand(clsSQL.AuditData_GetControlSum(row, newID, oldID)));
                }

                Assert.True(clsSQL.User_CheckUserExisted(newID));
                Assert.False(clsSQL.User_CheckUserExisted(oldID));
                Assert.True(clsSQL.User_CheckFPFingerIndexExisted(newID, 1, true));
                DataRow moved = clsSQL.User_GetAuditData(newID).Rows[0];
                Assert.True(AttendanceAlgorithm.AuditData_IsValidCheckSum(time, moved["checksum"].ToString(), newID, "SN7", "Insert"));
                Assert.Equal(0, clsSQL.User_GetAuditData(oldID).Rows.Count);
            }
            finally
            {
                foreach (string table in new[] { "users", "usertemplate" })
                    clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID IN (@o, @n)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid IN (@o, @n)", p);
            }
        }
    }
}
