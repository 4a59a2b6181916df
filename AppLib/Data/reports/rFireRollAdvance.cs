using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rFireRollAdvance report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rFireRollAdvance : XtraReport
    {
        public Report Options { get; }

        public rFireRollAdvance(Report options)
        {
            Options = options;
            DisplayName = "rFireRollAdvance";
        }
    }
}
