// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ComboBoxEditItem): an item placed in a ComboBoxEdit's Items.
namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEditItem : ListBoxEditItem
    {
    }
}
