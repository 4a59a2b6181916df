/*
 * Helpers and event handlers for a door settings panel. The handlers convert combo-box selections
 * into stored codes, and stored codes into localized display text. They also read the tree node
 * held in MainWindow.selectedNode, whose Tag is an object array: index 0 is an ID, index 1 is a
 * name and index 3 is a kind marker. The blnControllerDoor and blnAdmsDoor flags decide which
 * combo boxes and code tables apply. Tab, edit, save, cancel and reset handlers work through
 * SystemSettings.IsEditState and the hiddenTabUCSelectedIndex field. When a tab is left during
 * editing, the user may save, then edit mode is ended and the stored details are reloaded.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Window = System.Windows.Window;

namespace Ingress.Door
{
    public partial class pnlDoor : UserControl
    {
        /// <summary>
        /// Builds a grid row whose height is Auto, so each tooltip line takes only the height its
        /// wrapped text needs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected RowDefinition GetRowDefination()
        {
            RowDefinition rowDef = new RowDefinition();
            GridLengthConverter gridLengthConverter = new GridLengthConverter();
            // Parsing "Auto" through GridLengthConverter gives the same value as GridLength.Auto.
            rowDef.Height = (GridLength)gridLengthConverter.ConvertFromString("Auto");
            return rowDef;
        }

        /// <summary>
        /// Places one tooltip text line in the given row of the grid. The grid needs a matching row
        /// definition, since WPF puts a row index beyond the defined rows into the last row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BindToolTip(string label, int row, Grid gridToolTip)
        {
            gridToolTip.Children.Add(GetToolTipLabel(label, row));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected TextBlock GetToolTipLabel(string text, int row)
        {
            TextBlock toolTip = new TextBlock();
            // Grid.Row is an attached property, so it is set on the TextBlock itself and only
            // takes effect once the block is a child of a Grid.
            toolTip.SetValue(Grid.RowProperty, row);
            toolTip.Text = text;
            // Wrapping keeps long text inside the column width instead of widening the tooltip.
            toolTip.TextWrapping = TextWrapping.Wrap;
            return toolTip;
        }



        /// <summary>
        /// Change the door name after the the door name got edited
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ReloadSelectedItem()
        {
            // The empty catch below swallows a null selected node, or a Tag array shorter than two
            // items, and leaves the header unchanged.
            try
            {
                // With "as", a Tag that is not an object array gives null, so the stored name is
                // skipped but the header below is still updated.
                object[] objInfo = MainWindow.selectedNode.Tag as object[];
                if (objInfo != null)
                {
                    // Index 1 of the Tag is the node name; the audit trail in the access-level
                    // reset also reads it.
                    objInfo[1] = txtName.Text.Trim();
                }
                // For example, a name of " Front " gives the header "Lock Front" for a controller
                // door and "Door Front" otherwise.
                if (blnControllerDoor)
                {
                    MainWindow.selectedNode.Header = string.Format("Lock {0}", txtName.Text.Trim());
                }
                else
                {
                    MainWindow.selectedNode.Header = string.Format("Door {0}", txtName.Text.Trim());
                }
            }
            catch { }
        }         

        /// <summary>
        /// Return verification mode string e.g. Card Only
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetVerifyMode()
        {
            // For controller doors, indices 0 to 6 of cboVerifyMode map to fixed strings. Any
            // other index, including -1 when nothing is selected, falls to the default.
            if (blnControllerDoor)
            {
                switch (cboVerifyMode.SelectedIndex)
                {
                    case 0:
                        return "FP";
                    case 1:
                        return "FP&Card";
                    case 2:
                        return "FP&Password";
                    case 3:
                        return "Fp&(Card OR Password)";
                    case 4:
                        return "FP and Card and Password";
                    case 5:
                        return "Card & Password";
                    case 6:
                        return "Card";
                    default:
                        return "Card OR FP";
                }
            }
            else if (blnAdmsDoor)
            {
                // For ADMS doors, indices 0 to 22 are returned as the number itself, so index 5
                // gives "5". Only 23 to 26 have names, and 27 or higher gives "CardOrPIN". An
                // empty selection (-1) is returned as "-1".
                if (cboVerifyModeAdms.SelectedIndex > 22)
                {
                    switch (cboVerifyModeAdms.SelectedIndex)
                    {
                        case 23:
                            return "Card, FP & PIN";
                        case 24:
                            return "FaceOnly";
                        case 25:
                            return "CardOrFP";
                        case 26:
                            return "PINnFace";
                        default:
                            return "CardOrPIN";
                    }
                }
                else
                    return cboVerifyModeAdms.SelectedIndex.ToString();
            }
            else
            {
                // The remaining door type also reads cboVerifyModeAdms, but with its own table.
                // Indices 0 to 6 are named, and anything else, including -1, reaches the return
                // after the switch.
                switch (cboVerifyModeAdms.SelectedIndex)
                {
                    case 0:
                        return "Card, BioMetric & PIN";
                    case 1:
                        return "Face or Card";
                    case 2:
                        return "Card or BioMetric";
                    case 3:
                        return "Card & PIN";
                    case 4:
                        return "BioMetric & PIN";
                    case 5:
                        return "Card OR BioMetric & PIN";
                    case 6:
                        return "Face & BioMetric";
                }
                return "Card & BioMetric";
            }
        }

        /// <summary>
        /// Converts the standalone sensor selection into a stored code. Index 1 gives "2" and index
        /// 2 gives "3", and index 0 or no selection gives "0". These are the codes that the
        /// non-controller branch of GetDoorSensorTypeDesc reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetStandDoorSensorType()
        {
            switch (cboDoorSensor_Stand.SelectedIndex)
            {
                case 0: return "0";
                case 1: return "2";
                case 2: return "3";
                default: return "0";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected TreeViewItem GetParentItem()
        {
            try
            {
                // Tag[3] marks the node kind. A "door" node is its own parent; any other node uses
                // its TreeViewItem parent. If the Tag is missing or the cast fails, the selected
                // item itself is returned.
                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == "door")
                    return MainWindow.selectedNode;

                // For a top-level node the parent is the TreeView rather than a TreeViewItem, so
                // the cast gives null and callers receive null.
                return MainWindow.selectedNode.Parent as TreeViewItem;
            }
            catch
            {
                return MainWindow.selectedNode;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int GetParentItemID()
        {
            try
            {
                // A "door" or "N" node, or any failure, maps to MainWindow.selectedNodeID. Otherwise the
                // parent's Tag[0] is read as an integer ID.
                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == "door" ||
                    ((object[])MainWindow.selectedNode.Tag)[3].ToString() == "N")
                {
                    return MainWindow.selectedNodeID;
                }
                else
                {
                    // If this parent is null or carries no Tag array, the exception is caught and
                    // the selected node's own ID is returned.
                    TreeViewItem item = MainWindow.selectedNode.Parent as TreeViewItem;
                    return clsCommon.ToInt((((object[])item.Tag)[0].ToString()));
                }
            }
            catch
            {
                return MainWindow.selectedNodeID;
            }
        }

        /// <summary>
        /// Let pending UI updates be processed
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReColouringOnFocusedRow()
        {
            // Runs a nested message loop on the calling thread's dispatcher until all work queued
            // above Background priority, such as layout and rendering, has been processed.
            DispatcherFrame frame = new DispatcherFrame();
            // The Background callback only ends the frame. Because it runs after higher-priority
            // work, its arrival means the pending UI updates are finished.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object state) { ((DispatcherFrame)state).Continue = false; }), frame);
            // Blocks here while still pumping messages, and returns once the callback sets
            // Continue to false.
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Only "1" means Yes; null and every other value show No.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetYesNoDesc(string index)
        {
            if (index == "1")
                return clsLanguage.YesNo_Yes;
            else
                return clsLanguage.YesNo_No;
        }

        /// <summary>
        /// This is the reverse default of GetYesNoDesc: only "0" means No, and null or any other
        /// value shows Yes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetPermanentHolidayYesNoDesc(string index)
        {
            if (index == "0")
                return clsLanguage.YesNo_No;
            else
                return clsLanguage.YesNo_Yes;
        }

        /// <summary>
        /// Controller doors store sensor types as "0", "1" and "2". Standalone doors use "0", "2"
        /// and "3", matching GetStandDoorSensorType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetDoorSensorTypeDesc(string index, bool isController)
        {
            if (isController)
            {
                switch (index)
                {
                    case "0": return clsLanguage.DoorSensor_None;
                    case "1": return clsLanguage.DoorSensor_NormalOpen;
                    case "2": return clsLanguage.DoorSensor_NormalClose;
                }
            }
            else
            {
                // Under the standalone table, "1" has no entry, so it falls through to None, as
                // any unknown code does.
                switch (index)
                {
                    case "0": return clsLanguage.DoorSensor_None;
                    case "2": return clsLanguage.DoorSensor_NormalOpen;
                    case "3": return clsLanguage.DoorSensor_NormalClose;
                }
            }
            return clsLanguage.DoorSensor_None;
        }

        /// <summary>
        /// Keys are matched exactly and case-sensitively. Any code not listed, including null, is
        /// shown as the Card text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetVerifyModeDesc(string index)
        {
            switch (index)
            {
                case "FP":
                    return clsLanguage.VerifyMode_FP;
                case "Card":
                    return clsLanguage.VerifyMode_Card;
                case "CardOrFP":
                    return clsLanguage.VerifyMode_CardOrFP;
                case "CardnFP":
                    return clsLanguage.VerifyMode_CardnFP;
                case "CardnPassword":
                    return clsLanguage.VerifyMode_CardnPassword;
                case "PINnPassword":
                    return clsLanguage.VerifyMode_PINnPassword;
                case "CardOrPINnPassword":
                    return clsLanguage.VerifyMode_CardOrPINnPassword;
            }

            return clsLanguage.VerifyMode_Card;
        }

        /// <summary>
        /// The text equal to the FullAccess field is shown blank, and every other text passes
        /// through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetFullAccessDesc(string displayText)
        {
            if (displayText == FullAccess)
                return String.Empty;
            else
                return displayText;
        }


        /// <summary>
        /// Any change to the date field refreshes the date-range combo through
        /// LoadSelectedDateComboBox.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void txtDateTime_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            LoadSelectedDateComboBox();
        }

        /// <summary>
        /// Both ends start at the current time, so "Today", or a text that matches no case, shows
        /// now in both boxes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboDate_SelectedIndexChanged(object sender, EditValueChangedEventArgs e)
        {
            DateTime dateFrom = DateTime.Now;
            DateTime dateTo = DateTime.Now;

            // Index 0 leaves the from and to boxes as they are.
            if (cboDate.SelectedIndex != 0)
            {
                // The switch reads the displayed text, not the index, so the cases must match the
                // combo items exactly. Function.GetDateSelection fills both ends through its ref
                // parameters.
                switch (cboDate.EditValue.ToString())
                {
                    case "Today":
                        dateFrom = DateTime.Now;
                        dateTo = DateTime.Now;
                        break;
                    case "Yesterday":
                        Function.GetDateSelection(AppLib.Data.DateSelection.Yesterday, ref dateFrom, ref dateTo);
                        break;
                    case "This Month":
                        Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref dateFrom, ref dateTo);
                        break;
                    case "Last Month":
                        Function.GetDateSelection(AppLib.Data.DateSelection.LastMonth, ref dateFrom, ref dateTo);
                        break;
                    case "This Week":
                        Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref dateFrom, ref dateTo);
                        break;
                    case "Last Week":
                        Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref dateFrom, ref dateTo);
                        break;
                    case "This Year":
                        Function.GetDateSelection(AppLib.Data.DateSelection.ThisYear, ref dateFrom, ref dateTo);
                        break;
                    case "Last Year":
                        Function.GetDateSelection(AppLib.Data.DateSelection.LastYear, ref dateFrom, ref dateTo);
                        break;
                }

                txtDateFrom.DisplayDate(dateFrom);
                txtDateTo.DisplayDate(dateTo);
            }
        }

        /// <summary>
        /// The return for a server configuration change sits before the try, so it also skips the
        /// finally block. In that case hiddenTabUCSelectedIndex keeps the older tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tabUC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // Setting tabUC.SelectedIndex back to the old tab during a failed save raises this
                // event again. The equal index makes that second call return at once.
                if (hiddenTabUCSelectedIndex == tabUC.SelectedIndex) return;

                // Tabs 2 and 3 turn off horizontal scrolling; all other tabs scroll when the
                // content is wider.
                if (tabUC.SelectedIndex == 2 || tabUC.SelectedIndex == 3)
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                else
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }

                // The reset button only appears on tab 2. The null check covers a call before the
                // button exists.
                if (btnResetAccessLevel != null)
                {
                    btnResetAccessLevel.Visibility = tabUC.SelectedIndex == 2 ? Visibility.Visible : Visibility.Collapsed;
                }

                if (SystemSettings.IsEditState)
                {
                    // Holds the tab that was in edit mode; its controls are locked once the user
                    // has decided whether to save.
                    int lastIndex = hiddenTabUCSelectedIndex;

                    if (MainWindow.ShowMessageBox(clsLanguage.Msg_ClientChangeTabSave,
                         SystemSettings.SoftwareName,
                         MessageBoxButton.YesNo,
                         MessageBoxImage.Question,
                         MessageBoxResult.Yes) == MessageBoxResult.Yes)
                    {
                        // If the save fails, the tab switch is undone and edit mode stays on.
                        // Answering No skips saving and goes straight to discarding.
                        if (StoreDoorDetails() == false)
                        {
                            //cancel action if fails to save
                            tabUC.SelectedIndex = hiddenTabUCSelectedIndex;
                            e.Handled = true;
                            return;
                        }
                    }

                    // Runs after a successful save or a No answer. It leaves edit mode on the old
                    // tab and reloads the stored values, which drops any unsaved edits.
                    SetControlEditable(lastIndex, false);
                    LoadDefaultDoorDetails();
                }
            }
            catch
            { 
            }
            finally
            {
                // Always records the tab now shown, including after a revert, so the next change
                // is compared against the right index.
                hiddenTabUCSelectedIndex = tabUC.SelectedIndex;
            }
        }


        /// <summary>
        /// Turns on editing for the controls of the current tab only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            SetControlEditable(tabUC.SelectedIndex, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Details and control state are reloaded only when the save succeeds. After a failure
            // the edited values stay in place for correction.
            if (StoreDoorDetails())
            {
                LoadDefaultDoorDetails();
                LoadDefaultControlStatus();
            }
        }

        /// <summary>
        /// Cancelling locks the current tab and reloads the stored values, which throws away the
        /// edits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            SetControlEditable(tabUC.SelectedIndex, false);
            LoadDefaultDoorDetails();
        }

        /// <summary>
        /// Reloads only the log grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            LoadGridViewLog();
        }

        /// <summary>
        /// Removes every access level from the current door, writes an audit entry and a sync log
        /// entry, then reloads the access group grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnResetAccessLevel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            try
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you wish to reset the door access setting?"),
                     SystemSettings.SoftwareName,
                     MessageBoxButton.YesNo,
                     MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The wait cursor is restored after the try, so the arrow returns after
                    // success, failure or a swallowed exception.
                    ShowWaitCursor();

                    // The door ID comes from GetParentItemID, which also works when a child node
                    // is selected. It is fetched again for the audit entry.
                    if (clsFuncs.RemoveDoorAccessLevel(GetParentItemID().ToString()))
                    {
                        //save audit trail to server database
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DisplayName.ToString(),
                            "Reset Access Level",
                            GetParentItemID().ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "C", "", "",
                            "All access level for this door has been removed");

                        //synchronize to client database
                        clsFuncs.WriteUpdateSyncLog("UserAccessLevel", false, false);

                        // Reloads the grid so the removed access levels disappear.
                        LoadGridViewAccessGroup();
                        MainWindow.ShowAlertControl();
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(
                          clsFuncs.PopulateMultilangual("Unable to reset access level for this door"),
                          MessageBoxImage.Information);
                    }
                }
            }
            catch { }
            // This also runs when the user answers No, because it follows the try rather than the
            // Yes branch.
            ShowArrowCursor();
        }

        /// <summary>
        /// Sets the emergency-door checkbox state when the entry device combo loads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboEntryDevice_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SystemSettings.IsEditState)
                {
                    // In edit state, index 0 disables and unchecks the emergency checkbox, so no
                    // emergency setting remains with that selection. Outside edit state the
                    // checkbox is always locked.
                    if (cboEntryDevice.SelectedIndex == 0)
                    {
                        chkEmergencyDoor.IsEnabled = false;
                        chkEmergencyDoor.IsChecked = false;
                    }
                    else
                    {
                        chkEmergencyDoor.IsEnabled = true;
                    }
                }
                else
                {
                    chkEmergencyDoor.IsEnabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// This is the standalone-door twin of cboEntryDevice_Loaded and follows the same rules for
        /// its own checkbox.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboEntryDevice_Stand_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SystemSettings.IsEditState)
                {
                    if (cboEntryDevice_Stand.SelectedIndex == 0)
                    {
                        chkEmergencyDoor_Stand.IsEnabled = false;
                        chkEmergencyDoor_Stand.IsChecked = false;
                    }
                    else
                    {
                        chkEmergencyDoor_Stand.IsEnabled = true;
                    }
                }
                else
                {
                    chkEmergencyDoor_Stand.IsEnabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// In edit state, timezone index 0 disables the holiday combo and resets it to index 0.
        /// Outside edit state the holiday combo is always locked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboDoorPassageTimezone_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SystemSettings.IsEditState)
                {
                    if (cboDoorPassageTimezone.SelectedIndex == 0)
                    {
                        cboDoorPassageHoliday.IsEnabled = false;
                        cboDoorPassageHoliday.SelectedIndex = 0;
                    }
                    else
                    {
                        cboDoorPassageHoliday.IsEnabled = true;
                    }
                }
                else
                {
                    cboDoorPassageHoliday.IsEnabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Shows or hides the close-and-reverse and status-delay controls depending on whether
        /// sensor index 0 is selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboDoorSensor_Loaded(object sender, RoutedEventArgs e)
        {
            if (cboDoorSensor.SelectedIndex == 0)
            {
                lblCloseAndReverse.Visibility = Visibility.Collapsed;
                chkCloseAndReverse.Visibility = Visibility.Collapsed;

                lblDoorStatusDelay.Visibility = Visibility.Collapsed;
                txtDoorStatusDelay.Visibility = Visibility.Collapsed;
                label8.Visibility = Visibility.Collapsed;

                // Collapsing the controls alone would leave an empty 30-pixel row. Setting fRow6
                // to zero height removes that gap.
                fRow6.Height = new GridLength(0, GridUnitType.Pixel);
            }
            else
            {
                lblCloseAndReverse.Visibility = Visibility.Visible;
                chkCloseAndReverse.Visibility = Visibility.Visible;

                lblDoorStatusDelay.Visibility = Visibility.Visible;
                txtDoorStatusDelay.Visibility = Visibility.Visible;
                label8.Visibility = Visibility.Visible;

                fRow6.Height = new GridLength(30, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// This standalone version only toggles the status-delay controls and row f2Row6. It has no
        /// close-and-reverse controls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboDoorSensor_Stand_Loaded(object sender, RoutedEventArgs e)
        {
            if (cboDoorSensor_Stand.SelectedIndex == 0)
            {
                lblDoorStatusDelay_Stand.Visibility = Visibility.Collapsed;
                txtDoorStatusDelay_Stand.Visibility = Visibility.Collapsed;
                label12.Visibility = Visibility.Collapsed;

                f2Row6.Height = new GridLength(0, GridUnitType.Pixel);
            }
            else
            {
                lblDoorStatusDelay_Stand.Visibility = Visibility.Visible;
                txtDoorStatusDelay_Stand.Visibility = Visibility.Visible;
                label12.Visibility = Visibility.Visible;

                f2Row6.Height = new GridLength(30, GridUnitType.Pixel);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void treeListView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only this column gets custom sorting. Other columns leave Handled false and keep the
            // grid's default order.
            if (e.Column.FieldName == "colTriggeredDate")
            {
                e.Handled = true;
                string value1 = e.Value1.ToString();
                string value2 = e.Value2.ToString();
                // Shorter text sorts first, and text of equal length is compared with
                // Comparer.Default. For example, "9" against "10" gives -1 from the lengths, so 9
                // comes before 10, whereas a plain text comparison would place "10" first.
                if (value1.Length > value2.Length)
                    e.Result = 1;
                else if (value1.Length == value2.Length)
                    e.Result = System.Collections.Comparer.Default.Compare(value1, value2);
                else
                    e.Result = -1;
            }
        }
    }
}
