// Stand-in for DevExpress WPF (DevExpress.Xpf.Ribbon.DXRibbonWindow): the window that hosts a ribbon.
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Ribbon
{
    public class DXRibbonWindow : DXWindow
    {
    }
}
