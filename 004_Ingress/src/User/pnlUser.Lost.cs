using System.Collections.Generic;
using System.Linq;
using AppLib.lib;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    public partial class pnlUser
    {
        /// <summary>
        /// Shows a text pick list's entries in the chosen language; the stored value stays the
        /// entry's own text (ValueMember Key, DisplayMember Value).
        /// </summary>
        private void Populate_Combobox_Multilangual(ComboBoxEdit cbo)
        {
            if (!(cbo.ItemsSource is IEnumerable<string> items))
                return;
            cbo.ItemsSource = items.Select(s => new KeyValuePair<string, string>(s, clsFuncs.PopulateMultilangual(s))).ToList();
            cbo.ValueMember = "Key";
            cbo.DisplayMember = "Value";
        }

        /// <summary>The dates shown match no preset period: the period box shows none (a custom range).</summary>
        private void LoadCustomDateRange()
        {
            cboDate.SelectedIndex = (int)CommonRange.None;
        }

        /// <summary>Ticks or clears every card of the grid (its checkBoxColumn, which the edit and removal read).</summary>
        private void SetAction(bool bAction)
        {
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowHandle))
                    gridControl1.SetCellValue(rowHandle, "checkBoxColumn", bAction);
            }
        }

        /// <summary>The header's check box shows whether every row of the grid is ticked.</summary>
        private void HeaderCheckedViewItemAction()
        {
            int iChecked = 0, iRows = 0;
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (gridControl1.IsGroupRowHandle(rowHandle))
                    continue;
                iRows++;
                if (clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "checkBoxColumn")))
                    iChecked++;
            }
            SetViewHeaderChecked(iRows > 0 && iChecked == iRows);
        }

        /// <summary>
        /// After the change-of-ID dialog's own OK (which changes it on the ticked terminals, reading
        /// the user under the old ID until they are done and the dialog closes): once the dialog
        /// has closed (at once when its OK closed it already) and only when it accepted the change
        /// (its DialogResult true, set when the terminals were done), the user and its records,
        /// attendance included, are stored under the ID the terminals got (the box's, leading
        /// zeros stripped as the save does). The rest of the save then writes under it, and the
        /// panel's reload after the save (from the tree node) shows the user under it.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string sUserID = txtUserID.Text.TrimStart(new char[] { '0' }).Trim();
            if (sUserID == objUser.sUserID || clsSQL.User_CheckUserExisted(sUserID))
                return;
            void Store()
            {
                using (System.Data.DataTable dt = clsSQL.User_GetAuditData(objUser.sUserID))
                {
                    if (!clsSQL.User_UpdateUserID(sUserID, objUser.sUserID))
                        return;
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        string sUpdate = clsSQL.AuditData_GetControlSum(row, sUserID, objUser.sUserID);
                        if (!string.IsNullOrEmpty(sUpdate)) clsCommon.SQLUpdateCommand(sUpdate);
                    }
                }
                objUser.sUserID = objUserInfo.sUserID = sUserID;
                ((object[])MainWindow.selectedNode.Tag)[0] = sUserID;
            }
            Window win = Window.GetWindow((DependencyObject)sender);
            if (win.IsVisible) win.Closed += (s, a) => { if (win.DialogResult == true) Store(); };
            else if (win.DialogResult == true) Store();
        }

        /// <summary>The change of ID was cancelled: the box shows the user's stored ID again.</summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            txtUserID.Text = objUser.sUserID;
        }

        // The Check*Changed steps of a save compare what the panel shows with the user's record
        // as it was loaded (objUser, objUserInfo).

        private static bool Differs(object shown, string stored)
        {
            return (shown == null ? string.Empty : shown.ToString().Trim()) != (stored ?? string.Empty).Trim();
        }

        private bool CheckBasicInfoChanged()
        {
            return Differs(txtUsername.Text, objUser.sUsername) || Differs(txtName.Text, objUser.sFirstName) || Differs(txtLName.Text, objUser.sLastName)
                || Differs(txtEmployeeID.Text, objUser.sEmployeeNo) || Differs(txtID.Text, objUser.sIC) || Differs(txtEmail.Text, objUser.sEmail)
                || Differs(txtPhone.Text, objUser.sPhoneNo) || Differs(txtAddress.Text, objUser.sAddress) || Differs(cboDesignation.EditValue, objUser.sDesignation)
                || Differs(cboNationality.EditValue, objUser.sNationality) || Differs(cboRace.EditValue, objUser.sRace)
                || Differs(cboMaritalStatus.EditValue, objUser.iMaritalStatus.ToString()) || Differs(cboReligion.EditValue, objUser.iReligion.ToString())
                || Differs(txtEmergencyName.Text, objUser.sEmergencyName) || Differs(txtEmergencyContact.Text, objUser.sEmergencyContact)
                || Differs(txtEmergencyRelation.Text, objUser.sEmergencyRelation);
        }

        private bool CheckFPCardChanged()
        {
            return Differs(txtCard.Text, objUserInfo.sCardNo);
        }

        private bool CheckThirdPartyChanged()
        {
            return Differs(cboAccessGroup.EditValue, objUser.sAccess);
        }

        private bool CheckFPFaceChanged()
        {
            return Differs(txtFace.Text, clsSQL.User_CalcCountFace(objUser.sUserID));
        }

        private bool CheckPaymentChanged()
        {
            return Differs(cboPayClass.EditValue, objUser.sPayClass) || Differs(txtPayRate.Text, objUser.sPayRate);
        }

        private bool CheckLeaveChanged()
        {
            bool bSuspended = !string.IsNullOrEmpty(objUser.sSuspendedDate);
            string sExpiry = datExpiry.DisplayDateTime == string.Empty ? string.Empty : datExpiry.DateTime.ToString("yyyy-MM-dd");
            string sStoredExpiry = objUser.sExpiryDate == string.Empty ? string.Empty : System.Convert.ToDateTime(objUser.sExpiryDate).ToString("yyyy-MM-dd");
            return (chkSuspended.IsChecked == true) != bSuspended || sExpiry != sStoredExpiry;
        }

        private bool CheckShiftChanged()
        {
            return Differs(cboRoster.EditValue, objUser.sRoster);
        }

        /// <summary>
        /// The user's own fields are written by Save_User_Class, which every save runs first
        /// (UserSettings); their tab takes them back, so that the next save compares with what is
        /// stored.
        /// </summary>
        private void SaveCustomFields()
        {
            Load_UserDefined();
        }

        // The groups of fields that every save writes (each save step writes its field only when
        // it changed, and logs it).

        /// <summary>The account: name, password, department, date of birth, photo, class.</summary>
        private void UserSettings()
        {
            saveUsername();
            savePassword();
            Save_User_Department();
            Save_User_DOB();
            SetPhoto();
            Save_User_Class();
        }

        /// <summary>The card's validity: issue and expiry dates, suspension.</summary>
        private void CardSettings()
        {
            saveDateIssue();
            saveDateExpiry();
            saveIsSuspended();
        }

        /// <summary>The personal details: nationality, marital status, religion, race, emergency contact.</summary>
        private void OtherSettings()
        {
            saveNationality();
            saveMaritalStatus();
            saveReligion();
            saveRace();
            Save();
        }

        /// <summary>What the terminals hold of the user: privilege and verification type.</summary>
        private void DeviceSettings()
        {
            saveUserPrivilege();
            saveUserVerificationType();
        }

        /// <summary>The time-attendance assignment: roster and pay class.</summary>
        private void AdditionalSettings()
        {
            Save_User_Roster();
            Save_User_PayClass();
        }
    }
}
