using System.Data;
using AppLib.lib;

namespace Ingress.Device
{
    /// <summary>Device removal shared by the device screens.</summary>
    public static class DeviceFunc
    {
        /// <summary>
        /// Removes every device of the table (its id column): frees its activation, queues the
        /// server's request to drop it and sends the server its ID (on the main window's
        /// connection), takes it out of the scheduled reports and deletes it with its state.
        /// </summary>
        public static void RemoveDevice(DataTable dt)
        {
            if (dt == null)
                return;
            foreach (DataRow row in dt.Rows)
                RemoveDevice(clsCommon.ToInt(row["id"]));
        }

        /// <summary>Removes one device as RemoveDevice(DataTable) does; true when it was deleted.</summary>
        public static bool RemoveDevice(int iDeviceID)
        {
            string sSerialNo = clsFuncs.GetSerialNoByIdDevice(iDeviceID.ToString());
            clsFuncs.InsertDeviceActivation_RemoveDevice(iDeviceID);
            AppLib.core.Client.Client_RemoveDevice(iDeviceID);
            clsFuncs.UpdateScheSettings_RemoveDevice(sSerialNo);
            return clsFuncs.RemoveDeviceAndDeviceStatus(iDeviceID);
        }
    }
}
