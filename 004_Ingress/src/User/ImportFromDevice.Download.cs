/*
 * Code-behind for a user-control screen that imports users from access devices for one department,
 * ending in a list of downloaded users not yet on record. The department is picked through
 * txtDepartment_Click or cboDeptNoChild, and each path stores it in the departmentNo field and in
 * element 0 of MainWindow.selectedNode.Tag. DownloadUserInfo then reads departmentNo, so a
 * department must be chosen before it runs. It fetches data from each device of that department
 * and saves it. It then passes the department's downloaded employees through FormatDownloadedUsers
 * before saving them. The checkbox handlers adjust the five data-kind boxes and chkSelectData, and
 * GetSelectedUsers and GetSelectedMemberCards copy the ticked rows of gridControl1 into new
 * tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        #region FormLoad
        /// <summary>
        /// Sets chkSelectData when the four boxes tested for the sender are all checked. Each case
        /// tests a different set of four, so which of the five data kinds is left out depends on
        /// which box raised the event.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // A direct cast, so a sender that is not a CheckBox throws InvalidCastException,
                // which the catch below logs.
                CheckBox chk = (CheckBox)sender;
                switch (chk.Name)
                {
                    case "chkCardID":
                        // In this case the test covers CardID, FaceID, Fingerprint and Photo;
                        // chkUserInfo's state is not read.
                        if (chkCardID.IsChecked == true && chkFaceID.IsChecked == true && chkFingerprint.IsChecked == true && chkPhoto.IsChecked == true)
                            chkSelectData.IsChecked = true;
                        break;

                    case "chkFaceID":
                        if (chkCardID.IsChecked == true && chkFaceID.IsChecked == true && chkUserInfo.IsChecked == true && chkPhoto.IsChecked == true)
                            chkSelectData.IsChecked = true;
                        break;

                    case "chkFingerprint":
                        if (chkFingerprint.IsChecked == true && chkFaceID.IsChecked == true && chkUserInfo.IsChecked == true && chkPhoto.IsChecked == true)
                            chkSelectData.IsChecked = true;
                        break;
                    case "chkPhoto":
                        if (chkFingerprint.IsChecked == true && chkCardID.IsChecked == true && chkUserInfo.IsChecked == true && chkPhoto.IsChecked == true)
                            chkSelectData.IsChecked = true;
                        break;
                    case "chkUserInfo":
                        if (chkFingerprint.IsChecked == true && chkCardID.IsChecked == true && chkUserInfo.IsChecked == true && chkFaceID.IsChecked == true)
                            chkSelectData.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "USC_HumanManagment", "CheckBox_Checked", ex.ToString());
            }
        }

        /// <summary>
        /// Captures four of the five data-kind states, chosen by the sender's name, then writes all
        /// five back. The kind not captured in that case keeps its default of false, so it is
        /// cleared.
        /// </summary>
        private void chkSelectData_Checked(object sender, RoutedEventArgs e)
        {
            bool isUserInfo = false;
            bool isFaceID = false;
            bool isCardID = false;
            bool isFingerprint = false;
            bool isPhoto = false;
            string chk = string.Empty;
            try
            {
                CheckBox source = sender as CheckBox;
                // A sender that is not a CheckBox makes source null, and reading Name throws; the
                // catch logs it and no box changes.
                chk = source.Name;
                switch (chk)
                {
                    case "chkSelectData":
                        isCardID = chkCardID.IsChecked == true;
                        isFingerprint = chkFingerprint.IsChecked == true;
                        isFaceID = chkFaceID.IsChecked == true;
                        isPhoto = chkPhoto.IsChecked == true;
                        break;
                    case "chkCardID":
                        isCardID = chkCardID.IsChecked == true;
                        isUserInfo = chkUserInfo.IsChecked == true;
                        isFaceID = chkFaceID.IsChecked == true;
                        isPhoto = chkPhoto.IsChecked == true;
                        break;

                    case "chkFaceID":
                        isFingerprint = chkFingerprint.IsChecked == true;
                        isUserInfo = chkUserInfo.IsChecked == true;
                        isFaceID = chkFaceID.IsChecked == true;
                        isPhoto = chkPhoto.IsChecked == true;
                        break;

                    case "chkUserInfo":
                        isFingerprint = chkFingerprint.IsChecked == true;
                        isUserInfo = chkUserInfo.IsChecked == true;
                        isCardID = chkCardID.IsChecked == true;
                        isPhoto = chkPhoto.IsChecked == true;
                        break;

                    case "chkFingerprint":
                        isFingerprint = chkFingerprint.IsChecked == true;
                        isUserInfo = chkUserInfo.IsChecked == true;
                        isCardID = chkCardID.IsChecked == true;
                        isFaceID = chkFaceID.IsChecked == true;
                        break;
                    default:
                        break;
                }
                // Example: sender chkSelectData with all boxes checked leaves CardID, Fingerprint,
                // FaceID and Photo checked, clears UserInfo and clears chkSelectData itself. For
                // an unlisted sender name every flag is still false, so all five boxes are
                // cleared.
                chkSelectData.IsChecked = false;
                chkFingerprint.IsChecked = isFingerprint;
                chkFaceID.IsChecked = isFaceID;
                chkCardID.IsChecked = isCardID;
                chkUserInfo.IsChecked = isUserInfo;
                chkPhoto.IsChecked = isPhoto;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "USC_HumanManagment", "chkSelectData_Checked", ex.ToString());
            }
        }
        /// <summary>
        /// Opens the department tree dialog seeded from the currently selected node, then copies
        /// the node's department number into departmentNo.
        /// </summary>
        private void txtDepartment_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens, and no dialog opens, while the server configuration reports a
            // change.
            if (MainWindow.IsServerConfigurationChange())
                return;

            string tag = string.Empty;
            try
            {
                // A tag value of "-1" is kept only when UserRoleDepartment equals "1,1,";
                // otherwise the seed becomes the first department of the signed-in user's roles.
                if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "-1")
                    tag = AppLib.IngressLib.SystemSettings.UserRoleDepartment == "1,1," ? ((object[])MainWindow.selectedNode.Tag)[0].ToString() : AppLib.lib.clsFuncs.Get_UserRoles_FirstDepartment();
                else
                    tag = ((object[])MainWindow.selectedNode.Tag)[0].ToString();

                UserTreeView window = new UserTreeView();
                window.GetTreeView("ImportFromDevice", txtDepartment, "DepartmentNo", tag, "");
                window.ShowDialog();
                // Read after ShowDialog returns, so any change to the selected node's tag made
                // while the dialog was open is picked up. ToInt turns the stored value into the
                // integer used by DownloadUserInfo.
                departmentNo = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString());
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "USC_HumanManagment", "txtDepartment_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Department ChildNo changed event
        /// </summary>
        private void cboDeptNoChild_EditValueChanged(object sender, RoutedEventArgs e)
        {
            // No try/catch here, so an exception in these steps reaches the caller. The new number
            // is written both into the shared tag, which txtDepartment_Click reads, and into
            // departmentNo.
            txtDepartment.Text = cboDeptNoChild.GetDisplayValue(cboDeptNoChild.SelectedIndex).ToString();
            ((object[])MainWindow.selectedNode.Tag)[0] = (AppLib.lib.clsCommon.ToInt(cboDeptNoChild.EditValue));
            departmentNo = AppLib.lib.clsCommon.ToInt(cboDeptNoChild.EditValue);
        }

        /// <summary>
        /// Download user's info from device & Save
        /// </summary>
        /// <returns>Result of changes, true: success, false: failed</returns>
        public async Task<bool> DownloadUserInfo(bool isFinger, bool isFace, bool isCard, bool isUserInfo, bool isPhoto)
        {
            // modified records that at least one device of a handled type was found; allSaved
            // stays true only while every such device returns true; bRet holds the latest device's
            // result.
            bool modified = false;
            bool bRet = false;
            bool allSaved = true;
            try
            {
                //1. get device information.
                DataTable dep_device = AppLib.lib.clsSQL.Core_attendance_GetAccessDevice_byDepartmentDeviceSearch(departmentNo, 1, 0, 0, 0);

                //2. download data
                //3. save 
                for (int i = 0; i < dep_device.Rows.Count; i++)
                {
                    // Rows are matched on the text of AccessDeviceTypeNo: "1" and "2" are handled,
                    // and any other type is skipped without affecting the flags.
                    if (dep_device.Rows[i]["AccessDeviceTypeNo"].ToString() == "1")
                    {
                        BioStar controller = new BioStar(dep_device.Rows[i]["DeviceSN"].ToString(), dep_device.Rows[i]["DeviceIP"].ToString(), dep_device.Rows[i]["DevicePort"].ToString(), 0, "", "", "");
                        // Each device is awaited before the next row starts, so devices are read
                        // one at a time. The returned dictionary is saved in a separate call
                        // tagged with the signed-in user's number.
                        Dictionary<string, List<byte[]>> dicValue = await controller.GetAllUserInfo(isFinger, isFace, isCard, isUserInfo, isPhoto);
                        bRet = AppLib.lib.clsSQL.Core_attendance_DownloadFromDevice_Port1_save(dicValue, MainWindow.signedInUser.UserNo);
                        allSaved = allSaved && bRet;
                        // modified means at least one supported device was contacted. The success
                        // message is shown only when every handled device also succeeded.
                        modified = true;
                    }
                    else if (dep_device.Rows[i]["AccessDeviceTypeNo"].ToString() == "2")
                    {
                        ZK controller = new ZK(dep_device.Rows[i]["DeviceIP"].ToString(), dep_device.Rows[i]["DevicePort"].ToString());
                        // For this type the controller's own bool result is the device's outcome;
                        // no separate save call is made here.
                        bRet = await controller.GetAllUserInfo(isFinger, isFace, isCard, isUserInfo, isPhoto);
                        allSaved = allSaved && bRet;
                        modified = true;
                    }
                }


                //4. return value
                if (modified && allSaved)
                {
                    // Reached only when at least one device was handled and all handled devices
                    // returned true. An empty device list therefore leads to the failure message.
                    MessageBox.Show("Downloaded data successfully!", AppLib.IngressLib.SystemSettings.SystemName, MessageBoxButton.OK, MessageBoxImage.Information);
                    frmMessages.ShowHistoryMessage(3, "Department No: " + departmentNo, AppLib.IngressLib.SystemSettings.UserName, AppLib.lib.clsCommon.GetDateTime().ToString(AppLib.IngressLib.SystemSettings.DateTimeFormat), "Go to List of Personnel!", "User\\ImportFromDevice");
                    //load all downloaded users info in datatable.
                    
                    DataTable dtList = AppLib.lib.clsSQL.Core_attendance_DownloadFromDevice_GetEmployee_byDepartmentNo(departmentNo);
                    // A null result or zero rows skips formatting and saving without any further
                    // message.
                    if (dtList != null)
                    {
                        if (dtList.Rows.Count > 0)
                        {
                            //format datatable for consistent data saving
                            DataTable formatted = FormatDownloadedUsers(dtList);
                            //if necessary, create employee and access control profile for the Employee
                            AppLib.lib.clsSQL.Core_attendance_DownloadFromDevice_SaveEmployeeInfo(departmentNo, MainWindow.signedInUser.UserNo, formatted);
                            // formatted is null when FormatDownloadedUsers failed; that null is
                            // still passed to SaveEmployeeInfo above, and only a non-null table is
                            // disposed.
                            if (formatted != null)
                            {
                                formatted.Dispose();
                            }
                            dtList.Dispose();
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Downloaded data failed.", AppLib.IngressLib.SystemSettings.SystemName, MessageBoxButton.OK, MessageBoxImage.Information);
                    frmMessages.ShowHistoryMessage(3, "Department No: " + departmentNo, AppLib.IngressLib.SystemSettings.UserName, AppLib.lib.clsCommon.GetDateTime().ToString(AppLib.IngressLib.SystemSettings.DateTimeFormat), "Go to MainMenu Page!", "User\\ImportFromDevice");
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice", "DownloadUserInfo(1)", ex.ToString());
            }
            // Returns the outcome of the last device handled, not allSaved. It is false when no
            // device matched. After an exception it is whatever the last completed device
            // returned.
            return bRet;
        }
        /// <summary>
        /// Builds the grid-ready table of downloaded users that are absent from the light user list
        /// and present in the audit lookup. Each row is checked independently, so a UserNo that
        /// appears twice is listed twice.
        /// </summary>
        private DataTable FormatDownloadedUsers(DataTable orgUsers)
        {
            DataTable dtUser = new DataTable();
            dtUser.Columns.Add("Select", typeof(bool));
            dtUser.Columns.Add("No", typeof(Int32));
            dtUser.Columns.Add("UserFirstName", typeof(String));
            dtUser.Columns.Add("UserLastName", typeof(String));
            dtUser.Columns.Add("UserID", typeof(String));
            dtUser.Columns.Add("Photo", typeof(String));
            DataRow dr = null;
            int No = 1;
            string searchID = string.Empty;
            try
            {
                // Any exception in the lookups is caught below and makes the method return null
                // rather than a partial table.
                using (DataTable orgAuditData = AppLib.lib.clsSQL.User_GetUser_light())
                {
                    //check not existed user info which will add into the same department.
                    for (int i = 0; i < orgUsers.Rows.Count; i++)
                    {
                        // Single quotes are doubled so that an ID such as O'Neil becomes 'O''Neil'
                        // inside the filter. With no wildcard characters, LIKE here matches the
                        // whole UserID value.
                        DataRow[] row = orgAuditData.Select("UserID like '" + orgUsers.Rows[i]["UserNo"].ToString().Replace("'", "''") + "'");
                        //if user is not existed, check audit data
                        if (row.Length == 0)
                        {
                            // Example: downloaded IDs A, B and C, with only A already a user,
                            // build "UserID like 'B' OR UserID like 'C' OR ", which is then
                            // trimmed.
                            searchID += "UserID like '" + orgUsers.Rows[i]["UserNo"].ToString().Replace("'", "''") + "' OR ";
                        }
                    }
                    if (searchID.Length > 0)
                    {
                        // Drops the final " OR ", so for two unmatched IDs A and B the filter
                        // becomes "UserID like 'A' OR UserID like 'B'".
                        searchID = searchID.Remove(searchID.Length - 4, 4);
                        // The filter string built above is passed as-is to the audit-data query.
                        using (DataTable dtTemp = AppLib.Data.cls_dbms.AuditData_GetUserNotExisted(searchID))
                        {
                            if (dtTemp.Rows.Count > 0)
                            {
                                // This second pass walks every downloaded row, not just the
                                // unmatched ones, and keeps those whose UserNo equals an
                                // EmployeeID in dtTemp. If dtTemp holds only B, the result is one
                                // row with No 1 and UserID B.
                                for (int i1 = 0; i1 < orgUsers.Rows.Count; i1++)
                                {
                                    DataRow[] row = dtTemp.Select("EmployeeID like '" + orgUsers.Rows[i1]["UserNo"].ToString().Replace("'", "''") + "'");
                                    if (row.Length > 0)
                                    {
                                        dr = dtUser.NewRow();
                                        dr["Select"] = false;
                                        // No is a 1-based counter of the rows listed, not the
                                        // device user number. Photo is never filled, so it stays
                                        // DBNull.
                                        dr["No"] = No;
                                        dr["UserID"] = orgUsers.Rows[i1]["UserNo"].ToString();
                                        dr["UserFirstName"] = orgUsers.Rows[i1]["UserFirstName"].ToString();
                                        dr["UserLastName"] = orgUsers.Rows[i1]["UserLastName"].ToString();
                                        dtUser.Rows.Add(dr);
                                        No++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice", "DownloadUserInfo(2)", ex.ToString());
                return null;
            }
            // If every downloaded user already exists, or dtTemp is empty, this is an empty table
            // with the six columns, not null.
            return dtUser;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Get selected users
        /// </summary>
        /// <returns></returns>
        private DataTable GetSelectedUsers()
        {
            // All columns are strings because values are taken as the grid's display text, that
            // is, formatted as shown, not as the underlying cell values.
            DataTable dt = new DataTable();
            dt.Columns.Add(@"No", typeof(string));
            dt.Columns.Add(@"UserID", typeof(string));
            dt.Columns.Add(@"UserFirstName", typeof(string));
            dt.Columns.Add(@"UserLastName", typeof(string));
            dt.Columns.Add(@"Password", typeof(string));
            try
            {
                // Only visible rows are walked, so rows hidden by the grid's filter are not
                // collected even when ticked. Group rows are skipped because they carry no user
                // data.
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // Convert.ToBoolean turns a null cell into false. A DBNull cell throws
                        // instead, and the method then returns null.
                        bool selected = System.Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, @"Select"));
                        if (selected)
                        {
                            DataRow dr = dt.NewRow();
                            dr[@"No"] = gridControl1.GetCellDisplayText(rowHandle, @"No").ToString();
                            dr[@"UserID"] = gridControl1.GetCellDisplayText(rowHandle, @"UserID").ToString();
                            dr[@"UserFirstName"] = gridControl1.GetCellDisplayText(rowHandle, @"UserFirstName").ToString();
                            dr[@"UserLastName"] = gridControl1.GetCellDisplayText(rowHandle, @"UserLastName").ToString();
                            dr[@"Password"] = gridControl1.GetCellDisplayText(rowHandle, @"Password").ToString();
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "USC_Attendance", "Attendance_GetUser", ex.ToString());
                return null;
            }
            return dt;
        }

        /// <summary>
        /// Get selected user member card
        /// </summary>
        private DataTable GetSelectedMemberCards()
        {
            // Follows the same selection walk as GetSelectedUsers, but collects card fields and
            // returns null on any exception.
            DataTable dt = new DataTable();
            dt.Columns.Add(@"CardName", typeof(string));
            dt.Columns.Add(@"CardNo", typeof(string));
            dt.Columns.Add(@"CardMedia", typeof(string));
            dt.Columns.Add(@"EmployeeID", typeof(string));
            dt.Columns.Add(@"FilterMaster", typeof(int));
            dt.Columns.Add(@"CardTypeNo", typeof(int));
            dt.Columns.Add(@"Reserved", typeof(string));
            dt.Columns.Add(@"NumberSignificant", typeof(int));
            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool selected = System.Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, @"Select"));
                        if (selected)
                        {
                            DataRow dr = dt.NewRow();
                            dr[@"CardName"] = gridControl1.GetCellDisplayText(rowHandle, @"CardName").ToString();
                            dr[@"CardNo"] = gridControl1.GetCellDisplayText(rowHandle, @"CardNo").ToString();
                            dr[@"CardMedia"] = gridControl1.GetCellDisplayText(rowHandle, @"CardMedia").ToString();
                            dr[@"EmployeeID"] = gridControl1.GetCellDisplayText(rowHandle, @"EmployeeID").ToString();
                            // FilterMaster, CardTypeNo and NumberSignificant are int columns
                            // filled from display text. Text that does not parse as an integer,
                            // such as an empty cell, makes the assignment throw, so the whole
                            // method returns null.
                            dr[@"FilterMaster"] = gridControl1.GetCellDisplayText(rowHandle, @"FilterMaster").ToString();
                            dr[@"CardTypeNo"] = gridControl1.GetCellDisplayText(rowHandle, @"CardTypeNo").ToString();
                            dr[@"Reserved"] = gridControl1.GetCellDisplayText(rowHandle, @"Reserved").ToString();
                            dr[@"NumberSignificant"] = gridControl1.GetCellDisplayText(rowHandle, @"NumberSignificant").ToString();
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "USC_Attendance", "User_MemberCard_GetUser", ex.ToString());
                return null;
            }
            return dt;
        }
        #endregion
    }
}
