using System.Collections.Generic;
using System.Windows.Media;
using DevExpress.XtraBars.Alerter;
using Ingress.Monitoring;

namespace Ingress
{
    /// <summary>
    /// The main window's state that the monitoring screens share: the camera windows they open,
    /// the door the live events are narrowed to, the access statistics and the event notices.
    /// </summary>
    public partial class MainWindow
    {
        // The door whose live events alone are shown (empty: every door).
        internal static string SelectedDoor = string.Empty;

        internal static pnlStatictics objpnlStatictics = new pnlStatictics();

        /// <summary>Shows an event notice in the corner of the screen that closes by itself (no OK button).</summary>
        internal static void ShowFlyMessageWithoutOK(string sMessage, string sCaption, Brush background, Brush foreground)
        {
            alertFloatingAlarm.Show(null, new AlertInfo(sCaption, sMessage));
        }
    }
}
