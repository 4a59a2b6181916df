// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertButton): a button of an
// alert window.
namespace DevExpress.XtraBars.Alerter
{
    public class AlertButton
    {
        public bool Visible { get; set; } = true;
    }
}
