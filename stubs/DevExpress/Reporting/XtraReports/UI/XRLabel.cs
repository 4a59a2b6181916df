// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRLabel, a text of a report.
namespace DevExpress.XtraReports.UI
{
    public class XRLabel : XRControl
    {
    }
}
