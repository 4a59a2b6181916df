// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRTableRow, a row of cells of an XRTable.
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class XRTableRow : XRControl
    {
        public Collection<XRTableCell> Cells { get; } = new Collection<XRTableCell>();
    }
}
