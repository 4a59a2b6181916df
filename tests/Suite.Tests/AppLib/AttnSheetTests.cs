/*
 * Checks attendance sheet reads and writes against MySQL, and the job-costing split that needs no
 * database. The first test writes single fields and groups of fields for one user, then reads them
 * back alone, as a list and as totals. The second test builds job and punch tables in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    /// <summary>Against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AttnSheetTests
    {
        [Fact]
        public void ASheetDayWithoutAFieldReadsNullAndTheUsersListPicksItsRows()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var day = new DateTime(2026, 4, 1);
            // Writes InTime for the user's row on the given day.
            Assert.True(clsSQL.Attn_Sheet_UpdateSingleRecord(user, day, "0", "InTime", "08:00"));

            Assert.Equal("08:00", clsSQL.Attn_Sheet_GetSingleRecord(user, day, "", "InTime"));
            // A day with no row reads back as the literal string "NULL", not as an empty string or
            // a null.
            Assert.Equal("NULL", clsSQL.Attn_Sheet_GetSingleRecord(user, day.AddDays(1), "", "InTime"));
            // The user list is pre-quoted for a SQL IN list. 'nobody' matches nothing, so only
            // this user's row comes back.
            DataTable dt = clsSQL.Attn_Sheet_Get("'" + user + "', 'nobody'", day, day);
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("08:00", dt.Rows[0]["InTime"]);

            // Fields of hours add up over the days; other fields are no totals.
            Assert.True(clsSQL.Attn_Sheet_UpdateMultiRecord(user, day, "0", new[] { "Reg", "Remark" }, new[] { "7:45", "late" }));
            // Over two days, Reg adds up as 7:45 + 8:30 = 16:15, while Remark is left out of the
            // totals table altogether.
            Assert.True(clsSQL.Attn_Sheet_UpdateMultiRecord(user, day.AddDays(1), "0", new[] { "Reg", "Remark" }, new[] { "8:30", "" }));
            DataTable sum = clsSQL.Attn_Sheet_GetTotalSum(user, day, day.AddDays(1), "0");
            Assert.Equal("16:15", sum.Rows[0]["Reg"]);
            Assert.False(sum.Columns.Contains("Remark"));
            // Deletes every sheet row of the test user, including both days.
            clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
        }

        [Fact]
        public void JobCostingGivesWorkOvertimeAndShortForAJobSheetAndTheSpecialDayForAPunchList()
        {
            // Mode 0 reads these login and logout columns as the spans worked.
            DataTable jobs = new DataTable();
            jobs.Columns.Add("LogIn_Time_DL");
            jobs.Columns.Add("LogOut_Time_DL");
            jobs.Rows.Add("08:00", "12:00");
            jobs.Rows.Add("13:00", "18:30");
            // The spans total 4h and 5h30, which is 9h30. The result splits into 08:00 work and
            // 01:00 overtime with no shortfall, so 30 minutes are not counted.
            Assert.Equal(new[] { "08:00", "01:00", "00:00" }, clsFuncs.CalculateWorkOTShortJobCosting(new AppLib.model.ObjSche(), jobs, 0, "00:30", 30, "08:00"));

            DataTable punches = new DataTable();
            foreach (string column in new[] { "time", "in_out_id", "hr_time" }) punches.Columns.Add(column);
            punches.Rows.Add("08:00", "0", "0");
            // In mode 1 with a punch list, the special-day text "PH" comes back as the work value
            // with "-" for the other two. An empty text gives "-" as the work value.
            Assert.Equal(new[] { "PH", "-", "-" }, clsFuncs.CalculateWorkOTShortJobCosting(new AppLib.model.ObjSche(), punches, 1, "PH", 480, ""));
            Assert.Equal("-", clsFuncs.CalculateWorkOTShortJobCosting(new AppLib.model.ObjSche(), punches, 1, "", 480, "")[0]);
        }
    }
}
