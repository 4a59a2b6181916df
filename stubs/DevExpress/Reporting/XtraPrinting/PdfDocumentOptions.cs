// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PdfDocumentOptions, the document properties of a PDF export.
namespace DevExpress.XtraPrinting
{
    public class PdfDocumentOptions
    {
        public string Application { get; set; } = string.Empty;

        public string Author { get; set; } = string.Empty;

        public string Keywords { get; set; } = string.Empty;

        public string Subject { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;
    }
}
