using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rOvertimeApproval report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rOvertimeApproval : XtraReport
    {
        public Report Options { get; }

        public rOvertimeApproval(Report options)
        {
            Options = options;
            DisplayName = "rOvertimeApproval";
        }
    }
}
