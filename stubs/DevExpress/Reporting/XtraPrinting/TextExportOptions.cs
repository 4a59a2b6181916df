// Stand-in for DevExpress printing: DevExpress.XtraPrinting.TextExportOptions.
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class TextExportOptions : ExportOptionsBase
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public string Separator { get; set; } = "\t";
    }
}
