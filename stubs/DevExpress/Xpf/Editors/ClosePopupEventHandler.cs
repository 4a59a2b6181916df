// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ClosePopupEventHandler).
namespace DevExpress.Xpf.Editors
{
    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);
}
