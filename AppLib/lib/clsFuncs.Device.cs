using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Whether the address answers a ping within a second.</summary>
        public static bool IsDeviceConnected_ping(string sIPAddress)
        {
            if (string.IsNullOrWhiteSpace(sIPAddress))
                return false;
            try
            {
                using (Ping ping = new Ping())
                    return ping.Send(sIPAddress.Trim(), 1000).Status == IPStatus.Success;
            }
            catch (Exception ex)
            {
                WriteErrorDebugFile("IsDeviceConnected_ping " + sIPAddress + Environment.NewLine + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// This PC's IPv4 addresses, then its name; always at least two entries, so callers may
        /// compare an address with the first two.
        /// </summary>
        public static string[] GetCurrentPCIPAddress()
        {
            List<string> lstAddress = new List<string>();
            string sHostName = Dns.GetHostName();
            try
            {
                foreach (IPAddress ip in Dns.GetHostAddresses(sHostName))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork && !lstAddress.Contains(ip.ToString()))
                        lstAddress.Add(ip.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteErrorDebugFile("GetCurrentPCIPAddress" + Environment.NewLine + ex.Message);
            }
            lstAddress.Add(sHostName);
            while (lstAddress.Count < 2)
                lstAddress.Add(sHostName);
            return lstAddress.ToArray();
        }

        /// <summary>The reasons IsDeviceActivationValid_TrailCheck and the activation calls give for refusing.</summary>
        private const int ACTIVATION_NO_SERIAL = 1, ACTIVATION_BAD_KEY_FORM = 2, ACTIVATION_NOT_VERIFIED = 3, ACTIVATION_SERVER_REFUSED = 4;

        /// <summary>
        /// Checks a device's activation key against its serial number: 0 when valid, else the
        /// reason it is refused (1 no serial number, 2 a key not of three parts "xxx-xxx-xxx",
        /// 3 a key that can't be verified). No key can be verified here, so every key is refused;
        /// nothing is taken for a trial.
        /// </summary>
        public static int IsDeviceActivationValid_TrailCheck(string sSerialNo, string sActivationKey, string sLicenceData, bool isOfflineActivation, ref bool isTrial)
        {
            isTrial = false;
            if (string.IsNullOrWhiteSpace(sSerialNo))
                return ACTIVATION_NO_SERIAL;
            string[] arrKey = (sActivationKey ?? string.Empty).Split('-');
            if (arrKey.Length != 3 || Array.Exists(arrKey, s => s.Trim() == string.Empty))
                return ACTIVATION_BAD_KEY_FORM;
            return ACTIVATION_NOT_VERIFIED;
        }

        /// <summary>Whether the activation key is valid for the serial number (IsDeviceActivationValid_TrailCheck gives 0).</summary>
        public static bool IsDeviceActivationValid(string sSerialNo, string sActivationKey)
        {
            bool isTrial = false;
            return IsDeviceActivationValid_TrailCheck(sSerialNo, sActivationKey, string.Empty, false, ref isTrial) == 0;
        }

        /// <summary>Whether the activation key stored for the device is valid for its serial number.</summary>
        public static bool IsDeviceActivationValid(int iDeviceID, string sSerialNo)
        {
            return IsDeviceActivationValid(sSerialNo, GetDeviceActivationKey(iDeviceID.ToString()));
        }

        /// <summary>Whether the activation key of the device's row (DeviceID or iddevice, ActivationKey) in the table is valid for its serial number.</summary>
        public static bool IsDeviceActivationValid(DataTable dtActivation, object objDeviceID, string sSerialNo)
        {
            string sIDColumn = dtActivation == null ? null : dtActivation.Columns.Contains("DeviceID") ? "DeviceID" : dtActivation.Columns.Contains("iddevice") ? "iddevice" : null;
            if (sIDColumn == null || !dtActivation.Columns.Contains("ActivationKey"))
                return false;
            foreach (DataRow dr in dtActivation.Rows)
            {
                if (dr[sIDColumn].ToString() == Convert.ToString(objDeviceID))
                    return IsDeviceActivationValid(sSerialNo, dr["ActivationKey"].ToString());
            }
            return false;
        }

        /// <summary>Whether the device is activated: its stored key is valid for its stored serial number.</summary>
        public static bool IsValidDevice(int iDeviceID)
        {
            return IsDeviceActivationValid(iDeviceID, GetSerialNoByIdDevice(iDeviceID.ToString()));
        }

        /// <summary>
        /// Activates a device with the licence server. No licence server answers here, so the
        /// activation is refused: false, with the reason in iResult.
        /// </summary>
        public static bool ActivateDevice(int iDeviceID, string sSerialNo, string sConnectionType, string sMacAddress, string sFeatures, string sBrand, ref int iResult)
        {
            iResult = string.IsNullOrWhiteSpace(sSerialNo) ? ACTIVATION_NO_SERIAL : ACTIVATION_SERVER_REFUSED;
            return false;
        }

        /// <summary>
        /// Activates a device online with the licence server. No licence server answers here, so
        /// the activation is refused: false, with the reason in iErrorCode.
        /// </summary>
        public static bool OnlineActivateDevice(int iDeviceID, ref int iErrorCode)
        {
            iErrorCode = ACTIVATION_SERVER_REFUSED;
            return false;
        }

        /// <summary>The message of a device activation result (0 activated, else why it was refused).</summary>
        public static string GetActivationErrorCodeMsg(int iErrorCode)
        {
            switch (iErrorCode)
            {
                case 0: return PopulateMultilangual("Device has been successfully activated.");
                case ACTIVATION_NO_SERIAL: return PopulateMultilangual("The device has no serial number.");
                case ACTIVATION_BAD_KEY_FORM: return PopulateMultilangual("Invalid activation key.");
                case ACTIVATION_NOT_VERIFIED: return PopulateMultilangual("The activation key could not be verified.");
                case ACTIVATION_SERVER_REFUSED: return PopulateMultilangual("The activation server refused the activation.");
                default: return PopulateMultilangual("Activation failed.") + " (" + iErrorCode + ")";
            }
        }

        /// <summary>The message of a software activation result (0 activated, else why it was refused).</summary>
        public static string GetSoftwareActivationErrorCodeMsg(int iErrorCode)
        {
            if (iErrorCode == 0)
                return PopulateMultilangual("Software has been successfully activated.");
            return GetActivationErrorCodeMsg(iErrorCode);
        }

        /// <summary>
        /// Records one punch or door event that a device (or the terminal) took in the
        /// transaction log: the verify method, the check type (attendance state), the work code,
        /// the description and the transaction type as its status, and the card number when
        /// there is one.
        /// </summary>
        public static bool InsertDeviceTransactionLog(string sSerialNo, string sUserID, int iVerifyMethod, string sDateTime, int iAttState, int iWorkCode, string sDescription, string sCardNo, int iTAType)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object>
            {
                { "@serialno", sSerialNo ?? string.Empty }, { "@userid", sUserID ?? string.Empty }, { "@verifytype", iVerifyMethod },
                { "@logtime", clsCommon.ToDateTime(sDateTime) }, { "@checktype", iAttState }, { "@workcode", iWorkCode },
                { "@description", sDescription ?? string.Empty }, { "@status", iTAType }, { "@cardno", sCardNo }
            };
            if (sCardNo == null)
                return clsCommon.SQLUpdateCommand("INSERT INTO devicetransactionlog (serialno, userid, verifytype, logtime, checktype, workcode, description, status)" +
                                                  " VALUES (@serialno, @userid, @verifytype, @logtime, @checktype, @workcode, @description, @status)", dictParams);
            return clsCommon.SQLUpdateCommand("INSERT INTO devicetransactionlog (serialno, userid, verifytype, logtime, checktype, workcode, description, status, cardno)" +
                                              " VALUES (@serialno, @userid, @verifytype, @logtime, @checktype, @workcode, @description, @status, @cardno)", dictParams);
        }

        /// <summary>Records one punch or door event with no card number.</summary>
        public static bool InsertDeviceTransactionLog(string sSerialNo, string sUserID, int iVerifyMethod, string sDateTime, int iAttState, int iWorkCode, string sDescription, int iTAType)
        {
            return InsertDeviceTransactionLog(sSerialNo, sUserID, iVerifyMethod, sDateTime, iAttState, iWorkCode, sDescription, null, iTAType);
        }
        /// <summary>
        /// Whether the serial number is one of the trial serials that register without a key.
        /// No serial is known here as a trial serial, so none is: the activation check stays in force.
        /// </summary>
        public static bool IsTrialSerialNo(string sSerialNo)
        {
            return false;
        }

        /// <summary>
        /// Activates the health check with the licence server. No licence server answers here, so
        /// the activation is refused: false, with the reason in iErrorCode.
        /// </summary>
        public static bool ActivateHealthCheck(string sHardwareID, string sProductKey, ref int iErrorCode)
        {
            iErrorCode = string.IsNullOrWhiteSpace(sProductKey) ? ACTIVATION_BAD_KEY_FORM : ACTIVATION_SERVER_REFUSED;
            return false;
        }

        /// <summary>
        /// Checks a health-check licence: 0 when valid, else the reason it is refused (2 a key not
        /// of three parts, 3 a key that can't be verified). No key can be verified here, so every
        /// key is refused.
        /// </summary>
        public static int HealthCheck_IsValidActivationKey(string sProductKey, string sActivationKey, string sHardwareID, string sEdition, string sType)
        {
            string[] arrKey = (sActivationKey ?? string.Empty).Split('-');
            if (arrKey.Length != 3 || Array.Exists(arrKey, s => s.Trim() == string.Empty))
                return ACTIVATION_BAD_KEY_FORM;
            return ACTIVATION_NOT_VERIFIED;
        }

        /// <summary>This PC's hardware ID: the MD5 (upper case) of its name and the address of its first network card.</summary>
        public static string HealthCheck_GetHardwareID()
        {
            string sMac = string.Empty;
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.GetPhysicalAddress().GetAddressBytes().Length > 0)
                    {
                        sMac = nic.GetPhysicalAddress().ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorDebugFile("HealthCheck_GetHardwareID" + Environment.NewLine + ex.Message);
            }
            return core.FTEncryption.MD5_Hash(Environment.MachineName + sMac).ToUpperInvariant();
        }
    }
}
