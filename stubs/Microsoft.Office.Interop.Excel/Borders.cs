// Stand-in for Microsoft.Office.Interop.Excel.Borders: the borders of a range, by edge.
namespace Microsoft.Office.Interop.Excel
{
    public class Borders
    {
        public Border this[XlBordersIndex index] => new Border();
    }
}
