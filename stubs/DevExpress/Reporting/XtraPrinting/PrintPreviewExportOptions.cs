// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PrintPreviewExportOptions, where the preview saves exports.
namespace DevExpress.XtraPrinting
{
    public class PrintPreviewExportOptions : ExportOptionsBase
    {
        public string DefaultDirectory { get; set; } = string.Empty;

        public SaveMode SaveMode { get; set; }

        public PrintingSystemCommand DefaultExportFormat { get; set; }
    }
}
