using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace Ingress.Attendance
{
    public partial class winTemplate : DXWindow
    {
        #region تعریف متغیر های مورد نظر

        /// <summary>
        /// Static, so one selection is shared by every winTemplate instance and survives closing
        /// the window.
        /// </summary>
        public static TreeViewItem mySelectedItem = new TreeViewItem();
        /// <summary>
        /// Starts at zero, so the first entry counts as selected before any click.
        /// </summary>
        public static int mySelectedIndex = 0;
        public static int mySelectedTabIndex = 0;

        #endregion
    }
}
