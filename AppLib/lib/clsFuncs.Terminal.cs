using System;
using System.Net.Sockets;
using AppLib.model;
using zkemkeeper;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Connects the terminal SDK to a device by its communication mode: 0 TCP/IP (address and
        /// port), 1 RS232/RS485 (COM port, machine number, baud rate), 3 RS232 through the
        /// installed driver (its COM port and baud rate), 4 USB. The communication key is set
        /// first when it isn't 0. True when connected.
        /// </summary>
        public static bool ConnectDevice(CZKEMClass axCZKEM, DeviceInfo objDevice)
        {
            if (axCZKEM == null || objDevice == null)
                return false;
            try
            {
                int iCommKey = clsCommon.ToInt(objDevice.CommKey);
                if (iCommKey != 0)
                    axCZKEM.SetCommPassword(iCommKey);
                int iMachineNo = objDevice.MachineNo == 0 ? 1 : objDevice.MachineNo;
                switch (objDevice.CommunicationMode)
                {
                    case 0:
                        string sAddress = FirstNotEmpty(objDevice.IPAddress, objDevice.IpAddress, objDevice.IPaddress, objDevice.IP);
                        return axCZKEM.Connect_Net(sAddress, objDevice.Port == 0 ? objDevice.PortNo : objDevice.Port);
                    case 1:
                        int iComPort = GetDeviceComPortBySerialPort(FirstNotEmpty(objDevice.ComPort, objDevice.SerialPort));
                        return axCZKEM.Connect_Com(iComPort == 0 ? objDevice.COMPort : iComPort, iMachineNo, objDevice.Baudrate);
                    case 3:
                        int iBaudRate = 0, iCommPort = 0;
                        return clsCommon.GetZkem_USBCommPortInfo(ref iBaudRate, ref iCommPort) && axCZKEM.Connect_Com(iCommPort, iMachineNo, iBaudRate);
                    case 4:
                        return axCZKEM.Connect_USB(iMachineNo);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog("AppLib", "clsFuncs", "ConnectDevice", ex.Message);
            }
            return false;
        }

        private static string FirstNotEmpty(params string[] arrValues)
        {
            foreach (string sValue in arrValues)
            {
                if (!string.IsNullOrWhiteSpace(sValue))
                    return sValue.Trim();
            }
            return string.Empty;
        }

        /// <summary>Whether the stored device can be connected to now (it is disconnected again at once).</summary>
        public static bool CheckIsDeviceSuccessConnect(int iDeviceID)
        {
            CZKEMClass axCZKEM = new CZKEMClass();
            if (!ConnectDevice(axCZKEM, GetDeviceInfo(iDeviceID)))
                return false;
            axCZKEM.Disconnect();
            return true;
        }

        /// <summary>Whether a device's port takes a TCP connection within two seconds.</summary>
        public static bool IsDeviceConnected(string sIPAddress, int iPort, bool isPortForwarding)
        {
            if (string.IsNullOrWhiteSpace(sIPAddress))
                return false;
            try
            {
                using (TcpClient tcp = new TcpClient())
                {
                    IAsyncResult result = tcp.BeginConnect(sIPAddress.Trim(), iPort, null, null);
                    bool isConnected = result.AsyncWaitHandle.WaitOne(2000) && tcp.Connected;
                    if (isConnected)
                        tcp.EndConnect(result);
                    return isConnected;
                }
            }
            catch (Exception ex)
            {
                WriteErrorDebugFile("IsDeviceConnected " + sIPAddress + ":" + iPort + Environment.NewLine + ex.Message);
                return false;
            }
        }

        /// <summary>The version of the terminal SDK the programs use.</summary>
        public static string GetSDKVersion()
        {
            return typeof(CZKEMClass).Assembly.GetName().Version.ToString();
        }

        /// <summary>Whether the maker a terminal reports is one whose devices the software works with (clsConst.DeviceVendor).</summary>
        public static bool IsManufacturerDevice(string sManufacturer)
        {
            string sName = (sManufacturer ?? string.Empty).Trim();
            if (sName == string.Empty)
                return false;
            foreach (string sVendor in Enum.GetNames(typeof(clsConst.DeviceVendor)))
            {
                if (sName.IndexOf(sVendor, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }
            return false;
        }

        /// <summary>Whether the model is a TA500 terminal (which keeps no users for the software to send or read).</summary>
        public static bool IsTA500Device(string sModel)
        {
            return (sModel ?? string.Empty).IndexOf("TA500", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
