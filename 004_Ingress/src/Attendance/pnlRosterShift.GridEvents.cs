/*
 * Handles the grid, tab, year and shift-count events of a roster shift panel. Mouse presses on the
 * grid store the row handle in _SelectedRowHnadler, which cell edits and the context-menu check
 * then reuse. Cell edits record a (RowHandle, ShiftNo) pair in tblDate, and the context-menu items
 * pass the clicked column and a mode string to ShiftCopyFormula, or call BTNAutoshift or
 * BTUNAutoShift; both kinds of action run only while _IsEditState is true. Tab changes made during
 * editing ask whether to apply the changes, and year selection and the enable/disable buttons
 * reload through PopulateData. Most handlers catch exceptions and write them to the error log
 * instead of rethrowing them.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ingress.Functions;

using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Bars;
using System.Data.OleDb;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRosterShift.xaml
    /// </summary>
    public partial class pnlRosterShift : UserControl
    {
        #region Draggrid Row
        /// <summary>
        /// In edit state, a left press on a data row stores its handle and then runs BTNAutoshift.
        /// Outside edit state nothing is stored or run.
        /// </summary>
        private void gridControl_Shift1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_IsEditState == false) return;
            try
            {
                _SelectedRowHnadler = gridControl_Shift1.View.GetRowHandleByMouseEventArgs(e);
                // Presses on headers or empty space give a negative handle and return here, but
                // the negative handle has already overwritten the field.
                if (_SelectedRowHnadler < 0) return;

                BTNAutoshift();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendanc", "pnlRosterShift ==> gridControl_Shift1_PreviewMouseLeftButtonDown", ex.ToString());
            }

        }
        /// <summary>
        /// Runs in any edit state, so the menu handler and the cell-edit bookkeeping see the row
        /// that was clicked last.
        /// </summary>
        private void gridControl_Shift1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _SelectedRowHnadler = gridControl_Shift1.View.GetRowHandleByMouseEventArgs(e);
        }

        /// <summary>
        /// Col_0 is a row counter built from the row handle rather than from data: handle 0
        /// displays "1", and handle 4 displays "5".
        /// </summary>
        private void gridControl_Shift1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Col_0")
                 e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// For Date and DateShow, setting Handled makes the grid use e.Result from
        /// clsCommon.DateCompare on the string forms of the values. Every other column keeps the
        /// grid's default ordering.
        /// </summary>
        private void tableView_Shift1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "Date" || e.Column.FieldName == "DateShow")
            {
                e.Handled = true;
                e.Result = clsCommon.DateCompare(e.Value1.ToString(), e.Value2.ToString());
            }
        }
        #endregion
     
        #region Selected Tab        
        /// <summary>
        /// The first selection change while _IsStart is false is skipped. Each later change copies
        /// the new tab index into AttendanceManagement.SelectedIndex1.
        /// </summary>
        private void TabControl_Shift_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            if(this._IsStart)
                AttendanceManagement.SelectedIndex1 = e.NewSelectedIndex;
            this._IsStart = true;
        }
        /// <summary>
        /// Before the tab switches, it returns at once if the server configuration has changed.
        /// Outside edit state it does nothing.
        /// </summary>
        private void TabControl_Shift_TabControlSelectedChange(object sender, DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (this._IsEditState)
            {
                // Message (29) asks the user to confirm. Yes applies the pending changes through
                // ApplyChanged.
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("(29)"), SystemSettings.SoftwareName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                {
                    ApplyChanged();
                }
                else 
                {
                    if (this._IsEditState)
                    {
                        // On No, the code at this point is reached only in edit state, so this
                        // branch clears the row highlighting and sets both the panel flag and the
                        // global SystemSettings flag to false.
                        RowHighlight(false);
                        this._IsEditState = false;
                        SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        RowHighlight(true);
                        this._IsEditState = true;
                        SystemSettings.IsEditState = true;
                    }
                    // The new index is stored before PopulateData, so the reload sees the tab
                    // being switched to.
                    AttendanceManagement.SelectedIndex1 = e.NewSelectedIndex;
                    
                    PopulateData();
                }
            }
        }
        #endregion

        #region IsEdit
        /// <summary>
        /// Records which shift cell of which row was edited. It returns early when the old and new
        /// string forms are equal, or outside edit state.
        /// </summary>
        private void gridControl_Shift1_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            if( e.OldValue.ToString() == e.Value.ToString()) return;
            if (!this._IsEditState) return;            
            string strFieldName=string.Empty;
            string strShiftNo = string.Empty;
            try
            {
                _SelectedRowHnadler = e.RowHandle;
                strFieldName = e.Column.FieldName;

                // For a field such as "Name_2" the shift number is "2", the second part after
                // splitting on '_'. A name with no underscore is passed whole to
                // clsCommon.FilterNumbers.
                string[] SaveShift = strFieldName.Split('_');
                strShiftNo = SaveShift.Length > 1 ? SaveShift[1] : clsCommon.FilterNumbers(SaveShift[0]);


                // strShiftNo is placed unquoted in the Select filter, so it is read there as a
                // numeric literal. tblDate holds each (RowHandle, ShiftNo) pair at most once, so
                // editing the same cell again adds no row.
                DataRow[] r = tblDate.Select("RowHandle=" + _SelectedRowHnadler.ToString() + " and ShiftNo=" + strShiftNo + "");

                if (r.Length == 0)
                {
                    // The new row is built in the rwDate field and then appended to tblDate.
                    rwDate = tblDate.NewRow();
                    rwDate["RowHandle"] = _SelectedRowHnadler;
                    rwDate["ShiftNo"] = strShiftNo;

                    tblDate.Rows.Add(rwDate);
                }

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendanc", "pnlRosterShift ==> gridControl_Shift1_CellValueChanged", ex.ToString());
            }

        }
        #endregion

        #region CopyTimeShiftWindow
        /// <summary>
        /// Acts only on row-cell menus. It marks the event handled when the target is not a cell
        /// presenter with a column.
        /// </summary>
        private void gridControl_Shift1_GridMenuItemClick(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType != GridMenuType.RowCell)
                return;

            try
            {
                GridCellContentPresenter cellContentPresenter = e.TargetElement as GridCellContentPresenter;

                if (cellContentPresenter != null && cellContentPresenter.Column != null)
                {
                    string[] SaveShift = cellContentPresenter.Column.FieldName.ToString().Split('_');
                    if (SaveShift.Length == 0)
                    {
                        e.Handled = true;
                        return;
                    }
                    else if (gridControl_Shift1.GetCellValue(_SelectedRowHnadler, "Name_" + SaveShift[1]).ToString() == null)
                    {
                        e.Handled = true;
                        return;
                    }

                }
                else
                {
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> gridControl_Shift1_GridMenuItemClick", ex.ToString());
            }


        }
        /// <summary>
        /// Reads the column the cell menu was opened on and copies its shift with mode "All". Any
        /// tab index other than 0 keeps the GridCellMenuInfo read before the switch. If the menu
        /// info is not a GridCellMenuInfo, gridInfo is null, and the resulting exception is logged.
        /// </summary>
        private void CopyToAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!this._IsEditState) return;
            try
            {


                GridCellMenuInfo gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                switch (AttendanceManagement.SelectedIndex1)
                {
                    case 0: gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                        break;

                }
                GridColumn gColumn = gridInfo.Column as GridColumn;

                ShiftCopyFormula(gColumn, "All");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> CopyToAll_ItemClick", ex.ToString());
            }

        }
        /// <summary>
        /// Same path as CopyToAll_ItemClick, but ShiftCopyFormula receives "OL".
        /// </summary>
        private void CopyToOL_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!this._IsEditState) return;
            try
            {


                GridCellMenuInfo gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                switch (AttendanceManagement.SelectedIndex1)
                {
                    case 0: gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                        break;

                }
                GridColumn gColumn = gridInfo.Column as GridColumn;

                ShiftCopyFormula(gColumn, "OL");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> CopyToOL_ItemClick", ex.ToString());
            }
        }
        /// <summary>
        /// Same path as CopyToAll_ItemClick, with mode "SLO".
        /// </summary>
        private void CopyToSLO_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!this._IsEditState) return;
            try
            {


                GridCellMenuInfo gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                switch (AttendanceManagement.SelectedIndex1)
                {
                    case 0: gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                        break;

                }
                GridColumn gColumn = gridInfo.Column as GridColumn;

                ShiftCopyFormula(gColumn, "SLO");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> CopyToSLO_ItemClick", ex.ToString());
            }
        }
        /// <summary>
        /// Same path as CopyToAll_ItemClick, with mode "WL".
        /// </summary>
        private void CopyToWL_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!this._IsEditState) return;
            try
            {


                GridCellMenuInfo gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                switch (AttendanceManagement.SelectedIndex1)
                {
                    case 0: gridInfo = tableView_Shift1.GridMenu.MenuInfo as GridCellMenuInfo;
                        break;

                }
                GridColumn gColumn = gridInfo.Column as GridColumn;

                ShiftCopyFormula(gColumn, "WL");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> CopyToWL_ItemClick", ex.ToString());
            }
        }

        /// <summary>
        /// Unlike the copy items, this first stops when the server configuration has changed. It
        /// uses no menu column.
        /// </summary>
        private void Auto_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (!this._IsEditState) return;
            try
            {
                BTNAutoshift();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> Auto_ItemClick", ex.ToString());
            }
        }

        /// <summary>
        /// Same checks as Auto_ItemClick, then calls BTUNAutoShift.
        /// </summary>
        private void None_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (!this._IsEditState) return;
            try
            {
                BTUNAutoShift();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> None_ItemClick", ex.ToString());
            }
        }
        #endregion      

        #region Year & ShiftNo
        /// <summary>
        /// The first change while _IsYearState is false only sets the flag. Each later change
        /// stores the year in iYear_Now and reloads.
        /// </summary>
        private void cboYear_1_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (!this._IsYearState)
            {
                this._IsYearState = true;
                return;
            }
            this.Cursor = Cursors.Wait;
            try
            {
                iYear_Now = AppLib.lib.clsCommon.ToInt(cboYear_1.EditValue);
                PopulateData();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> cboYear_SelectedIndexChanged", ex.ToString());
            }
            // The arrow cursor is restored after the try/catch, so it also comes back when an
            // error was logged.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Enables the second and third shift radio buttons by shift count: 1 disables both, 2
        /// enables only rdbShift_2, and 3 enables both. Any other value, such as 0 or 4, disables
        /// both. rdbShift_1 is never changed here.
        /// </summary>
        private void sedShift_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            int numOfShiftEdit = 1;
            bool enableRadioButton = true;
            try
            {
                numOfShiftEdit = clsCommon.ToInt(sedShift.EditValue);
                switch (numOfShiftEdit)
                {
                    case 1:
                        rdbShift_2.IsEnabled = !enableRadioButton;
                        rdbShift_3.IsEnabled = !enableRadioButton;
                        break;
                    case 2:
                        rdbShift_2.IsEnabled = enableRadioButton;
                        rdbShift_3.IsEnabled = !enableRadioButton;
                        break;
                    case 3:
                        rdbShift_2.IsEnabled = enableRadioButton;
                        rdbShift_3.IsEnabled = enableRadioButton;
                        break;
                    default:
                        rdbShift_2.IsEnabled = !enableRadioButton;
                        rdbShift_3.IsEnabled = !enableRadioButton;
                        break;
                }

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.Attendance", "pnlRosterShift ==> sedShift_EditValueChanged", ex.ToString());
            }
        }
        /// <summary>
        /// Each check updates the enabled controls. The first check while _IsRosterChange is false
        /// only sets the flag, so the tab header stays as it was; later checks set header text
        /// (48), padded with spaces.
        /// </summary>
        private void rdbShift_1_Checked(object sender, RoutedEventArgs e)
        {
            enabledStatus(true, false, false);
            if (!this._IsRosterChange) { this._IsRosterChange = true; return; }

            dXTabItem1.Header = clsFuncs.PopulateMultilangual("(48)") + "               ";
        }

        /// <summary>
        /// No skip flag here: every check sets header text (49).
        /// </summary>
        private void rdbShift_2_Checked(object sender, RoutedEventArgs e)
        {
            enabledStatus(false, true, false);
            dXTabItem1.Header = clsFuncs.PopulateMultilangual("(49)") + "               ";
        }

        private void rdbShift_3_Checked(object sender, RoutedEventArgs e)
        {
            enabledStatus(false, false, true);
            dXTabItem1.Header = clsFuncs.PopulateMultilangual("(50)") + "               ";            

        }
        /// <summary>
        /// Disables the edit button and the year combo, and removes them from tab navigation,
        /// before reloading the data.
        /// </summary>
        private void btnEnableControl_Click(object sender, RoutedEventArgs e)
        {
            this.btnEdit.IsTabStop = this.btnEdit.IsEnabled = false;
            this.cboYear_1.IsTabStop = this.cboYear_1.IsEnabled = false;
            PopulateData();
        }

        /// <summary>
        /// Reverses btnEnableControl_Click: it re-enables the edit button and the year combo, puts
        /// them back in tab navigation, then reloads.
        /// </summary>
        private void btnDisableControl_Click(object sender, RoutedEventArgs e)
        {
            this.btnEdit.IsTabStop = this.btnEdit.IsEnabled = true;
            this.cboYear_1.IsTabStop = this.cboYear_1.IsEnabled = true;
            PopulateData();
        }
        #endregion
    }
}
