// Stand-in for DevExpress printing: DevExpress.XtraPrinting.ExportFormat, a format that a document exports to.
namespace DevExpress.XtraPrinting
{
    public enum ExportFormat
    {
        Pdf,
        Htm,
        Mht,
        Rtf,
        Xls,
        Xlsx,
        Csv,
        Txt,
        Image
    }
}
