/*
 * Carries a device's connection and sync state: identity, network and serial communication
 * settings, door count and status flags. Values are plain properties with no checks between them.
 */
namespace AppLib.model
{
    public class ObjDeviceSync
    {
        public string AcInfo { get; set; }
        public string ActivationKey { get; set; }
        public string Baudrate { get; set; }
        public string Communication { get; set; }
        public string CommunicationDesc { get; set; }
        /// <summary>
        /// CommunicationMode is an int, while Communication and CommunicationDesc are strings;
        /// nothing here keeps them in step.
        /// </summary>
        public int CommunicationMode { get; set; }
        public string ComPort { get; set; }
        public string ControllerFlag { get; set; }
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }
        public string Door { get; set; }
        public int DoorCount { get; set; }
        public string dStatus { get; set; }
        public int EnabledFlag { get; set; }
        public string IPAddress { get; set; }
        public bool IsRestart { get; set; }
        public bool IsValidDevice { get; set; }
        public bool NeedRestartDevice { get; set; }
        /// <summary>
        /// NewIPAddress is separate from IPAddress, so an old and a new address can be held at
        /// once.
        /// </summary>
        public string NewIPAddress { get; set; }
        public string Port { get; set; }
        public string PortForwarding { get; set; }
        public string SN { get; set; }
        /// <summary>
        /// status and dStatus are strings and StatusFlag is an int, and each is stored on its own.
        /// </summary>
        public string status { get; set; }
        public int StatusFlag { get; set; }
    }
}
