/*
 * Startup helpers for the desktop client fill the shared clsConst and SystemSettings statics from
 * the product version and from the server. They read the server host and port from a two-line file
 * whose path is named in Server.config. With these, they ask the server over TCP for the database
 * connection settings or for its clock. Each network call rereads Server.config, resolves a host
 * name to an address, pings first when ByPass is set, then sends an ASCII request and gathers the
 * ASCII reply. In the configuration and network members, failures are logged or swallowed and
 * become empty, false or minimum-value results. The remaining members are independent lookup and
 * formatting helpers that do not touch the network.
 */
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.XtraEditors;
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace AppBootstrap
{
    internal class StartupHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitializeAppConstants()
        {
            // Any failure, such as a version with fewer than three dot-separated parts, is
            // swallowed; constants assigned before the failing line stay set and later ones stay
            // unchanged.
            try
            {
                string sFullVersion = Application.ProductVersion;
                clsConst.Application_NameServer = "brasarix";
                clsConst.Application_FullVersion = sFullVersion;
                clsConst.Application_Name = "BRASARIX";
                clsConst.Application_DBName = "BRASARIX";

                string[] sOfVersion = sFullVersion.Split('.');

                clsConst.Application_Version = "Brasarix Version " + sOfVersion[0] + "." + sOfVersion[1];
                clsConst.Application_Version_Display = "Brasarix Version " + sOfVersion[0] + "." + sOfVersion[1] + "-" + sOfVersion[2];

                // SoftwareName is built from the clsConst values set just above, so these lines
                // must stay after them.
                SystemSettings.SoftwareName = clsConst.Application_Name + " - " + clsConst.Application_Version_Display;
                SystemSettings.AppVersion = sFullVersion;
            }
            catch { /*Ignored*/ }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string[] ReadSettingPair(string xFilePath)
        {
            FileStream clsFS = null; StreamReader clsSR = null;
            string[] xResult = new string[2];
            try
            {
                if (File.Exists(xFilePath))
                {
                    // FileShare.ReadWrite lets the file be opened while another process holds it
                    // open for writing.
                    clsFS = new FileStream(xFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    clsSR = new StreamReader(clsFS);
                    var line = string.Empty; int ctr = 0;
                    while ((line = clsSR.ReadLine()) != null)
                    {
                        if (ctr < 2)
                        {
                            string[] strSplit = line.Split('=');
                            // Only element 1 of the split is kept, so "a=b=c" yields "b"; a line
                            // with no '=' throws here, and the catch then returns two empty
                            // strings.
                            xResult[ctr] = strSplit[1];
                        }
                        ctr++;
                    }
                }
                else
                {
                    // A missing file yields two empty strings, while an existing file with fewer
                    // than two lines leaves the unfilled entries null.
                    xResult[0] = "";
                    xResult[1] = "";
                    clsFuncs.WriteErrorDebugFile("Server configuration file not found. Please re-install application.");
                }
                return xResult;
            }
            catch (Exception ex) { clsFuncs.WriteErrorDebugFile("ReadServerSettings" + Environment.NewLine + ex.ToString());
                xResult[0] = ""; xResult[1] = "";
                return xResult;
            }
            finally { if (clsSR != null) { clsSR.Close(); clsSR.Dispose(); } if (clsFS != null) { clsFS.Close(); clsFS.Dispose(); } }
        }

        /// <summary>
        /// Asks the configured server for the database settings and stores the reply in
        /// SystemSettings.ConnectionString and SystemSettings.Database. xIsLocal is only ever set
        /// to true here, so the caller's starting value survives when the server is remote or an
        /// error comes first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadDatabaseConfig(ref bool xIsLocal)
        {
            System.Net.Sockets.TcpClient clsClient = null; System.Net.Sockets.NetworkStream clsNS = null;
            var ipAdd = string.Empty; int portNum = 0;
            try
            {
                // Server.config is opened from the startup folder, and its ServerSettings value is
                // the path of the host and port file read by ReadSettingPair.
                var map = new ExeConfigurationFileMap { ExeConfigFilename = SystemSettings.StartupPath + "Server.config" };
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

                string[] strSettings = ReadSettingPair(configuration.AppSettings.Settings["ServerSettings"].Value);

                ipAdd = strSettings[0]; portNum = clsCommon.ToInt(strSettings[1]);

                // A host name is resolved to an address because IPAddress.Parse below accepts only
                // literal addresses.
                if (!clsCommon.IsIP(ipAdd))
                    ipAdd = clsCommon.GetIpAddressByURL(ipAdd);

                // When ByPass is true the server is pinged first, and an unreachable host ends the
                // method with the settings left untouched.
                if (clsCommon.ToBoolean(configuration.AppSettings.Settings["ByPass"].Value) == true)
                {
                    if (!clsFuncs.IsDeviceConnected_ping(ipAdd))
                    {
                        clsFuncs.WriteErrorDebugFile("Failed to connect with address: " + ipAdd);
                        return;
                    }
                }

                // The server counts as local when it is the loopback address, "localhost" in any
                // letter case, or either of the first two addresses returned for this PC.
                string[] strPCAddresses = clsFuncs.GetCurrentPCIPAddress(); if (ipAdd.Equals("127.0.0.1") || ipAdd.ToUpper().Equals("LOCALHOST") || ipAdd.Equals(strPCAddresses[0]) || ipAdd.Equals(strPCAddresses[1])) { 
                    xIsLocal = true;
                }

                clsClient = new System.Net.Sockets.TcpClient();
                var serverEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipAdd), portNum);

                // Connect failures, like the parse failures above, fall to the catch, which only
                // logs the address.
                clsClient.Connect(serverEndPoint);
                clsNS = clsClient.GetStream(); if (clsNS != null)
                {
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    byte[] byteToSend = asciiEncoding.GetBytes(Client.Client_RequestDBConfig());
                    clsNS.Write(byteToSend, 0, byteToSend.Length);
                    clsNS.Flush(); if (clsNS.CanRead)
                    {
                        byte[] readBuffer = new byte[1024]; StringBuilder datasentBytes = new StringBuilder();
                        int bytesRead = 0;
                        // The loop keeps reading while bytes are waiting or the reply is not yet
                        // complete, and stops when the server closes the connection; each read
                        // waits at most 30 seconds (30000 ms).
                        do
                        {
                            // An expired ReadTimeout throws, and the catch turns that into the
                            // logged connection failure.
                            clsNS.ReadTimeout = 30000;
                            bytesRead = clsNS.Read(readBuffer, 0, readBuffer.Length);
                            datasentBytes.AppendFormat("{0}", Encoding.ASCII.GetString(readBuffer, 0, bytesRead));
                        }
                        while (bytesRead > 0 && (clsNS.DataAvailable == true || !IsCompleteConfigReply(datasentBytes.ToString())));
                        // A reply that converts to the number 13 is stored literally as the
                        // connection string "13" with DatabaseType.None instead of being
                        // decrypted.
                        if (clsCommon.ToInt(datasentBytes.ToString()) == 13)
                        {
                            SystemSettings.ConnectionString = "13"; SystemSettings.Database = DatabaseType.None;
                        }
                        else
                        {
                            // Other replies are decrypted and split on "<>": the first part is the
                            // connection string and the second the database kind, so a decrypted
                            // "Data Source=x<>SQLite" gives connection string "Data Source=x" and
                            // DatabaseType.SQLite.
                            string[] xConnection = DatabaseManagement.Decrypt(datasentBytes.ToString()).Split(new string[] { "<>" }, StringSplitOptions.None);
                            SystemSettings.ConnectionString = xConnection[0];
                            switch (xConnection[1])
                            {
                                case "SQLServer":
                                    SystemSettings.Database = DatabaseType.MSSQLServer; break;
                                case "SQLite":
                                    SystemSettings.Database = DatabaseType.SQLite; break;
                                case "MySQL":
                                    SystemSettings.Database = DatabaseType.MySQL; break;
                                case "OLEDB":
                                    SystemSettings.Database = DatabaseType.OLEDB; break;
                                case "ODBC":
                                    SystemSettings.Database = DatabaseType.ODBC; break;
                                // "Unknown" or any unrecognised kind clears the connection string
                                // as well as the type, so both settings read as unset.
                                case "Unknown":
                                default:
                                    SystemSettings.ConnectionString = "";
                                    SystemSettings.Database = DatabaseType.None; break;
                            }
                        }
                    }
                }
            }
            catch { clsFuncs.WriteErrorDebugFile("Failed to connect with address: " + ipAdd); }
            finally
            {
                // The finally runs on every path, including the early return after a failed ping,
                // and closes whichever of the client and stream were created.
                if (clsClient != null) { clsClient.Close(); clsClient = null; }
                if (clsNS != null) { clsNS.Close(); clsNS.Dispose(); clsNS = null; }
            }
        }

        /// <summary>
        /// Decides whether the text read so far is a whole reply for the loop in
        /// LoadDatabaseConfig: the value 13 counts as whole, and any other text must decrypt and
        /// split on "&lt;&gt;" into at least two parts. A partial reply that fails to decrypt
        /// returns false, so the loop keeps reading until more bytes arrive, the server closes or
        /// the read times out.
        /// </summary>
        private static bool IsCompleteConfigReply(string xReply)
        {
            if (clsCommon.ToInt(xReply) == 13) return true;
            try { return DatabaseManagement.Decrypt(xReply).Split(new string[] { "<>" }, StringSplitOptions.None).Length >= 2; }
            catch { return false; }
        }

        /// <summary>
        /// Fetches the server clock through the same Server.config, host resolution, optional ping
        /// and ASCII request path as LoadDatabaseConfig, but skips the locality check.
        /// DateTime.MinValue comes back on a failed ping, on any caught error or on an empty reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetServerDateTime()
        {
            DateTime xTemp = DateTime.MinValue; System.Net.Sockets.TcpClient clsClient = null; System.Net.Sockets.NetworkStream clsNS = null;
            var ipAdd = string.Empty; int portNum = 0;
            try
            {
                var map = new ExeConfigurationFileMap { ExeConfigFilename = SystemSettings.StartupPath + "Server.config" };
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                string[] strSettings = ReadSettingPair(configuration.AppSettings.Settings["ServerSettings"].Value);
                ipAdd = strSettings[0]; portNum = clsCommon.ToInt(strSettings[1]);
                if (!clsCommon.IsIP(ipAdd))
                    ipAdd = clsCommon.GetIpAddressByURL(ipAdd);
                if (clsCommon.ToBoolean(configuration.AppSettings.Settings["ByPass"].Value) == true)
                {
                    if (!clsFuncs.IsDeviceConnected_ping(ipAdd))
                    {
                        clsFuncs.WriteErrorDebugFile("Failed to connect with address: " + ipAdd);
                        return xTemp;
                    }
                }

                clsClient = new System.Net.Sockets.TcpClient();
                var serverEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipAdd), portNum);
                clsClient.Connect(serverEndPoint);
                clsNS = clsClient.GetStream(); if (clsNS != null)
                {
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    byte[] byteToSend = asciiEncoding.GetBytes(Client.Client_GetServerDateTime());
                    clsNS.Write(byteToSend, 0, byteToSend.Length);
                    clsNS.Flush(); if (clsNS.CanRead)
                    {
                        byte[] readBuffer = new byte[1024]; StringBuilder datasentBytes = new StringBuilder();
                        int bytesRead = 0;
                        // Unlike the configuration loop, this one has no completeness test and
                        // stops as soon as DataAvailable reports no queued bytes.
                        do
                        {
                            clsNS.ReadTimeout = 30000;
                            bytesRead = clsNS.Read(readBuffer, 0, readBuffer.Length);
                            datasentBytes.AppendFormat("{0}", Encoding.ASCII.GetString(readBuffer, 0, bytesRead));
                        }
                        while (clsNS.DataAvailable == true);
                        if (datasentBytes.ToString().Trim() != string.Empty)
                        {
                            // Escaped slashes in the reply are turned into plain ones before
                            // conversion, so "a\/b" becomes "a/b".
                            xTemp = datasentBytes.ToString().Replace(@"\/", "/").ToDateTime();
                            return xTemp;
                        }
                    }
                }
            }
            catch { clsFuncs.WriteErrorDebugFile("Failed to connect with address: " + ipAdd); }
            finally
            {
                if (clsClient != null) { clsClient.Close(); clsClient = null; }
                if (clsNS != null) { clsNS.Close(); clsNS.Dispose(); clsNS = null; }
            }
            return xTemp;
        }

        /// <summary>
        /// True when the fingerprint reader of this terminal starts and its serial number is
        /// activated (BRASARIX.Form1.IsBRASARIXActivated); false without a reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDeviceActivationValid()
        {
            ZKFPEngXControl.ZKFPEngX clsSensor = new ZKFPEngXControl.ZKFPEngX();
            // Because && short-circuits, InitEngine must return 0 before the activation check
            // runs. EndEngine in the finally runs whether the check passes, fails or throws, and
            // an exception from either call still reaches the caller.
            try { return clsSensor.InitEngine() == 0 && BRASARIX.Form1.IsBRASARIXActivated(clsSensor.SensorSN, clsSensor.ProduceName); }
            finally { clsSensor.EndEngine(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetDefaultText()
        {
            return StringTable.x8axs7q79d(1512);
        }

        /// <summary>
        /// Repeats the locality test of LoadDatabaseConfig without pinging or opening a connection;
        /// any exception, such as a missing setting or an unresolvable name, yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSelectedServerLocal()
        {
            string ipAdd = string.Empty; int portNum = 0;
            try
            {
                var map = new ExeConfigurationFileMap { ExeConfigFilename = SystemSettings.StartupPath + "Server.config" };
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                string[] strSettings = ReadSettingPair(configuration.AppSettings.Settings["ServerSettings"].Value);
                ipAdd = strSettings[0];
                portNum = clsCommon.ToInt(strSettings[1]);
                if (!clsCommon.IsIP(ipAdd))
                    ipAdd = clsCommon.GetIpAddressByURL(ipAdd);

                string[] strPCAddresses = clsFuncs.GetCurrentPCIPAddress();

                if ((ipAdd.Equals("127.0.0.1")) || (ipAdd.ToUpper().Equals("LOCALHOST")) || (ipAdd.Equals(strPCAddresses[0])) || (ipAdd.Equals(strPCAddresses[1])))
                    return true;
            }
            catch { /* DO NOTHING */ }
            return false;
        }

        /// <summary>
        /// Reads the whole new-workstation-name file from the machine-wide application data folder
        /// and removes CRLF pairs, so "PC-01\r\n" becomes "PC-01" while a lone "\n" stays. A
        /// missing or unreadable file gives an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ReadCommonDataFile()
        {
            try
            {
                var fullPathFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\new-workstation-name";
                if (File.Exists(fullPathFile))
                {
                    using (FileStream sourceFS = new FileStream(fullPathFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sourceSR = new StreamReader(sourceFS))
                        {
                            return sourceSR.ReadToEnd().Replace("\r\n", "");
                        }
                    }
                }
            }
            catch { /*Ignored*/ }
            return string.Empty;
        }

        /// <summary>
        /// Matches the exact, case-sensitive payment name against a fixed list numbered 0 to 18 and
        /// is the inverse of GetNameByCode over that range. Any other name, including null, falls
        /// to 3, so an unknown name comes back from GetNameByCode as "Credit Card".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MapNameToCode(string xPaymentType)
        {
            switch (xPaymentType)
            {
            case "Cash": return 0;
            case "Bank Transfer": return 1;
            case "BC/ATM Card": return 2;
            case "Credit Card": return 3;
            case "Company Check": return 4;
            case "Personal Check": return 5;
            case "eGHL - e-Commerce": return 6;
            case "eWallet - GrabPay": return 7;
            case "eWallet - Boost": return 8;
            case "eWallet - Touch n Go": return 9;
            case "FPX - Online Banking": return 10;
            case "Online Transfer": return 11;
            case "DBS - PayNow": return 12;
            case "PayPal": return 13;
            case "Cheque Deposit": return 14;
            case "eWallet - AliPay": return 15;
            case "eWallet - WeChat Pay": return 16;
            case "eWallet - ShopeePay": return 17;
            case "HICPAY POS": return 18;
            default: return 3;
            }
        }

        /// <summary>
        /// Codes outside 0 to 18 map to "Online Transfer", the name of code 11, so -1 and 19 both
        /// round-trip through MapNameToCode to 11.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNameByCode(int xPaymentType)
        {
            switch (xPaymentType)
            {
            case 0: return "Cash";
            case 1: return "Bank Transfer";
            case 2: return "BC/ATM Card";
            case 3: return "Credit Card";
            case 4: return "Company Check";
            case 5: return "Personal Check";
            case 6: return "eGHL - e-Commerce";
            case 7: return "eWallet - GrabPay";
            case 8: return "eWallet - Boost";
            case 9: return "eWallet - Touch n Go";
            case 10: return "FPX - Online Banking";
            case 11: return "Online Transfer";
            case 12: return "DBS - PayNow";
            case 13: return "PayPal";
            case 14: return "Cheque Deposit";
            case 15: return "eWallet - AliPay";
            case 16: return "eWallet - WeChat Pay";
            case 17: return "eWallet - ShopeePay";
            case 18: return "HICPAY POS";
            default: return "Online Transfer";
            }
        }

        /// <summary>
        /// Prepends spaces to a caption to shift it right. It measures the trimmed text in the
        /// form's font, picks a target left offset by form name, and adds spaces while one more
        /// still fits under that offset. Form.Width is an int, so the halvings use integer
        /// division.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PadCaptionForControl(string text, DevExpress.XtraEditors.XtraForm form)
        {
            Graphics g = form.CreateGraphics();
            double dblStringWidth = g.MeasureString(text.Trim(), form.Font).Width;
            double dblOriginalStrWidth = 0;
            switch (form.Name)
            {
            case "DeceasedForm":
                dblOriginalStrWidth = form.Width / 2 / 2 + dblStringWidth / 2;
                break;
            case "PriceMaintenanceForm":
                dblOriginalStrWidth = form.Width / 2 - (dblStringWidth * 2) + dblStringWidth - 20;
                break;
            case "ReminderForm":
                dblOriginalStrWidth = form.Width / 2 - (dblStringWidth * 2) + dblStringWidth - 30;
                break;
            case "ConfigurationForm":
                // For a form 801 pixels wide and text 100 wide, the target is 801 / 2 - 100 = 300;
                // with a 4-pixel space the loop adds 74 spaces and stops at 296, because 296 + 4
                // is not less than 300.
                dblOriginalStrWidth = form.Width / 2 - dblStringWidth;
                break;
            case "DiscountRateForm":
                dblOriginalStrWidth = form.Width / 2 - dblStringWidth;
                break;
            default:
                // The default and ReminderForm formulas both reduce to Width / 2 - textWidth - 30,
                // and the PriceMaintenanceForm formula to Width / 2 - textWidth - 20.
                dblOriginalStrWidth = form.Width / 2 - (dblStringWidth * 2) + dblStringWidth - 30;
                break;
            }
            double dblSpaceWidth = g.MeasureString(" ", form.Font).Width;
            string strSpacer = "";
            double dblTemp = 0;
            // A target at or below one space width, including a negative one for long text, adds
            // no spaces and returns the trimmed text alone.
            while (dblTemp + dblSpaceWidth < dblOriginalStrWidth)
            {
                strSpacer += " ";
                dblTemp += dblSpaceWidth;
            }
            return strSpacer + text.Trim();
        }

        /// <summary>
        /// Reads DebugMode from the application's own config file, not Server.config. Only the
        /// exact lowercase value "false" returns false; "False", any other value, or a missing key
        /// (whose null ToString throws into the catch) returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSettingEnabled()
        {
            try
            {
                var key = System.Configuration.ConfigurationManager.AppSettings["DebugMode"].ToString();
                if (key == "false") { return false; }
                else { return true; }
            }
            catch { return true; }
        }
    }
}
