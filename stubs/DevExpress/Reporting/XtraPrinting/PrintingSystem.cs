// Stand-in for DevExpress printing: DevExpress.XtraPrinting.PrintingSystem, the printing system of a report.
namespace DevExpress.XtraPrinting
{
    public class PrintingSystem : PrintingSystemBase
    {
    }
}
