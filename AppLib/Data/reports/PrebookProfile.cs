using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The PrebookProfile report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class PrebookProfile : XtraReport
    {
        public Report Options { get; }

        public PrebookProfile(Report options)
        {
            Options = options;
            DisplayName = "PrebookProfile";
        }
    }
}
