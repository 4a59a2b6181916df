/*
 * Saves edits made on the daily schedule panel. ApplyChanged first validates the schedule ID and
 * name against the values held in sID_old, sName_old and sDesc_old, restoring the text boxes on
 * rejection. It asks non-administrators to confirm, then writes the changed ID, name and
 * description. Next it reloads the weekday and settings tables by the current iScheduleID and runs
 * them through six setting steps while a progress bar shows. An ID change goes through
 * Schedule_UpdateScheduleID, which renames the record, logs it, reassigns iScheduleID and
 * sAuditCaption, and calls UpdateScheduleIDInRoster to carry the new ID into roster rows and the
 * selected tree node.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleDaily.xaml
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ApplyChanged()
        {
            // Holds the result of the last ID or name update that ran, so a name update's result
            // replaces the ID update's; the description update never sets it. It decides whether
            // the tree node is refreshed at the end.
            bool isUpdated = false;

            try
            {
                // A zero ID rejects the save and puts back sID_old before anything is written.
                if (AppLib.lib.clsCommon.ToInt(txtScheduleID.Text.Trim()) == 0)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Schedule ID should not be 0, because 0 already reserve as Invalid Schedule!"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtScheduleID.Text = sID_old;
                    return false;
                }

                if (string.IsNullOrEmpty(txtName.Text.Trim()) || string.IsNullOrEmpty(txtScheduleID.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("The Schedule Name or ScheduleID is empty.\n\nSchedule Name or ScheduleID will be retreived to its original value instead."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    // Only an exactly empty box is restored; a box holding only spaces, such as "
                    // ", is not empty here and is set to its trimmed value "".
                    txtName.Text = (txtName.Text == string.Empty) ? sName_old : txtName.Text.Trim();
                    txtScheduleID.Text = (txtScheduleID.Text == string.Empty) ? sID_old : txtScheduleID.Text.Trim();
                    return false;
                }

                // Administrators save without this prompt; everyone else can cancel here, still
                // before any write.
                if (AppLib.IngressLib.SystemSettings.UserRoleDepartment != "ADMINISTRATOR")
                {
                    if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Do You want to save?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return false;
                }

                // This name check runs before any database write, so a duplicate name stops the
                // whole save before the ID is renamed.
                if (sName_old != txtName.Text.Trim() && !Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("The Schedule Name already existed! Please use other Schedule Name"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtName.Text = sName_old;
                    return false;
                }

                // The ID change runs first because it reassigns iScheduleID and sAuditCaption, which
                // the name and description updates below then use as their key and log label.
                if (sID_old != txtScheduleID.Text.Trim())
                {
                    // The new ID must not belong to another schedule; on a clash the box reverts
                    // and nothing is written.
                    if(AppLib.lib.clsSQL.Schedule_CheckExisted(txtScheduleID.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("The Schedule already existed! Please use other Schedule ID"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtScheduleID.Text = sID_old;
                        return false;
                    }

                    isUpdated = this.Schedule_UpdateScheduleID();
                    if (!isUpdated)
                    {
                        txtScheduleID.Text = sID_old;
                        return false;
                    }
                }
                if (sName_old != txtName.Text.Trim())
                {
                    if (!Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode,txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("The Schedule Name already existed! Please use other Schedule Name"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtName.Text = sName_old;
                        return false;
                    }

                    // Passes the column name, the old value for the audit entry, and the key and
                    // caption possibly just changed by the ID update.
                    isUpdated = AppLib.lib.clsFuncs.Update_ScheduleInformation(txtName.Text.Trim(), sName_old, "schedule_name", iScheduleID, sAuditCaption, "Schedule Name: ");
                }
                if (sDesc_old != txtDesc.Text.Trim())
                {

                    // The description result is discarded, so a description-only edit leaves
                    // isUpdated false and the tree node untouched.
                    AppLib.lib.clsFuncs.Update_ScheduleInformation(txtDesc.Text.Trim(), sDesc_old, "schedule_desc", iScheduleID, sAuditCaption, "Schedule Description: ");
                }


                // The null delegate is handed to updateProgress and to every setting step; Maximum
                // of 6 matches the six calls below.
                SetValueDelegate CWorkingHour_Object = null;
                barProgress.Maximum = 6;
                updateProgress(CWorkingHour_Object, 0);

                barProgress.Visibility = Visibility.Visible;
                // Settings are reloaded by the possibly new ID, so this must come after
                // Schedule_UpdateScheduleID has updated iScheduleID.
                using (DataTable dt1 = AppLib.lib.clsSQL.Schedule_GetScheduleWeekday(iScheduleID.ToString()))
                using (DataTable dt2 = AppLib.lib.clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                {
                     // The steps run in this order on the same two tables; the tables are disposed
                     // only after the last step returns.
                     UpdateRecord(CWorkingHour_Object, dt1, dt2);
                     ScheduleSettingWorkingDays(CWorkingHour_Object, dt1, dt2);
                     ScheduleSettingIrregularHour(CWorkingHour_Object, dt2);
                     ScheduleSettingMultipleShift(CWorkingHour_Object, dt2);
                     ScheduleSettingMultiTimeHour(CWorkingHour_Object, dt2);
                     CheckPayrollGroupExist(CWorkingHour_Object, dt2);
                }
                barProgress.Visibility = Visibility.Hidden;

                // Saving flips the edit state of both the panel and the global setting, enabling
                // or disabling the controls to match.
                if (isEditState)
                {
                    EnabledController(false);
                    isEditState = false;
                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    isEditState = true;
                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                }

                // Rebuilds the selected node's header, tag and tooltip from the saved name and ID
                // so the tree matches the database.
                if (isUpdated)
                {
                    TreeViewItem tvItem = MainWindow.selectedNode;
                    tvItem.Header = TreeViewHelpers.ControlInvoker.populateTreeViewMenu((txtName.Text.Trim()), "Schedule.png", false, false);
                    tvItem.Tag = new object[] { iScheduleID, txtName.Text.Trim(), 1, "Schedule" };
                    TreeviewHelper.Treeview_UpdateNodeTooltip(tvItem, txtScheduleID.Text.Trim(),"Schedule ID");
                }

                return true;
            }
            catch (Exception xE11)
            {
                // Writes made before the exception stay in place; the caller only sees false.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, MethodBase.GetCurrentMethod().ReflectedType.Name, MethodBase.GetCurrentMethod().Name, xE11.ToString());

                return false;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Schedule_UpdateScheduleID()
        {
            try
            {
                // Changes the sch_id column of the row keyed by the old ID to the new text; a
                // false result returns false without logging.
                if (AppLib.lib.clsSQL.Schedule_UpdateSingleRecord(sID_old, "sch_id", txtScheduleID.Text.Trim()))
                {
                    // The log entry uses iScheduleID and sAuditCaption before they are reassigned,
                    // so it records the old identity.
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog(iScheduleID.ToString(), sAuditCaption, "sch_id", "EV_SCHEDULE", sID_old, txtScheduleID.Text.Trim());
                    sAuditCaption = AppLib.lib.clsFuncs.PopulateMultilangual("Schedule ID: ") + txtScheduleID.Text.Trim();
                    // Later name and description updates and the settings reload key on this new
                    // value.
                    iScheduleID = AppLib.lib.clsCommon.ToInt(txtScheduleID.Text.Trim());
                   
                    UpdateScheduleIDInRoster();

                    return true;
                }
            }
            catch (Exception xE07)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, MethodBase.GetCurrentMethod().ReflectedType.Name, MethodBase.GetCurrentMethod().Name, xE07.ToString());
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateScheduleIDInRoster()
        {
            // Passes the new ID first and the old ID second.
            AppLib.lib.clsSQL.Schedule_UpdateScheduleID(txtScheduleID.Text.Trim(), sID_old);

            // Convert.ToInt32 throws FormatException for non-numeric text, and the catch in
            // Schedule_UpdateScheduleID then returns false after the schedule row was already
            // renamed. The parsed ID is also stored in the first slot of the selected node's tag.
            MainWindow.PersonID = Convert.ToInt32(txtScheduleID.Text.Trim());

            ((object[])MainWindow.selectedNode.Tag)[0] = MainWindow.PersonID;
        }

    }
}
