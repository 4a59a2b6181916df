/*
 * Routes the door tree's keyboard input and context-menu clicks to DoorManagement's own methods.
 * Each click handler forwards to exactly one method, and the key handler turns F2 and Enter into
 * calls to SetCurrentItemInEditMode.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Ingress;

namespace Ingress.Door
{
    public partial class DoorManagement : System.Windows.Controls.UserControl
    {
        #region KeyDown

        private void OnTreeViewKeyDown(object sender, KeyEventArgs e)
        {
            // While the shared edit-state flag is set, F2 and Enter are ignored, so they cannot
            // start or commit another rename on top of the one in progress.
            if (AppLib.IngressLib.SystemSettings.IsEditState) return;
            // F2 passes true as the first argument, where Enter passes false. Any other key falls
            // through both checks and does nothing.
            if (e.Key == Key.F2) SetCurrentItemInEditMode(true, false);
            // Enter ends editing and passes afterCurrentItem as true. F2 and the Rename button
            // both pass false.
            if (e.Key == Key.Return) SetCurrentItemInEditMode(false, true);
        }

        /// <summary>
        /// The add and remove handlers ignore the sender and the event arguments. The called
        /// methods decide what they act on.
        /// </summary>
        protected void AddDoorGroup_Click(object sender, RoutedEventArgs e)
        {
            BindAddNewDoorGroup();
        }

        protected void RemoveDoorGroup_Click(object sender, RoutedEventArgs e)
        {
            RemoveDoorGroup();
        }

        protected void AddDoor_Click(object sender, RoutedEventArgs e)
        {
            BindAddNewDoor();
        }

        protected void RemoveDoor_Click(object sender, RoutedEventArgs e)
        {
            RemoveDoor();
        }

        protected void AddDevice_Click(object sender, RoutedEventArgs e)
        {
            BindAddNewDevice();
        }

        protected void RemoveDevice_Click(object sender, RoutedEventArgs e)
        {
            RemoveDeviceFromDoor();
        }

        protected void AddCCTV_Click(object sender, RoutedEventArgs e)
        {
            BindAddNewCCTV();
        }

        protected void RemoveCCTV_Click(object sender, RoutedEventArgs e)
        {
            RemoveCCTVFromDoor();
        }

        protected void Rename_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the key handler, this click does not check SystemSettings.IsEditState before
            // it calls.
            SetCurrentItemInEditMode(true, false);
        }

        protected void Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshTreeView(false);
        }

        protected void AddTimezone_Click(object sender, RoutedEventArgs e)
        {
            AddDoorTimeZone();
        }

        protected void RemoveTimezone_Click(object sender, RoutedEventArgs e)
        {
            RemoveDoorTimezone();
        }

        /// <summary>
        /// The holiday time zone handlers call the _Holiday variants, which are separate from the
        /// plain time zone methods used above.
        /// </summary>
        protected void AddHolidayTimezone_Click(object sender, RoutedEventArgs e)
        {
            AddDoorTimeZone_Holiday();
        }

        protected void RemoveHolidayTimezone_Click(object sender, RoutedEventArgs e)
        {
            RemoveDoorTimezone_Holiday();
        }

        #endregion KeyDown
    }
}
