using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rTerminalActivity report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rTerminalActivity : XtraReport
    {
        public Report Options { get; }

        public rTerminalActivity(Report options)
        {
            Options = options;
            DisplayName = "rTerminalActivity";
        }
    }
}
