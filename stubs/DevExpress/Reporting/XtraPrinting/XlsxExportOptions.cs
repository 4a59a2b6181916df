// Stand-in for DevExpress printing: DevExpress.XtraPrinting.XlsxExportOptions.
namespace DevExpress.XtraPrinting
{
    public class XlsxExportOptions : ExportOptionsBase
    {
        public string SheetName { get; set; } = string.Empty;

        public TextExportMode TextExportMode { get; set; }

        public XlsxExportMode ExportMode { get; set; }

        public string PageRange { get; set; } = string.Empty;

        public bool ShowGridLines { get; set; }

        public bool ExportHyperlinks { get; set; } = true;

        public bool RawDataMode { get; set; }
    }
}
