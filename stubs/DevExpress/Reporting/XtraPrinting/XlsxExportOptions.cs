// Stand-in for DevExpress printing: DevExpress.XtraPrinting.XlsxExportOptions.
namespace DevExpress.XtraPrinting
{
    public class XlsxExportOptions : ExportOptionsBase
    {
        public string SheetName { get; set; } = string.Empty;

        public TextExportMode TextExportMode { get; set; }
    }
}
