// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.RightToLeft, whether text runs right to left.
namespace DevExpress.XtraReports.UI
{
    public enum RightToLeft
    {
        Inherit,
        No,
        Yes
    }
}
