using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rTimeSet report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rTimeSet : XtraReport
    {
        public Report Options { get; }

        public rTimeSet(Report options)
        {
            Options = options;
            DisplayName = "rTimeSet";
        }
    }
}
