// Stand-in for DevExpress printing: DevExpress.XtraPrinting.TextExportOptions.
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class TextExportOptions : ExportOptionsBase
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public TextExportMode TextExportMode { get; set; }

        public bool QuoteStringsWithSeparators { get; set; }

        public string Separator { get; set; } = "\t";
    }
}
