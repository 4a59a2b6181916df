using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rETC_4Columns report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rETC_4Columns : XtraReport
    {
        public Report Options { get; }

        public rETC_4Columns(Report options)
        {
            Options = options;
            DisplayName = "rETC_4Columns";
        }
    }
}
