using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rMonthlyStaffRoster report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rMonthlyStaffRoster : XtraReport
    {
        public Report Options { get; }

        public rMonthlyStaffRoster(Report options)
        {
            Options = options;
            DisplayName = "rMonthlyStaffRoster";
        }
    }
}
