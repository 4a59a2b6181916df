/*
 * Saves a user record edited in the user panel: checks the entered ID, dates, password, employee
 * ID and e-mail, writes each field, then saves only the data of the tab now selected. ApplyChanged
 * drives the save and passes control to one tab saver, which reports through returnvalue whether
 * an alert should be shown. Afterwards it flips the panel's edit state and refreshes the tree node
 * or the outer layout panel when the name, department or expiry call for it. The private savers
 * read the panel's fields (objUser, objUserInfo, dtRemovedCards, sTargetID) and the grid and combo
 * controls, and they run only as ApplyChanged's tab branches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Xpf.Grid;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using FarsiLibrary.FX.Win;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// To apply all the changes that are made to the user
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ApplyChanged()
        {
            // Most checks below return false before anything is written, so a failed save leaves
            // the stored record and the edit state as they were. A user ID change that passes its
            // checks opens a dialog without returning.
            string strUserID = string.Empty;
            string strDesignation = string.Empty;
            bool returnvalue = false;

            // Both fields are trimmed first, so a value made only of spaces counts as missing.
            if (string.IsNullOrEmpty(txtUserID.Text.Trim()) || string.IsNullOrEmpty(txtUsername.Text.Trim()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("QyacJ7STXtmSKDV8sxZN4Q4gvfNbqoJy3HvEr6OJaSr52nzsqSQVru/EEDWGOqp/qId0gVvU1vDq/ZxlEP5YonxBHuMvK/kjRzqa3YZSpYE="), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            else
            {
                // Leading zeros are dropped before use, so "00123" becomes "123" and "000" becomes
                // empty, which the next check rejects.
                strUserID = txtUserID.Text.TrimStart(new char[] { '0' }).Trim();
                // A null designation selection becomes an empty string, so ToString never runs on
                // null.
                strDesignation = (cboDesignation.EditValue ?? string.Empty).ToString().Trim();

                if (strUserID == string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("oam18m4LSUtZQQBh4Hc4h/4dkLl2aZDSqJfdclx9/dq51FLfgqrJWnvL3uR9oVePv0llOUFQK7Q="), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    DateTime dtIssueDate = datIssue.DateTime;
                    // An empty expiry is replaced by 9/9/9999, so the expiry-before-issue check
                    // below cannot fail when no expiry is entered.
                    DateTime dtExpiredDate = datExpiry.DisplayDateTime == string.Empty ? Convert.ToDateTime("9/9/9999") : datExpiry.DateTime;

                    if (dtExpiredDate < dtIssueDate)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("hokkSOBtoB3UwWX6p1SP5sIvkyDKte/tiMkEb8fFqUuj2UHrz5TDsYmphSXSflw3iTsBgZtlyPdRX7l+j2YEuxNVQfTjarZ/BWDrpV1RlAh4="), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }

                    // The password is only checked when it differs from the loaded value, is not
                    // blank and password checking is on. A true result from CheckUserPassword
                    // stops the save.
                    if (objUserInfo.sPassword != txtPassword.Text.Trim() && txtPassword.Text.Trim() != string.Empty && SystemSettings.IsPasswordChecking)
                    {
                        if (AppLib.Data.Function.CheckUserPassword(txtPassword.Text.Trim(), objUser.sUserID))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("QdqobO5OjSVhPiwRkMZXmR0x905uH5+VkyADMZA9M2Z+hqFxZR+DiHuBU7ie0kSBbrE3XlzcWAE="), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }

                    // The employee ID is only checked when one is entered and the setting is on.
                    // The current user ID is passed along with it.
                    if (txtEmployeeID.Text.Trim() != string.Empty && SystemSettings.IsEmpIdChecking)
                    {
                        if (AppLib.Data.Function.CheckEmployeeID(txtEmployeeID.Text.Trim(), objUser.sUserID))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("VeNdqz/wJVgCS7USwfX/9wY9mR4TPJDh0bRNIOTYW5PwdabbYMJxKwwW2t8g8/UmZsG2haUEpR03ct8YDq4+zA=="), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }

                    // E-mail is checked whenever it is not blank, with no setting to turn the
                    // check off.
                    if (!string.IsNullOrEmpty(txtEmail.Text.Trim()))
                    {
                        if (AppLib.Data.Function.CheckEmail(txtEmail.Text.Trim(), objUser.sUserID))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("UQ0x33OEdE5aj24VdFRdYpLdWLENccLtCbK1vdCA0MjGRomlDA2AAClI4dKsK3FNV6HETLf8V4rZEPDMfLgWa7+BGlt4QvFm60LU2Cxe8sk="), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }

                    // The ID is compared after leading zeros were stripped, so "007" against a
                    // stored "7" counts as unchanged.
                    if (objUser.sUserID != strUserID)
                    {
                        if (!clsSQL.User_CheckUserExisted(strUserID))
                        {
                            // The dialog gets the user's current ID together with the username,
                            // password, privilege and enabled flag as now entered. A checked
                            // Suspended box maps to isEnabled false.
                            winChangeUserID va = new winChangeUserID(
                                new ObjUserInfo
                                {
                                    sUserID = objUser.sUserID,
                                    sUsername = txtUsername.Text.Trim(),
                                    sPassword = txtPassword.Text.Trim(),
                                    iPrivilege = clsCommon.ToInt(cboPrivilege.EditValue),
                                    isEnabled = chkSuspended.IsChecked != true
                                }
                                , strUserID);

                            // Each handler is removed before it is added, so the dialog's OK and
                            // Cancel buttons call this panel's handler once each and never twice.
                            va.btnOK.Click -= new RoutedEventHandler(this.btnOK_Click);
                            va.btnOK.Click += new RoutedEventHandler(this.btnOK_Click);
                            va.btnCancel.Click -= new RoutedEventHandler(this.btnCancel_Click);
                            va.btnCancel.Click += new RoutedEventHandler(this.btnCancel_Click);
                            // ShowDialog blocks until the dialog closes. The method then goes on
                            // with the field updates below in either case.
                            va.ShowDialog();
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("pzUAYdZjXMGx9e1IFaBilqV1zuZhq/RAoCEG198VKUac02zfTXwbTdKLXPsbKoPm6d6dI16WZzCfljU7Xb9Nns+YWUXiXE8K8R8FG/kTcNf5VzNNA8WRZw=="), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }

                    // Each call passes the value now on the form, the value loaded into objUser,
                    // the user stamp, a field name and "User".
                    UpdateUserField(txtName.Text.Trim(), objUser.sFirstName, SystemSettings.TB_USERSTAMP_1, "FirstName", "User");
                    UpdateUserField(txtLName.Text.Trim(), objUser.sLastName, SystemSettings.TB_USERSTAMP_1, "LastName", "User");
                    UpdateUserField(txtAddress.Text.Trim(), objUser.sAddress, SystemSettings.TB_USERSTAMP_1, "Address", "User");
                    UpdateUserField(txtEmail.Text.Trim(), objUser.sEmail, SystemSettings.TB_USERSTAMP_1, "E-MailAddr", "User");
                    UpdateUserField(strDesignation, objUser.sDesignation, SystemSettings.TB_USERSTAMP_1, "Designation", "User");
                    UpdateUserField(txtEmployeeID.Text.Trim(), objUser.sEmployeeNo, SystemSettings.TB_USERSTAMP_1, "EmpCode", "User");
                    UpdateUserField(txtID.Text.Trim(), objUser.sIC, SystemSettings.TB_USERSTAMP_1, "IC", "User");
                    // A null EditValue from an empty pay type combo is treated as an empty string.
                    UpdateUserField((cboPayType.EditValue ?? string.Empty).ToString(), objUser.sPayType, SystemSettings.TB_USERSTAMP_1, "PayType", "User");
                    UpdateUserField(txtPhone.Text.Trim(), objUser.sPhoneNo, SystemSettings.TB_USERSTAMP_1, "Phone", "User");
                    // Remarks are passed against sOldRemark rather than a member of objUser.
                    UpdateUserField(txtRemark.Text.Trim(),  sOldRemark, SystemSettings.TB_USERSTAMP_1, "Remarks", "User");

                    // A blank pay rate becomes "0.000" or "0.00" depending on the three-decimal
                    // setting.
                    string payRate = txtPayRate.Text.Trim() == string.Empty ? (SystemSettings.IsPayRate3DecimalPlaces ? "0.000" : "0.00") : txtPayRate.Text.Trim();

                    // Where the culture uses a decimal comma, "12.50" is written as "12,50".
                    if (AppLib.Data.Function.GetCultureComma() == true)
                    {
                        payRate = payRate.Replace('.', ',');
                    }

                    UpdateUserField(payRate, objUser.sPayRate, SystemSettings.TB_USERSTAMP_1, "PayRate", "User");

                    // Gender is only passed when the combo shows text, so a blank selection leaves
                    // it out.
                    if (cboGender.DisplayText.Trim() != string.Empty)
                        UpdateUserField(cboGender.EditValue.ToString(), objUser.sGender, SystemSettings.TB_USERSTAMP_1, "Gender", "User");

                    // These settings helpers run on every save, whatever tab is selected.
                    UserSettings();
                    CardSettings();
                    OtherSettings();
                    DeviceSettings();
                    AdditionalSettings();

                    // Only the selected tab's data is saved. Index 6 and any other index save
                    // nothing here. Only tabs 0, 3 and 4 set returnvalue, so the others never
                    // raise the alert.
                    switch (UserManagement.SelectedIndex)
                    {
                        case 0:
                            returnvalue = CheckUserDetailsChanged();
                            break;
                        case 1:
                            SaveAttendancePrivilege();
                            break;
                        case 2:
                            SaveFingerPrint();
                            MainWindow.UpdateStatusBarItemDetails();
                            break;
                        case 3:
                            returnvalue = SaveCardLog();
                            break;
                        case 4:
                            returnvalue = SaveAccessGroup();
                            break;
                        case 5:
                            UpdateTimeAndAttendance();
                            break;
                        case 7:
                            SaveCustomFields();
                            break;
                    }

                    // Each successful save flips the edit state and copies it to
                    // SystemSettings.IsEditState. The panel was editing, so the controls get false
                    // and editing ends; otherwise they get true and editing starts.
                    if (isEditState == true)
                    {
                        DisabledController(false);
                        isEditState = false;
                        SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        DisabledController(true);
                        isEditState = true;
                        SystemSettings.IsEditState = true;
                    }

                    // On a name change the tree node shows the new name in font markup. Its Tag is
                    // rebuilt as user ID, name, department and the user type constant, and the ID
                    // used is the one loaded in objUser.
                    if (objUser.sUsername != txtUsername.Text.Trim())
                    {
                        TreeViewItem itm = MainWindow.selectedNode;
                        itm.Header= $"<font size='11'>{txtUsername.Text.Trim()}</font>";
                        itm.Tag = new object[] { objUser.sUserID, txtUsername.Text.Trim(), objUser.iDepartment, clsSQL.const_Object_User };
                    }

                    // A changed department replaces the outer panel with a new user view for this
                    // user, built with the loaded department ID.
                    if (objUser.sDepartment != txtDepartment.Text.Trim())
                    {
                        UserManagement va = new UserManagement();
                        va.StoreUserDetailsCallPanel(objUser.iDepartment.ToString(), objUser.sUserID);
                        MainWindow.layoutPanel_Outer.Content = va;
                    }

                    // An empty expiry here becomes the current time, not the 9/9/9999 used in the
                    // date check above.
                    DateTime dtExpiredDate1 = datExpiry.DisplayDateTime == string.Empty ? DateTime.Now : datExpiry.DateTime;

                    // With terminated users hidden and the expiry already past, the outer panel is
                    // reset to the department view. This runs after the department branch, so it
                    // replaces that view when both apply.
                    if (datExpiry.Visibility == System.Windows.Visibility.Visible && SystemSettings.ShowTerminatedUser == "0" && DateTime.Now > dtExpiredDate1)
                    {
                        UserManagement va = new UserManagement();
                        va.StoreDepartmentDetailsCallPanel(objUser.iDepartment.ToString());
                        MainWindow.layoutPanel_Outer.Content = va;
                    }

                    if (returnvalue)
                        MainWindow.ShowAlertControl();

                    return true;
                }
            }
        }

        /// <summary>
        /// To check if any user details has been changed
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckUserDetailsChanged()
        {
            // Stays false unless one of the checks below reports a change.
            bool return_value = false;

            // Every check is run and stored before the test, so all seven run even when an earlier
            // one already returned true.
            bool isBasicInfoChange = CheckBasicInfoChanged();
            bool isfpCardChange = CheckFPCardChanged();
            bool isthirdParty = CheckThirdPartyChanged();
            bool isFPface = CheckFPFaceChanged();
            bool isPayment = CheckPaymentChanged();
            bool isLeave = CheckLeaveChanged();
            bool isShift = CheckShiftChanged();

            if (isBasicInfoChange || isfpCardChange || isthirdParty || isFPface || isPayment || isLeave || isShift)
            {
                // One sync log entry is written for any number of changed areas.
                clsFuncs.WriteUpdateSyncLog("KnRJrqL7KX0eEoYEejpyWpKc7GqMT8mndnltwQP7j9qt/LqxGAOWV1yE+Ol+KfXDdiSASX8BeIQ=", false, false);
                return true;
            }

            return return_value;
        }

        /// <summary>
        /// To store all the changed value of Attendance Privilege
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAttendancePrivilege()
        {
              // The five updates run in this fixed order, and none of their results is checked
              // here.
              UpdateShift();

              UpdateLeave();

              UpdateHoliday();

              UpdateAttendancePrivilege();

              UpdateAllowedLocation();
        }

        /// <summary>
        /// To store all the changed value of Finger Print Update
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveFingerPrint()
        {
            // The sync entry is written before the finger print and face count is refreshed for
            // this user.
            clsFuncs.WriteUpdateSyncLog("zeYKOxKQ/Ma+oB5ctmEx3TUimkB38MCCAFv3PSY2EK6XXnwUg9/d+ywGGRn3obZvroahDuZiQWo=", false, false);

            clsFuncs.CountFPFaceUser(objUser.sUserID);
        }

        /// <summary>
        /// To store all the changed value of Card Log
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveCardLog()
        {
            int intCardID = 0;
            int intStatus = 0;
            string strCardNo = string.Empty;
            string strInputBy = string.Empty;
            string strRemark = string.Empty;
            bool ToSyn = false;

            try
            {
                // Rows are walked by visible index, so filtered-out rows are skipped and grouped
                // rows are mapped back to their data row handles.
                for (int rowHandle = 0; rowHandle < gridControl1.VisibleRowCount; rowHandle++)
                {
                    int dataRowHandle = gridControl1.GetRowHandleByVisibleIndex(rowHandle);
                    // Group header rows carry no card data and are skipped.
                    if (!gridControl1.IsGroupRowHandle(dataRowHandle))
                    {
                        // Values are read from display text, so parsing depends on the grid's
                        // display format. For example, globalDateTime must parse under the current
                        // culture.
                        intCardID = Convert.ToInt32(gridControl1.GetCellDisplayText(dataRowHandle, "userCardId"));
                        strCardNo = gridControl1.GetCellDisplayText(dataRowHandle, "userCardNo").ToString();
                        strInputBy = gridControl1.GetCellDisplayText(dataRowHandle, "colInputBy").ToString();
                        strRemark = gridControl1.GetCellDisplayText(dataRowHandle, "userRemark").ToString();
                        DateTime dtInputTime = Convert.ToDateTime(gridControl1.GetCellDisplayText(dataRowHandle, "globalDateTime").ToString());
                        // The active flag is read as a raw cell value rather than display text and
                        // stored as 1 or 0.
                        intStatus = Convert.ToBoolean(gridControl1.GetCellValue(dataRowHandle, "activeFlag")) == true ? 1 : 0;

                        // A card ID of 0 marks a row that has no stored record yet, so it is
                        // inserted; any other ID updates that record.
                        if (intCardID == 0)
                            clsFuncs.SQLInsertCardLog(objUser.sUserID, strCardNo, strInputBy, dtInputTime, intStatus);
                        else
                            clsFuncs.SQLUpdateCardLog(intCardID, objUser.sUserID, strCardNo, strInputBy, dtInputTime, intStatus);
                    }
                }

                // Cards deleted in the grid are removed by their CardID after the insert and
                // update loop.
                foreach (DataRow dr in dtRemovedCards.Rows)
                {
                    UsCardLog.RemoveRecord(dr["CardID"].ToString());
                }

                // The stored card log is read back, and only the CardNo of its first row decides
                // the user's card number.
                using (DataTable dt = clsSQL.User_GetCardLog(objUser.sUserID))
                {
                    // With no rows, or a blank card number in the first row, the user's card
                    // number is removed.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        if (dt.Rows[0]["CardNo"].ToString() != "")
                        {
                            string strName = string.Empty;

                            // Nothing is written when the first stored card number already matches
                            // the loaded one. If the number is found on another record, the user's
                            // card number is removed instead of set.
                            if (objUserInfo.sCardNo != dt.Rows[0]["CardNo"].ToString())
                            {
                                if (!clsSQL.User_CheckCardNoExisted(objUserInfo.sUserID, dt.Rows[0]["CardNo"].ToString(), ref strName))
                                {
                                    if (clsSQL.UserInfo_UpdateSingleRecord(objUserInfo.sUserID, "IDCard", SystemSettings.TB_USERSTAMP_1, dt.Rows[0]["CardNo"].ToString(), DbType.String))
                                    {
                                        // ToSyn becomes true only when the IDCard field is
                                        // updated. The log entry records the loaded card number
                                        // and the last card number read from the grid.
                                        ToSyn = true;
                                        clsFuncs.WriteClientUserLog(clsFuncs.PopulateMultilangual("mu1JGZ8LaoNQ6J83vgKEErSD8R18RiM3v8lQKttZJ1hjFqlWH9+tJ8pWx1J+CXZRDt9Dv00yhbqgp510aaQzqg=="), sTargetID, clsFuncs.PopulateMultilangual("mu1JGZ8LaoNQ6J83vgKEErSD8R18RiM3v8lQKttZJ1hjFqlWH9+tJ8pWx1J+CXZRDt9Dv00yhbqgp510aaQzqg=="), clsFuncs.PopulateMultilangual("4RvivWlK3ZjNO0O0xOBnvyAbkc1LwPCDtUuVf7/VRZtpfU7uH5AXEZNwMI2M18E+"), objUserInfo.sCardNo, strCardNo);
                                    }
                                }
                                else
                                    clsSQL.User_RemoveCardNo(objUser.sUserID);
                            }
                        }
                        else
                            clsSQL.User_RemoveCardNo(objUser.sUserID);
                    }
                    else
                        clsSQL.User_RemoveCardNo(objUser.sUserID);
                }

                // This sync entry is written whenever the method gets this far, whether or not
                // ToSyn was set.
                clsFuncs.WriteUpdateSyncLog(clsFuncs.PopulateMultilangual("GTz/r/GOME04Vjydr8WMdnoBWi24v6P5aX5DUsWZezMvWuM5V0/9sNPc0+Plsv2mVpU/na51Qfc="), false, false);
                return ToSyn;
            }
            catch (Exception ex)
            {
                // Any failure, such as grid text that does not parse as an integer or date, ends
                // here and returns false. Nothing in this method undoes the inserts or updates
                // already made.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsFuncs.PopulateMultilangual("ywHajMcR5ipGJDPLvgHVJIuLtS3Pf2sNxkEBmgVgP32W+MFnUVFmlU5qb9uD7mDPV9/7VwJaVWE="), clsFuncs.PopulateMultilangual("XPQnyPXa06r7+auKo/G9gxacTrO5hxLKESUmZ4VMKNB4uxShYsdgfuzQ8g5i8jeRChyA++nleQ/knuhLLwiigA=="), ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// To store all the changed value of Access Group
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveAccessGroup()
        {
            string ogId = string.Empty;
            string ogName = string.Empty;
            // Stays false unless the group really changes and both database calls succeed.
            bool ToSync = false;
            try
            {
                // A null selection throws here and is caught below, so the method returns false.
                ogId = cboAccessGroup.EditValue.ToString();
                if (objUser.sAccess != ogId)
                {
                    // A group with no stored name is saved as "Access Day Group".
                    ogName = clsSQL.Access_AccessGroup_GetSingleRecord(ogId, "AccessGroupName");
                    ogName = ogName == "" ? "Access Day Group" : ogName;
                    // The update runs only when the removal succeeded, because && short-circuits.
                    if (clsSQL.User_RemoveAccessGroup(objUser.sUserID) && clsSQL.User_UpdateAccessGroup(objUser.sUserID, ogId, ogName))
                    {
                        // The new group ID is logged when the old access was "1" or the new ID is
                        // not "0". Otherwise it is logged as blank, for example a change from "2"
                        // to "0".
                        if (objUser.sAccess == "1" || ogId != "0")
                            clsFuncs.WriteClientAccessLog("tEYKUYkUjg8256YtbVf7Ep40YcCskJE2qmcS9pfRofofkjulSzoEz5aCVGoFWnOA", sTargetID, SystemSettings.ModuleName_UserManagement, "tEYKUYkUjg8256YtbVf7Ep40YcCskJE2qmcS9pfRofofkjulSzoEz5aCVGoFWnOA", objUser.sAccess, ogId);
                        else
                            clsFuncs.WriteClientAccessLog("tEYKUYkUjg8256YtbVf7Ep40YcCskJE2qmcS9pfRofofkjulSzoEz5aCVGoFWnOA", sTargetID, SystemSettings.ModuleName_UserManagement, "tEYKUYkUjg8256YtbVf7Ep40YcCskJE2qmcS9pfRofofkjulSzoEz5aCVGoFWnOA", objUser.sAccess, "");

                        clsFuncs.WriteUpdateSyncLog("tEYKUYkUjg8256YtbVf7Ep40YcCskJE2qmcS9pfRofofkjulSzoEz5aCVGoFWnOA", false, false);
                        ToSync = true;
                    }
                }
                // An unchanged group returns false without touching the database.
                return ToSync;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "y7RVXXSIvzuJ8XBG7dFuuol3RTaALZvqzFsV6bKFFDM=", "JtF6ZIBYLuhrKUEm7n2WlCoF/mGVnfdIThf3CMgaiUSewV19K6+yK7XtB/G2HYfDblO+xjmSCGV1rAHHs575BQ==", ex.ToString());
                return false;
            }
        }
    }
}
