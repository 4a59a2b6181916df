// Stand-in for DevExpress printing: DevExpress.XtraPrinting.SaveMode, whether a preview asks where to save.
namespace DevExpress.XtraPrinting
{
    public enum SaveMode
    {
        UsingSaveFileDialog,
        UsingDefaultPath
    }
}
