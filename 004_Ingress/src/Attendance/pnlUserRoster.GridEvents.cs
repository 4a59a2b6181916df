/*
 * Handles grid and context-menu events for an attendance roster whose day columns carry a date key
 * after an underscore in their field names. Mouse down stores the row under the pointer in
 * iCurrentRowHandle. The cell menu handler then reads that row's leave type, status, in-time and
 * out-time cells for the clicked column's date to decide whether the menu is handled and which
 * items are enabled. Menu item clicks pass the menu's column and an action name to ExecuteAction,
 * while toolbar buttons open popups, print or update attendance, all gated on bEditMode. Cell
 * edits in edit mode are recorded once per row and date in dtChangedCells.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using AppLib.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlUserRoster.xaml
    /// </summary>
    public partial class pnlUserRoster : UserControl
    {

        #region Events

        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Records the row under the pointer on mouse down. The context menu handler and the
            // cell-change tracking both read iCurrentRowHandle, so it must be set before the menu opens.
            iCurrentRowHandle = this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
        }

        private void gridControl1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Old and new values are compared as text, so a null becoming an empty string counts
            // as no change, since Convert.ToString of null gives an empty string.
            if (Convert.ToString(e.OldValue) == Convert.ToString(e.Value)) return;

            // Edits made outside edit mode, or while bIgnoreCellChanges is set, are left in the
            // grid but never recorded in dtChangedCells.
            if (!bEditMode) return;
            if (bIgnoreCellChanges) return;

            string FieldName = string.Empty;
            string actualDate = string.Empty;

            try
            {

                // The row comes from the event, not from the mouse-down handler, so keyboard edits
                // are recorded against the right row.
                iCurrentRowHandle = e.RowHandle;
                FieldName = e.Column.FieldName;

                string[] sSplit = FieldName.Split('_');


                // With an underscore, the second segment is the date key: "D_12" gives "12", and
                // "A_B_C" gives "B". Without one, the whole name goes through
                // clsCommon.FilterNumbers.
                actualDate = sSplit.Length > 1 ? sSplit[1] : clsCommon.FilterNumbers(sSplit[0]);

                //validate if the field column already exist
                DataRow[] drc = dtChangedCells.Select("rowHandle=" + iCurrentRowHandle.ToString() + " and Dt='" + actualDate + "'");

                // The row-and-date pair is added only when the select finds no match, so editing
                // the same cell twice leaves one entry.
                if (drc.Length == 0)
                {
                    // drChangedCell is a class field and is overwritten with each new entry.
                    drChangedCell = dtChangedCells.NewRow();
                    drChangedCell["rowHandle"] = iCurrentRowHandle;
                    drChangedCell["Dt"] = actualDate;

                    dtChangedCells.Rows.Add(drChangedCell);

                }

            }
            catch (Exception ex)
            {
                // A failure here is logged and the edit stays in the grid without an entry in
                // dtChangedCells.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "gridControl1_CellValueChanged", "Error:  ", ex.ToString());
            }




        }


        private void gridControl1_GridMenuItemCreating(object sender, GridMenuEventArgs e)
        {
            try
            {
                // Only cell menus are filtered. Other menu types reach the grid without any
                // change.
                if (e.MenuType == GridMenuType.RowCell)
                {
                    var cell = e.TargetElement as GridCellContentPresenter;
                    if (cell != null && cell.Column != null)
                    {

                        string[] spl = cell.Column.FieldName.ToString().Split(new char[] { '_' });

                        // A column name with no underscore has no date key to look up, so the
                        // event is marked handled before any item is touched.
                        if (spl.Length < 2)
                        {
                            e.Handled = true;
                            return;
                        }

                        // These lookups use iCurrentRowHandle from the mouse-down handler, and
                        // build field names from the clicked column's date key. A null cell value
                        // throws on ToString and lands in the catch below.
                        if (gridControl1.GetCellValue(iCurrentRowHandle, "ATV_leaveTypeID" + "_" + spl[1]).ToString() == "2")
                        {
                            e.Handled = true;
                            return;
                        }

                        // Wages stays enabled only when the day's status is "Weekend" or empty.
                        // Any other status disables it.
                        if (gridControl1.GetCellValue(iCurrentRowHandle, "ATV_status" + "_" + spl[1]).ToString() != "Weekend" && gridControl1.GetCellValue(iCurrentRowHandle, "ATV_status" + "_" + spl[1]).ToString() != "")
                            Wages.IsEnabled = false;
                        else
                            Wages.IsEnabled = true;

                        // LeaveType is enabled when the in-time is empty or the out-time reads
                        // "000". Otherwise it is disabled.
                        if (gridControl1.GetCellValue(iCurrentRowHandle, "ATV_intime" + "_" + spl[1]).ToString() == "" || gridControl1.GetCellValue(iCurrentRowHandle, "ATV_outtime" + "_" + spl[1]).ToString() == "000")
                            LeaveType.IsEnabled = true;
                        else
                            LeaveType.IsEnabled = false;

                    }
                    else
                    {
                        // A target that is not a cell presenter with a column is marked handled,
                        // and no item states change.
                        e.Handled = true;
                        return;
                    }


                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "MainTable_PopupMenuShowing", "Error:  ", ex.ToString());
            }
        }

        private void MarkAbsent_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEditMode) return;

            try
            {
                // The column is read from the open menu's info rather than from a field, so it
                // matches the cell that was right-clicked.
                GridCellMenuInfo menuInfo = this.tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                GridColumn column = menuInfo.Column as GridColumn;
                // The four item handlers differ only in the action name they pass to
                // ExecuteAction.
                ExecuteAction(column, "leavetype");


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "selectColumn_ItemClick", "Error:  ", ex.ToString());
            }
        }

        private void WeekEnd_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEditMode) return;

            try
            {
                GridCellMenuInfo menuInfo = this.tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                GridColumn column = menuInfo.Column as GridColumn;
                ExecuteAction(column, "weekend");


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "selectColumn_ItemClick", "Error:  ", ex.ToString());
            }
        }
 
        private void Wages_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEditMode) return;

            try
            {
                GridCellMenuInfo menuInfo = this.tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                GridColumn column = menuInfo.Column as GridColumn;
                ExecuteAction(column, "wages");


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "selectColumn_ItemClick", "Error:  ", ex.ToString());
            }
        }

        private void CellAction_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEditMode) return;

            try
            {
                GridCellMenuInfo menuInfo = this.tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                GridColumn column = menuInfo.Column as GridColumn;
                // This action name comes from the string resources, not from a literal like the
                // other three.
                ExecuteAction(column, StringResources.StringResources.GetString2(1601270));


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "selectColumn_ItemClick", "Error:  ", ex.ToString());
            }
        }

        private void btnLeaveType_ItemClick(object sender, ItemClickEventArgs e)
        {
         

            // The server configuration check runs before the bEditMode check, and either one
            // returning stops the popup from opening.
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (!bEditMode) return;


            try
            {
                // Exceptions thrown while loading the popup are logged rather than shown to the
                // user.
                LoadPopupLeaveType();


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "MyMedMessageBox", "Error:  ", ex.ToString());
            }


        }

        private void btnWages_ItemClick(object sender, ItemClickEventArgs e)
        {

            // Same order as the leave-type button: the server configuration check first, then edit
            // mode.
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (!bEditMode) return;


            try
            {
                LoadPopupPayFormat();


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "MyMedMessageBox", "Error:  ", ex.ToString());
            }


        }

        private void btnPrint_ItemClick(object sender, ItemClickEventArgs e)
        {

            if (MainWindow.IsServerConfigurationChange())
                return;

            // Printing also requires edit mode, so the report cannot be loaded while viewing.
            if (!bEditMode) return;


            try
            {

                loadDailyReport();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnPrint_ItemClick", "Error:  ", ex.ToString());
            }

        }

        private void btnExportExcel_ItemClick(object sender, ItemClickEventArgs e)
        {

            if (MainWindow.IsServerConfigurationChange())
                return;

            if (!bEditMode) return;


            try
            {
                    // This button runs UpDateTimeAttendance under the same two checks.
                    UpDateTimeAttendance();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "MyMedMessageBox", "Error:  ", ex.ToString());
            }


        }
        #endregion

        #region Popup Events

        private void itemEditInTime_Checked(object sender, RoutedEventArgs e)
        {
            // The three flags select in-time, out-time or general editing, and each handler sets
            // exactly one of them.
            OpeneditPayFormatPopup(true, false, false);

            // bInTimeChecked is set on the first in-time check and never cleared in this handler.
            if (!bInTimeChecked)
            {
                bInTimeChecked = true;
            }

        }

        private void itemEditOutTime_Checked(object sender, RoutedEventArgs e)
        {
            // Opens the pay-format popup with only the out-time flag set. No state field changes
            // here.
            OpeneditPayFormatPopup(false, true, false);
        }

        private void itemEdit_Checked(object sender, RoutedEventArgs e)
        {
            // Opens the pay-format popup with only the third flag set, for general editing.
            OpeneditPayFormatPopup(false, false, true);
        }

        #endregion
    }
}
