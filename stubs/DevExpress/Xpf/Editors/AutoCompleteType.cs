// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.AutoCompleteType): how a regular-expression mask completes input.
namespace DevExpress.Xpf.Editors
{
    public enum AutoCompleteType
    {
        Default,
        None,
        Strong,
        Optimistic
    }
}
