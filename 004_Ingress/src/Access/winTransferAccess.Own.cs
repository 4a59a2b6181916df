using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using zkemkeeper;

namespace Ingress.Access
{
    /// <summary>
    /// The members of winTransferAccess that its pieces and its markup call and that no piece
    /// holds: the buttons, the tree's check boxes, the progress bar and the upload of one device's
    /// access controls.
    /// </summary>
    public partial class winTransferAccess
    {
        // Set when the window is closed during an upload: the upload stops after the device it is on.
        private bool gCancelUpload;

        private void DoEvents()
        {
            DispatcherRefresh();
        }

        /// <summary>Moves the progress bar: by the update given (from a worker, on the window's thread), else to the value.</summary>
        private void Progress(Action updatePbDelegate, int progress)
        {
            Dispatcher.Invoke(updatePbDelegate ?? (() => updateProgress(progress)));
        }

        private void updateProgress(double value)
        {
            barProgress.Value = value;
        }

        /// <summary>
        /// Ticking an item: the root ticks or clears every item, an item sets the root by its
        /// siblings. The box has not toggled yet, so the state it takes is the opposite of now.
        /// </summary>
        private void AccessTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckBox cBox = e.Source as CheckBox;
                if (cBox == null) return;
                TreeViewItem item = (cBox.Parent as StackPanel).Parent as TreeViewItem;
                item.IsSelected = true;
                clsFuncs.Tree_SelectItems(item, cBox.IsChecked != true);
                clsFuncs.Device_ToggleParentCheckBox(item);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winTransferAccess", "AccessTreeView_PreviewMouseLeftButtonDown", ex.Message);
            }
        }

        /// <summary>Uploads the ticked verification types or access controls to their devices.</summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            bool isVerification = ((object[])MainWindow.mnuMaintenanceAccess.Tag)[3].ToString() == clsConst.VerType_Empty;
            DataTable dtSelected = new DataTable();
            dtSelected.Columns.Add(isVerification ? "Row2" : "Access_ID");
            foreach (TreeViewItem root in AccessTreeView.Items.OfType<TreeViewItem>())
                foreach (TreeViewItem item in root.Items.OfType<TreeViewItem>())
                    if (clsFuncs.Tree_GetCheckbox(item)?.IsChecked == true)
                        dtSelected.Rows.Add(((object[])item.Tag)[0].ToString());

            gCancelUpload = false;
            rtbStatus.Document.Blocks.Clear();
            iTotalCountClick = 0;
            if (isVerification)
            {
                if (dtSelected.Rows.Count == 0) return;
                DisableControls(false);
                UploadVerificationToDevice_Multi_Async(dtSelected);
            }
            else
            {
                DisableControls(false);
                UploadAccessControlToDevice_Multi_Async(dtSelected);
                if (dtSelected.Rows.Count == 0) DisableControls(true);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            gCancelUpload = true;
            Close();
        }

        /// <summary>
        /// Gives the device the access controls of its doors: each user of those access controls
        /// joins the device's group of that access control (with "upload only new" (_BoolList[0])
        /// a user the device already holds is left as it is). False when the device can't be
        /// used or a user can't be written.
        /// </summary>
        private bool UploadAccessControlToDevice_Each(DataTable dtTableAccess_Device, DataTable dtTableAccess_User, DataTable dtTableDevice, DataTable dtTableFP10, DataTable dtTableFP9, DataTable dtTableFace, DataTable dtTableTS, DataTable dtTableTZ, DataTable dtTableHoliday, DeviceInfo objDevice, List<bool> _BoolList)
        {
            try
            {
                if (!clsFuncs.IsValidDevice(objDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("Invalid_Device"), true);
                    return false;
                }
                if (objDevice.ControllerFlag == ControllerType.ADMS)
                {
                    ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("No_Effect_Upload_To_ADMS"), true);
                    return false;
                }

                CZKEM axCZKEM1 = new CZKEM();
                ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("Connecting_Device"), false);
                if (!clsFuncs.ConnectDevice(axCZKEM1, objDevice))
                {
                    ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("Failed_to_connect_Device"), true);
                    return false;
                }

                string strNum = string.Empty;
                axCZKEM1.GetSerialNumber(objDevice.MachineNo, out strNum);
                if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, strNum))
                {
                    ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("Please_Check_License_key"), true);
                    axCZKEM1.Disconnect();
                    return false;
                }
                ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("Connected"), false);
                if (SystemSettings.IsEnableDeviceWorkingStatus)
                    axCZKEM1.EnableDevice(objDevice.MachineNo, false);

                HashSet<string> accessGroups = new HashSet<string>(dtTableAccess_Device.Rows.Cast<DataRow>()
                    .Where(r => r["DeviceID"].ToString() == objDevice.DeviceID.ToString()).Select(r => r["AccessGroupID"].ToString()));
                bool isDone = true;
                foreach (DataRow rowUser in dtTableAccess_User.Rows)
                {
                    if (!accessGroups.Contains(rowUser["AccessGroupID"].ToString())) continue;
                    string sEnrollNo = rowUser["UserID"].ToString();
                    if (_BoolList[0] && axCZKEM1.SSR_GetUserInfo(objDevice.MachineNo, sEnrollNo, out _, out _, out _, out _)) continue;
                    if (!axCZKEM1.SetUserGroup(objDevice.MachineNo, sEnrollNo, clsCommon.ToInt(rowUser["AccessGroupID"])))
                        isDone = false;
                }
                axCZKEM1.RefreshData(objDevice.MachineNo);
                axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                axCZKEM1.Disconnect();
                ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual(isDone ? "Access_Control_Uploaded" : "Upload_Access_Control_Failed"), !isDone);
                ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("Disconnected"), false);
                return isDone;
            }
            catch
            {
                ShowCurrentUpdateStatus("", objDevice.DeviceName, clsFuncs.PopulateMultilangual("Error"), true);
                return false;
            }
        }
    }
}
