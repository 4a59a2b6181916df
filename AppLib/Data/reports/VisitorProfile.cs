using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The VisitorProfile report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class VisitorProfile : XtraReport
    {
        public Report Options { get; }

        public VisitorProfile(Report options)
        {
            Options = options;
            DisplayName = "VisitorProfile";
        }
    }
}
