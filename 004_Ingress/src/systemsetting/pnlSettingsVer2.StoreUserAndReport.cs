/*
 * Saves the user and report options of this settings panel. Store_User compares each control with
 * a field holding the old value. For each value that differs, it writes the setting with
 * clsFuncs.UpdateSystemSettings, copies it into IngressLib.SystemSettings and writes an audit
 * entry. Store_Report does the same for the watermark options, checking against row 0 of
 * dtCompanyInfo and writing with clsFuncs.UpdateSystemCompanyInfo. In both methods the first
 * failed write returns false, so later options go unsaved while earlier ones stay written. Neither
 * method updates the old-value fields after a write, and every audit entry reads element 1 of
 * MainWindow.selectedNode.Tag as an object array.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using IngressLib = AppLib.IngressLib;
using Microsoft.Win32;

namespace Ingress.systemsetting
{
    public partial class pnlSettingsVer2 : UserControl
    {
        /// <summary>
        /// Returns true when each changed user option was written, or when nothing changed. Options
        /// are handled in a fixed order: format, suspend, employee selection, editable ID, name
        /// order, duplicate password, filter, pay rate, duplicate employee ID, photo conversion. A
        /// false return means the options after the failing one were skipped. There is no try
        /// block, so an exception from a cast or a call reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool Store_User()
        {
            // A setting is written only when the control differs from the value held in
            // UserIDFormatTmp. That field is also logged as the old value, so an unchanged combo box
            // produces no write and no audit entry.
            if (clsCommon.ToInt(cboUserIDFormat.SelectedIndex) != this.UserIDFormatTmp)
            {
                // The combo box index is stored as its decimal string. The in-memory setting and
                // audit entry follow only when the database write reports success.
                if (clsFuncs.UpdateSystemSettings("UserIDFormat", cboUserIDFormat.SelectedIndex.ToString()))
                {
                    IngressLib.SystemSettings.UserIDFormat = clsCommon.ToInt(cboUserIDFormat.SelectedIndex);
                    // The audit entry takes UserIDFormatTmp as the old value and the current index
                    // as the new one. Tag must be an object array with at least two elements, or
                    // this line throws.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User ID Format", this.UserIDFormatTmp.ToString(), cboUserIDFormat.SelectedIndex.ToString(), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            // Each check box below turns into an off flag. A null IsChecked (indeterminate) and
            // false both give 1, and only true gives 0.
            CheckEdit showSuspendEdit = this.chkShowSuspendUser;
            bool? isChecked;
            int showSuspendOff;
            if (!(isChecked = showSuspendEdit.IsChecked).HasValue)
            {
                showSuspendOff = 1;
            }
            else
            {
                bool flag = true;
                showSuspendOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // This option is stored as "1"/"0", while the other check boxes here use "Y"/"N". For
            // example, a checked box gives off flag 0 and so "1".
            string showSuspend = showSuspendOff != 0 ? "0" : "1";
            // The field fdShowSuspend holds the previous "1"/"0" value. It is compared as a string,
            // so a stored value in any other form always counts as a change.
            if (this.fdShowSuspend != showSuspend)
            {
                if (clsFuncs.UpdateSystemSettings("ShowSuspendUser", showSuspend))
                {
                    // The stored string goes into ShowTerminatedUser as is, without turning it
                    // into a bool.
                    IngressLib.SystemSettings.ShowTerminatedUser = showSuspend;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - Show Suspend User", GetYesNoDesc(this.fdShowSuspend), GetYesNoDesc(showSuspend), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            CheckEdit employeeIDSelEdit = this.chkEmployeeIDSel;
            int employeeIDSelOff;
            if (!(isChecked = employeeIDSelEdit.IsChecked).HasValue)
            {
                employeeIDSelOff = 1;
            }
            else
            {
                bool flag = true;
                employeeIDSelOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // For example, an unchecked or indeterminate box gives off flag 1 and so "N". This
            // "N"/"Y" string is what gets compared with fdEmpSel.
            string employeeIDSel = employeeIDSelOff != 0 ? "N" : "Y";
            if (this.fdEmpSel != employeeIDSel)
            {
                if (clsFuncs.UpdateSystemSettings("EmployeeIDSel", employeeIDSel))
                {
                    // Unlike the other "Y"/"N" options, this one is copied into an enum through
                    // GetEnum_SystemUserIDMode, not into a bool.
                    IngressLib.SystemSettings.SystemUserIDMode = clsFuncs.GetEnum_SystemUserIDMode(employeeIDSel);
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - Employee ID Selection Mode", GetYesNoDesc(this.fdEmpSel), GetYesNoDesc(employeeIDSel), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            CheckEdit userIDEditableEdit = this.chkEnableUserIDEditable;
            int userIDEditableOff;
            if (!(isChecked = userIDEditableEdit.IsChecked).HasValue)
            {
                userIDEditableOff = 1;
            }
            else
            {
                bool flag = true;
                userIDEditableOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // The same null-as-off mapping applies, so "Y" results only when the box is actually
            // checked.
            string userIDEditable = userIDEditableOff != 0 ? "N" : "Y";
            if (this.enableUserEditable != userIDEditable)
            {
                if (clsFuncs.UpdateSystemSettings("EnableUserIDEditable", userIDEditable))
                {
                    // The in-memory flag is true only for "Y", matching the string that was just
                    // written.
                    IngressLib.SystemSettings.IsUserIDEditable = userIDEditable == "Y";
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - User ID Editable", GetYesNoDesc(this.enableUserEditable), GetYesNoDesc(userIDEditable), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            CheckEdit lastNameFirstEdit = this.chkShowLastNameFirst;
            int lastNameFirstOff;
            if (!(isChecked = lastNameFirstEdit.IsChecked).HasValue)
            {
                lastNameFirstOff = 1;
            }
            else
            {
                bool flag = true;
                lastNameFirstOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // Gives "Y" to show the last name first and "N" otherwise, with an indeterminate box
            // counting as "N".
            string lastNameFirst = lastNameFirstOff != 0 ? "N" : "Y";
            if (this.showLastNameFirst != lastNameFirst)
            {
                if (clsFuncs.UpdateSystemSettings("ShowLastNameFirst", lastNameFirst))
                {
                    IngressLib.SystemSettings.IsLastNameFirst = lastNameFirst == "Y";
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - Show Last Name First", GetYesNoDesc(this.showLastNameFirst), GetYesNoDesc(lastNameFirst), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            CheckEdit checkPasswordEdit = this.chkDuplicatedPassword;
            int checkPasswordOff;
            if (!(isChecked = checkPasswordEdit.IsChecked).HasValue)
            {
                checkPasswordOff = 1;
            }
            else
            {
                bool flag = true;
                checkPasswordOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // "Y" turns on duplicate-password checking for new users.
            string checkPassword = checkPasswordOff != 0 ? "N" : "Y";
            if (this.fdDuplicatedPassword != checkPassword)
            {
                if (clsFuncs.UpdateSystemSettings("DuplicatedPassword", checkPassword))
                {
                    // This runs only when the option changed to "Y" and was already written.
                    // Existing users found by Function.CheckUserPassword are listed in a modal
                    // window, which the user must close before saving goes on. Turning the option
                    // off never shows the list.
                    if (checkPassword == "Y")
                    {
                        DataTable dataTable = Function.CheckUserPassword();
                        if (dataTable.Rows.Count > 0)
                        {
                            wUserList wuserList = new wUserList();
                            wuserList.ShowUserList(dataTable);
                            wuserList.ShowDialog();
                        }
                        // The table is disposed whether or not it had rows.
                        dataTable.Dispose();
                    }
                    IngressLib.SystemSettings.IsPasswordChecking = checkPassword == "Y";
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - New User Duplicated Password", GetYesNoDesc(this.fdDuplicatedPassword), GetYesNoDesc(checkPassword), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            // The filter combo box works like the format one: its index is the stored value, and
            // intFilterUser holds the old index.
            if (clsCommon.ToInt(cboFilterUser.SelectedIndex) != this.intFilterUser)
            {
                if (clsFuncs.UpdateSystemSettings("FilterUser", cboFilterUser.SelectedIndex.ToString()))
                {
                    // The index is cast straight to the UserSelection enum, so the combo box item
                    // order must match the enum's values.
                    IngressLib.SystemSettings.UserFilterBy = (AppLib.UserSelection)cboFilterUser.SelectedIndex;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - Filter By", this.intFilterUser.ToString(), cboFilterUser.SelectedIndex.ToString(), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            CheckEdit payrate3dpEdit = this.chkPayrate3dp;
            int payrate3dpOff;
            if (!(isChecked = payrate3dpEdit.IsChecked).HasValue)
            {
                payrate3dpOff = 1;
            }
            else
            {
                bool flag = true;
                payrate3dpOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // The pay rate option keeps three decimal places when this is "Y".
            string payrate3dp = payrate3dpOff != 0 ? "N" : "Y";
            if (this.fdPayrate3dp != payrate3dp)
            {
                if (clsFuncs.UpdateSystemSettings("Payrate3Dp", payrate3dp))
                {
                    IngressLib.SystemSettings.IsPayRate3DecimalPlaces = payrate3dp == "Y";
                    // This audit label starts with "Option Settings", not "User" like the other
                    // entries in this method.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Option Settings - PayRate 3 Decimal Places", GetYesNoDesc(this.fdPayrate3dp), GetYesNoDesc(payrate3dp), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            CheckEdit checkEmpIDEdit = this.chkDuplicatedEmpID;
            int checkEmpIDOff;
            if (!(isChecked = checkEmpIDEdit.IsChecked).HasValue)
            {
                checkEmpIDOff = 1;
            }
            else
            {
                bool flag = true;
                checkEmpIDOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // IsDuplicated holds the old "Y"/"N" value for duplicate employee ID checking.
            string checkEmpID = checkEmpIDOff != 0 ? "N" : "Y";
            if (this.IsDuplicated != checkEmpID)
            {
                if (clsFuncs.UpdateSystemSettings("IsDuplicatedEmpID", checkEmpID))
                {
                    IngressLib.SystemSettings.IsEmpIdChecking = checkEmpID == "Y";
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - New User Duplicated Employee ID", GetYesNoDesc(this.IsDuplicated), GetYesNoDesc(checkEmpID), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            CheckEdit convertPhotoEdit = this.chkConvertPhoto;
            int convertPhotoOff;
            if (!(isChecked = convertPhotoEdit.IsChecked).HasValue)
            {
                convertPhotoOff = 1;
            }
            else
            {
                bool flag = true;
                convertPhotoOff = isChecked.GetValueOrDefault() != flag ? 1 : 0;
            }
            // The value computed here is also used by the conversion pass below, whether or not it
            // changed.
            string convertPhoto = convertPhotoOff != 0 ? "N" : "Y";
            if (this.isConvertPhoto != convertPhoto)
            {
                if (clsFuncs.UpdateSystemSettings("EmployeePhotoConvert", convertPhoto))
                {
                    IngressLib.SystemSettings.IsConvertPhotoToFace = convertPhoto == "Y";
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User - Is Convert Employee Photo to Face", GetYesNoDesc(this.isConvertPhoto), GetYesNoDesc(convertPhoto), clsLanguage.Modified_Successfully);
                }
                else
                {
                    return false;
                }
            }
            // The conversion pass runs on every save while photo conversion is on, not only when
            // the option was just switched on. Each run reloads all employee photo and face rows.
            if (convertPhoto == "Y")
            {
                // Both queries filter on owner type Employee and load whole tables. The face table
                // is searched in memory below, not queried once per photo.
                DataTable photoTable = clsCommon.SQLDataTable("SELECT * FROM EmployeeCarousel  WHERE ownertype = 'Employee' AND carouselType='Photo' ");
                DataTable faceTable = clsCommon.SQLDataTable("SELECT * FROM EmployeeCarousel  WHERE ownertype = 'Employee' AND carouselType='Face' ");
                for (int index = 0; index < photoTable.Rows.Count; ++index)
                {
                    // DataTable.Select takes a filter expression, so single quotes in ownerID are
                    // doubled. For example, A'1 becomes 'A''1'. A null ownerID formats as an empty
                    // string. A photo is converted only when no face row has the same ownerID.
                    if (faceTable.Select(string.Format("ownerID = '{0}'", (object)photoTable.Rows[index]["ownerID"]?.ToString()?.Replace("'", "''")) + " and ownertype = 'Employee' ").Length == 0)
                    {
                        // Each photo row without a face is passed to User_ConvertPhoto by its ID
                        // and filePath, with false as the third argument.
                        clsSQL.User_ConvertPhoto(photoTable.Rows[index]["ID"].ToString(), photoTable.Rows[index]["filePath"].ToString(), false);
                    }
                }
                // Both tables are disposed only after the loop finishes. An exception inside the
                // loop skips these calls.
                faceTable.Dispose();
                photoTable.Dispose();
            }
            // The method reaches true only when no write failed. The photo conversion calls do not
            // affect the result.
            return true;
        }

        /// <summary>
        /// Watermark options are compared with row 0 of dtCompanyInfo, and each change is written with
        /// UpdateSystemCompanyInfo. Any exception, including an empty dtCompanyInfo or a null selected
        /// item, makes the method return false. Steps already written before the exception are not
        /// undone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool Store_Report()
        {
            try
            {
                // Both sides are compared as text, and the stored value is trimmed. For example,
                // index 2 against a stored " 2 " counts as unchanged and writes nothing.
                if (this.cboDisplay.SelectedIndex.ToString() != this.dtCompanyInfo.Rows[0]["DisplayWatermark"].ToString().Trim())
                {
                    if (clsFuncs.UpdateSystemCompanyInfo("DisplayWatermark", this.cboDisplay.SelectedIndex.ToString()))
                    {
                        // The old value is logged through GetWatermarkDisplayModeDesc, while the
                        // new one is the selected item's own text.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Report Option - Display Watermark", GetWatermarkDisplayModeDesc(this.dtCompanyInfo.Rows[0]["DisplayWatermark"].ToString().Trim()), this.cboDisplay.SelectedItem.ToString(), clsLanguage.Modified_Successfully);
                    }
                    else
                    {
                        return false;
                    }
                }
                // num is 1 only when the box is checked. Unchecked and indeterminate both give 0.
                int num = 0;
                bool? isChecked = this.chkShowWatermark.IsChecked;
                bool flag = true;
                if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
                    num = 1;
                // The stored toggle is compared as the text "1" or "0" after trimming, so any
                // other stored form counts as a change.
                if (this.dtCompanyInfo.Rows[0]["WatermarkToggle"].ToString().Trim() != num.ToString())
                {
                    if (clsFuncs.UpdateSystemCompanyInfo("WatermarkToggle", num.ToString()))
                    {
                        // Both the old and the new toggle values are logged through GetYesNoDesc.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Report Option - Show Watermark", GetYesNoDesc(this.dtCompanyInfo.Rows[0]["WatermarkToggle"].ToString().Trim()), GetYesNoDesc(num.ToString()), clsLanguage.Modified_Successfully);
                    }
                    else
                    {
                        return false;
                    }
                }
                ImageEdit imgLogo = this.imgLogo;
                // Only a byte array counts as a logo. A null EditValue, or a value of any other
                // type, goes to the clearing branch below.
                byte[] logoData = imgLogo.EditValue as byte[];
                if (logoData != null)
                {
                    // The logo bytes are compared in Base64, the same form they are stored in. A
                    // new image is written only when its encoding differs from the stored text.
                    string base64String = System.Convert.ToBase64String(logoData);
                    if (this.dtCompanyInfo.Rows[0]["ImageFileSQLBase64"].ToString().Trim() != base64String)
                    {
                        if (clsFuncs.UpdateSystemCompanyInfo("ImageFileSQLBase64", base64String))
                        {
                            // This entry is logged with clsLanguage.clicked_button as its message,
                            // like a button action, not with Modified_Successfully.
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Report Option - Edit Watermark in report", GetYesNoDesc(this.dtCompanyInfo.Rows[0]["WatermarkToggle"].ToString().Trim()), clsLanguage.YesNo_Yes, clsLanguage.clicked_button);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Clearing is not compared with the stored value. Each save without a logo
                    // writes an empty string and adds an audit entry, even when no logo was stored
                    // before.
                    if (clsFuncs.UpdateSystemCompanyInfo("ImageFileSQLBase64", ""))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.APPLIB_SETTINGS.ToString(), "Option Settings - System", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Report Option - Edit Watermark in report", clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.clicked_button);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            // Returns true only when every watermark step either wrote successfully or needed no
            // write.
            return true;
        }
    }
}
