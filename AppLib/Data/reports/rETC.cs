using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rETC report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rETC : XtraReport
    {
        public Report Options { get; }

        public rETC(Report options)
        {
            Options = options;
            DisplayName = "rETC";
        }
    }
}
