/*
 * Handles the end of background loads for the monitor window and starts a device connection on its
 * own thread. When the device-list worker finishes, its table is used if the worker succeeded, and
 * otherwise the list is fetched again directly before devices are auto-connected. The two tree
 * completions re-enable the tree and reset cursors. BuildCamera builds a MonitorDevice on a new
 * STA thread and adds it to the shared deviceConnections collection under deviceConnectionsLock.
 */
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Grid;
using Ingress;
using Ingress.Monitoring;
using Ingressus;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.Monitoring
{
    /// <summary>
    /// winMonitor.xaml 的交互逻辑
    /// </summary>
    public partial class winMonitor : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Delegate types declared at class level so any part of this partial class can wrap
        /// methods of these shapes.
        /// </summary>
        private delegate void UserImageUpdateHandler(bool showUserImage, objLastVeriedUserInfo lastUserInfo);
        private delegate void GridBorderHandler(System.Windows.Controls.Grid grd, bool border);
        private delegate void DoorIdHandler(string idDoor);
        private delegate void RefreshHandler();
        private delegate void DoorGridHandler(System.Windows.Controls.Grid door);
        private delegate void ReloadHandler();
        private delegate void UpdateHandler();
        private delegate void CompletionHandler();
        private delegate void EnableCheckBoxCallback(System.Windows.Controls.TreeViewItem item);
        private delegate void SimpleHandler();
        /// <summary>
        /// Unlike the others, this one returns a value: a Grid looked up from a door id.
        /// </summary>
        private delegate System.Windows.Controls.Grid DoorGridProvider(string idDoor);
        private delegate void CleanupHandler();

        private void LoadRealTimeDevicesCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker's result is used only if the worker neither failed nor was cancelled; a
            // result that is not a DataTable also becomes null.
            System.Data.DataTable dtDeviceData = (e.Error == null && !e.Cancelled) ? e.Result as System.Data.DataTable : null;
            if (dtDeviceData == null)
            {
                // Fallback fetch runs synchronously on the UI thread, so AutoConnectDevice always
                // receives a table from one of the two sources.
                dtDeviceData = AppLib.Data.Function.GetWinMonitorRealTimeDeviceList();
            }
            AutoConnectDevice(dtDeviceData);

            // The wait cursor is reset only after auto-connect has returned.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Same steps as EnableTreeCompleted: the tree becomes usable again and both cursors go
        /// back to the arrow.
        /// </summary>
        private void ReloadTreeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.treeView.IsEnabled = true;
            this.treeView.Cursor = System.Windows.Input.Cursors.Arrow;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void EnableTreeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.treeView.IsEnabled = true;
            this.treeView.Cursor = System.Windows.Input.Cursors.Arrow;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Only row 0 of dtDeviceData is read, so the table is expected to hold this one device's
        /// settings.
        /// </summary>
        private void BuildCamera(System.Data.DataTable dtDeviceData, string sDoorID, string sDoorName, string sDoorCamera, DataRow dr, string sDeviceID)
        {
            Thread thread = new Thread(() =>
            {
                // Fixes the culture for this thread so parsing and formatting inside the device
                // code do not follow the user's locale.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                try
                {
                    MonitorDevice sdk = new MonitorDevice(
                       AppLib.lib.clsCommon.ToInt(dtDeviceData.Rows[0]["DeviceType"]),
                       dtDeviceData.Rows[0]["ConnectionType"].ToString(),
                       dtDeviceData.Rows[0]["SerialNumber"].ToString(),
                       AppLib.lib.clsCommon.ToInt(dtDeviceData.Rows[0]["IPPort"].ToString()),
                       dtDeviceData.Rows[0]["User"].ToString(),
                       AppLib.lib.clsCommon.ToInt(dtDeviceData.Rows[0]["Password"].ToString()),
                       AppLib.lib.clsCommon.ToInt(dtDeviceData.Rows[0]["IsChinese"]),
                       0,
                       AppLib.lib.clsCommon.ToInt(dtDeviceData.Rows[0]["CommunicationPassword"]),
                       dtDeviceData.Rows[0]["IPAddress"].ToString(),
                       dtDeviceData.Rows[0]["SubnetMask"].ToString(),
                       dtDeviceData.Rows[0]["Gateway"].ToString());

                    sdk.main = this;
                    sdk.DoorID = sDoorID;
                    sdk.DoorName = sDoorName;
                    sdk.IDCam = sDoorCamera;
                    sdk.drCam = dr;
                    // Only a stored value of 1 turns port forwarding on; 0 or any other number
                    // leaves it off.
                    sdk.PortForwarding = (AppLib.lib.clsCommon.ToInt(dtDeviceData.Rows[0]["PortForwarding"]) == 1) ? true : false;
                    sdk.cRealTime();
                    // The lock guards deviceConnections, because several of these threads may add
                    // entries at the same time.
                    lock (this.deviceConnectionsLock)
                    {
                        this.deviceConnections.Add(sDeviceID, sdk);
                    }
                }
                catch { }
                // Starts a message loop on this thread and blocks there, which keeps the thread
                // alive for objects created on it.
                Dispatcher.Run();
            });
            // STA must be set before Start so that this thread can run a WPF dispatcher.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread, it does not keep the process running after the window's
            // application exits.
            thread.IsBackground = true;
            thread.Start();

        }

    }
}
