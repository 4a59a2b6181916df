using AppLib.lib;

namespace Ingress.Hardware
{
    internal partial class ZKDevice
    {
        /// <summary>
        /// Connects to the terminal (over the network or its serial port, as its communication
        /// mode says), then reads its door settings and starts the door state and connection
        /// checks; a failed connection leaves it disconnected.
        /// </summary>
        private void ConnectDevice()
        {
            if (isConnected || isReconnecting)
                return;
            isReconnecting = true;
            try
            {
                if (checkOnline && !portForwarding && communicationMode == 0 && !IsDeviceAvailable())
                    return;
                if (zkem == null)
                    zkem = new zkemkeeper.CZKEMClass();
                zkem.SetCommPassword(clsCommon.ToInt(commPassword));
                isConnected = communicationMode == 0
                    ? zkem.Connect_Net(ipAddress, port)
                    : zkem.Connect_Com(comPort, machineNumber, baudRate);
                if (!isConnected)
                    return;
                closeConnection = false;
                InitializeDoorInfo();
                StartDoorStateTimer();
                StartConnectionTimer();
            }
            finally
            {
                isReconnecting = false;
            }
        }

        /// <summary>The terminal's side of the disconnection; the library is let go when the program closes it.</summary>
        private void DisconnectTerminal(bool blnLibByApplication)
        {
            zkem?.Disconnect();
            isConnected = false;
            if (blnLibByApplication)
                zkem = null;
        }
    }
}
