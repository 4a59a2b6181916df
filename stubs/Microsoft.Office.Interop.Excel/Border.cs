// Stand-in for Microsoft.Office.Interop.Excel.Border: one edge of a range.
namespace Microsoft.Office.Interop.Excel
{
    public class Border
    {
        public object LineStyle { get; set; }
    }
}
