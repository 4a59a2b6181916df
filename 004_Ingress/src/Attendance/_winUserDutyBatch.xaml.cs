/*
 * Implements a window where the user picks people in a grid, narrows them by department, and
 * enables the attendance fields to apply, then saves them through Set(). Users come from the
 * shared table dtSourceUsers. The grid always shows a copy of it, re-sorted when the department
 * changes, with rows whose flag column is true kept visible through any grid filter. A checkbox
 * tree of departments passes the clicked item to one of three select routines, chosen by the
 * rdRoster and rdDesignation radio buttons. Check edits enable or disable groups of input
 * controls. The isLoading flag stops load-time change events from toggling controls.
 */
using Ingress.Resources;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Editors;

using AppLib.IngressLib;
using AppLib.lib;
using lib = AppLib.lib;

namespace Ingress.Attendance
{
    public partial class winUserDutyBatch : DevExpress.Xpf.Core.DXWindow
    {
        #region + Function +
        /// <summary>            
        /// Filter DatatTable
        /// </summary>            
        /// <remarks>            
        /// <para>
        /// Initialize Filter DataTable
        /// </para>
        /// </remarks>
        private DataTable FilterData(DataTable dt, DataTable dtOriginal, string colDepartName)
        {
            // Builds its result on a copy of dt, so rows appended here never touch the caller's
            // table; when the expression below ends up empty, that copy is returned as it is.
            string strFilterText = string.Empty;
            string prefix = string.Empty;
            DataTable dts = dt.Copy();
            // colDepartName must not be null, because Contains runs on it before the blank check
            // below; the prefix is added only when the name contains the localized text returned
            // by PopulateMultilangual.
            if (colDepartName.Contains(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817576))))
                prefix = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817596);
            // For a non-blank name the select expression is prefix, then a fixed opening string,
            // then the name with one localized substring replaced, then a closing string; a blank
            // or whitespace-only name leaves the expression empty.
            strFilterText = string.IsNullOrWhiteSpace(colDepartName) ? strFilterText : prefix + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817646) + colDepartName.Replace(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817682)
                ), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817702)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817708);
            if (string.IsNullOrWhiteSpace(strFilterText))
            {
                return dts;
            }
            else
            {
                //Select data not contain
                DataRow[] dr = dtSourceUsers.Select(strFilterText, sNameColumn + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817714) + sNoColumn + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817722));
                // Except with DataRowsComparer_UserID drops every row that comparer finds already
                // in dt, so a user already in the grid is not appended a second time; the rest are
                // re-ordered by two columns.
                var dr2 = dr.AsEnumerable().Except(dt.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(s => s[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1623800)]).ThenBy(s => s[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1623808)]);
                // CopyToDataTable throws on an empty sequence, so when nothing is left dt.Clone()
                // supplies a rows-free table and the loop below runs zero times.
                dtOriginal = dr2.Any() ? dr2.CopyToDataTable() : dt.Clone();
                //Append not contain data
                foreach (DataRow drOrigial in dtOriginal.Rows)
                {
                    // Each appended row copies ten columns as strings, then sets one column to
                    // false and another to 0; for example, 3 rows in dt plus 2 new users give 5
                    // rows, with the two new ones at the end holding those defaults.
                    DataRow row = dts.NewRow();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817734)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817742)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817750)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817766)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817782)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817806)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817830)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817842)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817854)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817878)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817902)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817920)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817938)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1817972)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818006)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818032)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818058)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818080)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818102)] = drOrigial[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818126)].ToString();
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818150)] = false;
                    row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818164)] = 0;
                    dts.Rows.Add(row);
                }
                return dts;
            }
        }
        #endregion
        #region + GridControl1 +
        /// <summary>            
        /// Click to filter data in grid
        /// </summary>            
        private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e) //Click to filter data in grid
        {
            try
            {
                // Passes the last released key stored in sKeyDown to the shared double-click
                // helper, then calls SetViewFlag on the grid that the helper may have changed.
                Helpers.GridControl_MouseDoubleClick(gridControl1, sKeyDown); //Click to filter data in grid
                SetViewFlag();
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818190), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818276), ex.Message); }//Error log            
        }
        /// <summary>            
        /// Text key changed for textbox Search
        /// </summary>            
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        { sKeyDown = ""; } //Text key changed for textbox Search
        /// <summary>
        /// KeyDown empties sKeyDown and KeyUp stores the released key's name, such as "F" from
        /// Key.ToString(), so during a press the field is empty.
        /// </summary>
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        { sKeyDown = e.Key.ToString(); } //Text key changed for textbox Search
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The row-number column shows its row handle plus one, so handle 0 reads "1"; the
            // number comes from the grid position, not from stored data.
            if (e.Column.FieldName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818338)) e.DisplayText = (e.RowHandle + 1).ToString();
        }
        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // For these two columns the grid's own comparison is replaced: Handled tells the grid
            // to use e.Result, which MachineDigitToComparingValue computes from the string forms
            // of both values.
            if (e.Column.FieldName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818346) || e.Column.FieldName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818362))
            {
                e.Handled = true;
                e.Result = Helpers.MachineDigitToComparingValue(e.Value1.ToString(), e.Value2.ToString());
            }
        }
        /// <summary>            
        /// Event Row Filter
        /// </summary>            
        private void gridControl1_RowFilter(object sender, RowFilterEventArgs e)
        {
            // Only rows the active filter would hide are checked; a missing cell becomes an empty
            // string, and a row whose column converts to true is forced visible, so such rows stay
            // in view under any filter.
            if (!e.Visible)
            {
                object value = (gridControl1.GetCellValueByListIndex(e.ListSourceRowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818386))) ?? string.Empty;
                if (AppLib.lib.clsCommon.ToBoolean(value))
                {
                    e.Visible = true;
                    e.Handled = true;

                }

            }
        }
        #endregion
        #region + cboWorkingDepartment +
        private void cboWorkingDepartment_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // The chosen department value is kept in filterSearch as a string, with null
                // stored as an empty string, before RefreshDetails runs.
                filterSearch = ((object)e.NewValue ?? string.Empty).ToString();
                RefreshDetails();
                DataTable dtSourceClone = dtSourceUsers.Clone();

                // When the grid has no DataTable source, an empty clone is used; with no rows,
                // CopyToDataTable throws and the empty catch leaves the grid as it was, without
                // calling SetViewFlag.
                DataTable gridItemsSource = (gridControl1.ItemsSource as DataTable) ?? dtSourceUsers.Clone();
                // With no department chosen the order is IsMark true first, then sNoColumn as an
                // integer, then name; with one chosen, UserType descending comes after IsMark, so
                // an unmarked UserType 2 row comes before a UserType 1 row whatever its number.
                if (string.IsNullOrWhiteSpace(filterSearch))
                    dtSourceClone = gridItemsSource.AsEnumerable().OrderByDescending(s => (bool)s["IsMark"]).ThenBy(s => Convert.ToInt32(s[sNoColumn])).ThenBy(s => s[sNameColumn].ToString()).CopyToDataTable();
                else
                    dtSourceClone = gridItemsSource.AsEnumerable().OrderByDescending(s => (bool)s["IsMark"]).ThenByDescending(s=>Convert.ToInt32(s["UserType"])).ThenBy(s=> Convert.ToInt32(s[sNoColumn])).ThenBy(s => s[sNameColumn].ToString()).CopyToDataTable();
                // The grid receives its own copy of the sorted table.
                gridControl1.ItemsSource = dtSourceClone.Copy();
                SetViewFlag();
            }
            catch { }
        }
        #endregion
        #region + btnSelectAll & btnUnSelectAll Click +
        /// <summary>            
        /// Click to select all items in grid        
        /// </summary>            
        /// <remarks>            
        /// <para>
        ///  Click to select all items in grid
        /// </para>
        /// </remarks>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when IsServerConfigurationChange returns true.
            if (MainWindow.IsServerConfigurationChange()) return; ////Check Change Server Configuration
            try
            {
                // The grid is reloaded only after Set() returns true: it gets a copy of the full
                // dtSourceUsers, the header check is cleared, and AllocateAttendaceData runs last.
                if (Set())
                {
                    using (DataTable dtNew = dtSourceUsers.Copy())
                    {
                        gridControl1.ItemsSource = dtNew;
                        SetViewHeaderChecked(false);
                    }
                    AllocateAttendaceData();
                }
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818818), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818892), ex.Message); }
            // Reset outside the try, so the arrow cursor returns after success or a logged error.
            Cursor = Cursors.Arrow;
        }
        /// <summary>            
        /// Check box header checked changed 
        /// </summary>            
        /// <remarks>            
        /// <para>
        ///  Check box header checked changed
        /// </para>
        /// </remarks>
        private void cbHeader_Checked(object sender, RoutedEventArgs e)
        {
            // A header checkbox change only calls SetViewFlag.
            SetViewFlag();
        }
        #endregion
        #region + View DropTree Code For Department +
        /// <summary>            
        /// Check Department ToggleButton PreviewMouseDown
        /// </summary>            
        /// <remarks>            
        /// <para> 
        /// Check Department ToggleButton PreviewMouseDown 
        /// </para>
        /// </remarks>
        private void TVItemMemberCB_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a press on a CheckBox acts; the code expects CheckBox inside StackPanel
                // inside TreeViewItem, and any other layout gives a null that throws and is
                // logged. Because a preview press comes before the checkbox toggles, IsChecked
                // still holds the old state, so the item is set to its opposite.
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    CheckBox checkItem = e.Source as CheckBox;
                    StackPanel stack = checkItem.Parent as StackPanel;
                    TreeViewItem tr = stack.Parent as TreeViewItem;
                    tr.IsSelected = true;
                    if (checkItem.IsChecked == true)
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(tr, false);
                        Helpers.SetEnableSelected(tr);
                    }
                    else
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(tr, true);
                        Helpers.SetEnableSelected(tr);
                    }
                    // The radio buttons decide which routine takes the item: rdRoster goes to
                    // fnSelectDevRoster, rdDesignation goes to fnSelectDevDeptCodeNew, and
                    // anything else goes to fnSelectDevDeptCode; RefreshDetails runs after any of
                    // them.
                    if (rdRoster.IsChecked == true)
                        fnSelectDevRoster(tr);
                    else if (rdDesignation.IsChecked == true)
                        fnSelectDevDeptCodeNew(tr);
                    else
                        fnSelectDevDeptCode(tr);
                    RefreshDetails();
                }
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818400), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818532), ex.Message); }//Error log
        }
        /// <summary>            
        /// Check Department ToggleButton PreviewMouseUp        
        /// </summary>            
        /// <remarks>            
        /// <para> 
        /// Check Department ToggleButton PreviewMouseUp
        /// </para>
        /// </remarks>
        private void TVItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // On release, the tree item is selected when the source is its CheckBox, the item
                // itself or an Image in its StackPanel; other sources change nothing.
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    CheckBox checkItem = e.Source as CheckBox;
                    StackPanel stack = checkItem.Parent as StackPanel;
                    TreeViewItem tr = stack.Parent as TreeViewItem;
                    tr.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.TreeViewItem)
                {
                    TreeViewItem tr = e.Source as TreeViewItem;
                    tr.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    Image img = e.Source as Image;
                    StackPanel stack = img.Parent as StackPanel;
                    TreeViewItem tr = stack.Parent as TreeViewItem;
                    tr.IsSelected = true;
                }
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818608), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818742), ex.Message); }//Error log
        }
        #endregion
        #region + btnReset & txtWork & txtOT & txtDiffOT +
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Puts the three hour boxes back to the remembered values.
                txtWork.Text = rememberWork;
                txtOT.Text = rememberOT;
                txtDiffOT.Text = rememberDiffOT;
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819288), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819358), ex.ToString()); }
        }
        private void txtWork_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Ignored while isLoading is true.
            if (isLoading == true)
                return;
            try
            {
                // The hour boxes follow the leave type combo: index 0 enables all three and any
                // other index disables them.
                if (cboAttendanceLeaveType.SelectedIndex == 0)
                {
                    txtWork.IsEnabled = txtOT.IsEnabled = txtDiffOT.IsEnabled = true;
                }
                else
                {
                    txtWork.IsEnabled = txtOT.IsEnabled = txtDiffOT.IsEnabled = false;
                }
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1818954), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819074), ex.ToString()); }
        }
        private void txtOT_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (isLoading == true)
                return;
            try
            {
                // When this runs, the leave combo and leave hour box are enabled only if all three
                // hour texts equal the remembered values; for example, rememberOT "2" with txtOT
                // "3" disables both.
                if (txtWork.Text == rememberWork && txtOT.Text == rememberOT && txtDiffOT.Text == rememberDiffOT)
                {
                    cboAttendanceLeaveType.IsEnabled = txtAttendanceLeaveHour.IsEnabled = true;
                }
                else
                {
                    cboAttendanceLeaveType.IsEnabled = txtAttendanceLeaveHour.IsEnabled = false;
                }
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819136), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819226), ex.ToString()); }
        }
        #endregion
        #region + btnSave +
        /// <summary>            
        /// Handled Save Button Click Event. 
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Same server-configuration guard as the select-all button.
            if (MainWindow.IsServerConfigurationChange()) return; ////Check Change Server Configuration

            try
            {
                // The window closes only when Set() returns true; on false it stays open with the
                // input kept.
                if (Set() == true)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819420), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819486), ex.Message); }
            Cursor = Cursors.Arrow;
        }
        #endregion
        #region + btnClose +
        /// <summary>
        /// Closes without calling Set().
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        { this.Close(); }
        #endregion
        #region + Window Events +
        /// <summary>            
        /// Handled Window Loaded Event
        /// </summary>            
        /// <remarks>
        /// <para>
        /// Load event for the window. This event handler is used to:
        /// Loading working department data
        /// Setting the department group header
        /// Preparing a new entry
        /// </para>
        /// </remarks>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Skips loading while isLoading is set. Departments are loaded before the group header
            // is set and NewAppend prepares the entry, with the wait cursor shown meanwhile.
            if (isLoading == true) return;
            Cursor = Cursors.Wait;
            try
            {
                GetWorkingDepartment();
                grpDepartment.Header = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819522));
                NewAppend();
            }
            catch (Exception ex)
            { AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819546), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819622), ex.Message); }//Error Log
            Cursor = Cursors.Arrow;
        }
        /// <summary>            
        /// Catch Shift Hours Enabled Control Event
        /// </summary>            
        /// <remarks>
        /// <para>
        /// Catch Shift Hours Enabled Control Event
        /// </para>
        /// </remarks>
        private void rdbtn_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender's Name chooses which group of controls to enable: schedule combos,
                // day type, leave inputs, hour boxes with btnReset, or remark. A name matching
                // none of them changes nothing, and a sender that is not a CheckEdit throws into
                // the empty catch.
                CheckEdit checkEdit = (CheckEdit)sender;
                string name = checkEdit.Name;
                if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819704)) //Schedule
                    cboAttendanceSchedule1.IsEnabled = cboAttendanceSchedule2.IsEnabled = cboAttendanceSchedule3.IsEnabled = true;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819722)) //Daytype
                    cboAttendanceDaytype.IsEnabled = true;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819746)) //Leave
                    cboAttendanceLeaveType.IsEnabled = txtAttendanceLeaveHour.IsEnabled = true;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819774)) //Hours
                    txtWork.IsEnabled = txtOT.IsEnabled = txtDiffOT.IsEnabled = btnReset.IsEnabled = true;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819794)) //Remark
                    txtRemark.IsEnabled = true;
            }
            catch { }
        }
        /// <summary>            
        /// Catch Shift Hours Disabled Control Event
        /// </summary>            
        /// <remarks>
        /// <para>
        /// Catch Shift Hours Disabled Control Event
        /// </para>
        /// </remarks>
        private void rdbtn_UnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors the checked handler and disables the same groups; the Hours group also
                // disables btnReset, which the leave-type handler above never re-enables.
                CheckEdit checkEdit = (CheckEdit)sender;
                string name = checkEdit.Name;
                if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819816)) //Schedule
                    cboAttendanceSchedule1.IsEnabled = cboAttendanceSchedule2.IsEnabled = cboAttendanceSchedule3.IsEnabled = false;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819834)) //Daytype
                    cboAttendanceDaytype.IsEnabled = false;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819858)) //Leave
                    cboAttendanceLeaveType.IsEnabled = txtAttendanceLeaveHour.IsEnabled = false;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819886)) //Hours
                    txtWork.IsEnabled = txtOT.IsEnabled = txtDiffOT.IsEnabled = btnReset.IsEnabled = false;
                else if (name == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1819906)) //Remark
                    txtRemark.IsEnabled = false;
            }
            catch { }
        }
        #endregion
    }
}
