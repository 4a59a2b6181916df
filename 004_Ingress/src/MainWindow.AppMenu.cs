/*
 * Handles the main window's ribbon menu events. A left click on the ribbon while Common.SDKClose
 * is set clears that flag and sets Common.IsReset. The shut-down, about and log-off items call
 * wClose, show a modal about window, or call wLogOffAndClose.
 */
using AppLib;
using AppLib.Data;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.XtraBars;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using DevExpress.Xpf.Bars;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        #region Event
        private void MainWindowGrid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void RibbonControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Common.SDKClose == true)
                {
                    // Only a left-button press flips the two shared flags, and clearing SDKClose
                    // means later clicks do nothing until it is set again.
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        Common.SDKClose = false;
                        Common.IsReset = true;
                    }
                }
            }
            catch { }
        }
        private void bbiShutDown_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            wClose(sender, e);
        }
        private void bbiAboutUs_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            Ingress.home.wAbout window = new Ingress.home.wAbout();
            // ShowDialog blocks this handler until the about window closes.
            window.ShowDialog();
        }
        private void bbiLogOff_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            wLogOffAndClose(sender, e);
        }
        #endregion Event
    }
}
