// Stand-in for Microsoft.Office.Interop.Excel.XlBordersIndex.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only the four outer edges are defined here; Excel's XlBordersIndex also has the diagonal and
    /// inside borders.
    /// </summary>
    public enum XlBordersIndex
    {
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10
    }
}
