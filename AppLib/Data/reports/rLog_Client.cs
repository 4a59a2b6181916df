using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rLog_Client report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rLog_Client : XtraReport
    {
        public Report Options { get; }

        public rLog_Client(Report options)
        {
            Options = options;
            DisplayName = "rLog_Client";
        }
    }
}
