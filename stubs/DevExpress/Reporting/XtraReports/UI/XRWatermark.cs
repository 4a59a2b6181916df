// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRWatermark, the image behind a report's pages.
using System.Drawing;
using DevExpress.XtraPrinting.Drawing;

namespace DevExpress.XtraReports.UI
{
    public class XRWatermark
    {
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;

        public ImageViewMode ImageViewMode { get; set; }

        public bool ImageTiling { get; set; }

        public bool ShowBehind { get; set; } = true;

        public int ImageTransparency { get; set; }

        public Image Image { get; set; }

        /// <summary>
        /// Copies only the image settings this stub keeps; the DevExpress watermark also carries
        /// text settings, which its CopyFrom copies too.
        /// </summary>
        public void CopyFrom(XRWatermark watermark)
        {
            ImageAlign = watermark.ImageAlign;
            ImageViewMode = watermark.ImageViewMode;
            ImageTiling = watermark.ImageTiling;
            ShowBehind = watermark.ShowBehind;
            ImageTransparency = watermark.ImageTransparency;
            Image = watermark.Image;
        }
    }
}
