/*
 * Pushes a table of user rows onto a fingerprint or face terminal through the zkemkeeper COM
 * object, reporting progress to the window and to the device's sync log as it goes. Both SyncU
 * overloads clear users, read the device's ~NoConflict option, and open a batch update only when
 * the device is not reached by IP address. They then upload each user's info, fingerprint
 * templates (chosen by Algver) and, on TFT machines, a JPEG photo. The four-argument overload
 * clears users only when asked and uploads faces in a second pass after the batch. The
 * three-argument overload always clears and uploads faces inside the user loop.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using Function = AppLib.Data.Function;
using lib = AppLib.lib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wSyncDeviceSettings.xaml
    /// </summary>
    public partial class wSyncDeviceSettings : DXWindow
    {
        /// <summary>
        /// Reads columns UserID, PIN2, DeviceName, Password, CardNo, Pass, Level and Enabled from
        /// each row of dt, and looks up templates in _pvtSyncManagement's DBUserFP10, DBUserFP9 and
        /// DBUserFace tables. Nothing here catches exceptions, so a failing decode or file write
        /// stops the sync part-way.
        /// </summary>
        private void SyncU(DeviceInfo m, zkemkeeper.CZKEMClass axCZKEM1, DataTable dt, bool DeleteAllUsersFirst)
        {
            WriteSyncLogDetails(m.StreamWritter, "reading_data_from_the_database");
            WriteSyncLogDetails(m.StreamWritter, "delete_all_users_start");
            ShowCurrentUpdateStatus(txtDeleteUsersMsg + @": " + m.DeviceName, false);
            UpdateDeviceStatus(m.DeviceName, "deleting_users", txtDeleteUsersMsg);

            // Clearing happens before the batch is opened, and only when DeleteAllUsersFirst is
            // true; otherwise rows are written over whatever users the device already holds.
            ClearAdminLevelToEnroll(m, axCZKEM1, dt, DeleteAllUsersFirst);

            string sysNoConflict = string.Empty;
            // The value is kept for the face pass after the user loop, which runs only when it
            // reads "0".
            axCZKEM1.GetSysOption(m.MachineNo, "~NoConflict", out sysNoConflict);
            // Every later BatchUpdate call is guarded by the same test, so a batch is only
            // committed if one was begun.
            if (m.CommunicationMode != Contants.MachineCommmode.IPaddress) axCZKEM1.BeginBatchUpdate(m.MachineNo, 1);

            // Photos are staged here as files because UploadUserPhoto takes a path;
            // CreateDirectory does nothing if the folder already exists.
            string sPath = SystemSettings.StartupPath + "\\tmp\\facephotos\\";
            System.IO.Directory.CreateDirectory(sPath);

            ShowCurrentUpdateStatus(txtSyncUsersMsg + @": " + m.DeviceName, false);
            UpdateDeviceStatus(m.DeviceName, "synchronizing_users", txtSyncUsersMsg);

            WriteSyncLogDetails(m.StreamWritter, "pool_of_over_fingepprint_data_task_done_", "iServe Synchronization Process");
            // The status and log calls above precede this loop, so the window shows the
            // synchronizing message while users are written.
            foreach (DataRow dr in dt.Rows)
            {
                string userCode = dr["UserID"].ToString();
                int PIN2 = AppLib.lib.clsCommon.ToInt(dr["PIN2"].ToString());
                // Rows whose PIN2 converts to 0 are skipped here and again in the face pass, so
                // such users get neither info nor faces.
                if (PIN2 == 0) continue;
                // Only this overload passes the name through Function.ToDeviceUsername; the
                // three-argument overload sends DeviceName as read.
                string Name = Function.ToDeviceUsername(dr["DeviceName"].ToString());
                string Password = dr["Password"].ToString();
                string CardNumber = dr["CardNo"].ToString();
                string Pass = dr["Pass"].ToString().Trim();
                int Level = AppLib.lib.clsCommon.ToInt(dr["Level"].ToString());
                bool Enabled = AppLib.lib.clsCommon.ToBoolean(dr["Enabled"]);
                // The card number is set just before SSR_SetUserInfo or SetUserInfo, so each
                // user's info call goes out with that row's card.
                axCZKEM1.SetStrCardNumber(CardNumber);
                // TFT machines key users by the userCode string; the other branch keys user info
                // and version 9.0 templates by the integer PIN2.
                if (m.TFTMachine)
                {
                    axCZKEM1.SSR_SetUserInfo(m.MachineNo, userCode, Name, Password, Level, Enabled); //upload user information to the device
                    // Algver is compared as an exact string; any value other than "10.0" or "9.0"
                    // uploads no fingerprint templates for that user.
                    if (m.Algver == "10.0")
                    {
                        // Single quotes are doubled so a userCode such as O'Neil stays one literal
                        // inside the DataTable filter expression.
                        DataRow[] rows = _pvtSyncManagement.DBUserFP10.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SetUserTmpExStr(m.MachineNo, userCode, FingerID, 1, TmplData);
                        }
                    }
                    else if (m.Algver == "9.0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFP9.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SSR_SetUserTmpStr(m.MachineNo, userCode, FingerID, TmplData);
                        }
                    }

                    #region this section will upload the user photo into the device
                    // Pass was trimmed when read, so a value of only spaces counts as empty and no
                    // photo is sent.
                    if (Pass != string.Empty)
                    {
                        // Pass holds a base64 image; Convert.FromBase64String throws
                        // FormatException on text that is not valid base64.
                        byte[] bbb = Convert.FromBase64String(Pass);
                        MemoryStream stream2 = new MemoryStream();
                        stream2.Write(bbb, 0, bbb.Length);
                        stream2.Position = 0;
                        BitmapImage imgIng = new BitmapImage();
                        imgIng.BeginInit();
                        imgIng.StreamSource = stream2;
                        imgIng.EndInit();

                        // The file name joins device and user, e.g. "Gate1-1001.jpg";
                        // FileMode.Create overwrites a file left by an earlier sync.
                        string path = sPath + m.DeviceName + "-" + userCode + ".jpg";
                        JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                        jpgEncoder.Frames.Add(BitmapFrame.Create(imgIng));
                        using (FileStream fs = new FileStream(path, FileMode.Create))
                        {
                            jpgEncoder.Save(fs);
                        }
                        // The upload is attempted only when the JPEG write left a file at the
                        // path.
                        if (File.Exists(path))
                        {
                            axCZKEM1.UploadUserPhoto(m.MachineNo, path);
                        }
                    }
                    #endregion
                }
                else
                {
                    // Names longer than 19 characters are cut to their first 19, e.g. a
                    // 25-character name keeps characters 0–18.
                    Name = Name.Length > 19 ? Name.Substring(0, 19) : Name;
                    axCZKEM1.SetUserInfo(m.MachineNo, PIN2, Name, Password, Level, Enabled);
                    // Version 10.0 templates are sent by userCode even on these machines, while
                    // version 9.0 templates below go by PIN2.
                    if (m.Algver == "10.0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFP10.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SetUserTmpExStr(m.MachineNo, userCode, FingerID, 1, TmplData);
                        }
                    }
                    else if (m.Algver == "9.0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFP9.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SetUserTmpStr(m.MachineNo, PIN2, FingerID, TmplData);
                        }
                    }
                }
                // The password is logged as "***"; the other fields are joined by commas in the
                // order code, name, card, level, enabled.
                WriteSyncLogDetails(m.StreamWritter, "user_add_to_machine", userCode + ',' + Name + ',' + "***" + ',' + CardNumber + ',' + Level.ToString() + ',' + Enabled.ToString());
            }

            if (m.CommunicationMode != Contants.MachineCommmode.IPaddress) axCZKEM1.BatchUpdate(m.MachineNo);

            // Runs whether or not a batch was used, after all users have been written.
            axCZKEM1.RefreshData(m.MachineNo);

            // Faces go in a second pass over dt, after the user batch has been committed, and only
            // on TFT machines.
            if (m.TFTMachine && sysNoConflict == "0")
            {
                string sysAdvAlgorithm = string.Empty;
                string sys1vAlgorithm = string.Empty;
                string sys1v2Algorithm = string.Empty;
                // Each option is compared with "1" below; when none of the three reads "1", only
                // the first face row per user is uploaded.
                axCZKEM1.GetSysOption(m.MachineNo, "~AdvancedVerAlgorithm", out sysAdvAlgorithm);
                axCZKEM1.GetSysOption(m.MachineNo, "~1VAlgorithm", out sys1vAlgorithm);
                axCZKEM1.GetSysOption(m.MachineNo, "~1V2Algorithm", out sys1v2Algorithm);
                // The model is upper-cased and prefix-matched, so e.g. "FaceKiosk2-X" also opens a
                // face batch; the closing BatchUpdateFace uses the same test.
                if (m.Model.ToUpper().StartsWith("FACEKIOSK2") || m.Model.ToUpper().StartsWith("FACEKIOSK45T"))
                    axCZKEM1.BeginBatchUpdateFace(m.MachineNo, 1);
                foreach (DataRow dr in dt.Rows)
                {
                    string userCode = dr["UserID"].ToString();
                    int PIN2 = AppLib.lib.clsCommon.ToInt(dr["PIN2"].ToString());
                    if (PIN2 == 0) continue;

                    DataRow[] rows = _pvtSyncManagement.DBUserFace.Select("userCode = '" + userCode.Replace("'", "''") + "'");
                    // Users with no rows in DBUserFace are skipped without any call to the device.
                    if (rows.Length == 0) continue;

                    int faceDataOrder = 50;//register into the device
                    // Only indexes 0 and 1 do anything: with three face rows and ~1VAlgorithm at
                    // "1", rows 0 and 1 are sent and row 2 is ignored.
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // When IsFMM100 is the string "0" the template is decoded from base64 and
                        // passed as bytes by reference to its first element; otherwise the base64
                        // text is sent as is.
                        if (m.IsFMM100 == "0")
                        {
                            byte[] data = Convert.FromBase64String(rows[i]["Template"].ToString());
                            if (i == 0)
                                axCZKEM1.SetUserFace(m.MachineNo, userCode, faceDataOrder, ref data[0],
                                AppLib.lib.clsCommon.ToInt(rows[i]["Size"])); //set user face

                            if (i == 1)
                            {
                                // The second face row goes with the same faceDataOrder as the
                                // first.
                                if (sysAdvAlgorithm == "1" || sys1vAlgorithm == "1" || sys1v2Algorithm == "1")
                                    axCZKEM1.SetUserFace(m.MachineNo, userCode, faceDataOrder, ref data[0],
                                    AppLib.lib.clsCommon.ToInt(rows[i]["Size"])); //set user face
                            }
                        }
                        else
                        {
                            if (i == 0)
                                axCZKEM1.SetUserFaceStr(m.MachineNo, userCode, faceDataOrder, rows[i]["Template"].ToString(),
                                    AppLib.lib.clsCommon.ToInt(rows[i]["Size"])); //set user face
                            if (i == 1)
                            {
                                if (sysAdvAlgorithm == "1" || sys1vAlgorithm == "1" || sys1v2Algorithm == "1")
                                    axCZKEM1.SetUserFaceStr(m.MachineNo, userCode, faceDataOrder, rows[i]["Template"].ToString(),
                                    AppLib.lib.clsCommon.ToInt(rows[i]["Size"])); //set user face
                            }
                        }
                    }
                }
                if (m.Model.ToUpper().StartsWith("FACEKIOSK2") || m.Model.ToUpper().StartsWith("FACEKIOSK45T"))
                    axCZKEM1.BatchUpdateFace(m.MachineNo);
                // A second refresh follows the face uploads so the device reloads after them as
                // well.
                axCZKEM1.RefreshData(m.MachineNo);
            }
        }

        /// <summary>
        /// Unlike the four-argument overload, this one always clears users, keeps DeviceName
        /// untouched, sends faces only as strings and interleaves them with each TFT user.
        /// </summary>
        private void SyncU(DeviceInfo m, zkemkeeper.CZKEMClass axCZKEM1, DataTable dt)
        {
            WriteSyncLogDetails(m.StreamWritter, "reading_data_from_the_database");
            WriteSyncLogDetails(m.StreamWritter, "delete_all_users_start");
            ShowCurrentUpdateStatus(txtDeleteUsersMsg + @": " + m.DeviceName, false);
            UpdateDeviceStatus(m.DeviceName, "deleting_users", txtDeleteUsersMsg);

            // The same clearing call ClearAdminLevelToEnroll makes, but here it is not
            // conditional.
            axCZKEM1.ClearData(m.MachineNo, 5);

            string sysNoConflict = string.Empty;
            axCZKEM1.GetSysOption(m.MachineNo, "~NoConflict", out sysNoConflict);
            if (m.CommunicationMode != Contants.MachineCommmode.IPaddress)
            {
                axCZKEM1.BeginBatchUpdate(m.MachineNo, 1);
            }
            // Read once before the loop because every TFT user's face upload checks them.
            string sysAdvAlgorithm = string.Empty;
            string sys1vAlgorithm = string.Empty;
            string sys1v2Algorithm = string.Empty;
            axCZKEM1.GetSysOption(m.MachineNo, "~AdvancedVerAlgorithm", out sysAdvAlgorithm);
            axCZKEM1.GetSysOption(m.MachineNo, "~1VAlgorithm", out sys1vAlgorithm);
            axCZKEM1.GetSysOption(m.MachineNo, "~1V2Algorithm", out sys1v2Algorithm);
            string sPath = SystemSettings.StartupPath + "\\tmp\\facephotos\\";
            System.IO.Directory.CreateDirectory(sPath);

            ShowCurrentUpdateStatus(txtSyncUsersMsg + @": " + m.DeviceName, false);
            UpdateDeviceStatus(m.DeviceName, "synchronizing_users", txtSyncUsersMsg);
            WriteSyncLogDetails(m.StreamWritter, "pool_of_over_fingepprint_data_task_done_", "iServe Synchronization Process");
            foreach (DataRow dr in dt.Rows)
            {
                string userCode = dr["UserID"].ToString();
                int PIN2 = AppLib.lib.clsCommon.ToInt(dr["PIN2"].ToString());
                if (PIN2 == 0) continue;
                // Not passed through Function.ToDeviceUsername, so TFT devices get the raw
                // DeviceName; non-TFT devices still have it cut to 19 characters below.
                string Name = dr["DeviceName"].ToString();
                string Password = dr["Password"].ToString();
                string CardNumber = dr["CardNo"].ToString();
                string Pass = dr["Pass"].ToString().Trim();
                int Level = AppLib.lib.clsCommon.ToInt(dr["Level"].ToString());
                bool Enabled = AppLib.lib.clsCommon.ToBoolean(dr["Enabled"]);
                axCZKEM1.SetStrCardNumber(CardNumber);
                if (m.TFTMachine)
                {
                    axCZKEM1.SSR_SetUserInfo(m.MachineNo, userCode, Name, Password, Level, Enabled); //upload user information to the device
                    if (m.Algver == "10.0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFP10.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SetUserTmpExStr(m.MachineNo, userCode, FingerID, 1, TmplData);
                        }
                    }
                    else if (m.Algver == "9.0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFP9.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SSR_SetUserTmpStr(m.MachineNo, userCode, FingerID, TmplData);
                        }
                    }

                    // Faces are written inside the user loop and inside the batch, right after
                    // that user's fingerprints, and only when ~NoConflict reads "0".
                    if (sysNoConflict == "0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFace.Select("userCode = '" + userCode.Replace("'", "''") + "'");
                        if (rows.Length > 0)
                        {
                            int faceDataOrder = 50;//register into the device
                            for (int i = 0; i < rows.Length; i++)
                            {
                                // Index 0 is always sent; index 1 only when one of the three
                                // algorithm options reads "1"; later rows are ignored.
                                if (i == 0)
                                {
                                    axCZKEM1.SetUserFaceStr(m.MachineNo, userCode, faceDataOrder, rows[i]["Template"].ToString(), AppLib.lib.clsCommon.ToInt(rows[i]["Size"])); //set user face
                                }
                                if (i == 1)
                                {
                                    if (sysAdvAlgorithm == "1" || sys1vAlgorithm == "1" || sys1v2Algorithm == "1")
                                        axCZKEM1.SetUserFaceStr(m.MachineNo, userCode, faceDataOrder, rows[i]["Template"].ToString(), AppLib.lib.clsCommon.ToInt(rows[i]["Size"])); //set user face
                                }
                            }
                        }
                    }

                    #region this section will upload the user photo into the device
                    // Same staging and upload steps as in the four-argument overload: decode
                    // base64, re-encode as JPEG, write to the temp folder, upload if the file
                    // exists.
                    if (Pass != string.Empty)
                    {
                        byte[] bbb = Convert.FromBase64String(Pass);
                        MemoryStream stream2 = new MemoryStream();
                        stream2.Write(bbb, 0, bbb.Length);
                        stream2.Position = 0;
                        BitmapImage imgIng = new BitmapImage();
                        imgIng.BeginInit();
                        imgIng.StreamSource = stream2;
                        imgIng.EndInit();
                        string path = sPath + m.DeviceName + "-" + userCode + ".jpg";

                        JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                        jpgEncoder.Frames.Add(BitmapFrame.Create(imgIng));
                        using (FileStream fs = new FileStream(path, FileMode.Create))
                        {
                            jpgEncoder.Save(fs);
                        }
                        if (File.Exists(path))
                        {
                            axCZKEM1.UploadUserPhoto(m.MachineNo, path);
                        }
                    }
                    #endregion
                }
                else
                {
                    // On non-TFT machines no face or photo upload takes place in this overload.
                    Name = Name.Length > 19 ? Name.Substring(0, 19) : Name;
                    axCZKEM1.SetUserInfo(m.MachineNo, PIN2, Name, Password, Level, Enabled);
                    if (m.Algver == "10.0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFP10.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SetUserTmpExStr(m.MachineNo, userCode, FingerID, 1, TmplData);
                        }
                    }
                    else if (m.Algver == "9.0")
                    {
                        DataRow[] rows = _pvtSyncManagement.DBUserFP9.Select("userCode = '" + userCode.Replace("'", "''") + "'"); //get fingeprint data by user id
                        foreach (DataRow row in rows)
                        {
                            int FingerID = AppLib.lib.clsCommon.ToInt(row["FID"].ToString());
                            string TmplData = row["Template"].ToString();
                            axCZKEM1.SetUserTmpStr(m.MachineNo, PIN2, FingerID, TmplData);
                        }
                    }
                }
                WriteSyncLogDetails(m.StreamWritter, "user_add_to_machine", userCode + ',' + Name + ',' + "***" + ',' + CardNumber + ',' + Level.ToString() + ',' + Enabled.ToString());
            }

            // Pairs with the BeginBatchUpdate made under the same condition before the loop.
            if (m.CommunicationMode != Contants.MachineCommmode.IPaddress)
            {
                axCZKEM1.BatchUpdate(m.MachineNo);
            }
            // The only refresh in this overload, so face uploads here are covered by it too.
            axCZKEM1.RefreshData(m.MachineNo);
        }

        /// <summary>
        /// Called by the four-argument SyncU before its batch opens, with its own
        /// DeleteAllUsersFirst passed through; dt is received but not read.
        /// </summary>
        private void ClearAdminLevelToEnroll(DeviceInfo m, zkemkeeper.CZKEMClass axCZKEM1, DataTable dt, bool DeleteAllUsersFirst)
        {
            // When the flag is false nothing is logged or cleared, and existing device users stay
            // in place.
            if (DeleteAllUsersFirst)
            {
                WriteSyncLogDetails(m.StreamWritter, "reading_data_from_the_database");
                WriteSyncLogDetails(m.StreamWritter, "delete_all_users_start");
                axCZKEM1.ClearData(m.MachineNo, 5); //clear all employee information in the device
            }
        }
    }
}
