using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rUserMovement report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rUserMovement : XtraReport
    {
        public Report Options { get; }

        public rUserMovement(Report options)
        {
            Options = options;
            DisplayName = "rUserMovement";
        }
    }
}
