using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDutyCalendar report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDutyCalendar : XtraReport
    {
        public Report Options { get; }

        public rDutyCalendar(Report options)
        {
            Options = options;
            DisplayName = "rDutyCalendar";
        }
    }
}
