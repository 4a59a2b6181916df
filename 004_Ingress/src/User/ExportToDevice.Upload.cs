using AppLib.model;

namespace Ingress.User
{
    /// <summary>The access settings of users that the upload writes to a terminal through the panel's SDK object.</summary>
    public partial class ExportToDevice
    {
        /// <summary>The terminal SDK object of the panel (connected by the upload; unconnected every call fails).</summary>
        public zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();

        /// <summary>Writes the user's access time zones to the terminal.</summary>
        public bool SetUserAccessTimezone(int machineNo, ObjUserInfo user)
        {
            return axCZKEM1.SetUserTZStr(machineNo, user.sUserID, user.TimeZone ?? string.Empty);
        }

        /// <summary>Puts the user into the user's access group on the terminal, so the group's time zones apply and no combined verification does.</summary>
        public bool SetUserAccessTimezone_Avaoid_Combo(int machineNo, ObjUserInfo user)
        {
            return axCZKEM1.SetUserGroup(machineNo, user.sUserID, user.iUserGroup);
        }

        /// <summary>Writes the user's time zones of the day to the terminal.</summary>
        public bool SetUserIntradayTime(int machineNo, ObjUserInfo user)
        {
            return axCZKEM1.SetUserTZStr(machineNo, user.sUserID, user.TimeZone ?? string.Empty);
        }
    }
}
