// Stand-in for DevExpress printing: DevExpress.XtraPrinting.DocxExportMode, how a DOCX export splits the pages.
namespace DevExpress.XtraPrinting
{
    public enum DocxExportMode
    {
        SingleFile,
        SingleFilePageByPage
    }
}
