// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PrintingSystemCommand, a command of a print preview, here the export commands.
namespace DevExpress.XtraPrinting
{
    public enum PrintingSystemCommand
    {
        ExportPdf,
        ExportHtm,
        ExportMht,
        ExportRtf,
        ExportXls,
        ExportXlsx,
        ExportCsv,
        ExportTxt,
        ExportGraphic
    }
}
