/*
 * Backs a window that removes user data from devices by ticking users in a grid and devices in a
 * tree. The grid's "Transfer" column holds each row's tick, and the "Flag" column and the column-0
 * header checkbox are kept in step with it. Shift or Ctrl clicks, the header checkbox and the tick
 * list all run through the same grid update calls. GetSelectUserID and GetSelectDevice return null
 * when nothing is ticked and an empty list when everything is ticked. Deletion reports each step
 * through ShowCurrentUpdateStatus, which writes to the log window, gathers errors in a
 * StringBuilder and keeps the UI repainting during long work.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using IngressLib = AppLib.IngressLib;


namespace Ingress.User
{
    /// <summary>
    /// DeleteFromDevice.xaml 的互動邏輯
    /// </summary>
    public partial class DeleteFromDevice : DevExpress.Xpf.Core.DXWindow
    {

        /// <summary>
        /// Returns true if any requested removal succeeded, so it can return true even when other
        /// requested removals failed. For example, face succeeds and FP fails gives true. When
        /// isUserInfo is set, only the whole-user removal runs and the face, FP, card and access
        /// flags are ignored. Each message puts the user ID into the #DEVICEID# placeholder, and
        /// failures also go to stringBuilder.
        /// </summary>
        private bool DoDeleteUserInfoByPerson(string sUserID, string sDeviceID, bool isUserInfo, bool isUserface, bool isUserFP, bool isUserCard, bool isAccess, System.Text.StringBuilder stringBuilder)
        {
            bool bsave = false;
            // Key used in the client logs, e.g. user "U1" on device "D2" gives "U1-D2/".
            string sUserADKey = sUserID + "-" + sDeviceID + "/";

            if(isUserInfo == true)
            {
                bsave = clsFuncs.RemoveSingleUserAllInfo(sUserID, sDeviceID);
                if (bsave == true) ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Success).Replace("#DEVICEID#", sUserID), false, stringBuilder);
                else ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Unsuccess).Replace("#DEVICEID#", sUserID), true, stringBuilder);
            }
            else
            {
                if(isUserface == true)
                {
                    // Each separate removal waits 500 ms first, so a full run of face, FP, card
                    // and access adds about 2 seconds per user.
                    System.Threading.Thread.Sleep(500);
                    // Both the face template removal and the biometric template removal always
                    // run; either succeeding counts as success.
                    if (clsSQL.User_RemoveFaceTemplate(sUserID) | AppLib.Data.Function.User_BioTemplate_RemoveAll(sUserID, FM.User.Constant.BIOMETRICS_TYPE.FACE))
                    {
                        clsFuncs.WriteClientUserLog(Model.DB.Constant.USER_OPERATE_TYPE.DELETE, sUserADKey, "Face", "Delete Success", "", "");
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Success).Replace("#DEVICEID#", sUserID), false, stringBuilder);
                        bsave = true;
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Unsuccess).Replace("#DEVICEID#", sUserID), true, stringBuilder);
                    }
                }

                if (isUserFP == true)
                {
                    System.Threading.Thread.Sleep(500);
                    // One call removes all fingerprint templates, so two log entries ("FP0" and
                    // "FP1") are written for a single success.
                    if (clsSQL.User_RemoveAllFPTemplate(sUserID))
                    {
                        clsFuncs.WriteClientUserLog(Model.DB.Constant.USER_OPERATE_TYPE.DELETE, sUserADKey, "FP0", "Delete Success", "", "");
                        clsFuncs.WriteClientUserLog(Model.DB.Constant.USER_OPERATE_TYPE.DELETE, sUserADKey, "FP1", "Delete Success", "", "");
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Success).Replace("#DEVICEID#", sUserID), false, stringBuilder);
                        bsave = true;
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Unsuccess).Replace("#DEVICEID#", sUserID), true, stringBuilder);
                    }
                }

                if (isUserCard == true)
                {
                    System.Threading.Thread.Sleep(500);
                    if (clsSQL.User_RemoveCardNo(sUserID))
                    {
                        clsFuncs.WriteClientUserLog(Model.DB.Constant.USER_OPERATE_TYPE.DELETE, sUserADKey, "CARD", "Delete Success", "", "");
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Success).Replace("#DEVICEID#", sUserID), false, stringBuilder);
                        bsave = true;
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Unsuccess).Replace("#DEVICEID#", sUserID), true, stringBuilder);
                    }
                }

                if (isAccess == true)
                {
                    System.Threading.Thread.Sleep(500);
                    // Removes the user's access-group membership and logs it through the access
                    // log, not the user log.
                    if (clsSQL.Access_RemoveAccessGroup_User(sUserID))
                    {
                        clsFuncs.WriteClientAccessLog(Model.DB.Constant.ACTIVE_CATEGORY_ID.AC_ADD_GROUP, sUserADKey, "ADD", "Success", "", "");
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Success).Replace("#DEVICEID#", sUserID), false, stringBuilder);
                        bsave = true;
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(AppLib.MessageTable.UpdateDevice_Delete_Unsuccess).Replace("#DEVICEID#", sUserID), true, stringBuilder);
                    }
                }
            }

            return bsave;
        }

        /// <summary>
        /// Sets "Transfer" on every visible data row to the same value and skips group rows, which
        /// have no cell. EndDataUpdate is in finally so the grid is not left in update mode if a
        /// row throws.
        /// </summary>
        private void SetAllCheckedBoxState(bool sIsChecked)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "Transfer", sIsChecked);
                    }
                }
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "SetAllCheckedBoxState", MessageTable.SQLFunction_NotExecute, ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Counts ticked data rows and sets "Flag" to true on each one. Unticked rows keep whatever
        /// Flag they had. The header checkbox is shown ticked only when the ticked count equals
        /// VisibleRowCount and is nonzero. For example, 5 of 5 gives ticked, 4 of 5 gives unticked,
        /// and an empty grid gives unticked.
        /// </summary>
        protected void SetViewFlag()
        {
            int Flagcount = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {

                        bool bls = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Transfer"));
                        if (bls == true)
                        {
                            Flagcount += 1;
                            gridControl1.SetCellValue(rowHandle, "Flag", true);
                            // Commits after each Flag write so the edit reaches the bound data
                            // before the next row is read.
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                if (Flagcount == gridControl1.VisibleRowCount && Flagcount != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "SetViewFlag", MessageTable.SQLFunction_NotExecute, ex.ToString());
            }
        }

        /// <summary>
        /// The header checkbox is not toggled in place. Column 0's header template is rebuilt with
        /// the new state and wired back to ColumnHeader_MouseLeftButtonDown, so later clicks keep
        /// working.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, ColumnHeader_MouseLeftButtonDown);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "SetViewHeaderChecked", MessageTable.SQLFunction_NotExecute, ex.ToString());
            }
        }

        /// <summary>
        /// Uses the header checkbox state as it is at the click. If ticked, every row is unticked
        /// and unselected. Otherwise every row is ticked and selected, so the tick marks and the
        /// grid selection match the header.
        /// </summary>
        private void ColumnHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit sched = sender as DevExpress.Xpf.Editors.CheckEdit;
                if (sched.IsChecked == true)
                {
                    SetAllCheckedBoxState(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetAllCheckedBoxState(true);
                    gridControl1.SelectAll();
                }
                // Commits so the bulk Transfer changes are written before focus returns to the
                // grid.
                gridControl1.View.CommitEditing();
                this.gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ColumnHeader_MouseLeftButtonDown", MessageTable.SQLFunction_NotExecute, ex.ToString());
            }
        }

        /// <summary>
        /// Runs after the deletion work. It shows the result dialog and status, shows the progress
        /// bar and locks the window, then refreshes the panel behind it. It uses the selected tree
        /// node's Tag, an object array. Index 3 is the panel name, and the department ID comes from
        /// index 0 on the user-info panel or index 2 otherwise, defaulting to "0".
        /// </summary>
        private void DoDelete(int icnt, DataTable dtbl)
        {

            // Show Dialog
            ShowResultDialog(dtbl);
            // sb is the shared error buffer that ShowCurrentUpdateStatus appends to. Its length
            // decides below whether the error-log button appears.
            ShowCurrentUpdateStatus(AppLib.MessageTable.UpdateDevice_DoDelete, "", false, sb);
            barProgressDevice.Visibility = Visibility.Visible;
            SetLock(true);

            UserManagement um = new UserManagement();
            string sUserVirtualDepartmentID = String.Empty;
            string PanelName = ((object[])MainWindow.selectedNode.Tag)[3] == null ? String.Empty : ((object[])MainWindow.selectedNode.Tag)[3].ToString();

            if (PanelName == IngressLib.SystemSettings.imUserInfo)
                sUserVirtualDepartmentID = ((object[])MainWindow.selectedNode.Tag)[0] == null ? "0" : ((object[])MainWindow.selectedNode.Tag)[0].ToString();
            else
                sUserVirtualDepartmentID = ((object[])MainWindow.selectedNode.Tag)[2] == null ? "0" : ((object[])MainWindow.selectedNode.Tag)[2].ToString();

            // When whole user records were removed, department details are reloaded and this
            // window's grid is refilled, because the removed users should no longer be listed.
            // Otherwise only the main window's inner panel is rebuilt for the current panel type.
            if (chkUserInfo.IsChecked == true)
            {
                um.StoreDepartmentDetailsCallPanel(sUserVirtualDepartmentID);

                // 刷新 Initial delete user panel
                this.PopulateGridView();

            }
            else
            {
                if (PanelName == IngressLib.SystemSettings.imDepartment)
                {
                    um.newDepartment = new pnlDepartment(um.newUser);
                    um.newDepartment.ShowPanel();
                    MainWindow.layoutPanel_Inner.Content = um.newDepartment;
                }
                else if (PanelName == IngressLib.SystemSettings.imUserInfo)
                {
                    um.newUser = new pnlUser();
                    um.newUser.ShowPanel();
                    MainWindow.layoutPanel_Inner.Content = um.newUser;
                }
            }

            string sMsg = string.Empty;
            // icnt is the number of deletions. With icnt of 3, the completion text is followed by
            // the delete-count line with #DELETECOUNT# replaced by "3". With 0, a single "only
            // complete" message is shown.
            if (icnt > 0)
                sMsg = clsFuncs.PopulateMultilangual(MessageTable.UpdateDevice_Operate_Complete) + Environment.NewLine + clsFuncs.PopulateMultilangual(MessageTable.UpdateDevice_Delete_Complete).Replace("#DELETECOUNT#", icnt.ToString());
            else
                sMsg = clsFuncs.PopulateMultilangual(MessageTable.UpdateDevice_Only_Complete);

            MainWindow.ShowMessageBox(sMsg, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

            if (sb.Length > 0) btnErrorLog.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Sets the progress bar's Value through the UI dispatcher at Background priority, so it
        /// can be called from a worker thread. The int is converted to double because the bar's
        /// Value property is a double.
        /// </summary>
        private void dfd_SetProgressPos(SetPropertyCallback sd, int iValue)
        {
            try
            {
                sd = barProgressDevice.SetValue;
                base.Dispatcher.Invoke(sd,System.Windows.Threading.DispatcherPriority.Background,new object[] {DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, Convert.ToDouble(iValue) });
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "dfd_SetProgressPos", MessageTable.Process_Handler_Error, ex.ToString());
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends when a Background-priority callback runs.
        /// That callback only runs after higher-priority pending work such as layout and render, so
        /// the UI repaints without returning from the current method.
        /// </summary>
        private void DoForceRefresh()
        {
            // allows GUI  to refresh
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate (object f) { ((System.Windows.Threading.DispatcherFrame)f).Continue = false; }), frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Returns at once when both texts are empty. Called off the UI thread, it re-queues itself
        /// with BeginInvoke and returns without waiting, so messages can appear after the caller
        /// moves on. On the UI thread it writes a timestamped line to lWin, adds error lines to
        /// stringBuilder, then forces a repaint. Any exception raised while writing is discarded.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError, System.Text.StringBuilder stringBuilder)
        {
            if (sTarget == string.Empty && sMessage == string.Empty)
                return;

            if (!base.Dispatcher.CheckAccess())
            {
                // The arguments map onto UpdateStatusCallback's parameters in order: sTarget, then
                // sMessage, isError and stringBuilder.
                base.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateStatusCallback(ShowCurrentUpdateStatus), sTarget, new Object[] { sMessage, isError, stringBuilder });
            }
            else
            {
                try
                {
                    // The InsertDevice_Number target is written as is, with no timestamp or
                    // message.
                    if (sTarget == AppLib.MessageTable.InsertDevice_Number)
                    {
                        lWin.WriteMessage(sTarget);
                    }
                    else
                    {
                        if (sTarget == string.Empty)
                            lWin.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + " - " + sMessage);
                        else
                            lWin.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + " - " + sTarget + " - " + sMessage);
                    }

                    if (isError)
                        stringBuilder.AppendLine(clsFuncs.Process_Time(DateTime.Now) + " - " + sTarget + " - " + sMessage);


                    DoForceRefresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Completes with true without doing any other work.
        /// </summary>
        protected async System.Threading.Tasks.Task<bool> ConnectWDMS()
        {
            return true;
        }

        /// <summary>
        /// The tree's first item is the root and its direct children are devices. A ticked root
        /// whose children are all enabled returns an empty list, meaning all devices. Otherwise the
        /// device IDs (Tag index 0) of ticked items are collected, or null is returned when none
        /// are ticked.
        /// </summary>
        private List<string> GetSelectDevice()
        {
            TreeViewItem RootItem = DeviceTreeView.Items[0] as TreeViewItem;
            CheckBox RootItemCheckBox = Ingress.Classes.TreeViewControlHelper.GetCheckBox(RootItem);

            //根節點勾選且其下節點皆可用時，回傳空集合
            if (RootItemCheckBox.IsChecked == true)
            {
                bool isAllChildEnabled = true;

                foreach (TreeViewItem item in RootItem.Items)
                {
                    CheckBox itemCheckBox = Ingress.Classes.TreeViewControlHelper.GetCheckBox(item);
                    if (itemCheckBox.IsEnabled == false)
                    {
                        isAllChildEnabled = false;
                        break;
                    }
                }

                if (isAllChildEnabled == true)
                    return new List<string>();
            }

            // 檢查是否有勾選
            List<string> items = new List<string>();

            foreach (TreeViewItem item in RootItem.Items)
            {
                // Devices for which IsIngressus returns true are skipped whether or not they are
                // ticked.
                if (AppLib.lib.clsFuncs.IsIngressus(((object[])item.Tag)[0].ToString()))
                    continue;

                string sDeviceType = ((object[])item.Tag)[3].ToString();
                switch(sDeviceType)
                {
                    // OLS items are grouping nodes, so their ticked child items are collected
                    // instead of the OLS item itself.
                    case IngressLib.SystemSettings.OLS:
                        foreach (TreeViewItem item2 in item.Items)
                        {
                            CheckBox item_CheckBox = Ingress.Classes.TreeViewControlHelper.GetCheckBox(item2);

                            if (item_CheckBox.IsChecked == true)
                            {
                                items.Add(((object[])item2.Tag)[0].ToString());
                            }
                        }

                        break;

                    default:
                        CheckBox CheckBoxChk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(item);

                        if (CheckBoxChk.IsChecked == true)
                        {
                            items.Add(((object[])item.Tag)[0].ToString());
                        }
                        break;
                }
            }

            if (items.Count > 0)
                return items;

            return null;
        }

        /// <summary>
        /// Returns the ticked UserIDs, each wrapped in single quotes (e.g. 'A01'). It returns an
        /// empty list when the count matches every user from GetAllUserID, meaning all users, and
        /// null when none are ticked. It uses the cell display text, so the ID is taken as shown in
        /// the grid.
        /// </summary>
        private List<string> GetSelectUserID()
        {
            List<string> items = new List<string>();
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowHandle))
                {

                    bool bls = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Transfer"));
                    if (bls == true)
                    {
                        items.Add("'" + gridControl1.GetCellDisplayText(rowHandle, "UserID").ToString() + "'");
                    }
                }
            }

            if (items.Count > 0)
                if (items.Count == clsFuncs.GetAllUserID().Rows.Count)
                    return new List<string>();
                else
                    return items;
            else
                return null;

        }

        #region - Grid Control Event - 

        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // ShowNo shows the row handle plus one, so handle 0 shows as "1".
            if (e.Column.FieldName == "ShowNo") e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void gridControl1_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "ShowNo")
            {
                e.Handled = true;
                // ShowNo values are compared with StringComparer_Number instead of the grid's
                // default ordering, and Handled stops the default sort from overriding the result.
                e.Result = IngressLib.SQLServer.StringComparer_Number(e.Value1.ToString(), e.Value2.ToString());
            }
        }

        #endregion

        #region - Key Event -

        private void gridControl1_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();

                // pressedKey holds the last key pressed down in the grid and is cleared on key up.
                // Without a modifier held, a click changes no check marks but still refreshes
                // Flag.
                if (pressedKey != "")
                {
                    // MainRowHandle and RowCount are computed here. Only the Shift and Ctrl
                    // branches below change Transfer.
                    int MainRowHandle = gridControl1.View.FocusedRowHandle;
                    int RowCount = 0;
                    bool bCheckedFlag = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Transfer"));

                    // With Shift held, only the focused row's tick is flipped. Its value was read
                    // before the flip, so a ticked row becomes unticked.
                    if (pressedKey == Key.LeftShift.ToString() || pressedKey == Key.RightShift.ToString())
                    {
                        gridControl1.SetFocusedRowCellValue("Transfer", !bCheckedFlag);
                    }
                    else if (pressedKey == Key.LeftCtrl.ToString() || pressedKey == Key.RightCtrl.ToString())
                    {
                        // With Ctrl held, all ticks are cleared and then each selected row is
                        // ticked, so the ticks match the grid selection exactly.
                        for(int i =0;i<gridControl1.VisibleRowCount;i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                gridControl1.SetCellValue(rowHandle, "Transfer", false);
                            }
                        }

                        foreach (DataRowView nr in (((DevExpress.Xpf.Grid.TableView)gridControl1.View).SelectedRows))
                        {
                            nr["Transfer"] = true;
                            RowCount += 1;
                        }
                    }
                }

                // Runs after every click, whether or not a modifier was held, so Flag and the
                // header checkbox follow the current ticks.
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "gridControl1_PreviewMouseUp", MessageTable.SQLFunction_NotExecute, ex.ToString());
            }
            finally
            {
                // Ends the update before committing so the grid has finished refreshing when the
                // edits are committed.
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        private void gridControl1_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Stores the key name, such as "LeftShift" or "RightCtrl", which the mouse-up handler
            // compares against.
            pressedKey = e.Key.ToString();
        }

        private void gridControl1_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Clearing on any key release means letting go of the modifier ends Shift or Ctrl
            // click behaviour.
            pressedKey = "";
        }

        #endregion

        /// <summary>
        /// Ticking the user-info option refreshes Flag and the header checkbox from the current
        /// ticks.
        /// </summary>
        private void chkUserInfo_Checked(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }
    }
}
