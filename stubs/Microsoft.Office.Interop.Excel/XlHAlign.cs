// Stand-in for Microsoft.Office.Interop.Excel.XlHAlign.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only two alignments are defined here; Excel's XlHAlign also has right, justify and others.
    /// </summary>
    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131
    }
}
