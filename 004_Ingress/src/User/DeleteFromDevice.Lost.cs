using System;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using AppLib.Data.api;
using AppLib.lib;
using AppLib.model;

namespace Ingress.User
{
    /// <summary>Members that DeleteFromDevice's pieces call and that none of them holds.</summary>
    public partial class DeleteFromDevice
    {
        /// <summary>
        /// The device's records with a WDMS error code ("60" entry, "61" exit) that the server
        /// holds for the device (its transactions of that code); empty when the server does not answer.
        /// </summary>
        private async Task<DataTable> WDMS_Error_Code_Read_Count(DeviceInfo objDevice, string sErrorCode)
        {
            DataTable result = new DataTable();
            using (DataTable all = await WDMSapi.GetFalseLogTransaction(objDevice.SerialNo, 1000))
            {
                if (all == null) return result;
                result = all.Clone();
                string column = all.Columns.Contains("error_code") ? "error_code" : all.Columns.Contains("errorCode") ? "errorCode" : null;
                if (column == null) return result;
                foreach (DataRow row in all.Rows)
                    if (row[column].ToString() == sErrorCode) result.ImportRow(row);
            }
            return result;
        }

        /// <summary>Enables or disables the terminal (its users can't clock while it is disabled).</summary>
        private void EnableDisable_Device(DeviceInfo objDevice, bool isEnabled)
        {
            zkemkeeper.CZKEMClass axCZKEM = GetAxCZKEM1(objDevice.IP, clsCommon.ToInt(objDevice.Port));
            if (axCZKEM == null) return;
            axCZKEM.EnableDevice(objDevice.MachineNo, isEnabled);
            axCZKEM.Disconnect();
        }

        /// <summary>A terminal SDK object connected to the address, or null when the terminal can't be reached.</summary>
        private zkemkeeper.CZKEMClass GetAxCZKEM1(string address, int port)
        {
            zkemkeeper.CZKEMClass axCZKEM = new zkemkeeper.CZKEMClass();
            return axCZKEM.Connect_Net(address, port) ? axCZKEM : null;
        }

        /// <summary>
        /// Puts the user on the terminal into the direction's group (1 exit, 2 entry) before its
        /// data is removed; true when the user is enabled on the terminal and the group was set.
        /// </summary>
        private bool MoveToPositiveMinusLastUpdate(zkemkeeper.CZKEMClass axCZKEM1, int machineNo, string name, string userId, int direction)
        {
            if (!axCZKEM1.SSR_GetUserInfo(machineNo, userId, out string sName, out string sPassword, out int iPrivilege, out bool bEnabled) || !bEnabled)
                return false;
            return axCZKEM1.SetUserGroup(machineNo, userId, direction);
        }

        /// <summary>Removes the user's fingerprint templates (fingers 0-9) from the terminal; the fingers removed (UserID, FingerIndex).</summary>
        private DataTable DeleteFingerprintFromDevice(DeviceInfo objDevice, zkemkeeper.CZKEMClass axCZKEM1, string userId, StringBuilder strError)
        {
            DataTable removed = new DataTable();
            removed.Columns.Add("UserID", typeof(string));
            removed.Columns.Add("FingerIndex", typeof(int));
            for (int finger = 0; finger < 10; finger++)
            {
                if (!axCZKEM1.GetUserTmpExStr(objDevice.MachineNo, userId, finger, out int flag, out string template, out int length)) continue;
                if (axCZKEM1.SSR_DeleteEnrollData(objDevice.MachineNo, userId, finger)) removed.Rows.Add(userId, finger);
                else strError.AppendLine(userId + " : finger " + finger + " *NOT*removed");
            }
            return removed;
        }

        /// <summary>Removes the user's face template from the terminal; the face removed (UserID, FaceIndex), none when it failed.</summary>
        private DataTable DeleteFaceFromDevice(DeviceInfo objDevice, zkemkeeper.CZKEMClass axCZKEM1, string userId, StringBuilder strError)
        {
            DataTable removed = new DataTable();
            removed.Columns.Add("UserID", typeof(string));
            removed.Columns.Add("FaceIndex", typeof(int));
            if (axCZKEM1.DelUserFace(objDevice.MachineNo, userId, 50)) removed.Rows.Add(userId, 50);
            else strError.AppendLine(userId + " : face *NOT*removed");
            return removed;
        }
    
        /// <summary>Removes the users of the table (UserID) from the program's records (with their templates, faces and access groups), not from the terminals.</summary>
        private void UserInfoRemoveFromPulse(DataTable dtUserRemove)
        {
            foreach (DataRow row in dtUserRemove.Rows)
            {
                string sUserID = row["UserID"].ToString();
                if (clsFuncs.RemoveSingleUserAllInfo(sUserID, sUserID))
                    clsFuncs.WriteClientUserLog(Model.DB.Constant.USER_OPERATE_TYPE.DELETE, sUserID, "User", "Delete Success", "", "");
            }
        }

        /// <summary>Shows the progress bar, from zero, while the inputs are locked; hides it when they are free again.</summary>
        private void PopulateProgressBar()
        {
            if (GridLHS.IsEnabled)
                barProgressDevice.Visibility = System.Windows.Visibility.Hidden;
            else
            {
                barProgressDevice.Value = 0;
                barProgressDevice.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>Tells how many users the delete is about to process.</summary>
        private void ShowResultDialog(DataTable dtbl)
        {
            ShowCurrentUpdateStatus(clsFuncs.PopulateMultilangual("Delete user"), (dtbl == null ? 0 : dtbl.Rows.Count).ToString(), false, sb);
        }

        /// <summary>Codes of the user module (biometric types as the template removal takes them).</summary>
        private static class FM
        {
            public static class User
            {
                public static class Constant
                {
                    public static class BIOMETRICS_TYPE
                    {
                        public const int FACE = 2;
                    }
                }
            }
        }

        /// <summary>Names of the audit log's operations and categories (each its own name as text).</summary>
        private static class Model
        {
            public static class DB
            {
                public static class Constant
                {
                    public static class USER_OPERATE_TYPE
                    {
                        public const string DELETE = "DELETE";
                    }

                    public static class ACTIVE_CATEGORY_ID
                    {
                        public const string AC_ADD_GROUP = "AC_ADD_GROUP";
                    }
                }
            }
        }
    }
}
