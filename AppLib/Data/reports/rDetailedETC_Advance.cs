using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDetailedETC_Advance report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDetailedETC_Advance : XtraReport
    {
        public Report Options { get; }

        public rDetailedETC_Advance(Report options)
        {
            Options = options;
            DisplayName = "rDetailedETC_Advance";
        }
    }
}
