using System;
using System.Data;
using AppLib.model;
using zkemkeeper;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Reads a terminal's details: one row with SerialNo, Model, Firmware, ProductCode,
        /// LicenseKey and ActivationKey. The table has no row when the terminal can't be reached.
        /// </summary>
        private static DataTable ReadTerminalInfo(string sIPAddress, int iPort, string sSerialPort, string sBaudrate, int iCommMode, string sCommKey, int iMachineNo, bool isPortForwarding)
        {
            DataTable dt = new DataTable();
            foreach (string sColumn in new[] { "SerialNo", "Model", "Firmware", "ProductCode", "LicenseKey", "ActivationKey" })
                dt.Columns.Add(sColumn);
            DeviceInfo objDevice = new DeviceInfo
            {
                IPAddress = sIPAddress, Port = iPort, SerialPort = sSerialPort, Baudrate = clsCommon.ToInt(sBaudrate),
                CommunicationMode = isPortForwarding ? 0 : iCommMode, CommKey = sCommKey, MachineNo = iMachineNo
            };
            CZKEMClass axCZKEM = new CZKEMClass();
            if (!ConnectDevice(axCZKEM, objDevice))
                return dt;
            try
            {
                int iNumber = iMachineNo == 0 ? 1 : iMachineNo;
                string sSerialNo, sProductCode;
                axCZKEM.GetSerialNumber(iNumber, out sSerialNo);
                axCZKEM.GetProductCode(iNumber, out sProductCode);
                // The SDK stand-in has no firmware read; Firmware stays empty.
                dt.Rows.Add(sSerialNo ?? string.Empty, sProductCode ?? string.Empty, string.Empty, sProductCode ?? string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                WriteErrorLog("AppLib", "clsFuncs", "ReadTerminalInfo", ex.Message);
            }
            finally
            {
                axCZKEM.Disconnect();
            }
            return dt;
        }

        /// <summary>The details of an access terminal (see ReadTerminalInfo); no row when it can't be reached.</summary>
        public static DataTable GetDeviceInfoFromTerminal(string sIPAddress, int iPort, string sSerialPort, string sBaudrate, int iCommMode, string sCommKey, int iMachineNo, bool isPortForwarding, bool isReadUsers, bool isClearOfflineEvent)
        {
            return ReadTerminalInfo(sIPAddress, iPort, sSerialPort, sBaudrate, iCommMode, sCommKey, iMachineNo, isPortForwarding);
        }

        /// <summary>The details of an Ingressus controller (always reached over TCP/IP by its callers); no row when it can't be reached.</summary>
        public static DataTable GetIngressusInfo(string sIPAddress, int iPort, string sSerialPort, string sBaudrate, int iCommMode, string sCommKey, int iMachineNo)
        {
            return ReadTerminalInfo(sIPAddress, iPort, sSerialPort, sBaudrate, iCommMode, sCommKey, iMachineNo, false);
        }

        /// <summary>Whether the name, firmware or product code a terminal reports is that of an Ingressus controller.</summary>
        public static bool IsIngressusDevice(string sValue)
        {
            return (sValue ?? string.Empty).IndexOf("Ingressus", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>The value of a column of the table's first row, or empty when the column isn't there.</summary>
        private static string FirstRowValue(DataTable dt, string sColumn)
        {
            return dt.Columns.Contains(sColumn) ? Convert.ToString(dt.Rows[0][sColumn]).Trim() : string.Empty;
        }

        /// <summary>Stores what a terminal reported (serial number, model, firmware, licence data) and its communication mode with the device.</summary>
        public static bool StoreDeviceInfoToDB(int iDeviceID, int iCommMode, DataTable dtDevice)
        {
            if (dtDevice == null || dtDevice.Rows.Count == 0)
                return false;
            return clsCommon.SQLUpdateCommand("UPDATE device SET SerialNo = @serialno, Model = @model, Firmware = @firmware, LicenseKey = @licence, CommMode = @commmode WHERE DeviceID = @iddevice",
                Params("@serialno", FirstRowValue(dtDevice, "SerialNo"), "@model", FirstRowValue(dtDevice, "Model"), "@firmware", FirstRowValue(dtDevice, "Firmware"),
                       "@licence", FirstRowValue(dtDevice, "LicenseKey"), "@commmode", iCommMode, "@iddevice", iDeviceID));
        }

        /// <summary>
        /// Stores what an Ingressus controller reported, as StoreDeviceInfoToDB; a newly added
        /// controller gets its name too, while an existing one keeps the name it has.
        /// </summary>
        public static bool StoreIngressusInfoToDB(int iDeviceID, string sDeviceName, int iCommMode, bool isNewDevice, DataTable dtDevice)
        {
            if (!StoreDeviceInfoToDB(iDeviceID, iCommMode, dtDevice))
                return false;
            if (!isNewDevice)
                return true;
            return clsCommon.SQLUpdateCommand("UPDATE device SET DeviceName = @name WHERE DeviceID = @iddevice",
                Params("@name", (sDeviceName ?? string.Empty).Trim(), "@iddevice", iDeviceID));
        }

        /// <summary>
        /// The dates of a device's trial. A trial can't be verified here (no device is taken for
        /// a trial), so there is no range: empty.
        /// </summary>
        public static string GetDeviceTrialDateRange(string sDeviceID)
        {
            return string.Empty;
        }

        /// <summary>
        /// The licence data a terminal reported for the device, decrypted. The stored data can't
        /// be verified here, so nothing is given out of it: empty.
        /// </summary>
        public static string GetDeviceActivationInfo_Decrypt(string sDeviceID, bool isShowError)
        {
            string sLicence = clsCommon.SQLGetSingleRecord("SELECT LicenseKey FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
            if (string.IsNullOrWhiteSpace(sLicence))
                return string.Empty;
            WriteErrorDebugFile("GetDeviceActivationInfo_Decrypt " + sDeviceID + ": licence data can't be verified");
            return string.Empty;
        }
    }
}
