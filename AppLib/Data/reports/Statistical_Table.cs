using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The Statistical_Table report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class Statistical_Table : XtraReport
    {
        public Report Options { get; }

        public Statistical_Table(Report options)
        {
            Options = options;
            DisplayName = "Statistical_Table";
        }
    }
}
