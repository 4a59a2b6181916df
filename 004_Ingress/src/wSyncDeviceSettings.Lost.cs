using System.Data;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;

namespace Ingress
{
    /// <summary>The terminal upload steps that SetDeviceInfo_Stand calls, made of the pieces' own steps.</summary>
    public partial class wSyncDeviceSettings : DXWindow
    {
        /// <summary>Sets the terminal's clock to this computer's.</summary>
        private void SetDeviceDateTimeOption(DeviceInfo obj, zkemkeeper.CZKEMClass sdk, ref bool isDisconnected)
        {
            bool isSet = sdk.SetDeviceTime(obj.MachineNo);
            WriteSyncLogDetails(obj.StreamWritter, "SET DEVICE TIME", isSet.ToString());
        }

        /// <summary>
        /// Sends the system, door and work code options. A changed algorithm needs a restart: the
        /// device is marked for it (RebootDevice restarts it after the sync) and isDisconnected tells
        /// the caller so.
        /// </summary>
        private void SetDeviceSystemOption(DeviceInfo obj, zkemkeeper.CZKEMClass sdk, ref bool isDisconnected)
        {
            bool requiresRestart = false;
            bool duressSet = false;
            ApplySysOptionsToDevice(obj, sdk, ref requiresRestart);
            SyncDoorOptions(obj, sdk, ref duressSet);
            SyncWorkCodes(obj, sdk);
            if (requiresRestart)
            {
                ObjDeviceSync objDevice = GetDeviceObj(obj.DeviceName);
                if (objDevice != null) objDevice.NeedRestartDevice = true;
                isDisconnected = true;
            }
        }

        /// <summary>Clears the terminal's administrators, so only the privileges of the users uploaded next hold.</summary>
        private void Send_AdminsAndDevicesOperation_Stand(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            WriteSyncLogDetails(obj.StreamWritter, "CLEAR ADMINISTRATORS", sdk.ClearAdministrators(obj.MachineNo).ToString());
        }

        /// <summary>The terminal holds no web or mobile app roles: the step is logged only.</summary>
        private void SetWebAndMobileAppRoles(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            WriteSyncLogDetails(obj.StreamWritter, "WEB AND MOBILE APP ROLES");
        }

        /// <summary>Time zones, holidays and the access groups of the device's doors.</summary>
        private void SendAccessAndTimeGroup(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            UploadTimezones(obj, sdk);
            UploadHolidays(obj, sdk);
            UploadAccessGroups(obj, sdk, _pvtSyncManagement.DBAccessGroupDoorDevice.Select("id_device='" + obj.DeviceID.ToString() + "' AND job_type='1'"));
        }

        private void SetTimezoneData(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            SyncVerifyModeTimezones(obj, sdk);
        }

        private void Send_UserData_Stand(DeviceInfo obj, zkemkeeper.CZKEMClass sdk, DataRow[] accessLevels)
        {
            UploadAccessLevelUsers(obj, sdk, accessLevels);
        }

        /// <summary>The passwords of the users of the access levels.</summary>
        private void Send_ExtendedPassword_Stand(DeviceInfo obj, zkemkeeper.CZKEMClass sdk, DataRow[] accessLevels)
        {
            foreach (DataRow level in accessLevels)
                using (DataTable dt = _pvtSyncManagement.GetAccessLevelUser(level["id_access"].ToString()))
                    Send_ExtendedPassword_SyncDevExev_Stand(obj, sdk, dt);
        }

        /// <summary>Writes each user's password (with name, privilege and state) to the terminal.</summary>
        private void Send_ExtendedPassword_SyncDevExev_Stand(DeviceInfo obj, zkemkeeper.CZKEMClass sdk, DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                string password = dr["Password"].ToString();
                if (password == string.Empty || clsCommon.ToInt(dr["PIN2"].ToString()) == 0) continue;
                string userCode = dr["UserID"].ToString();
                string name = Function.ToDeviceUsername(dr["DeviceName"].ToString());
                int level = clsCommon.ToInt(dr["Level"].ToString());
                bool enabled = clsCommon.ToBoolean(dr["Enabled"]);
                bool isSet = obj.TFTMachine
                    ? sdk.SSR_SetUserInfo(obj.MachineNo, userCode, name, password, level, enabled)
                    : sdk.SetUserInfo(obj.MachineNo, clsCommon.ToInt(userCode), name, password, level, enabled);
                WriteSyncLogDetails(obj.StreamWritter, "PASSWORD " + userCode, isSet.ToString());
            }
        }

        private void ClearAccessGroupAndTimeGroup(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            ResetTimezonesAndHolidays(obj, sdk);
        }

        private void Send_ActiveAndInactiveUser_Stand(DeviceInfo obj, zkemkeeper.CZKEMClass sdk, DataTable dt, bool deleteAllUsersFirst)
        {
            SyncU(obj, sdk, dt, deleteAllUsersFirst);
        }

        /// <summary>Logs the terminal's counts (administrators, users, fingerprints, passwords, records) after the upload.</summary>
        private void Show_DeviceInfo_Stand(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            foreach (int status in new[] { 1, 2, 3, 4, 6 })
            {
                int value = 0;
                if (sdk.GetDeviceStatus(obj.MachineNo, status, ref value))
                    WriteSyncLogDetails(obj.StreamWritter, "DEVICE STATUS " + status, value);
            }
        }

        private void RefreshData(DeviceInfo obj, zkemkeeper.CZKEMClass sdk)
        {
            sdk.RefreshData(obj.MachineNo);
        }
    }
}
