// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.BarButtonItem): a button of a bar or ribbon.
namespace DevExpress.Xpf.Bars
{
    public class BarButtonItem : BarItem
    {
    }
}
