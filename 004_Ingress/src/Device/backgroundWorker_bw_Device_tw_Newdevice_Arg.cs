using System.ComponentModel;
using System.Data;
using AppLib.lib;

namespace Ingress.Device
{
    /// <summary>
    /// pnlDevice.GetDeviceInfo's worker and its values: reads the terminal's information on the
    /// worker thread (a TCP/IP terminal without port forwarding must answer a ping first), as
    /// wBatchDeviceUpdate.GetDeviceInfo does; dtData holds the result, null when nothing was read.
    /// </summary>
    public class backgroundWorker_bw_Device_tw_Newdevice_Arg
    {
        public int communicationmode;
        public string portforwarding;
        public string ipaddress;
        public int port;
        public string serialport;
        public string Baudrate;
        public string commkey;
        public int machineno;
        public DataTable dtData;
        public bool isConnected;
        public bool bIsPortForwarding;

        public void backgroundWorker_bw_Device_tw_Newdevice_DoWork(object sender, DoWorkEventArgs args)
        {
            if (communicationmode == 0)
            {
                if (portforwarding == "No")
                {
                    if (!clsFuncs.IsDeviceConnected_ping(ipaddress))
                        isConnected = false;
                }
                else
                {
                    bIsPortForwarding = true;
                }
            }

            if (isConnected)
                args.Result = clsFuncs.GetDeviceInfoFromTerminal(ipaddress, port, serialport, Baudrate, communicationmode, commkey, machineno, bIsPortForwarding, false, false);
        }

        public void backgroundWorker_bw_Device_tw_Newdevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            dtData = args.Result as DataTable;
        }
    }
}
