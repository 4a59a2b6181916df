// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.RightToLeftLayout, whether controls are mirrored.
namespace DevExpress.XtraReports.UI
{
    public enum RightToLeftLayout
    {
        No,
        Yes
    }
}
