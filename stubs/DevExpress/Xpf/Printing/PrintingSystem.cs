// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.PrintingSystem, the printing system of a link.
namespace DevExpress.Xpf.Printing
{
    public class PrintingSystem : DevExpress.XtraPrinting.PrintingSystemBase
    {
    }
}
