// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.MaskType): the kinds of input mask.
namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        Simple,
        Regular,
        RegEx,
        Numeric,
        DateTime,
        DateTimeAdvancingCaret,
        TimeSpan
    }
}
