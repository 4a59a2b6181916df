using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rHoliday report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rHoliday : XtraReport
    {
        public Report Options { get; }

        public rHoliday(Report options)
        {
            Options = options;
            DisplayName = "rHoliday";
        }
    }
}
