// Stand-in for DevExpress printing: DevExpress.XtraPrinting.RtfExportOptions.
namespace DevExpress.XtraPrinting
{
    public class RtfExportOptions : ExportOptionsBase
    {
        public RtfExportMode ExportMode { get; set; }

        public string PageRange { get; set; } = string.Empty;

        public bool ExportWatermarks { get; set; } = true;
    }
}
