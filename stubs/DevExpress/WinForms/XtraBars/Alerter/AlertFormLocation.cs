// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertFormLocation): the screen
// corner where alerts appear.
namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormLocation
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
