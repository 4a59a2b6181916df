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
    /// holds: the buttons, the tree's check boxes, the progress bar and the helpers of the device sync.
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
            bool isVerification = ((object[])MainWindow.mnuMaintenanceAccess.Tag)[3].ToString() != clsConst.VerType_Empty;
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

        /// <summary>The users the device already holds a fingerprint or a face of, as Badgenumber.</summary>
        private DataTable GetAllBiometric(CZKEMClass axCZKEM1, int machineNo, ref bool result)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Badgenumber");
            result = axCZKEM1.ReadAllUserID(machineNo) && axCZKEM1.ReadAllTemplate(machineNo);
            if (!result) return dt;
            while (axCZKEM1.SSR_GetAllUserInfo(machineNo, out string sEnrollNo, out _, out _, out _, out _))
            {
                bool hasBiometric = false;
                for (int finger = 0; finger < 10 && !hasBiometric; finger++)
                    hasBiometric = axCZKEM1.GetUserTmpExStr(machineNo, sEnrollNo, finger, out _, out _, out _);
                string face = string.Empty;
                int length = 0;
                if (hasBiometric || axCZKEM1.GetUserFaceStr(machineNo, sEnrollNo, 50, ref face, ref length))
                    dt.Rows.Add(sEnrollNo);
            }
            return dt;
        }

        /// <summary>Writes the fingerprint templates of the table (user in AccessID, TemplateNo, FingerData) to the device.</summary>
        private void UpdateAccess_Fingerprint(DataTable tbTemplate, CZKEMClass axCZKEM1, int machineNo, ref bool result)
        {
            foreach (DataRow dr in tbTemplate.Rows)
                result = axCZKEM1.SSR_SetUserTmpStr(machineNo, dr["AccessID"].ToString(), Convert.ToInt32(dr["TemplateNo"]), dr["FingerData"].ToString());
        }

        /// <summary>Writes the face templates of the table (user in AccessID, TemplateNo, FaceData, Length) to the device.</summary>
        private void UpdateStaff_Fingerprint(DataTable tbFace, CZKEMClass axCZKEM1, int machineNo, ref bool result)
        {
            foreach (DataRow dr in tbFace.Rows)
                result = axCZKEM1.SetUserFaceStr(machineNo, dr["AccessID"].ToString(), Convert.ToInt32(dr["TemplateNo"]), dr["FaceData"].ToString(), Convert.ToInt32(dr["Length"]));
        }

        /// <summary>On a back-door device the ordinary users (privilege 0) the device holds take the back-door time zone.</summary>
        private void ReApply_BackDoor(CZKEMClass axCZKEM1, int machineNo, ref bool result)
        {
            ReApply_BackDoor(axCZKEM1, machineNo, false, ref result);
        }

        /// <summary>On a back-door device the staff (privilege above 0) the device holds take the back-door time zone.</summary>
        private void ReApply_StaffBackDoor(CZKEMClass axCZKEM1, int machineNo, ref bool result)
        {
            ReApply_BackDoor(axCZKEM1, machineNo, true, ref result);
        }

        private void ReApply_BackDoor(CZKEMClass axCZKEM1, int machineNo, bool staff, ref bool result)
        {
            if (!axCZKEM1.ReadAllUserID(machineNo)) return;
            while (axCZKEM1.SSR_GetAllUserInfo(machineNo, out string sEnrollNo, out _, out _, out int privilege, out _))
                if ((privilege > 0) == staff)
                    result = axCZKEM1.SetUserTZStr(machineNo, sEnrollNo, clsConst.Access_TimeZone_BackDoor);
        }

        /// <summary>
        /// A door controller takes the users of its access groups through the server: their user
        /// rows, then each one's authorization for the group's doors on the controller in the
        /// group's time zone (its user group), sent as one batch.
        /// </summary>
        private void ProcessControllerSync(DeviceInfo _device, List<AccessDetails> objAccess, AccessDetails _access, DataTable tbUser, DataTable tbStaff, DataTable tbStaffFace, List<bool> _options)
        {
            List<string> commands = new List<string>();
            foreach (AccessDetails access in objAccess)
            {
                string doors = clsFuncs.Controller_GetAccessGroupDoors(access.AccessID.ToString(), _device.DeviceID.ToString());
                DataTable dtUsers = tbUser.Clone();
                foreach (DataRow dr in tbUser.Select("AccessID = " + access.AccessID))
                    dtUsers.ImportRow(dr);
                foreach (string s in clsFuncs.Controller_GetCardNumberFromDataTable(dtUsers))
                    commands.Add(AppLib.core.Client.Client_SetUserInfo(_device.DeviceID, s));
                foreach (DataRow dr in dtUsers.Rows)
                    commands.Add(AppLib.core.Client.Client_SetUserAuthorize(_device.DeviceID, clsFuncs.Controller_GetUserAuthorizeFromDataTable(dr["UserCode"].ToString(), doors, access.UserGroup)));
            }
            if (commands.Count == 0) return;
            bool sent = MainWindow.SendCommandToServer(string.Join(";", commands)) == 0;
            ShowCurrentUpdateStatus("", _device.DeviceName, clsFuncs.PopulateMultilangual(sent ? "Msg_AccessSyncing" : "Err_AssignaccessParamNotCompleted"), !sent);
        }
    }
}
