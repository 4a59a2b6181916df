using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Modules;

namespace Ingress.Monitoring
{
    /// <summary>
    /// The members of winMonitor that its pieces call and that no piece holds: the door tree, the
    /// door tiles of the selected doors, the camera list, and the fields behind its filters and
    /// device connections.
    /// </summary>
    public partial class winMonitor
    {
        // Door filter: all doors (true) or the doors of m_tblDevice; the "All" box just chosen.
        private bool m_bAllDoor = true;
        private bool m_bAllChecked;
        // The status filter (check boxes) and the door filter (names) as row conditions.
        private string m_sStatusFilter = string.Empty;
        private string m_sDoorFilter = string.Empty;
        // Whether a group selection still warns when too many devices are watched, and how many.
        private bool m_bShowConnectWarning;
        private int m_iConnectWarnCount = 30;

        // The connected devices by device ID.
        private readonly object deviceConnectionsLock = new object();
        private Dictionary<string, MonitorDevice> deviceConnections = new Dictionary<string, MonitorDevice>();

        // The monitoring clients told of the door list, by key.
        private Dictionary<string, IMonitoringInfoCallback> listMClient = new Dictionary<string, IMonitoringInfoCallback>();
        private string sKeyClient = string.Empty;

        private const int DoorTileWidth = 80;
        private const int DoorTileHeight = 70;

        /// <summary>The door tree's item style, kept under the key GenerateTreeView looks it up by.</summary>
        protected override void OnInitialized(EventArgs e)
        {
            Resources[EncodedStrings.Get(1040160)] = new Style(typeof(TreeViewItem));
            base.OnInitialized(e);
        }

        /// <summary>
        /// One node a door (its Tag: ID, name, group, "Yes" as a door, type, -, -, camera
        /// "Yes"/"No") with its device under it (ID, name, -, DEVICE_KEY, -, device row, IP
        /// address); ticking a door or device connects it.
        /// </summary>
        protected void LoadTreeView_DoorNode(Style ts)
        {
            objTreeDevice.Clear();
            DataTable dt = AppLib.Data.Function.GetWinMonitorDoorDeviceList();
            TreeViewItem doorNode = null;
            foreach (DataRow dr in dt.Rows)
            {
                string sDoorID = dr["DoorID"].ToString();
                if (doorNode == null || ((object[])doorNode.Tag)[0].ToString() != sDoorID)
                {
                    doorNode = new TreeViewItem();
                    doorNode.Header = TreeViewHelper.CreateAccessGroupHeader(dr["DoorName"].ToString(), "", true, true, false);
                    doorNode.Tag = new object[] { sDoorID, dr["DoorName"].ToString(), "", "Yes", dr["DoorType"].ToString(), null, "", dr["HasCamera"].ToString() };
                    doorNode.IsExpanded = true;
                    TreeViewHelper.FindCheckBox(doorNode).Click += chkGroup_Click;
                    treeView.Items.Add(doorNode);
                }
                string sDeviceID = dr["iddevice"].ToString();
                TreeViewItem deviceNode = new TreeViewItem();
                deviceNode.Header = TreeViewHelper.CreateAccessGroupHeader(dr["devicename"].ToString(), "", true, true, false);
                deviceNode.Tag = new object[] { sDeviceID, dr["devicename"].ToString(), "", modMonitoring.DEVICE_KEY, "", dr, dr["ipaddress"].ToString() };
                TreeViewHelper.FindCheckBox(deviceNode).Click += chk_Click;
                doorNode.Items.Add(deviceNode);
                objTreeDevice[sDeviceID] = deviceNode;
            }
        }

        /// <summary>Makes a tile for each door now watched and drops the tiles of the others, then lays them out.</summary>
        protected void LoadDoorZoneIconList()
        {
            lock (Lock_VMS)
            {
                List<MonitoringDoorModel> doors;
                lock (Lock_MonitoringDoor) doors = objMonitoringDoor.ToList();
                foreach (string sDoorID in objDoorDevice.Keys.ToList())
                    if (!doors.Exists(x => x.DoorID == sDoorID)) objDoorDevice.Remove(sDoorID);
                foreach (MonitoringDoorModel door in doors)
                {
                    if (objDoorDevice.ContainsKey(door.DoorID)) continue;
                    Grid grdDoor = GetDoorIcons(door, DoorTileHeight, DoorTileWidth, GetDoorStatusByDoorID(door.DoorID));
                    if (grdDoor != null) objDoorDevice[door.DoorID] = grdDoor;
                }
            }
            LoadGridDoorZone();
        }

        /// <summary>Shows the tiles of the doors the door filter lets through, in rows across the panel.</summary>
        protected void LoadGridDoorZone()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new RefreshHandler(LoadGridDoorZone));
                return;
            }
            HashSet<string> selected = new HashSet<string>(m_tblDevice.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            int perRow = System.Math.Max(1, (int)(pnlDoor.ActualWidth / DoorTileWidth));
            int index = 0;
            pnlDoor.Children.Clear();
            lock (Lock_VMS)
            {
                foreach (KeyValuePair<string, Grid> pair in objDoorDevice)
                {
                    if (!m_bAllDoor && !selected.Contains(pair.Key)) continue;
                    Canvas.SetLeft(pair.Value, (index % perRow) * DoorTileWidth);
                    Canvas.SetTop(pair.Value, (index / perRow) * DoorTileHeight);
                    pnlDoor.Children.Add(pair.Value);
                    index++;
                }
            }
            pnlDoor.Height = ((index + perRow - 1) / perRow) * DoorTileHeight;
            if (m_gDoorDevice != null && !pnlDoor.Children.Contains(m_gDoorDevice)) SetDoorSelected(null);
            // The event list shows the history table, with the fields RealTimeRefreshGrid writes its rows under.
            lock (Lock_Monitoring_DeviceIDSelected)
            {
                foreach (string column in HistoryColumns)
                    if (!m_tblDoorHistoryData.Columns.Contains(column)) m_tblDoorHistoryData.Columns.Add(column, typeof(object));
                grdListMonitor.ItemsSource = m_tblDoorHistoryData.DefaultView;
            }
        }

        private static readonly string[] HistoryColumns = { "No", "Time", "StateName", "DoorName", "DoorIconPath", "Location", "Cardholder",
            "UserPicPath", "CredentialSerialNumber", "DoorID", "TypeID", "GrantedDenied", "Priority" };

        /// <summary>Reads the cameras (on the loading worker), which the door menus offer live view for.</summary>
        protected void LoadCameraToGridWindow()
        {
            m_tblIP_Camera = clsFuncs.GetAllCamera();
        }

        /// <summary>
        /// With the cameras read, the door menus are built again (live view only where a camera
        /// exists), then the devices watched when the window last closed are connected again.
        /// </summary>
        private void bwProcessing_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            PopulateContextMenu();
            RefreshDoorStatus("");
            BackgroundWorker bwDevices = new BackgroundWorker();
            bwDevices.DoWork += (o, ea) => ea.Result = AppLib.Data.Function.GetWinMonitorRealTimeDeviceList();
            bwDevices.RunWorkerCompleted += LoadRealTimeDevicesCompleted;
            bwDevices.RunWorkerAsync();
        }

        /// <summary>
        /// A device that couldn't be found or reached: the reason goes to the error log, and the
        /// device leaves the watched devices (its box cleared and free again).
        /// </summary>
        protected void LoadDevicefail(ref DataRow dr, string sMessage, string sIPAddress = "")
        {
            string sDevice = dr != null && dr.Table.Columns.Contains("devicename") ? dr["devicename"].ToString() : string.Empty;
            clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winMonitor", "LoadDevicefail", sDevice + " " + sIPAddress + ": " + sMessage);
            if (dr == null || !dr.Table.Columns.Contains("iddevice")) return;
            string sDeviceID = dr["iddevice"].ToString();
            TreeViewSelectedDeviceModel device;
            lock (Lock_OnTreeNodeSelected)
            {
                if (!objTreeViewSelectedDevice.TryGetValue(sDeviceID, out device)) return;
                objTreeViewSelectedDevice.Remove(sDeviceID);
            }
            AppLib.Data.Function.UpdateDeviceRealTimeFlag(sDeviceID, false);
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                CheckBox chk = TreeViewHelper.FindCheckBox(device.Item);
                chk.IsChecked = false;
                chk.IsEnabled = true;
                UpdateToolCaption();
            }));
        }

        /// <summary>Tells a monitoring client the doors now watched.</summary>
        protected void GetMonitorDoorList(ref IMonitoringInfoCallback callback)
        {
            lock (Lock_MonitoringDoor) callback.OnMonitorDoorList(objMonitoringDoor.ToList());
        }
    }
}
