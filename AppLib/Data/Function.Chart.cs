using System;
using System.Data;
using System.Linq;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The number of users issued per month ("yyyy-MM") or per year ("yyyy"), in date order:
        /// columns Date and Count.
        /// </summary>
        public static DataTable UsersMonthYearCount(ChartType chartType)
        {
            return CountUsersByIssueDate(chartType == ChartType.Yearly ? "yyyy" : "yyyy-MM", null);
        }

        /// <summary>The number of users issued in each month of one year: columns Date ("yyyy-MM") and Count.</summary>
        public static DataTable UserSpecificYearCount(string year)
        {
            return CountUsersByIssueDate("yyyy-MM", clsCommon.ToInt(year));
        }

        private static DataTable CountUsersByIssueDate(string format, int? year)
        {
            DataTable result = new DataTable();
            result.Columns.Add("Date", typeof(string));
            result.Columns.Add("Count", typeof(int));
            using (DataTable dt = clsCommon.SQLDataTable("SELECT IssueDate FROM users WHERE IssueDate IS NOT NULL"))
            {
                var groups = dt.Rows.Cast<DataRow>()
                    .Select(r => clsCommon.ToDateTime(r["IssueDate"]))
                    .Where(d => year == null || d.Year == year.Value)
                    .GroupBy(d => d.ToString(format, System.Globalization.CultureInfo.InvariantCulture))
                    .OrderBy(g => g.Key);
                foreach (var g in groups)
                    result.Rows.Add(g.Key, g.Count());
            }
            return result;
        }

        /// <summary>A chart table whose Date column ("yyyy-MM") is shown as month names of the chosen language with the year.</summary>
        public static DataTable BarChartDateFormatLanguage(DataTable table)
        {
            DataTable result = table.Copy();
            if (!result.Columns.Contains("Date")) return result;
            foreach (DataRow row in result.Rows)
            {
                string[] parts = row["Date"].ToString().Split('-');
                if (parts.Length == 2 && int.TryParse(parts[1], out int month))
                    row["Date"] = clsFuncs.GetMultilangualMonth(month, SystemSettings.LanguageCode) + " " + parts[0];
            }
            return result;
        }
    }
}
