/*
 * Saves the edits made in the roster panel. ApplyChanged validates the ID, name and overtime
 * fields, then writes only the values that differ from the *_old fields through clsSQL and
 * clsFuncs. It either regenerates the year inline through ApplyEditYear or opens a regenerate
 * dialog. Update_ChangeRosterID must run before the other writes, because it moves _iRosterNo and
 * sAuditCaption to the new ID that those writes use. ApplyEditYear builds one batch of SQL text on
 * worker tasks, waits on the UI thread while it moves a progress bar, and then sends the batch in
 * a single call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Ingress.Helpers;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.User;

namespace Ingress.Attendance
{
    public partial class pnlRoster : UserControl
    {
        /// <summary>
        /// Returns false when a check fails or an exception is caught, and puts some boxes back to
        /// their old values first. Otherwise it returns true, even when nothing changed. Each call
        /// that reaches the end also flips the edit state: it ends editing when isEditState was
        /// true and starts it when it was false.
        /// </summary>
        public bool ApplyChanged()
        {
            // Reset on every call. Only the branch that calls GetRegenerateRoster sets it again.
            sRegenerateRoster = string.Empty;
            bool isRenamed = false;
            try
            {
                // An ID that converts to 0 is refused, and the old ID goes back into the box.
                if (clsCommon.ToInt(txtRosterID.Text.Trim()) == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("778"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    this.txtRosterID.Text = sID_old;
                    return false;
                }
                // Only a box that is null or empty gets its old value back. A box holding only
                // spaces is trimmed to an empty string instead.
                if (string.IsNullOrEmpty(txtName.Text.Trim()) || string.IsNullOrEmpty(txtRosterID.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("34"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtName.Text = string.IsNullOrEmpty(txtName.Text) ? sName_old : txtName.Text.Trim();
                    txtRosterID.Text = string.IsNullOrEmpty(txtRosterID.Text) ? sID_old : txtRosterID.Text.Trim();
                    return false;
                }
                // When an overtime threshold is entered and cboOvertime's value is not "1", daily
                // totals or auto-calculated overtime has to be checked.
                if (!string.IsNullOrEmpty(txtOvertime.Text.Trim()) && cboOvertime.EditValue.ToString() != "1" && (chkDailyTotals.IsChecked == false && chkAutoCalcOT.IsChecked == false))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("779"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                if (!string.IsNullOrEmpty(txtOvertime.Text.Trim()) && !string.IsNullOrEmpty(txtDiffOT.Text.Trim()))
                {
                    // Both times are compared in minutes. If the first converts to 480 and the
                    // second to 480 or less, the save is refused, so the second threshold must be
                    // strictly greater.
                    if (clsFuncs.GetTotalMinuteByHour(txtOvertime.Text.Trim()) >= clsFuncs.GetTotalMinuteByHour(txtDiffOT.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("780"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }
                // This runs only when the name changed, and before any database write, so a
                // rejected name stops the save before the ID is renamed.
                if (sName_old != txtName.Text.Trim() && !Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("281"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    this.txtName.Text = sName_old;
                    return false;
                }
                // The new ID is checked against the database before renaming.
                // Update_ChangeRosterID replaces _iRosterNo, so the later updates in this method
                // use the new ID.
                if (sID_old != txtRosterID.Text.Trim())
                {
                    if (clsSQL.Roster_CheckExisted(txtRosterID.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("281"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        this.txtRosterID.Text = sID_old;
                        return false;
                    }
                    else
                    {
                        // True only when the roster row was moved to the new ID. The tree node
                        // refresh at the end depends on this flag.
                        isRenamed = Update_ChangeRosterID();
                    }
                }
                if (sName_old != txtName.Text.Trim())
                {
                    // The same name check runs again here, after the ID rename.
                    if (!Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("281"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        this.txtName.Text = sName_old;
                        return false;
                    }
                    // The result of the name write replaces isRenamed, so when the name changed,
                    // the tree refresh depends on this write.
                    isRenamed = clsFuncs.Update_RosterInformation(txtName.Text.Trim(), sName_old, "Name", _iRosterNo, sAuditCaption, "NameChanged");
                }
                if (sDesc_old != txtDesc.Text.Trim())
                {
                    // The description write does not affect isRenamed.
                    clsFuncs.Update_RosterInformation(txtDesc.Text.Trim(), sDesc_old, "Description", _iRosterNo, sAuditCaption, "DescriptionChanged");
                }
                if (sOpenSchedule_old != sOpenSchedule_new)
                {
                    // An empty new open schedule is stored as NULL, not as an empty string. Each
                    // branch writes the audit line only when its update reports success.
                    if (string.IsNullOrEmpty(sOpenSchedule_new))
                    {
                        if (clsSQL.Roster_UpdateSingleRecord_ToNull(_iRosterNo.ToString(), "OpenSchedCode"))
                            clsFuncs.WriteClientUserLog("Roster", sAuditCaption, "OpenSchedChangedCode", "_Empty_", sOpenSchedule_old, sOpenSchedule_new);
                    }
                    else
                    {
                        if (clsSQL.Roster_UpdateSingleRecord(_iRosterNo.ToString(), "OpenSchedCode", sOpenSchedule_new))
                            clsFuncs.WriteClientUserLog("Roster", sAuditCaption, "OpenSchedChangedCode", "780", sOpenSchedule_old, sOpenSchedule_new);
                    }
                }
                // Both exits after this point re-enable the panel: the catch block and the normal
                // end. The early returns above never disable it.
                MainWindow.DisableWindow(this, true);
                // Runs after any ID change, so the overtime settings are written under the new
                // _iRosterNo.
                UpdateRosterDetails();
                // SelectedIndex1 equal to 0 regenerates the year inline. Otherwise GetRegenerateRoster
                // decides whether to ask for confirmation through winRegenerateSheet.
                if (AttendanceManagement.SelectedIndex1 == 0)
                {
                    // When SelectedIndex1 is 0, the year is regenerated without asking.
                    ApplyEditYear();
                }
                else
                {
                    bool isRegenerate = false;
                    // GetRegenerateRoster reports through the ref flag whether the dialog is
                    // needed. Its return value is kept in sRegenerateRoster.
                    sRegenerateRoster = GetRegenerateRoster(ref isRegenerate);
                    if (isRegenerate)
                    {
                        this.Cursor = Cursors.Arrow;
                        wid = new winRegenerateSheet();
                        // Detaching before attaching leaves exactly one OK handler on this dialog.
                        // ShowDialog blocks until the dialog closes.
                        wid.btnOK.Click -= new RoutedEventHandler(btnRegenerate_OK_Click);
                        wid.btnOK.Click += new RoutedEventHandler(btnRegenerate_OK_Click);
                        wid.ShowDialog();
                    }
                }
                if (isEditState)
                {
                    Roster_EnableDisableController(false);
                    isEditState = false;
                    // SystemSettings.IsEditState is kept in step with the panel's own flag.
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    Roster_EnableDisableController(true);
                    isEditState = true;
                    SystemSettings.IsEditState = true;
                }
                if (isRenamed)
                {
                    TreeViewItem parentItem = MainWindow.selectedNode;
                    // Rebuilds the header, Tag and ID tip of the selected tree node from the
                    // current name and _iRosterNo. The Tag keeps the same array layout whose slot
                    // 0 UpdateNavigatorItemID writes.
                    parentItem.Header = TreeViewHelpers.ControlInvoker.populateTreeViewMenu(txtName.Text.Trim(), "Roster", false, false);
                    parentItem.Tag = new object[] { _iRosterNo, txtName.Text.Trim(), 0, "Roster" };
                    Ingress.Helpers.UiBuilder.SetRosterIdTip(parentItem, txtRosterID.Text.Trim(), "R");
                }
            }
            catch (Exception ex)
            {
                // The error is logged, not shown. The panel is re-enabled and false is returned.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name + ".ApplyChanged", "Exception", ex.ToString());
                MainWindow.DisableWindow(this, false);
                return false;
            }
            MainWindow.DisableWindow(this, false);
            return true;
        }

        /// <summary>
        /// Moves the roster row from sID_old to the typed ID and logs the change. It then points
        /// the audit caption, _iRosterNo and the navigator at the new ID. Returns false when the
        /// update reports failure or throws, and in that case _iRosterNo keeps the old ID.
        /// </summary>
        bool Update_ChangeRosterID()
        {
            try
            {
                // The row is found by sID_old, the ID loaded into the panel, not by _iRosterNo.
                if (clsSQL.Roster_UpdateSingleRecord(sID_old, "ROSTER_ID", txtRosterID.Text.Trim())) // Update Roster_ID in table Roster
                {
                    clsFuncs.WriteClientAttendanceLog("ChangeRosterID", sAuditCaption, clsFuncs.PopulateMultilangual("284"), "IDChanged", sID_old, txtRosterID.Text.Trim());
                    // sAuditCaption and _iRosterNo are updated only after the database write
                    // succeeds.
                    sAuditCaption = clsFuncs.PopulateMultilangual("34") + " : " + txtRosterID.Text.Trim();
                    _iRosterNo = clsCommon.ToInt(txtRosterID.Text.Trim());

                    // Called only after the roster row itself has moved.
                    UpdateNavigatorItemID();
                    return true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name + ".Update_ChangeRosterID", "Exception", ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Calls Roster_UpdateRosterID with the new and the old ID. It then stores the new ID in
        /// MainWindow.selectedNodeID and in slot 0 of the selected node's Tag array. Errors are
        /// logged and swallowed, so Update_ChangeRosterID still returns true.
        /// </summary>
        void UpdateNavigatorItemID()
        {
            try
            {
                clsSQL.Roster_UpdateRosterID(txtRosterID.Text.Trim(), sID_old);

                // Convert.ToInt32 throws on text that is not an integer. The catch then skips both
                // assignments, and selectedNodeID keeps its old value.
                MainWindow.selectedNodeID = Convert.ToInt32(txtRosterID.Text.Trim());
                ((object[])MainWindow.selectedNode.Tag)[0] = MainWindow.selectedNodeID;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name + ".UpdateNavigatorItemID", "Exception", ex.ToString());
            }
        }

        /// <summary>
        /// Turns the overtime controls into stored strings and passes each one, with its old value,
        /// to Update_RosterDetails. Check boxes become "1" or "0", and an empty time box stays
        /// empty. When SystemSettings.HourFormat is 0 the trimmed text is passed as typed;
        /// otherwise ConvertHHTOHM converts it.
        /// </summary>
        void UpdateRosterDetails()
        {
            string DailyTotals = string.Empty;
            string AutoCalcOT = string.Empty;
            string _7thDayOT = string.Empty;
            string DefaultOT1 = string.Empty;
            string DefaultOT1If = string.Empty;
            string DefaultOT2 = string.Empty;
            string DefaultOT2If = string.Empty;
            try
            {
                DailyTotals = (chkDailyTotals.IsChecked == true) ? "1" : "0";
                AutoCalcOT = (chkAutoCalcOT.IsChecked == true) ? "1" : "0";
                _7thDayOT = (chk7thDayOT.IsChecked == true) ? "1" : "0";
                // Read as: empty text gives empty; otherwise HourFormat 0 keeps the trimmed text;
                // otherwise the text is converted. A box holding only spaces is not "" here, so it
                // is trimmed and passed on.
                DefaultOT1 = (txtOvertime.Text == "") ? "" : SystemSettings.HourFormat == 0
                            ? txtOvertime.Text.Trim() : clsFuncs.ConvertHHTOHM(txtOvertime.Text.Trim());
                DefaultOT1If = cboOvertime.EditValue.ToString();
                DefaultOT2 = (txtDiffOT.Text == "") ? "" : SystemSettings.HourFormat == 0
                            ? txtDiffOT.Text.Trim() : clsFuncs.ConvertHHTOHM(txtDiffOT.Text.Trim());
                DefaultOT2If = cboDiffOT.EditValue.ToString();

                // Each call gets the field name and an audit key, and the ID and caption set by
                // any earlier rename.
                clsFuncs.Update_RosterDetails(DailyTotals, sDailyTotals_old, "DailyTotals", _iRosterNo, sAuditCaption, "DailyTotalsChanged");
                clsFuncs.Update_RosterDetails(AutoCalcOT, sAutoCalcOT_old, "AutoCalcOT", _iRosterNo, sAuditCaption, "AutoCalcOTChanged");
                clsFuncs.Update_RosterDetails(_7thDayOT, s7thDayOT_old, "7thDayOT", _iRosterNo, sAuditCaption, "_7thDayOTChanged");
                clsFuncs.Update_RosterDetails(DefaultOT1, sOTOnlyAfter_old, "OTOnlyAfter", _iRosterNo, sAuditCaption, "OTOnlyAfterChanged");
                clsFuncs.Update_RosterDetails(DefaultOT1If, sOTOnlyAfterIf_old, "OTOnlyAfterIf", _iRosterNo, sAuditCaption, "OTOnlyAfterIfChanged");
                clsFuncs.Update_RosterDetails(DefaultOT2, sDiffOTOnlyAfter_old, "DiffOTOnlyAfter", _iRosterNo, sAuditCaption, "DiffOTOnlyAfterChanged");
                clsFuncs.Update_RosterDetails(DefaultOT2If, sDiffOTOnlyAfterIf_old, "DiffOTOnlyAfterIf", _iRosterNo, sAuditCaption, "DiffOTOnlyAfterIfChanged");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name + ".UpdateRosterDetails", "Exception", ex.ToString());
            }
        }

        /// <summary>
        /// Collects SQL text for the year's roster changes, holiday totals and imported days into
        /// strB, then runs it as one batch. MDB uses DAOBatchUpdate_Split; other databases use
        /// SQLUpdateCommand. The progress bar maximum is imported rows plus 12, plus one for each
        /// month with holiday rows. For example, 30 imported rows and 3 holiday months give 45.
        /// </summary>
        void ApplyEditYear()
        {
            int ScheduleLen = 0;
            int progressCounter = 1;
            int counter = 0;
            DataTable dt = new DataTable();
            try
            {
                // Imported rows are used only when the import window exists and reports success.
                // Otherwise dt stays empty and the import loop below does nothing.
                if (wirid != null)
                {
                    if (wirid.isImportSuccess)
                    {
                        dt = GetImportedRows();
                        counter = dt.Rows.Count;
                    }
                }
                counter = counter + 12;
                ThreadCallBackDelegate timer = null;
                i_Callback(timer, 0);
                ShowLoadingUI(true);
                List<Task> tasks = new List<Task>();
                ScheduleLen = clsCommon.ToInt(cboYear.EditValue);
                // This limit applies to the whole process's thread pool, not only to these tasks.
                ThreadPool.SetMaxThreads(10, 10);

                object objLock = new object();
                StringBuilder strB = new StringBuilder();
                for (int i = 0; i <= 11; i++)
                {
                    // Months 0 to 11 are matched as text in the filter. dRowsSelect is declared
                    // inside the loop, so each task captures its own month's rows.
                    DataRow[] dRowsSelect = dtRosterChanges.Select("[Month] = '" + i + "'"); // update schedule
                    if (dRowsSelect.Length > 0)
                    {
                        Task task;
                        {

                            task = Task.Factory.StartNew(() =>
                            {
                                StringBuilder strC = new StringBuilder();
                                AppendMonthChanges(dRowsSelect, strC);

                                lock (objLock)
                                {
                                    // Month change text is added with AppendLine, while holiday
                                    // and import text use Append. Pieces land in strB in the order
                                    // the tasks finish, not in month order.
                                    strB.AppendLine(strC.ToString());
                                }
                            });

                            tasks.Add(task);
                        }
                    }
                    DataRow[] dRowsHol = dtHolidayTotals.Select("[Month] = '" + i + "'"); // update holiday
                    if (dRowsHol.Length > 0)
                    {
                        counter = counter + 1;
                        Task task1;
                        {
                            task1 = Task.Factory.StartNew(() =>
                            {
                                // The holiday and dt-row tasks build into a local builder and
                                // append it to the shared strB under objLock.
                                StringBuilder strC = new StringBuilder();
                                AppendHolidayChanges(dRowsHol, strC);
                                lock (objLock)
                                {
                                    strB.Append(strC.ToString());
                                }
                            });
                            tasks.Add(task1);
                        }
                    }
                }
                barProgress.Maximum = counter;
                foreach (DataRow dRowObject in dt.Rows)
                {
                    // For MDB, imported days are saved one at a time on the UI thread with the
                    // one-argument SaveImportedDay, and each row advances the bar. For other
                    // databases, each row gets a task that writes its SQL text into the batch.
                    if (SystemSettings.Database == DatabaseType.MDB)
                    {
                        SaveImportedDay(dRowObject);
                        i_Callback(timer, progressCounter);
                        DoEventsMethod();
                        progressCounter = progressCounter + 1;
                        continue;
                    }
                    Task task2;
                    {
                        // The foreach variable is scoped to each pass, so each task captures its
                        // own row.
                        task2 = Task.Factory.StartNew(() =>
                        {
                            StringBuilder strC = new StringBuilder();
                            SaveImportedDay(dRowObject, strC);
                            lock (objLock)
                            {
                                strB.Append(strC.ToString());
                            }
                        });
                        tasks.Add(task2);
                    }
                }

                // Busy-waits on the UI thread until every task finishes, pumping the UI through
                // DoEventsMethod so the progress bar repaints. Each pass removes at most one
                // completed task and then breaks out of the foreach, because removing from a List
                // while enumerating it would throw. Each removal advances the bar by one step.
                while (true)
                {
                    foreach (Task task in tasks)
                    {
                        DoEventsMethod();
                        if (task.IsCompleted)
                        {
                            i_Callback(timer, progressCounter);
                            DoEventsMethod();
                            tasks.Remove(task);
                            progressCounter = progressCounter + 1;
                            break;
                        }
                    }
                    if (tasks.Count == 0)
                        break;
                }

                // Runs only after the wait loop has emptied tasks, so strB holds every piece.
                if (SystemSettings.Database == DatabaseType.MDB)
                {
                    DatabaseManagement.DAOBatchUpdate_Split(strB.ToString());
                }
                else
                {
                    clsCommon.SQLUpdateCommand(strB.ToString());
                }
                // The three auto-schedule fields are written only when isAutoScheduleSet is true.
                // Their results are not checked.
                if (isAutoScheduleSet)
                {
                    clsSQL.Roster_UpdateSingleRecord(_iRosterNo.ToString(), "AutoSche_DayType", sAutoSche_DayType);
                    clsSQL.Roster_UpdateSingleRecord(_iRosterNo.ToString(), "AutoSche_Sche_1", sAutoSche_Sche_1);
                    clsSQL.Roster_UpdateSingleRecord(_iRosterNo.ToString(), "AutoSche_Restday", sAutoSche_Restday);
                }

                if (dtRosterChanges.Rows.Count > 0)
                {
                    // Logs automatic generation when the auto schedule was set without clearing
                    // events, and regeneration when events were cleared without an auto schedule.
                    // With both flags set or neither, nothing is logged. Both log values combine
                    // the roster number with the year's start and end dates.
                    if (!isEventsCleared & isAutoScheduleSet)
                    {
                        string newValue = _iRosterNo.ToString() + ":" + dtYearStart.ToString("yyyy-MM-dd") + ":" + dtYearEnd.ToString("yyyy-MM-dd");
                        clsFuncs.WriteClientAttendanceLog("AutoGenerateSheet", newValue, "AutoGenerate", "", "", sAutoSche_Sche_1);
                    }
                    else if (isEventsCleared & !isAutoScheduleSet)
                    {
                        string newValue = _iRosterNo.ToString() + ":" + dtYearStart.ToString("yyyy-MM-dd") + ":" + dtYearEnd.ToString("yyyy-MM-dd");
                        clsFuncs.WriteClientAttendanceLog("RegenerateSheet", newValue, "Regenerate", "", "", "207");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and the batch may be only partly sent.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name + ".ApplyEditYear", "Exception", ex.ToString());
            }
            // Runs after the try/catch, so ShowLoadingUI(false) runs even when generation throws.
            ShowLoadingUI(false);
        }
    }
}
