/*
 * Checks, against MySQL, that moving a punch to another user ID keeps its checksum valid. The test
 * creates a punch with a checksum for the old ID, runs the SQL that AuditData_GetControlSum builds
 * to move it, then validates the checksum under the new ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    /// <summary>Against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AuditDataUserMoveTests
    {
        [Fact]
        public void APunchMovedToANewUserIDKeepsAValidChecksum()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // Both IDs share the same GUID suffix and differ only in the first letter.
            string oldID = "O" + Guid.NewGuid().ToString("N").Substring(0, 8), newID = "N" + oldID.Substring(1);
            var time = new DateTime(2026, 2, 3, 8, 0, 0);
            // The checksum is computed for the old ID with key "Insert". It would fail validation
            // for any other user ID unless the move recomputes it.
            Assert.True(clsSQL.AuditData_Create("SN9", oldID, "1", time.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "t",
                AttendanceAlgorithm.AuditData_GetCheckSum(time, oldID, "SN9", "Insert"), ""));

            DataRow row = clsSQL.User_GetAuditData(oldID).Rows[0];
            // AuditData_GetControlSum builds an update statement from the stored row, which is
            // executed here. The check on the moved row shows that it writes a checksum valid for
            // newID.
            Assert.True(clsCommon.SQLUpdateCommand(clsSQL.AuditData_GetControlSum(row, newID, oldID)));

            DataRow moved = clsSQL.User_GetAuditData(newID).Rows[0];
            Assert.True(AttendanceAlgorithm.AuditData_IsValidCheckSum(time, moved["checksum"].ToString(), newID, "SN9", "Insert"));
            // The row now belongs to newID, so cleanup deletes by the new ID.
            clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @newID", new Dictionary<string, object> { ["@newID"] = newID });
        }
    }
}
