// Stand-in for DevExpress printing: DevExpress.XtraPrinting.Native.AvailableExportModes, the page modes
// that an export options editor offers for each format.
using System.Collections.Generic;

namespace DevExpress.XtraPrinting.Native
{
    public class AvailableExportModes
    {
        public AvailableExportModes(IEnumerable<RtfExportMode> rtf, IEnumerable<DocxExportMode> docx, IEnumerable<HtmlExportMode> html, IEnumerable<ImageExportMode> image, IEnumerable<XlsExportMode> xls, IEnumerable<XlsxExportMode> xlsx)
        {
            Rtf = rtf;
            Docx = docx;
            Html = html;
            Image = image;
            Xls = xls;
            Xlsx = xlsx;
        }

        public IEnumerable<RtfExportMode> Rtf { get; private set; }

        public IEnumerable<DocxExportMode> Docx { get; private set; }

        public IEnumerable<HtmlExportMode> Html { get; private set; }

        public IEnumerable<ImageExportMode> Image { get; private set; }

        public IEnumerable<XlsExportMode> Xls { get; private set; }

        public IEnumerable<XlsxExportMode> Xlsx { get; private set; }
    }
}
