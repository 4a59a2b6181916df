/*
 * Collects the choices made in the exportToDevice panel, with devices checked in a tree and users
 * selected in a grid, and turns them into an upload scheduler entry that the wUserSchedulerOptions
 * dialog takes over. BtnExport_Click calls GetUploadDeviceGuidList and GetUserIDList. Both return
 * null for "nothing selected" and an empty list for "everything selected". It then packs device
 * serial numbers, user filter fragments and six 0/1 data-type flags into an objUserScheduler.
 * GetUploadUserList separately builds full ObjUserInfo records from database tables, writes user
 * photos to disk and reports matched access group names through a ref string. The remaining
 * handlers close the window, set a timeout flag from a timer and open the accumulated sbText log
 * as an HTML page.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.XtraPrinting;
using System.Timers;
using System.Data;
using AppLib.Data.api;
using AppLib.Data.model;
using AppLib.model;
using System.Linq;

namespace Ingress.User
{
    public partial class winUploadUser : DXWindow
    {
        /// <summary>
        /// The cursor is reset to Arrow before each early return and once more after the try. The
        /// empty catch swallows exceptions, so without that last reset a failure would leave the
        /// wait cursor showing.
        /// </summary>
        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            // Returns before anything is gathered when this check is true; the cursor has not been
            // changed yet, so nothing needs restoring.
            if (MainWindow.IsServerConfigurationChange())
                return;
            // 大量人員的情況下, 可能需要多點時間
            this.Cursor = Cursors.Wait;
            try
            {
                // null means no device node is checked. An empty list means every device is
                // covered and passes this check.
                List<string> deviceGuid = GetUploadDeviceGuidList();
                if (deviceGuid == null)
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device.Exporting2.NoDevice"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // As with devices, null means no user is selected, while an empty list stands for
                // all users and passes.
                List<string> arrUserIDList = GetUserIDList();
                if(arrUserIDList == null)
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Page.UploadUsers.MessageBox.5"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // In the all-devices case sDeviceID is empty and the serial lookup is skipped, so
                // OptDevice ends up an empty string. Otherwise the GUIDs, e.g. two of them, are
                // joined as "g1, g2" and mapped to serial numbers in one call.
                string sDeviceID = string.Join(", ", deviceGuid);
                List<string> lstDeviceIDs = new List<string>();
                if (!string.IsNullOrWhiteSpace(sDeviceID)) lstDeviceIDs = AppLib.Data.Function.GetListDeviceSerialNoByMultipleDeviceID(sDeviceID);
                string sDeviceIDs = string.Join(", ", lstDeviceIDs);
                // Each entry is already a fragment of the form workcode = 'id' or , so the joined
                // text is those fragments separated by ", ". The all-users case yields an empty
                // string.
                string sUserIDs = string.Join(", ", arrUserIDList);

                // A box counts as 1 only when IsChecked is exactly true; an unchecked or
                // indeterminate (null) state gives 0.
                var is_UserInfo = (exportToDevice.chkUserInfo.IsChecked == true) ? 1 : 0;
                var is_Fp = (exportToDevice.chkFingerprint.IsChecked == true) ? 1 : 0;
                var is_Face = (exportToDevice.chkFaceID.IsChecked == true) ? 1 : 0;
                var is_Card = (exportToDevice.chkCardID.IsChecked == true) ? 1 : 0;
                var is_Photo = (exportToDevice.chkPhoto.IsChecked == true) ? 1 : 0;
                var is_Access = (exportToDevice.chkAccess.IsChecked == true) ? 1 : 0;
                // At least one data type must be chosen; otherwise the user is warned and no
                // scheduler entry is built.
                if (is_UserInfo == 0 && is_Fp == 0 && is_Face == 0 && is_Card == 0 && is_Photo == 0 && is_Access == 0)
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device.Exporting2.NoSelect"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The entry starts with ID 0 and empty text fields. The values that carry the
                // user's choices are the upload action, the enabled flag, the device and user
                // selections and the six data flags.
                objUserScheduler newItem = new objUserScheduler();
                newItem.ID = 0;
                newItem.iAction = (int)enActionType.Upload;
                newItem.iEnabled = 1;
                newItem.StartRun = string.Empty;
                newItem.RunTime = string.Empty;
                newItem.Action = string.Empty;
                newItem.Enabled = string.Empty;
                newItem.Description = string.Empty;
                newItem.OptDevice = sDeviceIDs;
                newItem.OptUser = sUserIDs;
                newItem.OptDepartment = string.Empty;
                newItem.OptUserInfo = is_UserInfo;
                newItem.OptFp = is_Fp;
                newItem.OptFace = is_Face;
                newItem.OptCardNo = is_Card;
                newItem.OptPhoto = is_Photo;
                newItem.OptAccess = is_Access;

                // The dialog is seeded with the prepared entry and with LoadUI(0). The cursor is
                // restored first because ShowDialog blocks until the dialog closes.
                var sWin = new wUserSchedulerOptions();
                sWin.LoadAddFromWinDevice(newItem);
                sWin.LoadUI(0);
                this.Cursor = Cursors.Arrow;
                if (sWin.ShowDialog() == true)
                {
                    // The confirmation appears only when the dialog returns true and also reports
                    // ReloadData as true.
                    if (sWin.ReloadData==true)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Page.Upload.ShowMessageBox.AddNews"), MessageBoxImage.Information);
                    }
                }
            }
            catch { }
            this.Cursor = Cursors.Arrow;

        }

        /// <summary>
        /// Builds one ObjUserInfo per selected user. Only the tables its flags ask for are loaded;
        /// user info is always loaded. A table that is not requested is null, which a using
        /// statement accepts, and each table is read only inside its own flag's branch.
        /// sAccGroupNames is appended to, not replaced, and is touched only when at least one user
        /// is selected. With no selection an empty list is returned.
        /// </summary>
        private List<ObjUserInfo> GetUploadUserList(bool is_Fp, bool is_Face, bool is_Access, bool is_Photo, ref string sAccGroupNames)
        {
            List<ObjUserInfo> _user = new List<ObjUserInfo>();
            string sLog = string.Empty;
            DataTable dtNewGroup = new DataTable();
            dtNewGroup.Columns.Add("GroupUID");

            DataRow dr;
            // Photo files are written to this folder under the startup path; CreateDirectory does
            // nothing if the folder already exists.
            string tempPath = SystemSettings.StartupPath + @"\UserUploadPhoto";
            System.IO.Directory.CreateDirectory(tempPath);

            // Only visible, non-group rows are scanned, so users hidden by filtering or collapsed
            // groups are left out.
            for (int i = 0; i < exportToDevice.gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = exportToDevice.gridControl1.GetRowHandleByVisibleIndex(i);
                if (!exportToDevice.gridControl1.IsGroupRowHandle(rowHandle))
                {
                    var bSelect = Convert.ToBoolean(exportToDevice.gridControl1.GetCellValue(rowHandle, "Select"));
                    // Quotes inside IDs are doubled so each value stays within its literal. This
                    // uses the display text of the userid column, while GetUserIDList uses the
                    // cell value.
                    if (bSelect) sLog = sLog + @"workcode = '" + exportToDevice.gridControl1.GetCellDisplayText(rowHandle, "userid").ToString().Replace("'", "''") + @"' or ";
                }
            }

            // Dropping the last three characters removes the trailing "or ". For users A and B,
            // "workcode = 'A' or workcode = 'B' or " becomes "workcode = 'A' or workcode = 'B' ",
            // and that text is the filter for every query below.
            if (sLog != string.Empty)
            {
                //拿掉最後一個or
                sLog = sLog.Remove(sLog.Length - 3, 3);
                // Both fingerprint queries take the same filter, and the false and true arguments
                // pick two template sets. The false set becomes ObjFP9 items and the true set
                // ObjFP10 items.
                using (DataTable dt_accgroup = (is_Access) ? AppLib.lib.clsSQL.Access_Get() : null)
                using (DataTable dt_userFp10Data = (is_Fp) ? AppLib.lib.clsSQL.User_GetFPTemplate_UserList(sLog, false) : null)
                using (DataTable dt_userFp11Data = (is_Fp) ? AppLib.lib.clsSQL.User_GetFPTemplate_UserList(sLog, true) : null)
                using (DataTable dt_userFaceData = (is_Face) ? AppLib.lib.clsSQL.User_GetFaceTemplate_UserList(sLog) : null)
                using (DataTable dt_BioData = (is_Fp || is_Face) ? AppLib.Data.Function.User_GetBioTemplateByUserID(sLog) : null)
                using (DataTable dt_UserInfo = AppLib.Data.Function.User_GetUserInfo_UserList(sLog))
                {
                    // Every user row starts with fresh template lists, so templates never carry
                    // over from one user to the next.
                    foreach (DataRow row in dt_UserInfo.Rows)
                    {
                        //人員資訊內容
                        var _enroll = new ObjUserInfo();
                        var fingerprintData_10 = new List<ObjFP9>();
                        var fingerprintData_11 = new List<ObjFP10>();
                        var faceData = new List<ObjFace>();
                        var listObjBioTemplate = new List<ObjBioTemplate>();
                        AdmsBioTemplate info_bioTemplate = new AdmsBioTemplate();

                        // 人員照片功能
                        List<AdmsTemplateInfo> info_UserList = new List<AdmsTemplateInfo>();

                        _enroll.sUserID = row[UserTable.sUserID].ToString();
                        _enroll.sUsername = row[UserTable.sUsername].ToString();
                        _enroll.sPassword = row[UserTable.sPassword].ToString();
                        _enroll.iPrivilege = clsCommon.ToInt(row[UserTable.iPrivilege]);
                        _enroll.isEnabled = Convert.ToBoolean(row[UserTable.isEnabled]);
                        _enroll.sCardNo = row[UserTable.sCardNo].ToString();
                        // sPhoto comes from the hasPhoto field rather than from this row, so every
                        // user in the list gets the same value.
                        _enroll.sPhoto = hasPhoto == true ? "1" : "";
                        _enroll.name = row[UserTable.name].ToString();
                        _enroll.lastName = row[UserTable.lastName].ToString();
                        _enroll.sIdAdms = row[UserTable.sIdADMS].ToString();
                        if (is_Access)
                        {
                            _enroll.sAccGroup = row[UserTable.AccGroupName].ToString();
                            _enroll.UserVerifyType = clsCommon.ToInt(AppLib.Data.Function.Convert_DBToUserVerifyType(row[UserTable.UserVerifyType].ToString()));

                            // A non-empty group name must match a Name in the access group table.
                            // On a match, that group's accgroup_uid becomes iUserGroup, and the
                            // name is added to dtNewGroup only if its Select finds no earlier
                            // copy. This keeps one entry when several users share a group. Unknown
                            // or empty names give iUserGroup 0.
                            if (_enroll.sAccGroup != string.Empty)
                            {
                                DataRow[] Rows = dt_accgroup.Select(@"Name = '" + _enroll.sAccGroup.Replace("'", "''") + @"'");
                                if (Rows.Length > 0)
                                {
                                    DataRow[] check_acc = dtNewGroup.Select(@"GroupUID = '" + _enroll.sAccGroup.Replace("'", "''") + "'");
                                    if (check_acc.Length == 0)
                                    {
                                        dr = dtNewGroup.NewRow();
                                        dr["GroupUID"] = _enroll.sAccGroup;
                                        dtNewGroup.Rows.Add(dr);
                                    }

                                    _enroll.iUserGroup = clsCommon.ToInt(Rows[0]["accgroup_uid"]);
                                }
                                else
                                {
                                    _enroll.iUserGroup = 0;
                                }
                            }
                            else
                            {
                                _enroll.iUserGroup = 0;
                            }
                        }


                        if (is_Fp)
                        {
                            // Rows are matched on workcode equal to the user ID; each template is
                            // copied as text together with its finger index.
                            var Rows = dt_userFp10Data.Select(@"workcode = '" + row[UserTable.sUserID]?.ToString().Replace("'", "''") + "'");
                            foreach (var t in Rows)
                            {
                                var item = new ObjFP9()
                                {
                                    sTmpData = t["template"].ToString(),
                                    idwFingerIndex = clsCommon.ToInt(t["fingerid"])
                                };

                                fingerprintData_10.Add(item);
                            }

                            var _Rows = dt_userFp11Data.Select(@"workcode = '" + row[UserTable.sUserID]?.ToString().Replace("'", "''") + "'");
                            foreach (var t in _Rows)
                            {
                                var item = new ObjFP10()
                                {
                                    sTmpData = t["template"].ToString(),
                                    idwFingerIndex = clsCommon.ToInt(t["fingerid"])
                                };

                                fingerprintData_11.Add(item);
                            }

                            // Bio rows of type 1 for this person are added as fingerprint
                            // templates.
                            var bioRows = dt_BioData.Select(@"bio_type = '1' and workcode = '" + row[UserTable.sUserID]?.ToString().Replace("'", "''") + "'");
                            // Besides the template and its index (bio_no), type 1 rows keep their
                            // major and minor version strings. The type 5 rows below set neither
                            // and store their index in bio_index instead.
                            for (int idx = 0; idx < bioRows.Length; idx++)
                            {
                                var item = new ObjBioTemplate()
                                {
                                    template = bioRows[idx]["template"].ToString(),
                                    bio_no = clsCommon.ToInt(bioRows[idx]["indexno"]),
                                    bio_type = 1,
                                    majorver = bioRows[idx]["majorver"].ToString(),
                                    minorver = bioRows[idx]["minorver"].ToString()
                                };
                                listObjBioTemplate.Add(item);
                            }

                            // Rows with bio_type 5 are added with their own type and an index.
                            var bioFaceRows = dt_BioData.Select(@"bio_type = '5' and workcode = '" + row[UserTable.sUserID]?.ToString().Replace("'", "''") + "'");
                            // These type 5 rows are read only under the fingerprint flag, not the
                            // face flag.
                            for (var x = 0; x < bioFaceRows.Length; x++)
                            {
                                var item = new ObjBioTemplate()
                                {
                                    bio_type = clsCommon.ToInt(bioFaceRows[x]["bio_type"]),
                                    template = bioFaceRows[x]["template"].ToString(),
                                    bio_index = clsCommon.ToInt(bioFaceRows[x]["indexno"])
                                };
                                listObjBioTemplate.Add(item);
                            }
                        }

                        if (is_Face)
                        {
                            // Face templates are matched on the fid column rather than workcode,
                            // and keep their stored template length.
                            DataRow[] Rows = dt_userFaceData.Select(@"fid = '" + row[UserTable.sUserID]?.ToString().Replace("'", "''") + "'");
                            for (int j = 0; j < Rows.Length; j++)
                            {
                                var item = new ObjFace()
                                {
                                    sTmpData = Rows[j]["template"].ToString(),
                                    iTmpLength = clsCommon.ToInt(Rows[j]["tmplength"])
                                };

                                faceData.Add(item);
                            }

                            DataRow[] bioRows = dt_BioData.Select(@"bio_type = '9' and workcode = '" + row[UserTable.sUserID]?.ToString().Replace("'", "''") + "'");
                            for (int k = 0; k < bioRows.Length; k++)
                            {
                                // Type 9 templates pass through User_GetSingleBioTemplate before
                                // being stored, while the other bio types are copied as read.
                                string _template = AppLib.Data.Function.User_GetSingleBioTemplate(bioRows[k]["template"].ToString());
                                var item = new ObjBioTemplate()
                                {
                                    template = _template,
                                    bio_type = 9,
                                    majorver = bioRows[k]["majorver"].ToString(),
                                    minorver = bioRows[k]["minorver"].ToString()
                                };
                                listObjBioTemplate.Add(item);
                            }

                            DataRow[] faceRows = dt_BioData.Select(@"bio_type = '8' and workcode = '" + row[UserTable.sUserID]?.ToString().Replace("'", "''") + "'");
                            // Only the first type 8 row's photo is used, and a null or empty photo
                            // becomes an empty string. With no such row, sFacePhoto is left unset.
                            if (faceRows.Count() > 0)
                            {
                                var face_str = faceRows[0]["photo"].ToString();
                                _enroll.sFacePhoto = string.IsNullOrEmpty(face_str) == false ? face_str : "";
                            }
                        }

                        // 人員照片功能 -- 讀取DB圖檔
                        if (is_Photo)
                        {
                            // The picture column is read as base64 text. Invalid base64 or image
                            // data throws out of this method, since nothing here catches it.
                            if (!string.IsNullOrEmpty(row[UserTable.picture].ToString()))
                            {
                                byte[] imageBytes = Convert.FromBase64String(row[UserTable.picture].ToString());
                                using (MemoryStream mStream = new MemoryStream(imageBytes))
                                {
                                    // One file per user, named by user ID, e.g.
                                    // UserUploadPhoto\1001.jpg, overwriting any earlier file of
                                    // that name. The path is not stored on the user record.
                                    string path = tempPath + @"\" + _enroll.sUserID + ".jpg";
                                    var image = System.Drawing.Image.FromStream(mStream);
                                    image.Save(path);
                                }
                            }
                        }

                        // The lists are attached even when empty, so data types that were not
                        // requested appear as empty lists rather than null.
                        _enroll.objFP9 = fingerprintData_10;
                        _enroll.objFP10 = fingerprintData_11;
                        _enroll.objFace = faceData;
                        _enroll.objBio = listObjBioTemplate;
                        _user.Add(_enroll);
                    }
                }

                // Each distinct matched group name is appended in the order first seen, followed
                // by the separator 、.
                for (int j = 0; j < dtNewGroup.Rows.Count; j++)
                {
                    sAccGroupNames = sAccGroupNames + dtNewGroup.Rows[j]["GroupUID"].ToString() + @"、";
                }
                sAccGroupNames = (sAccGroupNames.Length > 0) ? sAccGroupNames.Remove(sAccGroupNames.Length - 2, 2) : sAccGroupNames;
            }
            return _user;
        }

        /// <summary>
        /// Returns an empty list, meaning all devices, when the top node is checked and every child
        /// checkbox is enabled. A checked top node with any disabled child falls through to
        /// collecting checked nodes one by one. The tree must have at least one item, and each Tag
        /// must be an object array whose index 3 gives the node kind and index 0 the GUID.
        /// </summary>
        private List<string> GetUploadDeviceGuidList()
        {
            var topItem = exportToDevice.DeviceTreeView.Items[0] as TreeViewItem;

            var topCheckBox = Ingress.Classes.TreeViewControlHelper.GetCheckBox(topItem);

            if (topCheckBox.IsChecked == true)
            {
                bool allEnabled = true;
                foreach (TreeViewItem item in topItem.Items)
                {
                    var itemCheckBox = Ingress.Classes.TreeViewControlHelper.GetCheckBox(item);
                    if (itemCheckBox.IsEnabled == false)
                    {
                        allEnabled = false;
                        break;
                    }
                }

                if (allEnabled == true)
                    return new List<string>();
            }


            var list = new List<string>();
            foreach (TreeViewItem twItem in topItem.Items)
            {
                // For a Department node its own checkbox is ignored and each checked child adds
                // its GUID. Any other node counts as a device and adds its own GUID when checked.
                var vstag = ((object[])twItem.Tag)[3].ToString();
                switch (vstag)
                {
                    case "Department":
                        foreach (TreeViewItem motherboardItem in twItem.Items)
                        {
                            var itemCheckBox = Ingress.Classes.TreeViewControlHelper.GetCheckBox(motherboardItem);
                            if (itemCheckBox.IsChecked == true)
                            {
                                list.Add(((object[])motherboardItem.Tag)[0].ToString());
                            }
                        }

                        break;

                    default:
                        var compCheckBox = Ingress.Classes.TreeViewControlHelper.GetCheckBox(twItem);
                        if (compCheckBox.IsChecked == true)
                        {
                            list.Add(((object[])twItem.Tag)[0].ToString());
                        }
                        break;
                }
            }

            // null means nothing was checked, which BtnExport_Click reports as no device.
            return list.Count > 0 ? list : null;
        }

        /// <summary>
        /// Each selected visible user becomes a fragment workcode = 'id' or , built from the cell
        /// value with quotes doubled. If the number selected equals the row count of GetAllUserID,
        /// an empty list is returned to mean all users. For example, 50 of 50 selected gives an
        /// empty list, 49 of 50 gives the 49 fragments, and none gives null.
        /// </summary>
        private List<string> GetUserIDList()
        {
            List<string> arrUserIDList = new List<string>();

            for (int i = 0; i < exportToDevice.gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = exportToDevice.gridControl1.GetRowHandleByVisibleIndex(i);
                if (!exportToDevice.gridControl1.IsGroupRowHandle(rowHandle))
                {
                    var bSelect = Convert.ToBoolean(exportToDevice.gridControl1.GetCellValue(rowHandle, "Select"));
                    if (bSelect)
                        arrUserIDList.Add(@"workcode = '" + exportToDevice.gridControl1.GetCellValue(rowHandle, "userid").ToString().Replace("'", "''") + @"' or ");
                }
            }

            // The all-users test compares counts only, not the IDs themselves, and queries all
            // users on each call.
            if (arrUserIDList.Count > 0 && arrUserIDList.Count == clsFuncs.GetAllUserID().Rows.Count)
                return new List<string>();
            if (arrUserIDList.Count > 0)
                return arrUserIDList;
            return null;
        }

        /// <summary>
        /// Sets the timeout flag when the delay timer fires; this handler neither stops the timer
        /// nor clears the flag.
        /// </summary>
        private void TmrDelay_Elapsed(object sender, ElapsedEventArgs e)
        {
            timeout = true;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Writes the accumulated sbText to HTML\ErrorRecord.htm under the startup path, replacing
        /// any earlier file, then passes the path to Process.Start to open it. Any failure in
        /// creating, writing or opening is ignored.
        /// </summary>
        private void StrLogRec_Click(object sender, RoutedEventArgs e)
        {
            string pathToFile = string.Empty;
            string htmlFile = string.Empty;
            try
            {
                pathToFile = SystemSettings.StartupPath + @"\" + "HTML";
                if (!System.IO.Directory.Exists(pathToFile))
                {
                    System.IO.Directory.CreateDirectory(pathToFile);
                }
                htmlFile = pathToFile + @"\" + "ErrorRecord.htm";
                System.IO.File.WriteAllText(htmlFile, sbText.ToString());
                System.Diagnostics.Process.Start(htmlFile);
            }
            catch { }
        }
    }
}
