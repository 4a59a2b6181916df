/*
 * Event handlers for a pay-class panel: they switch an edit mode on and off, redraw the panel, and
 * manage a staff grid, gridControl2, whose rows each carry an IsSelected tick. Edit mode is held
 * in isEditState and copied into SystemSettings.IsEditState, and the grid's tick handlers act only
 * while it is true. Most handlers first call MainWindow.IsServerConfigurationChange and stop when
 * it returns true. The grid's last key is kept in sLastKey, and the next left mouse press reads it
 * to flip or rebuild ticks. Hover handlers show and hide paired double-ignore controls, picked by
 * the suffix of the sender's name.
 */
#pragma warning disable IDE0039 // Use local function
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ingress.Access;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ingress.Attendance;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlPayClass.xaml
    /// </summary>
    public partial class pnlPayClass : UserControl
    {
        /// <summary>
        /// Flips edit mode by passing the new state to BtnSetEnabled and setting both flags. This
        /// happens before the server check, so edit mode still flips when the redraw below is
        /// skipped.
        /// </summary>
        private void btnEditPeriodList_Click(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                BtnSetEnabled(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                BtnSetEnabled(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }
            if (MainWindow.IsServerConfigurationChange()) return;
            // When sShowMode equals the selected time code the whole panel is shown; otherwise
            // it is reloaded for iScheduleID.
            if(sShowMode == SystemSettings.SelTimecode)
            {
                ShowPanel();                
            }
            else
            {
                ShowPanelByDoubleClick(iScheduleID);
            }
        }
        /// <summary>
        /// Saves, then redraws the same way as the edit toggle. An exception from either step is
        /// logged under this method's name and not rethrown.
        /// </summary>
        private void btnUpdPeriodList_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The redraw runs only when ApplyChanged returns without throwing; if it throws,
                // control goes straight to the catch and the panel is not redrawn.
                ApplyChanged();
                if (sShowMode == SystemSettings.SelTimecode)
                {
                    ShowPanel();
                }
                else
                {
                    ShowPanelByDoubleClick(iScheduleID);
                }
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "", "Ingress.Times.frmPayClass.btnUpdPeriodList_Click", ex.ToString()); }
        }

        /// <summary>
        /// GenerateTreeView builds the dialog's content before ShowDialog opens it modally, and
        /// ShowDialog does not return until the dialog closes.
        /// </summary>
        private void btnUserSetting_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // The picker gets both the grid and dtSelectedUsers.
                TreeViewUser treeview = new TreeViewUser(gridControl2, dtSelectedUsers);
                treeview.GenerateTreeView();
                treeview.ShowDialog();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "", "Ingress.Times.frmPayClass.btnUserSetting_Click", ex.ToString()); }
        }
        /// <summary>
        /// Rebuilds the staff grid from its unticked rows only. Ticked rows leave the grid; they
        /// are added to dtSelectedUsers only when their SYSUSERID is found in dtKnownUsers.
        /// </summary>
        private void btnResetPeriodList_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            // DataTable column lookup ignores case when names are not ambiguous, so the
            // "UserName", "Division" and "Post" keys written below fill USERNAME, DIVISION and
            // POST.
            DataTable dt = new DataTable();
            dt.Columns.Add("UserID", typeof(int));
            dt.Columns.Add("IsSelected", typeof(bool));
            dt.Columns.Add("SYSUSERID", typeof(string));
            dt.Columns.Add("USERID", typeof(string));
            dt.Columns.Add("CARDNUMBER", typeof(string));
            dt.Columns.Add("USERNAME", typeof(string));
            dt.Columns.Add("DIVISION", typeof(string));
            dt.Columns.Add("POST", typeof(string));
            dt.Columns.Add("FromDateNum", typeof(int));
            dt.Columns.Add("ToDateNum", typeof(int));
            dt.Columns.Add("DIVISID", typeof(int)); dt.Columns.Add("AREAID", typeof(int));
            dt.Columns.Add("POSTID", typeof(int));

            try
            {
                // Rows are read by visible index up to VisibleRowCount, and group rows are passed
                // over by IsGroupRowHandle; the new table holds only rows reached this way.
                for(int i=0;i< gridControl2.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl2.GetRowHandleByVisibleIndex(i);
                    if (!gridControl2.IsGroupRowHandle(rowHandle))
                    {
                        bool bIsSelected= Convert.ToBoolean(gridControl2.GetCellValue(rowHandle, "IsSelected"));
                        if (!bIsSelected)
                        {
                            DataRow dr = dt.NewRow();
                            dr["UserID"] = gridControl2.GetCellValue(rowHandle, "UserID");
                            dr["IsSelected"] = false;
                            dr["SYSUSERID"] = gridControl2.GetCellDisplayText(rowHandle, "SYSUSERID").ToString();
                            dr["USERID"] = gridControl2.GetCellDisplayText(rowHandle, "USERID").ToString();
                            dr["CARDNUMBER"] = gridControl2.GetCellDisplayText(rowHandle, "CARDNUMBER").ToString();
                            dr["UserName"] = gridControl2.GetCellDisplayText(rowHandle, "UserName").ToString();
                            dr["Division"] = gridControl2.GetCellDisplayText(rowHandle, "Division").ToString();
                            dr["Post"] = gridControl2.GetCellDisplayText(rowHandle, "Post").ToString();
                            // Blank display text becomes DBNull. Other text is stored as a string,
                            // and the DataRow converts it to the int column type: text "15" is
                            // stored as 15. Text that cannot convert throws, and the catch below
                            // logs it, so the grid is not rebuilt.
                            dr["FromDateNum"] = string.IsNullOrWhiteSpace(gridControl2.GetCellDisplayText(rowHandle, "FromDateNum")) ? (object)DBNull.Value : gridControl2.GetCellDisplayText(rowHandle, "FromDateNum").ToString();
                            dr["ToDateNum"] = string.IsNullOrWhiteSpace(gridControl2.GetCellDisplayText(rowHandle, "ToDateNum")) ? (object)DBNull.Value : gridControl2.GetCellDisplayText(rowHandle, "ToDateNum").ToString();
                            dr["DIVISID"] = string.IsNullOrWhiteSpace(gridControl2.GetCellDisplayText(rowHandle, "DIVISID")) ? (object)DBNull.Value : gridControl2.GetCellDisplayText(rowHandle, "DIVISID").ToString();
                            dt.Rows.Add(dr);
                        }
                        else
                        {
                            // The lookup compares display text with Field<string> equality, which
                            // is ordinal, so "A01" and "a01" do not match.
                            string sUserID = gridControl2.GetCellDisplayText(rowHandle, "SYSUSERID").ToString();
                            // A ticked row whose SYSUSERID is not in dtKnownUsers is dropped from
                            // both tables.
                            if (!dtKnownUsers.AsEnumerable().Where(x => x.Field<string>("SYSUSERID") == sUserID).Any()) continue;
                            // Only SYSUSERID and CARDNUMBER are filled on the new row; the other
                            // columns of dtSelectedUsers keep their default values.
                            DataRow dr = dtSelectedUsers.NewRow();
                            dr["SYSUSERID"] = gridControl2.GetCellDisplayText(rowHandle, "SYSUSERID").ToString();
                            dr["CARDNUMBER"] = gridControl2.GetCellDisplayText(rowHandle, "CARDNUMBER").ToString();
                            dtSelectedUsers.Rows.Add(dr);
                        }
                    }
                }
                //هیج موردی که قبلا انتخاب شده باشد، وجود ندارد
                if (dt.Rows.Count == 0)
                {
                    // When no unticked row is left, the header check box is cleared. For example,
                    // with all five visible rows ticked the rebuilt grid is empty and the header
                    // is unchecked.
                    User_SetViewHeaderChecked(false);
                }
                // Wrapping the source swap in BeginDataUpdate and EndDataUpdate makes the grid
                // refresh once. UnselectAll then drops the old row selection, and
                // BtnSetEnabled_CountText brings the buttons and count in line with the new rows.
                gridControl2.BeginDataUpdate();
                gridControl2.ItemsSource = dt;
                gridControl2.EndDataUpdate();
                gridControl2.UnselectAll();
                BtnSetEnabled_CountText();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "", "Ingress.Times.frmPayClass.btnResetPeriodList_Click", ex.ToString()); }
        }
        #region Content Selection Changed
        /// <summary>
        /// The view's index is copied to AttendanceManagement only once isTabLoaded is true. This
        /// handler sets that flag on its first run, so a first call with the flag false leaves the
        /// index as it is.
        /// </summary>
        private void ReportsSelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            if (isTabLoaded)
            {
                AttendanceManagement.SelectedIndex = e.NewSelectedIndex;
            }
            // Index 2 is the only tab that allows horizontal scrolling; every other index disables
            // it.
            if (AttendanceManagement.SelectedIndex == 2)
            {
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            else
            {
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            isTabLoaded = true;
        }
        #endregion
        #region Selected Row - Selected Cell
        /// <summary>
        /// Works only in edit mode, and only when a key has been recorded in sLastKey. Space or
        /// Enter flips the focused row's tick. Up or Down clears the tick on each visible non-group
        /// row, then ticks each row in the grid's selection, so ticks follow the keyboard
        /// selection. With any other key no tick changes, but flags and counts are still refreshed.
        /// </summary>
        private void gridControl2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!isEditState) return;            
            try
            {
                gridControl2.BeginDataUpdate();
                if (sLastKey != "")
                {
                    int rowHandle = gridControl2.View.FocusedRowHandle;
                    int SelectedCnt = 0;
                    bool IsSelected = clsCommon.ToBoolean(gridControl2.GetFocusedRowCellValue("IsSelected"));
                    if (sLastKey == "Space" || sLastKey == "Enter")
                    {
                        gridControl2.SetFocusedRowCellValue("IsSelected", !IsSelected);
                    }
                    else if (sLastKey == "Down" || sLastKey == "Up")
                    {
                        for (int i = 0; i < gridControl2.VisibleRowCount; i++)
                        {
                            int _rowHandle = gridControl2.GetRowHandleByVisibleIndex(i);
                            if (!gridControl2.IsGroupRowHandle(_rowHandle))
                            {
                                gridControl2.SetCellValue(_rowHandle, "IsSelected", false);
                            }
                        }
                        // Each selected item is cast to DataRowView, which holds when ItemsSource
                        // is a DataTable, as btnResetPeriodList_Click sets it.
                        foreach (DataRowView dr in gridControl2.SelectedItems)
                        {
                            dr["IsSelected"] = true;
                            SelectedCnt++;
                        }
                    }
                    BtnSetEnabled_CountText();
                    User_SetViewFlag();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "", "Ingress.Times.frmPayClass.gridControl2_PreviewMouseLeftButtonDown", ex.ToString());
            }
            finally
            {
                // EndDataUpdate matches the BeginDataUpdate above even when an exception was
                // logged or the sLastKey check skipped the work. CommitEditing then posts any
                // pending cell edit.
                gridControl2.EndDataUpdate();
                gridControl2.View.CommitEditing();
            }
        }        
        private void gridControl2_GotFocused(object sender, KeyEventArgs e)
        {
            // Stores the key name as Key.ToString() gives it, for example "Space", "Enter" or
            // "Down"; these are the exact strings the mouse handler compares.
            sLastKey = e.Key.ToString();
        }
        private void gridControl2_LostFocus(object sender, KeyEventArgs e)
        {
            // With the key cleared, the next mouse press changes no ticks.
            sLastKey = "";
        }
        #endregion
        #region Sorting
        /// <summary>
        /// FromDate and ToDate are compared as strings by clsCommon.SortAlphaNumeric. Setting
        /// Handled makes the grid use that result instead of its own comparison, and all other
        /// columns sort by default.
        /// </summary>
        private void gridControl2_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "FromDate" || e.Column.FieldName == "ToDate")
            {
                e.Handled = true;
                e.Result = clsCommon.SortAlphaNumeric(e.Value1.ToString(), e.Value2.ToString());
            }
        }
        private void gridControl2_CustomDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // This column shows a 1-based running number taken from the row handle, so handle 0
            // shows "1"; the cell's own value is not shown.
            if (e.Column.FieldName == "履歴番号") e.DisplayText = (e.RowHandle + 1).ToString();
        }
        #endregion
        /// <summary>
        /// A tick change refreshes the view flags and the button count only in edit mode.
        /// </summary>
        private void chkIsSelected_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                User_SetViewFlag();
                BtnSetEnabled_CountText();
            }
        }
        /// <summary>
        /// IsChecked is read as it stands when this mouse handler runs. True unticks every row and
        /// clears the selection; false or null ticks every row and selects all. Focus then goes
        /// back to the grid so that its key handling applies again.
        /// </summary>
        private void userViewHeaderCheck_Checked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit chk = sender as CheckEdit;
                if (chk.IsChecked == true)
                {
                    User_SelectAllRow(false);
                    gridControl2.UnselectAll();
                }
                else
                {
                    User_SelectAllRow(true);
                    gridControl2.SelectAll();
                }
                gridControl2.View.CommitEditing();
                gridControl2.Focus();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "", "Ingress.Times.frmPayClass.userViewHeaderCheck_Checked", ex.ToString()); }
        }

        /// <summary>
        /// The R buttons call Show_DoubleIgnore and the O buttons call Show_DoubleIgnore_O: true to
        /// show, false to hide.
        /// </summary>
        private void btnShowDoubleIgnore_R_Click(object sender, RoutedEventArgs e)
        {
            Show_DoubleIgnore(true);
        }
        private void btnUnShowDoubleIgnore_R_Click(object sender, RoutedEventArgs e)
        {
            Show_DoubleIgnore(false);
        }

        private void btnShowDoubleIgnore_O_Click(object sender, RoutedEventArgs e)
        {
            Show_DoubleIgnore_O(true);
        }
        private void btnUnShowDoubleIgnore_O_Click(object sender, RoutedEventArgs e)
        {
            Show_DoubleIgnore_O(false);
        }

        /// <summary>
        /// Splits the sender's Name on '_'. A name with no underscore shows the R pair; a second
        /// part of "H" or "O" shows that pair, so "chkA_O" gives "chkA" and "O" and shows the O
        /// controls. Any other suffix does nothing. Any exception, including a sender that is not a
        /// CheckEdit, is swallowed.
        /// </summary>
        private void textEdit_MouseEnter(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckEdit chk = sender as CheckEdit;
                string[] NameItem = chk.Name.Split('_');
                if (NameItem.Length == 1)
                {
                    tblDoubleIgnore_R.Visibility = Visibility.Visible;
                    chkDoubleIgnore.Visibility = Visibility.Visible;
                }
                else
                {
                    if (NameItem[1] == "H")
                    {
                        tblDoubleIgnore_H.Visibility = Visibility.Visible;
                        chkDoubleIgnore_H.Visibility = Visibility.Visible;
                    }
                    else if (NameItem[1] == "O")
                    {
                        tblDoubleIgnore_O.Visibility = Visibility.Visible;
                        chkDoubleIgnore_O.Visibility = Visibility.Visible;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Hides the same pair that MouseEnter shows and also unticks its check box, so moving the
        /// mouse away resets that choice.
        /// </summary>
        private void textEdit_MouseLeave(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckEdit chk = sender as CheckEdit;
                string[] NameItem = chk.Name.Split('_');
                if (NameItem.Length == 1)
                {
                    tblDoubleIgnore_R.Visibility = Visibility.Hidden;
                    chkDoubleIgnore.Visibility = Visibility.Hidden;
                    chkDoubleIgnore.IsChecked = false;
                }
                else
                {
                    if (NameItem[1] == "H")
                    {
                        tblDoubleIgnore_H.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_H.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_H.IsChecked = false;
                    }
                    else if (NameItem[1] == "O")
                    {
                        tblDoubleIgnore_O.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_O.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_O.IsChecked = false;
                    }
                }
            }
            catch { }
        }

        private void txtNumber_GotFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            // Puts the caret at the end of the text when the box gets focus.
            clsCommon.TextBoxCaret_End(txt);
        }

        private void txtSimpleNumber_PreviewTextInput(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            // Input filtering is handed to clsCommon.txtNumber_PreviewTextInput, with an empty
            // string as its second argument.
            clsCommon.txtNumber_PreviewTextInput(txt, "");
        }

        /// <summary>
        /// Non-blank last-out text clears max work hours and separation hours, and
        /// txtMI_TextChanged clears last-out when its sender has text, so entries in one group
        /// clear the other. If those boxes use txtMI_TextChanged, the blank text they are given
        /// fails its check, so the clearing does not loop back.
        /// </summary>
        private void txtLastOut_TextChanged(object sender, RoutedEventArgs e)
        {
            if(!string.IsNullOrEmpty(txtLastOut.Text.Trim()))
            {
               txtMaxWorkHours.Text= txtSeparationHours.Text = string.Empty;
            }
        }

        private void txtMI_TextChanged(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (!string.IsNullOrEmpty(txt.Text.Trim()))
            {
                txtLastOut.Text = string.Empty;
            }
        }


        #region EnabledController
        /// <summary>
        /// The same toggle as btnEditPeriodList_Click, but with no server check and no redraw; it
        /// is public so code outside the panel can flip edit mode.
        /// </summary>
        public void EnabledController()
        {
            if (isEditState)
            {
                BtnSetEnabled(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                BtnSetEnabled(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }
        }
        #endregion
    }
}
#pragma warning restore IDE0039 // Use local function
