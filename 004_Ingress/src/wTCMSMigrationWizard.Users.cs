/*
 * Migrates users and schedules from rows of a source data set into the application's own store.
 * CreateNewUser reads one source user row and joins it by UID to a credential row. It then
 * resolves a department ID, finding or creating group entries as needed, and either updates an
 * existing user or inserts a new one. After that it writes the extras through UpdateUserInfo,
 * InsertUserFingerprint and InsertUserFace. IsUserSelected and GetSelectedUserCount read the tick
 * column of the table bound to grdDetail, or short-circuit on bAllUsersSelected. CreateNewSchedule
 * inserts one schedule, optionally replacing an existing one, and passes its rows to
 * UpdateScheduleSettings.
 */
using DevExpress.Xpf.Core;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Ingress
{
    public partial class wTCMSMigrationWizard : DXWindow
    {
        #region TCMS V2 CreateNewUser
        /// <summary>
        /// Migrates one user. dr is the source user row, and dtUserInfo supplies name, card,
        /// privilege, password and biometric columns keyed by UID. In dtSection and dtDepartment,
        /// the matching row's Mapped column is set to "1" when its code is used. Any exception is
        /// swallowed by the empty catch at the end, so a failing user is skipped without a signal
        /// to the caller, and anything already written before the failure stays written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void CreateNewUser(DataRow dr, DataTable dtUserInfo, DataTable dtSection, DataTable dtDepartment, bool bSection2Department, bool bReplaceExistData)
        {
            string sUserID = string.Empty;
            string sUsername = string.Empty;
            string sIC = string.Empty;
            string sFirstName = string.Empty;
            string sLastName = string.Empty;
            string sDesignation = string.Empty;
            string sAddress = string.Empty;
            string sDepartment = string.Empty;
            string sPassword = string.Empty;
            string sPhoneNo = string.Empty;
            string sEmail = string.Empty;
            string sCardNo = string.Empty;
            string sEnabled = string.Empty;
            string sActiveTimeZone = string.Empty;
            string sPrivilege = string.Empty;
            string sAccGroup = string.Empty;
            string sUserGroup = string.Empty;

            // sOTGroup holds whichever OT column the pay type selects; the same text is also
            // converted into dPayRate.
            string sPayType = string.Empty;
            string sOTGroup = string.Empty;

            // Gates the final CountFPFaceUser call; it is set only after one of the write paths
            // below completes.
            bool bAlreadyExist = false;
            
            // True only when a credential row exists and its Name is not blank. It decides whether
            // the name is passed to the update calls (an empty string otherwise) and which name
            // goes into sSearch.
            bool bUserHasInfoInUserInfo = false;
            decimal dPayRate = 0.000m;
            // MinValue is only a starting value; all three dates are overwritten from the source
            // row before use.
            DateTime dtTimeIssue = DateTime.MinValue, dtTimeExpiry = DateTime.MinValue, dDOB = DateTime.MinValue;

            // The group table is read once per call and used by the department lookups in the
            // switch below.
            DataTable dtGroup = AppLib.Data.Function.UserGroup_Get();

            try
            {
                // UID is the key that joins dr to dtUserInfo and identifies the user in every
                // later call.
                sUserID = dr["UID"].ToString().Trim();

                // When several credential rows share a UID, only the first one is used.
                DataRow[] drUserInfo = dtUserInfo.Select("UID='" + sUserID + "'");
                if (drUserInfo.Length > 0)
                {
                    if (drUserInfo[0]["Name"].ToString().Trim() != "")
                    {
                        bUserHasInfoInUserInfo = true;

                        sUsername = drUserInfo[0]["Name"].ToString().Trim();
                    }
                    else
                    {
                        // A blank name falls back to the UID, so the user is never stored without
                        // a name.
                        sUsername = sUserID;
                    }
                    
                    sCardNo = drUserInfo[0]["Card"].ToString().Trim();
                    sPrivilege = drUserInfo[0]["Privilege"].ToString();

                    sPassword = drUserInfo[0]["Password"].ToString().Trim();
                }
                else
                {
                    // With no credential row, the UID becomes the name, privilege defaults to "0"
                    // and the card stays empty, so UpdateUserInfo writes no card log.
                    sUsername = sUserID;
                    
                    sPrivilege = "0";
                    sPassword = string.Empty;
                }

                sIC = dr["IC"].ToString().Trim();
                sFirstName = dr["FirstName"].ToString().Trim();
                // Last name is always stored empty; the whole name travels in FirstName.
                sLastName = string.Empty;
                sDesignation = dr["Designation"].ToString().Trim();
                sEmail = dr["Email"].ToString().Trim();
                sPhoneNo = dr["Phone"].ToString().Trim();
                sAddress = dr["Address"].ToString().Trim();
                // These three dates go to UpdateUserInfo, which skips any date that falls on
                // 1899-12-30.
                dDOB = AppLib.lib.clsCommon.ToDateTime(dr["DOB"].ToString());
                dtTimeIssue = AppLib.lib.clsCommon.ToDateTime(dr["DTIssue"].ToString());
                dtTimeExpiry = AppLib.lib.clsCommon.ToDateTime(dr["DTExpiry"].ToString());
                // ActiveTimeZone wins when non-empty; otherwise the Enabled text is used. For
                // example, ActiveTimeZone "" and Enabled "Y" give "Y".
                sActiveTimeZone = (dr["ActiveTimeZone"].ToString() != "") ? dr["ActiveTimeZone"].ToString() : dr["Enabled"].ToString();
                
                // The ?? only covers a null reference; a DBNull cell already becomes "" through
                // ToString.
                sPayType = (dr["PayType"] ?? string.Empty).ToString().Trim();
                // Pay type "0" reads OTGroup and "1" reads OTRadioGroup; any other value leaves no
                // group. For example, PayType "1" with OTRadioGroup "2.5" gives sOTGroup "2.5" and
                // dPayRate from ToDecimal("2.5").
                if (sPayType == "0") sOTGroup = (dr["OTGroup"] ?? string.Empty).ToString().Trim();
                else if (sPayType == "1") sOTGroup = (dr["OTRadioGroup"] ?? string.Empty).ToString().Trim();
                else sOTGroup = string.Empty;
                // A blank group becomes "0" and leaves dPayRate at zero.
                if (string.IsNullOrWhiteSpace(sOTGroup)) sOTGroup = "0";
                else dPayRate = AppLib.lib.clsCommon.ToDecimal(sOTGroup);

                // "1" is the department used when no branch below assigns another.
                sDepartment = "1";
                string sDepNo = dr["DeptNo"].ToString().Trim();
                string sDeptID = dr["DeptID"].ToString().Trim();

                // iFilter records which codes are present: 0 means none, 1 only DeptID, 2 only
                // DeptNo, 3 both. For example, DeptNo "" with DeptID "HR" gives 1.
                int iFilter = 0;
                bool bNoDepNo = string.IsNullOrWhiteSpace(sDepNo) ? true : false;
                bool bNoDeptID = string.IsNullOrWhiteSpace(sDeptID) ? true : false;
                if (bNoDepNo && bNoDeptID) iFilter = 0;
                else if (bNoDepNo && !bNoDeptID) iFilter = 1;
                else if (!bNoDepNo && bNoDeptID) iFilter = 2;
                else if (!bNoDepNo && !bNoDeptID) iFilter = 3;

                // Both lookups run whatever iFilter is; their results are used only to flag the
                // source rows as mapped.
                DataRow[] drSection = dtSection.Select(string.Format("SectNo = '{0}'", sDepNo));
                DataRow[] drDepartment = dtDepartment.Select(string.Format("DeptID = '{0}'", sDeptID));

                switch (iFilter)
                {
                    // Only DeptID is given. A group named after it supplies the ID. Otherwise a
                    // top-level department (parent "-1") is inserted, but only when none of that
                    // name exists under the main node, and the inserted ID becomes the department.
                    case 1:
                        {
                            DataRow[] drBranch = dtGroup.Select(string.Format("Name = '{0}'", sDeptID));
                            if (drBranch.Length > 0) 
                            { 
                                sDepartment = drBranch[0]["ID"].ToString(); 
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(AppLib.lib.clsFuncs.GetDepartmentIDUnderMainNodeByName(sDeptID)))
                                    sDepartment = AppLib.lib.clsFuncs.InsertDepartment(sDeptID, "-1", 0, sDeptID).ToString();
                            }
                            
                            // Flags the source department row so it is recorded as used.
                            if (drDepartment.Length > 0) drDepartment[0]["Mapped"] = "1";
                        }
                        break;
                    // Same as case 1, but keyed on the section code and flagging the section row.
                    case 2:
                        {
                            DataRow[] drBranch = dtGroup.Select(string.Format("Name = '{0}'", sDepNo));
                            if (drBranch.Length > 0)
                            {
                                sDepartment = drBranch[0]["ID"].ToString();
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(AppLib.lib.clsFuncs.GetDepartmentIDUnderMainNodeByName(sDepNo)))
                                    sDepartment = AppLib.lib.clsFuncs.InsertDepartment(sDepNo, "-1", 0, sDepNo).ToString();
                            }
  
                            if (drSection.Length > 0) drSection[0]["Mapped"] = "1";
                        }
                        break;
                    // Both codes are given, so the lookup is two-level. ParentID is compared
                    // without quotes, so the other code must be text the filter can read as a
                    // number.
                    case 3:
                        {
                            // The lookup is for a group named after the section whose ParentID
                            // equals the DeptID text. When none matches, InsertDepartment_Single
                            // is called with the DeptID, the ID of the first group named after the
                            // section, and the section code; its result becomes the department.
                            if (bSection2Department)
                            {
                                DataRow[] drBranchRow = dtGroup.Select(string.Format("Name = '{0}'", sDepNo));
                                DataRow[] drGroupRow = dtGroup.Select(string.Format("Name = '{0}' AND ParentID = {1}", sDepNo, sDeptID));
                                if (drGroupRow.Length > 0)
                                {
                                    sDepartment = drGroupRow[0]["ID"].ToString();
                                }
                                else
                                {
                                    sDepartment = InsertDepartment_Single(sDeptID, drBranchRow[0]["ID"].ToString().Trim(), sDepNo);
                                }
                            }
                            else
                            {
                                // Same lookup with the roles swapped: the group is named after the
                                // DeptID and its parent is the section code.
                                DataRow[] drBranchRow = dtGroup.Select(string.Format("Name = '{0}'", sDeptID));
                                DataRow[] drGroupRow = dtGroup.Select(string.Format("Name = '{0}' AND ParentID = {1}", sDeptID, sDepNo));
                                if (drGroupRow.Length > 0)
                                {
                                    sDepartment = drGroupRow[0]["ID"].ToString();
                                }
                                else
                                {
                                    sDepartment = InsertDepartment_Single(sDepNo, drBranchRow[0]["ID"].ToString().Trim(), sDeptID);
                                }
                            }

                            // Both source rows are flagged, since both codes went into the
                            // department.
                            if (drSection.Length > 0) drSection[0]["Mapped"] = "1";
                            if (drDepartment.Length > 0) drDepartment[0]["Mapped"] = "1";
                        }
                        break;
                    // Neither code was given, so the user keeps department "1".
                    default:
                        sDepartment = "1";
                        break;
                }

                sEnabled = dr["Enabled"].ToString().Trim();
                // Only the first character is checked: a value starting with "N" gives "0" and
                // anything else gives "1". For example, "No" gives "0" and "Yes" gives "1".
                sEnabled = (dr["Enabled"].ToString().Trim().Substring(0, 1) == "N") ? "0" : "1";
                // Access group is always "0" for migrated users.
                sAccGroup = "0";
                // Source group numbers are shifted up by one, so Group "0" becomes user group "1".
                sUserGroup = (AppLib.lib.clsCommon.ToInt(dr["Group"].ToString()) + 1).ToString();

                // Passed as the third argument to InsertUserFingerprint and InsertUserFace: the
                // UID, a space, a name and a trailing space.
                string sSearch = sUserID + " " + sUsername + " ";
                
                // Two separate checks: a stored name for the UID, and a row in the user table. The
                // replace branch needs both.
                string sUsernameFromSQL = AppLib.lib.clsFuncs.GetUserNameByUserID(sUserID);
                bool bUsernameAlreadyTakenInSQL = !string.IsNullOrWhiteSpace(sUsernameFromSQL);
                bool bUserAlreadyExist = AppLib.Data.Function.User_CheckUserExisted_UserTableOnly(sUserID);
                // Without bReplaceExistData nothing is written on this branch, and bAlreadyExist
                // stays false, so CountFPFaceUser is skipped.
                if (bUserAlreadyExist && bUsernameAlreadyTakenInSQL)
                {
                    // The stored name is used unless the source has its own name and replacing is
                    // allowed.
                    sSearch = sUserID + " " + sUsernameFromSQL + " ";
                    if (bUserHasInfoInUserInfo)
                    {
                        if (bReplaceExistData)
                        {
                            sSearch = sUserID + " " + sUsername + " ";
                        }
                    }

                    if (bReplaceExistData)
                    {
                        // An empty name is passed when the source row had no name of its own.
                        AppLib.Data.Function.Migration_UpdateUser_kw(sActiveTimeZone,
                                                                    bUserHasInfoInUserInfo ? sUsername : string.Empty,
                                                                    sDesignation,
                                                                    sAddress,
                                                                    sFirstName,
                                                                    sPhoneNo,
                                                                    sEmail,
                                                                    sDepartment,
                                                                    sPayType,
                                                                    sOTGroup,
                                                                    sUserID);

                        // Privilege is passed empty when there was no credential row.
                        AppLib.lib.clsFuncs.Migration_UpdateUserInfo(sIC, bUserHasInfoInUserInfo ? sUsername : string.Empty,
                                                                                                   sPassword,
                                                                                                   sCardNo,
                                                                                                   sEnabled,
                                                                                                   drUserInfo.Length > 0 ? sPrivilege : string.Empty,
                                                                                                   sUserGroup,
                                                                                                   sUserID);

                        // Card log, dates and photo are written after the main user records.
                        UpdateUserInfo(sCardNo, dtTimeIssue, dtTimeExpiry, dDOB, sEnabled, sUserID);

                        // Biometrics are replaced only when a credential row exists. Each kind is
                        // reinserted only if clearing it reported success, so a failed clear keeps
                        // the old data and skips the new.
                        if (drUserInfo.Length > 0)
                        {
                            if (AppLib.lib.clsFuncs.Migration_ClearAllUserTemplate(sUserID))
                            {
                                InsertUserFingerprint(drUserInfo[0], sUserID, sSearch);
                            }

                            if (AppLib.lib.clsFuncs.Migration_ClearAllUserFace(sUserID))
                            {
                                InsertUserFace(drUserInfo[0], sUserID, sSearch);
                            }
                        }

                        bAlreadyExist = true;
                    }
                }
                else
                {
                    // Reached when the user row or the stored name is missing. An existing user
                    // row is updated, and a missing one is inserted.
                    if (bUserAlreadyExist)
                    {
                        AppLib.Data.Function.Migration_UpdateUser_kw(sActiveTimeZone,
                                                                    bUserHasInfoInUserInfo ? sUsername : string.Empty,
                                                                    sDesignation,
                                                                    sAddress,
                                                                    sFirstName,
                                                                    sPhoneNo,
                                                                    sEmail,
                                                                    sDepartment,
                                                                    sPayType,
                                                                    sOTGroup,
                                                                    sUserID);
                    }
                    else
                    {
                        // The department text is converted to int here, and the pay rate is sent
                        // as the text of dPayRate.
                        AppLib.Data.Function.Migration_InsertUser_kw(new AppLib.model.ObjUser
                        {
                            sUserID = sUserID,
                            sIC = sActiveTimeZone,
                            sUsername = sUsername,
                            sFirstName = sFirstName,
                            sLastName = sLastName,
                            sDesignation = sDesignation,
                            sAddress = sAddress,
                            sPhoneNo = sPhoneNo,
                            sEmail = sEmail,
                            iDepartment = AppLib.lib.clsCommon.ToInt(sDepartment),
                            sPayType = sPayType,
                            sPayRate = dPayRate.ToString()
                        });
                    }

                    // The credential record is inserted when no name was found for the UID;
                    // otherwise it is updated, which also covers a stored name with no user row.
                    if (string.IsNullOrWhiteSpace(sUsernameFromSQL))
                    {
                        AppLib.lib.clsFuncs.Migration_InsertUserInfo(new AppLib.model.ObjUserInfo
                        {
                            sUserID = sUserID,
                            sUsername = sUsername,
                            sPassword = sPassword,
                            sCardNo = sCardNo,
                            isEnabled = AppLib.lib.clsCommon.ToBoolean(sEnabled),
                            iPrivilege = AppLib.lib.clsCommon.ToInt(sPrivilege),
                            sAccGroup = sAccGroup,// 0
                            iUserGroup = AppLib.lib.clsCommon.ToInt(sUserGroup)
                        }, sIC);
                    }
                    else
                    {
                        AppLib.lib.clsFuncs.Migration_UpdateUserInfo(sIC, bUserHasInfoInUserInfo ? sUsername : string.Empty,
                                                                                                   sPassword,
                                                                                                   sCardNo,
                                                                                                   sEnabled,
                                                                                                   drUserInfo.Length > 0 ? sPrivilege : string.Empty,
                                                                                                   sUserGroup,
                                                                                                   sUserID);
                    }

                    // Unlike the replace path, existing templates and faces are not cleared before
                    // the inserts below.
                    UpdateUserInfo(sCardNo, dtTimeIssue, dtTimeExpiry, dDOB, sEnabled, sUserID);

                    if (drUserInfo.Length > 0)
                    {
                        InsertUserFingerprint(drUserInfo[0], sUserID, sSearch);
                        InsertUserFace(drUserInfo[0], sUserID, sSearch);
                    }

                    bAlreadyExist = true;
                }

                // Runs for every user that reached one of the write paths.
                if (bAlreadyExist)
                {
                    AppLib.lib.clsFuncs.CountFPFaceUser(sUserID);
                }
            }
            catch { }
        }
        #endregion

        #region TCMS V2 UpdateUserInfo
        /// <summary>
        /// Writes the per-user extras: a card log entry, start, end and birth dates as user
        /// settings, and a photo named after the UID in sSourceFolder. A date on 1899-12-30 (any
        /// time of day) is treated as absent. When the expiry is absent and sEnabled starts with
        /// "Y", both start and end are set to today, which overrides a start date written just
        /// before. The photo step swallows its own errors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UpdateUserInfo(string sCardNo, DateTime dTimeIssue, DateTime dTimeExpiry, DateTime dDOB, string sEnabled, string sUserID)
        {
            // An empty card number writes no card log.
            if (sCardNo != "")
            {
                AppLib.lib.clsFuncs.SQLInsertCardLog(sUserID, sCardNo, string.Empty, DateTime.Now, 0);
            }

            if (!((dTimeIssue.Year == 1899) && (dTimeIssue.Month == 12) && (dTimeIssue.Day == 30)))
            {
                // In .NET format strings "/" is the current culture's date separator, so the
                // stored text follows the machine's culture.
                AppLib.lib.clsFuncs.UpdateUserSettings(sUserID, SettingName.USE_START_DATE, dTimeIssue.ToString("yyyy/MM/dd"));
            }

            if (!((dTimeExpiry.Year == 1899) && (dTimeExpiry.Month == 12) && (dTimeExpiry.Day == 30)))
            {
                AppLib.lib.clsFuncs.UpdateUserSettings(sUserID, SettingName.USE_END_DATE, dTimeExpiry.ToString("yyyy/MM/dd"));
            }
            else
            {
                // For example, if the expiry is absent and sEnabled is "Yes", today's date is
                // stored as both start and end.
                if (sEnabled.Substring(0, 1) == "Y")
                {
                    string sDate = DateTime.Now.ToString("yyyy/MM/dd");
                    AppLib.lib.clsFuncs.UpdateUserSettings(sUserID, SettingName.USE_START_DATE, sDate);
                    AppLib.lib.clsFuncs.UpdateUserSettings(sUserID, SettingName.USE_END_DATE, sDate);
                }
            }

            if (!((dDOB.Year == 1899) && (dDOB.Month == 12) && (dDOB.Day == 30)))
            {
                // "d" is the culture's short date pattern, unlike the fixed pattern used for start
                // and end.
                AppLib.lib.clsFuncs.UpdateUserSettings(sUserID, SettingName.DATE_OF_BIRTH, dDOB.ToString("d"));
            }

            // For example, UID 105 looks for 105.jpg directly inside sSourceFolder.
            string sImageFilePath = sSourceFolder + "\\" + sUserID + ".jpg";
            
            if (File.Exists(sImageFilePath))
            {
                try
                {
                    using (FileStream fsUserPhoto = new FileStream(sImageFilePath, FileMode.Open, FileAccess.Read))
                    {
                        // Size is compared in whole KB through integer division. With FileSize
                        // 100, a 102,399-byte file counts as 99 KB and is stored, while 102,400
                        // bytes counts as 100 and is skipped.
                        if (AppLib.IngressLib.SystemSettings.FileSize > fsUserPhoto.Length / 1024)
                        {
                            using (BinaryReader br2 = new BinaryReader(fsUserPhoto))
                            {
                                Byte[] bytes = br2.ReadBytes((Int32)fsUserPhoto.Length);
                                // The image is stored as Base64 text. USING_IMAGE is set only when
                                // saving the image setting reported success.
                                if (AppLib.lib.clsFuncs.UpdateUserSettings(sUserID, SettingName.USER_IMAGE, System.Convert.ToBase64String(bytes)))
                                {
                                    AppLib.lib.clsFuncs.UpdateUserSettings(sUserID, SettingName.USING_IMAGE, "True");
                                }
                                fsUserPhoto.Close();
                                br2.Close();
                            }
                        }
                        else
                        {
                            fsUserPhoto.Close();
                        }
                    };
                }
                catch { }
            }
        }
        #endregion

        #region TCMS V2 InsertUserFingerprint
        /// <summary>
        /// Template0 to Template9 go to InsertUserFP9 with their own index. Template10 to
        /// Template19 go to InsertUserFP10 with the index minus ten. Blank columns are skipped. The
        /// row needs all twenty columns, or the indexer throws to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InsertUserFingerprint(DataRow dr, string sUserID, string sTargetID)
        {   
            string sUserName = string.Empty;
            string sTemplate = string.Empty;

            for (int i = 0; i <= 9; i++) 
            {
                sTemplate = dr[string.Format("Template{0}", i)].ToString().Trim();
                if (sTemplate != "")
                {
                    AppLib.lib.clsFuncs.InsertUserFP9(sUserID, sTemplate, i);
                }
            }

            for (int i = 10; i <= 19; i++) 
            {
                sTemplate = dr[string.Format("Template{0}", i)].ToString().Trim();
                if (sTemplate != "")
                {
                    // For example, Template13 is stored through InsertUserFP10 with index 3.
                    AppLib.lib.clsFuncs.InsertUserFP10(sUserID, sTemplate, i - 10);
                }
            }
        }
        #endregion

        #region TCMS V2 InsertUserFace
        /// <summary>
        /// Inserts each non-blank face column in the order normal, large, profile. The call
        /// receives only the UID and the data, with no tag saying which kind it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InsertUserFace(DataRow dr, string sUserID, string sTargetID)
        {
            string sUserName = string.Empty;
            string sFacePhotoProfile = string.Empty;
            string sFacePhotoNormal = string.Empty;
            string sFacePhotoLarge = string.Empty;

            sFacePhotoProfile = dr["FacePhotoProfile"].ToString().Trim();
            sFacePhotoNormal = dr["FacePhotoNormal"].ToString().Trim();
            sFacePhotoLarge = dr["FacePhotoLarge"].ToString().Trim();

            if (sFacePhotoNormal != "")
            {
                AppLib.lib.clsFuncs.InsertUserFace(sUserID, sFacePhotoNormal);
            }
            if (sFacePhotoLarge != "")
            {
                AppLib.lib.clsFuncs.InsertUserFace(sUserID, sFacePhotoLarge);
            }
            if (sFacePhotoProfile != "")
            {
                AppLib.lib.clsFuncs.InsertUserFace(sUserID, sFacePhotoProfile);
            }
        }
        #endregion

        #region TCMS V2 IsUserSelected
        /// <summary>
        /// A UID that ToLong turns into zero or less is never selected. Otherwise bAllUsersSelected
        /// selects everyone, and failing that a grid row with the same ID and Select1 true is
        /// required. Any exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool IsUserSelected(string sUserID)
        {
            try
            {
                if (AppLib.lib.clsCommon.ToLong(sUserID) <= 0) return false;
                
                if(bAllUsersSelected) return true;

                using (DataTable dt = grdDetail.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // ID is compared as quoted text against the grid's ID column.
                        DataRow[] dr = dt.Select("ID = '" + sUserID + "' AND Select1 = true");
                        if (dr.Length > 0)
                        {
                            dr = null;
                            return true;
                        }
                        dr = null;
                    }
                }
            }
            catch { }
            return false;
        }
        #endregion

        #region TCMS V2 GetSelectedUserCount
        /// <summary>
        /// When all users are selected, the stored iSelectedUserCount is returned. Otherwise the
        /// ticked grid rows are counted. iSelectedUserCount is also the fallback when the grid has
        /// no table, no rows, or an exception occurs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int GetSelectedUserCount()
        {
            try
            {
                if (bAllUsersSelected) return iSelectedUserCount;

                using (DataTable dt = grdDetail.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only ticked rows (Select1) are counted.
                        DataRow[] dr = dt.Select("Select1 = true");
                        return dr.Length;
                    }
                }
            }
            catch { }
            
            return iSelectedUserCount;
        }
        #endregion


        #region TCMS V2 CreateNewSchedule
        /// <summary>
        /// The target ID is the source number plus one, so ScheNo "4" becomes "5". One source row
        /// gives day type "1". Several rows give "3" when the first row's Sequence is "0", else
        /// "2". Unlike the user methods, exceptions are rethrown to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void CreateNewSchedule(string sScheNo, DataTable dtSchedule, bool bReplaceExistData)
        {
            try
            {
                // A schedule number with no source rows writes nothing.
                DataRow[] dr = dtSchedule.Select("ScheNo='" + sScheNo + "'");
                if (dr.Length > 0)
                {
                    string sScheID = (AppLib.lib.clsCommon.ToInt(sScheNo) + 1).ToString();
                    string sDayType = "1";
                    if (dr.Length > 1)
                    {
                        if (dr[0]["Sequence"].ToString().Trim() == "0")
                        {
                            sDayType = "3";
                        }
                        else
                        {
                            sDayType = "2";
                        }
                    }
                    else
                    {
                        sDayType = "1";
                    }

                    // An existing schedule is left alone unless replacing is allowed; if it is,
                    // the schedule is removed and then inserted again.
                    if (AppLib.lib.clsFuncs.IsScheduleExist(sScheID))
                    {
                        if (!bReplaceExistData)
                        {
                            return;
                        }

                        AppLib.lib.clsFuncs.RemoveSchedule(sScheID);
                    }

                    // The name comes from the first row. Settings are written only when both the
                    // schedule insert and the default settings insert report success.
                    if (AppLib.lib.clsFuncs.InsertSchedule(sScheID, dr[0]["ScheName"].ToString(), sDayType))
                    {
                        if (AppLib.lib.clsFuncs.InsertNewScheduleSettings(sScheID, sDayType))
                        {
                            UpdateScheduleSettings(dr, sScheID, sDayType);
                        }
                    }
                }
            }
            catch { throw; }
        }
        #endregion
    }
}
