using System.Data;
using System.IO;
using System.Linq;
using AppLib.model;

namespace AppLib.Data
{
    /// <summary>The US payroll export: the attendance of the chosen users and period, by the template's settings.</summary>
    public static class USAPayroll
    {
        /// <summary>The days of the last export that had one record only (a missing punch), one line each.</summary>
        public class MissPunchResult
        {
            public string sMissPunchResult { get; set; } = string.Empty;
        }

        private static MissPunchResult lastMissPunch = new MissPunchResult();

        /// <summary>The missing punches of the last export.</summary>
        public static MissPunchResult GetMissPunchResult()
        {
            return lastMissPunch;
        }

        /// <summary>
        /// Writes the attendance to the template's file, or (separate_file "true") one file per
        /// user in its folder; days without hours are left out unless include_no_hours is "1".
        /// False when the template has no file.
        /// </summary>
        public static bool ExportToUSAPayroll(ObjPayrollUSA settings, ObjExportUSAPayroll export)
        {
            DataTable dt = PayrollExport.DailyAttendance(export);
            lastMissPunch = new MissPunchResult
            {
                sMissPunchResult = string.Join("\n", dt.Rows.Cast<DataRow>().Where(r => r["In"].ToString() == r["Out"].ToString()).Select(r => r["UserID"] + " " + r["Date"]))
            };
            if (settings.include_no_hours != "1")
                foreach (DataRow row in dt.Rows.Cast<DataRow>().Where(r => r["Hours"].ToString() == "0.00").ToList()) dt.Rows.Remove(row);
            if (settings.separate_file != "true")
                return PayrollExport.WriteCsv(dt, PayrollExport.FilePath(settings.path, "PayrollUSA.csv"));
            if (string.IsNullOrWhiteSpace(settings.path)) return false;
            string folder = Directory.Exists(settings.path) ? settings.path : Path.GetDirectoryName(settings.path);
            foreach (IGrouping<string, DataRow> user in dt.Rows.Cast<DataRow>().GroupBy(r => r["UserID"].ToString()))
            {
                DataTable part = dt.Clone();
                foreach (DataRow row in user) part.ImportRow(row);
                PayrollExport.WriteCsv(part, Path.Combine(folder, user.Key + ".csv"));
            }
            return true;
        }
    }
}
