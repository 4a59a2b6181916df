// Stand-in for DevExpress printing: DevExpress.XtraPrinting.ImageExportOptions.
using System.Drawing;
using System.Drawing.Imaging;

namespace DevExpress.XtraPrinting
{
    public class ImageExportOptions : ExportOptionsBase
    {
        public ImageExportMode ExportMode { get; set; }

        public ImageFormat Format { get; set; } = ImageFormat.Png;

        public string PageRange { get; set; } = string.Empty;

        public Color PageBorderColor { get; set; } = Color.Black;

        public int PageBorderWidth { get; set; } = 1;

        public int Resolution { get; set; } = 96;
    }
}
