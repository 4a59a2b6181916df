// Stand-in for DevExpress: DevExpress.Utils.DefaultBoolean, the three-state flag of the grid columns.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
