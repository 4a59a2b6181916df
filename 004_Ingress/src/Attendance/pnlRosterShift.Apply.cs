/*
 * Saves the roster panel's edits. It first validates the roster ID and name, then writes any ID,
 * name, description or open-schedule-date change with an audit entry, and saves shifts per day.
 * Next it either writes the day-by-day shift changes or flags permitted users and offers a
 * regeneration dialog. The saved old values (sID_old, sName_old and the others) decide what
 * changed. UpdateRosterID replaces iRoster_ID and sAuditCaption, so every later write in
 * ApplyChanged uses the new ID. UpdateRosterRegular runs per-month and per-imported-row work as
 * thread-pool tasks that share one lock and one StringBuilder, polls them while pumping UI events,
 * then sends the builder's text to the database in one call.
 */
using System;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using Ingress.User;

using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System.Runtime.CompilerServices;
using AppLib.IngressLib;
using System.Windows.Controls;
using System.Data;
using AppLib.core;

namespace Ingress.Attendance
{
    public partial class pnlRosterShift : UserControl
    {
        #region Public Procedures

        /// <summary>
        /// Returns false only when validation rejects the input, before any write. Once past
        /// validation it returns true even if an exception was caught and logged. The window is
        /// re-enabled after the catch block, so it is never left disabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ApplyChanged()
        {
            // Cleared on every apply, so a list from an earlier apply is never kept; only the
            // regeneration branch fills it again.
            sAffectedRoster = string.Empty;

            // Decides whether the tree node is refreshed at the end. When both the ID and the name
            // change, the name update's result replaces the ID rename's result.
            var rosterIDFound = false;

            try
            {
                // An ID that converts to 0 is rejected and the previous ID is put back.
                if (clsCommon.ToInt(txtRosterID.Text.Trim()) == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("#ROS0005"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    txtRosterID.Text = sID_old;
                    return false;
                }

                if (string.IsNullOrEmpty(txtName.Text.Trim()) || string.IsNullOrEmpty(txtRosterID.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("#ROS0001"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Only a field whose text is empty is restored from its saved old value; the
                    // other field gets its trimmed text written back.
                    txtName.Text = txtName.Text == string.Empty ? sName_old : txtName.Text.Trim();
                    txtRosterID.Text = txtRosterID.Text == string.Empty ? sID_old : txtRosterID.Text.Trim();
                    return false;
                }
                else
                {
                    // The name is checked before the ID rename, so an invalid name is rejected
                    // before anything is written to the database.
                    if (sName_old != txtName.Text.Trim() && !Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("#ROS0003"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        txtName.Text = sName_old;
                        return false;
                    }
                    // Renaming the ID runs first, so the name, description and schedule updates
                    // below use the new iRoster_ID and sAuditCaption.
                    if (sID_old != txtRosterID.Text.Trim())
                    {
                        // The new ID must not already belong to another roster; if it does, the
                        // old ID is put back and nothing is written.
                        if (clsSQL.Roster_CheckExisted(txtRosterID.Text.Trim()))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("#ROS0002"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            txtRosterID.Text = sID_old;
                            return false;
                        }
                        else
                        {
                            rosterIDFound = UpdateRosterID();
                        }
                    }

                    if (sName_old != txtName.Text.Trim())
                    {
                        if (!Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("#ROS0003"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            txtName.Text = sName_old;
                            return false;
                        }
                        else
                        {
                            // The roster name is stored in the "a.Description" column, keyed by
                            // iRoster_ID, which may already hold the renamed ID.
                            rosterIDFound = clsFuncs.Update_RosterInformation(txtName.Text.Trim(), sName_old, "a.Description", iRoster_ID, sAuditCaption, "Roster.Edit.Change Roster Name");
                        }
                    }

                    if (sDesc_old != txtDesc.Text.Trim())
                    {
                        // The description goes to "a.Remarks"; its result is not used, so it never
                        // affects the tree refresh.
                        clsFuncs.Update_RosterInformation(txtDesc.Text.Trim(), sDesc_old, "a.Remarks", iRoster_ID, sAuditCaption, "Roster.Edit.Change Description");
                    }

                    if (sOpenSchedule_old != sOpenSchedule_new)
                    {
                        // An empty new date clears the column to null instead of writing an empty
                        // string. In both branches the audit entry is written only if the update
                        // succeeded.
                        if (string.IsNullOrEmpty(sOpenSchedule_new))
                        {
                            if (clsSQL.Roster_UpdateSingleRecord_ToNull(iRoster_ID.ToString(), "OpenScheduleDate"))
                                clsFuncs.WriteClientUserLog("#S0001", sAuditCaption, "Roster.Edit.Clear Open Schedule Date", "#S0002", sOpenSchedule_old, sOpenSchedule_new);
                        }
                        else
                        {
                            if (clsSQL.Roster_UpdateSingleRecord(iRoster_ID.ToString(), "OpenScheduleDate", sOpenSchedule_new))
                                clsFuncs.WriteClientUserLog("#S0001", sAuditCaption, "Roster.Edit.Change Open Schedule Date", "#S0002", sOpenSchedule_old, sOpenSchedule_new);
                        }
                    }
                }

                // Disables the panel for the long updates below; the matching enable call comes
                // after the catch block.
                MainWindow.DisableWindow(this, true);

                // Shifts per day are saved on both paths, before the tab-specific work.
                UpdateRosterDetails();

                #region Change Shift

                // Tab index 0 writes the edited day-by-day shifts directly; any other tab takes
                // the regeneration path.
                if (AttendanceManagement.SelectedIndex1 == 0)
                {
                    UpdateRosterRegular();
                }
                else
                {
                    bool regenerate = false;

                    // Sets regenerate to true only when at least one user record was updated
                    // successfully.
                    sAffectedRoster = GetAffectRoster(ref regenerate);

                    if (regenerate)
                    {
                        this.Cursor = Cursors.Arrow;

                        win = new winRegenerateSheet();
                        // Removing the handler before adding it keeps exactly one subscription to
                        // the OK button. ShowDialog blocks until the dialog closes.
                        win.btnOK.Click -= new RoutedEventHandler(btnRegenerate_OK_Click);
                        win.btnOK.Click += new RoutedEventHandler(btnRegenerate_OK_Click);
                        win.ShowDialog();
                    }
                }

                #endregion

                // Flips edit mode each time and mirrors the new state into the global IsEditState.
                if (isEditMode)
                {
                    EnableEdit(false);
                    isEditMode = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    EnableEdit(true);
                    isEditMode = true;
                    SystemSettings.IsEditState = true;
                }

                if (rosterIDFound)
                {
                    var selectedTreeView = MainWindow.selectedNode;
                    // Rebuilds the node's header, tag and tip from the current name and ID. Slot 0
                    // of the tag array holds the roster ID.
                    selectedTreeView.Header = TreeViewHelpers.ControlInvoker.populateTreeViewMenu(txtName.Text.Trim(), string.Empty, false, false);
                    selectedTreeView.Tag = new object[] { iRoster_ID, txtName.Text.Trim(), 1, "PermissionChild" };
                    Ingress.Helpers.UiBuilder.SetRosterIdTip(selectedTreeView, txtRosterID.Text.Trim(), "#PER0009");
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ApplyChanged", "void", ex.ToString());
            }

            MainWindow.DisableWindow(this, false);
            return true;
        }

        #endregion

        #region Private Procedures

        /// <summary>
        /// Keeps the highest-numbered shift button that is both checked and enabled, and otherwise
        /// falls back to rdbShift_1. Example: if rdbShift_3 is checked but disabled and rdbShift_2
        /// is unchecked, rdbShift_1 ends up checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAvailableShift()
        {
            if (rdbShift_3.IsChecked == true && rdbShift_3.IsEnabled)
            {
                rdbShift_3.IsChecked = true;
            }
            else if (rdbShift_2.IsChecked == true && rdbShift_2.IsEnabled)
            {
                rdbShift_2.IsChecked = true;
            }
            else if (rdbShift_1.IsChecked == true && rdbShift_1.IsEnabled)
            {
                rdbShift_1.IsChecked = true;
            }
            else
            {
                rdbShift_1.IsChecked = true;
            }
        }

        /// <summary>
        /// Renames the roster's RosterID from sID_old to the typed ID. On success it logs the
        /// change, rebuilds the caption and iRoster_ID, and updates the related records and the
        /// tree tag. It returns false when the update reports failure or throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool UpdateRosterID()
        {
            try
            {
                if (clsSQL.Roster_UpdateSingleRecord(sID_old, "RosterID", txtRosterID.Text.Trim()))
                {
                    // This log entry is written before sAuditCaption is rebuilt, so it carries the
                    // caption built from the old ID.
                    clsFuncs.WriteClientAttendanceLog("#ROS0007", sAuditCaption, clsFuncs.PopulateMultilangual("#COM0059"), "#ROS0009", sID_old, txtRosterID.Text.Trim());

                    #region Variables

                    // The caption is the translated "#S0001" text, a "|" and the new ID. For ID
                    // 1205 it ends in "|1205".
                    sAuditCaption = clsFuncs.PopulateMultilangual("#S0001") + "|" + txtRosterID.Text.Trim();
                    iRoster_ID = clsCommon.ToInt(txtRosterID.Text.Trim());

                    UpdateRosterIDRosterDetails();

                    #endregion

                    return true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateRosterID", "bool", ex.ToString());
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRosterIDRosterDetails()
        {
            try
            {
                // The new ID is passed first and the old ID second.
                clsSQL.Roster_UpdateRosterID(txtRosterID.Text.Trim(), sID_old);

                // Convert.ToInt32 throws on text that is not a number; the exception is caught and
                // logged, and in that case the tree tag is not updated.
                MainWindow.selectedNodeID = Convert.ToInt32(txtRosterID.Text.Trim());

                ((object[])MainWindow.selectedNode.Tag)[0] = MainWindow.selectedNodeID;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateRosterIDRosterDetails", "void", ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRosterDetails()
        {
            var dayTypeNew = string.Empty;

            try
            {
                // Value of Shifts per day
                dayTypeNew = sedShift.EditValue.ToString();

                // Passes the current shifts-per-day value, the saved old value, the column name
                // and the audit action together. A null EditValue throws before this call, and the
                // exception is caught below.
                clsFuncs.Update_RosterDetails(dayTypeNew, sShiftsDay_old, "ShiftsDay", iRoster_ID, sAuditCaption, "Roster.Edit.Change Shift Per Day");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateRosterDetails", "void", ex.ToString());
            }
        }

        /// <summary>
        /// Queues the roster writes as tasks. Progress advances once per finished task, and once
        /// per row for synchronously saved MDB imports. The accumulated text is committed only
        /// after every task has finished.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRosterRegular()
        {
            int sheetID = 0, wprogress = 1, objCount = 0;

            var dtImportData = new DataTable();

            try
            {
                #region ResetProgress

                // Imported rows are used only when the import window exists and reports a
                // successful import; otherwise dtImportData stays empty.
                if (winRiss != null)
                    if (winRiss.isImportSuccess)
                    {
                        dtImportData = GetImportedRows();
                        objCount = dtImportData.Rows.Count;
                    }

                // Adds 12 to the imported row count for the progress maximum. For example, 30
                // imported rows give a maximum of 42.
                objCount = objCount + 12;

                UpdateProgressHandler myProgressBarTextEdit = null;
                barProgress.Maximum = objCount;
                SetProgressValue(myProgressBarTextEdit, 0);
                // Shift mode is switched on here and off again after the catch block, so it is
                // reset even when an error occurs.
                ControlShiftMode(true);

                #endregion

                var taskQueue = new List<Task>();
                // The year combo's value is the SheetID that every month filter below matches.
                sheetID = clsCommon.ToInt(cboYear_1.EditValue);

                // SetMaxThreads changes the limits for the whole process's thread pool, not just
                // for these tasks.
                ThreadPool.SetMaxThreads(10, 10);

                object objLock = new object();
                var strB = new StringBuilder();

                #region Existing Roster Update

                // Months 0 to 11 are scanned. Each month can queue up to two tasks: one for
                // changed shifts and one for leave days. With sheetID 7 and month 3, the filter is
                // "SheetMonth = 3 AND SheetID = 7".
                for (int iCount = 0; iCount <= 11; iCount++)
                {
                    var dRowsSelect = dtRosterChanges.Select("SheetMonth = " + iCount.ToString() + " AND SheetID = " + sheetID);
                    if (dRowsSelect.Length > 0)
                    {
                        var tasks = Task.Factory.StartNew(() =>
                        {
                            // dRowsSelect is declared inside the loop, so each task works on its
                            // own month's rows.
                            var dRowsSel = dRowsSelect;
                            for (int iSelect = 0; iSelect <= dRowsSel.Length - 1; iSelect++)
                            {
                                int rosterDateId = clsCommon.ToInt(dRowsSel[iSelect]["SheetDay"]);
                                int dayType = clsCommon.ToInt(dRowsSel[iSelect]["DayType"]);

                                int shift_L = clsCommon.ToInt(dRowsSel[iSelect]["Sched_1_Pointer"]);
                                int shift_M = clsCommon.ToInt(dRowsSel[iSelect]["Sched_2_Pointer"]);
                                int shift_N = clsCommon.ToInt(dRowsSel[iSelect]["Sched_3_Pointer"]);

                                UpdateRosterRegularChangeShift(rosterDateId, dayType, shift_L, shift_M, shift_N, objLock, strB);
                            }
                        });

                        taskQueue.Add(tasks);
                    }

                    var dRowsHol = dtLeaveDays.Select("SheetMonth = " + iCount.ToString() + " AND SheetID = " + sheetID);
                    if (dRowsHol.Length > 0)
                    {
                        var task = Task.Factory.StartNew(() =>
                        {
                            var dRowsH = dRowsHol;
                            for (int iSelect = 0; iSelect <= dRowsH.Length - 1; iSelect++)
                            {
                                int rosterDateID = clsCommon.ToInt(dRowsH[iSelect]["SheetDay"]);
                                // Every leave-day row is written with the holiday day type,
                                // whatever day type the row holds.
                                int dayType = SystemSettings.DayType_Holiday;

                                UpdateRosterRegular_Holiday(rosterDateID, dayType, objLock, strB);
                            }
                        });

                        taskQueue.Add(task);
                    }
                }

                #endregion

                #region Wait for all threads

                foreach (DataRow row in dtImportData.Rows)
                {
                    // On MDB each imported row is saved synchronously on the UI thread, with
                    // progress updated per row. Other databases queue one task per row.
                    if (SystemSettings.Database == DatabaseType.MDB)
                    {
                        SaveImportedRow(row);
                        SetProgressValue(myProgressBarTextEdit, wprogress);
                        DoEvents();
                        wprogress = wprogress + 1;
                    }
                    else
                    {
                        var task = Task.Factory.StartNew(() =>
                        {
                            var drImport = row;

                            // The summary update is skipped when ExceptionDayOff is set.
                            if (!SystemSettings.ExceptionDayOff)
                            {
                                UpdateRosterSummaryForImportSQL(drImport);
                            }

                            // This reads isImportSuccess on winRiss without a null check. It
                            // is reached only when dtImportData has rows, which happens only when
                            // winRiss was non-null and its import succeeded.
                            if (winRiss.isImportSuccess)
                            {
                                UpdateNewRosterImportSQL(drImport);
                                UpdateNewRosterDetailsImportSQL(drImport);
                            }
                        });
                        taskQueue.Add(task);
                    }
                }

                // Busy-polls the task list while pumping UI events. After removing a finished task
                // it breaks out of the foreach, because changing a List during enumeration throws
                // InvalidOperationException. Faulted tasks also count as completed, so a failed
                // task still lets the loop end.
                while (true)
                {
                    foreach (Task t in taskQueue)
                    {
                        DoEvents();
                        if (t.IsCompleted)
                        {
                            SetProgressValue(myProgressBarTextEdit, wprogress);
                            DoEvents();
                            taskQueue.Remove(t);
                            wprogress = wprogress + 1;
                            break;
                        }
                    }
                    if (taskQueue.Count == 0)
                    {
                        break;
                    }
                }

                #endregion

                #region Commit strB
                // The shared StringBuilder is read only here, after every task that appends to it
                // has finished. MDB uses the split batch update; other databases take one command.
                if (SystemSettings.Database == DatabaseType.MDB)
                {
                    DatabaseManagement.DAOBatchUpdate_Split(strB.ToString());
                }
                else
                {
                    clsCommon.SQLUpdateCommand(strB.ToString());
                }

                #endregion

                // The auto-schedule columns are written only when isAutoScheduleSet is set, and they are
                // always written as a group of four.
                if (isAutoScheduleSet)
                {
                    // columns and values are paired by index, so their order must match.
                    string[] columns = { "AutoSche_DayType", "AutoSche_Sche_1", "AutoSche_Sche_2", "AutoSche_Sche_3" };
                    string[] values = { sAutoSche_DayType, sAutoSche_Sche_1, sAutoSche_Sche_2, sAutoSche_Sche_3 };
                    clsSQL.Roster_UpdateMultiRecord(iRoster_ID.ToString(), columns, values);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateRosterRegular", "void", ex.ToString());
            }

            ControlShiftMode(false);
        }

        /// <summary>
        /// Goes through the grid's rows and handles only users whose Permission is 1 and who exist
        /// in the user info table. It returns their IDs joined by commas, for example "4,9". An ID
        /// is added even when its record update failed. regenerate is set only on a successful
        /// update.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetAffectRoster(ref bool regenerate)
        {
            string userAccountName = string.Empty;
            string userID = string.Empty, userAccountId = string.Empty, userIDAll = string.Empty;

            var userLog = string.Empty;
            var iParam = 0;

            try
            {
                userAccountId = iRoster_ID.ToString();
                // Both tables are disposed when the block ends. If ItemsSource is not a DataTable,
                // the exception is caught and the IDs collected so far are returned.
                using (var dtList = clsSQL.User_GetUserInfo())
                {
                    using (DataTable dtAll = gridControl2.ItemsSource as DataTable)
                    {
                        foreach (DataRow dr in dtAll.Rows)
                        {
                            userID = dr["UserID"].ToString();
                            iParam = clsCommon.ToInt(dr["Permission"]);

                            if (iParam == 1)
                            {
                                userLog = userID + "|" + userID + "";

                                // The UserID is put into the filter without quotes, so it is
                                // compared as a number.
                                var dr2 = dtList.Select("UserID = " + userID + "");

                                if (dr2.Length > 0)
                                {
                                    userAccountName = dr2[0]["Username"].ToString();

                                    if (clsSQL.UserInfo_UpdateSingleRecord(userID, "LastUpdate", "GENERATED", userAccountId, DbType.String))
                                    {
                                        clsFuncs.WriteClientUserLog("#S0023", userLog, "#S0024", "#S0025", userAccountName, userAccountId);

                                        regenerate = true;
                                    }

                                    userIDAll = userIDAll + userID + ",";
                                }
                            }
                        }
                    }
                }

                // Drops the trailing comma, for example "4,9," becomes "4,9"; an empty string
                // stays empty.
                userIDAll = userIDAll != string.Empty ? userIDAll.Remove(userIDAll.Length - 1, 1) : userIDAll;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "GetAffectRoster", "string", ex.ToString());
            }

            return userIDAll;
        }

        /// <summary>
        /// Tab 1 is allowed only when the saved shifts per day differ from ShiftPerDay_1, and tab 2
        /// only when they equal it. Otherwise both the global index and the tab control go back to
        /// 0. Once the first check resets the index to 0, the second check no longer applies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisableRegenerateShift()
        {
            if (AttendanceManagement.SelectedIndex1 == 1)
            {
                if (sShiftsDay_old == SystemSettings.ShiftPerDay_1)
                {
                    AttendanceManagement.SelectedIndex1 = 0;
                    dXTabControl1.SelectedIndex = 0;
                }
            }

            if (AttendanceManagement.SelectedIndex1 == 2)
            {
                if (sShiftsDay_old != SystemSettings.ShiftPerDay_1)
                {
                    AttendanceManagement.SelectedIndex1 = 0;
                    dXTabControl1.SelectedIndex = 0;
                }
            }
        }

        #endregion
    }
}
