using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDepartmentListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDepartmentListing : XtraReport
    {
        public Report Options { get; }

        public rDepartmentListing(Report options)
        {
            Options = options;
            DisplayName = "rDepartmentListing";
        }
    }
}
