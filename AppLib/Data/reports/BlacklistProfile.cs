using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The BlacklistProfile report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class BlacklistProfile : XtraReport
    {
        public Report Options { get; }

        public BlacklistProfile(Report options)
        {
            Options = options;
            DisplayName = "BlacklistProfile";
        }
    }
}
