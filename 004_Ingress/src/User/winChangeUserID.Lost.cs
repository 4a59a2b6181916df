using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using zkemkeeper;

namespace Ingress.User
{
    public partial class winChangeUserID
    {
        /// <summary>The nodes under a tree node (itself included) whose check box is ticked.</summary>
        private List<TreeViewItem> GetCheckedItem(TreeViewItem item)
        {
            List<TreeViewItem> list = new List<TreeViewItem>();
            if (item == null)
                return list;
            if (Ingress.Modules.TreeViewHelper.IsChecked(item))
                list.Add(item);
            foreach (object child in item.Items)
                list.AddRange(GetCheckedItem(child as TreeViewItem));
            return list;
        }

        /// <summary>Lets the terminal take punches again after its log was read.</summary>
        private void EnableDeviceWithMacthineNo(zkemkeeper.CZKEMClass objDLL, int iMachineNo)
        {
            objDLL.EnableDevice(iMachineNo, true);
        }

        /// <summary>The chosen devices handled at the same time (one task a device).</summary>
        private Task<List<StringBuilder>> ProceedWithMultiThread(List<DeviceInfo> devices, bool isADMS)
        {
            return TransferToDevicesAsync(devices, isADMS);
        }

        /// <summary>The chosen devices handled one after another.</summary>
        private Task<List<StringBuilder>> ProceedWithSingleThread(List<DeviceInfo> devices, bool isADMS)
        {
            return TransferToDeviceListAsync(devices, isADMS);
        }

        /// <summary>Writes the devices' audit text, shows the outcome and closes the window.</summary>
        private void TaskResult(List<StringBuilder> result)
        {
            ShowResult(result);
        }

        int iRecordCount = 0;

        /// <summary>Shows how many log records have been read so far.</summary>
        private void UpdateProgress()
        {
            int count = System.Threading.Interlocked.Increment(ref iRecordCount);
            Dispatcher.BeginInvoke((Action)(() => lblStatus.Content = count.ToString()));
        }

        /// <summary>Re-enrolls the user on the terminal under the new user ID: user record, card, fingerprints and face, then the old ID is deleted.</summary>
        private void ChangeUserIDOnDevice(ObjUserInfo obj, DataTable dtFP9, DataTable dtFP10, DataTable dtFace, int deviceID, CZKEMClass objDLL, int iMachineNo)
        {
            string sName, sPassword;
            int iPrivilege;
            bool bEnabled;
            if (!objDLL.SSR_GetUserInfo(iMachineNo, obj.sUserID, out sName, out sPassword, out iPrivilege, out bEnabled))
            {
                message.Add(clsSystemMessage.MSG_TransferFailed);
                return;
            }
            string sCardNo;
            if (objDLL.GetStrCardNumber(out sCardNo))
                objDLL.SetStrCardNumber(sCardNo);
            if (!objDLL.SSR_SetUserInfo(iMachineNo, UserID_New, sName, sPassword, iPrivilege, bEnabled))
            {
                message.Add(clsSystemMessage.MSG_TransferFailed);
                return;
            }
            DataTable dtFP = objDLL.IsTFTMachine(iMachineNo) ? dtFP10 : dtFP9;
            foreach (DataRow dr in dtFP.Rows)
                objDLL.SetUserTmpExStr(iMachineNo, UserID_New, Convert.ToInt32(dr["FingerIndex"]), 1, dr["Template"].ToString());
            foreach (DataRow dr in dtFace.Rows)
                objDLL.SetUserFaceStr(iMachineNo, UserID_New, Convert.ToInt32(dr["FaceIndex"]), dr["Template"].ToString(), Convert.ToInt32(dr["Length"]));
            objDLL.SSR_DeleteEnrollData(iMachineNo, obj.sUserID, 12);
            objDLL.DeleteUserPhoto(iMachineNo, obj.sUserID + ".jpg");
        }

        /// <summary>Reads the door controller's transaction table into the audit and transaction tables.</summary>
        private void FetchOHXLog(DeviceInfo objDevice, StringBuilder sBuilderAudit)
        {
            PullSDK sdk = new PullSDK();
            sBuilderAudit.AppendLine("Fetch Log: " + DateTime.Now.ToString(clsSystemSettings.SysFormatDateTime));
            if (!sdk.Connect_Net(objDevice.TCPIPAddress, objDevice.PortNo, 5000))
            {
                message.Add(objDevice.DeviceName + clsConst.C_SEMICOLON_SPACE + clsSystemMessage.MSG_TransferFailed);
                return;
            }
            try
            {
                StringBuilder sBuilderQuery = new StringBuilder();
                StringBuilder sBuilderTrans = new StringBuilder();
                int TotalCount = 0;
                using (DataTable dt = sdk.GetDeviceData("transaction", "Pin\tVerified\tInOutState\tTime_second", ""))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string sUserID = dr["Pin"].ToString();
                        string sVerify = dr["Verified"].ToString();
                        string sInOut = dr["InOutState"].ToString();
                        DateTime dtRecord = clsCommon.ToDateTime(dr["Time_second"].ToString());
                        string DateTimeRecord = dtRecord.ToString(clsSystemSettings.SysFormatDate + "=" + clsSystemSettings.SysFormatTime);
                        string sCheckSum = AttendanceAlgorithm.AuditData_GetCheckSum(dtRecord, sUserID, objDevice.SerialNo, clsConst.C_ETCOM_TYPE_CHANGE_USER);
                        sBuilderQuery.Append(clsSQL.AuditData_CreateQuery(objDevice.SerialNo, sUserID, sVerify, DateTimeRecord, sInOut, "0", clsConst.C_ETCOM_TYPE_CHANGE_USER, sCheckSum, clsConst.C_INSERT));
                        sBuilderTrans.Append(clsSQL.TransactionLog_Device(objDevice.SerialNo, sUserID, sVerify.ToInt(), DateTimeRecord, sInOut.ToInt(), 0, clsConst.C_ETCOM_TYPE_CHANGE_USER, 0));
                        TotalCount += 1;
                        UpdateProgress();
                    }
                }
                if (sBuilderQuery.Length != 0)
                {
                    if (SystemSettings.Database == AppLib.DatabaseType.MSSQLServer)
                    {
                        DatabaseManagement.DAOBatchUpdate_Split(sBuilderQuery.ToString());
                        DatabaseManagement.DAOBatchUpdate_Split(sBuilderTrans.ToString());
                    }
                    else
                    {
                        clsCommon.SQLUpdateCommand(AppLib.Data.Function.ProcessQuery(sBuilderQuery.ToString(), true));
                        clsCommon.SQLUpdateCommand(AppLib.Data.Function.ProcessQuery(sBuilderTrans.ToString(), false));
                    }
                }
                message.Add(objDevice.DeviceName + clsConst.C_SEMICOLON_SPACE + TotalCount.ToString() + clsConst.C_SEMICOLON_SPACE + clsFuncs.PopulateMultilangual(533, "New Log fetched successfully."));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winChangeUserID", "FetchOHXLog", ex.ToString());
            }
            finally
            {
                sdk.Disconnect();
            }
        }

        /// <summary>Clears the door controller's transaction table once its records are stored; returns the audit text.</summary>
        private StringBuilder AcknowledgeOHXTransaction(int deviceID)
        {
            StringBuilder sBuilderAudit = new StringBuilder();
            DeviceInfo objDevice = clsFuncs.GetDeviceInfo(deviceID);
            if (objDevice == null)
                return sBuilderAudit;
            PullSDK sdk = new PullSDK();
            if (!sdk.Connect_Net(objDevice.TCPIPAddress, objDevice.PortNo, 5000))
                return sBuilderAudit;
            if (sdk.DeleteDeviceData("transaction", ""))
                sBuilderAudit.AppendLine("Acknowledge Log: " + DateTime.Now.ToString(clsSystemSettings.SysFormatDateTime));
            sdk.Disconnect();
            return sBuilderAudit;
        }

        /// <summary>Removes the user's photo (under the old user ID) from the door controller.</summary>
        private void DeleteUserPhoto(ObjUserInfo obj, int deviceID)
        {
            DeviceInfo objDevice = clsFuncs.GetDeviceInfo(deviceID);
            if (objDevice == null)
                return;
            PullSDK sdk = new PullSDK();
            if (!sdk.Connect_Net(objDevice.TCPIPAddress, objDevice.PortNo, 5000))
                return;
            sdk.DeleteDeviceData("userpic", "Pin=" + obj.sUserID);
            sdk.Disconnect();
        }
    }
}
