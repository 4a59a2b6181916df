/*
 * Pulls user records and fingerprint or biometric templates for a batch of users from the WDMS
 * server and writes them into the local database, updating barProgress as each row of the supplied
 * user table is handled. Each method walks the rows of dTableUser in order, keyed by the UID
 * column, and uses that UID to look up server data before inserting or updating the local record.
 * The chkReplace checkbox decides whether existing local card numbers or templates are removed
 * first. For templates, the device firmware string chooses between the per-finger template call
 * and the biometric template call. Each method catches its exceptions and writes them to the error
 * log instead of rethrowing.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AppLib.Data.api;
using System.Linq;
using AppLib.Data;

namespace Ingress.User {
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl {
        /// <summary>
        /// Matches each device user against the server's user list for the device's area. It
        /// inserts the local user with its card when the user is absent, and only updates the card
        /// number when the user is present. The server lookup runs once before the loop, so every
        /// row is matched against the same in-memory table.
        /// </summary>
        private async Task InsertUserInfoIDAsync(DataTable dTableUser) {
            string strUID = string.Empty, strUserID = string.Empty, strName = string.Empty, strWiegand = string.Empty, strAreaName = string.Empty, strCardNo = string.Empty, strPrivilege = string.Empty;
            Int32 iUpdateTime = 0, isCounter = 1, isPrivilege = 0;
            Boolean bExistWiegand = false;
            DeviceInfo objDevice = new DeviceInfo();
            DataTable objDataTable = new DataTable();

            try {
                // The selected list value is converted to the integer key passed to GetDeviceInfo;
                // a value that cannot be converted throws and ends up in the catch below.
                isPrivilege = Convert.ToInt32(listBoxEdit1.EditValue);
                objDevice = clsFuncs.GetDeviceInfo(isPrivilege);

                barProgress.Visibility = Visibility.Visible;
                SetValueHandler objSetValue = null;
                // Maximum equals the row count while the counter starts at 1. With 3 rows, the bar
                // is set to 1, 2 and 3 at the start of each row, so it is full as the last row
                // begins.
                barProgress.Maximum = (double)dTableUser.Rows.Count;

                // The device serial number is resolved to its WDMS area, and that area's users are
                // then fetched into objDataTable for the lookups in the loop.
                Task<string> taskAreaId = GetWdmsDeviceAreaIdAsync(objDevice.SerialNo);
                await taskAreaId;
                strAreaName = taskAreaId.Result;

                Task<DataTable> taskAreaUser = WDMSapi.GetUserByAreaAsync(strAreaName, 100);
                await taskAreaUser;
                objDataTable = taskAreaUser.Result;

                await Task.WhenAll(taskAreaId, taskAreaUser);

                foreach (DataRow dr in dTableUser.Rows) {
                    // Dispatcher.Invoke runs barProgress.SetValue on the control's dispatcher
                    // thread and waits for it to finish; Background priority lets pending UI work
                    // run first.
                    objSetValue = new SetValueHandler(barProgress.SetValue);
                    // procress bar
                    this.Dispatcher.Invoke(objSetValue, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (Double)isCounter);

                    strUID = dr["UID"].ToString();
                    if (objDataTable != null && objDataTable.Rows.Count > 0) {
                        // Single quotes in the UID are doubled so the DataTable.Select filter
                        // stays a valid string literal; for example, ab'c becomes 'ab''c'.
                        DataRow[] rows = objDataTable.Select("badgenumber='" + strUID.Replace("'", "''") + "'");
                        if (rows.Length > 0) {// ກໍລະນີພົບຂໍ້ມູນ
                            // When the server userid is blank, the UID itself is used. Otherwise
                            // the userid column is taken.
                            strUserID = rows[0]["userid"].ToString().Trim() == "" ? strUID : rows[0]["userid"].ToString().Trim();
                            strName = rows[0]["NAME"].ToString().Trim();
                            // AuthorizeTimezoneId is parsed through clsCommon.ToInt into
                            // iUpdateTime, which is used only when a new user is inserted.
                            iUpdateTime = clsCommon.ToInt(rows[0]["AuthorizeTimezoneId"].ToString().Trim());
                            bExistWiegand = true;
                            strCardNo = rows[0]["carnumber"].ToString().Trim();
                            // With Replace unchecked, the user's existing local card number is
                            // removed before the insert or update below.
                            if (chkReplace.IsChecked == false) {
                                clsSQL.User_RemoveCardNo(strUID);
                            }

                            if (!clsSQL.User_CheckUserExisted(strUID)) {
                                // ໃນກໍລະນີ ຫາໃນຖານຂໍ້ມູນບໍ່ພົບ ເພີ່ມໃໝ່
                                InsertUserWithCard(strUID, strUserID, strName, iUpdateTime, strCardNo, bExistWiegand, false);
                            } else {
                                // ໃນກໍລະນີ ຫາໃນຖານຂໍ້ມູນເພີ່ມ
                                UpdateUserCard(strUID, strCardNo);
                            }
                        }
                    }

                    // This runs for every row, matched or not. When a row has no match, strUserID,
                    // strName and strCardNo keep the previous match's values, but they are only
                    // read inside the match branch.
                    clsFuncs.CountFPFaceUser(strUID);
                    isCounter++;
                }
                barProgress.Visibility = Visibility.Hidden;
            } catch (Exception ex) {
                // An exception stops the whole batch at the failing row; rows handled before it
                // are not revisited.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Exception Error at ImportFromDevice.InsertUserInfoIDAsync()", e001, ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes local fingerprint data for each user from the server, taking one server call
        /// per user inside the loop rather than one bulk fetch.
        /// </summary>
        private async Task InsertFingerprintAsync(DeviceInfo objDevice, DataTable dTableUser) {
            Int32 iFingerIndex, fpType = 0;
            // isCounter is not declared in this method, so this line resets a class-level counter
            // that drives the progress value.
            isCounter = 1;
            string strTempdata = string.Empty, strName = string.Empty, strNumber = string.Empty, strUID = string.Empty;

            try {
                barProgress.Visibility = Visibility.Visible;
                SetValueHandler objSetValue = null;
                barProgress.Maximum = (double)dTableUser.Rows.Count;

                #region delete old index
                foreach (DataRow dr in dTableUser.Rows) {
                    objSetValue = new SetValueHandler(barProgress.SetValue);
                    this.Dispatcher.Invoke(objSetValue, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (Double)isCounter);

                    // strNumber and strUID hold the same UID; strNumber keys the local template
                    // calls and strUID the server calls.
                    strNumber = dr["UID"].ToString();
                    strUID = dr["UID"].ToString();
                    // With Replace unchecked, both the user's FP templates and their biometric
                    // templates passed with type 1 are removed before the server data is fetched.
                    if (chkReplace.IsChecked == false) {
                        clsSQL.User_RemoveFPTemplate(strNumber, true);
                        AppLib.Data.Function.User_BioTemplate_RemoveAll(strNumber, 1);
                    }
                    // The firmware text is lower-cased before the test, so "Ver 6.60" matches and
                    // takes the per-finger path, while any other firmware takes the biometric
                    // path.
                    if (objDevice.Firmware.ToLower().Contains("ver 6.")) {
                        // The using block disposes the fetched table once this user's rows are
                        // written.
                        using (DataTable dFingerprint = await WDMSapi.GetFpTemplateAsync(strUID, 100)) {
                            if (dFingerprint != null && dFingerprint.Rows.Count > 0) {
                                foreach (DataRow d in dFingerprint.Rows) {
                                    iFingerIndex = clsCommon.ToInt(d["finger_index"].ToString());
                                    fpType = clsCommon.ToInt(d["TemplateType"].ToString());
                                    strTempdata = d["Template"].ToString();

                                    // Templates are inserted or updated per finger index, so a
                                    // finger already stored locally is overwritten, not
                                    // duplicated. For example, server rows for indexes 0 and 6,
                                    // where only 6 exists locally, give one insert and one update.
                                    if (!clsSQL.User_CheckFPFingerIndexExisted(strNumber, iFingerIndex, true)) {
                                        InsertFPTemplate(strNumber, fpType, strTempdata, iFingerIndex, 1, "");
                                    } else {
                                        UpdateFPTemplate(strNumber, fpType, strTempdata, iFingerIndex, 1, "");
                                    }
                                }
                            }
                        }
                    } else {
                        using (DataTable dBio = await WDMSapi.GetBioTemplateAsync(strUID, 100)) {
                            if (dBio != null && dBio.Rows.Count > 0) {
                                // Existing fingerprint biometric data is cleared here only when
                                // the server returned rows, so a user with no server templates
                                // keeps their local data when Replace is checked.
                                if (AppLib.Data.Function.User_BioTemplate_Check_FP(strNumber)) {
                                    AppLib.Data.Function.User_BioTemplate_RemoveAll(strNumber, 1);
                                }
                                foreach (DataRow dFp in dBio.Rows) {
                                    // Only rows whose BiodataType is 1 are written; rows of any
                                    // other type in the result are skipped.
                                    if (clsCommon.ToInt(dFp["BiodataType"]) == 1) {
                                        UpdateBiotemplate(strNumber, dFp["TemplateData"].ToString(), clsCommon.ToInt(dFp["MajorVer"]), clsCommon.ToInt(dFp["MinorVer"]), clsCommon.ToInt(dFp["BiodataFormat"]), strUID);
                                    }
                                }
                            }
                        }
                    }
                    // The user's fingerprint and face counts are recomputed after their templates
                    // change, whichever path was taken.
                    clsFuncs.CountFPFaceUser(strNumber);
                    isCounter++;
                }
                #endregion
                barProgress.Visibility = Visibility.Hidden;
            } catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Exception Error at ImportFromDevice.InsertUserInfoIDAsync()", e001, ex.ToString());
            }
        }

        /// <summary>
        /// Follows the same per-user flow as InsertFingerprintAsync, but uses its own local counter
        /// and releases each fetched table with try/finally instead of using blocks.
        /// </summary>
        private async Task ImportFingerprintAsync(DeviceInfo objDevice, DataTable dTableUser) {
            Int32 iFingerIndex, fpType, isCounter = 1;
            string strName, strNumber, strTempdata, FingerIndex;
            DataTable dFingerprint = new DataTable();
            DataTable dBio = new DataTable();
            string[] strTemplate = new string[2];
            Int32[] iFingerInfo = new Int32[2];
            Boolean isEMTYRecord;

            try {
                #region Write UserInfo
                barProgress.Visibility = Visibility.Visible;
                SetValueHandler objSetValue = null;
                barProgress.Maximum = (double)dTableUser.Rows.Count;
                
                foreach (DataRow dr in dTableUser.Rows) {
                    objSetValue = new SetValueHandler(barProgress.SetValue);
                    this.Dispatcher.Invoke(objSetValue, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (Double)isCounter);

                    strNumber = dr["UID"].ToString();
                    if (chkReplace.IsChecked == false) {
                        clsSQL.User_RemoveFPTemplate(strNumber, true);
                        AppLib.Data.Function.User_BioTemplate_RemoveAll(strNumber, 1);
                    }

                    if (objDevice.Firmware.ToLower().Contains("ver 6.")) {
                        Task<DataTable> taskFingerprint = WDMSapi.GetFpTemplateAsync(dr["UID"].ToString(), 100);
                        await taskFingerprint;
                        dFingerprint = taskFingerprint.Result;

                        try {
                            if (dFingerprint != null && dFingerprint.Rows.Count > 0) {
                                foreach (DataRow d in dFingerprint.Rows) {
                                    iFingerIndex = clsCommon.ToInt(d["finger_index"].ToString());
                                    fpType = clsCommon.ToInt(d["TemplateType"].ToString());
                                    strTempdata = d["Template"].ToString();

                                    if (!clsSQL.User_CheckFPFingerIndexExisted(strNumber, iFingerIndex, true)) {
                                        InsertFPTemplate(strNumber, fpType, strTempdata, iFingerIndex, 1, "");
                                    } else {
                                        UpdateFPTemplate(strNumber, fpType, strTempdata, iFingerIndex, 1, "");
                                    }
                                }
                            }
                        } finally {
                            // Disposing in finally releases the table even if writing a row
                            // throws. Setting the variable to null afterwards leaves no disposed
                            // table referenced when the next user is fetched.
                            dFingerprint?.Dispose();
                        } dFingerprint = null;
                    } else {
                        Task<DataTable> taskFingerprint = WDMSapi.GetBioTemplateAsync(dr["UID"].ToString(), 100);
                        await taskFingerprint;
                        dBio = taskFingerprint.Result;

                        try {
                            if (dBio != null && dBio.Rows.Count > 0) {
                                if (AppLib.Data.Function.User_BioTemplate_Check_FP(strNumber)) {
                                    AppLib.Data.Function.User_BioTemplate_RemoveAll(strNumber, 1);
                                }

                                foreach (DataRow dFp in dBio.Rows) {
                                    // The biometric table is read by column position here: 12 for
                                    // the type test, 1 for the template data, and 5, 6 and 8 for
                                    // the version and format values. A change in the server's
                                    // column order therefore changes what is stored, unlike the
                                    // name-based reads in InsertFingerprintAsync.
                                    if (clsCommon.ToInt(dFp[12]) == 1) {
                                        UpdateBiotemplate(strNumber, dFp[1].ToString(), clsCommon.ToInt(dFp[5]), clsCommon.ToInt(dFp[6]), clsCommon.ToInt(dFp[8]), dr["UID"].ToString());
                                    }
                                }
                            }
                        } finally {
                            dBio?.Dispose();
                        } dBio = null;
                    }
                    // The counts are recomputed and the counter advanced for every user, including
                    // users for whom the server returned no rows.
                    clsFuncs.CountFPFaceUser(strNumber);
                    isCounter++;
                }
                #endregion
                barProgress.Visibility = Visibility.Hidden;
            } catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Exception Error at ImportFromDevice.InsertUserInfoIDAsync()", e001, ex.ToString());
            }
        }
    }
}
