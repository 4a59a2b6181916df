// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ListBoxEditItem): an item of a list editor.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ListBoxEditItem : ListBoxItem
    {
    }
}
