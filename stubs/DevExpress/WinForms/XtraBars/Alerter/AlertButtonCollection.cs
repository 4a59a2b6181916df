// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertButtonCollection): the
// standard buttons of an alert window.
namespace DevExpress.XtraBars.Alerter
{
    public class AlertButtonCollection
    {
        public AlertButton PinButton { get; } = new AlertButton();

        public AlertButton CloseButton { get; } = new AlertButton();
    }
}
