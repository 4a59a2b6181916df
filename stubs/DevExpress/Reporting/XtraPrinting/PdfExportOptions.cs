// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PdfExportOptions.
using System.Collections.Generic;

namespace DevExpress.XtraPrinting
{
    public class PdfExportOptions : ExportOptionsBase
    {
        public string PageRange { get; set; } = string.Empty;

        public string NeverEmbeddedFonts { get; set; } = string.Empty;

        public bool ConvertImagesToJpeg { get; set; } = true;

        public PdfJpegImageQuality ImageQuality { get; set; } = PdfJpegImageQuality.High;

        public PdfACompatibility PdfACompatibility { get; set; }

        public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();

        public PdfPasswordSecurityOptions PasswordSecurityOptions { get; } = new PdfPasswordSecurityOptions();

        // The settings that cannot go together: PDF/A does not allow a password.
        public IList<string> Validate()
        {
            List<string> errors = new List<string>();
            if (PdfACompatibility != PdfACompatibility.None && !string.IsNullOrEmpty(PasswordSecurityOptions.OpenPassword))
                errors.Add("PDF/A documents cannot be password protected.");
            return errors;
        }
    }
}
