// Stand-in for DevExpress printing: DevExpress.XtraPrinting.Drawing.ImageViewMode, how a watermark image fits the page.
namespace DevExpress.XtraPrinting.Drawing
{
    public enum ImageViewMode
    {
        Clip,
        Stretch,
        Zoom
    }
}
