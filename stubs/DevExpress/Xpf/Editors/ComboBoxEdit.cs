// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ComboBoxEdit): the drop-down list editor.
namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : LookUpEditBase
    {
    }
}
