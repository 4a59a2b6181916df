// Stand-in for DevExpress printing: DevExpress.XtraPrinting.ImageExportMode, how an image export splits the pages.
namespace DevExpress.XtraPrinting
{
    public enum ImageExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }
}
