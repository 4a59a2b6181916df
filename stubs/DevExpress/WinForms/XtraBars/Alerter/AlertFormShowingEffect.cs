// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertFormShowingEffect).
namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormShowingEffect
    {
        FadeIn
    }
}
