using System.Windows.Controls;

namespace Ingress
{
    /// <summary>
    /// The main window's state that the access transfer windows read: the access operator (its Tag
    /// holds ID, name and access role, as Framework.OPERATOR_TYPE orders them; the access
    /// administrator until a login names another) and the access
    /// maintenance item chosen (its Tag's fourth value: AppLib.lib.clsConst.VerType_Empty for the
    /// access controls, whose tree and upload options winTransferAccess.Initialize then shows, else
    /// the verification types), and the access-profile view.
    /// </summary>
    public partial class MainWindow
    {
        internal static MenuItem mOperatorAcc = new MenuItem
        {
            Tag = new object[] { string.Empty, string.Empty, Framework.ROLE_TYPE.ACCESS_ADMIN }
        };

        // The access-profile view of the access module (none until one is shown) and its order.
        internal static DevExpress.Xpf.Grid.GridControl ViewAccessProfileView;
        internal static string SortValueAccessProfileView = string.Empty;

        internal static MenuItem mnuMaintenanceAccess = new MenuItem { Tag = new object[] { 0, string.Empty, string.Empty, string.Empty } };

        /// <summary>The transfer window (winTransferAccess) about to open is for the verification types, or else the access controls.</summary>
        internal static void SetMaintenanceAccess(bool isVerification)
        {
            ((object[])mnuMaintenanceAccess.Tag)[3] = isVerification ? string.Empty : AppLib.lib.clsConst.VerType_Empty;
        }

        // The holiday items of the access and attendance pages: the add and delete of the holiday list shown.
        private void HolidayAdd_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            (layoutPanel_Inner.Content as Attendance.pnlHolidayList)?.btnAdd.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        private void HolidayDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            (layoutPanel_Inner.Content as Attendance.pnlHolidayList)?.btnDelete.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }
    }
}
