// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertFormLoadEventHandler).
namespace DevExpress.XtraBars.Alerter
{
    public delegate void AlertFormLoadEventHandler(object sender, AlertFormLoadEventArgs e);
}
