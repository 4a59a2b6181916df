// Stand-in for DevExpress printing: DevExpress.XtraPrinting.HtmlExportOptions.
namespace DevExpress.XtraPrinting
{
    public class HtmlExportOptions : ExportOptionsBase
    {
        public HtmlExportMode ExportMode { get; set; }
    }
}
