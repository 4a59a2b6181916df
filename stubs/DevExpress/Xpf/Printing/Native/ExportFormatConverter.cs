// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.Native.ExportFormatConverter, the export
// format that a preview's export command writes.
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing.Native
{
    public static class ExportFormatConverter
    {
        public static ExportFormat ToExportFormat(PrintingSystemCommand command)
        {
            switch (command)
            {
                case PrintingSystemCommand.ExportHtm: return ExportFormat.Htm;
                case PrintingSystemCommand.ExportMht: return ExportFormat.Mht;
                case PrintingSystemCommand.ExportRtf: return ExportFormat.Rtf;
                case PrintingSystemCommand.ExportXls: return ExportFormat.Xls;
                case PrintingSystemCommand.ExportXlsx: return ExportFormat.Xlsx;
                case PrintingSystemCommand.ExportCsv: return ExportFormat.Csv;
                case PrintingSystemCommand.ExportTxt: return ExportFormat.Txt;
                case PrintingSystemCommand.ExportGraphic: return ExportFormat.Image;
                default: return ExportFormat.Pdf;
            }
        }
    }
}
