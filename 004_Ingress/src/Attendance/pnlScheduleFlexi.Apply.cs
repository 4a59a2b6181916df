/*
 * Validates and saves the edits made on the flexi schedule panel, then refreshes the schedule's
 * tree node and edit state. ApplyChanged checks the ID, name, confirmation prompt and overtime
 * fields in turn, and any failed check returns false before further writes. It then writes the ID,
 * name, description and the global auto-fill flag. Next it either keeps the selected pay class or
 * resets it to "None" and saves every on-screen setting through five save steps that share one
 * pair of freshly loaded tables. UpdateScheduleID and ApplyScheduleIDChange move the schedule to
 * its new ID and update the cached ID, the audit caption and the tree node tag that later steps
 * rely on. GetWeekdayNames builds a DataTable filter from weekday codes and joins the matching
 * rows' second column.
 */
#region [ NameSpaces ]

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;

using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
#endregion

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleFlexi.xaml
    /// </summary>
    public partial class pnlScheduleFlexi : UserControl
    {
        #region [ Declaration ]

        /// <summary>
        /// Returns true once all checks pass and the save steps have run, even if a single field
        /// update reported failure; returns false on any rejected input, a declined prompt or an
        /// exception.
        /// </summary>
        public bool ApplyChanged()
        {
            // Holds the result of the ID update and then of the name update, and decides at the
            // end whether the tree node is rebuilt; a description-only edit leaves it false.
            bool blSuccess = false;

            try
            {
                // An ID that converts to 0, for example "0", is rejected and the last saved ID
                // (sID_old) is put back in the box.
                if (clsCommon.ToInt(txtScheduleID.Text.Trim()) == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("ID cannot be vacant, please re-enter a valid ID."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtScheduleID.Text = sID_old;
                    return false;
                }

                if (string.IsNullOrEmpty(txtName.Text.Trim()) || string.IsNullOrEmpty(txtScheduleID.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Name and ID cannot be vacant, please re-enter a valid name and ID."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    // A box that is exactly empty gets its old value back; otherwise the trimmed
                    // text is kept, so a name of "   " becomes "".
                    txtName.Text = txtName.Text == string.Empty ? sName_old : txtName.Text.Trim();
                    txtScheduleID.Text = txtScheduleID.Text == string.Empty ? sID_old : txtScheduleID.Text.Trim();
                    return false;
                }

                // Users whose department is "ST" skip the confirmation; everyone else can cancel
                // here, before anything is written.
                if (SystemSettings.UserRoleDepartment != "ST")
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Make sure you have check twice all the additional settings as the printed color and format will be based on these settings. Confirm changes?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        return false;
                }

                // Validate Work Exceeds Weekday and Differential Overtime
                switch (AttendanceManagement.SelectedIndex)
                {
                    // Tab index 5 of AttendanceManagement is the only page whose overtime fields
                    // are cross-checked here.
                    case 5:
                        // A differential overtime value is refused when no work-exceeds value is
                        // given.
                        if (txtWorkExceeds.Text.Trim() == string.Empty && txtDifferentialOvertime.Text.Trim() != string.Empty)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("When the list of Work Exceeds Weekday is empty, Differential Overtime is needed to be empty too."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }

                        if (txtWorkExceeds.Text.Trim() != string.Empty && txtDifferentialOvertime.Text.Trim() != string.Empty)
                        {
                            // In decimal hour format the text goes through ConvertHHTOHM first, so
                            // both fields are compared in minutes under either format.
                            var intWorkExceeded = clsFuncs.GetTotalMinuteByHour(SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHHTOHM(txtWorkExceeds.Text.Trim()) : txtWorkExceeds.Text.Trim());
                            var intDifferential = clsFuncs.GetTotalMinuteByHour(SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHHTOHM(txtDifferentialOvertime.Text.Trim()) : txtDifferentialOvertime.Text.Trim());

                            // The differential must be at least the work-exceeds value: 8:00 (480)
                            // against 7:30 (450) returns false here and nothing is saved.
                            if (intDifferential < intWorkExceeded) return false;
                        }

                        break;
                }

                // Only a changed name is checked against the tree through the selected node, so
                // keeping the current name never clashes with itself.
                if (sName_old != txtName.Text.Trim() && !Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This schedule name has been existed in database, please change to another name!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtName.Text = sName_old;
                    return false;
                }

                /******************************* Schedule ID ***************************************/
                if (sID_old != txtScheduleID.Text.Trim())
                {
                    // A new ID already used by another schedule is refused and the old ID
                    // restored.
                    if (clsSQL.Schedule_CheckExisted(txtScheduleID.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The schedule ID is already exists, please change another ID."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtScheduleID.Text = sID_old;
                        return false;
                    }

                    // The ID must be moved before the settings tables are loaded below, because
                    // those loads use iScheduleID, which UpdateScheduleID replaces.
                    blSuccess = UpdateScheduleID();
                    if (!blSuccess)
                    {
                        txtScheduleID.Text = sID_old;
                        return false;
                    }
                }

                /******************************* Schedule Name ***************************************/
                if (sName_old != txtName.Text.Trim())
                {
                    // A name that is in use elsewhere in the tree cancels the save; this is also
                    // checked before any ID change above is written.
                    if (!Ingress.Helpers.UiBuilder.IsTreeItemNameValid(MainWindow.selectedNode, txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This schedule name has been existed in database, please change to another name!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtName.Text = sName_old;
                        return false;
                    }
                    // The caption passed here already carries the new ID when the ID changed in
                    // this same call.
                    blSuccess = clsFuncs.Update_ScheduleInformation(txtName.Text.Trim(), sName_old, "Schedule", iScheduleID, sAuditCaption, "Name");
                }

                /******************************* Schedule Description ***************************************/
                if (sDesc_old != txtDesc.Text.Trim()) 
                    clsFuncs.Update_ScheduleInformation(txtDesc.Text.Trim(), sDesc_old, "Schedule Description", iScheduleID, sAuditCaption, "Description");

                /******************************* AUTOFILL IF IN-OUT PAIR MISSING ***************************************/
                if (SystemSettings.IsAutoFill != chkAutofill.IsChecked)
                {
                    // The auto-fill flag is a system-wide setting stored as "True" or "False", not a
                    // per-schedule value.
                    var strAf = chkAutofill.IsChecked == true ? "True" : "False";
                    // The setting is written only when the checkbox differs from the cached value,
                    // and the cache and audit trail are updated only after the write succeeds.
                    if (clsFuncs.UpdateSystemSettings("Auto_Fill_Schedule", strAf))
                    {
                        SystemSettings.IsAutoFill = strAf == "True" ? true : false;
                        // Element 1 of the node tag is the schedule name, following the tag layout
                        // built at the end of ApplyChanged.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Schedule.ToString(), "ECL0108", MainWindow.selectedNodeID.ToString(), MainWindow.selectedNode.Tag.CastTo<object[]>()[1].ToString(), string.Empty, string.Empty, strAf, "Update AutoFill IN-OUT pair Missing Configuration");
                    }
                }


                /******************************* Schedule Settings*******************************************/
                SetValueDelegate asf = null;
                // The maximum of 5 matches the five save steps below, each of which receives asf.
                barProgress.Maximum = 5;
                MyInvoke(asf, 0);
                barProgress.Visibility = Visibility.Visible;

                // Update payclass first
                if (SystemSettings.ShowPayClass == "1")
                {
                    // Choosing "None" detaches the schedule from any pay class, so the schedule's
                    // own on-screen settings are saved in full.
                    if (cboPayClass.EditValue.ToString() == "None")
                    {
                        if (sPayClass_old != "None") //if old payclass is none, no log is need to create
                        {
                            // Going from a named pay class to "None" writes and logs the PayClass
                            // column once; an old value of "None" skips it.
                            if (clsSQL.Schedule_UpdateSingleRecord(iScheduleID.ToString(), "PayClass", "None"))
                            {
                                clsFuncs.WriteClientAttendanceLog("None", sAuditCaption, "Schedule", "Payclass", sPayClass_old, "None");
                            }
                        }

                        // Both tables are read after the ID update above, so they belong to the
                        // schedule's current ID.
                        using (DataTable dtSchedWeekday = clsSQL.Schedule_GetScheduleWeekday(iScheduleID.ToString()))
                        {
                            using (DataTable dtSchedSettings = clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                            {
                                UpdateRecord(asf, dtSchedWeekday, dtSchedSettings);
                                UpdateSettings(asf, dtSchedSettings);
                                SaveFlexiRounding(asf, dtSchedSettings);
                                UpdateSettings1(asf, dtSchedSettings);
                                SaveFlexiGeneral(asf, dtSchedSettings);
                            }
                        }
                    }
                    else
                    {
                        ObjSche objSche = new ObjSche();
                        ObjScheSettings objScheSettings = new ObjScheSettings();
                        // The on-screen values are copied into fresh objects so they can be
                        // compared with the chosen pay class's stored schedule and settings.
                        FillScheduleRecord(objSche, objScheSettings);

                        var paycls = cboPayClass.ItemsSource as List<PayClass>;
                        // When neither comparison call returns true, the schedule keeps the
                        // selected pay class and only the PayClass column is written; otherwise
                        // the schedule is reset to "None" and its own settings are saved.
                        if (!(clsFuncs.objSche_Change(objSche, paycls[cboPayClass.SelectedIndex].objPayClass) || clsFuncs.objScheSettings_Change(objScheSettings, paycls[cboPayClass.SelectedIndex].objPayClassSettings)))
                        {
                            // Re-selecting the same pay class writes nothing.
                            if (sPayClass_old != cboPayClass.EditValue.ToString())
                            {
                                if (clsSQL.Schedule_UpdateSingleRecord(iScheduleID.ToString(), "PayClass", cboPayClass.EditValue.ToString()))
                                {
                                    clsFuncs.WriteClientAttendanceLog("None", sAuditCaption, "Schedule", "Payclass", sPayClass_old, cboPayClass.EditValue.ToString());
                                }
                            }
                        }
                        else
                        {
                            // This write and log happen even when the old pay class was already
                            // "None".
                            if (clsSQL.Schedule_UpdateSingleRecord(iScheduleID.ToString(), "PayClass", "None"))
                            {
                                clsFuncs.WriteClientAttendanceLog("None", sAuditCaption, "Schedule", "Payclass", sPayClass_old, "None");
                            }

                            using (DataTable dtSchedWeekday = clsSQL.Schedule_GetScheduleWeekday(iScheduleID.ToString()))
                            {
                                using (DataTable dtSchedSettings = clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                                {
                                    UpdateRecord(asf, dtSchedWeekday, dtSchedSettings);
                                    UpdateSettings(asf, dtSchedSettings);
                                    SaveFlexiRounding(asf, dtSchedSettings);
                                    UpdateSettings1(asf, dtSchedSettings);
                                    SaveFlexiGeneral(asf, dtSchedSettings);
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Without pay classes shown, every apply saves the full schedule settings.
                    using (DataTable dtSchedWeekday = clsSQL.Schedule_GetScheduleWeekday(iScheduleID.ToString()))
                    {
                        using (DataTable dtSchedSettings = clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                        {
                            UpdateRecord(asf, dtSchedWeekday, dtSchedSettings);
                            UpdateSettings(asf, dtSchedSettings);
                            SaveFlexiRounding(asf, dtSchedSettings);
                            UpdateSettings1(asf, dtSchedSettings);
                            SaveFlexiGeneral(asf, dtSchedSettings);
                        }
                    }
                }

                /***********************************************************************************************/

                barProgress.Visibility = Visibility.Hidden;

                // The edit state flips on every path that reaches here, whatever blSuccess holds.
                if (isEditState)
                {
                    SetEditLayout(false);
                    isEditState = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    SetEditLayout(true);
                    isEditState = true;
                    SystemSettings.IsEditState = true;
                }
                if (blSuccess)
                {
                    // The header and tag are rebuilt only when the last ID or name update
                    // succeeded, so the tree shows the new name and ID together.
                    MainWindow.selectedNode.Header = TreeViewHelpers.ControlInvoker.populateTreeViewMenu(txtName.Text.Trim(), "Schedule (ID: " + txtScheduleID.Text.Trim() + ")", false, false);
                    // Tag layout: element 0 is the schedule ID, 1 is the name, 2 is the edit
                    // status and 3 is the type string.
                    MainWindow.selectedNode.Tag = new object[] { iScheduleID, txtName.Text.Trim(), (int)treeMenu.TreeMenuStatus.Edit, "Schedule" };
                    treeMenu.UpdateNodeID(MainWindow.selectedNode, txtScheduleID.Text.Trim(), "Schedule");
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception in validation or saving returns false after logging; writes made
                // before it are not rolled back here.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsFuncs", "Schedule_ScheduleInformation", ex.ToString());
                return false;
            }
        }


        #endregion

        #region [ Method ]
        /// <summary>
        /// Moves the schedule row from sID_old to the new ID and, on success, updates the cached
        /// ID, the audit caption and the tree node ID; returns false on a failed write or an
        /// exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool UpdateScheduleID()
        {
            // Update Schedule ID
            try
            {
                // The row is found by its old ID, since the new ID does not exist yet.
                if (clsSQL.Schedule_UpdateSingleRecord(sID_old, "ScheduleID", txtScheduleID.Text.Trim()))
                {
                    // The log uses the old caption, so the entry is filed under the ID that was
                    // current before the change.
                    clsFuncs.WriteClientAttendanceLog("None", sAuditCaption, "Schedule", "ID", sID_old, txtScheduleID.Text.Trim());

                    // Later audit entries in ApplyChanged, such as the name and pay class logs,
                    // use this caption with the new ID.
                    sAuditCaption = clsFuncs.PopulateMultilangual("Schedule") + " (ID: " + txtScheduleID.Text.Trim();
                    iScheduleID = clsCommon.ToInt(txtScheduleID.Text.Trim());
                    // ApplyScheduleIDChange reads sID_old, which is not changed here, so it still
                    // refers to the previous ID.
                    ApplyScheduleIDChange();

                    return true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsFuncs", "Schedule_ScheduleInformation (ScheduleID)", ex.ToString());
            }
            return false;
        }
        /// <summary>
        /// Passes both the new and the old ID to Schedule_UpdateScheduleID, then updates the
        /// globally selected node ID and element 0 of that node's tag to match.
        /// </summary>
        private void ApplyScheduleIDChange()
        {
            clsSQL.Schedule_UpdateScheduleID(txtScheduleID.Text.Trim(), sID_old);
            MainWindow.selectedNodeID = Convert.ToInt32(txtScheduleID.Text.Trim());
            // The tag array is changed in place, so other readers of the selected node's tag see
            // the new ID at once.
            MainWindow.selectedNode.Tag.CastTo<object[]>()[0] = MainWindow.selectedNodeID;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetWeekdayNames(string[] weekdays, DataTable dtWeekday)
        {
            // Builds a filter such as "AND Weekday IN ('Mon','Tue')" from {" Mon", "Tue "}; each
            // code is trimmed and quoted.
            string strWeekday = "AND Weekday IN (";
            foreach (string str in weekdays)
            {
                strWeekday += "'" + str.Trim() + "',";
            }

            // The comma left after the last quoted code goes through RemoveLastChar before the
            // parenthesis closes.
            strWeekday = clsCommon.RemoveLastChar(strWeekday, 1);
            strWeekday += ")";

            StringBuilder strResult = new StringBuilder();
            // DataTable.Select applies the combined expression "Weekday=1 AND Weekday IN (...)" to
            // the Weekday column of dtWeekday.
            DataRow[] rWeekdayName = dtWeekday.Select("Weekday=1 " + strWeekday);

            foreach (DataRow item in rWeekdayName)
            {
                // Column 1 of each matching row is appended with a "|| " separator, in the order
                // Select returns the rows.
                strResult.Append(item[1]).Append("|| ");
            }

            string strWeekdayResult = strResult.ToString();
            strWeekdayResult = clsCommon.RemoveLastChar(strWeekdayResult, 1);

            return strWeekdayResult;
        }

        #endregion
    }
}
