// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.BaseEditStyleSettings): the look an editor is set to.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class BaseEditStyleSettings : DependencyObject
    {
    }
}
