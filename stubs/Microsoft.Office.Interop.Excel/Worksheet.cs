// Stand-in for Microsoft.Office.Interop.Excel.Worksheet: a worksheet's cells, columns and ranges.
namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        public string Name { get; set; }

        public Range Cells { get; } = new Range();

        public Range Columns { get; } = new Range();

        /// <summary>Range[cell1, cell2]: the cells between two corners.</summary>
        public Range Range { get; } = new Range();

        public Range get_Range(object cell1, object cell2) => new Range();
    }
}
