/*
 * Button and key handlers for a time-set panel, all hinging on the shared isEditing flag, which is
 * mirrored into SystemSettings.IsEditState. The edit, save and EnabledController paths flip that
 * flag and the container's read-only state together. Apply and save then reload the panel: a new
 * record goes through ShowPanel, and an existing one is reloaded by lstrTSID. Transfer and
 * day-copy check the flag first, and apply and transfer do nothing when MainWindow reports a
 * server configuration change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for pnlTime.xaml
    /// </summary>
    public partial class pnlTime : UserControl
    {
        /// <summary>
        /// Flips between modes: while isEditing is true it switches to read mode, otherwise to
        /// editing. SystemSettings.IsEditState is kept equal to the flag.
        /// </summary>
        public void EnabledController()
        {
            if (isEditing)
            { //Edit mode
                ReadOnlyContainer(false);
                isEditing = false;
                SystemSettings.IsEditState = false;
            }
            else
            { //Read mode
                ReadOnlyContainer(true);
                isEditing = true;
                SystemSettings.IsEditState = true;
            }
        }
        /// <summary>
        /// Only acts while editing: while isEditing is false (read mode), the click does nothing.
        /// </summary>
        private void btnControll_Click(object sender, RoutedEventArgs e)
        {
            if (!isEditing) return;
            // Tabs 1 to 6 pass 7 as the first argument and the tab index as the second, so tab 3
            // calls CopyDayTimes(7, 3). Tab 0, and any index above 6, falls through with no
            // action.
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    CopyDayTimes(7, 1);
                    break;
                case 2:
                    CopyDayTimes(7, 2);
                    break;
                case 3:
                    CopyDayTimes(7, 3);
                    break;
                case 4:
                    CopyDayTimes(7, 4);
                    break;
                case 5:
                    CopyDayTimes(7, 5);
                    break;
                case 6:
                    CopyDayTimes(7, 6);
                    break;
            }
        }
        /// <summary>
        /// This toggle has the same body as EnabledController, so a change to one must be made to
        /// both to keep isEditing and SystemSettings.IsEditState in step.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (isEditing)
            { //Edit mode
                ReadOnlyContainer(false);
                isEditing = false;
                SystemSettings.IsEditState = false;
            }
            else
            { //Read mode
                ReadOnlyContainer(true);
                isEditing = true;
                SystemSettings.IsEditState = true;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The mode flips before the reload below, so the reloaded panel is built under the new
            // isEditing value.
            if (isEditing)
            { //Edit mode
                ReadOnlyContainer(false);
                isEditing = false;
                SystemSettings.IsEditState = false;
            }
            else
            { //Read mode
                ReadOnlyContainer(true);
                isEditing = true;
                SystemSettings.IsEditState = true;
            }
            // When MainWindow reports a server configuration change, the mode still flips but no
            // reload happens.
            if (MainWindow.IsServerConfigurationChange())
            {
            }
            else if (status == Transactions.Messag_RecordAdd)
            {
                ShowPanel();
            }
            else
            {
                //reload panel if record updated
                ShowPanelByDoubleClick(lstrTSID);
            }
        }
        /// <summary>
        /// The panel is reloaded only when ApplyChanged returns true. A false result leaves the
        /// current view untouched.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                if (ApplyChanged())
                {
                    if (status == Transactions.Messag_RecordAdd)
                    {
                        ShowPanel();
                    }
                    else
                    {
                        //reload panel if record updated
                        ShowPanelByDoubleClick(lstrTSID);
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed apply leaves the panel as it
                // was, with no message to the user.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTime", "btnApply_Click", ex.ToString());
            }
        }

        private void btnTransfer_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                // Transfer is refused while isEditing is true, and a localized prompt is shown
                // instead.
                if (isEditing)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("lblPressEditBeforeTransferTimeSets"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The dialog receives the trimmed name text and the current time-set id.
                // ShowDialog blocks until the dialog closes.
                winTransferSingleTimeSet wind = new winTransferSingleTimeSet(txtName.Text.Trim(), lstrTSID);
                wind.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTime", "btnTransfer_Click", ex.ToString());
            }
        }

        private void SixThumbSlider1_ValueChanged(object sender, EventArgs e)
        {
            // Writes only the first thumb's value to the console. The panel itself is not changed.
            System.Console.WriteLine(sixThumbSlider1._FirstSlider.Value.ToString());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WaitForHardwareRead()
        {
            // The callback queued at Background priority sets Continue to false, so PushFrame
            // returns only after the dispatcher has run the work queued at higher priority. That
            // gives pending rendering and input a chance to run before control comes back.
            var frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (System.Threading.SendOrPostCallback)delegate (object state) {
                ((System.Windows.Threading.DispatcherFrame)state).Continue = false;
            }, frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        private void pnlTime_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses are forwarded to selectNextList only under the 12-hour time format. The
            // 24-hour format ignores them here.
            if (SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour12)
            {
                selectNextList.CheckAndSelectNextList(e.Key.ToString(), sender);
            }
        }
    }
}
