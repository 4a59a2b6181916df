/*
 * Builds a checkable tree of transfer devices grouped by device group, lets the user pick the
 * devices to download from, and holds the license and save steps of that download. The constructor
 * localizes the captions in _Init and then builds the tree in _InitTree. _InitTree calls
 * CreateTreeNode for each device row, and flags passed by ref decide whether OK starts enabled and
 * whether the root starts checked. SelectDeselectAllChildItem keeps the OK button in step with the
 * checkboxes. ProcessDownloadLicense logs license entries whose activations fall short of their
 * device counts. ProcessSaveData walks the chosen devices, applies the same license list, and
 * saves event logs parsed from the photo file names of mobile devices; both Process methods read
 * the shared license fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AppLib.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using AppLib.Data.model;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winDownloadAtt.xaml
    /// </summary>
    public partial class winDownloadAtt : DXWindow
    {
        /// <summary>
        /// The three license fields are shared state: ProcessDownloadLicense and ProcessSaveData
        /// both read them, so they must be filled before either runs.
        /// </summary>
        private bool _hasLicenseLiveMobilePhoto = false;
        private bool _hasLicenseLiveDesktop = false;
        /// <summary>
        /// Entries are compared with "&lt;device_id&gt;_&lt;model name&gt;" strings built in
        /// ProcessSaveData; a null or empty list lets every device pass the license check.
        /// </summary>
        private List<string> _licenseDeviceID = null;
        /// <summary>
        /// Holds the device transfer list while _InitTree builds the tree, and is filtered once per
        /// group and once for ungrouped devices.
        /// </summary>
        private DataTable _dtDevice = null;
        public bool isAfterProcess = false;
        private bool isScanNewDevice = false;

        /// <summary>
        /// InitializeComponent must run first, because _Init and _InitTree write to named controls
        /// that it creates.
        /// </summary>
        public winDownloadAtt()
        {
            InitializeComponent();
            clsUICommon.PlaceMainWindowOnTop(this);
            _Init();
            _InitTree();
        }

        /// <summary>
        /// Each visible caption goes through PopulateMultilangual so it follows the current
        /// language setting.
        /// </summary>
        private void _Init()
        {
            Title = clsFuncs.PopulateMultilangual("ดาวน์โหลดข้อมูล");
            tblSearch.Text = clsFuncs.PopulateMultilangual("ค้นหา : ");
            chkDeleteLog.Content = clsFuncs.PopulateMultilangual("ลบข้อมูลในอุปกรณ์ลงเวลาหลังจากดาวน์โหลดเสร็จ");
            chkCreateUser.Content = clsFuncs.PopulateMultilangual("สร้างผู้ใช้ในอุปกรณ์และโปรแกรม INGRESS โดยอัตโนมัติ");
            chkAttnPhoto.Content = clsFuncs.PopulateMultilangual("ดาวน์โหลดรูปถ่ายใบหน้าของทุกคน");
            tblDeletAttnPhoto.Text = clsFuncs.PopulateMultilangual("ลบรูปถ่ายในอุปกรณ์FMMโพ สำหรับคนที่ถูกลบออกจาก Ingress");
            tipsFMMPhoto.Text = clsFuncs.PopulateMultilangual("* ดาวน์โหลดเฉพาะคนที่ยังไม่มีรูปถ่าย");
            chkDownloaded.Content = clsFuncs.PopulateMultilangual("แสดงเฉพาะรายการ Log ที่ยังไม่ได้ดาวน์โหลด");
            tipsFMMPhoto.Text = clsFuncs.PopulateMultilangual("* แสดงเฉพาะรายการ Log ที่ยังไม่ได้ดาวน์โหลด");
            btnOK.Content = clsFuncs.PopulateMultilangual("ตกลง");
            btnCancel.Content = clsFuncs.PopulateMultilangual("ยกเลิก");
            // The delete-log option can only be toggled by users who hold the
            // remove-transaction-log privilege.
            chkDeleteLog.IsEnabled = UserPrivilege.Attendance.RemoveTransactionLog;
        }

        /// <summary>
        /// The four flags are filled by CreateTreeNode across all devices. canGetLog becomes true
        /// when an enabled device starts checked, isSelectAll is cleared by any enabled device that
        /// starts unchecked, isAtLeastOne records that some enabled device exists, and isCheckRoot
        /// is the by-ref slot for ungrouped devices.
        /// </summary>
        private void _InitTree()
        {
            var canGetLog = false;
            var isSelectAll = true;
            var isAtLeastOne = false;
            var isCheckRoot = true;

            try
            {
                var all = clsFuncs.PopulateMultilangual("ทั้งหมด");
                var treeViewStyle = FindResource("TreeViewItemStyle") as Style;
                DeviceTreeView.Items.Clear();
                var rootNode = new TreeViewItem();
                rootNode.Header = clsUICommon.CreateCheckBox("rootNode", all, true, TreeViewItem_KeyDown);
                // Index 3 of the Tag is the divider that SelectDeselectAllChildItem reads; the
                // root carries the device divider, so toggling it takes that method's rescan
                // branch rather than the group branch.
                rootNode.Tag = new object[] { "0", all, null, Constant.DividerDevice, 0 };
                rootNode.ItemContainerStyle = treeViewStyle;
                rootNode.IsExpanded = true;
                DeviceTreeView.Items.Add(rootNode);
                DeviceTreeView.ItemContainerStyle = treeViewStyle;
                using (_dtDevice = clsSQL.Device_GetTransferList())
                {
                    if (_dtDevice != null && _dtDevice.Rows.Count > 0)
                    {
                        // Load Device And Group
                        using (var dGroups = Function.GetAllDeviceGroup())
                        {
                            foreach (DataRow dr in dGroups.Rows)
                            {
                                TreeViewItem childNode = new TreeViewItem();
                                childNode.Header = clsUICommon.CreateCheckBox("cbGroup", dr[Constant.FieldGroup_Name].ToString(), true, true, false);
                                childNode.ItemContainerStyle = treeViewStyle;
                                // Group nodes carry the group divider at index 3, so toggling a
                                // group checkbox checks or clears its children in
                                // SelectDeselectAllChildItem.
                                childNode.Tag = new[] { dr[Constant.FieldGroup_ID], dr[Constant.FieldGroup_Name], "", Constant.DividerGroup, 0 };
                                // The filter keeps devices whose location field equals this
                                // group's ID and appends the shared ordering clause; a group with
                                // no matching devices is never added to the root.
                                DataRow[] foundRowPerGroup = _dtDevice.Select(Constants.LocationIDField + "=" + dr[Constant.FieldGroup_ID].ToString() + Constant.OrderByDevice);
                                if (foundRowPerGroup.Length > 0)
                                {
                                    var isCheckParent = true;
                                    rootNode.Items.Add(childNode);
                                    for (var i = 0; i < foundRowPerGroup.Length; i++)
                                    {
                                        CreateTreeNode(childNode, foundRowPerGroup[i], ref canGetLog, ref isSelectAll, ref isAtLeastOne, ref isCheckParent);
                                    }

                                    if (isCheckParent)
                                        clsUICommon.SetChkBoxIsChecked(childNode, true);

                                    childNode.IsExpanded = true;
                                }
                                // Called even when the group has zero devices, with the group's
                                // device count and the group divider.
                                clsUICommon.SelectCheckAllRoot(childNode, foundRowPerGroup.Length, Constant.DividerGroup);
                            }

                            // Normal Device
                            var foundRowSingle = _dtDevice.Select(Constants.LocationIDField + "=0" + Constant.OrderByDevice);
                            // Group 0
                            foreach (DataRow newRow in foundRowSingle)
                            {
                                CreateTreeNode(rootNode, newRow, ref canGetLog, ref isSelectAll, ref isAtLeastOne, ref isCheckRoot);
                            }

                            // With no enabled device anywhere the root must not end up checked, so
                            // select-all is withdrawn.
                            if (!isAtLeastOne) isSelectAll = false;
                        }
                    }
                }
                // Uses the total number of device rows, grouped and ungrouped together.
                clsUICommon.SelectCheckAllRoot(rootNode, _dtDevice.Rows.Count, Constant.DividerGroup);

                // OK starts enabled only if at least one enabled device was created already
                // checked.
                btnOK.IsEnabled = canGetLog;
                // Repeats the privilege rule from _Init, and also forces the box unchecked so a
                // restricted user cannot keep a stale checked state.
                if (!UserPrivilege.Attendance.RemoveTransactionLog)
                {
                    chkDeleteLog.IsChecked = false;
                    chkDeleteLog.IsEnabled = false;
                }
                // The root is checked only when every enabled device started checked and at least
                // one could be downloaded.
                if (isSelectAll && canGetLog)
                {
                    clsUICommon.SetChkBoxIsChecked(rootNode, true);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged under the name "ReloadDataGrid" and the window stays open
                // with whatever part of the tree was built.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ReloadDataGrid", "Exception", ex.ToString());
            }
        }

        /// <summary>
        /// Creates one device node under initialNode and reports back through the ref flags. The
        /// two flags passed to CreateCheckBox depend on the serial number, the software type, the
        /// device type, the face flag and the palm field. For example, under Ingressus a type 10
        /// device gets false for both, while a type 1 device with flag-off "0" and face not "1"
        /// gets true and true.
        /// </summary>
        protected void CreateTreeNode(TreeViewItem initialNode,
                                DataRow dRowDevice,
                                ref bool isCheckedAtLeastOne,
                                ref bool isSelectAll,
                                ref bool isAtLeastOne,
                                ref bool isCheckParent)
        {
            bool isRoot = false;

            TreeViewItem childNode = new TreeViewItem();
            // A device counts as selected at start when its flag-off column reads "0"; the same
            // value is written into the caller's isCheckParent.
            isCheckParent = isRoot = dRowDevice[Constants.FlagOff].ToString() == "0" ? true : false;

            //Normal Device
            if (dRowDevice[Constants.SerialNumberField].ToString() == "000000000000")
            {
                // A face flag of "1" or a palm value equal to Constant.FingerPrint forces the
                // second flag to false; otherwise it follows isRoot.
                if (dRowDevice[Constants.FaceField].ToString() != "1" && dRowDevice[Constants.IsPalmField].ToString() != Constant.FingerPrint)
                    childNode.Header = clsUICommon.CreateCheckBox("scanEventLog(tblKIOSK)", dRowDevice[Constant.FieldDeviceName].ToString(), true, isRoot, TreeViewItem_KeyDown);
                else
                    childNode.Header = clsUICommon.CreateCheckBox("scanEventLog(tblKIOSK)", dRowDevice[Constant.FieldDeviceName].ToString(), true, false, TreeViewItem_KeyDown);
            }
            else
            {
                // The Ingressus list adds device type 10 to the types that get false for both
                // flags, and its else branch looks only at the face flag, not the palm field.
                if (SystemSettings.SoftwareType == TypeOfSoftware.Ingressus)
                {
                    // Device types 2, 5, 6, 7, 8, 9 and 10 all get false for both flags.
                    if (clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 2
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 6
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 7
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 5
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 9
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 8
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 10)
                    {
                        childNode.Header = clsUICommon.CreateCheckBox("cbDevice", dRowDevice[Constant.FieldDeviceName].ToString(), false, false, TreeViewItem_KeyDown);
                    }
                    else
                    {
                        //Fingerprint type only
                        if (dRowDevice[Constants.FaceField].ToString() == "1")
                            childNode.Header = clsUICommon.CreateCheckBox("cbDevice", dRowDevice[Constant.FieldDeviceName].ToString(), true, false, TreeViewItem_KeyDown);
                        else
                            childNode.Header = clsUICommon.CreateCheckBox("cbDevice", dRowDevice[Constant.FieldDeviceName].ToString(), true, isRoot, TreeViewItem_KeyDown);
                    }
                }
                else
                {
                    // Same as the Ingressus list except for type 10, which falls to the face and
                    // palm check here.
                    if (clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 2
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 6
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 7
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 5
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 9
                        || clsCommon.ToInt(dRowDevice[Constants.DeviceTypeField]) == 8)
                    {
                        childNode.Header = clsUICommon.CreateCheckBox("cbDevice", dRowDevice[Constant.FieldDeviceName].ToString(), false, false, TreeViewItem_KeyDown);
                    }
                    else
                    {
                        //Fingerprint type only
                        if (dRowDevice[Constants.FaceField].ToString() == "1" || dRowDevice[Constants.IsPalmField].ToString() == Constant.FingerPrint)
                            childNode.Header = clsUICommon.CreateCheckBox("cbDevice", dRowDevice[Constant.FieldDeviceName].ToString(), true, false, TreeViewItem_KeyDown);
                        else
                            childNode.Header = clsUICommon.CreateCheckBox("cbDevice", dRowDevice[Constant.FieldDeviceName].ToString(), true, isRoot, TreeViewItem_KeyDown);
                    }
                }
            }
            // Check in childs
            if (childNode.IsEnabled)
            {
                // Only enabled nodes change the flags. For example, one enabled device with
                // flag-off "0" sets canGetLog in the caller, and a second enabled device with
                // flag-off "1" clears isSelectAll, so the root stays unchecked.
                if (isRoot) isCheckedAtLeastOne = true;
                if (!isRoot) isSelectAll = false;
                isAtLeastOne = true;
            }
            // Index 0 holds the class number, index 1 the device type and index 3 the device
            // divider; the empty third slot keeps the divider at the index that
            // SelectDeselectAllChildItem reads.
            childNode.Tag = new[]
                            {
                                dRowDevice[Constants.ClassNumField],
                                dRowDevice[Constants.DeviceTypeField],
                                "", // not use
                                Constant.DividerDevice// for SelectCheckAllRoot
                            };
            initialNode.Items.Add(childNode);
        }

        /// <summary>
        /// OK is disabled first and then turned back on only when a checked box is found. parent's
        /// Tag must be an object array of at least four items whose index 3 is a divider.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem parent, CheckBox chk)
        {
            btnOK.IsEnabled = false;
            string divider = ((object[])parent.Tag)[3].ToString();
            if (divider == Constant.DividerGroup)
            {
                // Checking a group checks only its enabled children, and enables OK without
                // looking at them.
                if (chk.IsChecked == true)
                {
                    foreach (TreeViewItem child in parent.Items)
                    {
                        CheckBox childChk = clsUICommon.GetCheckBox(child);
                        if (childChk.IsEnabled)
                        {
                            childChk.IsChecked = true;
                        }
                    }
                    btnOK.IsEnabled = true;
                }
                else
                {
                    // Unchecking a group clears every child and leaves OK disabled.
                    foreach (TreeViewItem child in parent.Items)
                    {
                        clsUICommon.SetChkBoxIsChecked(child, false);
                    }
                }
            }
            else
            {
                // For any node other than a group, the whole tree is rescanned two levels deep
                // under the root: groups or ungrouped devices first, then the devices inside each
                // group.
                TreeViewItem root = DeviceTreeView.Items[0] as TreeViewItem;

                foreach (TreeViewItem child in root.Items)
                {
                    if (clsUICommon.IsChecked(child))
                    {
                        btnOK.IsEnabled = true;
                        break;
                    }
                    foreach (TreeViewItem child2 in child.Items)
                    {
                        if (clsUICommon.IsChecked(child2))
                        {
                            btnOK.IsEnabled = true;
                            // This break only leaves the inner loop; the check on the next lines
                            // stops the outer loop as well.
                            break;
                        }
                    }
                    if (btnOK.IsEnabled)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Escapes a value for a DataTable LIKE filter. '*', '%', '[' and ']' are wrapped in
        /// brackets so they match literally, and a single quote is doubled so it cannot end the
        /// quoted string; for example "A'%" becomes "A''[%]".
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            var escaped = new StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                    escaped.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    escaped.Append("''");
                else
                    escaped.Append(ch);
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Holds two independent checks: the license entries in _licenseDeviceID compared against
        /// the model table, and, for desktop live-face licensing, a report of devices whose isFace
        /// is 3 or more.
        /// </summary>
        private async Task ProcessDownloadLicense(List<TransferDeviceInfo> _device)
        {
            var _licenseModelName = string.Empty;
            if (_hasLicenseLiveMobilePhoto)
            {
                // Load Name License
                List<string> lstLicenseModelNameDeviceAll = new List<string>();
                if (_licenseDeviceID != null && _licenseDeviceID.Count > 0)
                {
                    // Each license entry is split on '_' and only its first segment is kept,
                    // without duplicates; for example "15_ModelA" and "15_ModelB" both add "15".
                    foreach (var itemStr in _licenseDeviceID)
                    {
                        string[] modelNameSplit = itemStr.Split('_');
                        if (!lstLicenseModelNameDeviceAll.Contains(modelNameSplit[0])) lstLicenseModelNameDeviceAll.Add(modelNameSplit[0]);
                    }
                }

                using (DataTable dtModelDevice = clsSQL.Device_GetModelDevice())
                {
                    if (dtModelDevice != null && dtModelDevice.Rows.Count > 0)
                    {
                        //select only registered in FMM license
                        var listDevice = new StringBuilder();
                        StringBuilder serial = new StringBuilder();
                        var licenseModelNameDevice = "";
                        var licenseModelDevice = "";
                        DataRow[] drLicenseFMM;
                        foreach (DataRow dr in dtModelDevice.Rows)
                        {
                            licenseModelNameDevice = dr["device_model_name"].ToString();
                            // A model name that contains one of the two prefixes loses that
                            // prefix; any other name is used as it is.
                            if (licenseModelNameDevice.ToUpper().IndexOf("FMM-") >= 0) licenseModelDevice = licenseModelNameDevice.Replace("FMM-", "");
                            else if (licenseModelNameDevice.ToUpper().IndexOf("FLM-") >= 0) licenseModelDevice = licenseModelNameDevice.Replace("FLM-", "");
                            else licenseModelDevice = licenseModelNameDevice;
                            //Support some device name to check license they are almost the same
                            drLicenseFMM = dtModelDevice.Select("device_name_in_fmm LIKE '%" + EscapeLikeValue(licenseModelDevice.Replace("FLM-FM", "").Replace("FMM-FM", "")) + "%' or device_name_in_fmm LIKE '%" + EscapeLikeValue(licenseModelNameDevice.Replace("FLM-FM", "").Replace("FMM-FM", "")) + "%' or device_name_in_flm LIKE '%" + EscapeLikeValue(licenseModelDevice.Replace("FLM-FM", "").Replace("FMM-FM", "")) + "%' or device_name_in_flm LIKE '%" + EscapeLikeValue(licenseModelNameDevice.Replace("FLM-FM", "").Replace("FMM-FM", "")) + "%'");
                            if (drLicenseFMM != null && drLicenseFMM.Length > 0)
                            {
                                _licenseModelName = drLicenseFMM[0]["device_model_name"].ToString();
                            }
                            // Serials are joined with a trailing comma, so splitting the text
                            // later leaves an empty last element.
                            if (lstLicenseModelNameDeviceAll.Contains(_licenseModelName)) serial.Append(dr["device_serial_number"] + ",");
                        }
                        var isReachLic = true;
                        if (lstLicenseModelNameDeviceAll.Count > 0)
                        {
                            foreach (string licenseItem in lstLicenseModelNameDeviceAll)
                            {
                                string _needLicense;
                                int _totalLicense;
                                int _totalDevice;
                                int _activate;
                                string sFlag;
                                int rqFRMobile, rqFRPhotoMobile, rqFRDesktop;
                                GetLicenseDeviceInfo(licenseItem, out _needLicense, out _totalLicense, out _totalDevice, out _activate, out sFlag, out rqFRMobile, out rqFRPhotoMobile, out rqFRDesktop);
                                // For example, with 3 activations, an allowance of 1 for an entry
                                // containing "FR" and 5 devices, 4 < 5 and the entry is reported;
                                // entries without "FR" get no allowance.
                                if (_activate + ((licenseItem.IndexOf("FR") >= 0) ? IngressLib.SystemSettings.NumberDeviceScanLivePhotoOverLicense : 0) < _totalDevice)
                                {
                                    isReachLic = false;
                                    // Shows serial number of the device that lost license
                                    string[] _serialSplit = (serial.ToString() == string.Empty) ? new string[] { } : serial.ToString().Split(',');
                                    string[] _deviceID = licenseItem.Split('_');
                                    List<string> lstDeviceSerialLostLicense = new List<string>();
                                    for (int i = 0; i < _serialSplit.Length; i++)
                                    {
                                        int _index = Array.IndexOf(_serialSplit, _serialSplit[i]);
                                        // Keeps the serials that the license entry text starts
                                        // with.
                                        if (licenseItem.IndexOf(_serialSplit[i]) == 0)
                                            lstDeviceSerialLostLicense.Add(_serialSplit[_index]);
                                    }

                                    // Each reported entry becomes one line of the form "<first
                                    // segment>_<model> (serial, serial)".
                                    listDevice.Append(_deviceID[0] + "_" + _licenseModelName + " (" + string.Join(", ", lstDeviceSerialLostLicense.ToArray()) + ")" + Environment.NewLine);
                                }
                            }
                            // A single over-license log holds every reported entry, written once
                            // after all entries are checked.
                            if (!isReachLic)
                                clsFuncs.WriteLogDownloadOrLicense(SystemSettings.ModuleName, Constant.OverLicense, "Device\\License" + Environment.NewLine + listDevice.ToString(), true);
                        }
                    }
                }
            }
            if (_hasLicenseLiveDesktop)
            {
                var listDeviceDesk = new StringBuilder();
                var blDevice = false;
                for (int nLic = 0; nLic < _device.Count; nLic++)
                {
                    // Only devices with an isFace value of 3 or more count for the desktop
                    // live-face part.
                    if (_device[nLic].isFace >= 3)
                    {
                        blDevice = true;
                        listDeviceDesk.Append(_device[nLic].sDeviceName + ", " + _device[nLic].sSerialNumber + Environment.NewLine);
                    }
                }
                if (blDevice)
                {
                    var s_message_CSD_Live_over_more = clsFuncs.PopulateMultilangual("อุปกรณ์ดังต่อไปนี้สามารถ สแกน เวลา ผ่าน Live Face Desktop ได้มากกว่า 1 เครื่อง ต่อ 1 License ทำให้จะไม่มีรูปภาพ ในการนำอุปกรณ์ไป สแกน เวลา ผ่าน Live Face Desktop (CSD)");
                    var s_message_CSD_Live_over = clsFuncs.PopulateMultilangual("Over License");
                    var NumberLic = 0;
                    StringBuilder snLic = new StringBuilder();
                    #region Send to Service
                    // FMC
                    const string fmc = "FMC";
                    if (Lic_Service.LoadLicense().Count >= 0)
                    {
                        // Runs only while a license change or reset is pending. It collects up to
                        // two "key: value" pairs whose key contains "fmc" in any case, joined by
                        // spaces; for example keys "FMC1", "X" and "FMC2" give "FMC1: v1 FMC2:
                        // v2".
                        foreach (var item in Lic_Service.LoadLicense())
                        {
                            if (Prop.isChangeLicenseDevice || Prop.isResetLicense)
                            {
                                if (item.Key.ToLower().IndexOf(fmc.ToLower()) >= 0)
                                {
                                    if (NumberLic > 0)
                                        snLic.Append(" ");
                                    snLic.Append($"{item.Key}: {item.Value}");
                                    NumberLic++;
                                }

                                if (NumberLic == 2)
                                    break;
                            }
                        }

                        // Sent even when nothing matched, in which case the text is empty.
                        Lic_Service.CheckLicenseTrialAndSend(snLic.ToString());
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Processes each device in turn and returns the collected message texts; an exception
        /// inside a device's work is logged and the loop moves on to the next device.
        /// </summary>
        private async Task<List<StringBuilder>> ProcessSaveData(List<TransferDeviceInfo> _device, DownloadOptions options, DataTable dTableDone)
        {
            var message = new List<StringBuilder>();
            StringBuilder messageTimeZoneNotExist = new StringBuilder();
            StringBuilder messageLogPhoto = new StringBuilder();
            StringBuilder messageNoLicense = new StringBuilder();
            StringBuilder messageDeleteLogError = new StringBuilder();
            StringBuilder messageLogNotfoundUserInString = new StringBuilder();
            StringBuilder messageNotfoundUser = new StringBuilder();
            StringBuilder messageLogFace = new StringBuilder();
            StringBuilder messageUserFace = new StringBuilder();
            StringBuilder messageUserEmployeeID = new StringBuilder();
            StringBuilder messageUserPIN = new StringBuilder();

            foreach (TransferDeviceInfo info in _device)
            {
                // The download time is stamped and the device settings are loaded before the try
                // block, so a failure in either stops the whole loop instead of being logged per
                // device.
                await clsSQL.Device_UpdateDownloadTime(info.iClassNum, DateTime.Now);
                await IngressLib.SystemSettings.loadDevice(info.iClassNum);

                try
                {
                    // Kiosk and IP phone devices with time zone 0 are only logged, followed by a
                    // three-second pause, and get no event logs saved.
                    if ((info.iDeviceTypeID == (int)DeviceType.Kiosk 
                        || info.iDeviceTypeID == (int)DeviceType.IPPhoneT26_FR_Card   //+Model KIOSK_NEW
                        || info.iDeviceTypeID == (int)DeviceType.IPPhoneT55P_FR_Card  //+Model KIOSK_NEW
                        || info.iDeviceTypeID == (int)DeviceType.IPPhoneT57_FR_Card) //+Model KIOSK_NEW
                        && info.iTimeZone == 0)
                    {
                        clsFuncs.WriteLogDownloadOrLicense(SystemSettings.ModuleName, Constant.TimeZone, "Device & Timezone(ocurr from time zone is not set. Please set it in Device menu)" + Environment.NewLine + info.sDeviceName.ToString() + " (" + info.sSerialNumber.ToString() + ")" + Environment.NewLine, false);
                        await Task.Delay(3000);
                    }
                    else
                    {
                        // License
                        bool blLicense = true;
                        var _deviceName = "";
                        var _p = 12;
                        var _FMMPath = "";
                        var _deviceID = -1;
                        var _licenseModelName = "";
                        // When license entries exist, the device must match "<device_id>_<model
                        // name>" from its row, for example "15_ModelA". If no row is found, the ID
                        // stays -1 and the name becomes "-1_", which fails whenever the list is
                        // non-empty.
                        if (_hasLicenseLiveMobilePhoto)
                        {
                            //need item['id'] not device number
                            using (DataTable dtDevice = clsSQL.Device_GetDeviceByClassnum2(info.iClassNum))
                            {
                                if (dtDevice != null && dtDevice.Rows.Count > 0)
                                {
                                    _licenseModelName = dtDevice.Rows[0]["device_model_name"].ToString();
                                    //mean item['id']
                                    _deviceID = clsCommon.ToInt(dtDevice.Rows[0]["device_id"].ToString());
                                }
                                _deviceName = _deviceID + "_" + _licenseModelName;
                                if (_licenseDeviceID != null
                                    && _licenseDeviceID.Count > 0
                                    && !_licenseDeviceID.Contains(_deviceName))
                                {
                                    blLicense = false;
                                    messageNoLicense.Append(_deviceName + Environment.NewLine);
                                }
                            }
                        }

                        var blIsEventFromMobilePhone = false;
                        var isOverLicense = false;
                        if (blLicense)
                        {
                            List<string> logPhotoPath = new List<string>();
                            if (info.iDeviceTypeID == (int)DeviceType.Mobile)
                            {
                                // Polls the event folder up to 12 times, 100 ms apart (about 1.2
                                // s), and stops at the first attempt that finds any files.
                                while (_p > 0)
                                {
                                    _FMMPath = SystemSettings.PhotoPath + Constant.TempFileMobile + "\\" + _deviceID + "_" + info.sSerialNumber + "_" + info.sDeviceName + "\\";
                                    if (Directory.Exists(_FMMPath + Constant.Event))
                                    {
                                        var _files = Directory.GetFiles(_FMMPath + Constant.Event);
                                        if (_files != null && _files.Length > 0)
                                        {
                                            logPhotoPath.AddRange(_files);
                                            break;
                                        }
                                    }
                                    await Task.Delay(100);
                                    _p--;
                                }
                            }

                            if (info.iDeviceTypeID == (int)DeviceType.Mobile) blIsEventFromMobilePhone = true;
                            if (logPhotoPath != null && logPhotoPath.Count >= 1)
                            {
                                foreach (string path in logPhotoPath)
                                {
                                    // The file name is split on '_'. Its first part gives the
                                    // verify type, and parts 3 ("a-b-c") and 4 ("h-m-s") become
                                    // "a-b-c h:m:s". A name with fewer than five parts throws, and
                                    // the per-device catch then skips the rest of that device's
                                    // photos.
                                    string[] fileName = path.Split('\\');
                                    string[] fileNameSplit = fileName[fileName.Length - 1].Split('_');
                                    int verifyType = 0;

                                    if (fileNameSplit[0] == "c") verifyType = (int)FingerAttendSeg.CardOnly;
                                    if (fileNameSplit[0] == "t") verifyType = (int)FingerAttendSeg.LOCATION;
                                    if (fileNameSplit[0] == "f") verifyType = (int)FingerAttendSeg.FACE;

                                    string[] dtDate = fileNameSplit[3].Split('-');
                                    string[] dtTime = fileNameSplit[4].Split('-');
                                    string dt = dtDate[0] + "-" + dtDate[1] + "-" + dtDate[2] + " " + dtTime[0] + ":" + dtTime[1] + ":" + dtTime[2];
                                    DateTime dtEvent = clsCommon.ToDateTime(dt);
                                    string employeeID = "0";
                                    string location = "0";
                                    int verifyMode = 0;
                                    // With six or more parts, a "c" name takes part 5 without
                                    // ".jpg" as the employee ID, a "t" name takes part 6 as the
                                    // location, and an "f" name sets verify mode 35; otherwise the
                                    // defaults "0", "0" and 0 are saved.
                                    if (fileNameSplit.Length >= 6)
                                    {
                                        if (fileNameSplit[0] == "c") employeeID = fileNameSplit[5].Replace(".jpg", "");
                                        if (fileNameSplit[0] == "t") location = fileNameSplit[6].Replace(".jpg", "");
                                        if (fileNameSplit[0] == "f") verifyMode = 35;
                                    }
                                    string logPhotoPathArea = _FMMPath + Constant.Event;
                                    // Makes sure the event folder exists before its path is stored
                                    // with the log.
                                    if (!Directory.Exists(logPhotoPathArea)) Directory.CreateDirectory(logPhotoPathArea);
                                    // Only the file name is stored, together with the folder path
                                    // and a fresh manual log ID from GetMaxLogManualID.
                                    await clsSQL.Device_SaveEventLog(Path.GetFileName(path), info.id, Convert.ToInt32(info.iClassNum), employeeID, location, clsCommon.GetMaxLogManualID(), verifyMode, verifyType, dtEvent, logPhotoPathArea);
                                }
                                //transfer log event && copped to event folder
                                var _FMMPathCheckImage = await clsFuncs.CompletedLogFileCount(_FMMPath);
                                // CompletedLogFileCount returns counts keyed by path + "_/Event/",
                                // and the extension change runs only when that count is above
                                // zero.
                                if (_FMMPathCheckImage[_FMMPath + "_" + "/Event/"] > 0)
                                    await clsFuncs.ChangeResFileExtension(_FMMPath + "_" + "/Event/");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.InsertErrorLog(SystemSettings.ModuleName, "btnOK_Click_1", "Exception", ex.ToString());
                }
            }
            // messageLogPhoto is added to the list first and then has every other category
            // appended to it, so the first entry holds all the texts in order, and each category
            // also appears as its own entry after it.
            messageLogPhoto.Append(messageTimeZoneNotExist); message.Add(messageLogPhoto);
            messageLogPhoto = messageLogPhoto.Append(messageNoLicense); message.Add(messageNoLicense);
            messageLogPhoto = messageLogPhoto.Append(messageDeleteLogError); message.Add(messageDeleteLogError);
            messageLogPhoto = messageLogPhoto.Append(messageLogNotfoundUserInString); message.Add(messageLogNotfoundUserInString);
            messageLogPhoto = messageLogPhoto.Append(messageNotfoundUser); message.Add(messageNotfoundUser);
            messageLogPhoto = messageLogPhoto.Append(messageLogFace); message.Add(messageLogFace);
            messageLogPhoto = messageLogPhoto.Append(messageUserFace); message.Add(messageUserFace);
            messageLogPhoto = messageLogPhoto.Append(messageUserEmployeeID); message.Add(messageUserEmployeeID);
            messageLogPhoto = messageLogPhoto.Append(messageUserPIN); message.Add(messageUserPIN);
            return message;
        }
    }
}
