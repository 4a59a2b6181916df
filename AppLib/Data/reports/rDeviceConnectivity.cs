using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDeviceConnectivity report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDeviceConnectivity : XtraReport
    {
        public Report Options { get; }

        public rDeviceConnectivity(Report options)
        {
            Options = options;
            DisplayName = "rDeviceConnectivity";
        }
    }
}
