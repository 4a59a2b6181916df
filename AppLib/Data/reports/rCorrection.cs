using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rCorrection report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rCorrection : XtraReport
    {
        public Report Options { get; }

        public rCorrection(Report options)
        {
            Options = options;
            DisplayName = "rCorrection";
        }
    }
}
