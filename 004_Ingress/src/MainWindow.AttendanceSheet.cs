using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;

namespace Ingress
{
    /// <summary>
    /// The main window's members that the attendance sheet and its panels use: the panel they show
    /// in, the idle logoff time they hold while a long load runs, and the load's progress.
    /// </summary>
    public partial class MainWindow
    {
        // The attendance panels (leave types, holidays, remarks, the sheet) show in the inner panel.
        internal static LayoutPanel dpLeaveType => layoutPanel_Inner;
        internal static LayoutPanel _tiHoliday => layoutPanel_Inner;
        internal static LayoutPanel remarkPanel => layoutPanel_Inner;
        internal static LayoutPanel CurrentLayoutItem => layoutPanel_Inner;

        /// <summary>The main window itself, for the calls that the sheet's workers make on it.</summary>
        internal static MainWindow AppWindow => Current;

        /// <summary>The idle logoff time (seconds; zero or less turns the logoff off).</summary>
        internal static int IdleTimeOut
        {
            get { return Current.icLogoffTime; }
            set { Current.icLogoffTime = value; }
        }

        /// <summary>The minutes of late arrival or early leave that the attendance calculation allows.</summary>
        internal static int gLateInOutDuration;

        /// <summary>The name of the screen whose records the scanner update marks (the attendance sheet).</summary>
        internal static string fName = "AttendanceSheet";

        /// <summary>Shows a load's progress (percent) in the status bar; callable from a worker thread.</summary>
        internal void UI_Message(int percent)
        {
            Dispatcher.BeginInvoke(new Action(() => bbiServerActivity.Content = percent + "%"));
        }

        /// <summary>
        /// The element of the given name on the main window (the page, part and kind name where it
        /// sits); a detached label when the page isn't shown.
        /// </summary>
        internal static ContentControl GetPageOfWindow(string page, string part, string kind, string name)
        {
            return LogicalTreeHelper.FindLogicalNode(Current, name) as ContentControl ?? new Label();
        }
    }
}
