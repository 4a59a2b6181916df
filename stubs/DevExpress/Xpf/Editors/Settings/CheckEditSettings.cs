// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.Settings.CheckEditSettings): check-box cells of a grid column.
namespace DevExpress.Xpf.Editors.Settings
{
    public class CheckEditSettings : BaseEditSettings
    {
    }
}
