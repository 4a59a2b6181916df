// Stand-in for DevExpress printing: DevExpress.XtraPrinting.XlsExportMode, how an XLS export splits the pages.
namespace DevExpress.XtraPrinting
{
    public enum XlsExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }
}
