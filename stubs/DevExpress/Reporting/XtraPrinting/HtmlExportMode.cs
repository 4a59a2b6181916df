// Stand-in for DevExpress printing: DevExpress.XtraPrinting.HtmlExportMode.
namespace DevExpress.XtraPrinting
{
    public enum HtmlExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }
}
