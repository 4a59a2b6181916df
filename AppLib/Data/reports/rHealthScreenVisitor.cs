using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rHealthScreenVisitor report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rHealthScreenVisitor : XtraReport
    {
        public Report Options { get; }

        public rHealthScreenVisitor(Report options)
        {
            Options = options;
            DisplayName = "rHealthScreenVisitor";
        }
    }
}
