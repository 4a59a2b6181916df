using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The status text of a device whose settings have not been sent to it yet.</summary>
        public const string DEVICESTATUS_NOTSYNC = "DEVICESTATUS_NOTSYNC";

        /// <summary>The status text of a device that could not be reached or updated (callers test the start of a status with it).</summary>
        public const string DEVICESTATUS_FAILED = "DEVICESTATUS_FAILED";

        private static Dictionary<string, object> DeviceIDParam(string sDeviceID)
        {
            return new Dictionary<string, object> { { "@iddevice", clsCommon.ToInt(sDeviceID) } };
        }

        /// <summary>The serial number of the device; empty when there is no such device.</summary>
        public static string GetSerialNoByIdDevice(string sDeviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT SerialNo FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
        }

        /// <summary>The ID of the device with the serial number (or, for devices known by address, that address); empty when there is none.</summary>
        public static string GetIDDeviceBySerialNo(string sSerialNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE SerialNo = @serialno",
                new Dictionary<string, object> { { "@serialno", (sSerialNo ?? string.Empty).Trim() } });
        }

        /// <summary>The name of the device; empty when there is no such device.</summary>
        public static string GetDeviceNameByIIDDevice(int iDeviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DeviceName FROM device WHERE DeviceID = @iddevice", DeviceIDParam(iDeviceID.ToString()));
        }

        /// <summary>The activation key stored for the device; empty when it has none.</summary>
        public static string GetDeviceActivationKey(string sDeviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT ActivationKey FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
        }

        /// <summary>Stores the activation key and serial number (or address) of the device.</summary>
        public static bool UpdateDeviceActivationInfo(int iDeviceID, string sActivationKey, string sSerialNo)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET ActivationKey = @key, SerialNo = @serialno WHERE DeviceID = @iddevice",
                new Dictionary<string, object> { { "@key", sActivationKey ?? string.Empty }, { "@serialno", sSerialNo ?? string.Empty }, { "@iddevice", iDeviceID } });
        }

        /// <summary>Turns the device on or off for the programs.</summary>
        public static bool EnableDevice(int iDeviceID, bool isEnabled)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET Enabled = @enabled WHERE DeviceID = @iddevice",
                new Dictionary<string, object> { { "@enabled", isEnabled ? 1 : 0 }, { "@iddevice", iDeviceID } });
        }

        /// <summary>
        /// Stores one setting of the device: the value in the device's column of that name. A
        /// name that is not a plain column name (letters, digits, '_') is refused.
        /// </summary>
        public static bool UpdateDeviceSettingByIDDevice(string sDeviceID, string sColumnName, string sValue)
        {
            if (!Regex.IsMatch(sColumnName ?? string.Empty, "^[A-Za-z_][A-Za-z0-9_]*$"))
                return false;
            Dictionary<string, object> dictParams = DeviceIDParam(sDeviceID);
            dictParams.Add("@value", sValue ?? string.Empty);
            return clsCommon.SQLUpdateCommand("UPDATE device SET " + SQLEscape(sColumnName) + " = @value WHERE DeviceID = @iddevice", dictParams);
        }

        /// <summary>The COM port number (3 for "COM3") of a serial port given as its number or its name, as the terminal SDK's Connect_Com takes it; 0 when none.</summary>
        public static int GetDeviceComPortBySerialPort(string sSerialPort)
        {
            string sText = (sSerialPort ?? string.Empty).Trim();
            if (sText.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
                sText = sText.Substring(3);
            return clsCommon.ToInt(sText);
        }

        /// <summary>The address to reach a device at: its IP address, else the address its host name resolves to.</summary>
        public static string ResolveDeviceIPAddress(string sIPAddress, string sHostName)
        {
            string sIP = (sIPAddress ?? string.Empty).Trim();
            string sHost = (sHostName ?? string.Empty).Trim();
            if (clsCommon.IsIP(sIP))
                return sIP;
            if (clsCommon.IsIP(sHost))
                return sHost;
            string sResolved = clsCommon.GetIpAddressByURL(sIP != string.Empty ? sIP : sHost);
            return sResolved != string.Empty ? sResolved : sIP;
        }
        /// <summary>Whether any device has been added.</summary>
        public static bool HasAtLeastOneDevice()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device")) > 0;
        }

        /// <summary>The names of all devices (first column), with their IDs.</summary>
        public static DataTable GetAllDeviceName()
        {
            return clsCommon.SQLDataTable("SELECT DeviceName, DeviceID FROM device ORDER BY DeviceName");
        }
        /// <summary>The device's details from its row (columns named as the device table's); an empty one for no row.</summary>
        private static DeviceInfo ToDeviceInfo(DataRow dr)
        {
            DeviceInfo info = new DeviceInfo();
            if (dr == null)
                return info;
            DataColumnCollection cols = dr.Table.Columns;
            if (cols.Contains("DeviceID")) info.DeviceID = info.IdDevice = clsCommon.ToInt(dr["DeviceID"]);
            if (cols.Contains("DeviceName")) info.DeviceName = dr["DeviceName"].ToString();
            if (cols.Contains("IPAddress")) info.IPAddress = info.IpAddress = info.IP = dr["IPAddress"].ToString();
            if (cols.Contains("Port")) info.Port = info.PortNo = clsCommon.ToInt(dr["Port"]);
            if (cols.Contains("CommKey")) info.CommKey = dr["CommKey"].ToString();
            if (cols.Contains("MachineNo")) info.MachineNo = clsCommon.ToInt(dr["MachineNo"]);
            if (cols.Contains("SerialNo")) info.SerialNo = dr["SerialNo"].ToString();
            if (cols.Contains("Enabled")) info.Enabled = clsCommon.ToBoolean(dr["Enabled"]);
            if (cols.Contains("CommMode")) info.CommunicationMode = clsCommon.ToInt(dr["CommMode"]);
            if (cols.Contains("Baudrate")) info.Baudrate = clsCommon.ToInt(dr["Baudrate"]);
            if (cols.Contains("URL")) info.URL = dr["URL"].ToString();
            if (cols.Contains("ControllerFlag")) info.ControllerFlag = dr["ControllerFlag"].ToString();
            return info;
        }

        /// <summary>The details of the device (address, port, key, serial number, whether on).</summary>
        public static DeviceInfo GetDeviceInfo(int iDeviceID)
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT * FROM device WHERE DeviceID = @iddevice", DeviceIDParam(iDeviceID.ToString())))
                return ToDeviceInfo(dt.Rows.Count > 0 ? dt.Rows[0] : null);
        }

        /// <summary>The details of the device of the first of the rows (device table rows).</summary>
        public static DeviceInfo GetDeviceInfo(DataRow[] arrRows)
        {
            return ToDeviceInfo(arrRows != null && arrRows.Length > 0 ? arrRows[0] : null);
        }
    }
}
