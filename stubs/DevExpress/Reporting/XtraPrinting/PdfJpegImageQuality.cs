// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PdfJpegImageQuality, the JPEG quality of a PDF export's images.
namespace DevExpress.XtraPrinting
{
    public enum PdfJpegImageQuality
    {
        Lowest,
        Low,
        Medium,
        High,
        Highest
    }
}
