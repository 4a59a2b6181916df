using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The Statistical_Bar report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class Statistical_Bar : XtraReport
    {
        public Report Options { get; }

        public Statistical_Bar(Report options)
        {
            Options = options;
            DisplayName = "Statistical_Bar";
        }
    }
}
