using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rWeeklyWagesReport report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rWeeklyWagesReport : XtraReport
    {
        public Report Options { get; }

        public rWeeklyWagesReport(Report options)
        {
            Options = options;
            DisplayName = "rWeeklyWagesReport";
        }
    }
}
