using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rWeeklyStaffRoster report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rWeeklyStaffRoster : XtraReport
    {
        public Report Options { get; }

        public rWeeklyStaffRoster(Report options)
        {
            Options = options;
            DisplayName = "rWeeklyStaffRoster";
        }
    }
}
