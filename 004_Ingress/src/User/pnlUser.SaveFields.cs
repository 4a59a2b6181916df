/*
 * Saves edited user fields from the panel's editor controls to the database, one field per method.
 * Each method compares the value already loaded in objUser or objUserInfo with the current control
 * value. Only when they differ does it call a clsSQL single-record update. If that update
 * succeeds, it writes a client user log entry with the old and new values and returns true.
 * Exceptions are caught and sent to the error log, so any failure returns false. The loaded
 * objects, sTargetID, the controls and dtSuspendDate must be populated before these methods run.
 */
using System;
using System.Data;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using AppLib.model;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        //user
        #region PROC: saveDateIssue
        private bool saveDateIssue()
        {
            bool isSave = false;
            try
            {
                // A blank display skips the whole save. This means the issue date cannot be
                // cleared here, unlike the expiry date.
                if (datIssue.DisplayDateTime.Trim() != "")
                {
                    DateTime dateNew = datIssue.DateTime;
                    // If sIssueDate is empty or unparsable, Convert.ToDateTime throws; the catch
                    // below logs it and the method returns false.
                    DateTime dateOld = Convert.ToDateTime(objUser.sIssueDate);

                    // Both dates are compared as yyyy-MM-dd strings, so only the day matters: two
                    // values on the same day with different times count as unchanged and nothing
                    // is written.
                    if (dateOld.ToString("yyyy-MM-dd") != dateNew.ToString("yyyy-MM-dd"))
                    {
                        if (clsSQL.User_UpdateSingleRecord(objUser.sUserID, "sIssueDate", "dtIssueDate", dateNew.ToString("yyyy-MM-dd"), DbType.Date))
                        {
                            clsFuncs.WriteClientUserLog("User", sTargetID, "Issue Date", objUser.sUserID, dateOld.ToString("dddd, dd MMMM yyyy"), dateNew.ToString("dddd, dd MMMM yyyy"));
                            isSave = true;
                        }

                        // The isSave guard runs the attendance sheet and planner calls only after
                        // the user row update succeeded. Here the third argument is true, where
                        // saveDateExpiry passes false for the same call.
                        if (isSave && clsSQL.Attn_Sheet_Remove(objUser.sUserID, dateNew, true))
                        {
                            clsFuncs.WriteClientUserLog("Attn Sheet", sTargetID, "Remove attn sheet out of range", "", "", dateNew.ToString("dddd, dd MMMM yyyy"));
                        }

                        // The flag pair here is true, false; saveDateExpiry passes false, true.
                        if (isSave && clsSQL.Planner_Remove_OutOfRange(objUser.sUserID, dateNew, true, false))
                        {
                            clsFuncs.WriteClientUserLog("Planner", sTargetID, "Remove planner out of range", "", "", dateNew.ToString("dddd, dd MMMM yyyy"));
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUser", "saveDateIssue", ex.ToString());
            }
            // Stays false when nothing changed, when the update failed, or when an exception was
            // caught.
            return isSave;
        }
        #endregion

        #region PROC: saveDateExpiry
        private bool saveDateExpiry()
        {
            bool isSave = false;
            try
            {
                // An empty stored expiry becomes DateTime.MinValue (0001-01-01), which stands for
                // no expiry throughout this method.
                DateTime dateOld = objUser.sExpiryDate == string.Empty ? Convert.ToDateTime("0001-01-01") : Convert.ToDateTime(objUser.sExpiryDate);
                // An empty control maps to the same day, so if both are empty both format to
                // 0001-01-01, they compare equal and nothing is saved. Clearing a set expiry
                // writes 0001-01-01 to the database.
                DateTime dateNew = datExpiry.DisplayDateTime == string.Empty ? Convert.ToDateTime("01/01/0001") : datExpiry.DateTime;

                if (dateOld.ToString("yyyy-MM-dd") != dateNew.ToString("yyyy-MM-dd"))
                {
                    if (clsSQL.User_UpdateSingleRecord(objUser.sUserID, "sExpiryDate", "dtExpiryDate", dateNew.ToString("yyyy-MM-dd"), DbType.String))
                    {
                        clsFuncs.WriteClientUserLog("User", sTargetID, "Expiry Date", objUser.sUserID, dateOld.ToString("dddd, dd MMMM yyyy"), dateNew.ToString("dddd, dd MMMM yyyy"));
                        isSave = true;
                    }

                    // When the expiry has been cleared to the minimum date, the attendance sheet
                    // and planner calls are skipped.
                    if (isSave && dateNew != Convert.ToDateTime("0001-01-01"))
                    {
                        if (clsSQL.Attn_Sheet_Remove(objUser.sUserID, dateNew, false))
                        {
                            clsFuncs.WriteClientUserLog("Attn Sheet", sTargetID, "Remove attn sheet out of range", "", "", dateNew.ToString("dddd, dd MMMM yyyy"));
                        }

                        if (clsSQL.Planner_Remove_OutOfRange(objUser.sUserID, dateNew, false, true))
                        {
                            clsFuncs.WriteClientUserLog("Planner", sTargetID, "Remove planner out of range", "", "", dateNew.ToString("dddd, dd MMMM yyyy"));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUser", "saveDateExpiry", ex.ToString());
            }
            return isSave;
        }
        #endregion

        #region PROC: saveIsSuspended
        private bool saveIsSuspended()
        {
            bool isSave = false;
            try
            {
                // IsChecked is a nullable bool, so an indeterminate (null) state is treated as not
                // suspended.
                bool isSuspend = chkSuspended.IsChecked == true ? true : false;

                if (isSuspend == true)
                {
                    // Checked with a stored date: write only if the day differs from
                    // dtSuspendDate. Checked with no stored date: always write. Unchecked: clear
                    // only if a date is stored.
                    if (objUser.sSuspendedDate != "")
                    {
                        DateTime dateOld = Convert.ToDateTime(objUser.sSuspendedDate);

                        // dtSuspendDate is a field rather than a control value, so it must be set
                        // before this runs. The comparison is by day only.
                        if (dtSuspendDate.ToString("yyyy-MM-dd") != dateOld.ToString("yyyy-MM-dd"))
                        {
                            // The second argument is false when setting a date and true when
                            // clearing it.
                            if (clsSQL.User_UpdateSuspendedDate(objUser.sUserID, false, dtSuspendDate))
                            {
                                clsFuncs.WriteClientUserLog("User", sTargetID, "Suspend Date", objUser.sUserID, dateOld.ToString("dddd, dd MMMM yyyy"), dtSuspendDate.ToString("dddd, dd MMMM yyyy"));
                                isSave = true;
                            }
                        }
                    }
                    else
                    {
                        // No previous suspend date exists, so the log records an empty old value
                        // and the new date passed through AddSlashToSpecialChar.
                        if (clsSQL.User_UpdateSuspendedDate(objUser.sUserID, false, dtSuspendDate))
                        {
                            clsFuncs.WriteClientUserLog("User", sTargetID, "Suspend Date", objUser.sUserID, "", clsCommon.AddSlashToSpecialChar(dtSuspendDate.ToString("dddd, dd MMMM yyyy")));
                            isSave = true;
                        }
                    }
                }
                else
                {
                    if (objUser.sSuspendedDate != "")
                    {
                        // The stored date is parsed only to format the old value for the log. An
                        // unparsable value throws and the method returns false.
                        DateTime date = Convert.ToDateTime(objUser.sSuspendedDate);
                        if (clsSQL.User_UpdateSuspendedDate(objUser.sUserID, true, dtSuspendDate))
                        {
                            clsFuncs.WriteClientUserLog("User", sTargetID, "Suspend Date", objUser.sUserID, clsCommon.AddSlashToSpecialChar(date.ToString("dddd, dd MMMM yyyy")), "");
                            isSave = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUser", "saveIsSuspended", ex.ToString());
            }
            return isSave;
        }
        #endregion


        //userInfo
        #region PROC: saveUserPrivilege
        private bool saveUserPrivilege()
        {
            bool isSave = false;
            try
            {
                // An empty combo text skips the save. A null EditValue would make ToString throw,
                // which is caught and returns false.
                if (cboPrivilege.Text.Trim() != "")
                {
                    string sPrivilege = string.Empty;
                    sPrivilege = cboPrivilege.EditValue.ToString();

                    // The loaded integer privilege is compared with the combo value as strings.
                    if (objUserInfo.iPrivilege.ToString() != sPrivilege)
                    {
                        string sOldPrivilege = string.Empty;
                        string sNewPrivilege = string.Empty;

                        if (clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, "iPrivilege", "sPrivilege", sPrivilege, DbType.String))
                        {
                            // This method does not change objUserInfo, so iPrivilege still holds
                            // the loaded value and serves as the old value for the log.
                            sOldPrivilege = clsFuncs.ReturnStringPrivilegeByIntPrivilege(objUserInfo.iPrivilege);
                            sNewPrivilege = clsFuncs.ReturnStringPrivilegeByIntPrivilege(clsCommon.ToInt(sPrivilege));

                            clsFuncs.WriteClientUserLog("User", sTargetID, "Privilege", objUser.sUserID, sOldPrivilege, sNewPrivilege);
                            isSave = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUser", "SaveUserPrivilege", ex.ToString());
            }
            return isSave;
        }
        #endregion

        #region PROC: saveUsername
        private bool saveUsername()
        {
            bool isSave = false;
            try
            {
                // The trimmed text is compared, so leading and trailing spaces alone never trigger
                // a save.
                if (objUser.sUsername != txtUsername.Text.Trim())
                {
                    // The username is written to the user record first and then to the user info
                    // record. If the second update returns false, the first stays applied and the
                    // method returns false without logging.
                    if (clsSQL.User_UpdateSingleRecord(objUser.sUserID, "sUsername", "sUsernameNew", txtUsername.Text.Trim(), DbType.String))
                    {
                        if (clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, "sUsername", "sUsername", txtUsername.Text.Trim(), DbType.String))
                        {
                            clsFuncs.WriteClientUserLog("User", sTargetID, "Username", objUser.sUserID, objUser.sUsername, txtUsername.Text.Trim());
                            isSave = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUserInfo", "saveUsername", ex.ToString());
            }
            return isSave;
        }
        #endregion

        #region PROC: savePassword
        private bool savePassword()
        {
            string sOldPasswordLen = string.Empty;
            string sNewPasswordLen = string.Empty;
            bool isSave = false;
            try
            {
                // The stored password is compared with the trimmed text, so a password that
                // differs only by surrounding spaces is not saved.
                if (objUserInfo.sPassword != txtPassword.Text.Trim())
                {
                    if (clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, "sPassword", "sPasswordNew", txtPassword.Text.Trim(), DbType.String))
                    {
                        // The log receives the results of ReturnPasswordLength for the old and new
                        // values instead of the password strings themselves.
                        sOldPasswordLen = clsFuncs.ReturnPasswordLength(objUserInfo.sPassword);
                        sNewPasswordLen = clsFuncs.ReturnPasswordLength(txtPassword.Text.Trim());
                        clsFuncs.WriteClientUserLog("User", sTargetID, "Password", objUser.sUserID, sOldPasswordLen, sNewPasswordLen);
                        isSave = true;
                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUser", "SavePassword", ex.ToString());
            }
            return isSave;
        }
        #endregion

        #region Save User Verification Type  
        private bool saveUserVerificationType()
        {

            string sOldPasswordLen = string.Empty;
            string sNewPasswordLen = string.Empty;
            bool isSave = false;
            try
            {
                // The combo value is converted to its stored form first, because
                // objUserInfo.UserVerifyType holds that stored integer.
                string sval = AppLib.Data.Function.Convert_UserVerifyTypeStoreDB(cboVerifyType.EditValue.ToString());

                // The stored string is converted with clsCommon.ToInt before comparing. If
                // cboVerifyType.EditValue is null, the call above throws and the method returns
                // false.
                if (objUserInfo.UserVerifyType != clsCommon.ToInt(sval))
                {
                    if (clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, "iUserVerifyType", "iUserVerifyTypeNew", sval, DbType.String))
                    {
                        // The log shows the old and new values as stored numbers, not as the
                        // combo's display text.
                        clsFuncs.WriteClientUserLog("User", sTargetID, "User Verification", objUser.sUserID, objUserInfo.UserVerifyType.ToString(), sval);
                        isSave = true;
                    }

                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUser", "saveUserVerificationType", ex.ToString());
            }
            return isSave;


        }
        #endregion

        #region PROC: saveNationality
        private bool saveNationality()
        {
            bool isSave = false;
            try
            {
                // Nationality is compared by combo text rather than EditValue, so typed text that
                // matches no list entry is still saved as entered.
                if (objUser.sNationality != cboNationality.Text.Trim())
                {
                    if (clsSQL.User_UpdateSingleRecord(objUser.sUserID, "sNationality", "sNationalityNew", cboNationality.Text.Trim(), DbType.String))
                    {
                        clsFuncs.WriteClientUserLog("User", sTargetID, "Nationality", objUser.sUserID, objUser.sNationality, cboNationality.Text.Trim());
                        isSave = true;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUserDetails", "saveNationality", ex.ToString());
            }
            return isSave;
        }
        #endregion

        #region PROC: saveMaritalStatus
        private bool saveMaritalStatus()
        {
            bool isSave = false;
            try
            {
                // The comparison uses ToInt of EditValue, while the update passes
                // EditValue.ToString() as an Int32 parameter. A null EditValue throws on ToString
                // and the method returns false.
                if (objUser.iMaritalStatus != clsCommon.ToInt(cboMaritalStatus.EditValue))
                {
                    if (clsSQL.User_UpdateSingleRecord(objUser.sUserID, "iMaritalStatus", "iMaritalStatusNew", cboMaritalStatus.EditValue.ToString(), DbType.Int32))
                    {
                        clsFuncs.WriteClientUserLog("User", sTargetID, "Marital Status", objUser.sUserID, objUser.iMaritalStatus.ToString(), cboMaritalStatus.EditValue.ToString());
                        isSave = true;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUserDetails", "saveMaritalStatus", ex.ToString());
            }
            return isSave;
        }
        #endregion

        #region PROC: saveReligion
        private bool saveReligion()
        {
            bool isSave = false;
            try
            {
                // This follows the same rules as saveMaritalStatus: an integer comparison first,
                // then a string value sent with DbType.Int32.
                if (objUser.iReligion != clsCommon.ToInt(cboReligion.EditValue))
                {
                    if (clsSQL.User_UpdateSingleRecord(objUser.sUserID, "iReligion", "iReligionNew", cboReligion.EditValue.ToString(), DbType.Int32))
                    {
                        clsFuncs.WriteClientUserLog("User", sTargetID, "Religion", objUser.sUserID, objUser.iReligion.ToString(), cboReligion.EditValue.ToString());
                        isSave = true;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUserDetails", "saveReligion", ex.ToString());
            }
            return isSave;
        }
        #endregion

        #region PROC: saveRace
        private bool saveRace()
        {
            bool isSave = false;
            try
            {
                // Like saveNationality, race is saved from the trimmed combo text, so free text is
                // stored as typed.
                if (objUser.sRace != cboRace.Text.Trim())
                {
                    if (clsSQL.User_UpdateSingleRecord(objUser.sUserID, "sRace", "sRaceNew", cboRace.Text.Trim(), DbType.String))
                    {
                        clsFuncs.WriteClientUserLog("User", sTargetID, "Race", objUser.sUserID, objUser.sRace, cboRace.Text.Trim());
                        isSave = true;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUserDetails", "saveRace", ex.ToString());
            }
            return isSave;
        }
        #endregion
    }
}
