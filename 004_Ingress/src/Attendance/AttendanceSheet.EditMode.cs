/*
 * Drives the attendance grid's view and edit modes: laying out its columns, resetting the filter
 * boxes, switching editing on and off, and saving pending edits. SetEditMode is the central
 * switch: it sets isEditState and SystemSettings.IsEditState, enables or disables the filter and
 * action controls, sets AllowEditing on the grid columns, and creates or empties the leaveChanges
 * table. ApplyChanged saves three kinds of pending edits in order: grid rows listed in
 * auditChanges, leave rows in leaveChanges (written to the planner), and remark entries packed
 * into the remarkAuditTrail string. It then flips the mode through SetEditMode.
 * UpdateJobCostButtons reads selectedRow and SystemSettings.IsEditState, so it depends on
 * SetEditMode having set that flag first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Web.Script.Serialization;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Charts;
using DevExpress.XtraCharts;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl
    {
		/// <summary>
		/// Works in two passes. It hides every listed column, calls RefreshGridLayout, and then
		/// shows columns again from grcSpace_4 back to grcDate. Each shown column depends on the
		/// flags passed in, on the day-type settings, or on MainWindow.gShortMin_Visible. A second
		/// RefreshGridLayout applies the result.
		/// </summary>
		public void Rearrange_ColumnLocation(bool isVisibleBreakResume, bool isVisibleOTDone, bool isVisibleDiffOT, bool isVisibleDailyTotals, bool isVisibleAutoCalcOT)
        {
            grcDate.Visible = false;
            grcDisplayID.Visible = false;
            grcName.Visible = false;
            grcSche.Visible = false;
            grcDayType.Visible = false;
            grcSpace_1.Visible = false;
            grcIn.Visible = false;
            grcBreak.Visible = false;
            grcResume.Visible = false;
            grcOut.Visible = false;
            grcOT.Visible = false;
            grcDone.Visible = false;
            grcSpace_2.Visible = false;
            grcWork.Visible = false;
            grcOverTime.Visible = false;
            grcDiffOverTime.Visible = false;
            grcShort.Visible = false;
            grcTotWork.Visible = false;
            grcTotOT.Visible = false;
            grcTotDiffOT.Visible = false;
            grcSumWork.Visible = false;
            grcSumOT.Visible = false;
            grcSumDiffOT.Visible = false;
            grcSumShort.Visible = false;
            grcSpace_3.Visible = false;
            grcLeave.Visible = false;
            grcRemark.Visible = false;
            grcDesc.Visible = false;
            grcSpace_4.Visible = false;

            // The layout is refreshed once while every column in the list is hidden, before any
            // column is shown again.
            this.RefreshGridLayout();

            //====================Second part
            grcSpace_4.Visible = true;
            grcDesc.Visible = true;
            grcRemark.Visible = true;
            grcLeave.Visible = true;
            grcSpace_3.Visible = true;

            //auto calculate total daily work and ot
            if (isVisibleDailyTotals | isVisibleAutoCalcOT)
            {
                // Fills isCalculateDayType only when the total or sum columns can be shown. Rows 0
                // through 3 are read by position, so DayType_Get must return at least four rows.
                using (DataTable dtbl = clsSQL.DayType_Get())
                {
                    for (int count = 0; count <= 3; count++)
                    {
                        // A row whose IsCalculate converts to 1 gives true; any other value, such
                        // as 0, gives false.
                        this.isCalculateDayType[count] = (clsCommon.ToInt(dtbl.Rows[count]["IsCalculate"]) == 1);
                    }
                }
            }

            // Daily totals take precedence over auto-calculated OT. The Sum columns (Work, OT,
            // DiffOT, Short) are shown only in this branch. The DiffOT columns also need
            // isVisibleDiffOT.
            if (isVisibleDailyTotals)
            {
                grcSumShort.Visible = isVisibleDailyTotals;
                grcSumDiffOT.Visible = isVisibleDailyTotals & isVisibleDiffOT;
                grcSumOT.Visible = isVisibleDailyTotals;
                grcSumWork.Visible = isVisibleDailyTotals;

                grcTotDiffOT.Visible = isVisibleDailyTotals & isVisibleDiffOT;
                grcTotOT.Visible = isVisibleDailyTotals;
                grcTotWork.Visible = isVisibleDailyTotals;                
            }
            else if (isVisibleAutoCalcOT)
            {
                // Example with daily totals off, auto-calc OT on and diff OT off: grcSumShort,
                // grcTotOT and grcTotWork are shown, while grcTotDiffOT and the other Sum columns
                // stay hidden.
                grcSumShort.Visible = isVisibleAutoCalcOT;

                grcTotDiffOT.Visible = isVisibleAutoCalcOT & isVisibleDiffOT;
                grcTotOT.Visible = isVisibleAutoCalcOT;
                grcTotWork.Visible = isVisibleAutoCalcOT;
            }

            // The Short column follows the global MainWindow.gShortMin_Visible, not a parameter of
            // this method.
            grcShort.Visible = MainWindow.gShortMin_Visible;
            grcDiffOverTime.Visible = (isVisibleDiffOT);
            grcOverTime.Visible = true;
            grcWork.Visible = true;
            grcSpace_2.Visible = true;
            grcDone.Visible = isVisibleOTDone;
            grcOT.Visible = isVisibleOTDone;
            grcOut.Visible = true;            
            grcResume.Visible = isVisibleBreakResume;
            grcBreak.Visible = isVisibleBreakResume;
            grcIn.Visible = true;
            grcSpace_1.Visible = true;
            grcDayType.Visible = true;
            grcSche.Visible = true;
            grcName.Visible = true;
            grcDisplayID.Visible = true;
            grcDate.Visible = true;

            // Hidden rather than Collapsed, so the diff OT box keeps its place in the layout when
            // it is not shown.
            chkDiffOT.Visibility = (isVisibleDiffOT ? Visibility.Visible : Visibility.Hidden);

            this.RefreshGridLayout();
		}

		/// <summary>
		/// isFilterResetting stays true while the boxes are unchecked and is set back to false
		/// before the single ApplyFilter call at the end. After that the ID column header is
		/// rebuilt from the user ID mode.
		/// </summary>
		private void ResetFilterOptions(bool isEnable)
        {
            isFilterResetting = true;
            chkAbsent.IsChecked = false;
            chkDiffOT.IsChecked = false;
            chkEarlyOut.IsChecked = false;
            chkExtendedBreak.IsChecked = false;
            chkLateIn.IsChecked = false;
            chkLeave.IsChecked = false;
            chkMissPunch.IsChecked = false;
            chkOvertime.IsChecked = false;
            chkTotal.IsChecked = false;

            // chkTotal was unchecked just above, so the totals table is collapsed together with
            // it.
            if (chkTotal.IsChecked == false)
                tblTotal.Visibility = Visibility.Collapsed;

            // isEnable has one effect here: chkOriginal is unchecked only when isEnable is false,
            // and otherwise keeps its state.
            if (!isEnable)
                chkOriginal.IsChecked = false;

            chkExpand.IsChecked = false;

            isFilterResetting = false;
            ApplyFilter();

            // change column header according to the user ID mode
            grcDisplayID.HeaderTemplate = WindowHelper.CreateHeaderTemplate(SystemSettings.SystemUserIDMode == SystemUserIDMode.UserID
                ? clsFuncs.PopulateMultilangual("Attendance_txtUserID")
                : clsFuncs.PopulateMultilangual("Attendance_txtID"));
        }

		/// <summary>
		/// Sets the controls for the current mode, view or edit.
		/// </summary>
		public void EnabledController()
        {
            // Passes the current isEditState back through SetEditMode. That reapplies every
            // control state, and it also empties leaveChanges and unchecks chkTotal and
            // chkOriginal.
            if (isEditState)
            {
                SetEditMode(true);
            }
            else
            {
                SetEditMode(false); 
            }
        }

		private void SetEditMode(bool isEditMode)
        {
            // Both flags are set before UpdateJobCostButtons runs, because that method reads
            // SystemSettings.IsEditState rather than isEditState.
            isEditState = isEditMode;
            SystemSettings.IsEditState = isEditMode;
            UpdateJobCostButtons();

            // The date, day type, user and filter controls can be used only in view mode.
            cboDate.IsEnabled = !isEditMode;
            cboDayType.IsEnabled = !isEditMode;
            btnUser.IsEnabled = !isEditMode;
            chkAbsent.IsEnabled = !isEditMode;
            chkEarlyOut.IsEnabled = !isEditMode;
            chkExtendedBreak.IsEnabled = !isEditMode;
            chkLateIn.IsEnabled = !isEditMode;
            chkLeave.IsEnabled = !isEditMode;
            chkMissPunch.IsEnabled = !isEditMode;
            chkOvertime.IsEnabled = !isEditMode;
            chkDiffOT.IsEnabled = !isEditMode;
            chkShortMin.IsEnabled = !isEditMode;

            // Each button needs its privilege and also view mode. For example, if ExportAttendance
            // is false, btnExport stays disabled in both modes.
            this.btnDownload.IsEnabled = (UserPrivilege.Attendance.DownloadTransactionLog ? !isEditMode : false);
            this.btnGenerate.IsEnabled = (UserPrivilege.Attendance.GenerateAttendance ? !isEditMode : false);
            this.btnExport.IsEnabled = (UserPrivilege.Attendance.ExportAttendance ? !isEditMode : false);

            
            // The row cell menu is available only while editing.
            this.tableView1.IsRowCellMenuEnabled = isEditMode;       
            if (isEditMode)
            {
                // The columns made editable here must match the list set back to read-only in the
                // else branch. A column missing from one list would keep its previous editing
                // state after a mode switch.
                this.grcIn.AllowEditing = DefaultBoolean.True;
                this.grcBreak.AllowEditing = DefaultBoolean.True;
                this.grcResume.AllowEditing = DefaultBoolean.True;
                this.grcOut.AllowEditing = DefaultBoolean.True;
                this.grcOT.AllowEditing = DefaultBoolean.True;
                this.grcDone.AllowEditing = DefaultBoolean.True;
                this.grcSche.AllowEditing = DefaultBoolean.True;
                this.grcDayType.AllowEditing = DefaultBoolean.True;
                this.grcLeave.AllowEditing = DefaultBoolean.True;
                this.grcRemark.AllowEditing = DefaultBoolean.True;
                this.grcDesc.AllowEditing = DefaultBoolean.True;
                this.grcWork.AllowEditing = DefaultBoolean.True;
                this.grcOverTime.AllowEditing = DefaultBoolean.True;
                this.grcDiffOverTime.AllowEditing = DefaultBoolean.True;
                this.grcShort.AllowEditing = DefaultBoolean.True;
                this.grcLeaveHour.AllowEditing = DefaultBoolean.True;

                this.grc_job_code.AllowEditing = DefaultBoolean.True;
                this.grc_job_diffot.AllowEditing = DefaultBoolean.True;
                this.grc_job_in.AllowEditing = DefaultBoolean.True;
                this.grc_job_ot.AllowEditing = DefaultBoolean.True;
                this.grc_job_out.AllowEditing = DefaultBoolean.True;
                this.grc_job_work.AllowEditing = DefaultBoolean.True;

                // Edit shows the import leave, apply and cancel buttons and hides the edit button.
                // The else branch reverses this.
                btnImportLeave.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                this.grcIn.AllowEditing = DefaultBoolean.False;
                this.grcBreak.AllowEditing = DefaultBoolean.False;
                this.grcResume.AllowEditing = DefaultBoolean.False;
                this.grcOut.AllowEditing = DefaultBoolean.False;
                this.grcOT.AllowEditing = DefaultBoolean.False;
                this.grcDone.AllowEditing = DefaultBoolean.False;
                this.grcSche.AllowEditing = DefaultBoolean.False;
                this.grcDayType.AllowEditing = DefaultBoolean.False;
                this.grcLeave.AllowEditing = DefaultBoolean.False;
                this.grcRemark.AllowEditing = DefaultBoolean.False;
                this.grcDesc.AllowEditing = DefaultBoolean.False;
                this.grcWork.AllowEditing = DefaultBoolean.False;
                this.grcOverTime.AllowEditing = DefaultBoolean.False;
                this.grcDiffOverTime.AllowEditing = DefaultBoolean.False;
                this.grcShort.AllowEditing = DefaultBoolean.False;
                this.grcLeaveHour.AllowEditing = DefaultBoolean.False;

                this.grc_job_code.AllowEditing = DefaultBoolean.False;
                this.grc_job_diffot.AllowEditing = DefaultBoolean.False;
                this.grc_job_in.AllowEditing = DefaultBoolean.False;
                this.grc_job_ot.AllowEditing = DefaultBoolean.False;
                this.grc_job_out.AllowEditing = DefaultBoolean.False;
                this.grc_job_work.AllowEditing = DefaultBoolean.False;

                btnImportLeave.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }

            // leaveChanges is created on first use with six columns, which ApplyChanged reads by
            // name. Every later mode switch clears its rows, so pending leave edits are lost
            // unless ApplyChanged has saved them first.
            if (leaveChanges == null)
            {
                leaveChanges = new DataTable();
                leaveChanges.Columns.Add("FKEmpID");
                leaveChanges.Columns.Add("Date");
                leaveChanges.Columns.Add("LeaveCode");
                leaveChanges.Columns.Add("Hour");
                leaveChanges.Columns.Add("Minute");
                leaveChanges.Columns.Add("Remark");
            }
            else
                leaveChanges.Clear();

            // Both check boxes are unchecked on every mode switch and can be changed only in view
            // mode.
            chkTotal.IsChecked = false;
            if (chkTotal.IsChecked == false)
                tblTotal.Visibility = Visibility.Collapsed;

            chkOriginal.IsChecked = false;

            this.chkTotal.IsEnabled = !isEditMode;
            this.chkOriginal.IsEnabled = !isEditMode;

        }

		private void UpdateJobCostButtons()
        {
            // The job cost buttons appear only when a row is selected, the sheet is in edit state,
            // and that row's Sch value is "OFF". In that case btnImportLeave is moved to a left
            // margin of 200 to sit beside them. In every other case it goes back to 10.
            if (selectedRow != null && SystemSettings.IsEditState == true)
            {
                if (selectedRow["Sch"].ToString() == "OFF")
                {
                    btnAddJobCost.Visibility = Visibility.Visible;
                    btnJobList.Visibility = Visibility.Visible;
                    btnImportLeave.Margin = new Thickness(200, 0, 0, 0);
                }
                else
                {
                    btnAddJobCost.Visibility = Visibility.Collapsed;
                    btnJobList.Visibility = Visibility.Collapsed;
                    btnImportLeave.Margin = new Thickness(10, 0, 0, 0);
                }
            }
            else
            {
                btnAddJobCost.Visibility = Visibility.Collapsed;
                btnJobList.Visibility = Visibility.Collapsed;
                btnImportLeave.Margin = new Thickness(10, 0, 0, 0);
            }
        }

		private void ExpandFirstMasterRows()
        {
            try
            {
                // VisibleRowCount is read again on each pass, and every visible index is turned
                // into a row handle before its cell is read.
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    // Only master rows whose Is1stExpand value prints as "0" are expanded; all
                    // others are left as they are.
                    if (gridControl1.GetCellValue(rowHandle, "Is1stExpand").ToString() == "0")
                    {
                        gridControl1.ExpandMasterRow(rowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                // The first exception ends the loop. Rows after it stay collapsed, and the error
                // is logged under the name "1stExpandMasterRow".
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, base.ToString(), "1stExpandMasterRow", ex.ToString());
            }
        }

		/// <summary>
		/// Unchecks the eight condition filters without calling ApplyFilter. It leaves chkTotal,
		/// chkOriginal and chkExpand untouched. Emptying remarkAuditTrail here discards any pending
		/// remark entries that ApplyChanged has not yet written.
		/// </summary>
		private void ClearFilterChecks()
        {
            chkLateIn.IsChecked = false;
            chkEarlyOut.IsChecked = false;
            chkExtendedBreak.IsChecked = false;
            chkAbsent.IsChecked = false;
            chkOvertime.IsChecked = false;
            chkLeave.IsChecked = false;
            chkMissPunch.IsChecked = false;
            chkDiffOT.IsChecked = false;
            remarkAuditTrail = string.Empty;
        }

		/// <summary>
		/// Any exception inside the try block is logged, and the method then carries on to the mode
		/// switch and re-enables the window. Saves completed before the failure stay written, and
		/// the later ones are skipped.
		/// </summary>
		public void ApplyChanged()
        {
            try
            {
                MainWindow.DisableWindow(this, true);

                using (DataTable dtblAudit = gridControl1.ItemsSource as DataTable)
                {
                    if (dtblAudit != null)
                    {
                        foreach (DataRow audit in auditChanges.Rows)
                        {
                            // Each audit entry is matched in the grid's table on employee, date
                            // and BioDataID. Only the first match is saved, and an entry with no
                            // match is skipped.
                            DataRow[] row = dtblAudit.Select("FKEmpID = '" + audit["FKEmpID"] + "' AND Date =  '" + audit["Date"]
                                                                    + "' AND BioDataID = '" + audit["BioDataID"] + "'");
                            if (row.Length > 0)
                                this.SaveWholeRow(row[0]);
                        }
                    }
                }

                //Save leave changed
                if (leaveChanges.Rows.Count > 0)
                {
                    using (DataTable dtblPlan = clsSQL.Planner_GetPrivate())
                    {
                        foreach (DataRow leave in leaveChanges.Rows)
                        {
                            List<string> fieldList = new List<string>();
                            List<object> valueList = new List<object>();

                            // Looks for a planner entry of PlannerType 1 for this employee and
                            // date. If there is none, one is created with the leave code, and the
                            // field update below then runs in either case.
                            DataRow[] row = dtblPlan.Select("PlannerType = 1 AND EmpID = '" + leave["FKEmpID"].ToString() + "' AND Date = '" + leave["Date"].ToString() + "'");
                            if (row.Length == 0)
                                clsSQL.Planner_Create(leave["FKEmpID"].ToString(), clsCommon.ToDateTime(leave["Date"].ToString()), leave["LeaveCode"].ToString()); //empid, date, schedule

                            // The six fields are always sent; Remark is added as a seventh only
                            // when it is not empty.
                            fieldList.Add("Hour");
                            fieldList.Add("Minute");
                            fieldList.Add("BranchID");
                            fieldList.Add("PreviousCode");
                            fieldList.Add("PreviousHour");
                            fieldList.Add("PreviousMinute");

                            // Values pair with fieldList by position: Hour gets the leave hour,
                            // Minute the leave minute, and the other fields -1 (not specified).
                            // Reordering either list changes which column receives which value.
                            valueList.Add(leave["Hour"].ToString());
                            valueList.Add(leave["Minute"].ToString());
                            valueList.Add(-1); // BranchID NOT specified
                            valueList.Add(-1); // PreviousCode NOT specified
                            valueList.Add(-1); // PreviousHour NOT specified
                            valueList.Add(-1); // PreviousMinute NOT specified

                            // Adding the name and the value together keeps fieldList and valueList
                            // the same length and in matching positions.
                            if (leave["Remark"].ToString() != string.Empty)
                            {
                                fieldList.Add("Remark");
                                valueList.Add(leave["Remark"].ToString());
                            }

                            clsSQL.Planner_UpdateMultiRecord(leave["FKEmpID"].ToString(), clsCommon.ToDateTime(leave["Date"].ToString()), fieldList, valueList);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(remarkAuditTrail))
                {
                    // The string holds entries of the form value|key, each ending with a comma.
                    // The final comma is removed before splitting. For example, "Late|15,Sick|22,"
                    // becomes "Late|15,Sick|22". Record 15 then gets Remark "Late" and record 22
                    // gets "Sick", because the part after the pipe is passed as the record
                    // argument.
                    remarkAuditTrail = remarkAuditTrail.Remove(remarkAuditTrail.Length - 1);
                    string[] eachAuditTrail = remarkAuditTrail.Split(',');
                    foreach (string eachRow in eachAuditTrail)
                    {
                        string[] eachField = eachRow.Split('|');
                        clsSQL.AuditData_UpdateSingleRecord(eachField[1], "Remark", eachField[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, base.ToString(), "ApplyChanged", ex.ToString());
            }

            // Flips the mode: an apply made while editing returns the sheet to view mode. This
            // runs after all saves, so clearing leaveChanges in SetEditMode does not lose rows
            // that were just written.
            if (isEditState)
            {
                SetEditMode(false);
            }
            else
            {
                SetEditMode(true);
            }

            // The window is re-enabled only after the mode switch, so the sheet stays disabled
            // until its controls are reset.
            MainWindow.DisableWindow(this, false);
        }
    }
}
