// Stand-in for Microsoft.Office.Interop.Excel.Font: the font of a range.
namespace Microsoft.Office.Interop.Excel
{
    public class Font
    {
        public object Bold { get; set; }

        public object Size { get; set; }
    }
}
