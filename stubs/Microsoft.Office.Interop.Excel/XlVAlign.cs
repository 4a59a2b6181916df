// Stand-in for Microsoft.Office.Interop.Excel.XlVAlign.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only xlVAlignCenter is defined here, while Excel's enum also has top, bottom and other
    /// alignments.
    /// </summary>
    public enum XlVAlign
    {
        xlVAlignCenter = -4108
    }
}
