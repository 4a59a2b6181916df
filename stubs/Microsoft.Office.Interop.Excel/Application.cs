// Stand-in for Microsoft.Office.Interop.Excel.Application: Excel itself. Excel is not installed here, so
// creating it fails as COM does when the class is not registered.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public Application()
        {
            throw new COMException("Excel is not installed (class not registered)", ClassNotRegistered);
        }

        public Workbooks Workbooks { get; } = new Workbooks();

        public ErrorCheckingOptions ErrorCheckingOptions { get; } = new ErrorCheckingOptions();

        public bool Visible { get; set; }

        public void Quit()
        {
        }
    }
}
