using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rTardinessReport report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rTardinessReport : XtraReport
    {
        public Report Options { get; }
        public string TardinessOptions { get; }

        public rTardinessReport(Report options, string tardinessOptions)
        {
            Options = options;
            TardinessOptions = tardinessOptions;
            DisplayName = "rTardinessReport";
        }
    }
}
