/*
 * Saves the edits made on a schedule panel. ApplyChanged checks the typed schedule ID and name and
 * asks users who are not super administrators to confirm. It then writes an ID change, the name,
 * the description and the auto-fill setting one at a time, and pushes the weekday, holiday,
 * function, time range, week start and overtime sections from two tables read for the schedule. A
 * changed ID goes through SingleRecordUpdate, which renames the record, logs it and calls
 * UpdateLabel to point the tree node and the main window at the new ID. The sID_old, sName_old and
 * sDesc_old fields hold the values that the edits are compared against and restored from when a
 * check fails.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    public partial class pnlSchedule : UserControl
    {
        #region -- Apply Changed --
        /// <summary>
        /// Returns true when every step ran, and false on a failed check, a declined prompt, a
        /// failed ID update or any exception. Steps run in order with no rollback, so if a later
        /// step throws, earlier database writes stay in place.
        /// </summary>
        public bool ApplyChanged()
        {
            // Only the ID step or the name step sets this, and it decides whether the tree item is
            // rebuilt at the end.
            bool isUpdateTreeView = false;
            try
            {
                //validate
                if (clsCommon.ToInt(txtScheduleID.Text.Trim()) == 0)//Schedule ID cannot be 0
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule ID cannot be 0."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Each rejected check puts the old value back in the box, so the panel never
                    // shows a value that was not saved.
                    txtScheduleID.Text = sID_old;
                    return false;
                }

                if (string.IsNullOrEmpty(txtName.Text.Trim()) || string.IsNullOrEmpty(txtScheduleID.Text.Trim()))//Schedule code and name cannot be empty
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule ID and name cannot be empty."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // A box that is exactly empty gets its old value back. A box holding only
                    // spaces is trimmed instead, so "   " becomes an empty string rather than the
                    // old name.
                    txtName.Text = txtName.Text == string.Empty ? sName_old : txtName.Text.Trim();
                    txtScheduleID.Text = txtScheduleID.Text == string.Empty ? sID_old : txtScheduleID.Text.Trim();
                    return false;
                }

                // Super administrators save without the Yes/No prompt. Choosing No returns false
                // before anything is written.
                if (SystemSettings.UserRoleDepartment != PC.Common.ACS_Role.Department.Super_Administrator.ToString())
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to save the changes?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return false;
                }

                // The name is checked against the items under the selected tree node before the ID
                // step can write to the database, so a duplicate name stops the save with nothing
                // stored.
                if (sName_old != txtName.Text.Trim() && !Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule name already exists."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    txtName.Text = sName_old;
                    return false;
                }

                //Check Schedule ID is existed?
                if (sID_old != txtScheduleID.Text.Trim())
                {
                    // The database lookup runs only when the ID actually changed. An unchanged ID
                    // skips this whole block.
                    if (clsSQL.Schedule_CheckExisted(txtScheduleID.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule ID already exists."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        txtScheduleID.Text = sID_old;
                        return false;
                    }
                    else
                    {
                        isUpdateTreeView = SingleRecordUpdate();
                        // When the rename fails, the save stops before the name, description and
                        // section steps run.
                        if (!isUpdateTreeView)
                        {
                            txtScheduleID.Text = sID_old;
                            return false;
                        }
                    }
                }

                // isUpdateTreeView is reassigned from the result of the name write, so when both
                // the ID and the name change, that result decides the tree rebuild.
                if (sName_old != txtName.Text.Trim())
                {
                    if (!Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule name already exists."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        txtName.Text = sName_old;
                        return false;
                    }
                    else
                        isUpdateTreeView = clsFuncs.Update_ScheduleInformation(txtName.Text.Trim(), sName_old, PC.Common.ACS_SYSTEMLOG_TABLE.ATT_SCHEDULE.ToString(), iScheduleID, sAuditCaption, PC.Common.ACS_SYSTEMLOG_EVENTS.Schedule_Name.ToString());
                }

                // The result of the description write is ignored and never triggers a tree
                // rebuild.
                if (sDesc_old != txtDesc.Text.Trim())
                    clsFuncs.Update_ScheduleInformation(txtDesc.Text.Trim(), sDesc_old, PC.Common.ACS_SYSTEMLOG_TABLE.ATT_SCHEDULE.ToString(), iScheduleID, sAuditCaption, PC.Common.ACS_SYSTEMLOG_EVENTS.Schedule_Description.ToString());

                // IsChecked is nullable. A null checkbox never equals the stored true or false,
                // and it is saved as "False".
                if (SystemSettings.IsAutoFill != chkAutofill.IsChecked)
                {
                    string autofill = chkAutofill.IsChecked == true ? "True" : "False";
                    if (clsFuncs.UpdateSystemSettings(PC.Common.ACS_Settings.Auto_Fill_Schedule.ToString(), autofill))
                    {
                        // The cached setting changes only after the database write succeeds. The
                        // audit entry takes the node's name from Tag[1].
                        SystemSettings.IsAutoFill = autofill == "True";
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.CLIENT_LOG.ToString(), PC.Common.ACS_SYSTEMLOG_EVENTS.Auto_Update.ToString(), MainWindow.iScheduleGroup_WPFUserControl_TreeView.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", autofill, "");
                    }
                }

                Callback o = null;
                                // The maximum of 6 matches the six section updates run below.
                                barProgress.Maximum = 6;
                SynGetAllControlValues(o, 0);
                barProgress.Visibility = Visibility.Visible;

                //Weekday
                using (DataTable dt = clsSQL.Schedule_GetScheduleWeekday(iScheduleID.ToString()))
                {
                    // Both tables are disposed once all six section updates have used them.
                    using (DataTable dt2 = clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                    {
                        UpdateScheduleGrid(o, dt, dt2);
                        UpdateHoliday(o, dt, dt2);
                        UpdateScheduleFunctionSettings(o, dt2);
                        UpdateScheduleTimeRange(o, dt2);
                        UpdateStartWeekFrom(o, dt2);
                        UpdateOvertime(o, dt2);
                    }
                }


                barProgress.Visibility = Visibility.Hidden;
                // Saving toggles edit mode: a save made while editing leaves edit mode, otherwise
                // it enters edit mode. The panel flag and SystemSettings.IsEditState are kept
                // equal.
                if (isEditState)
                {
                    SetControlsEditable(false);
                    isEditState = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    SetControlsEditable(true);
                    isEditState = true;
                    SystemSettings.IsEditState = true;
                }

                //Update TreeView
                if (isUpdateTreeView)
                {
                    TreeViewItem item = MainWindow.selectedNode;
                    item.Header = TreeViewHelpers.ControlInvoker.populateTreeViewMenu(txtName.Text.Trim(), PC.Common.TreeViewItemType.Schedule.ToString(), false, false);
                    // The tag layout is {ID, name, 0, "Schedule"}. The auto-fill audit reads
                    // Tag[1], and UpdateLabel rewrites Tag[0].
                    item.Tag = new object[] { iScheduleID, txtName.Text.Trim(), 0, "Schedule" };
                    CommonMethod.AddToolTip(item, txtScheduleID.Text.Trim(), "Schedule ID: ");
                }
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule", "ApplyChanged", ex.ToString());
                return false;
            }

        }
        /// <summary>
        /// Writes the new ID over the record keyed by sID_old. Returns true only if that write
        /// succeeded and the follow-up steps did not throw. sID_old itself is left unchanged.
        /// </summary>
        bool SingleRecordUpdate()
        {
            try
            {
                if (clsSQL.Schedule_UpdateSingleRecord(sID_old, "ScheduleID", txtScheduleID.Text.Trim()))
                {
                    clsFuncs.WriteClientAttendanceLog(SystemSettings.AttendanceFunction.Schedule.ToString(), sAuditCaption, SystemSettings.LogUpdate, SystemSettings.LogScheduleID, sID_old, txtScheduleID.Text.Trim());
                    // The caption is rebuilt from the new ID before the later name and description
                    // writes receive it.
                    sAuditCaption = clsFuncs.PopulateMultilangual("Schedule") + ": " + txtScheduleID.Text.Trim();
                    // iScheduleID takes the new ID here, before the name, description and weekday
                    // steps below use it, so those steps work on the renamed record.
                    iScheduleID = clsCommon.ToInt(txtScheduleID.Text.Trim());
                    UpdateLabel();
                    return true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule", "SingleRecordUpdate", ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Runs a second update from the old ID to the new one, then points the main window's
        /// current schedule and the selected node's Tag[0] at the new ID. Convert.ToInt32 throws on
        /// text that is not a whole number, and SingleRecordUpdate's catch turns that into false.
        /// </summary>
        void UpdateLabel()
        {
            clsSQL.Schedule_UpdateScheduleID(txtScheduleID.Text.Trim(), sID_old);
            MainWindow.iScheduleGroup_WPFUserControl_TreeView = Convert.ToInt32(txtScheduleID.Text.Trim());
            ((object[])MainWindow.selectedNode.Tag)[0] = MainWindow.iScheduleGroup_WPFUserControl_TreeView;
        }
        #endregion
    }
}
