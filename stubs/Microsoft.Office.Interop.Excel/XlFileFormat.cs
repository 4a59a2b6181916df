// Stand-in for Microsoft.Office.Interop.Excel.XlFileFormat.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only three formats are defined here; Excel's XlFileFormat has many more, and these three
    /// carry the same values.
    /// </summary>
    public enum XlFileFormat
    {
        xlCSV = 6,
        xlOpenXMLWorkbook = 51,
        xlExcel8 = 56
    }
}
