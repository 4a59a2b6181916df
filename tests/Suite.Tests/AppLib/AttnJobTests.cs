/*
 * Checks, against MySQL, that removing a day's jobs with a keep list deletes only the jobs that
 * are not listed. The test creates two job rows for one user and day, keeps one, and reads back
 * what is left.
 */
using System;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    /// <summary>Against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AttnJobTests
    {
        [Fact]
        public void SavingADayKeepsTheListedJobsAndRemovesTheRest()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // A fresh user ID built from a GUID prefix keeps this test's job rows apart from any
            // others.
            string user = "J" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var day = new DateTime(2026, 5, 4);
            // Both jobs share user, day and type and differ only in their first in-time. Each
            // create returns the new row's auto_id.
            string kept = clsSQL.Attn_Sheet_Job_Create(user, day, "1", "08:00", "", "", "", "", "", "", "", "", "", "00:00", "", "00:00", "", "00:00", "", "", "-1", "", "0");
            string dropped = clsSQL.Attn_Sheet_Job_Create(user, day, "1", "13:00", "", "", "", "", "", "", "", "", "", "00:00", "", "00:00", "", "00:00", "", "", "-1", "", "0");

            // The keep list holds auto_ids, each followed by "|". Jobs on that day whose IDs are
            // not in it are deleted.
            Assert.True(clsSQL.Attn_Sheet_Job_Remove(user, day, "1", kept + "|"));

            // Narrows the day's rows to this user's open jobs, those with an empty date_out, so
            // jobs left over from other tests do not count.
            DataRow[] jobs = clsSQL.Attn_Sheet_Job_Get(false, day, day, "").Select("user_id = '" + user + "' AND date_in = '2026-05-04' AND date_out = ''");
            Assert.Single(jobs);
            Assert.Equal(kept, jobs[0]["auto_id"].ToString());
            Assert.Equal("08:00", jobs[0]["time_in_1"]);
            // Without a keep list, the user's jobs of that type on that day are all removed, which
            // clears the test data.
            clsSQL.Attn_Sheet_Job_Remove(user, day, "1");
        }
    }
}
