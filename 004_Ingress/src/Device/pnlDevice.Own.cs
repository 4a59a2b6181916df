using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.Device
{
    /// <summary>
    /// Members of pnlDevice whose piece is lost: the captions of its option lists (each its own
    /// name as language key, or the text its loaders select it by) and its cursor, progress and
    /// message-pump helpers.
    /// </summary>
    public partial class pnlDevice
    {
        private readonly string a3J1IfJHMZh = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(a3J1IfJHMZh));
        private readonly string i1O15yVfy8g = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(i1O15yVfy8g));
        private readonly string VUP15sOQaqr = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(VUP15sOQaqr));
        private readonly string Qjj15dBwwPT = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(Qjj15dBwwPT));
        private readonly string KIj15AXjJfY = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(KIj15AXjJfY));
        private readonly string d7h15SYIBcf = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(d7h15SYIBcf));
        private readonly string Of015MQuDtt = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(Of015MQuDtt));
        private readonly string jq015qWOMPP = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(jq015qWOMPP));
        private readonly string strCustom = "Custom";
        private readonly string strOff = "OFF";
        private readonly string strOn = "ON";
        private readonly string strShutdownDevice = "Shutdown Device";
        private readonly string strSleepDevice = "Sleep Device";
        private readonly string strOnlyOneDoor = "Only for one door";
        private readonly string strOnlyTwoDoors = "Only for two door";
        private readonly string strBoth = "Both";
        private readonly string Gl51I0Cocoq = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(Gl51I0Cocoq));
        private readonly string strNone = "NONE";
        private readonly string strConsole = "Console";
        private readonly string strCardMaster = "Card Master";
        private readonly string nQL15PWuOPi = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(nQL15PWuOPi));
        private readonly string nlE15lOZgCt = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(nlE15lOZgCt));
        private readonly string Qyf15OB4JRv = AppLib.lib.clsFuncs.PopulateMultilangual(nameof(Qyf15OB4JRv));

        /// <summary>Ends the program-wide busy cursor, so the panel's own cursor shows.</summary>
        private void ResetCursorBusyValue()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>Lets the window handle its waiting messages (repaints) before going on.</summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new SendOrPostCallback(arg => (arg as DispatcherFrame).Continue = false), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>Shows the progress (0 to 1000) and its message.</summary>
        private void ReportBarProgress(int value, string message)
        {
            prgMigrate.EditValue = value;
            lblDeviceMsg.Content = message;
        }
    }
}
