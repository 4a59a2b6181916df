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
    public partial class winMonitor : DevExpress.Xpf.Core.DXWindow, System.Windows.Markup.IComponentConnector
    {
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
        private delegate System.Windows.Controls.Grid DoorGridProvider(string idDoor);
        private delegate void CleanupHandler();

        /// <summary>
        /// Runs on the UI thread when the device-list worker finishes, whether it succeeded or not.
        /// Reading e.Result throws again if the worker ended with an error.
        /// </summary>
        private void LoadRealTimeDevicesCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            System.Data.DataTable dtDeviceData = e.Result as System.Data.DataTable;
            // A null or non-DataTable result falls back to a synchronous query here, on the UI
            // thread. AutoConnectDevice always gets a table to work with.
            if (dtDeviceData == null)
            {
                dtDeviceData = AppLib.Data.Function.GetWinMonitorRealTimeDeviceList();
            }
            AutoConnectDevice(dtDeviceData);

            // The arrow cursor comes back only after AutoConnectDevice returns, so a wait cursor
            // stays up for the whole connect pass.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Puts the tree and window back into an interactive state once the reload worker
        /// completes. This runs on success and on error alike.
        /// </summary>
        private void ReloadTreeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.treeView.IsEnabled = true;
            this.treeView.Cursor = System.Windows.Input.Cursors.Arrow;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Same restore as ReloadTreeCompleted, used when the enable-tree worker completes.
        /// </summary>
        private void EnableTreeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.treeView.IsEnabled = true;
            this.treeView.Cursor = System.Windows.Input.Cursors.Arrow;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Opens one device connection for a door camera on its own STA thread. Only the first row
        /// of dtDeviceData is read, so the table must hold the target device in row 0. An empty
        /// table throws inside the try, and no connection is stored.
        /// </summary>
        private void BuildCamera(System.Data.DataTable dtDeviceData, string sDoorID, string sDoorName, string sDoorCamera, DataRow dr, string sDeviceID)
        {
            Thread thread = new Thread(() =>
            {
                // Fixes the thread's culture so the device connection parses and formats numbers
                // and dates the same way whatever the machine's regional settings are.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                try
                {
                    DeviceConnectionHost.DeviceConnection sdk = new DeviceConnectionHost.DeviceConnection(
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

                    // These properties are set before cRealTime starts, so the connection already
                    // knows its window, door and camera row when real-time monitoring begins.
                    sdk.main = this;
                    sdk.DoorID = sDoorID;
                    sdk.DoorName = sDoorName;
                    sdk.IDCam = sDoorCamera;
                    sdk.drCam = dr;
                    // Only a stored value of 1 enables port forwarding. Any other value, including
                    // 0 or an unparsed one, leaves it off.
                    sdk.PortForwarding = (AppLib.lib.clsCommon.ToInt(dtDeviceData.Rows[0]["PortForwarding"]) == 1) ? true : false;
                    sdk.cRealTime();
                    // Several camera threads can finish at the same time, so additions to the
                    // shared dictionary are serialized.
                    lock (this.deviceConnectionsLock)
                    {
                        // Dictionary.Add throws for an sDeviceID that is already present. Here
                        // that exception lands in the catch, so the connection has been started
                        // but is not recorded.
                        this.deviceConnections.Add(sDeviceID, sdk);
                    }
                }
                catch { }
                // Keeps this thread alive, pumping messages for the objects created on it. It runs
                // even when the try block failed, and it returns only when this thread's
                // dispatcher is shut down.
                Dispatcher.Run();
            });
            // STA is set before Start, because the apartment state cannot change once the thread
            // is running.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread stays blocked in Dispatcher.Run, but it does not keep the
            // process alive after the main window exits.
            thread.IsBackground = true;
            thread.Start();

        }

        #region XAML

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Each id matches one named element or event hookup in winMonitor.xaml, in markup
            // order. Adding or reordering elements in the XAML shifts these numbers.
            switch (connectionId)
            {
                // Id 1 is the window itself, so closing is routed through OnWindowClosing, which
                // can cancel it.
                case 1:
                    ((Ingress.Monitoring.winMonitor)(target)).Closing += new System.ComponentModel.CancelEventHandler(this.OnWindowClosing);
                    break;
                case 2:
                    this.dockContainerInside = ((DevExpress.Xpf.Docking.DockLayoutManager)(target));
                    break;
                case 3:
                    this.lyGroupTool = ((DevExpress.Xpf.Docking.LayoutGroup)(target));
                    break;
                case 4:
                    this.Tool = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
                    break;
                case 5:
                    this.treeView = ((System.Windows.Controls.TreeView)(target));
                    this.treeView.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnTreeViewPreviewRightButtonDown);
                    break;
                case 6:
                    this.Tool1 = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
                    break;
                case 7:
                    this.btnOpenDoor = ((System.Windows.Controls.Button)(target));
                    this.btnOpenDoor.Click += new System.Windows.RoutedEventHandler(this.OnOpenDoorClick);
                    break;
                case 8:
                    this.btnCloseDoor = ((System.Windows.Controls.Button)(target));
                    this.btnCloseDoor.Click += new System.Windows.RoutedEventHandler(this.OnCloseDoorClick);
                    break;
                case 9:
                    this.btnReleaseAlarm = ((System.Windows.Controls.Button)(target));
                    this.btnReleaseAlarm.Click += new System.Windows.RoutedEventHandler(this.OnReleaseAlarmClick);
                    break;
                case 10:
                    this.btnReleaseAlarmAll = ((System.Windows.Controls.Button)(target));
                    this.btnReleaseAlarmAll.Click += new System.Windows.RoutedEventHandler(this.OnReleaseAlarmAllClick);
                    break;
                case 11:
                    this.btnShowLiveView = ((System.Windows.Controls.Button)(target));
                    this.btnShowLiveView.Click += new System.Windows.RoutedEventHandler(this.OnShowLiveViewClick);
                    break;
                case 12:
                    this.gList = ((System.Windows.Controls.Grid)(target));
                    break;
                case 13:
                    this.pnlDoor = ((System.Windows.Controls.Canvas)(target));
                    break;
                case 14:
                    this.grpLastVerifiedUser = ((System.Windows.Controls.GroupBox)(target));
                    break;
                case 15:
                    this.txtLastVerified_UserID = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 16:
                    this.txtLastVerified_Name = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 17:
                    this.txtLastVerified_Department = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 18:
                    this.txtLastVerified_DoorName = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 19:
                    this.txtLastVerified_DateTime = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 20:
                    this.imgUser = ((DevExpress.Xpf.Editors.ImageEdit)(target));
                    break;
                case 21:
                    this.gbFilter = ((System.Windows.Controls.Grid)(target));
                    break;
                case 22:
                    this.checkAll = ((System.Windows.Controls.CheckBox)(target));
                    this.checkAll.Click += new System.Windows.RoutedEventHandler(this.OnCheckAllClick);
                    break;
                case 23:
                    this.tblCheckAll = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 24:
                    // The three status boxes, fail, normal and alarm, share OnStatusCheckClick, so
                    // that handler has to tell them apart by sender or re-read all three.
                    this.checkFail = ((System.Windows.Controls.CheckBox)(target));
                    this.checkFail.Click += new System.Windows.RoutedEventHandler(this.OnStatusCheckClick);
                    break;
                case 25:
                    this.tblCheckFail = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 26:
                    this.checkNormal = ((System.Windows.Controls.CheckBox)(target));
                    this.checkNormal.Click += new System.Windows.RoutedEventHandler(this.OnStatusCheckClick);
                    break;
                case 27:
                    this.tblCheckNormal = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 28:
                    this.checkAlarm = ((System.Windows.Controls.CheckBox)(target));
                    this.checkAlarm.Click += new System.Windows.RoutedEventHandler(this.OnStatusCheckClick);
                    break;
                case 29:
                    this.tblCheckAlarm = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 30:
                    this.btnSelDoor = ((System.Windows.Controls.Button)(target));
                    this.btnSelDoor.Click += new System.Windows.RoutedEventHandler(this.OnSelectDoorClick);
                    break;
                case 31:
                    this.txtDeviceIDFilter = ((DevExpress.Xpf.Editors.TextEdit)(target));
                    this.txtDeviceIDFilter.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.OnDeviceIdFilterChanged);
                    break;
                case 32:
                    this.lblDeviceIDFilter = ((System.Windows.Controls.Label)(target));
                    break;
                case 33:
                    this.grdListMonitor = ((DevExpress.Xpf.Grid.GridControl)(target));
                    this.grdListMonitor.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.OnGridMouseDoubleClick);
                    break;
                case 34:
                    this.grcMonitorDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 35:
                    this.grcMonitorDeviceID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 36:
                    this.grcMonitorDoor = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 37:
                    this.grcMonitorInOut = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 38:
                    this.grcMonitorEvent = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 39:
                    this.grcMonitorUserID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 40:
                    this.grcMonitorUser = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 41:
                    this.grcMonitorCardNum = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 42:
                    this.grcMonitorDoorID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 43:
                    this.grcMonitorAcDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 44:
                    this.grcMonitorImgCCTV = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 45:
                    this.grcMonitorEventType = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 46:
                    this.grcMonitorAcCamera = ((DevExpress.Xpf.Grid.GridColumn)(target));
                    break;
                case 47:
                    this.tableViewMonitor = ((DevExpress.Xpf.Grid.TableView)(target));
                    break;
                // An id the switch does not know is only flagged, not rejected, so mismatched
                // markup does not throw during loading.
                default:
                    this.HasUnknownConnection = true;
                    break;
            }
        }

        #endregion XAML
    }
}
