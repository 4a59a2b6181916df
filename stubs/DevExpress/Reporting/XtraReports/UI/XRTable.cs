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

        // Sizes the table to its rows: the widest row's cells side by side, the rows one under another.
        public void AdjustSize()
        {
            WidthF = Rows.Count == 0 ? 0 : Rows.Max(row => row.Cells.Sum(cell => cell.WidthF));
            HeightF = Rows.Sum(row => row.HeightF);
        }

        internal override IEnumerable<string[]> DocumentLines()
        {
            return Rows.Select(row => row.Cells.Select(cell => cell.Text).ToArray());
        }
    }
}
