using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rMonthlyStaffRoster report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rMonthlyStaffRoster : XtraReport
    {
        public Report Options { get; }

        /// <summary>The screen the roster is made for ("M" the monthly roster, else the pay class screen's name).</summary>
        public string Mode { get; }

        public rMonthlyStaffRoster(Report options, string mode)
        {
            Options = options;
            Mode = mode;
            DisplayName = "rMonthlyStaffRoster";
        }
    }
}
