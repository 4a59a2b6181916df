// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PdfPasswordSecurityOptions, the password of a PDF export.
namespace DevExpress.XtraPrinting
{
    public class PdfPasswordSecurityOptions
    {
        public string OpenPassword { get; set; } = string.Empty;
    }
}
