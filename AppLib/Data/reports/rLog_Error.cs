using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rLog_Error report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rLog_Error : XtraReport
    {
        public Report Options { get; }

        public rLog_Error(Report options)
        {
            Options = options;
            DisplayName = "rLog_Error";
        }
    }
}
