/*
 * Copies user records, card numbers and face photos from an access-control terminal, via the
 * zkemkeeper SDK object, or from the previously loaded table dtLoadedUsers into the local database
 * for the ImportFromDevice control. Each import method walks a DataTable of user IDs and advances
 * barProgress through the dispatcher. When chkReplace is unchecked it first clears that user's
 * stored data, then inserts a new user or updates the existing one depending on
 * clsSQL.User_CheckUserExisted. The methods share the progress bar and the stepCount field, and
 * the template helpers feed the fingerprint and face tallies while posting a localized status line
 * per user.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using zkemkeeper;
using AppLib.IngressLib;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.Mvvm;
using System.Linq;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        /// <summary>
        /// Pulls each listed user's card number from the terminal iDevID and stores it, creating
        /// the user if absent; on an exception the whole loop stops, the error is logged and
        /// barProgress stays visible because hiding it is the last step of the try block.
        /// </summary>
        private void ImportUserInfor(zkemkeeper.CZKEMClass axCZKEM, DataTable dTableUser, int iDevID)
        {
            string sDwEnrollNumber1 = string.Empty, sName = string.Empty, sPassword = string.Empty, Cardno = string.Empty;

            int iPrivilege = 0, iTmpLength = 1; bool iEnabled = false;

            try
            {
                barProgress.Visibility = Visibility.Visible;
                // The bar counts rows, and iTmpLength starts at 1, so after the first row it reads
                // 1 of Rows.Count, e.g. 1 of 40.
                barProgress.Maximum = dTableUser.Rows.Count;

                foreach (DataRow row in dTableUser.Rows)
                {
                    // The bar is updated through Dispatcher.Invoke at Background priority rather
                    // than by setting Value directly.
                    Dispatcher.Invoke(new Action<DependencyProperty, object>(barProgress.SetValue), DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)iTmpLength });

                    sDwEnrollNumber1 = row[clsConstant.lclUserID].ToString();

                    // With chkReplace unchecked the stored card is removed before the lookup, so a
                    // user the terminal no longer returns ends up with no card.
                    if (chkReplace.IsChecked == false) clsSQL.User_RemoveCardNo(sDwEnrollNumber1);

                    // Both options are read again for every row; a user is looked up only when the
                    // terminal reports lock or door-sensor support, otherwise the row only reaches
                    // CountFPFaceUser.
                    axCZKEM.GetSysOption(iDevID, clsConstant.SettingLockSupport, out string lockSupport);
                    axCZKEM.GetSysOption(iDevID, clsConstant.SettingDoorSensorSupport, out string doorSupport);

                    if (lockSupport == clsConstant.SettingSupport || doorSupport == clsConstant.SettingSupport)
                    {
                        if (axCZKEM.IsTFTMachine(iDevID))
                        {
                            // The break makes this loop a single lookup: the body runs once if the
                            // terminal returns the user and not at all otherwise; TFT terminals
                            // take the ID as a string.
                            while (axCZKEM.SSR_GetUserInfo(iDevID, sDwEnrollNumber1, out sName, out sPassword, out iPrivilege, out iEnabled))
                            {
                                // Read straight after the user lookup, before any other device
                                // call, so the card is taken from that read.
                                axCZKEM.GetStrCardNumber(out Cardno);

                                // The terminal's placeholder value clsConstant.DefaultCardNo is
                                // stored as an empty card.
                                Cardno = Cardno == clsConstant.DefaultCardNo ? "" : Cardno;

                                if (!clsSQL.User_CheckUserExisted(sDwEnrollNumber1)) InsertUserWithCard(sDwEnrollNumber1, sName, sPassword, iPrivilege, Cardno, iEnabled, false);
                                else UpdateUserCard(sDwEnrollNumber1, Cardno);

                                break;
                            }
                        }
                        else
                        {
                            // Non-TFT terminals take a numeric ID, converted with clsCommon.ToInt;
                            // otherwise this mirrors the TFT branch.
                            while (axCZKEM.GetUserInfo(iDevID, clsCommon.ToInt(sDwEnrollNumber1), ref sName, ref sPassword, ref iPrivilege, ref iEnabled))
                            {
                                axCZKEM.GetStrCardNumber(out Cardno);

                                Cardno = Cardno == clsConstant.DefaultCardNo ? "" : Cardno;

                                if (!clsSQL.User_CheckUserExisted(sDwEnrollNumber1)) InsertUserWithCard(sDwEnrollNumber1, sName, sPassword, iPrivilege, Cardno, iEnabled, false);
                                else UpdateUserCard(sDwEnrollNumber1, Cardno);

                                break;
                            }
                        }
                    }

                    // Runs for every row, whether or not the terminal returned the user.
                    clsFuncs.CountFPFaceUser(sDwEnrollNumber1);

                    iTmpLength++;
                }

                barProgress.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ConnectAcessControlPullData_1", "ConnectAcessControlPullData_3", ex.ToString());
            }
        }

        /// <summary>
        /// Imports each listed user's name, password, privilege and enabled flag from the terminal,
        /// stamping datIssueDate's date on new or synced records; unlike ImportUserInfor it does
        /// not check lock or door support, and an exception likewise ends the loop and is logged.
        /// </summary>
        private void ImportUserAccessMode(zkemkeeper.CZKEMClass axCZKEM, DataTable dTableUser, int iDevID)
        {
            string sDwEnrollNumber1 = string.Empty, sUserName = string.Empty, sName = string.Empty, sPassword = string.Empty;

            int iPrivilege = 0, iTmpLength = 1; bool iEnabled = false;

            try
            {
                barProgress.Visibility = Visibility.Visible;
                barProgress.Maximum = dTableUser.Rows.Count;

                foreach (DataRow row in dTableUser.Rows)
                {
                    Dispatcher.Invoke(new Action<DependencyProperty, object>(barProgress.SetValue), DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)iTmpLength });

                    // Leading zeros are trimmed so the ID matches the terminal's numbering, e.g.
                    // "00125" becomes "125".
                    sDwEnrollNumber1 = row[clsConstant.lclUserID].ToString().TrimStart(new char[] { '0' });
                    sUserName = row[clsConstant.lclSSR_Name].ToString();

                    // With chkReplace unchecked all of the user's stored data is removed first,
                    // keyed by the trimmed ID and the row's name.
                    if (chkReplace.IsChecked == false) clsFuncs.RemoveSingleUserAllInfo(sDwEnrollNumber1, sUserName);

                    var dtIssueDate = datIssueDate.DateTime;
                    if (axCZKEM.IsTFTMachine(iDevID))
                    {
                        while (axCZKEM.SSR_GetUserInfo(iDevID, sDwEnrollNumber1, out sName, out sPassword, out iPrivilege, out iEnabled))
                        {
                            // A blank name on the terminal is replaced by the ID, so user 125 with
                            // no name is stored as "125".
                            sName = sName.Trim() == "" ? sDwEnrollNumber1 : sName;

                            // The trailing false arguments are passed unchanged to
                            // ImportUserRecord and SyncExistingUser.
                            if (!clsSQL.User_CheckUserExisted(sDwEnrollNumber1)) ImportUserRecord(sDwEnrollNumber1, sName, sPassword, iPrivilege, iEnabled, dtIssueDate, false);
                            else SyncExistingUser(sDwEnrollNumber1, sName, sPassword, iPrivilege, iEnabled, dtIssueDate, false, false);

                            break;
                        }
                    }
                    else
                    {
                        while (axCZKEM.GetUserInfo(iDevID, clsCommon.ToInt(sDwEnrollNumber1), ref sName, ref sPassword, ref iPrivilege, ref iEnabled))
                        {
                            sName = sName.Trim() == "" ? sDwEnrollNumber1.ToString() : sName;

                            if (!clsSQL.User_CheckUserExisted(sDwEnrollNumber1)) ImportUserRecord(sDwEnrollNumber1, sName, sPassword, iPrivilege, iEnabled, dtIssueDate, false);
                            else SyncExistingUser(sDwEnrollNumber1, sName, sPassword, iPrivilege, iEnabled, dtIssueDate, false, false);
                                
                            break;
                        }
                    }

                    clsFuncs.CountFPFaceUser(sDwEnrollNumber1);
                    iTmpLength++;
                }

                barProgress.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ConnectAcessControlPullData_5", "ConnectAcessControlPullData_6", ex.ToString());
            }
        }

        /// <summary>
        /// Imports users from a previously loaded table dtLoadedUsers rather than from a terminal;
        /// dTblFP only supplies the IDs and card numbers to look up.
        /// </summary>
        private void ImportUserByBiometric(DataTable dTblFP)
        {
            // The local names here are reused for every row, so values from an earlier matched row
            // remain until overwritten.
            string sDwEnrollNumber1 = string.Empty, UserCardNo = string.Empty, sName = string.Empty, Privilege = string.Empty;

            int iPrivilege = 0;
            // stepCount is a class field shared with ImportDeviceFaceImage, which also resets it
            // to 1.
            stepCount = 1;
            bool iEnabled = false;

            DataTable dtUserIfno = new DataTable();

            AppLib.model.DeviceInfo objDevice = new AppLib.model.DeviceInfo();

            try
            {
                // The device comes from the selected item in listBoxEdit1, not from a parameter.
                var devID = Convert.ToInt32(listBoxEdit1.EditValue);

                objDevice = clsFuncs.GetDeviceInfo(devID);

                barProgress.Visibility = Visibility.Visible;
                barProgress.Maximum = dTblFP.Rows.Count;

                foreach (DataRow row in dTblFP.Rows)
                {
                    Dispatcher.Invoke(new Action<DependencyProperty, object>(barProgress.SetValue), DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)stepCount });

                    // Leading zeros are trimmed here too, so "0042" is looked up as 42.
                    sDwEnrollNumber1 = row[clsConstant.lclUserID].ToString().TrimStart(new char[] { '0' });
                    UserCardNo = row[clsConstant.lclSSR_UserCardNo].ToString();

                    // Removal is keyed by the trimmed ID and the row's card number when chkReplace
                    // is unchecked.
                    if (chkReplace.IsChecked == false) clsFuncs.RemoveSingleUserAllInfo(sDwEnrollNumber1, UserCardNo);

                    var dtIssueDate = datIssueDate.DateTime;

                    // Rows missing from dtLoadedUsers, or an empty or null table, are skipped
                    // apart from CountFPFaceUser.
                    dtUserIfno = dtLoadedUsers;

                    if (dtUserIfno != null && dtUserIfno.Rows.Count > 0)
                    {
                        // The ID goes unquoted into the DataTable filter expression, e.g. PIN=42,
                        // and only the first matching row is used.
                        DataRow[] rows = dtUserIfno.Select("PIN=" + sDwEnrollNumber1 + "");

                        if (rows.Length > 0)
                        {
                            // An empty Name falls back to the ID, as in ImportUserAccessMode.
                            sName = rows[0]["Name"].ToString().Trim() == "" ? sDwEnrollNumber1 : rows[0]["Name"].ToString().Trim();
                            Privilege = rows[0]["Privilege"].ToString().Trim();
                            iPrivilege = clsCommon.ToInt(rows[0]["Enabled"].ToString().Trim());
                            // Every user matched in the loaded table is imported as enabled.
                            iEnabled = true;

                            if (!clsSQL.User_CheckUserExisted(sDwEnrollNumber1)) ImportUserRecord(sDwEnrollNumber1, sName, Privilege, iPrivilege, iEnabled, dtIssueDate, false);
                            else
                            {
                                SyncExistingUser(sDwEnrollNumber1, sName, Privilege, iPrivilege, iEnabled, dtIssueDate, false, false);
                            }
                        }
                    }

                    clsFuncs.CountFPFaceUser(sDwEnrollNumber1);
                    stepCount++;
                }

                barProgress.Visibility = Visibility.Hidden;

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "InploadZKFinger_6", "InploadZKFinger_7", ex.ToString());
            }
        }

        /// <summary>
        /// Downloads each listed user's photo from a TFT terminal as &lt;ID&gt;.jpg, stores it as
        /// Base64 and creates the user if absent; TA500 subtypes return before the progress bar is
        /// shown.
        /// </summary>
        private void ImportDeviceFaceImage(zkemkeeper.CZKEMClass axCZKEM, DataTable dTable, int DeviceID, string subtype)
        {
            string strEmpPin = string.Empty, sName = string.Empty, sPassword = string.Empty;
            bool Enabled = false;

            int idwTMachineNumber = 0;
            stepCount = 1;

            try
            {
                if (clsFuncs.IsTA500Device(subtype)) return;

                barProgress.Visibility = Visibility.Visible;
                barProgress.Maximum = dTable.Rows.Count;

                // Photos are written to a FaceDataPics folder under the startup path;
                // CreateDirectory leaves an existing folder as it is.
                string filepath = AppLib.IngressLib.SystemSettings.StartupPath + "\\FaceDataPics\\";
                System.IO.Directory.CreateDirectory(filepath);

                foreach (DataRow row in dTable.Rows)
                {
                    Dispatcher.Invoke(new Action<DependencyProperty, object>(barProgress.SetValue), DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)stepCount });

                    strEmpPin = row[clsConstant.lclUserID].ToString();

                    // The stored photo is removed before the download is tried, so with chkReplace
                    // unchecked a failed download leaves the user without a photo.
                    if (chkReplace.IsChecked == false) clsSQL.User_RemovePhoto(strEmpPin);

                    // Only TFT terminals are queried; on other terminals every row just advances
                    // stepCount.
                    if (axCZKEM.IsTFTMachine(DeviceID))
                    {
                        // The privilege output goes into idwTMachineNumber and is passed on to
                        // InsertUserWithPhoto; the break makes this a single lookup.
                        while (axCZKEM.SSR_GetUserInfo(DeviceID, strEmpPin, out sName, out sPassword, out idwTMachineNumber, out Enabled))
                        {

                            // The photo is only used if the SDK reports success and the file then
                            // exists in the folder.
                            if (axCZKEM.DownloadUserPhoto(DeviceID, strEmpPin + ".jpg", filepath))
                            {
                                /*** CHECK IF FILE IS EXISTS, CONVERT TO BASE64 AND INSERT USER AND FACIAL IMAGE AS DATABASE VALUE ***/
                                if (File.Exists(filepath + strEmpPin + ".jpg"))
                                {
                                    using (System.IO.FileStream fs = new System.IO.FileStream(filepath + strEmpPin + ".jpg", System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                    {
                                        using (System.IO.BinaryReader br = new System.IO.BinaryReader(fs))
                                        {
                                            // The whole file is read into memory and encoded, so a
                                            // 30,000-byte photo becomes a 40,000-character string.
                                            string users_fPic_1 = Convert.ToBase64String(br.ReadBytes((Int32)fs.Length));

                                            //------------INSET USER WITH FACIAL IMAGE OR UPDATE ONLY FACIAL IMAGE-----------//                                        
                                            if (!clsSQL.User_CheckUserExisted(strEmpPin)) InsertUserWithPhoto(strEmpPin, sName, sPassword, idwTMachineNumber, Enabled, users_fPic_1, false);
                                            else UpdateUserPhoto(strEmpPin, users_fPic_1);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    }

                    stepCount++;
                }

                barProgress.Visibility = Visibility.Hidden;

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportFaceImagePullData_1", "ImportFaceImagePullData_2", ex.ToString());
            }
        }

        /// <summary>
        /// Logs an issue-date and/or duty-group change for each row when the matching checkbox is
        /// ticked; it returns at once when neither is ticked, and any exception, such as an empty
        /// duty-group selection, is silently ignored.
        /// </summary>
        private void UpdateIssueDateAndGroup(DataTable dTableUser)
        {
            string sDwEnrollNumber1 = string.Empty, sDutyGroup = string.Empty;

            try
            {
                // IsChecked is a nullable bool, so the comparisons with false and true treat an
                // indeterminate checkbox as neither.
                if (chkReplaceIssue.IsChecked == false && chkReplaceGroup.IsChecked == false) return;

                var dtIssueDate = datIssueDate.DateTime;
                sDutyGroup = cboDutyGroup.EditValue.ToString();

                foreach (DataRow row in dTableUser.Rows)
                {
                    // Leading zeros are trimmed from each ID, as in the import methods.
                    sDwEnrollNumber1 = row[""].ToString().TrimStart(new char[] { '0' });

                    // For every user the value from the table's first row is passed along with the
                    // new date.
                    if (chkReplaceIssue.IsChecked == true) LogUserFieldChange("", "", dtIssueDate.ToString(""), dTableUser.Rows[0][""].ToString(), sDwEnrollNumber1, sDwEnrollNumber1, DbType.Date);

                    if (chkReplaceGroup.IsChecked == true) LogUserFieldChange("", "", cboDutyGroup.EditValue.ToString(), dTableUser.Rows[0][""].ToString(), sDwEnrollNumber1, sDwEnrollNumber1, DbType.Int32);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forwards a caption, user ID and value to clsFuncs.WriteClientUserLog, passing the user
        /// ID again as its last argument.
        /// </summary>
        private void WriteUserChangeLog(string sCaption, string sUserID, string sValue)
        {
            clsFuncs.WriteClientUserLog("", sCaption + "" + sUserID + "", "", sValue, "", sUserID);
        }

        #region General

        /// <summary>
        /// Stores one fingerprint template and bumps the success counter fpSuccessCount or the failure
        /// counter fpFailCount, showing a status line either way.
        /// </summary>
        private void InsertFPTemplate(string strUserID, int strFingerIndex, string strFPHex, int strFPSize, int strFlag, string psValue)
        {
            // Status messages are localized templates with {0} replaced by the user ID; the last
            // argument true marks the line as an error.
            if (clsSQL.User_InsertFPTemplate(strUserID, strFingerIndex, strFPHex, strFPSize, strFlag, psValue))
            {
                if (psValue == "update") clsFuncs.WriteClientUserLog("A new FP data [", strUserID, "] is inserted from Terminal at ", "", "", "");
                else clsFuncs.WriteClientUserLog("A new FP data [", strUserID, "] is inserted from Terminal at ", "", "", "");
                fpSuccessCount++;
                ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FPUserF").Replace("{0}", strUserID)), false);
            }
            else
            {
                fpFailCount++;
                ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FPUser_ErrorF").Replace("{0}", strUserID)), true);
            }
        }

        /// <summary>
        /// Same as InsertFPTemplate but calls User_UpdateFPTemplate; it feeds the same two
        /// counters, so the totals do not separate inserts from updates.
        /// </summary>
        private void UpdateFPTemplate(string strUserID, int strFingerIndex, string strFPHex, int strFPSize, int strFlag, string psValue)
        {
            if (clsSQL.User_UpdateFPTemplate(strUserID, strFingerIndex, strFPHex, strFPSize, strFlag, psValue))
            {
                if (psValue == "update") clsFuncs.WriteClientUserLog("A new FP data [", strUserID, "] is updated from Terminal at ", "", "", "");
                else clsFuncs.WriteClientUserLog("A new FP data [", strUserID, "] is updated from Terminal at ", "", "", "");
                fpSuccessCount++;
                ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FPUserF").Replace("{0}", strUserID)), false);
            }
            else
            {
                fpFailCount++;
                ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FPUser_ErrorF").Replace("{0}", strUserID)), true);
            }
        }

        /// <summary>
        /// nType 1 counts as fingerprint; every other type is tallied and reported as face data,
        /// through faceSuccessCount for success and faceFailCount for failure.
        /// </summary>
        private void InsertBioTemplate(string strUserID, string BioType, int pnIndex, int nType, int pnFlag, string BioData)
        {
            // The SQL helper takes its arguments in a different order from this method: data
            // before type, and nType last.
            if (AppLib.Data.Function.User_BioTemplate_Insert(strUserID, BioData, BioType, pnIndex, pnFlag, nType))
            {
                // The log entry is written before the tally, and only when the insert succeeds.
                AppLib.lib.clsFuncs.WriteClientUserLog("A new Biometric data [", strUserID, "] is inserted from Terminal at ", "", "", "");
                if (nType == 1)
                {
                    fpSuccessCount++;
                    ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FPUserF").Replace("{0}", strUserID)), false);
                }
                else
                {
                    faceSuccessCount++;
                    ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FaceDataF").Replace("{0}", strUserID)), false);
                }
            }
            else
            {
                // A failed insert writes no log entry, only the status line and the failure
                // counter for its type.
                if (nType == 1)
                {
                    fpFailCount++;
                    ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FPUser_ErrorF").Replace("{0}", strUserID)), true);
                }
                else
                {
                    faceFailCount++;
                    ShowCurrentUpdateStatus("", (clsFuncs.PopulateMultilangual("P_Msg_FaceData_ErrorF").Replace("{0}", strUserID)), true);
                }
            }
        }

        #endregion
    }

}
