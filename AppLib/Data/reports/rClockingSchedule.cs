using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rClockingSchedule report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rClockingSchedule : XtraReport
    {
        public Report Options { get; }

        public rClockingSchedule(Report options)
        {
            Options = options;
            DisplayName = "rClockingSchedule";
        }
    }
}
