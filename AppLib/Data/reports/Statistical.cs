using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The Statistical report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class Statistical : XtraReport
    {
        public Report Options { get; }

        public Statistical(Report options)
        {
            Options = options;
            DisplayName = "Statistical";
        }
    }
}
