// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PdfACompatibility, the PDF/A level of a PDF export.
namespace DevExpress.XtraPrinting
{
    public enum PdfACompatibility
    {
        None,
        PdfA2b
    }
}
