using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rAttnSummaryReport report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rAttnSummaryReport : XtraReport
    {
        public Report Options { get; }
        public System.Collections.Generic.List<bool> SelectedOptions { get; }

        public rAttnSummaryReport(Report options, System.Collections.Generic.List<bool> selectedOptions)
        {
            Options = options;
            SelectedOptions = selectedOptions;
            DisplayName = "rAttnSummaryReport";
        }
    }
}
