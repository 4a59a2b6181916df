// Stand-in for Microsoft.Office.Interop.Excel.Range: a cell or block of cells. Indexing gives a cell (or the block
// between two corners), and assigning to an index sets that cell's value.
namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        public dynamic this[object index]
        {
            get => new Range();
            set => Value2 = value;
        }

        public dynamic this[object row, object column]
        {
            get => new Range();
            set => Value2 = value;
        }

        public object Value2 { get; set; }

        public Font Font { get; } = new Font();

        public object NumberFormat { get; set; }

        public object HorizontalAlignment { get; set; }

        public object VerticalAlignment { get; set; }

        public Range Columns => this;

        public Borders Borders { get; } = new Borders();

        public object Merge(object across = null) => null;

        public object AutoFit() => null;
    }
}
