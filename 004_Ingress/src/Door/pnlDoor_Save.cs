/*
 * Saves the door settings edited on this panel. It compares each control's current value with the
 * value loaded in row 0 of dtInitial and writes only the columns that differ, one call to
 * AppLib.lib.clsFuncs.UpdateDoorSettingsByID per column. A successful write is followed by a
 * WriteAuditTrail entry holding a readable old and new value. The flags blnControllerDoor and
 * blnAdmsDoor pick one of three groups of controls; the third group is used when both flags are
 * false. dtInitial is only read here, so it must still hold the values from when the panel was
 * loaded. Most failed writes end the method with false at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using System.Runtime.CompilerServices;

namespace Ingress.Door
{
    public partial class pnlDoor : UserControl
    {
        /// <summary>
        /// Returns true when no save is needed or when every checked setting was either unchanged
        /// or written; returns false at the first failed write of most simple settings. Writes
        /// happen one column at a time and nothing here undoes the earlier ones, so a false result
        /// can leave some columns already updated. The door sensor, status delay and
        /// close-and-reverse writes sit inside nested ifs, and the outcome of those writes does not
        /// change the return value. Requires dtInitial to have at least one row, because every
        /// comparison reads Rows[0].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool UpdateDoorDetails()
        {
            // Delete and View modes edit nothing, so the method reports success without reading
            // any controls or touching dtInitial.
            if (this.dataType == AppLib.lib.clsConst.PanelMode.Delete || this.dataType == AppLib.lib.clsConst.PanelMode.View)
            {
                return true;
            }

            // parentItemID keys every UpdateDoorSettingsByID call and every audit entry below. It
            // is converted to a string once so each call gets the same text.
            string parentItemID = this.GetParentItemID().ToString();
            // The door number is read from the loaded row rather than from a control, so audit
            // entries carry the number the door had before this save.
            string doorNo = dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorNo.ToString()].ToString();

            // Only one branch runs. If blnControllerDoor and blnAdmsDoor were both true, the
            // controller branch would win because it is tested first.
            if (this.blnControllerDoor)
            {
                // With no timezone selected the stored passage timezone is left as it is in this
                // branch. The ADMS and third branches instead write a zero value when nothing is
                // selected.
                if (cboDoorPassageTimezone.SelectedItem != null)
                {
                    // The trimmed stored text is compared through string.Equals(object) against
                    // EditValue. This only counts as equal when EditValue holds a string with
                    // exactly the same text; any other value type is treated as a change and is
                    // written.
                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim().Equals(cboDoorPassageTimezone.EditValue))
                    {
                        // EditValue is written as text, but the audit shows the names: the old
                        // timezone is looked up by ID through GetDoorTimezoneNameByID, and the new
                        // one is the selected item's text.
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString(), cboDoorPassageTimezone.EditValue.ToString()))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageTimezone, AppLib.lib.clsFuncs.GetDoorTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim()), cboDoorPassageTimezone.SelectedItem.ToString(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            // Returning here skips every later setting, including those further
                            // down in this branch.
                            return false;
                        }
                    }
                }

                // Holiday passage timezone follows the same pattern as the passage timezone above.
                // It has its own column and label, and it is compared against EditValue as an
                // object.
                if (cboDoorPassageHoliday.SelectedItem != null)
                {
                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPsgHolidayTZ.ToString()].ToString().Trim().Equals(cboDoorPassageHoliday.EditValue))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPsgHolidayTZ.ToString(), cboDoorPassageHoliday.EditValue.ToString()))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageHolidayTimezone, AppLib.lib.clsFuncs.GetDoorTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPsgHolidayTZ.ToString()].ToString().Trim()), cboDoorPassageHoliday.SelectedItem.ToString(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // The entry device is tested on EditValue rather than SelectedItem. A null
                // EditValue leaves the stored device unchanged.
                if (cboEntryDevice.EditValue != null)
                {
                    string iIDDevice = cboEntryDevice.EditValue.ToString();

                    // Here both sides are strings, because iIDDevice is EditValue already turned
                    // into text. For example, a stored " 12" trims to "12" and matches an
                    // EditValue of 12, so nothing is written.
                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.IIDEntryDevice.ToString()].ToString().Trim().Equals(iIDDevice))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.IIDEntryDevice.ToString(), iIDDevice))
                        {
                            // The old device name is looked up by converting the stored ID with
                            // clsCommon.ToInt. The new name comes from the combo's DisplayText
                            // passed through GetFullAccessDesc, so the two sides of the audit are
                            // built differently.
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorEntryDevice, AppLib.lib.clsFuncs.GetDoorEntryDeviceName(AppLib.lib.clsCommon.ToInt(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.IIDEntryDevice.ToString()].ToString().Trim())), GetFullAccessDesc(cboEntryDevice.DisplayText), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString()].ToString().Trim().Equals(txtLockOpenDuration.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString(), txtLockOpenDuration.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorLockOpenDuration, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString()].ToString().Trim(), txtLockOpenDuration.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Punch interval uses the same trim-compare, write-raw-text rule as lock open
                // duration.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.PunchInterval.ToString()].ToString().Trim().Equals(txtPunchInterval.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.PunchInterval.ToString(), txtPunchInterval.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorPunchInterval, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.PunchInterval.ToString()].ToString().Trim(), txtPunchInterval.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Password fields are compared like any text field, but the audit entry masks both
                // the old and the new value.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DuressPassword.ToString()].ToString().Trim().Equals(txtDuressPassword.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DuressPassword.ToString(), txtDuressPassword.Text))
                    {
                        // Only the fact that the duress password changed is recorded; neither
                        // value reaches the audit trail.
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorDuressPassword, "******", "******", AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyPassword.ToString()].ToString().Trim().Equals(txtEmergencyPassword.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.EmergencyPassword.ToString(), txtEmergencyPassword.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorEmergencyPassword, "******", "******", AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // GetVerifyMode builds the stored code from the panel's controls. The same code is
                // written to the database and passed to GetVerifyModeDesc for the audit, so the
                // logged text matches what was saved.
                string verifyMode = GetVerifyMode();

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.VerifyMode.ToString()].ToString().Trim().Equals(verifyMode))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.VerifyMode.ToString(), verifyMode))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_VerifyMode, GetVerifyModeDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.VerifyMode.ToString()].ToString().Trim()), GetVerifyModeDesc(verifyMode), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Door sensor, status delay and close-and-reverse are handled together, because
                // the delay and alarm values depend on the sensor choice. The sensor value written
                // is the combo's SelectedIndex as text, so the order of the combo items decides
                // the stored codes.
                string initDoorSensor = dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorSensor.ToString()].ToString().Trim();
                string updDoorSensor = cboDoorSensor.SelectedIndex.ToString();
                // These defaults (NumMax for the delay, IntZeroStr for close-and-reverse) are what
                // gets written when the new sensor value equals the No constant. Otherwise they
                // are replaced from the text box and check box just below.
                string updDelay = AppLib.lib.clsConst.NumMax;
                string updDelayClose = AppLib.lib.clsConst.IntZeroStr;
                if (updDoorSensor != AppLib.lib.clsConst.No)
                {
                    updDelay = txtDoorStatusDelay.Text.Trim();
                    // IsChecked is a nullable bool, so only an explicit true picks NumMax; false
                    // and null both leave IntZeroStr.
                    if (chkCloseAndReverse.IsChecked == true)
                        updDelayClose = AppLib.lib.clsConst.NumMax;
                    else
                        updDelayClose = AppLib.lib.clsConst.IntZeroStr;
                }

                // The branch is chosen by SelectedIndex == 0, while the defaults above were chosen
                // by comparing the index text with No. These are separate tests and both affect
                // what is written.
                if (cboDoorSensor.SelectedIndex == 0)
                {
                    // Index 0 causes a write only when the stored sensor differs from No. All
                    // three columns are then written in order, each only if the previous write
                    // succeeded. The audit logs the old delay and alarm values with an empty new
                    // value.
                    if (initDoorSensor != AppLib.lib.clsConst.No)
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, true), GetDoorSensorTypeDesc(updDoorSensor, true), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            // The status delay is written only after the sensor write has
                            // succeeded. A failed sensor write therefore also skips the delay and
                            // close-and-reverse columns.
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim(), "", AppLib.lib.clsLanguage.AuditTrail_Edit);
                                if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString(), updDelayClose))
                                {
                                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorCloseAndReverseAlarm, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString()].ToString().Trim()), "", AppLib.lib.clsLanguage.AuditTrail_Edit);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The stored sensor equals No and a non-zero index is chosen. Sensor, delay
                    // and close-and-reverse are written together, and the audit logs empty old
                    // values for the delay and alarm. For example, choosing index 2 with a delay
                    // of "10" writes "2", "10" and the check box flag.
                    if (initDoorSensor == AppLib.lib.clsConst.No)
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, true), GetDoorSensorTypeDesc(updDoorSensor, true), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, "", txtDoorStatusDelay.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                                if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString(), updDelayClose))
                                {
                                    // The audit records the check box state as the localized Yes
                                    // or No text. A null IsChecked falls to the No entry, which
                                    // matches the IntZeroStr written above.
                                    if (chkCloseAndReverse.IsChecked == true)
                                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorCloseAndReverseAlarm, "", AppLib.lib.clsLanguage.YesNo_Yes, AppLib.lib.clsLanguage.AuditTrail_Edit);
                                    else
                                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorCloseAndReverseAlarm, "", AppLib.lib.clsLanguage.YesNo_No, AppLib.lib.clsLanguage.AuditTrail_Edit);
                                }
                            }
                        }
                    }
                    else
                    {
                       // The sensor was already set and stays set, so each of the three columns is
                       // checked on its own. Here the sensor column is written only if the index
                       // text differs from the stored code.
                       if (initDoorSensor != updDoorSensor)
                        {
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, true), GetDoorSensorTypeDesc(updDoorSensor, true), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }

                        // The delay is compared with the raw text box contents, trimmed, and
                        // updDelay is written. Because the new sensor passed the line-138 test
                        // here, updDelay holds that same trimmed text.
                        if (dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim() != txtDoorStatusDelay.Text.Trim())
                        {
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim(), txtDoorStatusDelay.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }
                        // Close-and-reverse is written only when the stored flag and the check box
                        // disagree. A stored No with a ticked box writes NumMax, and any other
                        // stored value with an unticked box writes IntZeroStr.
                        if (dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString()].ToString().Trim() == AppLib.lib.clsConst.No)
                        {
                            if (chkCloseAndReverse.IsChecked == true)
                            {
                                if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString(), updDelayClose))
                                {
                                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorCloseAndReverseAlarm, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString()].ToString().Trim()), AppLib.lib.clsLanguage.YesNo_Yes, AppLib.lib.clsLanguage.AuditTrail_Edit);
                                }
                            }
                        }
                        else
                        {
                            // The test is IsChecked == false, so a null check box state writes
                            // nothing when the stored value is not No.
                            if (chkCloseAndReverse.IsChecked == false)
                            {
                                if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString(), updDelayClose))
                                {
                                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorCloseAndReverseAlarm, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.CloseAndReverseAlarm.ToString()].ToString().Trim()), AppLib.lib.clsLanguage.YesNo_No, AppLib.lib.clsLanguage.AuditTrail_Edit);
                                }
                            }
                        }
                    }
                }

                // A null IsChecked counts as unchecked and is saved as No.
                string emergencyDoor = (chkEmergencyDoor.IsChecked == true) ? AppLib.lib.clsConst.Yes : AppLib.lib.clsConst.No;

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString()].ToString().Trim().Equals(emergencyDoor))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString(), emergencyDoor))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorEmergencyDoor, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString()].ToString().Trim()), GetYesNoDesc(emergencyDoor), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if (this.blnAdmsDoor)
            {
                // The ADMS timezone combo is compared by trimmed text on both sides, so a numeric
                // EditValue still matches its stored text.
                if (cboDoorPassageTimezoneAdms.SelectedItem != null)
                {
                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim().Equals(cboDoorPassageTimezoneAdms.EditValue.ToString().Trim()))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString(), cboDoorPassageTimezoneAdms.EditValue.ToString()))
                        {
                            // Names in this branch come from GetTimezoneNameByID, not the
                            // GetDoorTimezoneNameByID used by the other two branches.
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageTimezone, AppLib.lib.clsFuncs.GetTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim()), cboDoorPassageTimezoneAdms.SelectedItem.ToString(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // With no selection, "0" is written and audited every time this runs, even
                    // when the stored value is already "0", and a failure returns false.
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString(), "0"))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageTimezone, AppLib.lib.clsFuncs.GetTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim()), "", AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The ADMS lock open duration, duress password and emergency password use the same
                // trim-compare, write-raw-text pattern as the controller branch, reading the Adms
                // controls.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString()].ToString().Trim().Equals(txtLockOpenDurationAdms.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString(), txtLockOpenDurationAdms.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorLockOpenDuration, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString()].ToString().Trim(), txtLockOpenDurationAdms.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DuressPassword.ToString()].ToString().Trim().Equals(txtDuressPasswordAdms.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DuressPassword.ToString(), txtDuressPasswordAdms.Text))
                    {
                        // The password values are masked in the audit, as in the controller
                        // branch.
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorDuressPassword, "******", "******", AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyPassword.ToString()].ToString().Trim().Equals(txtEmergencyPasswordAdms.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.EmergencyPassword.ToString(), txtEmergencyPasswordAdms.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorEmergencyPassword, "******", "******", AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The verify mode is built by the same GetVerifyMode call as in the controller
                // branch. ADMS has no controls of its own for it in this method.
                string verifyMode = GetVerifyMode();

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.VerifyMode.ToString()].ToString().Trim().Equals(verifyMode))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.VerifyMode.ToString(), verifyMode))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_VerifyMode, GetVerifyModeDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.VerifyMode.ToString()].ToString().Trim()), GetVerifyModeDesc(verifyMode), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // ADMS handles the sensor and status delay but has no close-and-reverse column.
                // When the new sensor equals No, the delay written is StrZero instead of the
                // controller's NumMax.
                string initDoorSensor = dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorSensor.ToString()].ToString().Trim();
                string updDoorSensor = cboDoorSensorAdms.SelectedIndex.ToString();
                string updDelay = AppLib.lib.clsConst.StrZero;
                if (updDoorSensor != AppLib.lib.clsConst.No)
                {
                    updDelay = txtDoorStatusDelayAdms.Text.Trim();
                }

                // As in the controller branch, index 0 writes the sensor and delay only when the
                // stored sensor is not No. The delay write depends on the sensor write succeeding.
                if (cboDoorSensorAdms.SelectedIndex == 0)
                {
                    if (initDoorSensor != AppLib.lib.clsConst.No)
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, true), GetDoorSensorTypeDesc(updDoorSensor, true), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim(), "", AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }
                    }
                }
                else
                {
                    // The stored sensor is No and a non-zero index is chosen, so both columns are
                    // written and the old delay is logged as empty.
                    if (initDoorSensor == AppLib.lib.clsConst.No)
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, true), GetDoorSensorTypeDesc(updDoorSensor, true), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, "", txtDoorStatusDelayAdms.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }
                    }
                    else
                    {
                        // The sensor was already set, so the sensor and delay are each written
                        // only when they differ.
                        if (initDoorSensor != updDoorSensor)
                        {
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, true), GetDoorSensorTypeDesc(updDoorSensor, true), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }

                        // Unlike the controller branch, this compares against updDelay itself.
                        // When the sensor index text equals No, the stored delay is checked
                        // against StrZero rather than the text box.
                        if (dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim() != updDelay)
                        {
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim(), txtDoorStatusDelayAdms.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }
                    }
                }

                // ADMS doors save an emergency-door flag like the controller branch and also a
                // disable-alarm flag below. Both treat a null check box as No.
                string emergencyDoor = (chkEmergencyDoorAdms.IsChecked == true) ? AppLib.lib.clsConst.Yes : AppLib.lib.clsConst.No;

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString()].ToString().Trim().Equals(emergencyDoor))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString(), emergencyDoor))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorEmergencyDoor, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString()].ToString().Trim()), GetYesNoDesc(emergencyDoor), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The disable-alarm column is written only in the ADMS branch.
                string disableAlarm = (chkDisableAlarmAdms.IsChecked == true) ? AppLib.lib.clsConst.Yes : AppLib.lib.clsConst.No;

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DisableAlarm.ToString()].ToString().Trim().Equals(disableAlarm))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DisableAlarm.ToString(), disableAlarm))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorDisableAlarm, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DisableAlarm.ToString()].ToString().Trim()), GetYesNoDesc(disableAlarm), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // This branch stores the keep-open combo in the DoorPassageTZ column, comparing
                // trimmed text on both sides.
                if (cboDoorKeepOpen.SelectedItem != null)
                {
                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim().Equals(cboDoorKeepOpen.EditValue.ToString().Trim()))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString(), cboDoorKeepOpen.EditValue.ToString()))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageTimezone, AppLib.lib.clsFuncs.GetDoorTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim()), cboDoorKeepOpen.SelectedItem.ToString(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // With no keep-open selection, IntZeroStr is written on every save and an
                    // empty new value is audited. The method continues whatever
                    // UpdateDoorSettingsByID returns.
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString(), AppLib.lib.clsConst.IntZeroStr))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageTimezone, AppLib.lib.clsFuncs.GetDoorTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim()), "", AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                }

                // The holiday timezone uses the same select-or-zero pattern as keep-open. It
                // writes IntZeroStr to DoorPsgHolidayTZ on every save when nothing is selected.
                if (cboDoorPassageHoliday_stand.SelectedItem != null)
                {
                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPsgHolidayTZ.ToString()].ToString().Trim().Equals(cboDoorPassageHoliday_stand.EditValue.ToString().Trim()))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPsgHolidayTZ.ToString(), cboDoorPassageHoliday_stand.EditValue.ToString()))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageTimezone, AppLib.lib.clsFuncs.GetDoorTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPsgHolidayTZ.ToString()].ToString().Trim()), cboDoorPassageHoliday_stand.SelectedItem.ToString(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorPsgHolidayTZ.ToString(), AppLib.lib.clsConst.IntZeroStr))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_PassageTimezone, AppLib.lib.clsFuncs.GetDoorTimezoneNameByID(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorPassageTZ.ToString()].ToString().Trim()), "", AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                }

                // The full access device exists only in this branch. A null EditValue leaves the
                // stored device untouched.
                if (cboFullAccessDevice.EditValue != null)
                {
                    string iIDDevice = cboFullAccessDevice.EditValue.ToString();

                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.IIDFullAccess.ToString()].ToString().Trim().Equals(iIDDevice))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.IIDFullAccess.ToString(), iIDDevice))
                        {
                            // The old device name is resolved with GetDeviceNameByIIDDevice from
                            // the stored ID as an int. The new one comes from the combo's
                            // DisplayText through GetFullAccessDesc.
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_FullAccessDevice, AppLib.lib.clsFuncs.GetDeviceNameByIIDDevice(AppLib.lib.clsCommon.ToInt(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.IIDFullAccess.ToString()].ToString().Trim())), GetFullAccessDesc(cboFullAccessDevice.DisplayText), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // The entry device is saved the same way as in the controller branch, from this
                // branch's own combo.
                if (cboEntryDevice_Stand.EditValue != null)
                {
                    string iIDDevice = cboEntryDevice_Stand.EditValue.ToString();

                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.IIDEntryDevice.ToString()].ToString().Trim().Equals(iIDDevice))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.IIDEntryDevice.ToString(), iIDDevice))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorEntryDevice, AppLib.lib.clsFuncs.GetDoorEntryDeviceName(AppLib.lib.clsCommon.ToInt(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.IIDEntryDevice.ToString()].ToString().Trim())), GetFullAccessDesc(cboEntryDevice_Stand.DisplayText), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // Lock open duration and alarm delay are compared trimmed and written as typed.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString()].ToString().Trim().Equals(txtLockOpenDuration_Stand.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString(), txtLockOpenDuration_Stand.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorLockOpenDuration, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.LockOpenDuration.ToString()].ToString().Trim(), txtLockOpenDuration_Stand.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.AlarmDelay.ToString()].ToString().Trim().Equals(txtAlarmDelay_Stand.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.AlarmDelay.ToString(), txtAlarmDelay_Stand.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorAlarmDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.AlarmDelay.ToString()].ToString().Trim(), txtAlarmDelay_Stand.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The error-count alarm stores the selected item's own text, not its index. With
                // no selection the stored value is kept.
                if (cboErrorTimesAlarm.SelectedItem != null)
                {
                    if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.ErrorTimesAlarm.ToString()].ToString().Trim().Equals(cboErrorTimesAlarm.SelectedItem.ToString().Trim()))
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.ErrorTimesAlarm.ToString(), cboErrorTimesAlarm.SelectedItem.ToString()))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorErrorTimesAlarm, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.ErrorTimesAlarm.ToString()].ToString().Trim(), cboErrorTimesAlarm.SelectedItem.ToString().Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // The three duress options store the combo's SelectedIndex as text, so the item
                // order fixes the stored codes. GetYesNoDesc turns both the old and new codes into
                // readable text for the audit.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DuressPwd.ToString()].ToString().Trim().Equals(cboDuressPwd.SelectedIndex.ToString().Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DuressPwd.ToString(), cboDuressPwd.SelectedIndex.ToString()))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DuressPwd, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DuressPwd.ToString()].ToString().Trim()), GetYesNoDesc(cboDuressPwd.SelectedIndex.ToString().Trim()), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Same index-as-code pattern as the duress password option, for the Duress11
                // column.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.Duress11.ToString()].ToString().Trim().Equals(cboDuress11.SelectedIndex.ToString().Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.Duress11.ToString(), cboDuress11.SelectedIndex.ToString()))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_Duress11, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.Duress11.ToString()].ToString().Trim()), GetYesNoDesc(cboDuress11.SelectedIndex.ToString().Trim()), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Same index-as-code pattern again, for the Duress1N column.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.Duress1N.ToString()].ToString().Trim().Equals(cboDuress1N.SelectedIndex.ToString().Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.Duress1N.ToString(), cboDuress1N.SelectedIndex.ToString()))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_Duress1N, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.Duress1N.ToString()].ToString().Trim()), GetYesNoDesc(cboDuress1N.SelectedIndex.ToString().Trim()), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Duress alarm delay is compared trimmed and written as typed, into the
                // DuressAlarmDelay column.
                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DuressAlarmDelay.ToString()].ToString().Trim().Equals(txtDuressAlarmDelay.Text.Trim()))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DuressAlarmDelay.ToString(), txtDuressAlarmDelay.Text))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorAlarmDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DuressAlarmDelay.ToString()].ToString().Trim(), txtDuressAlarmDelay.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The sensor code here comes from GetStandDoorSensorType rather than a combo
                // index. GetDoorSensorTypeDesc is called with false in this branch and with true
                // in the other two.
                string initDoorSensor = dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorSensor.ToString()].ToString().Trim();
                string updDoorSensor = GetStandDoorSensorType();
                string updDelay = AppLib.lib.clsConst.IntZeroStr;

                // A new sensor equal to NumFive leads to a write only when the stored value
                // differs from NumFive. The delay is then reset to IntZeroStr, and the audit logs
                // the old delay with an empty new value.
                if (updDoorSensor == AppLib.lib.clsConst.NumFive)
                {
                    if (initDoorSensor != AppLib.lib.clsConst.NumFive)
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, false), GetDoorSensorTypeDesc(updDoorSensor, false), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim(), "", AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }
                    }
                }
                else
                {
                    // For any other sensor code the delay comes from the text box, trimmed.
                    updDelay = txtDoorStatusDelay_Stand.Text.Trim();

                    if (initDoorSensor == AppLib.lib.clsConst.No)
                    {
                        if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, false), GetDoorSensorTypeDesc(updDoorSensor, false), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, "", txtDoorStatusDelay_Stand.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the sensor is written only if its code changed.
                        if (updDoorSensor != initDoorSensor)
                        {
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorSensor.ToString(), updDoorSensor))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorSensor, GetDoorSensorTypeDesc(initDoorSensor, false), GetDoorSensorTypeDesc(updDoorSensor, false), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }

                        // The delay is compared with the trimmed text box, which is also the value
                        // in updDelay at this point.
                        if (dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim() != txtDoorStatusDelay_Stand.Text.Trim())
                        {
                            if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString(), updDelay))
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorStatusDelay, dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.DoorStatusDelay.ToString()].ToString().Trim(), txtDoorStatusDelay_Stand.Text.Trim(), AppLib.lib.clsLanguage.AuditTrail_Edit);
                            }
                        }
                    }
                }

                // The emergency-door flag is saved from this branch's own check box, and a null
                // state counts as No.
                string emergencyDoor = (chkEmergencyDoor_Stand.IsChecked == true) ? AppLib.lib.clsConst.Yes : AppLib.lib.clsConst.No;

                if (!dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString()].ToString().Trim().Equals(emergencyDoor))
                {
                    if (AppLib.lib.clsFuncs.UpdateDoorSettingsByID(parentItemID, AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString(), emergencyDoor))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsLanguage.AuditTrail_MsgSource_Door, parentItemID, doorNo, AppLib.lib.clsLanguage.AuditTrail_DoorEmergencyDoor, GetYesNoDesc(dtInitial.Rows[0][AppLib.lib.clsConst.Client_Door.EmergencyDoor.ToString()].ToString().Trim()), GetYesNoDesc(emergencyDoor), AppLib.lib.clsLanguage.AuditTrail_Edit);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Reached when every setting that was checked was either unchanged or written.
            // Failures inside the nested sensor writes, and the unconditional zero writes in the
            // third branch, also end up here.
            return true;
        }
    }
}
