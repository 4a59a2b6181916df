// Stand-in for DevExpress printing: DevExpress.XtraPrinting.XlsxExportMode, how an XLSX export splits the pages.
namespace DevExpress.XtraPrinting
{
    public enum XlsxExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }
}
