/*
 * Imports users, fingerprint templates and face templates from an attendance device into the local
 * database, either by queuing a command for the server to run or by reading the device directly
 * through the zkemkeeper SDK object. Every import method walks a table of selected users and
 * drives barProgress through the Dispatcher, so the bar's value is the 1-based number of the user
 * being handled. Each user is optionally cleared first when chkReplace is unchecked, then inserted
 * or updated depending on whether the database already holds them. CountFPFaceUser is called once
 * per user. Any exception ends the whole run and is written to the error log.
 */
using System;
using System.Data;
using System.Windows;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.model;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.Timers;
using lib = AppLib.lib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Asks the server to fetch fingerprint templates for client iClientNo, waits for the
        /// command to finish, parses the returned command text into dtUserInfo, then writes the
        /// templates for each user in dtSelectedUsers. Nothing is written unless the command ends
        /// with status 0.
        /// </summary>
        private void ImportUserTempByClient(DataTable dtSelectedUsers, int iClientNo)
        {
            // iCmdStatus starts at 1 so the polling loop below runs at least once. iProgressCount
            // starts at 1 so the bar shows the first user as 1 of Maximum.
            int iCmdStatus = 1, iProgressCount = 1;
            string strUserID = string.Empty, strUserName = string.Empty;
            int iIndexNo = 0, iTempValidTag = 0, iRecordType = 0;
            // Staging table for parsed template records, holding one row per comma-separated
            // record found in the command text. The "length" column is a string while the other
            // numeric columns are int, so values assigned to the int columns must convert or the
            // row assignment throws.
            DataTable dtUserInfo = new DataTable();

            dtUserInfo.Columns.Add("tag", typeof(int));
            dtUserInfo.Columns.Add("start", typeof(int));
            dtUserInfo.Columns.Add("length", typeof(string));
            dtUserInfo.Columns.Add("UserID", typeof(int));
            dtUserInfo.Columns.Add("Template", typeof(string));
            dtUserInfo.Columns.Add("TemplateLength", typeof(int));
            dtUserInfo.Columns.Add("FingerIndex", typeof(int));
            dtUserInfo.Columns.Add("Flag", typeof(int));

            try
            {
                // An empty command string means no command could be built, and the method then
                // does nothing.
                string strCmd = AppLib.core.Client.Client_GetUserFP(iClientNo, "");
                if (strCmd != "")
                {
                    // The command is sent first; its status and result are later looked up in the
                    // database using the same command string as the key.
                    MainWindow.SendCommandToServer(strCmd);

                    // The timer's handler first fires 10000 ms (10 seconds) after Start, which
                    // bounds how long the status loop is expected to wait.
                    System.Timers.Timer timerCmdStatus = new System.Timers.Timer();
                    timerCmdStatus.Interval = 10000;
                    timerCmdStatus.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
                    timerCmdStatus.Start();

                    timerElapsed = false;
                    // Polls the command status until it leaves 1; only 0 is treated as success
                    // below. timerElapsed is cleared just before the loop so a value left over from
                    // an earlier run cannot end this wait early.
                    while (iCmdStatus == 1)
                    {
                        // Re-reads the stored status of the sent command on every pass, so the
                        // loop issues database queries back to back.
                        iCmdStatus = AppLib.lib.clsSQL.ClientCmd_GetStatus(strCmd);
                        // This is the only way out of the loop other than a status change. If the
                        // status stays 1 and timerElapsed never becomes true, the loop spins without
                        // pausing.
                        if (timerElapsed) break;
                    }
                    // The timer is stopped and disposed whether the loop ended by a status change
                    // or by the elapsed flag.
                    timerCmdStatus.Stop(); timerCmdStatus.Dispose();

                    // A status still at 1 after a timeout, or any other non-zero status, skips
                    // parsing and import entirely.
                    if (iCmdStatus == 0)
                    {
                        int iCnt = 0;
                        System.Data.DataRow rowTemp;
                        // Each detail row's CmdCommand text can hold several template records, and
                        // all rows are merged into the one dtUserInfo table.
                        using (DataTable dtCmd = AppLib.lib.clsSQL.ClientCmd_GetCmdCommandDetails(strCmd))
                        {
                            foreach (DataRow Row in dtCmd.Rows)
                            {
                                iCnt = 0;
                                // Splits on the literal opening of each GetUserTempByClient
                                // element, so every piece after the first starts with that
                                // element's TempsList value. iCnt is reset per row so the text
                                // before the first marker is always skipped.
                                string[] strTemp = Regex.Split(Row["CmdCommand"].ToString(), "<GetUserTempByClient TempsList=\"");
                                foreach (string str in strTemp)
                                {
                                    // Skips the leading piece (iCnt 0) and empty pieces, such as
                                    // the one produced when the text ends with the marker.
                                    if (iCnt > 0 && str != "")
                                    {
                                        // Each record needs at least eight comma-separated fields;
                                        // fewer makes the indexing below throw, which aborts the
                                        // whole import through the outer catch. Example:
                                        // "1,0,512,101,ABC,512,3,1" gives tag 1, start 0, length
                                        // "512", UserID 101, Template ABC, TemplateLength 512,
                                        // FingerIndex 3, Flag 1.
                                        string[] strNewTemp = str.Split(',');
                                        rowTemp = dtUserInfo.NewRow();

                                        rowTemp["tag"] = strNewTemp[0];
                                        rowTemp["start"] = strNewTemp[1];
                                        rowTemp["length"] = strNewTemp[2];
                                        rowTemp["UserID"] = strNewTemp[3];
                                        rowTemp["Template"] = strNewTemp[4];
                                        rowTemp["TemplateLength"] = strNewTemp[5];
                                        rowTemp["FingerIndex"] = strNewTemp[6];
                                        rowTemp["Flag"] = strNewTemp[7];

                                        dtUserInfo.Rows.Add(rowTemp);
                                    }
                                    iCnt++;
                                }
                            }
                        }
                        // The bar is shown only after the command succeeded and its result was
                        // parsed.
                        barProgress.Visibility = Visibility.Visible;

                        SetValueHandler pr = null;
                        barProgress.Maximum = dtSelectedUsers.Rows.Count;

                        foreach (System.Data.DataRow rowUser in dtSelectedUsers.Rows)
                        {
                            pr = new SetValueHandler(barProgress.SetValue);
                            // Invoke runs synchronously on the UI thread at Background priority,
                            // so the loop waits until the bar has been updated. With three users
                            // the values set are 1, 2 and 3.
                            this.Dispatcher.Invoke(pr, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, Convert.ToDouble(iProgressCount));

                            // Picks this user's records out of all parsed records by matching on
                            // the UserID column.
                            DataRow[] selectTemps = dtUserInfo.Select("UserID='" + rowUser["UserID"].ToString() + "'");

                            // IsChecked is a nullable bool, so only an unchecked box (false)
                            // removes existing templates; a null (indeterminate) state leaves
                            // them.
                            if (chkReplace.IsChecked == false)
                            {AppLib.lib.clsSQL.User_RemoveFPTemplate(rowUser["UserID"].ToString(), true);}

                            // A user with no parsed records gets no inserts or updates but is
                            // still counted below.
                            foreach (DataRow dataRow in selectTemps)
                            {
                                strUserID = dataRow["UserID"].ToString();
                                // FingerIndex feeds the existence check, TemplateLength and Flag
                                // become the numeric arguments, and the Template text is carried
                                // in strUserName.
                                iIndexNo = AppLib.lib.clsCommon.ToInt(dataRow["FingerIndex"].ToString());
                                iTempValidTag = AppLib.lib.clsCommon.ToInt(dataRow["TemplateLength"].ToString());
                                strUserName = dataRow["Template"].ToString();
                                iRecordType = AppLib.lib.clsCommon.ToInt(dataRow["Flag"].ToString());

                                // Inserts when no template exists for this user and finger index,
                                // otherwise updates the stored one, so re-importing the same
                                // finger replaces rather than duplicates.
                                if (!AppLib.lib.clsSQL.User_CheckFPFingerIndexExisted(strUserID, iIndexNo, true)) InsertFPTemplate(strUserID, iTempValidTag, strUserName, iIndexNo, iRecordType, "");
                                else UpdateFPTemplate(strUserID, iTempValidTag, strUserName, iIndexNo, iRecordType, "");
                            }

                            // Runs for every selected user, including those with no templates in
                            // the device result.
                            AppLib.lib.clsFuncs.CountFPFaceUser(rowUser["UserID"].ToString());
                            iProgressCount++;
                        }
                        // Reached only if every user was processed; an exception skips this and
                        // leaves the bar visible.
                        barProgress.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice.ImportUserTempByClient: ", "Unexpected error.", ex.ToString());
            }
        }

        /// <summary>
        /// Imports the selected users' basic records and card numbers, without templates. Users
        /// missing from the database are inserted with their card; existing users have only their
        /// card updated.
        /// </summary>
        private void ImportUserByClient()
        {
            int iProgressCount = 1;
            string strUserID = string.Empty, strUserName = string.Empty,
                strPassword = string.Empty, strCardNo = string.Empty;

            try
            {
                // The returned table must have UserID, UserName, Password and CardNo columns,
                // since each is read by name below.
                DataTable dtSelectedUsers = GetSelectedUsers();
                barProgress.Visibility = Visibility.Visible;

                SetValueHandler pr = null;
                barProgress.Maximum = dtSelectedUsers.Rows.Count;

                foreach (DataRow Row in dtSelectedUsers.Rows)
                {
                    pr = new SetValueHandler(barProgress.SetValue);
                    this.Dispatcher.Invoke(pr, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, Convert.ToDouble(iProgressCount));

                    strUserID = Row["UserID"].ToString();
                    strUserName = Row["UserName"].ToString();
                    strPassword = Row["Password"].ToString();
                    strCardNo = Row["CardNo"].ToString();
                    strCardNo = (strCardNo == "") ? "" : strCardNo;

                    // Remove all previous user settings if set to OverWrite.
                    if (chkReplace.IsChecked == false)
                    {
                        // Runs only when the replace box is unchecked (false), clearing the stored
                        // card before the insert or update below.
                        AppLib.lib.clsSQL.User_RemoveCardNo(strUserID);
                    }

                    // The existence check decides between a full insert with card and a card-only
                    // update, so name and password of an existing user are left unchanged by this
                    // path.
                    if (!AppLib.lib.clsSQL.User_CheckUserExisted(strUserID)) InsertUserWithCard(strUserID, strUserName, strPassword, 0, strCardNo, true, false);
                    else UpdateUserCard(strUserID, strCardNo);

                    // Refreshes the per-user fingerprint and face count after each user, even
                    // though no templates are touched here.
                    AppLib.lib.clsFuncs.CountFPFaceUser(strUserID);
                    iProgressCount++;
                }
                barProgress.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice.ImportUserByClient: ", "Unexpected error.", ex.ToString());
            }
        }

        /// <summary>
        /// Imports the selected users' basic records without card numbers, using the issue date
        /// currently shown in datIssueDate for both new and existing users.
        /// </summary>
        private void ImportSingleUserByClient()
        {
            int iProgressCount = 1;
            string strUserID = string.Empty, strUserName = string.Empty, strPassword = string.Empty;

            try
            {
                DataTable dtSelectedUsers = GetSelectedUsers();
                barProgress.Visibility = Visibility.Visible;

                SetValueHandler pr = null;
                barProgress.Maximum = dtSelectedUsers.Rows.Count;

                foreach (DataRow Row in dtSelectedUsers.Rows)
                {
                    pr = new SetValueHandler(barProgress.SetValue);
                    this.Dispatcher.Invoke(pr, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, Convert.ToDouble(iProgressCount));

                    strUserID = Row["UserID"].ToString();
                    strUserName = Row["UserName"].ToString();
                    strPassword = Row["Password"].ToString();

                    // Remove all previous user settings if set to OverWrite.
                    if (chkReplace.IsChecked == false)
                    {
                        // When the replace box is unchecked (false), everything stored for the
                        // user is removed first, so the insert-or-update below then sees the user
                        // as new.
                        AppLib.lib.clsFuncs.RemoveSingleUserAllInfo(strUserID, strUserName);
                    }

                    // Insert or Update user info.
                    DateTime dtIssueDateInUi = datIssueDate.DateTime;
                    // The date is read from the control on every pass, so all users get whatever
                    // date the control holds at that moment.
                    if (!AppLib.lib.clsSQL.User_CheckUserExisted(strUserID)) ImportUserRecord(strUserID, strUserName, strPassword, 0, true, dtIssueDateInUi, false);
                    else SyncExistingUser(strUserID, strUserName, strPassword, 0, true, dtIssueDateInUi, true, false);

                    AppLib.lib.clsFuncs.CountFPFaceUser(strUserID);
                    iProgressCount++;
                }
                barProgress.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice.ImportSingleUserByClient: ", "Unexpected error.", ex.ToString());
            }
        }

        /// <summary>
        /// Reads fingerprint templates for each selected user directly from the device through the
        /// SDK object and writes them to the database. Finger indexes 0 to 9 are tried for every
        /// user, and the device option AccessControlOptions decides which flag is passed to the
        /// removal and existence checks.
        /// </summary>
        private void ImportUserTempBySDK(zkemkeeper.CZKEMClass axCZKEM1, DataTable dtSelectedUsers, int iClientNo)
        {
            int iIndexNo, iFlag = 0;
            int iCommPwd = 0, iProgressCount = 1;
            string strTemplate = string.Empty, strUserID = string.Empty;
            string strAccessLevels = string.Empty;

            try
            {
                barProgress.Visibility = Visibility.Visible;

                SetValueHandler pr = null;
                barProgress.Maximum = dtSelectedUsers.Rows.Count;

                foreach (System.Data.DataRow rowTemp in dtSelectedUsers.Rows)
                {
                    pr = new SetValueHandler(barProgress.SetValue);
                    this.Dispatcher.Invoke(pr, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, Convert.ToDouble(iProgressCount));

                    strUserID = rowTemp["UserID"].ToString();

                    // The option is read again for each user. "0" or empty selects the false flag,
                    // "1" selects the true flag.
                    axCZKEM1.GetSysOption(iClientNo, "AccessControlOptions", out strAccessLevels);

                    // Remove all previous fingerprint if set to OverWrite.
                    if (chkReplace.IsChecked == false)
                    {
                        // Any option value other than "0" or empty removes with the true flag,
                        // including values that the insert branches below do not handle.
                        if (strAccessLevels == "0" || strAccessLevels == "") AppLib.lib.clsSQL.User_RemoveFPTemplate(strUserID, false);
                        else AppLib.lib.clsSQL.User_RemoveFPTemplate(strUserID, true);
                    }

                    // Get TFT fp template
                    if (axCZKEM1.IsTFTMachine(iClientNo))
                    {
                        // Ten finger slots, 0 to 9, are tried. A false return from the SDK or an
                        // empty template string skips that slot without error.
                        for (iIndexNo = 0; iIndexNo < 10; iIndexNo++)
                        {
                            // The commPwd out value (the template's length) is stored as its
                            // size. The type argument is always 1.
                            if (axCZKEM1.GetUserTmpExStr(iClientNo, strUserID, iIndexNo, out iFlag, out strTemplate, out iCommPwd))
                            {
                                if (string.IsNullOrEmpty(strTemplate)) continue;

                                // Option values other than "0", empty or "1" fall through both
                                // branches, so templates read from the device are then not stored.
                                if (strAccessLevels == "0" || strAccessLevels == "")
                                {
                                    // The finger index is passed as the second argument and the
                                    // template length as the fourth, with 1 as the fifth.
                                    if (!AppLib.lib.clsSQL.User_CheckFPFingerIndexExisted(strUserID, iIndexNo, false)) InsertFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                    else UpdateFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                }
                                else if (strAccessLevels == "1")
                                {
                                    if (!AppLib.lib.clsSQL.User_CheckFPFingerIndexExisted(strUserID, iIndexNo, true)) InsertFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                    else UpdateFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                }
                            }
                        }
                    }
                    else
                    {
                        // This non-TFT branch runs the same per-finger read and store steps as the
                        // TFT branch above.
                        for (iIndexNo = 0; iIndexNo < 10; iIndexNo++)
                        {
                            if (axCZKEM1.GetUserTmpExStr(iClientNo, strUserID, iIndexNo, out iFlag, out strTemplate, out iCommPwd))
                            {
                                if (string.IsNullOrEmpty(strTemplate)) continue;

                                if (strAccessLevels == "0" || strAccessLevels == "")
                                {
                                    if (!AppLib.lib.clsSQL.User_CheckFPFingerIndexExisted(strUserID, iIndexNo, false)) InsertFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                    else UpdateFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                }
                                else if (strAccessLevels == "1")
                                {
                                    if (!AppLib.lib.clsSQL.User_CheckFPFingerIndexExisted(strUserID, iIndexNo, true)) InsertFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                    else UpdateFPTemplate(strUserID, iIndexNo, strTemplate, iCommPwd, 1, "");
                                }
                            }
                        }
                    }

                    // Called for every user, even when no finger slot returned a template.
                    AppLib.lib.clsFuncs.CountFPFaceUser(strUserID);
                    iProgressCount++;
                }
                barProgress.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice.ImportUserTempBySDK: ", "Unexpected error.", ex.ToString());
            }
        }

        /// <summary>
        /// Reads face templates for each selected user from a TFT device whose photo format option
        /// is "7" and saves them as separate Ver 9 and Ver 7 rows. Other devices only get a status
        /// message, and the class-level faceSuccessCount and faceFailCount counters record each
        /// insert's outcome.
        /// </summary>
        private void ImportUserTempFaceBySDK(AppLib.model.DeviceInfo deviceInfo, zkemkeeper.CZKEMClass axCZKEM1, DataTable dtSelectedUsers)
        {
            string strTemplate = string.Empty, strUserID = string.Empty;
            string strTemplateVer9 = string.Empty, strTemplateVer7 = string.Empty;
            string strBioPhotoFmt = "", strBioPhotoVer9 = "", strBioPhotoVer7 = "", strVer = "", strVerEx = "";

            // Face templates are always read and stored under face index 50.
            int iProgressCount = 1, iFaceIndex = 50, iTempLength = 0, iTempLengthV9 = 0, iTempLengthV7 = 0;
            bool bExisted = false;
            System.Byte[] FacePhoteBuffer = null;

            try
            {
                // Non-TFT devices end at the message in the final else, and no user is touched.
                if (axCZKEM1.IsTFTMachine(deviceInfo.MachineNo))
                {
                    axCZKEM1.GetSysOption(deviceInfo.MachineNo, "~PhotoFormat", out strBioPhotoFmt);
                    axCZKEM1.GetSysOption(deviceInfo.MachineNo, "UploadPhotoVer", out strBioPhotoVer9);
                    axCZKEM1.GetSysOption(deviceInfo.MachineNo, "UploadPhotoVer7", out strBioPhotoVer7);
                    axCZKEM1.GetSysOption(deviceInfo.MachineNo, "FaceFunOn~Ex", out strVerEx);
                    axCZKEM1.GetSysOption(deviceInfo.MachineNo, "FaceFunOn", out strVer);

                    // Only photo format "7" is handled; any other value shows an
                    // unsupported-format message and imports nothing.
                    if (strBioPhotoFmt == "7")
                    {
                        barProgress.Visibility = Visibility.Visible;

                        SetValueHandler pr = null;
                        barProgress.Maximum = dtSelectedUsers.Rows.Count;

                        foreach (DataRow Row in dtSelectedUsers.Rows)
                        {
                            pr = new SetValueHandler(barProgress.SetValue);
                            this.Dispatcher.Invoke(pr, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, Convert.ToDouble(iProgressCount));

                            // Per-user results are cleared each pass so a template from the
                            // previous user cannot be saved under this one.
                            strTemplateVer9 = ""; strTemplateVer7 = ""; iTempLengthV9 = 0; iTempLengthV7 = 0;
                            strUserID = Row["UserID"].ToString();

                            // Checked before reading the device, and used only to decide whether
                            // existing face rows are removed before inserting.
                            bExisted = AppLib.lib.clsSQL.User_CheckFaceTemplateExisted(strUserID);

                            // Up to two reads: the first result is kept as Ver 9, the second as
                            // Ver 7. When all three option strings are non-empty, the loop stops
                            // after the first successful read, so only Ver 9 is stored.
                            for (int i = 0; i < 2; i++)
                            {
                                if (strVer == "True")
                                {
                                    // A fresh 128 KiB buffer (131072 bytes) is allocated on each
                                    // pass, and iTempLength is reset to that size before the read.
                                    iTempLength = 1024 * 128;
                                    FacePhoteBuffer = new byte[iTempLength];
                                    if (axCZKEM1.GetUserFace(deviceInfo.MachineNo, strUserID, iFaceIndex, ref FacePhoteBuffer[0], ref iTempLength))
                                    {
                                        if (i == 0)
                                        {
                                            // RemoveEmptyByteArray is given the length reported by
                                            // the device, and its result is Base64-encoded so byte
                                            // and string reads are stored the same way.
                                            strTemplateVer9 = Convert.ToBase64String(RemoveEmptyByteArray(FacePhoteBuffer, iTempLength));
                                            iTempLengthV9 = iTempLength;
                                            if (strBioPhotoVer9 != "" && strBioPhotoVer7 != "" && strVerEx != "")
                                                break;
                                        }
                                        else
                                        {
                                            strTemplateVer7 = Convert.ToBase64String(RemoveEmptyByteArray(FacePhoteBuffer, iTempLength));
                                            iTempLengthV7 = iTempLength;
                                        }
                                    }
                                }
                                else
                                {
                                    // When FaceFunOn is anything but "True", the template is read
                                    // as a string and stored without conversion.
                                    if (axCZKEM1.GetUserFaceStr(deviceInfo.MachineNo, strUserID, iFaceIndex, ref strTemplate, ref iTempLength))
                                    {
                                        if (i == 0)
                                        {
                                            strTemplateVer9 = strTemplate;
                                            iTempLengthV9 = iTempLength;
                                            if (strBioPhotoVer9 != "" && strBioPhotoVer7 != "" && strVerEx != "")
                                                break;
                                        }
                                        else
                                        {
                                            strTemplateVer7 = strTemplate;
                                            iTempLengthV7 = iTempLength;
                                        }
                                    }
                                }
                            }

                            // Existing face rows are removed only when at least one new template
                            // was read, so a user with no face data on the device keeps what the
                            // database already holds.
                            if (!(string.IsNullOrEmpty(strTemplateVer9) && string.IsNullOrEmpty(strTemplateVer7)))
                            {
                                if (bExisted)
                                {
                                    AppLib.lib.clsSQL.User_RemoveFaceTemplate(strUserID);
                                }

                                if (!string.IsNullOrEmpty(strTemplateVer9))
                                {

                                    // The Ver 9 and Ver 7 templates are saved as separate rows
                                    // with the same face index. Each one separately increments
                                    // faceSuccessCount on success or faceFailCount on failure.
                                    if (AppLib.lib.clsSQL.User_InsertFaceTemplate(strUserID, strTemplateVer9, iFaceIndex, iTempLengthV9))
                                    {
                                        AppLib.lib.clsFuncs.WriteClientUserLog("I", strUserID, "Upload Face Template (Ver 9)", "Successful", "", "");
                                        faceSuccessCount++;
                                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual("[User.ViewFingerPrintInfo]: successfuly uploaded [USER ID: (*userid)] facial template (Ver 9) into database.").Replace("(*userid)", strUserID), false);
                                    }
                                    else
                                    {
                                        faceFailCount++;
                                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual("[User.ViewFingerPrintinfo]: unable to upload [USER ID: (*userid)] facial template (Ver 9) into database.").Replace("(*userid)", strUserID), true);
                                    }
                                }
                                // Runs independently of the Ver 9 insert, so a failed Ver 9 insert
                                // does not prevent the Ver 7 attempt.
                                if (!string.IsNullOrEmpty(strTemplateVer7))
                                {
                                    if (AppLib.lib.clsSQL.User_InsertFaceTemplate(strUserID, strTemplateVer7, iFaceIndex, iTempLengthV7))
                                    {
                                        AppLib.lib.clsFuncs.WriteClientUserLog("I", strUserID, "Upload Face Template (Ver 7)", "Successful", "", "");
                                        faceSuccessCount++;
                                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual("[User.ViewFingerPrintInfo]: successfuly uploaded [USER ID: (*userid)] facial template (Ver 7) into database.").Replace("(*userid)", strUserID), false);
                                    }
                                    else
                                    {
                                        faceFailCount++;
                                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual("[User.ViewFingerPrintInfo]: unable to upload [USER ID: (*userid)] facial template (Ver 7) into database.").Replace("(*userid)", strUserID), true);
                                    }
                                }
                            }
                            // Counts are refreshed for every user, whether or not any template was
                            // saved.
                            AppLib.lib.clsFuncs.CountFPFaceUser(Row["UserID"].ToString());
                            iProgressCount++;
                        }
                        barProgress.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Shown once for the whole run; no progress bar is displayed in this case.
                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual("The photo format of this device is not supported"), true);
                    }
                }
                else
                {
                    ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual("This feature is only available for visual terminals"), true);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by the SDK object, ends the run with the bar
                // left as it was.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice.ImportUserTempFaceBySDK: ", "Unexpected error.", ex.ToString());
            }
        }
    }
}
