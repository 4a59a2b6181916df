using System;
using System.Data;
using Ingress.Hardware;

namespace Ingress.Monitoring
{
    /// <summary>
    /// A door device that the monitoring centre connects to and watches (winMonitor names it also
    /// DeviceConnectionHost.DeviceConnection): the terminal connection of ZKDevice, which reports
    /// the door's events to the window, with the door, camera and remote-command state the window
    /// keeps for it.
    /// </summary>
    internal class MonitorDevice : ZKDevice
    {
        public MonitorDevice(int nDeviceType, string sConnectionType, string sSerialNumber, int nPort, string sUser, int nPassword, int nIsChinese, int nMachineNumber, int nCommPassword, string sIPAddress, string sSubnetMask, string sGateway)
            : base(0, sSerialNumber, sIPAddress, nPort, string.Empty, 0, nMachineNumber, 0, AppLib.lib.clsCommon.ToInt(sConnectionType), nCommPassword.ToString(), string.Empty, string.Empty)
        {
        }

        public winMonitor main
        {
            get { return GetMonitorForm(); }
            set { SetMonitorForm(value); }
        }

        /// <summary>The camera of the door, which the device's events carry.</summary>
        public string IDCam
        {
            get { return GetDaylightSavingTime(); }
            set { SetDaylightSavingTime(value); }
        }

        public string DeviceAttribute => IDCam;

        /// <summary>The device's row (name, serial number, ID) that its events are logged with.</summary>
        public DataRow drCam
        {
            get { return GetDeviceRow(); }
            set { SetDeviceRow(value); }
        }

        public DataRow GetSN() => GetDeviceRow();

        public bool DeviceOpenDoor { get; set; }
        public bool IsOnAlarm { get; set; }
        public bool IsReceivedCloseDoor { get; set; }
        public DateTime CloseDoorTime { get; set; }

        /// <summary>Connects and starts watching the door.</summary>
        public void cRealTime() => ConnectThread(null);

        public bool GetDeviceAlarmStatus() => IsOnAlarm;

        public bool GetDoorMagStatus() => GetDoorOpened();

        public void CancelAlarm()
        {
            TurnOffAlarm();
            IsOnAlarm = false;
        }

        public void Stop(bool blnLibByApplication) => SetCheckOnline(false);

        public void Disconnect() => Disconnect(true);
    }
}
