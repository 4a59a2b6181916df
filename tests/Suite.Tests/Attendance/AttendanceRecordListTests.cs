/*
 * Seeds two punches for a random user on the same day, one with work code 7 and one with 8. It
 * then runs the merged audit search with filters for that user and code 7, as the panel builds
 * them, and expects only the code-7 punch back. The finally block deletes the user's punches
 * however the assertions end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>pnlDataAuditList's search, as the panel calls AppLib, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class AttendanceRecordListTests
    {
        [Fact]
        public void ASearchForTheTickedUserAndWorkCodeFindsThatUsersPunchOfThatCode()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // The random six-digit suffix, such as AR482913, keeps the seeded rows apart from
            // other data and from earlier runs.
            string user = "AR" + new Random().Next(100000, 999999);
            var p = new Dictionary<string, object> { ["@u"] = user };
            clsCommon.SQLUpdateCommand("INSERT INTO auditdata (userid, checktime, workcode) VALUES (@u, '2026-03-05 08:00:00', '7'), (@u, '2026-03-05 17:00:00', '8')", p);
            try
            {
                // Function_SearchRecentLog (pnlDataAuditList.xaml.cs:398, 402, 441): one ticked user and one ticked work code,
                // in the forms Function_GetString_SelectedUser and seperateString build.
                using (DataTable dt = AppLib.Data.Function.AuditData_GetPanelMerged("2026-03-05 00:00", "2026-03-06 00:00", "('', '" + user + "', ) AND", "", "7) AND", "", "", ""))
                {
                    // Single, not just a match: the code-8 punch for the same user and day must be
                    // dropped by the work-code filter.
                    Assert.Single(dt.Rows);
                    Assert.Equal("7", dt.Rows[0]["workcode"].ToString());
                }
            }
            finally
            {
                // Deleting by user ID removes both seeded punches, including the code-8 one the
                // search filtered out.
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", p);
            }
        }
    }
}
