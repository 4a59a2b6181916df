using System;
using System.Data;
using System.IO;
using AppLib.model;
using zkemkeeper;

namespace AppLib.lib
{
    public static partial class clsCommon
    {
        /// <summary>
        /// Connects the terminal SDK by the communication mode of the device screens: 0 TCP/IP
        /// (address and port; also through port forwarding), 1 RS232/RS485 (COM port, machine
        /// number, baud rate), 4 USB. The communication key is set first when it isn't 0.
        /// </summary>
        private static bool ZkemConnect(CZKEMClass axCZKEM, string ipAddress, int port, int comPort, int machineNo, int baudrate, int commKey, int communicationMode, bool isPortForward)
        {
            if (commKey != 0) axCZKEM.SetCommPassword(commKey);
            if (communicationMode == 0 || isPortForward) return axCZKEM.Connect_Net(ipAddress, port);
            if (communicationMode == 1) return axCZKEM.Connect_Com(comPort, machineNo == 0 ? 1 : machineNo, baudrate);
            if (communicationMode == 4) return axCZKEM.Connect_USB(machineNo == 0 ? 1 : machineNo);
            return false;
        }

        /// <summary>
        /// The operation log of a terminal: a row per entry with its time, the administrator,
        /// the operation and its four parameters (seven columns, in that order). Empty when the
        /// terminal can't be reached.
        /// </summary>
        public static DataTable ZkemGetDeviceOpLog(string ipAddress, int port, int comPort, int machineNo, int baudrate, int commKey, int communicationMode, bool isPortForward)
        {
            DataTable dt = new DataTable();
            foreach (string column in new[] { "OpTime", "Admin", "Operation", "Param1", "Param2", "Param3", "Param4" })
                dt.Columns.Add(column);
            CZKEMClass axCZKEM = new CZKEMClass();
            if (!ZkemConnect(axCZKEM, ipAddress, port, comPort, machineNo, baudrate, commKey, communicationMode, isPortForward)) return dt;
            try
            {
                int number = machineNo == 0 ? 1 : machineNo;
                axCZKEM.EnableDevice(number, false);
                if (axCZKEM.ReadSuperLogData(number))
                {
                    int tMachine = 0, admin = 0, p4 = 0, p1 = 0, p2 = 0, op = 0, p3 = 0, year = 0, month = 0, day = 0, hour = 0, minute = 0;
                    while (axCZKEM.GetSuperLogData(number, ref tMachine, ref admin, ref p4, ref p1, ref p2, ref op, ref p3, ref year, ref month, ref day, ref hour, ref minute))
                    {
                        string time = new DateTime(year, month, day, hour, minute, 0).ToString(DateFormatOdbc);
                        dt.Rows.Add(time, admin.ToString(), op.ToString(), p1.ToString(), p2.ToString(), p3.ToString(), p4.ToString());
                    }
                }
                axCZKEM.EnableDevice(number, true);
            }
            finally
            {
                axCZKEM.Disconnect();
            }
            return dt;
        }

        /// <summary>Turns off the alarm of a terminal; true when the terminal took the command.</summary>
        public static bool ZkemTurnOffAlarm_H2i(string ipAddress, int port, int comPort, int machineNo, int baudrate, int commKey, int communicationMode, bool isPortForward)
        {
            CZKEMClass axCZKEM = new CZKEMClass();
            if (!ZkemConnect(axCZKEM, ipAddress, port, comPort, machineNo, baudrate, commKey, communicationMode, isPortForward)) return false;
            try
            {
                return axCZKEM.TurnOffAlarm(machineNo == 0 ? 1 : machineNo);
            }
            finally
            {
                axCZKEM.Disconnect();
            }
        }

        /// <summary>
        /// The maker and serial number of a key lock. Given an IP address, the terminal there is
        /// asked (port 4370). Given a key file ("Victory.lic", "ZlemSecuVal.dat") there is no
        /// reading here that can verify it, so it gives null like an unreadable key: nothing
        /// passes unverified. Null when nothing could be read.
        /// </summary>
        public static Keylock GetKeyLockInfo(string source)
        {
            if (string.IsNullOrWhiteSpace(source) || File.Exists(source) || !IsIP(source.Trim())) return null;
            CZKEMClass axCZKEM = new CZKEMClass();
            if (!axCZKEM.Connect_Net(source.Trim(), 4370)) return null;
            try
            {
                string vendor = string.Empty;
                if (!axCZKEM.GetSerialNumber(1, out string serialNo) || string.IsNullOrEmpty(serialNo)) return null;
                axCZKEM.GetVendor(ref vendor);
                return new Keylock { Manufacturer = vendor, SerialNo = serialNo };
            }
            finally
            {
                axCZKEM.Disconnect();
            }
        }

    }
}
