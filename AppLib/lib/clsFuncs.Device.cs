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
                return 1;
            string[] arrKey = (sActivationKey ?? string.Empty).Split('-');
            if (arrKey.Length != 3 || Array.Exists(arrKey, s => s.Trim() == string.Empty))
                return 2;
            return 3;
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
    }
}
