// Stand-in for DevExpress printing: DevExpress.XtraPrinting.MhtExportOptions.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public class MhtExportOptions : ExportOptionsBase
    {
        public HtmlExportMode ExportMode { get; set; }

        public string PageRange { get; set; } = string.Empty;

        public Color PageBorderColor { get; set; } = Color.Black;

        public int PageBorderWidth { get; set; } = 1;

        public string Title { get; set; } = string.Empty;

        public string CharacterSet { get; set; } = "utf-8";

        public bool RemoveSecondarySymbols { get; set; }

        public bool TableLayout { get; set; } = true;

        public bool ExportWatermarks { get; set; } = true;
    }
}
