// Stand-in for Microsoft.Office.Interop.Excel.ErrorCheckingOptions: Excel's background error checking.
namespace Microsoft.Office.Interop.Excel
{
    public class ErrorCheckingOptions
    {
        public bool BackgroundChecking { get; set; }
    }
}
