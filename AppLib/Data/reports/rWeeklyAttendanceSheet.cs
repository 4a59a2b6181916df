using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rWeeklyAttendanceSheet report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rWeeklyAttendanceSheet : XtraReport
    {
        public Report Options { get; }

        public rWeeklyAttendanceSheet(Report options)
        {
            Options = options;
            DisplayName = "rWeeklyAttendanceSheet";
        }
    }
}
