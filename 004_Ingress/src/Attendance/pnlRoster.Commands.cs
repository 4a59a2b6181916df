/*
 * Handles the roster grid's commands for one selected employee row and the focused day column. The
 * menu items open the schedule and leave dialogs, seeded from the cell's current value, and the OK
 * handlers attached to those dialogs write the choice back into the grid. The day is taken from
 * the text after '_' in the column header caption and is appended to "Status", "H", "Schedule" and
 * "Schedule_" to reach that day's sibling columns. The recalculation helpers pass the caller's
 * DataTables to clsFuncs and AttendanceAlgorithm, and the toolbar events toggle isEditState,
 * mirror it into SystemSettings.IsEditState and open the import, export and auto-schedule dialogs.
 * The fields iSelectedHandle, wsid, wltid, wirid and dtRosterChanges are shared between the
 * handlers that open dialogs and those that read them back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using AppLib.lib;
using System.Threading;
using System.Windows.Threading;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRoster.xaml
    /// </summary>
    public partial class pnlRoster : UserControl
    {
        /// <summary>
        /// Opens the schedule dialog for the focused day cell, returning early when
        /// IsValidDayColumn rejects the column or the day is on leave; any exception is logged
        /// rather than rethrown.
        /// </summary>
        private void grid_menu_custom_item_click_Schedule()
        {
            try
            {
                int iSche = 0;
                GridColumn col = gridControl1.CurrentColumn as GridColumn;
                if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(col, iSelectedHandle, bLeapYear)) return;

                // sd[1] is the day suffix: for a caption whose part after '_' is "15", the status
                // column read next is "Status15"; a caption without '_' throws here and ends in
                // the catch block.
                string[] sd = col.HeaderCaption.ToString().Split('_');
                // A day whose Status cell is "L" cannot be given a schedule from this menu.
                if (gridControl1.GetCellValue(iSelectedHandle, "Status" + sd[1]).ToString() == "L") return;
                // An empty cell leaves iSche at 0, so the dialog opens with no current schedule;
                // non-numeric text makes Convert.ToInt32 throw into the catch block.
                if (gridControl1.GetCellValue(iSelectedHandle, col).ToString() != "") iSche = Convert.ToInt32(gridControl1.GetCellValue(iSelectedHandle, col));
                wsid = new winSchedule(iSche, iSelectedHandle, col, "NEXTS");
                // The handler is attached to each new dialog instance before ShowDialog, so
                // btnOK_Click_Sche reads this same wsid when OK is pressed.
                wsid.btnOK.Click += new System.Windows.RoutedEventHandler(btnOK_Click_Sche);
                wsid.ShowDialog();
            }
            catch (Exception ex)
            { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "grid_menu_custom_item_click_Schedule", "", ex.ToString()); }
        }

        /// <summary>
        /// Opens the leave-type dialog for the focused day, seeded from that day's "H" column,
        /// which holds "leaveId|hours".
        /// </summary>
        private void grid_menu_custom_item_click_Leave()
        {
            try
            {
                int iL = 0;
                GridColumn col = gridControl1.CurrentColumn as GridColumn;
                if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(col, iSelectedHandle, bLeapYear)) return;

                string[] sd = col.HeaderCaption.ToString().Split('_');
                string sLeaveCellCol = "H" + sd[1];
                string sLeaveCell = "";
                if (gridControl1.GetCellValue(iSelectedHandle, sLeaveCellCol).ToString() != "") sLeaveCell = gridControl1.GetCellValue(iSelectedHandle, sLeaveCellCol).ToString();

                // For "3|4.5", iL becomes ToInt("3") and sL is "4.5"; for an empty cell, Split
                // returns one empty element, so sLeave[0] is "" and sL stays empty.
                string[] sLeave = sLeaveCell.Split('|');
                iL = clsCommon.ToInt(sLeave[0]);
                string sL = sLeave.Length > 1 ? sLeave[1] : string.Empty;
                wltid = new winLeaveType();
                // The dialog receives the row handle, year and column so it can show the current
                // leave and hours for that day.
                wltid.LoadUI(iL, iSelectedHandle, _iYear, col, sL, false);
                wltid.btnOK.Click += btnOK_Click_Leave;
                wltid.ShowDialog();
            }
            catch (Exception ex)
            { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "grid_menu_custom_item_click_Leave", "", ex.ToString()); }
        }

        /// <summary>
        /// Returns the 31 day columns in day order, so index i holds day i + 1.
        /// </summary>
        /// <summary>The schedule ticked in the schedule dialog goes into the selected day's cell.</summary>
        private void btnOK_Click_Sche(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The target is whichever column is current when OK is clicked, not a column saved
                // when the dialog opened.
                GridColumn col = gridControl1.CurrentColumn as GridColumn;
                // Only the first checked schedule is written; if none is checked the grid is left
                // unchanged.
                foreach (AppLib.model.Schedule sche in wsid._scheCollection)
                    if (sche.bIsChecked)
                    {
                        updateSel_Grid(col, sche.iSchedule.ToString());
                        break;
                    }
            }
            catch (Exception ex)
            { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnOK_Click_Sche", "", ex.ToString()); }
        }

        /// <summary>The leave type ticked in the leave dialog and its hours go into the selected day's leave cell ("id|hours").</summary>
        private void btnOK_Click_Leave(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                GridColumn col = gridControl1.CurrentColumn as GridColumn;
                string[] sd = col.HeaderCaption.ToString().Split('_');
                foreach (LeaveType leave in wltid._leaveCollection)
                    if (leave.bLeave)
                    {
                        // Writes the same "id|hours" format that grid_menu_custom_item_click_Leave
                        // splits on '|', with the hours taken as typed in txtLeaveHour.
                        gridControl1.SetCellValue(iSelectedHandle, "H" + sd[1], leave.iLeave.ToString() + "|" + wltid.txtLeaveHour.Text);
                        break;
                    }
            }
            catch (Exception ex)
            { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnOK_Click_Leave", "", ex.ToString()); }
        }

        /// <summary>
        /// Builds a new list on each call from the fields grc1 to grc31; it always has 31 entries
        /// whatever the month's length.
        /// </summary>
        protected List<GridColumn> lstGC()
        {
            List<GridColumn> objLstGC = new List<GridColumn>();
            objLstGC.Add(grc1);
            objLstGC.Add(grc2);
            objLstGC.Add(grc3);
            objLstGC.Add(grc4);
            objLstGC.Add(grc5);
            objLstGC.Add(grc6);
            objLstGC.Add(grc7);
            objLstGC.Add(grc8);
            objLstGC.Add(grc9);
            objLstGC.Add(grc10);
            objLstGC.Add(grc11);
            objLstGC.Add(grc12);
            objLstGC.Add(grc13);
            objLstGC.Add(grc14);
            objLstGC.Add(grc15);
            objLstGC.Add(grc16);
            objLstGC.Add(grc17);
            objLstGC.Add(grc18);
            objLstGC.Add(grc19);
            objLstGC.Add(grc20);
            objLstGC.Add(grc21);
            objLstGC.Add(grc22);
            objLstGC.Add(grc23);
            objLstGC.Add(grc24);
            objLstGC.Add(grc25);
            objLstGC.Add(grc26);
            objLstGC.Add(grc27);
            objLstGC.Add(grc28);
            objLstGC.Add(grc29);
            objLstGC.Add(grc30);
            objLstGC.Add(grc31);
            return objLstGC;
        }

        /// <summary>
        /// Writes sVal into the day's Schedule column, then clears the matching "Schedule_" column
        /// when the written value is non-empty.
        /// </summary>
        private void updateSel_Grid(GridColumn sCI, string sVal)
        {
            string[] sd = sCI.HeaderCaption.ToString().Split('_');
            if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(sCI, iSelectedHandle, bLeapYear)) return;

            // The filter compares EmpCode with the numeric row handle without quotes; any
            // dtDayTotals row marking that day's Status column as TERMINATED blocks the edit.
            DataRow[] sr = dtDayTotals.Select("EmpCode=" + iSelectedHandle.ToString() + " AND Attn_Column='Status" + sd[1] + "' AND Attn_Status='TERMINATED'");
            if (sr.Length > 0) return;

            // BeginDataUpdate and EndDataUpdate group the writes so the grid refreshes once at the
            // end rather than after each SetCellValue.
            gridControl1.BeginDataUpdate();
            gridControl1.SetCellValue(iSelectedHandle, "Schedule" + sd[1], sVal);

            // The value is read back instead of reusing sVal, so the check sees what the grid
            // stored; for day 7 with "12" stored, "Schedule_7" is set to null.
            string s = gridControl1.GetCellValue(iSelectedHandle, "Schedule" + sd[1]) != null ? gridControl1.GetCellValue(iSelectedHandle, "Schedule" + sd[1]).ToString() : string.Empty;
            if (s != string.Empty) gridControl1.SetCellValue(iSelectedHandle, "Schedule_" + sd[1], null);

            gridControl1.RefreshData();
            gridControl1.EndDataUpdate();
        }

        /// <summary>
        /// Rebuilds one employee's attendance for start to end in three stages: generate the rows,
        /// regenerate the sheet from stored attendance and audit data, then recalculate each day.
        /// Any exception ends the method with nothing logged.
        /// </summary>
        private void EnableIfRequired(DataTable dtEmp, DataTable db, DataTable dtSche, DataTable dtL, DataTable dt, DataRow drEmp, DateTime start, DateTime end, int[] sPS_OD, bool bShiftRotation)
        {
            string sEmpCode = string.Empty, sJoinDate = string.Empty, sLastApprovalDate = string.Empty;

            // The locale is set before the join and approval dates are parsed from text below.
            clsCommon.SetLocale();

            try
            {
                sEmpCode = drEmp[SQLDB.DailyAttendance.EmpCode].ToString();
                sJoinDate = drEmp[SQLDB.DailyAttendance.JoinDate].ToString();
                sLastApprovalDate = drEmp[SQLDB.DailyAttendance.LastApprovalDate].ToString();
                DataRow[] drE = dtL.Select("EmpCode='" + sEmpCode.Replace("'", "''") + "' AND Attn_Column='Schedule'");

                AppLib.lib.clsFuncs.GenerateAttendanceRow(dtEmp, dtSche, dtL, dt, sEmpCode, start, end, sJoinDate, sLastApprovalDate, sPS_OD, bShiftRotation);

                using (DataTable dtAtt = clsSQL.Attn_Get(sEmpCode, start, end))
                {
                    using (DataTable dtAuditData = clsSQL.AttnSheet_GetAuditData(sEmpCode, start, end))
                    {
                        AppLib.lib.clsFuncs.RegenerateAttendanceSheet(db, dtEmp, dtL, dtAtt, dtSche, dtAuditData, drEmp,
                                                                      start, end, sPS_OD, bShiftRotation);
                    }
                }

                // Attendance is queried again after regeneration, because the first table was
                // disposed when its using block ended.
                using (DataTable dtAtt = clsSQL.Attn_Get(sEmpCode, start, end))
                {
                    foreach (DateTime idt_Mon in clsFuncs.EachDay(start, end))
                    {
                        // Days from one day before joining to one day after the last approval are
                        // recalculated: with joining on the 10th and last approval on the 20th,
                        // days 9 to 21 run and days 8 and 22 are skipped.
                        if (clsCommon.ToDateTime(sJoinDate).AddDays(-1) > idt_Mon || clsCommon.ToDateTime(sLastApprovalDate).AddDays(1) < idt_Mon)
                            continue;

                        clsFuncs.ReCalculateAttendanceSheet(db, dtEmp, dtL, dtAtt, dtSche, sEmpCode, idt_Mon, sPS_OD, bShiftRotation);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Looks up the schedule in force on start, then regenerates the sheet for that single
        /// date; bOT and bReturnCompleteInReportingManager are filled by reference and then
        /// discarded.
        /// </summary>
        private void UI_Generate_getMonthlySummaryRecord(string sEmpCode, DateTime start, bool bEmpRegenerate, DataTable db, DataTable dtEmp, DataTable dtSche, DataTable dtL, DataTable dt)
        {
            bool[] bOT = new bool[3];
            bool bReturnCompleteInReportingManager = false;

            try
            {
                // The three -1 entries are the initial workday values passed into
                // GetCurrentSchedule.
                int[] sWD = new int[] { -1, -1, -1 };
                int[] iWorkday = AppLib.core.AttendanceAlgorithm.GetCurrentSchedule(sEmpCode, start, dtSche, dtEmp, dtL, dt, sWD, ref bOT, ref bReturnCompleteInReportingManager);

                clsFuncs.RegenerateAttendanceSheet(db, dtEmp, dtL, dt, dtSche, sEmpCode, start, iWorkday, bEmpRegenerate);
            }
            catch
            { }
        }

        private void ReCalEmpRecord_Change(string sEmpCode, DateTime sDateStart, DateTime sDateEnd, bool bEmpRegenerate, DataTable db, DataTable dtEmp, DataTable dtSche, DataTable dtL, DataTable dt)
        {
            bool[] bOT = new bool[3];
            bool bReturnCompleteInReportingManager = false;

            try
            {
                // An inverted range does nothing; otherwise only sDateEnd is used for both the
                // schedule lookup and the recalculation.
                if (sDateStart > sDateEnd) return;

                int[] sWD = new int[] { -1, -1, -1 };
                int[] iWorkday = AppLib.core.AttendanceAlgorithm.GetCurrentSchedule(sEmpCode, sDateEnd, dtSche, dtEmp, dtL, dt, sWD, ref bOT, ref bReturnCompleteInReportingManager);
                AppLib.lib.clsFuncs.ReCalculateAttendanceSheet(db, dtEmp, dtL, dt, dtSche, sEmpCode, sDateEnd, iWorkday, bEmpRegenerate);
            }
            catch
            { }
        }
       
        /// <summary>
        /// Flattens the import dialog's table into one row per employee and day that has a
        /// non-empty schedule whose ISReflect flag for that day is not "1". Every column holds
        /// text.
        /// </summary>
        private DataTable FilterRosterChange()
        {
            DataTable dtRosterChange = new DataTable();
            dtRosterChange.Columns.Add("EmpCode");
            dtRosterChange.Columns.Add("Dept");
            dtRosterChange.Columns.Add("Day");
            dtRosterChange.Columns.Add("Schedule");
            dtRosterChange.Columns.Add("EffectiveDate");
            dtRosterChange.Columns.Add("Year");
            try
            {
                // wirid is set only by btnImport_Click; before that, this throws, the empty catch
                // swallows it, and an empty table is returned.
                foreach (DataRow db_row in wirid.dTableCurrent.Rows)
                {
                    for (int i = 1; i <= 31; i++)
                    {
                        if (db_row[SQLDB.ScheduleChanging.Schedule + i.ToString()].ToString() != ""
                            && db_row[SQLDB.ScheduleChanging.ISReflect + i.ToString()].ToString() != "1"
                            && db_row[SQLDB.ScheduleChanging.EffectiveDate].ToString() != cboYear.EditValue.ToString())
                        {
                            DataRow dtRow = dtRosterChange.NewRow();
                            dtRow["EmpCode"] = db_row[SQLDB.ScheduleChanging.EmpCode];
                            dtRow["Dept"] = db_row[SQLDB.ScheduleChanging.Dept];
                            // For a source row with Schedule5 = "8" and ISReflect5 empty, one row
                            // with Day 5 and Schedule "8" is added.
                            dtRow["Day"] = i;
                            dtRow["Schedule"] = db_row[SQLDB.ScheduleChanging.Schedule + i.ToString()];
                            dtRow["EffectiveDate"] = db_row[SQLDB.ScheduleChanging.EffectiveDate + i.ToString()];
                            dtRow["Year"] = db_row[SQLDB.ScheduleChanging.Year + i.ToString()];
                            dtRosterChange.Rows.Add(dtRow);
                        }
                    }
                }
            }
            catch {}
            return dtRosterChange;
        }

        /// <summary>Matches DependencyObject.SetValue, so the progress bar is set through the Dispatcher.</summary>
        private delegate void ThreadCallBackDelegate(DependencyProperty dp, object value);

        /// <summary>
        /// Sets the progress bar value through Dispatcher.Invoke, which blocks until the UI thread
        /// runs it at Background priority; the del argument is replaced, so any value passed for it
        /// is ignored.
        /// </summary>
        private void i_Callback(ThreadCallBackDelegate del, int p)
        {
            try
            {
                del = new ThreadCallBackDelegate(barProgress.SetValue);
                // The value is cast to double to match the type of RangeBaseEdit.ValueProperty.
                this.Dispatcher.Invoke(del, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (double)p);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "i_Callback", "", ex.ToString());
            }
        }

        /// <summary>
        /// Runs a nested dispatcher frame that ends only when a Background-priority callback runs,
        /// so pending higher-priority work such as rendering and input is processed first.
        /// </summary>
        private void DoEventsMethod()
        {
            DispatcherFrame dFrame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback((se) => ((DispatcherFrame)(se)).Continue = false), dFrame);
            Dispatcher.PushFrame(dFrame);
        }

        #region " Events "

        /// <summary>
        /// Resets dtRosterChanges to an empty ID/Value table and clears both flags before toggling
        /// edit mode, so changes recorded in the previous mode are discarded.
        /// </summary>
        private void btnRegenerate_Click_Compare(object sender, System.Windows.RoutedEventArgs e)
        {
            dtRosterChanges = new DataTable();
            dtRosterChanges.Columns.Add("ID", typeof(int));
            dtRosterChanges.Columns.Add("Value", typeof(string));
            isEventsCleared = false;
            isAutoScheduleSet = false;
            if (isEditState)
            {
                // The panel's controls and the global IsEditState flag are switched together,
                // keeping the two in step.
                Roster_EnableDisableController(false);
                isEditState = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                Roster_EnableDisableController(true);
                isEditState = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
        }
       
        /// <summary>
        /// Toggles edit mode the same way as btnRegenerate_Click_Compare but keeps dtRosterChanges.
        /// The grids reload only when IsServerConfigurationChange returns false, and the toggle has
        /// already happened either way.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                Roster_EnableDisableController(false);
                isEditState = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                Roster_EnableDisableController(true);
                isEditState = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
            if (MainWindow.IsServerConfigurationChange()) return;
            LoadCompareGridAndEmployeeGrid();
        }

        private void btnRegenerate_Click_FocusType(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // The grids reload only when ApplyChanged returns true.
                if (ApplyChanged()) 
                {
                    LoadCompareGridAndEmployeeGrid();
                }
              
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnRegenerate_Click_FocusType", "", ex.ToString());
            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The import dialog receives the grid, the selected year and the dtRosterChanges
                // table built by btnRegenerate_Click_Compare. It stays in wirid for
                // FilterRosterChange to read.
                wirid = new winImportRosterFile(gridControl1, clsCommon.ToInt(cboYear.EditValue), dtRosterChanges, false);
                wirid.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnImport_Click", "", ex.ToString());
            }
        }
              
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                ExportRoster();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnExport_Click", "", ex.ToString());
            }
        }

        private void btnAutoSchedule_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // The auto-schedule dialog is seeded with the selected year and the stored
                // day-type, three schedule and rest-day settings; btnAutoSchedule_OK_Click is
                // attached before the modal show.
                asid = new AutoSchedule((int)cboYear.EditValue, "EMPC", 1, sOpenSchedule_new, _iRosterNo, true,
                                                sAutoSche_DayType,
                                                sAutoSche_Sche_1,
                                                sAutoSche_Sche_2,
                                                sAutoSche_Sche_3,
                                                sAutoSche_Restday);

                asid.btnOK.Click += new RoutedEventHandler(btnAutoSchedule_OK_Click);
                asid.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnAutoSchedule_Click", "", ex.ToString());
            }
        }

        #endregion

    }
}
