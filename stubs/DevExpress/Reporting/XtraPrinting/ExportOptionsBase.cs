// Stand-in for DevExpress printing: DevExpress.XtraPrinting.ExportOptionsBase, the options of one export format.
namespace DevExpress.XtraPrinting
{
    public abstract class ExportOptionsBase
    {
    }
}
