using System.Data;
using AppLib.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Stores a new device (address, URL, port, serial number, baud rate, name, communication
        /// mode, key, machine number, whether a terminal (1), remark) at the top of the device tree
        /// and gives its ID; 0 when it can't be stored.
        /// </summary>
        public static long InsertDevice(string sIPAddress, string sURL, int iPort, string sSerialNo, string sBaudrate, string sDeviceName, int iCommMode, string sCommKey, string sMachineNo, int iIsEnabled, string sRemark)
        {
            return Function.InsertDevice_WithDeviceGroup(sIPAddress, sURL, iPort, sSerialNo, sBaudrate, sDeviceName, iCommMode, sCommKey, sMachineNo, iIsEnabled, sRemark, 0);
        }

        /// <summary>Gives a newly stored device its status (clsConst.Status; 0 Normal).</summary>
        public static bool InsertDeviceStatus(long lDeviceID, int iStatus = 0)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET ConnectionStatus = @status WHERE DeviceID = @iddevice",
                Params("@status", iStatus.ToString(), "@iddevice", (int)lDeviceID));
        }

        /// <summary>The stored status of a device; 0 when it has none.</summary>
        public static int GetDeviceStatusByIDDevice(string sDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT ConnectionStatus FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID)));
        }

        /// <summary>Removes a device with its status (an added device that then failed its checks).</summary>
        public static bool RemoveDeviceAndDeviceStatus(int iDeviceID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @iddevice", DeviceIDParam(iDeviceID.ToString()));
        }

        /// <summary>Stores whether the device's clock is set from the PC when it connects, and whether it is reached through port forwarding.</summary>
        public static bool UpdateDeviceSyncTimeAndPortForwarding(long lDeviceID, bool isAutoSyncTime, bool isPortForwarding)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET AutoSyncTime = @sync, PortForwarding = @forwarding WHERE DeviceID = @iddevice",
                Params("@sync", isAutoSyncTime ? 1 : 0, "@forwarding", isPortForwarding ? 1 : 0, "@iddevice", (int)lDeviceID));
        }

        /// <summary>Whether a device, named by its ID or by its address, is reached through port forwarding.</summary>
        public static bool IsPortForwardingDevice(string sDeviceIDOrIPAddress)
        {
            string sValue = (sDeviceIDOrIPAddress ?? string.Empty).Trim();
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device WHERE PortForwarding = 1 AND (DeviceID = @iddevice OR IPAddress = @ip)",
                Params("@iddevice", clsCommon.ToInt(sValue), "@ip", sValue))) > 0;
        }

        /// <summary>The communication mode of a device (0 TCP/IP, 1 serial, 3 serial driver, 4 USB).</summary>
        public static int GetDeviceCommunicationMode(string sDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT CommMode FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID)));
        }

        /// <summary>Whether a device other than the given one already has the name.</summary>
        public static bool IsDeviceNameExist(string sDeviceID, string sDeviceName)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device WHERE DeviceName = @name AND DeviceID <> @iddevice",
                Params("@name", (sDeviceName ?? string.Empty).Trim(), "@iddevice", clsCommon.ToInt(sDeviceID)))) > 0;
        }

        /// <summary>The device's name and serial number (columns DeviceName, SerialNo).</summary>
        public static DataTable GetSerialNoAndDeviceNameByDeviceID(string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT DeviceName, SerialNo FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
        }

        /// <summary>Stores a device's new address and domain (URL).</summary>
        public static bool UpdateDeviceIPURL(string sDeviceID, string sIPAddress, string sURL)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET IPAddress = @ip, URL = @url WHERE DeviceID = @iddevice",
                Params("@ip", sIPAddress ?? string.Empty, "@url", sURL ?? string.Empty, "@iddevice", clsCommon.ToInt(sDeviceID)));
        }

        /// <summary>The ID of the device reached over TCP/IP (communication mode 0) at the address; 0 when none.</summary>
        public static int GetDeviceIDByIpAddress_ByTCPCommunicationMode(string sIPAddress)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE IPAddress = @ip AND CommMode = 0",
                Params("@ip", (sIPAddress ?? string.Empty).Trim())));
        }

        /// <summary>The ID of the device reached over USB (communication mode 4) with the machine number; 0 when none.</summary>
        public static int GetDeviceIDByMachineNo_USBUsed(string sMachineNo)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MIN(DeviceID) FROM device WHERE CommMode = 4 AND MachineNo = @machine",
                Params("@machine", clsCommon.ToInt(sMachineNo))));
        }

        /// <summary>Whether a turned-on device other than the given one has the address.</summary>
        public static bool IsDeviceIPAdded_EnabledDevice(string sDeviceID, string sIPAddress)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device WHERE Enabled = 1 AND IPAddress = @ip AND DeviceID <> @iddevice",
                Params("@ip", (sIPAddress ?? string.Empty).Trim(), "@iddevice", clsCommon.ToInt(sDeviceID)))) > 0;
        }

        /// <summary>Whether a terminal reported no serial number.</summary>
        public static bool IsNoDeviceSerialNo(string sSerialNo)
        {
            return string.IsNullOrWhiteSpace(sSerialNo);
        }
    }
}
