/*
 * Implements the change-user-ID flow of this window. The OK handler starts ProceedChangeUserID,
 * which disables the device tree and buttons, collects the checked devices and hands them to one
 * of two worker routines, chosen by the SDK connection setting and the database type, then shows
 * their result. ChangeUserID does the work for one device: it sends a batch of delete commands
 * through the server and polls their status until they finish, then sends set-commands that carry
 * the new ID, the card and fingerprint data and an access-control code derived from the user's
 * access group. setValue and DoEvents keep the progress bar and the disabled state visible while
 * this runs, and the tree-view mouse handlers keep selection and cascading check states in step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;
using System.Threading.Tasks;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winChangeUserID.xaml
    /// </summary>
    public partial class winChangeUserID : DXWindow
    {
        #region " Methods & Functions"
        /// <summary>
        /// Works in two phases against one device, each ending in a poll on the last command sent:
        /// deletes first, then the re-add under UserID_New. The second phase starts only after the
        /// first poll ends, which keeps the deletes ahead of the re-adds. UserInfo_Existing and
        /// UserID_New are window state that must be set before this is called.
        /// </summary>
        void ChangeUserID(ObjUserInfo user, int deviceID)
        {
            string cmd = "";
            int wait = 1;

            List<ObjUserInfo> _user = new List<ObjUserInfo>();
            _user.Add(user);

            //delete the user data from device 
            cmd = "UPDATE UserAuthorize SET sUserID='" + user.sUserID;
            // The three delete commands are joined with '&' into one string so they go out in a
            // single send, while the authorize-delete command is also kept in tmpCmd because its
            // status is what the poll below checks.
            string finalCmd = AppLib.core.Client.Client_DelUserInfo(deviceID, cmd) + "&";
            finalCmd = finalCmd + AppLib.core.Client.Client_DelUserFP(deviceID, cmd) + "&";
            string tmpCmd = AppLib.core.Client.Client_DelUserAuthorize(deviceID, cmd);
            finalCmd = finalCmd + tmpCmd;
            if (finalCmd != "")
            {
                MainWindow.SendCommandToServer(finalCmd);
                wait = 1;
                // ClientCmd_GetStatus is polled with no delay or timeout; the loop ends only when
                // it returns zero or less for tmpCmd.
                while (wait > 0)
                {
                    wait = clsSQL.ClientCmd_GetStatus(tmpCmd);
                }
            }

            //after deleted, than add again the user data to device
            cmd = clsFuncs.Controller_GetCardNumberFromDataTable(UserInfo_Existing, UserID_New);
            finalCmd = AppLib.core.Client.Client_SetUserInfo(deviceID, cmd) + "&";
            cmd = clsFuncs.Controller_GetUserFPFromDataTable1(user.sUserID, UserID_New);
            finalCmd = finalCmd + AppLib.core.Client.Client_SetUserFP(deviceID, cmd) + "&";

            #region " Access Group "
            int iWGParent = 0;
            // WGParent is read from the stored user record, and Convert.ToInt32 throws if that
            // value is not numeric.
            iWGParent = Convert.ToInt32(clsSQL.UserInfo_GetSingleRecord(user.sUserID, "WGParent"));

            string wgIndexID = string.Empty;
            string wgAccessControl = string.Empty;

            // Each access-group row for this group and device adds its WGIndexID text in row
            // order, so the final key depends on both which rows are returned and their order.
            using (DataTable dtAccessGroup = clsSQL.Door_GetAccessGroup(iWGParent.ToString(),
                deviceID.ToString()))
            {
                foreach (DataRow dr in dtAccessGroup.Rows)
                {
                    wgIndexID += dr["WGIndexID"].ToString();
                }
            }

            // This default stays when the key matches none of the cases, including when no rows
            // came back and the key is empty.
            wgAccessControl = "00000000";

            int index = 0;

            // Only an exact string match changes the code; a key of any other length or pattern
            // keeps the default.
            switch (wgIndexID)
            {
                case "11111100000000010000000000000000":
                    wgAccessControl = "00000001";
                    break;
                case "00111111000000010000000000000000":
                    wgAccessControl = "00000010";
                    break;
                case "00001111110000010000000000000000":
                    wgAccessControl = "00000011";
                    break;
                case "00000011111100010000000000000000":
                    wgAccessControl = "00000100";
                    break;
                case "00000000111111010000000000000000":
                    wgAccessControl = "00000101";
                    break;
                case "00000000001111110000000000000000":
                    wgAccessControl = "00000110";
                    break;
                case "00000000000011111100000100000000":
                    wgAccessControl = "00000111";
                    break;
                case "00000000000000111111000100000000":
                    wgAccessControl = "00001000";
                    break;
                case "00000000000000001111110100000000":
                    wgAccessControl = "00001001";
                    break;
                case "00000000000000000000000100000000":
                    wgAccessControl = "00001010";
                    break;
                case "00000000000000000000000100000001":
                    wgAccessControl = "00001011";
                    break;
                case "00000000000000000000000100000010":
                    wgAccessControl = "00001100";
                    break;
                case "00000000000000000000000100000011":
                    wgAccessControl = "00001101";
                    break;
                case "00000000000000000000000100000100":
                    wgAccessControl = "00001110";
                    break;
                case "00000000000000000000000100000101":
                    wgAccessControl = "00001111";
                    break;
            }
            #endregion

            // index is 0 on every path, so the authorize command is always built with index 0.
            cmd = clsFuncs.Controller_GetUserAuthorizeFromDataTable(UserID_New, wgAccessControl, index);
            tmpCmd = AppLib.core.Client.Client_SetUserAuthorize(deviceID, cmd);
            finalCmd = finalCmd + tmpCmd;
            if (finalCmd != "&")
            {
                MainWindow.SendCommandToServer(finalCmd);
            }
            // This poll runs whether or not anything was sent, and it waits on the status of the
            // set-authorize command.
            wait = 1;
            while (wait > 0)
            {
                wait = clsSQL.ClientCmd_GetStatus(tmpCmd);
            }
        }

        /// <summary>
        /// Matches the signature of DependencyObject.SetValue so barProgressDevice.SetValue can be
        /// handed to Dispatcher.Invoke.
        /// </summary>
        delegate void TheDelegate(DependencyProperty dp, Object value);

        /// <summary>
        /// Always sets the progress bar's RangeBaseEdit.ValueProperty to value as a double; the dp
        /// argument is not used. Invoke blocks the caller until the UI thread runs the update at
        /// Background priority, and any failure is logged rather than rethrown.
        /// </summary>
        void setValue(DependencyProperty dp, int value)
        {
            try
            {
                TheDelegate td = new TheDelegate(barProgressDevice.SetValue);
                base.Dispatcher.Invoke(td, System.Windows.Threading.DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)value });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Methods.setValue", "An error occurred while executing the action. Please contact IT administrator.", ex.ToString());
            }
        }

        /// <summary>
        /// Wait for UI changes
        /// </summary>
        void DoEvents()
        {
            // A Background-priority callback that stops the nested frame is queued first, then
            // PushFrame runs the dispatcher loop until that callback executes, so work queued at
            // higher priority, such as layout and rendering, is processed before this returns.
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            new System.Threading.SendOrPostCallback(delegate (object f)
            {
                ((DispatcherFrame)f).Continue = false;
            }), frame);
            Dispatcher.PushFrame(frame); //Executes all messages that are currently in the queue.
        }

        /// <summary>
        /// Expects each top-level item header to be a StackPanel, because sp is used without a null
        /// check. It toggles the header checkboxes, the item itself and both buttons, then calls
        /// DoEvents so the change shows before the caller starts long work.
        /// </summary>
        void SetEnableControls(bool enable)
        {
            foreach (TreeViewItem tvi in DeviceTreeView.Items)
            {
                StackPanel sp = tvi.Header as StackPanel;

                CheckBox chkTree;

                foreach (object obj in sp.Children)
                {
                    if (obj is CheckBox)
                    {
                        chkTree = obj as CheckBox;
                        chkTree.IsEnabled = enable;
                    }
                }
                UIHelper.SetTreeViewItemEnabled(tvi, enable);
            }
            btnOK.IsEnabled = enable;
            btnCancel.IsEnabled = enable;
            DoEvents();
        }

        /// <summary>
        /// Order matters here: the wait cursor and disabled controls come first, and DoEvents
        /// follows the progress bar setup so the window repaints before the awaited work.
        /// Tree_GetDevices sets isADMS by reference, so a run goes ahead with zero selected devices
        /// when isADMS is true.
        /// </summary>
        private async Task ProceedChangeUserID()
        {
            List<DeviceInfo> _devs = new List<DeviceInfo>();

            StringBuilder _strbErrorMessage = new StringBuilder();
            bool isHaveOLDCred = false;
            bool isADMS = false;

            try
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                this.SetEnableControls(false);

                _devs = AppLib.lib.clsFuncs.Tree_GetDevices(DeviceTreeView, ref isADMS);

                DataTable dtUserFP = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID);
                DataTable dtUserFPOLD = clsSQL.User_GetFPTemplate(UserInfo_Existing.sUserID, true);
                DataTable dtUserFace = clsSQL.User_GetFaceTemplate(UserInfo_Existing.sUserID);

                isHaveOLDCred = chkAttnPhoto.IsChecked == true;

                // The bar's range is one step per selected device.
                barProgressDevice.Maximum = _devs.Count;
                barProgressDevice.Visibility = Visibility.Visible;
                this.DoEvents();
                List<Task> tasks = new List<Task>();
                try
                {
                    if (_devs.Count != 0 || isADMS)
                    {
                        Traverse.TaskList();
                        // ChangeUserID_Thread0 runs only when ConcurrentConnectSDK is above 1 and
                        // the database is not SQLite; every other case uses ChangeUserID_Thread1,
                        // and both results go to ShowResult.
                        if (SystemSettings.ConcurrentConnectSDK > 1 && SystemSettings.Database != AppLib.DatabaseType.SQLite)
                        {
                            List<StringBuilder> _result = await ChangeUserID_Thread0(_devs, isADMS);
                            ShowResult(_result);
                        }
                        else
                        {
                            List<StringBuilder> _result = await ChangeUserID_Thread1(_devs, isADMS);
                            ShowResult(_result);
                        }
                    }
                    else
                    {
                        // With nothing to process, the cursor, controls and progress bar are
                        // restored before the message box, and then the window closes.
                        SetEnableControls(true);
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        barProgressDevice.Visibility = Visibility.Hidden;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(
                            "Please select at least one device to change the User ID."),
                        SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        this.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Only this failure path and the empty-selection path restore the cursor, the
                    // controls and the progress bar within this method.
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ProceedChangeUserID",
                        "An error occurred while executing the action. Please contact IT administrator.",
                        ex.ToString());
                    SetEnableControls(true);
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    barProgressDevice.Visibility = Visibility.Hidden;
                }

                dtUserFP = null;
                dtUserFPOLD = null;
                dtUserFace = null;
                tasks = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ProceedChangeUserID",
                    "An error occurred while executing the action. Please contact IT administrator.",
                    ex.ToString());
            }
        }

        #endregion

        #region " Events & Handlers"
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Returns without doing anything when IsServerConfigurationChange reports true.
            if (MainWindow.IsServerConfigurationChange() == true) return;

            try
            {
                // The returned task is not awaited, so this handler returns as soon as
                // ProceedChangeUserID reaches its first await. The catch sees only exceptions
                // thrown before that point, and later ones are logged inside ProceedChangeUserID.
                ProceedChangeUserID();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnOK_Click",
                    "An error occurred while executing the action. Please contact IT administrator.",
                    ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DeviceTreeView_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Selects the tree item under a right-click, whether the click landed on its
                // checkbox, its image or the item itself. The checkbox and image are expected to
                // sit in a StackPanel header, and any exception, such as a null parent, is
                // discarded.
                if (e.Source is CheckBox)
                {
                    CheckBox chk = e.Source as CheckBox;
                    StackPanel sp = chk.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem tv = e.Source as TreeViewItem;
                    tv.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image img = e.Source as Image;
                    StackPanel sp = img.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
            }
            catch
            {}
        }

        private void DeviceTreeView_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chk = e.Source as CheckBox;
                    StackPanel sp = chk.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                    // This runs in the preview phase, before the checkbox toggles, so IsChecked
                    // still holds the old state. A checked box is about to clear, so its children
                    // are set to false, and the reverse for an unchecked box; the parent's state
                    // is then recomputed.
                    if (chk.IsChecked == true)
                    {
                        Ingress.Modules.TreeViewHelper.SetChildrenChecked(tvi, false);
                        Ingress.Modules.TreeViewHelper.UpdateParentChecked(tvi);
                    }
                    else
                    {
                        Ingress.Modules.TreeViewHelper.SetChildrenChecked(tvi, true);
                        Ingress.Modules.TreeViewHelper.UpdateParentChecked(tvi);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DeviceTreeView_PreviewMouseDown",
                    "An error occurred while executing the action. Please contact IT administrator.",
                    ex.ToString());
            }
        }
        #endregion
    }
}
