// Stand-in for DevExpress printing: DevExpress.XtraPrinting.ExportOptions, the options of each export format.
namespace DevExpress.XtraPrinting
{
    public class ExportOptions
    {
        public PrintPreviewExportOptions PrintPreview { get; } = new PrintPreviewExportOptions();

        public CsvExportOptions Csv { get; } = new CsvExportOptions();

        public TextExportOptions Text { get; } = new TextExportOptions();

        public HtmlExportOptions Html { get; } = new HtmlExportOptions();

        public XlsExportOptions Xls { get; } = new XlsExportOptions();

        public XlsxExportOptions Xlsx { get; } = new XlsxExportOptions();

        public PdfExportOptions Pdf { get; } = new PdfExportOptions();

        public MhtExportOptions Mht { get; } = new MhtExportOptions();

        public RtfExportOptions Rtf { get; } = new RtfExportOptions();

        public ImageExportOptions Image { get; } = new ImageExportOptions();
    }
}
