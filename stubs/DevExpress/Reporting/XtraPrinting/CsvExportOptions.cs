// Stand-in for DevExpress printing: DevExpress.XtraPrinting.CsvExportOptions.
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class CsvExportOptions : ExportOptionsBase
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public TextExportMode TextExportMode { get; set; }

        public bool QuoteStringsWithSeparators { get; set; } = true;

        public string Separator { get; set; } = ",";
    }
}
