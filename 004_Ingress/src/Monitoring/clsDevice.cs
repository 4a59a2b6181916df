namespace Ingress.Monitoring
{
    /// <summary>How the monitoring centre reaches a door's device and reads its state.</summary>
    internal static class clsDevice
    {
        /// <summary>
        /// Connects to the device at the address; gives its machine number (0 when it can't be
        /// reached) and the connection, whose type (1: a door terminal) says how its state is read.
        /// </summary>
        public static int EstablishTCPPortConnection(string sIPAddress, int nPort, out int typeCode, out MonitorDevice sdk)
        {
            typeCode = 1;
            sdk = new MonitorDevice(0, "0", string.Empty, nPort, string.Empty, 0, 0, 1, 0, sIPAddress, string.Empty, string.Empty);
            sdk.ConnectThread(null);
            return sdk.Connected ? sdk.GetMachineNumber() : 0;
        }

        /// <summary>The device's state (1 normal, 3 door open); -2 when it can't be read.</summary>
        public static int GetDeviceStatus(MonitorDevice sdk, bool isFirstTry)
        {
            if (sdk == null || !sdk.Connected) return -2;
            return sdk.GetDoorOpened() ? 3 : 1;
        }
    }
}
