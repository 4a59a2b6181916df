// Stand-in for Microsoft.Office.Interop.Excel.Sheets: the worksheets of a workbook, numbered from 1.
namespace Microsoft.Office.Interop.Excel
{
    public class Sheets
    {
        public object this[object index] => new Worksheet();
    }
}
