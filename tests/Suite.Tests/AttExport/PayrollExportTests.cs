/*
 * Tests the payroll exports and their template settings against a live database. The Reckon export
 * test seeds punches, writes a CSV and reads it back. Other tests check that a Wc7 export with no
 * file path fails and that the row formatter pads and joins a record's fields. They also check the
 * column positions of the summary export, and that a template and its settings are created, read
 * and removed together. The constructor sets the shared static database settings, and the xUnit
 * collection keeps these tests from running in parallel with others that change them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AttExport
{
    /// <summary>The payroll export templates' settings and the payroll exports, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class PayrollExportTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// Builds a one-entry parameter dictionary for the cleanup commands.
        /// </summary>
        private static Dictionary<string, object> P(string name, object value) => new Dictionary<string, object> { [name] = value };

        public PayrollExportTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
        }

        [Fact]
        public void AnExportWritesEachUsersDaysWithFirstAndLastRecordAndTheHoursBetween()
        {
            // The random user ID keeps this run's punches apart from other data; the CSV is named
            // after it in the temp folder.
            string user = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = Path.Combine(Path.GetTempPath(), user + ".csv");
            try
            {
                // Three punches fall on the first day, one on the second, and one two days later,
                // which is outside the period.
                foreach (string t in new[] { "2026-02-02 08:00:00", "2026-02-02 12:00:00", "2026-02-02 17:30:00", "2026-02-03 09:15:00", "2026-02-05 08:00:00" })
                    Assert.True(clsSQL.AuditData_Create("SN9", user, "1", t, "0", "0", "tester", "x", "T"));
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                users.Rows.Add(user);

                // The period covers only the first two days, and the user table holds just the
                // seeded user.
                var export = new ObjExportReckonPayroll(0, "", users, new DateTime(2026, 2, 2), new DateTime(2026, 2, 3), false, file);
                Assert.True(ReckonPayroll.ExportToReckonPayroll(export));

                string[] lines = File.ReadAllLines(file);
                Assert.Equal("UserID,EmployeeID,Name,Date,In,Out,Hours", lines[0]);
                Assert.Equal(3, lines.Length); // the day after the period is not in it
                // Only the first and last punch of a day are used, and the 12:00 punch is ignored:
                // 08:00 to 17:30 gives 9.5 hours, written as "9.50".
                Assert.EndsWith("2026-02-02,08:00,17:30,9.50", lines[1]);
                // A day with a single punch uses it as both In and Out, which gives 0.00 hours.
                Assert.EndsWith("2026-02-03,09:15,09:15,0.00", lines[2]);
            }
            finally
            {
                // The cleanup runs in finally, so the punches and the file are removed even when
                // an assertion fails.
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @user", P("@user", user));
                File.Delete(file);
            }
        }

        [Fact]
        public void AnExportWithoutAFileWritesNothing()
        {
            // The last constructor argument is the output file; it is empty here, so the export
            // returns false.
            var export = new ObjExportWc7Payroll(0, "", new DataTable(), DateTime.Today, DateTime.Today, true, "2026", "2", "");
            Assert.False(Wc7Payroll.ExportToWc7Payroll(export));
        }

        [Fact]
        public void ARecordIsWrittenInTheExportFormat()
        {
            DataTable dt = new DataTable();
            // All columns are text except checktime, which is a DateTime so the date and time
            // tokens can read it.
            foreach (string c in new[] { "userid", "name", "firstname", "lastname", "serialno", "checktype", "verifytype", "workcode" }) dt.Columns.Add(c);
            dt.Columns.Add("checktime", typeof(DateTime));
            DataRow record = dt.Rows.Add("42", "Ann", "Ann", "Lee", "7", "I", "1", "0", new DateTime(2026, 4, 9, 7, 5, 3));

            // Each format token is taken in order: "UUUUU" pads user ID 42 to "00042", the date
            // tokens run together, "TTT" pads serial 7 to "007", "NNNNN" pads "Ann" to five
            // characters, and the separators are copied as they are. The seconds have no token, so
            // they are dropped.
            string line = Function.ExportAuditData_GetRow(record, null, null, new List<string> { "UUUUU", ",", "YYYY", "MM", "DD", ",", "hh", ":", "mm", ",", "TTT", ",", "NNNNN", "|" });

            Assert.Equal("00042,20260409,07:05,007,Ann  |", line);
        }

        [Fact]
        public void ASummaryColumnsPlaceFollowsTheFixedColumnsThenTheLeaveTypes()
        {
            Assert.Equal(0, clsFuncs.export_attsummary_GetArrayNumber("GroupCode"));
            // The header made for leave type "1" maps to position 53 and "TotalLeave2" to 54,
            // after the fixed columns; an unknown name gives -1.
            Assert.Equal(53, clsFuncs.export_attsummary_GetArrayNumber(clsFuncs.export_attsummary_GetDynamicHeader("1")));
            Assert.Equal(54, clsFuncs.export_attsummary_GetArrayNumber("TotalLeave2"));
            Assert.Equal(-1, clsFuncs.export_attsummary_GetArrayNumber("NoSuchColumn"));
            Assert.Equal(10, clsFuncs.export_attdetails_GetArrayNumber("EmployeeID"));
        }

        [Fact]
        public void ANewPayrollTemplateIsReadUnderThePanelsNamesAndRemovedWithItsSettings()
        {
            string name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A zero ID would mean the create failed.
            long id = clsSQL.ExportAttn_Template_Create("5", name);
            Assert.NotEqual(0, id);
            Assert.True(ReckonPayroll.ExportAttn_ReckonPayroll_Create(id.ToString()));

            DataRow row = clsSQL.ExportAttn_Template_Get(id.ToString()).Rows[0];
            Assert.Equal(name, row["Name"]);
            // The panel reads the name under both Name and ed_Name, so the same value must come
            // back in both columns.
            Assert.Equal(name, row["ed_Name"]);
            Assert.Equal("5", row["TemplateTypeID"].ToString());
            Assert.Single(ReckonPayroll.ExportAttn_ReckonPayroll_Get(id.ToString()).Rows);

            // One remove call deletes both the template header and its Reckon settings rows, as
            // the two zero counts confirm.
            Assert.True(Function.ExportAttn_PayrollTemplate_Remove(id.ToString(), "Reckon accounts"));
            Assert.Equal(0, clsSQL.ExportAttn_Template_Get(id.ToString()).Rows.Count);
            Assert.Equal(0, ReckonPayroll.ExportAttn_ReckonPayroll_Get(id.ToString()).Rows.Count);
        }
    }
}
