// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment).
namespace DevExpress.Xpf.Editors.Settings
{
    public enum EditSettingsHorizontalAlignment
    {
        Default,
        Left,
        Right,
        Center,
        Stretch
    }
}
