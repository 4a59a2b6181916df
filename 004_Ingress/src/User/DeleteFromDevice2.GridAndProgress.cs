/*
 * Supports a window that deletes user data from devices, covering progress reporting, filtering
 * and ticking users in a grid, and reading which devices and users are chosen. Status messages are
 * written to log and, for errors, to a shared StringBuilder sb; after each one a nested dispatcher
 * frame lets the window repaint. The text filter first marks matching rows through Select_texts,
 * then re-sorts the grid's table and rebinds a copy. Key state kept in pressedKey by
 * PreviewKeyDown and PreviewKeyUp decides what a double-click does to the tick column.
 * GetSelectedDevices and GetSelectedUsers return null when nothing is chosen, an empty list to
 * mean "all", and otherwise the chosen IDs.
 */
namespace Ingress.User
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.Data.SqlClient;



    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Threading;

    using AppLib.lib;
    using AppLib.IngressLib;
    using System.Linq;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Editors;
    using System.Text;

    /// <summary>
    /// Interaction logic for DeleteFromDevice2.xaml
    /// </summary>
    public partial class DeleteFromDevice2 : DXWindow
    {
        #region Progress bar...
        /// <summary>
        /// Ends a delete run: hides the progress bar, re-enables the controls, reports how many
        /// users were handled, and offers the error log if any errors were collected.
        /// </summary>
        private void ShowBarProgressDeviceMessage(int iUserCount)
        {
            ShowCurrentUpdateStatus(string.Empty, "", false, sb);
            barProgressDevice.Visibility = Visibility.Hidden;
            EnableControls(true);
            string sMessage = string.Empty;

            // For iUserCount = 5 the second text has "XXXXX" replaced by "5". A count of zero or
            // less gets the single alternative text instead.
            if (iUserCount > 0)
                sMessage = clsFuncs.PopulateMultilangual("DELEVID0000000678") + "\n" +
                           clsFuncs.PopulateMultilangual("FrmUserDataDL_1").Replace("XXXXX", iUserCount.ToString());
            else
                sMessage = clsFuncs.PopulateMultilangual("FrmUserDataDL_3");

            MainWindow.ShowMessageBox(sMessage, SystemSettings.SoftwareName, MessageBoxButton.OK,
                MessageBoxImage.Information);

            // The error log button appears only if errors were recorded in sb during the
            // run.
            if (sb.Length > 0)
                btnErrorLog.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The delegate passed in is replaced by one bound to barProgressDevice.SetValue.
        /// Dispatcher.Invoke then sets the bar's Value to iPayload on the UI thread and blocks
        /// until that is done, so it can be called from a worker thread. Failures are logged and
        /// not rethrown.
        /// </summary>
        private void UpdateProgressValue_DM(SetValueDelegate nlMethod, int iPayload)
        {
            try
            {
                nlMethod = new SetValueDelegate(barProgressDevice.SetValue);
                Dispatcher.Invoke(
                    nlMethod,
                    DispatcherPriority.Background,
                    RangeBaseEdit.ValueProperty,
                    Convert.ToDouble(iPayload));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        ex.ToString());
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// Work of higher priority, such as layout and rendering, runs before that callback, so the
        /// window can repaint in the middle of a long operation on the UI thread.
        /// </summary>
        private void UpdateWinProgressDM()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new SendOrPostCallback(delegate (object arg)
                {
                    var f = arg as DispatcherFrame; f.Continue = false;
                }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Logs a timestamped status line and, when isError is set, also appends it to
        /// stringBuilder. A call where both sTarget and sMessage are empty does nothing.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder)
        {
            if (sTarget == string.Empty && sMessage == string.Empty)
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                // Calls from other threads are re-posted to the UI thread. The re-posted call
                // always passes sb, not the builder given by the caller.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowStatusDelegate(ShowCurrentUpdateStatus), sTarget, sMessage, isError, sb);
            }
            else
            {
                try
                {
                    // With the target "Exception" only that word is logged, without a timestamp or
                    // sMessage.
                    if (sTarget == "Exception")
                    {
                        log.WriteMessage(sTarget);
                    }
                    else
                    {
                        if (sTarget == string.Empty)
                            log.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + "-" + sMessage);
                        else
                            log.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + "-" + sTarget + "-" + sMessage);
                    }
                    // The error line always includes the target, so an empty target gives
                    // "time--message".
                    if (isError)
                        stringBuilder.AppendLine(clsFuncs.Process_Time(DateTime.Now) + "-" + sTarget + "-" + sMessage);

                    // Lets pending UI work run so that each new status can show before the
                    // operation goes on.
                    UpdateWinProgressDM();
                }
                catch
                { }
            }
        }
        #endregion

        #region   // Filter data Grid...

        /// <summary>
        /// Stores the filter text, marks matching rows, then rebuilds the grid source from its
        /// current rows in a new sort order.
        /// </summary>
        private void txtTextFilter_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                filterText = (e.NewValue ?? string.Empty).ToString();

                this.Select_texts();
                DataTable gridTable = dtBefore.Clone();
                // The current grid table is used when it is a DataTable. Otherwise an empty table
                // with dtBefore's columns stands in, and that table stops at the row check below.
                DataTable dtData = (gridControl1.ItemsSource as DataTable) ?? dtBefore.Clone();

                if (dtData == null) return;          // No record
                // CopyToDataTable throws on an empty sequence, so an empty grid returns here and
                // is not rebound.
                if (!(dtData.Rows.Count > 0)) return;    // No record

                // With no filter, ticked rows come first, then rIndex ascending, then rID. With a
                // filter, ticked rows still come first, but rIndex is descending, then rMatched
                // ascending, then rID.
                if (string.IsNullOrWhiteSpace(filterText))
                    gridTable = dtData.AsEnumerable().OrderByDescending(r => r.Field<bool>("rChecked"))
                                          .ThenBy(r => r.Field<int>("rIndex"))
                                          .ThenBy(r => r.Field<string>("rID"))
                                          .CopyToDataTable();
                else
                    gridTable = dtData.AsEnumerable().OrderByDescending(r => r.Field<bool>("rChecked"))
                                          .ThenByDescending(r => r.Field<int>("rIndex"))
                                          .ThenBy(r => r.Field<int>("rMatched"))
                                          .ThenBy(r => r.Field<string>("rID"))
                                          .CopyToDataTable();

                // Binds a copy, so the grid does not hold gridTable itself.
                gridControl1.ItemsSource = gridTable.Copy();
                SetViewFlag();
            }
            catch
            { }
        }

        /// <summary>
        /// Shows the row's position instead of the stored value: row handle 0 displays "1", handle
        /// 1 displays "2".
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "rMachineNo")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Sorting on rID compares the string forms of both values with clsCommon.CompareNatural.
        /// Setting Handled makes the grid use Result instead of its default comparison.
        /// </summary>
        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "rID")
            {
                e.Handled = true;
                e.Result = clsCommon.CompareNatural(e.Value1.ToString(), e.Value2.ToString());
            }
        }

        #endregion

        #region Device Treeview selectio...


        /// <summary>
        /// Returns an empty list when the root is ticked and every device checkbox under it is
        /// enabled, meaning all devices. Otherwise it returns the ticked device IDs, or null when
        /// none are ticked.
        /// </summary>
        private System.Collections.Generic.List<string> GetSelectedDevices()
        {
            var lstSelectedDevice = new System.Collections.Generic.List<string>();

            // Assumes the tree has a root item whose children are devices or "Area" nodes.
            TreeViewItem topNode = DeviceTreeView.Items[0] as TreeViewItem;

            //Return the List of Devices is top node have been checked.
            if (Ingress.Classes.TreeViewControlHelper.GetCheckBox(topNode).IsChecked == true)
            {
                bool canN = true;

                // A single disabled device under the root rules out the "all devices" answer, so
                // the IDs are collected one by one below.
                foreach (TreeViewItem nodeChild in topNode.Items)
                {
                    CheckBox chkDevice = Ingress.Classes.TreeViewControlHelper.GetCheckBox(nodeChild);
                    if (chkDevice.IsEnabled == false)
                    {
                        canN = false;

                        break;
                    }
                }

                // Every device is available.
                if (canN == true)
                    return new List<string>();
            }

            foreach (TreeViewItem node in topNode.Items)
            {
                // Each node's Tag is an object array: index 0 holds the device ID and index 3 the
                // node kind. Nodes for which clsFuncs.IsIngressus is true are skipped.
                if (clsFuncs.IsIngressus(((object[])node.Tag)[0].ToString())) continue;

                string sTmp = ((object[])node.Tag)[3].ToString();
                // A node of any kind other than "Area" counts as a device and is taken if ticked.
                // An "Area" node is searched one level down for ticked children.
                switch (sTmp)
                {
                    default: CheckBox chkDevice = Ingress.Classes.TreeViewControlHelper.GetCheckBox(node);

                        if (chkDevice.IsChecked == true)
                            lstSelectedDevice.Add(((object[])node.Tag)[0].ToString());

                        break;
                    case "Area":
                        foreach (TreeViewItem childNode in node.Items)
                        {
                            CheckBox chkChildDevice = Ingress.Classes.TreeViewControlHelper.GetCheckBox(childNode);
                            if (chkChildDevice.IsChecked == true)
                                lstSelectedDevice.Add(((object[])childNode.Tag)[0].ToString());
                        }
                        break;
                }
            }

            // Null, not an empty list, signals that no device is ticked, because an empty list
            // already means "all".
            if (lstSelectedDevice.Count > 0)
                return lstSelectedDevice;

            return null;
        }

        #region Gettting selected users to delete...
        /// <summary>
        /// Only rows the grid currently shows are checked, and group rows are skipped. Each ticked
        /// rPID is wrapped in single quotes, so 42 becomes "'42'".
        /// </summary>
        private System.Collections.Generic.List<string> GetSelectedUsers()
        {
            System.Collections.Generic.List<string> lstPID = new System.Collections.Generic.List<string>();

            for (int a = 0; a < gridControl1.VisibleRowCount; a++)
            {
                int RowHandle = gridControl1.GetRowHandleByVisibleIndex(a);

                if (gridControl1.IsGroupRowHandle(RowHandle)) continue;

                bool bValue = Convert.ToBoolean(gridControl1.GetCellValue(RowHandle, "rChecked"));

                if (bValue)
                    lstPID.Add("'" + gridControl1.GetCellValue(RowHandle, "rPID").ToString() + "'");
            }

            // With no ticked rows the result is null. When the ticked count equals the number of
            // rows from GetAllUserID, an empty list stands for "all users". Only the counts are
            // compared.
            if (!(lstPID.Count > 0))
                return null;

            //Return an empty list when all users are checked.
            if (lstPID.Count == clsFuncs.GetAllUserID().Rows.Count)
                return new System.Collections.Generic.List<string>();

            return lstPID;
        }
        #endregion
        #endregion


        #region Gridview - double click and mouse down...
        private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                try
                {
                    // Suspends grid refresh while ticks change. The finally block ends the update
                    // and commits any edit.
                    gridControl1.BeginDataUpdate();

                    // pressedKey holds the key that is currently held down, set on PreviewKeyDown
                    // and cleared on PreviewKeyUp. A plain double-click with no key held changes
                    // no checkbox.
                    if (pressedKey != "")
                    {
                        int nRow = gridControl1.View.FocusedRowHandle;
                        int nRows = 0;

                        bool bVal = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue(rTICK));

                        // Enter or Space held during the double-click toggles the focused row's
                        // tick.
                        if (pressedKey == Key.Enter.ToString() || pressedKey == Key.Space.ToString())
                        {
                            gridControl1.SetFocusedRowCellValue(rTICK, !bVal);
                        }                        
                        else if (pressedKey == Key.LeftShift.ToString() || pressedKey == Key.RightShift.ToString())
                        {
                            #region SHIFT + CLICK to select multiple records at one time...

                            // With Shift held, every visible tick is cleared first, so that
                            // afterwards exactly the selected rows are ticked.
                            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                            {
                                int RowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                                if (gridControl1.IsGroupRowHandle(RowHandle)) continue;

                                gridControl1.SetCellValue(RowHandle, rTICK, false);
                            }

                            //multi rows
                            foreach (DataRowView row in ((gridControl1.View as TableView).SelectedRows))
                            {
                                // Writes through the DataRowView, so the tick lands in the
                                // underlying table row.
                                row[rTICK] = true;
                                nRows++;
                            }

                            #endregion
                        }
                    }

                    //To Count Selected & Scanned Records
                    this.SetViewFlag();
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        ex.ToString());
                }
            }
            finally
            {
                // Runs even after an exception, so BeginDataUpdate is always paired with this
                // call.
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }


        private void gridControl1_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears the state, so a later double-click with no key held changes
            // no ticks.
            pressedKey = "";
        }

        private void gridControl1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stores the key's enum name, for example "LeftShift", which the double-click handler
            // compares with Key.ToString().
            pressedKey = e.Key.ToString();
        }
        #endregion

        private void DeleteFromDevice2_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs SetViewFlag once the window has loaded, before any filter or double-click could
            // trigger it.
            SetViewFlag();
        }

        #region DataGrid header: Check or uncheck all data...
        // All Checkbox checked on UI header..
        private void chkAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.chkFingerprint.IsChecked = true;
                this.chkFaceID.IsChecked = true;
                this.chkCardID.IsChecked = true;
                this.chkUserInfo.IsChecked = true;
                // The access-group option is ticked only when it is enabled, so a disabled option
                // stays unticked.
                this.chkAccessGroup.IsChecked = (bool)this.chkAccessGroup.IsEnabled;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        ex.ToString());
            }
        }

        // All Checkbox unchecked on UI header..
        private void chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // While checkAll is set, unchecking "All" leaves the individual options alone.
            if (this.checkAll) return;

            // Clears all five data options, including access group whether it is enabled or not.
            try
            {
                this.chkFingerprint.IsChecked = false;
                this.chkFaceID.IsChecked = false;
                this.chkCardID.IsChecked = false;
                this.chkUserInfo.IsChecked = false;
                this.chkAccessGroup.IsChecked = false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        ex.ToString());
            }
        }

        #endregion

        #region for Select&Deselect row on Treeview of Devices
        /// <summary>
        /// On a click on a node's checkbox, selects the node and passes the opposite of its current
        /// IsChecked to its children before recounting. That is the state the box takes once the
        /// click completes.
        /// </summary>
        private void OnTreeItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkNode = e.Source as CheckBox;
                    // Assumes the checkbox sits in a StackPanel that is the TreeViewItem's direct
                    // content. Any other layout throws, and the error is logged.
                    TreeViewItem treeNode = ((chkNode.Parent as StackPanel).Parent as TreeViewItem);
                    treeNode.IsSelected = true;

                    if (chkNode.IsChecked == true)
                    {
                        TreeViewHelpers.ControlInvoker.EventCheckAllChild(treeNode, false);
                        TreeViewHelpers.ControlInvoker.CountSelectedSubs(treeNode);
                    }
                    else
                    {
                        TreeViewHelpers.ControlInvoker.EventCheckAllChild(treeNode, true);
                        TreeViewHelpers.ControlInvoker.CountSelectedSubs(treeNode);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        ex.Message);
            }
        }

        /// <summary>
        /// Selects the tree node under a click on its checkbox, its image or the item itself. Other
        /// sources are ignored, and errors are discarded.
        /// </summary>
        private void Tree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkNode = e.Source as CheckBox;
                    TreeViewItem treeNode = ((chkNode.Parent as StackPanel).Parent as TreeViewItem);
                    treeNode.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem treeNode = e.Source as TreeViewItem;
                    treeNode.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image imageNode = e.Source as Image;
                    TreeViewItem treeNode = ((imageNode.Parent as StackPanel).Parent as TreeViewItem);
                    treeNode.IsSelected = true;
                }
            }
            catch
            {
                //do nothing for error
            }
        }
        #endregion

        #region   // To check data...
        /// <summary>
        /// Sets rMatched to 1 on each visible row whose ID, full name or card ID contains the
        /// filter text, ignoring case, and to 0 otherwise. A blank filter resets every visible row
        /// to 0. For example, the filter "10" matches rID "A100".
        /// </summary>
        private void Select_texts()
        {
            try
            {
                string searchValue = filterText.ToUpper();

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle)) continue;

                    if (string.IsNullOrWhiteSpace(searchValue))
                    {
                        gridControl1.SetCellValue(rowHandle, "rMatched", 0);
                        continue;
                    }

                    // Empty cells are read as empty strings, so they never match a non-blank
                    // filter.
                    string sID = (gridControl1.GetCellValue(rowHandle, "rID") ?? string.Empty).ToString().ToUpper();
                    string sFullName = (gridControl1.GetCellValue(rowHandle, "rFullName") ?? string.Empty).ToString().ToUpper();
                    string sProxID = (gridControl1.GetCellValue(rowHandle, "rProxID") ?? string.Empty).ToString().ToUpper();

                    if (sID.Contains(searchValue))   //Person ID
                    {
                        gridControl1.SetCellValue(rowHandle, "rMatched", 1);
                    }
                    else if (sFullName.Contains(searchValue))     //Person Name
                    {
                        gridControl1.SetCellValue(rowHandle, "rMatched", 1);
                    }
                    else if (sProxID.Contains(searchValue))        //Card ID
                    {
                        gridControl1.SetCellValue(rowHandle, "rMatched", 1);
                    }
                    else
                    {
                        gridControl1.SetCellValue(rowHandle, "rMatched", 0);
                    }
                }
            }
            catch
            { }
        }
        #endregion
    }
}
