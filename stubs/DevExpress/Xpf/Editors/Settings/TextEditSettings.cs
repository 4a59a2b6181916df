// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.Settings.TextEditSettings): text cells of a grid column.
namespace DevExpress.Xpf.Editors.Settings
{
    public class TextEditSettings : BaseEditSettings
    {
    }
}
