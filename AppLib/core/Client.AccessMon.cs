using System.Collections.Generic;
using AppLib.lib;

namespace AppLib.core
{
    public static partial class Client
    {
        // The door values of a user's authorisation on a door controller (door 1 to 4 as bits).
        public const string SDK_Login1 = "1";
        public const string SDK_Login2 = "2";
        public const string SDK_Login3 = "4";
        public const string SDK_Login4 = "8";

        /// <summary>
        /// Stores a new device (address, URL, port, serial port, baud rate, name, communication
        /// mode, comm key, machine number), gives its new ID, and the server request ADDDEVICE for
        /// it; clsConst.NoCommError when it could not be stored.
        /// </summary>
        public static string Client_AddDevice(object ipAddress, object url, object port, object serialPort, object baudrate, object deviceName,
            object commMode, object commKey, object machineNo, ref int idDevice)
        {
            Dictionary<string, object> p = new Dictionary<string, object>
            {
                { "@ip", ipAddress?.ToString() ?? string.Empty }, { "@url", url?.ToString() ?? string.Empty }, { "@port", clsCommon.ToInt(port) },
                { "@serial", serialPort?.ToString() ?? string.Empty }, { "@baud", clsCommon.ToInt(baudrate) }, { "@name", deviceName?.ToString() ?? string.Empty },
                { "@mode", clsCommon.ToInt(commMode) }, { "@key", commKey?.ToString() ?? string.Empty }, { "@machine", clsCommon.ToInt(machineNo) }
            };
            if (!clsCommon.SQLUpdateCommand("INSERT INTO device (IPAddress, URL, Port, SerialPort, Baudrate, DeviceName, CommMode, CommKey, MachineNo) " +
                "VALUES (@ip, @url, @port, @serial, @baud, @name, @mode, @key, @machine)", p))
                return clsConst.NoCommError;
            idDevice = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(DeviceID) FROM device WHERE DeviceName = @name", p));
            return Request("ADDDEVICE", idDevice, ipAddress, port, commMode, commKey, machineNo);
        }
    }
}
