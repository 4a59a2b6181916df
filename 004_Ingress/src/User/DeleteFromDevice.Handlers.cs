/*
 * Handles the events of a window that removes chosen kinds of user data from chosen devices.
 * Presses in the selection tree select the row under the pointer, and a group check box also sets
 * all its children through ControlInvoker and recounts the selected ones, while the search box
 * filters the same tree. Five data-type check boxes and the summary box chkSelectData work
 * together through the shared suppressSelectDataEvents flag, which ResetSelectData raises while it
 * unchecks chkSelectData so that ClearAllOptions leaves the options alone. DeleteFromDeviceClick
 * turns the selections into a delete job and hands it to the scheduler options dialog, and
 * ExportReportAndOpen saves the text gathered in sb to a file and opens it.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System.IO;
using System.Diagnostics;
using System.Linq.Expressions;
using Brushes = System.Windows.Media.Brushes;
using System.Runtime.Remoting.Messaging;
using TreeViewHelpers;

#endregion

namespace Ingress.User
{
    public partial class DeleteFromDevice
    {
        /// <summary>
        /// Runs when a group check box in the tree is pressed. The box's IsChecked at this moment
        /// is passed inverted to EventCheckAllChild: true gives false, and false or null
        /// (indeterminate) gives true. CountSelectedSubs then recounts the selected children of
        /// that item.
        /// </summary>
        void AddUserAll_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((e.Source is CheckBox))
                {
                    CheckBox chkUserAll = e.Source as CheckBox;

                    // Assumes the check box sits in a StackPanel whose parent is a TreeViewItem;
                    // any other layout throws on the cast or on a null Parent, and the exception
                    // is only logged.
                    StackPanel s = (StackPanel)chkUserAll.Parent;
                    TreeViewItem currentItem = (TreeViewItem)s.Parent;

                    // The clicked row becomes selected even though the press landed on its check
                    // box rather than on the row.
                    currentItem.IsSelected = true;

                    if (chkUserAll.IsChecked == true)
                    {
                        ControlInvoker.EventCheckAllChild(currentItem, false);
                        ControlInvoker.CountSelectedSubs(currentItem);
                    }
                    else
                    {
                        ControlInvoker.EventCheckAllChild(currentItem, true);
                        ControlInvoker.CountSelectedSubs(currentItem);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, FuncString.strClassName, FuncString.strFunction__TreeView_AddUser_MouseDown, ex.Message);
            }
        }

        /// <summary>
        /// Preview handler that selects the tree row under the pointer whether the press landed on
        /// its check box, on the item itself or on its image. The check box and image branches rely
        /// on the same StackPanel-inside-TreeViewItem layout as AddUserAll_MouseDown. Presses on
        /// anything else are ignored, and any cast failure is swallowed without logging.
        /// </summary>
        private void OnTreeItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((e.Source is CheckBox))
                {
                    CheckBox chkUserAll = e.Source as CheckBox;

                    StackPanel s = (StackPanel)chkUserAll.Parent;
                    TreeViewItem currentItem = (TreeViewItem)s.Parent;

                    currentItem.IsSelected = true;
                }
                else if ((e.Source is TreeViewItem))
                {
                    TreeViewItem chkUserAll = e.Source as TreeViewItem;

                    chkUserAll.IsSelected = true;
                }
                else if ((e.Source is Image))
                {
                    Image chkUserImage = e.Source as Image;

                    StackPanel s = (StackPanel)chkUserImage.Parent;
                    TreeViewItem chkUserAll = (TreeViewItem)s.Parent;

                    chkUserAll.IsSelected = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks all five data-type boxes, except that chkAccessGroup follows its IsEnabled state,
        /// so a disabled access-group option is left unchecked rather than included.
        /// </summary>
        private void CheckDefaultOptions(object sender, RoutedEventArgs e)
        {
            try
            {
                chkFingerprint.IsChecked = true;
                chkFaceID.IsChecked = true;
                chkCardID.IsChecked = true;
                chkUserInfo.IsChecked = true;
                chkAccessGroup.IsChecked = chkAccessGroup.IsEnabled ? true : false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, FuncString.strClassName, FuncString.strFunction_btnSelectAll_Click, ex.ToString());
            }
        }

        /// <summary>
        /// Returning at once while suppressSelectDataEvents is set is what lets ResetSelectData
        /// uncheck chkSelectData without wiping the individual options.
        /// </summary>
        private void ClearAllOptions(object sender, RoutedEventArgs e)
        {
            if (suppressSelectDataEvents)
                return;

            try
            {
                chkFingerprint.IsChecked = false;
                chkFaceID.IsChecked = false;
                chkCardID.IsChecked = false;
                chkUserInfo.IsChecked = false;
                chkAccessGroup.IsChecked = false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, FuncString.strClassName, FuncString.strFunction_btnSelectNone_Click, ex.ToString());
            }
        }

        /// <summary>
        /// Switches on the sender's Name and checks chkSelectData when a fixed set of the data-type
        /// boxes are all checked: four boxes when chkAccessGroup is enabled and three otherwise. It
        /// only ever sets the summary box to true; unchecking it is left to other handlers. A
        /// sender that is not a CheckBox makes chk null, and the resulting exception is logged.
        /// </summary>
        private void UpdateSelectDataState(object sender, RoutedEventArgs e)
        {
            string s = String.Empty;
            try
            {
                CheckBox chk = sender as CheckBox;
                s = chk.Name;

                switch (s)
                {
                    case "chkFingerprint":
                        if (chkAccessGroup.IsEnabled)
                        {
                            if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkFingerprint.IsChecked == true) && (chkAccessGroup.IsChecked == true)) chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkFingerprint.IsChecked == true)) chkSelectData.IsChecked = true;
                        }

                        break;

                    case "chkFaceID":
                        if (chkAccessGroup.IsEnabled)
                        {
                            if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true) && (chkAccessGroup.IsChecked == true)) chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true)) chkSelectData.IsChecked = true;
                        }
                        break;

                    case "chkCardID":
                        if (chkAccessGroup.IsEnabled)
                        {
                            if ((chkFingerprint.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true) && (chkAccessGroup.IsChecked == true)) chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((chkFingerprint.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true)) chkSelectData.IsChecked = true;
                        }

                        break;

                    case "chkUserInfo":
                        if (chkAccessGroup.IsEnabled)
                        {
                            if ((chkFingerprint.IsChecked == true) && (chkCardID.IsChecked == true) && (chkUserInfo.IsChecked == true) && (chkAccessGroup.IsChecked == true)) chkSelectData.IsChecked = true;
                        }
                        else
                        {
                            if ((chkFingerprint.IsChecked == true) && (chkCardID.IsChecked == true) && (chkUserInfo.IsChecked == true)) chkSelectData.IsChecked = true;
                        }

                        break;

                    // While chkAccessGroup is disabled this case changes nothing.
                    case "chkAccessGroup":
                        if (chkAccessGroup.IsEnabled)
                        {
                            if ((chkFingerprint.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true) && (chkCardID.IsChecked == true)) chkSelectData.IsChecked = true;
                        }

                        break;
                }
            }
            catch (Exception ED)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, FuncString.strClassName, FuncString.strFunction_chkAllData_bool, ED.ToString());
            }
        }

        /// <summary>
        /// Unchecks chkSelectData while the suppress flag is up, so handlers that test the flag
        /// skip their work for this one change. The flag is cleared straight after, so later clicks
        /// by the user are handled normally.
        /// </summary>
        private void ResetSelectData(object sender, RoutedEventArgs e)
        {
            try
            {
                suppressSelectDataEvents = true;
                chkSelectData.IsChecked = false;
                suppressSelectDataEvents = false;
            }
            catch (Exception ED)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, FuncString.strClassName, FuncString.strFunction_chkAllData_bool, ED.ToString());
            }
        }

        /// <summary>
        /// Writes the text collected in sb to DeleteUser.txt in the error-log folder under
        /// StartupPath, creating the folder if needed and replacing any earlier file, then opens
        /// the file through Process.Start. Any failure is swallowed.
        /// </summary>
        private void ExportReportAndOpen(object sender, RoutedEventArgs e)
        {
            string filePath = String.Empty;
            string s = String.Empty;

            try
            {
                // Paths are joined by plain concatenation, so strLogError must supply its own
                // separators for the file to land inside the folder.
                filePath = SystemSettings.StartupPath + FuncString.strLogError;

                if (!System.IO.Directory.Exists(filePath))
                {
                    System.IO.Directory.CreateDirectory(filePath);
                }

                s = filePath + @"DeleteUser.txt";

                System.IO.File.WriteAllText(s, sb.ToString());

                Process.Start(s);
            }
            catch
            {
            }
        }

        private void ConfirmDelete(object sender, RoutedEventArgs e)
        {
            try
            {
                // The prompt is a localized message followed by a fixed question; only a Yes
                // result enters the branch, while No, Cancel or closing the box fall through.
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(FuncString.strPopulateInitial_devices) + FuncString.strQuestion_want_to_continue, SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                }
            }
            catch (Exception ED)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, FuncString.strClassName, FuncString.strFunction_chkAllData_bool, ED.ToString());
            }
        }

        private void OnEmptyEvent(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Re-filters DeviceTreeView on every text change using the full search text; any error
        /// from the filter is ignored.
        /// </summary>
        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlInvoker.Filter(DeviceTreeView, txtSearch.Text);
            }
            catch { }
        }

        /// <summary>
        /// Builds a delete job from the current selections and opens the scheduler options dialog
        /// for it. Nothing happens when MainWindow.IsServerConfigurationChange returns true. The
        /// method stops early with a message when no device list or user list is returned or when
        /// no data type is checked. Each early return resets the cursor itself, because it skips
        /// the reset at the end of the method.
        /// </summary>
        private void DeleteFromDeviceClick(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            #region remove user from device

            this.Cursor = Cursors.Wait;

            try
            {
                List<string> lstDevices = GetSelectDevice();

                // Only null counts as no selection; an empty list carries on and yields empty
                // device or user strings.
                if (lstDevices == null)
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(FuncString.strSelectDevice), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                List<string> lstUsers = GetSelectUserID();

                if (lstUsers == null)
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(FuncString.strSelectUser), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                string devicesId = string.Join(",", lstDevices);

                List<string> lstDevicesSerialNo = new List<string>();
                // The serial lookup is skipped for a blank ID string, which leaves optDevice
                // empty. Device IDs are joined with commas, so devices 3 and 7 give "3,7".
                if (!String.IsNullOrWhiteSpace(devicesId)) lstDevicesSerialNo = AppLib.Data.Function.GetListDeviceSerialNoByMultipleDeviceID(devicesId);

                // The job stores serial numbers and user IDs separated by ",". For example,
                // serials A1 and B2 give "A1,B2".
                string optDevice = String.Join(",", lstDevicesSerialNo);
                string optUser = String.Join(",", lstUsers);

                // A null (indeterminate) IsChecked counts as false for every data type.
                bool deleteFp = chkFingerprint.IsChecked == true ? true : false;
                bool deleteFace = chkFaceID.IsChecked == true ? true : false;
                bool deleteCardNo = chkCardID.IsChecked == true ? true : false;
                bool deleteGroup = chkAccessGroup.IsChecked == true ? true : false;
                bool deleteUserInfo = chkUserInfo.IsChecked == true ? true : false;

                if (!deleteFp && !deleteFace && !deleteCardNo && !deleteGroup && !deleteUserInfo)
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(FuncString.strSelectData), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // The job has ID 0, is enabled, and uses the Delete action value. Its schedule and
                // description fields start empty, OptPhoto is always 0, and each other Opt flag is
                // 1 or 0 from the matching check box.
                objUserScheduler objUserScheduler = new objUserScheduler
                {
                    ID = 0,
                    iAction = (int)enActionType.Delete,
                    iEnabled = 1,
                    StartRun = String.Empty,
                    RunTime = String.Empty,
                    Action = String.Empty,
                    Enabled = String.Empty,
                    Description = String.Empty,
                    OptDevice = optDevice,
                    OptUser = optUser,
                    OptDepartment = String.Empty,
                    OptFp = deleteFp ? 1 : 0,
                    OptFace = deleteFace ? 1 : 0,
                    OptCardNo = deleteCardNo ? 1 : 0,
                    OptAccess = deleteGroup ? 1 : 0,
                    OptUserInfo = deleteUserInfo ? 1 : 0,
                    OptPhoto = 0,
                };

                wUserSchedulerOptions wUserSchedulerOptions = new wUserSchedulerOptions();
                // The dialog receives the prepared job before its UI is loaded.
                wUserSchedulerOptions.LoadAddFromWinDevice(objUserScheduler);
                wUserSchedulerOptions.LoadUI(0);

                // The wait cursor is cleared before the modal dialog opens, so the busy cursor is
                // not shown while the user works in it.
                this.Cursor = Cursors.Arrow;

                if (wUserSchedulerOptions.ShowDialog() == true)
                {
                    // The check-log message appears only when the dialog was accepted and reports
                    // ReloadData.
                    if (wUserSchedulerOptions.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(FuncString.strCheckLog), MessageBoxImage.Information);
                    }
                }
            }
            catch { }

            #endregion

            // Reached after the dialog closes or after any exception, which the catch above
            // discards without logging.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Closes the window without building any job.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
