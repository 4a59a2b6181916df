// Stand-in for DevExpress (DevExpress.Utils.DefaultBoolean): true, false or the control's default.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
