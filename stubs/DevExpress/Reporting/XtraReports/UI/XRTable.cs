// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRTable, a table of a report; each row is a
// line of its document.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraReports.UI
{
    public class XRTable : XRControl
    {
        public Collection<XRTableRow> Rows { get; } = new Collection<XRTableRow>();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal override IEnumerable<string[]> DocumentLines()
        {
            return Rows.Select(row => row.Cells.Select(cell => cell.Text).ToArray());
        }
    }
}
