// Stand-in for Microsoft.Office.Interop.Excel.Workbook: a workbook and its worksheets.
namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        /// <summary>
        /// Writes no file here, unlike Excel, whose SaveAs saves the workbook.
        /// </summary>
        public void SaveAs(object filename, object fileFormat, object password, object writeResPassword,
            object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution,
            object addToMru, object textCodepage, object textVisualLayout, object local)
        {
        }

        public void Close(object saveChanges, object filename, object routeWorkbook)
        {
        }
    }
}
