/*
 * Handles the roster grid's mouse, cell-edit and context-menu events, and the period, refresh and
 * request controls. PreviewMouseDown stores the row under the pointer in the shared RowHandle
 * field, and GridMenuShowing then uses that field to decide whether to show the cell menu. Cell
 * edits add one tracking row per row handle and user to dtRosterShift. Copy items pass the clicked
 * column and their own name to UpdateMenuCells, while the shift, vacation and duty-off items first
 * check the server configuration and then call their helper. Most handlers catch exceptions and
 * log them instead of rethrowing.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlUserRosterRTL.xaml
    /// </summary>
    public partial class pnlUserRosterRTL : UserControl
    {
        private void tableView1_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The handle is captured on mouse down, before the context menu opens, so the menu
            // check uses the row under the pointer rather than the focused row.
            RowHandle = gridControl1.View.GetRowHandleByMouseEventArgs(e);
        }



        private void gridControl1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Values are compared as text, so an edit that leaves the displayed value the same
            // does not create a tracking row.
            if (e.OldValue.ToString() == e.Value.ToString())
                return;

            if (!IsFormLoaded)
                return;

            // Edits by administrators are never recorded in dtRosterShift.
            if (IngressLib.UserPrivilege.IsAdministrator)
                return;

            string sFieldName = "";
            string sUserID = "";

            try
            {
                RowHandle = e.RowHandle;
                sFieldName = e.Column.FieldName;
                var sFieldParts = sFieldName.Split('_');
                // A field name such as "Day_12" yields user ID "12" from the second underscore
                // part. A name with no underscore has its ID taken from clsCommon.FilterNumbers
                // applied to the whole name.
                sUserID = sFieldParts.Length > 1 ? sFieldParts[1] : clsCommon.FilterNumbers(sFieldParts[0]);

                // The filter expression is built by concatenation, so sUserID is placed unquoted
                // and must read as a number for the DataTable expression to parse.
                DataRow[] drArr = dtRosterShift.Select("RowHandle=" + RowHandle + " and UserID=" + sUserID);

                // A row is added only when none exists for this row handle and user, so repeated
                // edits of the same cell never duplicate entries.
                if (drArr.Length == 0)
                {
                    // drUpdate is a shared field and is left referring to the newly added row.
                    drUpdate = dtRosterShift.NewRow();
                    drUpdate["RowHandle"] = RowHandle;
                    drUpdate["UserID"] = sUserID;
                    dtRosterShift.Rows.Add(drUpdate);

                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "gridControl1_CellValueChanged", "31", ex.ToString());
            }
        }

        private void tableView1_GridMenuShowing(object sender, GridMenuEventArgs e)
        {
            // Only row-cell menus are filtered; column, header and other menu types open
            // unchanged.
            if (e.MenuType != GridMenuType.RowCell) return;
            try
            {
                GridCellContentPresenter dataPresenter = e.TargetElement as GridCellContentPresenter;
                if (dataPresenter != null && dataPresenter.Column != null)
                {
                    string[] sParts = dataPresenter.Column.FieldName.ToString().Split('_');
                    // Setting Handled suppresses the menu for columns whose field name has no
                    // underscore suffix.
                    if (sParts.Length < 2)
                    {
                        e.Handled = true;
                        return;
                    }


                    // The suffix selects a companion column; for "Day_5" the cell read is "ID5" on
                    // the row saved at mouse down. When that cell is empty, no menu is shown.
                    if (gridControl1.GetCellValue(RowHandle, "ID" + sParts[1]).ToString() == "")
                    {
                        e.Handled = true;
                        return;
                    }

                }
                else
                {
                    // Suppresses the menu when the click target is not a cell content presenter or
                    // has no column.
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "tableView1_GridMenuShowing", "36", ex.ToString());
            }

        }

        private void miCopyToNextDay_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (!IsFormLoaded)
                return;

            try
            {

                // The column is read from the menu info of the popup that is currently open, so
                // the action applies to the cell that was right-clicked.
                DevExpress.Xpf.Grid.GridCellMenuInfo info = (tableView1.GridMenu as DevExpress.Xpf.Grid.DataControlPopupMenu).MenuInfo as DevExpress.Xpf.Grid.GridCellMenuInfo;
                DevExpress.Xpf.Grid.GridColumn col = info.Column as DevExpress.Xpf.Grid.GridColumn;

                // The menu item's name is passed as a string and tells UpdateMenuCells which copy
                // action to perform.
                UpdateMenuCells(col, "miCopyToNextDay");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "tableView1_GridMenuShowing", "37", ex.ToString());
            }
        }

        private void miCopyToNext7Days_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (!IsFormLoaded)
                return;

            try
            {
                DevExpress.Xpf.Grid.GridCellMenuInfo info = (tableView1.GridMenu as DevExpress.Xpf.Grid.DataControlPopupMenu).MenuInfo as DevExpress.Xpf.Grid.GridCellMenuInfo;
                DevExpress.Xpf.Grid.GridColumn col = info.Column as DevExpress.Xpf.Grid.GridColumn;

                // The same lookup as the single-day copy, with the seven-day action name.
                UpdateMenuCells(col, "miCopyToNext7Days");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "tableView1_GridMenuShowing", "37", ex.ToString());
            }
        }

        private void miCopyAllToNextDay_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (!IsFormLoaded)
                return;

            try
            {
                DevExpress.Xpf.Grid.GridCellMenuInfo info = (tableView1.GridMenu as DevExpress.Xpf.Grid.DataControlPopupMenu).MenuInfo as DevExpress.Xpf.Grid.GridCellMenuInfo;
                DevExpress.Xpf.Grid.GridColumn col = info.Column as DevExpress.Xpf.Grid.GridColumn;

                // The same lookup, with the action name for copying every entry to the next day.
                UpdateMenuCells(col, "miCopyAllToNextDay");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "tableView1_GridMenuShowing", "37", ex.ToString());
            }
        }

        private void miCopyAllNext7Days_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (!IsFormLoaded)
                return;

            try
            {
                DevExpress.Xpf.Grid.GridCellMenuInfo info = (tableView1.GridMenu as DevExpress.Xpf.Grid.DataControlPopupMenu).MenuInfo as DevExpress.Xpf.Grid.GridCellMenuInfo;
                DevExpress.Xpf.Grid.GridColumn col = info.Column as DevExpress.Xpf.Grid.GridColumn;

                // The same lookup, with the action name for copying every entry over the next
                // seven days.
                UpdateMenuCells(col, "miCopyAllNext7Days");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "tableView1_GridMenuShowing", "37", ex.ToString());
            }
        }

        private void miUseAnotherShift_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Returns when MainWindow reports a changed server configuration; this check runs
            // before the form-loaded check.
            if (MainWindow.IsServerConfigurationChange())
                return;


            if (!IsFormLoaded)
                return;

            try
            {

               // Any exception from the helper is logged, not shown to the user.
               UseShiftForFewDays();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "miUseAnotherShift_Click", "38", ex.ToString());
            }

        }

        private void miUseMutilShifts_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (!IsFormLoaded)
                return;

            try
            {
                // Uses the same guards as the single-shift item but calls the multi-shift helper.
                UseMultiShiftForFewDayss();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "tableView1_GridMenuShowing", "38", ex.ToString());
            }

        }

        private void miVacation_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;


            if (!IsFormLoaded)
                return;

            try
            {
                // Uses the same guards; the work is done in VacationForUsers.
                VacationForUsers();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "UseShiftForWeek", "3", ex.ToString());
            }



        }

        private void miDutyOff_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;


            if (!IsFormLoaded)
                return;

            try
            {
                // Uses the same guards; the work is done in DutyOffForUsers.
                DutyOffForUsers();
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "UseShiftForWeek", "3", ex.ToString());
            }

        }

        private void cbPeriod_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {

            // The three RefreshUsers flags separate the callers: the first marks a period change,
            // the second a refresh click and the third a request click.
            RefreshUsers(true, false, false);
            // bLoadingData becomes true after the first period change and is never reset here.
            if (!bLoadingData)
            {
                bLoadingData = true;
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The refresh button sets only the second flag.
            RefreshUsers(false, true, false);
        }

        private void btnRequest_Click(object sender, RoutedEventArgs e)
        {
            // The request button sets only the third flag.
            RefreshUsers(false, false, true);
        }

    }
}
