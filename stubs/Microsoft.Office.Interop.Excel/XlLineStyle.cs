// Stand-in for Microsoft.Office.Interop.Excel.XlLineStyle.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only xlContinuous is defined here, while Excel's enum has further line styles.
    /// </summary>
    public enum XlLineStyle
    {
        xlContinuous = 1
    }
}
