/*
 * Fills the door panel's dropdowns from stored door codes, switches the panel between viewing and
 * editing, and saves the edits. The Set methods turn raw codes from the door record into localized
 * labels and put them on the matching combo box. SetControlEditable sets the shared edit flag and
 * the Apply, Cancel and Edit buttons, then calls EnableDisableControl to enable the inputs of one
 * tab. StoreDoorDetails is the save entry point: it checks the name, then StoreDoorInfo writes the
 * name and description through UpdateDoorBasicInfo before UpdateDoorDetails. The first row of
 * dt_Door is the baseline that the edited values are compared against.
 */
using AppLib;
using AppLib.lib;
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ingress.Door;
using DevExpress.Xpf.Editors;
using Ingressus;
using AppLib.IngressLib;
using AppLib.Data;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

namespace Ingress.Door
{
    public partial class pnlDoor : UserControl
    {
        /// <summary>
        /// Maps a two-digit sensor code to its localized label for the _Stand sensor combo box; for
        /// example "01" gives the normal-open label.
        /// </summary>
        protected void SetDoorSensorType_Stand(String DoorSensorType)
        {
            // The None label is the fallback, so null, empty or unknown codes still show a valid
            // item instead of leaving the combo box blank.
            string doorSensorType = clsLanguage.DoorSensor_None;
            switch (DoorSensorType)
            {
                case "01":
                    doorSensorType = clsLanguage.DoorSensor_NormalOpen;
                    break;
                case "02":
                    doorSensorType = clsLanguage.DoorSensor_NormalClose;
                    break;
            }
            // Both Text and SelectedItem are set so the editor shows the label and the matching
            // list entry is selected; this holds only if the label string is one of the combo's
            // items.
            cboDoorSensor_Stand.Text = doorSensorType;
            cboDoorSensor_Stand.SelectedItem = doorSensorType;
        }

        /// <summary>
        /// Does the same mapping as the _Stand version for the ADMS sensor combo box, but with the
        /// letter codes "NO" and "NC". Any other value falls back to None.
        /// </summary>
        protected void SetDoorSensorType_Awdms(String DoorSensorType)
        {
            string doorSensorType = clsLanguage.DoorSensor_None;
            switch (DoorSensorType)
            {
                case "NO":
                    doorSensorType = clsLanguage.DoorSensor_NormalOpen;
                    break;
                case "NC":
                    doorSensorType = clsLanguage.DoorSensor_NormalClose;
                    break;
            }
            cboDoorSensorAdms.Text = doorSensorType;
            cboDoorSensorAdms.SelectedItem = doorSensorType;
        }

        /// <summary>
        /// Chooses the code table by door kind. The controller check comes first, so a door flagged
        /// as both uses the controller table. If neither flag is set, no combo box is touched.
        /// </summary>
        protected void SetVerifyMode(String verifyMode)
        {
            string valueStr = string.Empty;
            if (blnControllerDoor)
            {
                // For controller doors an unknown code falls back to the Card label, so "99" shows
                // Card rather than a blank entry.
                valueStr = clsLanguage.VerifyMode_Card;
                switch (verifyMode)
                {
                    case "0": valueStr = clsLanguage.VerifyMode_Card; break;
                    case "1": valueStr = clsLanguage.VerifyMode_FP; break;
                    case "4": valueStr = clsLanguage.VerifyMode_CardOrFP; break;
                    case "6": valueStr = clsLanguage.VerifyMode_CardnFP; break;
                    case "11": valueStr = clsLanguage.VerifyMode_CardnPassword; break;
                    case "14": valueStr = clsLanguage.VerifyMode_PINnPassword; break;
                    case "17": valueStr = clsLanguage.VerifyMode_CardOrPINnPassword; break;
                }

                cboVerifyMode.Text = valueStr;
                cboVerifyMode.SelectedItem = valueStr;
            }
            else if (blnAdmsDoor)
            {
                // Unlike the controller branch, there is no default here, so an unlisted ADMS code
                // leaves valueStr empty and the combo box is cleared.
                switch (verifyMode)
                {
                    case "40194": valueStr = clsLanguage.VerifyMode_CardnPassword; break;
                    case "38146": valueStr = clsLanguage.VerifyMode_PINnFP; break;
                    case "37122": valueStr = clsLanguage.VerifyMode_CardnFP; break;
                    case "36098": valueStr = clsLanguage.VerifyMode_FPnPassword; break;
                    case "35074": valueStr = clsLanguage.VerifyMode_CardOrFP; break;
                    case "34050": valueStr = clsLanguage.VerifyMode_PasswordOrCardOrFace; break;
                    case "33026": valueStr = clsLanguage.VerifyMode_FPOrPassword; break;
                    case "32002": valueStr = clsLanguage.VerifyMode_FPnPasswordnCard; break;
                    case "30978": valueStr = clsLanguage.VerifyMode_PINnFPnPassword; break;
                    case "29954": valueStr = clsLanguage.VerifyMode_FingerprintnCardOrPin; break;//Fingerprint + Card/PIN
                    case "784066": valueStr = clsLanguage.VerifyMode_Face; break;
                    case "580930": valueStr = clsLanguage.VerifyMode_FacenFingerprint; break;
                    case "532546": valueStr = clsLanguage.VerifyMode_FacenPassword; break;
                    case "516162": valueStr = clsLanguage.VerifyMode_FacenCard; break;
                    case "960306": valueStr = clsLanguage.VerifyMode_FacenFingerprintnCard; break;
                    case "927154": valueStr = clsLanguage.VerifyMode_FacenFingerprintnPassword; break;
                    case "915138": valueStr = clsLanguage.VerifyMode_FaceorCard; break;
                    case "662274": valueStr = clsLanguage.VerifyMode_FaceorPasswordnCard; break;
                    case "1012642": valueStr = clsLanguage.VerifyMode_Palm; break;
                    case "10370336": valueStr = clsLanguage.VerifyMode_PalmnFace; break;
                    case "9684962": valueStr = clsLanguage.VerifyMode_PalmnFingerprint; break;
                    case "9576418": valueStr = clsLanguage.VerifyMode_PalmnFacenFingerprint; break;
                    case "1047558": valueStr = clsLanguage.VerifyMode_All; break;
                    case "565786": valueStr = clsLanguage.VerifyMode_FP; break;
                    case "950274": valueStr = clsLanguage.VerifyMode_Pin; break;
                    case "458946": valueStr = clsLanguage.VerifyMode_Password; break;
                    case "196802": valueStr = clsLanguage.VerifyMode_Card; break;
                }

                cboVerifyModeAdms.Text = valueStr;
                cboVerifyModeAdms.SelectedItem = valueStr;
            }
        }

        /// <summary>
        /// Only the exact string "0" maps to No. Every other value, including "1", empty or null,
        /// shows Yes.
        /// </summary>
        protected void SetDuressDropdownItems(ComboBoxEdit cbo, string str)
        {
            if (str == "0")
            {
                cbo.SelectedItem = clsLanguage.YesNo_No;
                cbo.Text = clsLanguage.YesNo_No;
            }
            else
            {
                cbo.SelectedItem = clsLanguage.YesNo_Yes;
                cbo.Text = clsLanguage.YesNo_Yes;
            }
        }

        #region UI Controls Enable/Disable

        /// <summary>
        /// Switches the panel between view and edit mode. SystemSettings.IsEditState is shared
        /// state that code outside this method can read, so it is set before the controls change.
        /// </summary>
        protected void SetControlEditable(int selectedIndex, Boolean status)
        {
            SystemSettings.IsEditState = status;
            txtName.IsEnabled = status;
            txtDescription.IsEnabled = status;

            EnableDisableControl(selectedIndex, status);

            // In edit mode Apply and Cancel replace Edit, and in view mode the reverse happens, so
            // only one set of actions is visible at a time.
            if (status == true)
            {
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnApply.Visibility = Visibility.Collapsed;
                btnEdit.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Enables or disables only the inputs of the given tab and records that index in
        /// intTabIndex. Tabs 3 and 4 have no inputs to toggle.
        /// </summary>
        protected void EnableDisableControl(int tabIndex, Boolean status)
        {
            intTabIndex = tabIndex;

            switch (tabIndex)
            {
                case 0:
                    txtDoorStatusDelay.IsEnabled = status;
                    txtDuressPassword.IsEnabled = status;
                    txtEmergencyPassword.IsEnabled = status;
                    txtLockOpenDuration.IsEnabled = status;
                    txtPunchInterval.IsEnabled = status;
                    cboEntryDevice.IsEnabled = status;
                    cboDoorSensor.IsEnabled = status;
                    cboVerifyMode.IsEnabled = status;
                    chkCloseAndReverse.IsEnabled = status;
                    cboDoorPassageTimezone.IsEnabled = status;

                    // The holiday box and the emergency-door check box also depend on another
                    // selection. Index 0 of the timezone or entry-device list keeps them disabled
                    // even in edit mode; for example, entry device index 2 enables the
                    // emergency-door check box.
                    if (status == true)
                    {
                        cboDoorPassageHoliday.IsEnabled = (cboDoorPassageTimezone.SelectedIndex == 0) ? false : true;
                        chkEmergencyDoor.IsEnabled = (cboEntryDevice.SelectedIndex == 0) ? false : true;
                    }
                    else
                    {
                        cboDoorPassageHoliday.IsEnabled = false;
                        chkEmergencyDoor.IsEnabled = false;
                    }
                    break;
                case 1:
                    cboFullAccessDevice.IsEnabled = status;
                    cboEntryDevice_Stand.IsEnabled = status;
                    txtDoorStatusDelay_Stand.IsEnabled = status;
                    txtLockOpenDuration_Stand.IsEnabled = status;
                    txtAlarmDelay_Stand.IsEnabled = status;
                    cboDoorSensor_Stand.IsEnabled = status;
                    cboErrorTimesAlarm.IsEnabled = status;
                    cboDoorKeepOpen.IsEnabled = status;
                    cboDoorPassageHoliday_stand.IsEnabled = status;
                    cboDuress11.IsEnabled = status;
                    cboDuress1N.IsEnabled = status;
                    cboDuressPwd.IsEnabled = status;
                    txtDuressAlarmDelay.IsEnabled = status;

                    // As on tab 0, the emergency-door check box is enabled only when an entry
                    // device other than index 0 is chosen.
                    if (status == true)
                    {
                        chkEmergencyDoor_Stand.IsEnabled = (cboEntryDevice_Stand.SelectedIndex == 0) ? false : true;
                    }
                    else
                    {
                        chkEmergencyDoor_Stand.IsEnabled = false;
                    }
                    break;
                case 2:
                    cboDoorPassageTimezoneAdms.IsEnabled = status;
                    cboDoorSensorAdms.IsEnabled = status;
                    cboVerifyModeAdms.IsEnabled = status;
                    chkDisableAlarmAdms.IsEnabled = status;
                    chkEmergencyDoorAdms.IsEnabled = status;
                    txtDoorStatusDelayAdms.IsEnabled = status;
                    txtDuressPasswordAdms.IsEnabled = status;
                    txtEmergencyPasswordAdms.IsEnabled = status;
                    txtLockOpenDurationAdms.IsEnabled = status;
                    break;
                case 3:

                    break;
                case 4:

                    break;
                // Any index outside 0 to 4 disables the whole tab control. Nothing in this method
                // enables it again, so a later call with a valid index does not restore it.
                default:
                    tabUC.IsEnabled = false;
                    break;
            }
        }

        #endregion

        #region Cursor Events and functions

        /// <summary>
        /// Sets the panel's own cursor and clears the global override so that cursor is the one
        /// shown.
        /// </summary>
        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            Mouse.OverrideCursor = null;
        }

        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            Mouse.OverrideCursor = null;
        }

        #endregion

        #region Save / update operation

        /// <summary>
        /// Save entry point. It returns false without saving when the server configuration has
        /// changed, when the trimmed name is blank, or when the name check fails. It returns true
        /// only when StoreDoorInfo succeeds, and that success is followed by an alert.
        /// </summary>
        public Boolean StoreDoorDetails()
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            if (txtName.Text.Trim() != "")
            {
                // Saving continues only when this check returns true. A false result shows the
                // duplicate-name message and puts focus back on the name box.
                if (TreeViewHelpers.ControlInvoker.IsDuplicate_IsTreeView(GetParentItem(), txtName.Text.Trim()))
                {
                    ShowWaitCursor();
                    if (StoreDoorInfo())
                    {
                        ShowWaitCursor();
                        MainWindow.ShowAlertControl();
                        ShowArrowCursor();
                        return true;
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(clsLanguage.TreeNode_DuplicateName, MessageBoxImage.Exclamation);
                    txtName.Focus();
                }
            }
            else
            {
                MainWindow.ShowMessageBox(clsLanguage.TreeNode_BlankName, MessageBoxImage.Exclamation);
                txtName.Focus();
            }

            return false;
        }

        /// <summary>
        /// The &amp;&amp; evaluates left to right and stops early, so UpdateDoorDetails runs only
        /// after the name and description updates succeed. A failure in either one shows the same
        /// failed-update message.
        /// </summary>
        protected Boolean StoreDoorInfo()
        {
            try
            {
                if (UpdateDoorBasicInfo() && UpdateDoorDetails())//update data in database
                {
                    // The sync log entry is written only after both updates succeed.
                    clsFuncs.WriteUpdateSyncLog(((int)clsConst.ClientLog_TableName.Door).ToString(), false, false);
                    ShowArrowCursor();

                    return true;
                }
                else
                {
                    ShowArrowCursor();
                    MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsConst.ClientLogRecordIDs.Awmdms_InsertClientLog, clsConst.LogFunctions.DoorPanel, clsConst.ErrorTypes.Catch, ex.Message);
                ShowArrowCursor();
                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Expects dt_Door to have at least one row. Each field is compared with its trimmed
        /// textbox value and written only if it differs, so unchanged fields cause no database call
        /// and no audit entry.
        /// </summary>
        protected Boolean UpdateDoorBasicInfo()
        {
            string id = GetParentItemID().ToString();
            string name = dt_Door.Rows[0]["name"].ToString();
            string description = dt_Door.Rows[0]["description"].ToString();

            if (!name.Equals(txtName.Text.Trim()))
            {
                // The value written is the untrimmed textbox text, while the comparison and the
                // audit trail use the trimmed text. A failed write returns false before the
                // description is checked.
                if (clsFuncs.UpdateDoorNameByID(id, txtName.Text))
                {
                    // The selected item is reloaded only after a successful rename, and before the
                    // audit entry is written.
                    ReloadSelectedItem();
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Door.ToString(), LogColumnName_Door_Name, id, name, clsConst.LogMsg_UpdateData, name, txtName.Text.Trim(), clsConst.LogAffectedTableName_Door);
                }
                else
                    return false;
            }

            if (!description.Equals(txtDescription.Text.Trim()))
            {
                // The description audit entry uses the name from dt_Door as its record label, not
                // the new name.
                if (clsFuncs.UpdateDoorDescriptionByID(id, txtDescription.Text))
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Door.ToString(), LogColumnName_Door_Description, id, name, clsConst.LogMsg_UpdateData, description, txtDescription.Text.Trim(), clsConst.LogAffectedTableName_Door);
                else
                    return false;
            }
            // Returns true when both fields were already equal or both writes succeeded.
            return true;
        }
        #endregion
    }
}
