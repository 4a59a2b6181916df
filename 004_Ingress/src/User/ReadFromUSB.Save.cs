/*
 * Imports user and fingerprint data read from a USB source into the database. The OK button
 * handler uses the tree selection and the group box header to decide which table to load, and then
 * shows or hides the user ID row. UpdateRecord reads the stored user row once, compares each
 * incoming field with it, and writes only the fields that differ. It writes a client user log
 * entry only after a successful write, and it increments the shared updatedCount. The fingerprint
 * helpers and the grid helper are standalone: one set writes a template and logs, the other copies
 * the checked grid rows into a new table.
 */
using AppLib;
using AppLib.lib;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Ingress.User
{
    public partial class ReadFromUSB : UserControl
    {
        /// <summary>
        /// Each section runs on its own: a failed or skipped write logs nothing and does not stop
        /// the later sections. Values are compared as trimmed strings, so a stored value in a
        /// different text form from the incoming one counts as changed.
        /// </summary>
        private void UpdateRecord(string strID, string strName, string strPin, string strIssueDate, string strPassword, int intPrivilege, string strCardNo, bool blnLockOut, DateTime datEndDate, string empPhoto, string strDeptCode = "")
        {
            string strLogSubject = string.Empty;
            string strUserName = string.Empty;
            string strCurrPIN = string.Empty;
            string strCurrCardNo = string.Empty;
            string strCurrPassword = string.Empty;
            string strCurrUserName = string.Empty;
            string strCurrDept = string.Empty;
            string strCurrPhoto = string.Empty;
            string strCurrPrivilege = string.Empty;
            string strCurrIssueDate = string.Empty;
            string strCurrGroupDutyRoster = string.Empty;
            string strCurrDeptCode = string.Empty;
            int intSelectedGroupDutyDroster = 0;

            // For example, ID 1001 and name Ann give the subject "ID: 1001 Name: Ann".
            strLogSubject = "ID: " + strID + " " + "Name: " + strName;

            // get user info from db
            using (DataTable dtUser = clsSQL.User_GetUserInfo(strID))
            {
                // When no stored row exists, every Curr value stays empty, so any non-empty
                // incoming field counts as changed and is written against this ID.
                if (dtUser.Rows.Count > 0)
                {
                    strCurrUserName = dtUser.Rows[0]["UserName"].ToString().Trim();
                    strCurrPIN = dtUser.Rows[0]["UserPIN"].ToString().Trim();
                    strCurrPassword = dtUser.Rows[0]["UserPassword"].ToString().Trim();
                    strCurrPrivilege = dtUser.Rows[0]["Privilege"].ToString().Trim();
                    strCurrGroupDutyRoster = dtUser.Rows[0]["GroupDutyRoster"].ToString().Trim();
                    strCurrCardNo = dtUser.Rows[0]["CardNo"].ToString().Trim();
                    strCurrPhoto = dtUser.Rows[0]["EmpPhoto"].ToString().Trim();
                    strCurrIssueDate = dtUser.Rows[0]["IssueDate"].ToString().Trim();
                    strCurrDept = dtUser.Rows[0]["DepartmentName"].ToString().Trim();
                    strCurrDeptCode = dtUser.Rows[0]["DeptCode"].ToString().Trim();
                }
            }

            // update issue date
            if (chkReplaceIssue.IsChecked == true)
            {
                // The new issue date comes from the datIssueDate picker and overwrites the
                // datEndDate parameter. It is compared in yyyy-MM-dd form, so a stored value that
                // has a time part never matches and is rewritten.
                datEndDate = datIssueDate.DateTime;
                if (strCurrIssueDate != datEndDate.ToString("yyyy-MM-dd"))
                {
                    if (clsSQL.User_UpdateSingleRecord(strID, "IssueDate", "@IssueDate", datEndDate.ToString("yyyy-MM-dd"), DbType.String))
                    {
                        clsFuncs.WriteClientUserLog(strLogSubject, "Update User's IssueDate", "[IssueDate]", "{0} _ {1}", strCurrIssueDate, datEndDate.ToString("yyyy-MM-dd"));
                    }
                }
            }

            // update UserInfo.GroupDutyRoster
            if (chkReplaceGroup.IsChecked == true)
            {
                // The combo value passes through an int, so the comparison and the write both use
                // its plain decimal text.
                intSelectedGroupDutyDroster = clsCommon.ToInt(cboGroupDutyRoster.EditValue.ToString());
                if (strCurrGroupDutyRoster != intSelectedGroupDutyDroster.ToString())
                {
                    if (clsSQL.UserInfo_UpdateSingleRecord(strID, "GroupDutyRoster", "@GroupDutyRoster", intSelectedGroupDutyDroster.ToString(), DbType.String))
                    {
                        // Roster names are looked up only to make the log readable. The old lookup
                        // uses the stored roster id, which is empty when no user row was found.
                        string strOldValue = clsSQL.Roster_GetSingleRecord(strCurrGroupDutyRoster, "RosterName");
                        string strNewValue = clsSQL.Roster_GetSingleRecord(intSelectedGroupDutyDroster.ToString(), "RosterName");
                        clsFuncs.WriteClientUserLog(strLogSubject, "Update User-info's GroupDutyRoster", "[GroupDutyRoster]", "{0} ---> {1}", strOldValue, strNewValue);
                    }
                }
            }


            // update cardNo
            if (strCurrCardNo != strCardNo)
            {
                // "0" and empty both mean no card, so this section never clears an existing card
                // number.
                if (strCardNo != "0" && strCardNo != "")
                {
                    // When either check returns true, the card is not written and nothing is
                    // logged. The name returned in strUserName is not used afterwards.
                    if (clsSQL.User_CheckCardNoExisted(strID, strCardNo, ref strUserName) || clsSQL.User_CheckCardLossStolen(strCardNo))
                    {
                        //Invalidated
                    }
                    else if (clsSQL.User_UpdateCardNo(strID, strCardNo))
                    {
                        // A card change is recorded in the card log as well as in the user log.
                        clsFuncs.InsertCardClientLog(strID, strID, strCardNo, string.Empty);
                        clsFuncs.WriteClientUserLog(strLogSubject, "Update User's CardNo", "[CardNo]", "{0} _ {1}", strCurrCardNo, strCardNo);
                    }
                }
            }

            // update PIN
            if (strCurrPIN != strPin)
            {
                // A blank incoming PIN never overwrites a stored PIN.
                if (strPin.Trim() != "")
                {
                    // Because && short-circuits, the UserInfo table is updated only if the User
                    // table update succeeds. The log entry is written only when both succeed.
                    if (clsSQL.User_UpdateSingleRecord(strID, "UserPIN", "@UserPIN", strPin, DbType.String) && clsSQL.UserInfo_UpdateSingleRecord(strID, "UserPIN", "@UserPIN", strPin, DbType.String))
                    {
                        clsFuncs.WriteClientUserLog(strLogSubject, "Update User's PIN", "[PIN]", "{0} _ {1}", strCurrPIN, strPin);
                    }
                }
            }
            else if (strCurrPIN.Trim() == "" && strPin.Trim() == "")
            {
                // This branch is reached only when the stored and incoming PINs are equal and both
                // are blank. The PIN then defaults to the user ID, so ID 1001 gets PIN 1001. The
                // log still shows both values as blank.
                if (clsSQL.User_UpdateSingleRecord(strID, "UserPIN", "@UserPIN", strID, DbType.String) && clsSQL.UserInfo_UpdateSingleRecord(strID, "UserPIN", "@UserPIN", strID, DbType.String))
                {
                    clsFuncs.WriteClientUserLog(strLogSubject, "Update User's PIN", "[PIN]", "{0} _ {1}", strCurrPIN, strPin);
                }
            }

            // update Privilege
            if (strCurrPrivilege != intPrivilege.ToString())
            {
                if (clsSQL.UserInfo_UpdateSingleRecord(strID, "Privilege", "@Privilege", intPrivilege.ToString(), DbType.String))
                {
                    // The log records privilege names produced from the numeric values, not the
                    // raw numbers.
                    string strOldPrivilege = clsFuncs.ReturnStringPrivilegeByIntPrivilege(clsCommon.ToInt(strCurrPrivilege));
                    string strNewPrivilege = clsFuncs.ReturnStringPrivilegeByIntPrivilege(intPrivilege);
                    clsFuncs.WriteClientUserLog(strLogSubject, "Update User-Info's Privilege", "[Privilege]", "{0} _ {1}", strOldPrivilege, strNewPrivilege);
                }
            }

            // update Password
            if (strCurrPassword != strPassword)
            {
                // The password is written only to the UserInfo table. The log records the output
                // of ReturnPasswordLength for the old and new passwords instead of the passwords
                // themselves.
                if (clsSQL.UserInfo_UpdateSingleRecord(strID, "UserPassword", "@UserPassword", strPassword, DbType.String))
                {
                    string strCurrPasswordLength = clsFuncs.ReturnPasswordLength(strCurrPassword);
                    string strPasswordLength = clsFuncs.ReturnPasswordLength(strPassword);
                    clsFuncs.WriteClientUserLog(strLogSubject, "Update User-Info's Password", "[Password]", "{0} _ {1}", strCurrPasswordLength, strPasswordLength);
                }
            }

            // update DepartCode
            if (chkReplaceDept.IsChecked == true)
            {
                // strDeptCode defaults to empty, so with the box checked and no code passed, any
                // stored code counts as changed. The value is written with DbType.Int32.
                if (strCurrDeptCode != strDeptCode)
                {
                    if (clsSQL.User_UpdateSingleRecord(strID, "DeptCode", "@DeptCode", strDeptCode, DbType.Int32))
                    {
                        clsFuncs.WriteClientUserLog(strLogSubject, "Update User's DepartCode", "[DepartCode]", "{0} _ {1}", strCurrDeptCode, strDeptCode);
                    }
                }
            }

            // A non-empty photo is written on every call, without comparing it to the stored photo
            // and without a log entry.
            if (!string.IsNullOrEmpty(empPhoto))
                clsSQL.User_UpdatePhoto(strID, empPhoto);

            // update Name
            if (strCurrUserName != strName)
            {
                if (clsSQL.User_UpdateSingleRecord(strID, "UserName", "@UserName", strName, DbType.String))
                {
                    clsFuncs.WriteClientUserLog(strLogSubject, "Update User's Name", "[Name]", "{0} _ {1}", strCurrUserName, strName);
                }
            }

            // The counter goes up on every call, whether or not any write took place or succeeded.
            updatedCount += 1;
        }

        private void btnOkay_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            try
            {
                selectedTreeItem = USBTreeView.SelectedItem as TreeViewItem;
                if (selectedTreeItem != null)
                {
                    // The header text is compared with its localised form to choose between the
                    // user-table branch and the fingerprint-table branch. The tree item's Tag is
                    // an object array whose first element names the table. Only UserAccess (true)
                    // and FPTemplateMaster (false) lead to a ReadSelectedTable call.
                    if (groupBox1.Header.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual("1. Select a table to view records (ExIm)"))
                    {
                        switch (((object[])selectedTreeItem.Tag)[0].ToString())
                        {
                            case "User":
                                break;

                            case "UserOld":
                                break;

                            case "UserAccess":
                                ReadSelectedTable(true);
                                break;
                        }
                    }
                    else
                    {
                        switch (((object[])selectedTreeItem.Tag)[0].ToString())
                        {
                            case "FPTemplateMaster":
                                ReadSelectedTable(false);
                                break;

                            case "FPTemplateXX":
                                break;
                        }
                    }
                }

                // The PIN row is 40 pixels high and visible when rdblack is checked, and 0 pixels
                // high and collapsed otherwise.
                if (rdblack.IsChecked == true)
                {
                    rdfPIN.Height = new GridLength(40, GridUnitType.Pixel);
                    tblUserID.Visibility = Visibility.Visible;
                    cboUserID.Visibility = Visibility.Visible;
                }
                else
                {
                    rdfPIN.Height = new GridLength(0, GridUnitType.Pixel);
                    tblUserID.Visibility = Visibility.Collapsed;
                    cboUserID.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the cursor reset below also runs after
                // an error.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ReadFromUSB.btnOkay_Click()", "", ex.ToString());
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// The second argument to the insert is always 0. The log labels the type AppLib only for
        /// the exact string "AppLib"; any other value is logged as ZK. Nothing is logged when the
        /// insert returns false.
        /// </summary>
        private void WriteFPTemplateInfoToDb(string strID, int intTempCount, string strFpTemplate, int intIndexFPtemp, string strFpTypes)
        {
            if (AppLib.lib.clsSQL.User_InsertFPTemplate(strID, 0, strFpTemplate, intTempCount, intIndexFPtemp, strFpTypes))
            {
                if (strFpTypes == "AppLib")
                    AppLib.lib.clsFuncs.WriteClientUserLog("Append FP_Template", strID, "Table:[User_FPTemplate] Type:AppLib", "User.FPTemplate", "", "");
                else
                    AppLib.lib.clsFuncs.WriteClientUserLog("Append FP_Template", strID, "Table:[User_FPTemplate] Type:ZK", "User.FPTemplate", "", "");
            }
        }

        /// <summary>
        /// Works like the insert helper above, calling User_UpdateFPTemplate instead, with the same
        /// fixed 0, the same AppLib/ZK labelling and a log entry only on success.
        /// </summary>
        private void UpdateFPTemplateInfoInToDb(string strID, int intTempCount, string strFpTemplate, int intIndexFPtemp, string strFpTypes)
        {
            if (AppLib.lib.clsSQL.User_UpdateFPTemplate(strID, 0, strFpTemplate, intTempCount, intIndexFPtemp, strFpTypes))
            {
                if (strFpTypes == "AppLib")
                    AppLib.lib.clsFuncs.WriteClientUserLog("Update FP_Template", strID, "Table:[User_FPTemplate] Type:AppLib", "User.FPTemplate", "", "");
                else
                    AppLib.lib.clsFuncs.WriteClientUserLog("Update FP_Template", strID, "Table:[User_FPTemplate] Type:ZK", "User.FPTemplate", "", "");
            }
        }

        /// <summary>
        /// Writes only a log entry and makes no database change. For example, ID 7 with old user ID
        /// A12 gives the subject "7 - A12 to ", and the new user ID goes in a separate argument.
        /// </summary>
        private void WriteFPTemplateTemplate2TonDb(string strID, string strOldUserID, string strNewUserID)
        {
            string strLogSubject = strID + " - " + strOldUserID + " to ";
            string strLogContent = strOldUserID;
            AppLib.lib.clsFuncs.WriteClientUserLog("Convert to ID from UserID ", strLogSubject, "table [FPTemplate_App]", strNewUserID, "", strLogContent);
        }

        #region " Data Grid "

        /// <summary>
        /// Returns a table with the source table's schema that holds the checked, visible,
        /// non-group rows. Each checked row is matched back to the source by UserID, so every
        /// source row sharing that UserID is imported. If an error occurs, the method returns the
        /// rows collected so far, or an empty table with no columns if cloning failed.
        /// </summary>
        private DataTable GetSelectedRowInTableView(DevExpress.Xpf.Grid.GridControl gridRecords)
        {
            DataTable dtResult = new DataTable();

            try
            {
                using (DataTable dt = gridRecords.ItemsSource as DataTable)
                {
                    dtResult = dt.Clone();

                    for (int i = 0; i < gridRecords.VisibleRowCount; i++)
                    {
                        int intRowHandle = gridRecords.GetRowHandleByVisibleIndex(i);
                        if (!gridRecords.IsGroupRowHandle(intRowHandle))
                        {
                            // Convert.ToBoolean returns false for a null cell, so such rows are
                            // treated as unchecked.
                            bool isChecked = System.Convert.ToBoolean(gridRecords.GetCellValue(intRowHandle, "Select"));

                            if (isChecked)
                            {
                                // Single quotes are doubled for the DataTable filter syntax; for
                                // example, A'1 becomes [UserID]='A''1'.
                                System.Data.DataRow[] rows = dt.Select("[UserID]='" + gridRecords.GetCellDisplayText(intRowHandle, "UserID").ToString().Replace("'", "''") + "'");

                                foreach (System.Data.DataRow dr in rows)
                                    dtResult.ImportRow(dr);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ReadFromUSB.CloneCheckedDataRowWithStatus()", "", ex.ToString());
            }

            return dtResult;
        }
        #endregion
    }
}
