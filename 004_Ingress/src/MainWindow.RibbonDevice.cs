using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        private void bbiWDMSconfiguration_ItemClick(object sender, ItemClickEventArgs e)
        {
            objSystemManagement.ShowPanelDetails(systemsetting.SettingController.DefaultSystemSetting.WDMS);
        }
    }
}
