using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rAttendanceAnalysis report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rAttendanceAnalysis : XtraReport
    {
        public Report Options { get; }

        public rAttendanceAnalysis(Report options)
        {
            Options = options;
            DisplayName = "rAttendanceAnalysis";
        }
    }
}
