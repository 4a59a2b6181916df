/*
 * Queries a networked device through the zkemkeeper COM client for its model, serial number,
 * vendor and two network options, and exposes the results as read-only properties. The constructor
 * only records host and port and blanks the text fields, and nothing touches the network until
 * Connect runs. Connect sets the public connected flag and fills the fields, so the properties
 * belong after it returns; they stay blank when the device is unreachable or its model is
 * rejected.
 */
using System;
using System.Linq;

namespace Ingress
{
    public class Zkemkeeper_GetDeviceInfo
    {
        /// <summary>
        /// Outcome of the last Connect: false after construction, after any exception, and whenever
        /// ValidateIngressus rejects the model.
        /// </summary>
        public bool connected;
        protected string sHostname;
        protected int iPort;
        private string serialNo;
        private string subnet;
        private string gateway;
        private string model;
        private string manufacturer;

        /// <summary>
        /// Blank strings let callers read every property before Connect without null checks.
        /// </summary>
        public Zkemkeeper_GetDeviceInfo(string ip, int port)
        {
            connected = false;
            serialNo = "";
            subnet = "";
            gateway = "";
            model = "";
            manufacturer = "";
            sHostname = ip;
            iPort = port;
        }

        public void Connect()
        {
            try
            {
                zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();
                // A host that does not answer the ping gets no device calls, and connected stays
                // false.
                if (AppLib.lib.clsFuncs.IsDeviceConnected_ping(sHostname))
                {
                    // Only port 4370 gets a raw TCP socket probe first; any other port goes
                    // straight to Connect_Net.
                    if (iPort == 4370)
                    {
                        System.Net.Sockets.TcpClient tcpc = null;
                        try
                        {
                            tcpc = new System.Net.Sockets.TcpClient(sHostname, iPort);
                            tcpc.Close();
                            connected = true;
                        }
                        catch
                        {
                            connected = false;
                        }

                        // If 4370 refused the socket, 4368 is tried; success on either counts as
                        // reachable, yet Connect_Net below still uses iPort.
                        if (!connected)
                        {
                            try
                            {
                                tcpc = new System.Net.Sockets.TcpClient(sHostname, 4368);
                                tcpc.Close();
                                connected = true;
                            }
                            catch
                            {
                                connected = false;
                            }
                        }
                        tcpc = null;

                        if (connected)
                        {
                            // The probe result is dropped here so that connected reflects only the
                            // outcome of Connect_Net.
                            connected = false;
                            connected = axCZKEM1.Connect_Net(sHostname, iPort);
                            if (connected)
                            {
                                int idwErrorCode = 1;
                                axCZKEM1.GetProductCode(idwErrorCode, out model);
                                // Serial, vendor and options are read only for models that pass
                                // the check; a rejected model leaves those fields blank and
                                // connected false.
                                if (ValidateIngressus())
                                {
                                    axCZKEM1.GetSerialNumber(idwErrorCode, out serialNo);

                                    axCZKEM1.GetVendor(ref manufacturer);

                                    axCZKEM1.GetSysOption(idwErrorCode,"IPAddress", out gateway);
                                    axCZKEM1.GetSysOption(idwErrorCode, "NetMask", out subnet);
                                }
                                // Runs for rejected models too, closing the session that
                                // Connect_Net opened.
                                axCZKEM1.Disconnect();
                            }
                        }
                    }
                    else        //Other model
                    {
                        // Same sequence as the 4370 branch, minus the socket probe.
                        connected = axCZKEM1.Connect_Net(sHostname, iPort);
                        if (connected)
                        {
                            int idwErrorCode = 1;
                            axCZKEM1.GetProductCode(idwErrorCode, out model);
                            if (ValidateIngressus())
                            {
                                axCZKEM1.GetSerialNumber(idwErrorCode, out serialNo);

                                axCZKEM1.GetVendor(ref manufacturer);

                                axCZKEM1.GetSysOption(idwErrorCode, "IPAddress", out gateway);
                                axCZKEM1.GetSysOption(idwErrorCode, "NetMask", out subnet);
                            }
                            axCZKEM1.Disconnect();
                        }
                    }
                }
                else
                {
                    connected = false;
                }
            }
            catch
            {
                // Any exception, including failure to create the COM object, ends here with
                // connected false and nothing rethrown to the caller.
                connected = false;
            }
        }

        /// <summary>
        /// Rejects listed models by substring match and clears connected as a side effect, which is
        /// how Connect reports them as failures.
        /// </summary>
        protected bool ValidateIngressus()
        {
            string sCpu = model.Trim().ToLower();
            // Example: product code " CPU X938 " trims and lowercases to "cpu x938", becomes "
            // x938" once "cpu" is removed, and matches the first check.
            sCpu = sCpu.Replace("cpu", "");
            if (sCpu.Contains("x938"))
            {
                connected = false;
                return false;
            }
            else if (sCpu.Contains("h3l50"))
            {
                connected = false;
                return false;
            }
            return true;
        }

        public string SerialNo
        {
            get
            {
                return this.serialNo;
            }
        }

        public string Manufacturer
        {
            get
            {
                return this.manufacturer;
            }
        }

        public string Gateway
        {
            get
            {
                return this.gateway;
            }
        }

        public string Subnet
        {
            get
            {
                return this.subnet;
            }
        }

        public string Model
        {
            get
            {
                return this.model;
            }
        }

        public string IPAddress
        {
            get
            {
                return this.sHostname;
            }
        }

        public string Port
        {
            get
            {
                // Converts the stored port to text, so 4370 gives "4370".
                return "" + this.iPort + "";
            }
        }
    }
}
