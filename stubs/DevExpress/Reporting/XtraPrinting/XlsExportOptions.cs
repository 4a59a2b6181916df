// Stand-in for DevExpress printing: DevExpress.XtraPrinting.XlsExportOptions.
namespace DevExpress.XtraPrinting
{
    public class XlsExportOptions : ExportOptionsBase
    {
        public string SheetName { get; set; } = string.Empty;

        public TextExportMode TextExportMode { get; set; }
    }
}
