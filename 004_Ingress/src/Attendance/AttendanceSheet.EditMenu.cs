/*
 * Context-menu handlers for the attendance grid that move cell text through one shared string and
 * open a clocking-details dialog for the clicked cell. Each handler takes the clicked cell from
 * tableView1's grid menu info and does nothing unless blnAuditable is set. Copy stores the cell
 * text in strSelData and blanks the cell, Select stores it without changing the cell, and Paste
 * writes the stored text into the clicked cell, so Paste depends on an earlier Copy or Select.
 * Details reads date, pass and user_name from the row, finds a path and an audit slot from the
 * column name, and shows winClocking with the audit rows.
 */
using AppLib.lib;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl
    {
        /// <summary>
        /// Field name of the column last opened through Details; it is also passed to the dialog.
        /// </summary>
        private string strSelDataCol;
        /// <summary>
        /// Text shared between Copy/Select and Paste; it stays null until one of them has run.
        /// </summary>
        private string strSelData;
        private bool blnAuditable;

        /// <summary>
        /// Replaced by a new dialog on each Details call that finds audit rows.
        /// </summary>
        private winClocking showClocking;
        /// <summary>
        /// Row handle of the row last opened through Details.
        /// </summary>
        private int selRowId;

        #region Context Menu - Edit Menu

        private void mbCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!blnAuditable) return;

                var gridCellMenuInfo = tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                if (gridCellMenuInfo != null && gridCellMenuInfo.Row != null)
                {
                    // The begin/end pair brackets the write so the grid applies the change as one
                    // update.
                    gridControl1.BeginDataUpdate();

                    string curCell = gridControl1.GetCellValue(gridCellMenuInfo.Row.RowHandle.Value, gridCellMenuInfo.Column).ToString() ?? "";
                    strSelData = curCell;

                    // Blanking the source cell makes this act as a cut, not a plain copy.
                    gridControl1.SetCellValue(gridCellMenuInfo.Row.RowHandle.Value, gridCellMenuInfo.Column, "");
                    gridControl1.EndDataUpdate();
                }
                gridControl1.Focus();
            }
            catch { }
        }

        private void mbSelect_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!blnAuditable) return;

                var gridCellMenuInfo = tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                if (gridCellMenuInfo != null && gridCellMenuInfo.Row != null)
                {
                    // Same read as Copy, but the cell is left unchanged.
                    string curCell = gridControl1.GetCellValue(gridCellMenuInfo.Row.RowHandle.Value, gridCellMenuInfo.Column).ToString() ?? "";
                    strSelData = curCell;
                }
            }
            catch { }
        }

        private void mbPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!blnAuditable) return;

                var gridCellMenuInfo = tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                if (gridCellMenuInfo != null && gridCellMenuInfo.Row != null)
                {
                    gridControl1.BeginDataUpdate();

                    // Writes whatever the last Copy or Select stored; before either has run this
                    // writes null.
                    string curCell = strSelData;
                    gridControl1.SetCellValue(gridCellMenuInfo.Row.RowHandle.Value, gridCellMenuInfo.Column, curCell);

                    gridControl1.EndDataUpdate();
                }
                gridControl1.Focus();
            }
            catch { }
        }

        private void mgDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!blnAuditable) return;

            string userPath = "";
            try
            {
                var gridCellMenuInfo = tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                if (gridCellMenuInfo != null && gridCellMenuInfo.Row != null)
                {
                    int auditSlots = 0;
                    DateTime date = clsCommon.ToDateTime(gridControl1.GetCellValue(gridCellMenuInfo.Row.RowHandle.Value, "date").ToString());
                    string userPass = gridControl1.GetCellValue(gridCellMenuInfo.Row.RowHandle.Value, "pass").ToString();
                    string username = gridControl1.GetCellValue(gridCellMenuInfo.Row.RowHandle.Value, "user_name").ToString();

                    strSelDataCol = gridCellMenuInfo.Column.FieldName;
                    // For a field name such as "att_in1" the parts are "att" and "in1", so the
                    // path column read below is "in1Path"; a name without an underscore makes
                    // columns[1] throw, which the catch logs.
                    string[] columns = strSelDataCol.Split('_');
                    selRowId = gridCellMenuInfo.Row.RowHandle.Value;

                    userPath = gridControl1.GetCellValue(gridCellMenuInfo.Row.RowHandle.Value, columns[1] + "Path").ToString();

                    // With no path the user gets a message and no audit query runs.
                    if (string.IsNullOrEmpty(userPath))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(lib.clsModules.EsslErrorPhotoPath), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // The slot number comes from the column header and is used both for the query
                    // and by the dialog.
                    auditSlots = clsFuncs.AuditData_GetAttendSlotByHeader(strSelDataCol);
                    
                    string cellValue = gridControl1.GetCellValue(gridCellMenuInfo.Row.RowHandle.Value, strSelDataCol).ToString();
                    
                    // ShowDialog blocks inside this using, so the table is disposed only after the
                    // dialog closes.
                    using (DataTable dt = clsSQL.AuditData_Get(userPass, date, auditSlots))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            showClocking = new winClocking();

                            showClocking.ShowDetails(dt, username, date, strSelDataCol, cellValue, auditSlots, userPath, userPass);
                            // The handler is attached before ShowDialog, since that call does not
                            // return until the window closes.
                            showClocking.btnOK.Click += btnOK_Click;
                            showClocking.ShowDialog();
                        }
                        else
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No other chances for attendance."), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures anywhere in Details are logged instead of shown to the user.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, lib.clsModules.QVADetailGridModName, lib.clsModules.DetailGridQueryName, ex.ToString());
            }
        }
        #endregion
    }
}
