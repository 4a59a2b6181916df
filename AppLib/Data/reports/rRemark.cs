using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rRemark report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rRemark : XtraReport
    {
        public Report Options { get; }

        public rRemark(Report options)
        {
            Options = options;
            DisplayName = "rRemark";
        }
    }
}
