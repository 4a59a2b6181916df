// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.IPrintableControl, a control that a
// PrintableControlLink can print (a grid view).
namespace DevExpress.Xpf.Printing
{
    public interface IPrintableControl
    {
    }
}
