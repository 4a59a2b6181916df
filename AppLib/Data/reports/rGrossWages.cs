using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rGrossWages report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rGrossWages : XtraReport
    {
        public Report Options { get; }
        public Wages Wages { get; }

        public rGrossWages(Report options, Wages wages)
        {
            Options = options;
            Wages = wages;
            DisplayName = "rGrossWages";
        }
    }
}
