/*
 * Sets up a one-at-a-time desktop alert popup for activity events and connects the client to its
 * server over TCP. ConnectServer reads the server address and port from the database, resolves a
 * host name to an IP if needed, and pings it when the network is up. It then opens the socket,
 * stores the client and stream in the shared IngressLib.SystemSettings, and calls
 * IsCurrentSystemUserSuccessLogin to send a login message and check the reply.
 * ConnectServer_ListenServerSignal then runs ListenForServerSignal on a background thread.
 * InitEventActivityAlertControl must run before ShowEventActivityAlertControl, which does nothing
 * while the control is null.
 */
using AppLib;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using VideoOS.Platform;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Ribbon;
using Newtonsoft.Json;
using Ingress.SplashScreen;
using VideoOS.Platform.Client;
using System.Windows.Forms;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using VideoOS.Platform.Data;
using AppLib.lib;
using DevExpress.XtraBars.Alerter;
using System.Drawing;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using System.Web.Script.Serialization;
using System.Net.NetworkInformation;
using System.Windows.Automation;
using System.Diagnostics.Eventing.Reader;
using DevExpress.XtraCharts;
using DevExpress.Xpf.Charts;
using System.Drawing.Text;
using System.Windows.Interop;
using System.Windows.Documents.DocumentStructures;
using DevExpress.Xpf.Carousel;
using System.Net.WebSockets;
using System.Net.Security;
using IngressLib = AppLib.IngressLib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>
        /// Builds the alert control and its AlertInfo in two fields read later by
        /// ShowEventActivityAlertControl; any exception is only logged, so these fields may stay
        /// null.
        /// </summary>
        protected void InitEventActivityAlertControl()
        {
            try
            {
                eventActivityAlert = new AlertControl();
                // Allows only one popup form at a time.
                eventActivityAlert.FormMaxCount = 1;
                eventActivityAlert.FormShowingEffect = AlertFormShowingEffect.FadeIn;

                // Right-to-left languages get the bottom-right corner, all others bottom-left.
                eventActivityAlert.FormLocation = clsFuncs.IsRightToLeftLanguage() ? AlertFormLocation.BottomRight : AlertFormLocation.BottomLeft;
                // The setting is in seconds and AutoFormDelay takes milliseconds, so a setting of
                // 5 gives 5000.
                eventActivityAlert.AutoFormDelay = Ingress.Properties.Settings.Default.SyncAlertDisplayTimeGap * 1000;
                eventActivityAlert.AppearanceCaption.Font = new Font("Segoe UI", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                eventActivityAlert.AppearanceCaption.Options.UseFont = true;
                eventActivityAlert.AppearanceCaption.Options.UseTextOptions = true;
                eventActivityAlert.AppearanceCaption.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
                eventActivityAlert.AppearanceHotTrackedText.Font = new Font("Segoe UI", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                eventActivityAlert.AppearanceHotTrackedText.Options.UseFont = true;
                eventActivityAlert.AppearanceText.Font = new Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                eventActivityAlert.AppearanceText.Options.UseFont = true;

                eventActivityAlert.AlertClick += new AlertClickEventHandler(activity_notify_AlertClick);
                eventActivityAlert.FormLoad += new AlertFormLoadEventHandler(Ahdcns_FormLoad);

                // The caption and text are taken once here, so a later assignment of a new string
                // to eventActivityAlertText does not change this AlertInfo.
                eventActivityAlertInfo = new AlertInfo(clsConst.Application_Name, eventActivityAlertText);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MainWin", "InitEventActivityAlertControl", "Error", ex.Message);
            }
        }
        protected void ShowEventActivityAlertControl()
        {
            try
            {
                // Shows a popup only when the control exists and no alert form is open, so
                // repeated calls while one is visible are ignored; a null owner form is passed.
                if (eventActivityAlert != null)
                    if (eventActivityAlert.AlertFormList.Count < 1)
                        eventActivityAlert.Show((Form)null, eventActivityAlertInfo);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MainWin", "ShowEventActivityAlertControl", "Error", ex.Message);
            }
        }
        /// <summary>
        /// Clicking the popup calls ShowActivityLog(true).
        /// </summary>
        void activity_notify_AlertClick(object sender, AlertClickEventArgs e)
        {
            ShowActivityLog(true);
        }

        /// <summary>
        /// Returns true only when the socket opens and the login reply is accepted; each outcome is
        /// also reported as status text on the splash screen.
        /// </summary>
        protected bool ConnectServer(StartupSplash sp)
        {
            // Element 0 holds the host name or IP and element 1 the port, converted with
            // clsCommon.ToInt.
            String[] serverInfoByIP = IngressLib.SystemSettings.GetIPAddress_ServerPortFromDataBase();
            String strServer = serverInfoByIP[0];
            Int32 Server_Port = clsCommon.ToInt(serverInfoByIP[1]);

            try
            {
                sp.Status(clsFuncs.PopulateMultilangual_Original("Str_Connecting", "Connecting Server"));
                // An empty address skips the connection and reports "Not Found Server".
                if (strServer != "")
                {
                    String IP_Server = "";
                    if (clsCommon.IsIP(strServer))
                        IP_Server = strServer;
                    else
                        IP_Server = clsCommon.GetIpAddressByURL(strServer);

                    // The ping check runs only when isNetworkAvailable is set; on a failed ping it
                    // returns false with the splash still showing "Connecting".
                    if (isNetworkAvailable)
                        if (!clsFuncs.IsDeviceConnected_ping(IP_Server)) //check if the ip address is responding
                        {
                            clsFuncs.WriteErrorDebugFile("[Ping Fail] Server IP Address Not Responded!!");
                            return false;
                        }
                    tcpClient = new TcpClient();
                    // IPAddress.Parse throws on an unparsable address, which the catch below
                    // reports as "Connection Fail".
                    var ep = new IPEndPoint(IPAddress.Parse(IP_Server), Server_Port);
                    tcpClient.Connect(ep);
                    networkStream = tcpClient.GetStream();

                    // Other code uses the same connection through these shared properties.
                    IngressLib.SystemSettings.Client = tcpClient;
                    IngressLib.SystemSettings.ClientStream = networkStream;

                    if (IsCurrentSystemUserSuccessLogin())
                    {
                        sp.Status(clsFuncs.PopulateMultilangual_Original("Str_Connection_Successful", "Connection Successful"));
                        return true;
                    }
                    else
                        sp.Status(clsFuncs.PopulateMultilangual_Original("Str_Connection_Fail", "Connection Fail"));
                }
                else
                    sp.Status(clsFuncs.PopulateMultilangual_Original("Str_Not_Found_Server", "Not Found Server"));
            }
            catch
            {
                // Any exception from resolving, connecting or logging in ends here; the server and
                // port are written to the debug file.
                sp.Status(clsFuncs.PopulateMultilangual_Original("Str_Connection_Fail", "Connection Fail"));
                clsFuncs.WriteErrorDebugFile("Call NET Socket fail!! " + 
                  "Server Address :" + strServer + " ; Port:"+ Server_Port.ToString());
            }
            return false;
        }
        /// <summary>
        /// Writes the login string as ASCII and returns true only if the whole reply converts to
        /// 11; any exception or any other reply gives false.
        /// </summary>
        protected bool IsCurrentSystemUserSuccessLogin()
        {
            try
            {
                if (networkStream != null)
                {
                    ASCIIEncoding asen = new ASCIIEncoding();
                    byte[] ba = asen.GetBytes(AppLib.core.Client.Client_Login());

                    networkStream.Write(ba, 0, ba.Length);
                    networkStream.Flush();
                    if (networkStream.CanRead)
                    {
                        byte[] myReadBuffer = new byte[1024];
                        StringBuilder myCompleteMessage = new StringBuilder();
                        int numberOfBytesRead = 0;

                        do
                        {
                            // A read that waits more than 30 seconds throws, and the catch turns
                            // that into false.
                            networkStream.ReadTimeout = 30000;
                            // Reads 1024-byte chunks and keeps looping only while more bytes are
                            // already buffered. For example, a reply of "11" arrives as 2 bytes,
                            // ends the loop, and returns true.
                            numberOfBytesRead = networkStream.Read(myReadBuffer, 0, myReadBuffer.Length);
                            myCompleteMessage.AppendFormat("{0}", Encoding.ASCII.GetString(myReadBuffer, 0, numberOfBytesRead));
                        }
                        while (networkStream.DataAvailable);
                        // Resets to -1 (no timeout) so later reads on the same stream block
                        // without timing out.
                        networkStream.ReadTimeout = -1;
                        if (!String.IsNullOrEmpty(myCompleteMessage.ToString()))
                            if (clsCommon.ToInt(myCompleteMessage.ToString()) == 11)
                                return true;
                    }
                }
            }
            catch { }
            // Restores the no-timeout setting on the false paths as well.
            networkStream.ReadTimeout = -1;
            return false;
        }

        /// <summary>
        /// Starts the listener as a background thread so it does not keep the process alive on
        /// exit. It is named so it can be told apart when debugging. SetApartmentState must be
        /// called before Start, because it throws once the thread is running.
        /// </summary>
        protected void ConnectServer_ListenServerSignal()
        {
            try
            {
                tcpReadingThread = new Thread(new ThreadStart(ListenForServerSignal));
                tcpReadingThread.SetApartmentState(ApartmentState.STA);
                tcpReadingThread.IsBackground = true;
                tcpReadingThread.Name = "ListenServerSignalLine";
                tcpReadingThread.Start();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorDebugFile(ex.ToString());
            }
        }
    }
}
