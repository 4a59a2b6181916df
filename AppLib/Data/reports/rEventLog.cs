using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rEventLog report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rEventLog : XtraReport
    {
        public Report Options { get; }

        public rEventLog(Report options)
        {
            Options = options;
            DisplayName = "rEventLog";
        }
    }
}
