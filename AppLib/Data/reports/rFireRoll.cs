using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rFireRoll report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rFireRoll : XtraReport
    {
        public Report Options { get; }

        public rFireRoll(Report options)
        {
            Options = options;
            DisplayName = "rFireRoll";
        }
    }
}
