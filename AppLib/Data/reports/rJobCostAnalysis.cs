using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rJobCostAnalysis report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rJobCostAnalysis : XtraReport
    {
        public Report Options { get; }

        public rJobCostAnalysis(Report options)
        {
            Options = options;
            DisplayName = "rJobCostAnalysis";
        }
    }
}
