using DevExpress.Xpf.Bars;
using Ingress.systemsetting;

namespace Ingress
{
    public partial class MainWindow
    {
        private void bbiSystemSetting_Database_ItemClick(object sender, ItemClickEventArgs e)
        {
            objSystemManagement.ShowPanelDetails(SettingController.DefaultSystemSetting.DatabaseSetting);
        }

        /// <summary>The notification item opens the activity log as the activity alert's click does.</summary>
        private void bbiNotification_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowActivityLog(true);
        }
    }
}
