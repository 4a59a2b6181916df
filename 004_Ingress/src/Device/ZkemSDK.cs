/*
 * Drives one terminal through a single zkemkeeper CZKEMClass object. The constructor only stores
 * the connection settings, and Connect opens the link by port type and records the outcome in
 * Connected. Every terminal action checks Connected before it calls the SDK, so Connect must
 * succeed before any action does anything. DisconnectDevice or DisposeObject ends the link and
 * clears Connected.
 */
using System;
using AppLib.lib;
using zkemkeeper;

namespace Ingress.Device
{
    /// <summary>
    /// One terminal reached through zkemkeeper: connects by the terminal's port type (0 network,
    /// 1 COM port, 3 USB-attached serial port, 4 USB) and runs the terminal actions of the device
    /// panel on it.
    /// </summary>
    public class ZkemSDK
    {
        /// <summary>
        /// Each instance creates its own SDK object, and every call below goes through it, so two
        /// instances never share a connection.
        /// </summary>
        private readonly CZKEMClass zkem = new CZKEMClass();
        private readonly int machineNumber, tcpPort, portType, comTcpPort, baudRate;
        private readonly string serialNumber, ipAddress, comPort, commKey;

        public bool Connected { get; private set; }

        public ZkemSDK(int machineNumber, string serialNumber, string ipAddress, int tcpPort, string comPort, int portType,
                       int comTcpPort, int baudRate, string commKey)
        {
            this.machineNumber = machineNumber;
            this.serialNumber = serialNumber;
            this.ipAddress = ipAddress;
            this.tcpPort = tcpPort;
            this.comPort = comPort;
            this.portType = portType;
            this.comTcpPort = comTcpPort;
            this.baudRate = baudRate;
            this.commKey = commKey;
        }

        public bool Connect()
        {
            // A key that converts to a nonzero number is set as the communication password before
            // the connection is attempted. A key that converts to zero sets no password.
            if (clsCommon.ToInt(commKey) != 0)
                zkem.SetCommPassword(clsCommon.ToInt(commKey));

            // Port types other than 0, 1, 3 and 4 match no branch, so Connected is not assigned
            // and keeps whatever value it had before.
            if (portType == 0)
                Connected = zkem.Connect_Net(ipAddress, tcpPort);
            else if (portType == 1)
                Connected = zkem.Connect_Com(clsCommon.ToInt(comPort), machineNumber, baudRate);
            else if (portType == 4)
                Connected = zkem.Connect_USB(machineNumber);
            else if (portType == 3)
            {
                // For type 3, the COM port number and baud rate come from GetZkem_USBCommPortInfo,
                // not from the stored comPort and baudRate. If that call returns false, no
                // connection is tried and Connected keeps its previous value.
                int usbBaudRate = 0, usbPortNo = 0;
                if (clsCommon.GetZkem_USBCommPortInfo(ref usbBaudRate, ref usbPortNo))
                    Connected = zkem.Connect_Com(usbPortNo, machineNumber, usbBaudRate);
            }
            return Connected;
        }

        // DataFlag 5 is everything the terminal holds.
        public bool ClearAllDeviceData() { return Connected && zkem.ClearData(machineNumber, 5); }

        /// <summary>
        /// Like every action here, this returns false without calling the SDK whenever Connected is
        /// false.
        /// </summary>
        public bool ClearAllDeviceAdmin() { return Connected && zkem.ClearAdministrators(machineNumber); }

        public bool ClearAllTransaction() { return Connected && zkem.ClearGLog(machineNumber); }

        public bool PowerOffDevice() { return Connected && zkem.PowerOffDevice(machineNumber); }

        public bool RebootTerminal() { return Connected && zkem.RestartDevice(machineNumber); }

        public bool SyncDeviceDatetime() { return Connected && zkem.SetDeviceTime(machineNumber); }

        public void DisconnectDevice()
        {
            // Disconnect is called only when a connection was recorded, and Connected is reset
            // either way, so calling this twice is harmless.
            if (Connected)
                zkem.Disconnect();
            Connected = false;
        }

        public void DisposeObject()
        {
            DisconnectDevice();
        }
    }
}
