// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.FloatingMode): how a floating element (a message box) is shown.
namespace DevExpress.Xpf.Core
{
    public enum FloatingMode
    {
        Window,
        Popup,
        Adorner
    }
}
