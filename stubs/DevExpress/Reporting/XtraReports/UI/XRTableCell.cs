// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRTableCell, a cell of an XRTableRow.
namespace DevExpress.XtraReports.UI
{
    public class XRTableCell : XRControl
    {
    }
}
