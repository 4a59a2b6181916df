using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The users not yet synchronised to the terminals after their group changed, of one
        /// kind of change (1 to 6), with their remark (a language key) and whether the change
        /// was acknowledged (Select1).
        /// </summary>
        public static DataTable GetSyncDetailGrid(int iSource)
        {
            return clsCommon.SQLDataTable("SELECT '' AS No, ID, UserID, Remark, CreatedTime, Flag, Flag = '1' AS Select1 FROM logusergroupsync WHERE Source = @source AND Flag <> '1' ORDER BY ID",
                Params("@source", iSource));
        }

        /// <summary>Every change waiting is acknowledged.</summary>
        public static bool UpdateAllLogUserGroupSynchronizeAcknowledge()
        {
            return clsCommon.SQLUpdateCommand("UPDATE logusergroupsync SET Flag = '1'");
        }

        /// <summary>The user's changes are acknowledged, or no longer.</summary>
        public static bool UpdateLogUserGroupSynchronizeFlag(string sUserID, bool isAcknowledged)
        {
            return clsCommon.SQLUpdateCommand("UPDATE logusergroupsync SET Flag = @flag WHERE UserID = @user", Params("@flag", isAcknowledged ? "1" : "0", "@user", sUserID ?? string.Empty));
        }

        /// <summary>A device's name and IP address become the given ones (a migration replacing the terminal).</summary>
        public static bool UpdateDeviceNetworkInfo(string sDeviceID, string sDeviceName, string sIPAddress)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name, IPAddress = @ip WHERE DeviceID = @id",
                Params("@name", sDeviceName ?? string.Empty, "@ip", sIPAddress ?? string.Empty, "@id", clsCommon.ToInt(sDeviceID)));
        }

        /// <summary>Stores on the device the activation key that the migrated system held for it (checked as any other key).</summary>
        public static bool InsertDeviceActivationKey(int iDeviceID, string sActivationKey)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET ActivationKey = @key WHERE DeviceID = @id",
                Params("@key", sActivationKey ?? string.Empty, "@id", iDeviceID));
        }
    }
}
