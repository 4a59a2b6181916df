/*
 * Provides a DevExpress window for monitoring doors, with a device tree, per-door context menus
 * and an event grid. The constructor gives the device and door-history tables their column
 * schemas, shows a wait cursor and sets the localized title. LoadUI drives each display pass in a
 * fixed order: re-localize captions if the language changed, rebuild the tree, rebuild the context
 * menus, reset the buttons, load the current tab grid, then load cameras on a background worker.
 * Collections such as the selected-device dictionary and monitored-door list are declared beside
 * lock objects named after them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using System.Configuration;
using DevExpress.XtraReports.UI;
using System.Threading;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using Ingressus;
using VideoOS;
using VideoOS.Platform;
using DevExpress.Xpf.Core.Native;
using System.Windows.Controls.Primitives;
using AppLib.lib;
using DevExpress.Data;

namespace Ingress.Monitoring
{
    /// <summary>
    /// Interaction logic for winMonitor.xaml
    /// </summary>
    public partial class winMonitor : DevExpress.Xpf.Core.DXWindow
    {
        #region " Local Variables Declaration "

        /// <summary>
        /// Six context menus for door tree nodes. PopulateContextMenu fills each with the same item
        /// labels, and the menus differ only in which items are enabled.
        /// </summary>
        private System.Windows.Controls.ContextMenu cmDoorNode = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu cmDoorNodeSubGroup = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu cmDoorNodeChild_Active = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu cmDoorNodeChild_InActive1 = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu cmDoorNodeChild_InActive2 = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.ContextMenu cmDoorNodeChild_FD = new System.Windows.Controls.ContextMenu();

        /// <summary>
        /// Grid for the currently chosen door device; LoadDefault resets it to null.
        /// </summary>
        private System.Windows.Controls.Grid m_gDoorDevice = null;

        /// <summary>
        /// Gets three columns in the constructor. They are added by name only, so each is a string
        /// column.
        /// </summary>
        private DataTable m_tblDevice = new DataTable();
        private DataTable m_tblMonitorSetup = new DataTable();
        /// <summary>
        /// Stays null until assigned. IsSystemHasIPCamera treats a null table and an empty table
        /// alike, as having no camera.
        /// </summary>
        private DataTable m_tblIP_Camera = null;

        /// <summary>
        /// While true, PopulateMultilangual overwrites the device filter textbox with the localized
        /// filter prompt.
        /// </summary>
        private bool m_bInitialDataFlag = true;
        private bool m_bInitialPanelFlag = true;
        private bool m_bInitialGridFlag = true;

        /// <summary>
        /// Language last used to localize captions. LoadUI compares it with
        /// SystemSettings.LanguageCode and re-runs PopulateMultilangual only when they differ.
        /// </summary>
        private string m_sLanguageCode = string.Empty;
        private string m_sToolCaption_Name = string.Empty;
        private string m_sToolCaption_SelectedDevice = string.Empty;
        private string m_sToolCaption_SelectedView = string.Empty;
        private string m_sToolCaption_Door = string.Empty;
        private string m_sDeviceID_Filter = string.Empty;
        private string m_sEventDateFilter = EncodedStrings.Get(1039116);
        private string m_sMaxRowReportUM = EncodedStrings.Get(1039126);

        private const int m_iMaxRowMonitorGrid = 1;
        private const int m_iMaxTimerIntervalRefreshStatus = 40;

        #region " Determine Monitoring Grid Status (isSelected) "

        /// <summary>
        /// Each readonly lock object is declared next to the collection it is named for.
        /// </summary>
        private readonly object Lock_Monitoring_DeviceIDSelected = new Object();
        /// <summary>
        /// Given twelve string columns in the constructor.
        /// </summary>
        private DataTable m_tblDoorHistoryData = new DataTable();
        private readonly object Lock_LastVerifiedUserInfo = new object();
        private List<objLastVeriedUserInfo> Monitoring_LastVerifiedUserInfo = new List<objLastVeriedUserInfo>();

        #endregion

        #region " DoorMonitorThread "

        private readonly object Lock_DoorMonitorThread = new object();
        private List<Thread> DoorMonitorThread = new List<Thread>();

        #endregion

        #region " Monitoring Door List "

        private readonly object Lock_MonitoringDoor = new object();
        private List<MonitoringDoorModel> objMonitoringDoor = new List<MonitoringDoorModel>();

        #endregion

        #region " Device Tree Selection "

        private readonly object Lock_OnTreeNodeSelected = new object();
        /// <summary>
        /// Selected tree devices keyed by string. Its Count is shown in the tool caption built by
        /// UpdateToolCaption.
        /// </summary>
        private Dictionary<string, TreeViewSelectedDeviceModel> objTreeViewSelectedDevice = new Dictionary<string, TreeViewSelectedDeviceModel>();

        #endregion

        #region " VMS Integration "
        
        private readonly object Lock_VMS = new object();
        /// <summary>
        /// String-keyed lookups from a device key to its door Grid and its TreeViewItem.
        /// </summary>
        private Dictionary<string, Grid> objDoorDevice = new Dictionary<string, Grid>();
        private Dictionary<string, TreeViewItem> objTreeDevice = new Dictionary<string, TreeViewItem>();
        #endregion

        #endregion

        #region " Form Constructor "

        /// <summary>
        /// Sets up the table schemas and window chrome only; the tree, menus and grids are built
        /// later by LoadUI.
        /// </summary>
        public winMonitor()
        {
            try
            {
                // Must run first, because the Title and Cursor assignments below act on the loaded
                // window.
                InitializeComponent();
                // Clearing the columns first keeps the schema at exactly three columns even if the
                // table already had some.
                m_tblDevice.Columns.Clear();
                m_tblDevice.Columns.Add(EncodedStrings.Get(1039156));
                m_tblDevice.Columns.Add(EncodedStrings.Get(1039172));
                m_tblDevice.Columns.Add(EncodedStrings.Get(1039184));

                // Both rows and columns are cleared, so the table ends with the twelve columns
                // below and no data.
                m_tblDoorHistoryData.Clear();
                m_tblDoorHistoryData.Columns.Clear();
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039198), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039210), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039230), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039242), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039256), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039270), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039286), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039298), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039316), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039332), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039348), typeof(string));
                m_tblDoorHistoryData.Columns.Add(EncodedStrings.Get(1039370), typeof(string));

                // The wait cursor is set here and not restored in this constructor.
                this.Cursor = System.Windows.Input.Cursors.Wait;
                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039390));

                // This is a static DevExpress switch, so it turns off the grid cross-thread
                // detection for every DevExpress grid in the process, not only this window's.
                DXGridDataController.DisableThreadingProblemsDetection = true;
            }
            catch { }
        }
        #endregion

        #region " Context Menu Setting "

        /// <summary>
        /// Rebuilds all six menus from scratch; each is cleared first, so repeated LoadUI calls do
        /// not stack duplicate items. Select Door is always enabled. Open and Close follow the
        /// RemoteOpenDoor and RemoteCloseDoor privileges only in cmDoorNodeSubGroup and
        /// cmDoorNodeChild_InActive2. Stop Alarm follows DoorAlarmReset only in
        /// cmDoorNodeChild_Active and cmDoorNodeChild_FD. Live View follows ShowLiveView in
        /// cmDoorNode, cmDoorNodeSubGroup and cmDoorNodeChild_Active.
        /// </summary>
        protected void PopulateContextMenu()
        {
            // Localized labels are fetched once and shared by all six menus.
            string auth_OpenDoor = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039440));
            string auth_CloseDoor = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039460));
            string auth_StopAlarm = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039482));
            string auth_LiveView = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039526));
            string menuSelectDoor = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039556));

            cmDoorNode.Items.Clear();
            cmDoorNode.Items.Add(LoadContextMenu(menuSelectDoor, SelectDoor_Click, true));
            cmDoorNode.Items.Add(LoadContextMenu(auth_OpenDoor, RemoteOpenDoor_Click, false));
            cmDoorNode.Items.Add(LoadContextMenu(auth_CloseDoor, RemoteCloseDoor_Click, false));
            cmDoorNode.Items.Add(LoadContextMenu(auth_StopAlarm, RemoteStopAlarm_Click, false));
            // The Live View item is appended only if the camera table has rows at the moment this
            // runs. A menu therefore has either four or five items.
            if (IsSystemHasIPCamera()) cmDoorNode.Items.Add(LoadContextMenu(auth_LiveView, ShowLiveView_Click, AppLib.IngressLib.UserPrivilege.Monitoring.ShowLiveView));

            cmDoorNodeSubGroup.Items.Clear();
            cmDoorNodeSubGroup.Items.Add(LoadContextMenu(menuSelectDoor, SelectDoor_Click, true));
            cmDoorNodeSubGroup.Items.Add(LoadContextMenu(auth_OpenDoor, RemoteOpenDoor_Click, AppLib.IngressLib.UserPrivilege.Monitoring.RemoteOpenDoor));
            cmDoorNodeSubGroup.Items.Add(LoadContextMenu(auth_CloseDoor, RemoteCloseDoor_Click, AppLib.IngressLib.UserPrivilege.Monitoring.RemoteCloseDoor));
            cmDoorNodeSubGroup.Items.Add(LoadContextMenu(auth_StopAlarm, RemoteStopAlarm_Click, false));
            if (IsSystemHasIPCamera()) cmDoorNodeSubGroup.Items.Add(LoadContextMenu(auth_LiveView, ShowLiveView_Click, AppLib.IngressLib.UserPrivilege.Monitoring.ShowLiveView));

            cmDoorNodeChild_Active.Items.Clear();
            cmDoorNodeChild_Active.Items.Add(LoadContextMenu(menuSelectDoor, SelectDoor_Click, true));
            cmDoorNodeChild_Active.Items.Add(LoadContextMenu(auth_OpenDoor, RemoteOpenDoor_Click, false));
            cmDoorNodeChild_Active.Items.Add(LoadContextMenu(auth_CloseDoor, RemoteCloseDoor_Click, false));
            cmDoorNodeChild_Active.Items.Add(LoadContextMenu(auth_StopAlarm, RemoteStopAlarm_Click, AppLib.IngressLib.UserPrivilege.Monitoring.DoorAlarmReset));
            if (IsSystemHasIPCamera()) cmDoorNodeChild_Active.Items.Add(LoadContextMenu(auth_LiveView, ShowLiveView_Click, AppLib.IngressLib.UserPrivilege.Monitoring.ShowLiveView));

            cmDoorNodeChild_InActive1.Items.Clear();
            cmDoorNodeChild_InActive1.Items.Add(LoadContextMenu(menuSelectDoor, SelectDoor_Click, true));
            cmDoorNodeChild_InActive1.Items.Add(LoadContextMenu(auth_OpenDoor, RemoteOpenDoor_Click, false));
            cmDoorNodeChild_InActive1.Items.Add(LoadContextMenu(auth_CloseDoor, RemoteCloseDoor_Click, false));
            cmDoorNodeChild_InActive1.Items.Add(LoadContextMenu(auth_StopAlarm, RemoteStopAlarm_Click, false));
            if (IsSystemHasIPCamera()) cmDoorNodeChild_InActive1.Items.Add(LoadContextMenu(auth_LiveView, ShowLiveView_Click, false));

            cmDoorNodeChild_InActive2.Items.Clear();
            cmDoorNodeChild_InActive2.Items.Add(LoadContextMenu(menuSelectDoor, SelectDoor_Click, true));
            cmDoorNodeChild_InActive2.Items.Add(LoadContextMenu(auth_OpenDoor, RemoteOpenDoor_Click, AppLib.IngressLib.UserPrivilege.Monitoring.RemoteOpenDoor));
            cmDoorNodeChild_InActive2.Items.Add(LoadContextMenu(auth_CloseDoor, RemoteCloseDoor_Click, AppLib.IngressLib.UserPrivilege.Monitoring.RemoteCloseDoor));
            cmDoorNodeChild_InActive2.Items.Add(LoadContextMenu(auth_StopAlarm, RemoteStopAlarm_Click, false));
            if (IsSystemHasIPCamera()) cmDoorNodeChild_InActive2.Items.Add(LoadContextMenu(auth_LiveView, ShowLiveView_Click, false));

            cmDoorNodeChild_FD.Items.Clear();
            cmDoorNodeChild_FD.Items.Add(LoadContextMenu(menuSelectDoor, SelectDoor_Click, true));
            cmDoorNodeChild_FD.Items.Add(LoadContextMenu(auth_OpenDoor, RemoteOpenDoor_Click, false));
            cmDoorNodeChild_FD.Items.Add(LoadContextMenu(auth_CloseDoor, RemoteCloseDoor_Click, false));
            cmDoorNodeChild_FD.Items.Add(LoadContextMenu(auth_StopAlarm, RemoteStopAlarm_Click, AppLib.IngressLib.UserPrivilege.Monitoring.DoorAlarmReset));
            if (IsSystemHasIPCamera()) cmDoorNodeChild_FD.Items.Add(LoadContextMenu(auth_LiveView, ShowLiveView_Click, false));
        }

        /// <summary>
        /// Builds one MenuItem with the given header, click handler and enabled state. On a freshly
        /// created item the -= has nothing to remove, so the handler ends up attached exactly once.
        /// Disabled items are still shown but cannot be clicked.
        /// </summary>
        protected MenuItem LoadContextMenu(string name, RoutedEventHandler e, bool isEnabled)
        {
            System.Windows.Controls.MenuItem safe = new System.Windows.Controls.MenuItem();
            safe.Header = name;
            safe.Click -= e;
            safe.Click += e;
            safe.IsEnabled = isEnabled;
            return safe;
        }

        /// <summary>
        /// Returns true only when m_tblIP_Camera is non-null and has at least one row.
        /// </summary>
        protected bool IsSystemHasIPCamera()
        {
            if (m_tblIP_Camera != null && m_tblIP_Camera.Rows.Count > 0)
                return true;
            else
                return false;
        }

        #endregion

        #region " Form Captions & Multilangual "

        /// <summary>
        /// Column indexes are fixed. Column 3 gets the In/Out caption and column 4 the event-type
        /// caption, column 10 is blanked, and columns 8 and 9 are left alone. Everything sits in
        /// one try, so an exception partway through skips the remaining captions and the
        /// UpdateToolCaption call.
        /// </summary>
        protected void PopulateMultilangual()
        {
            try
            {
                m_sDeviceID_Filter = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039582));
                // Outside the initial state the textbox keeps whatever text it already holds.
                if (m_bInitialDataFlag == true)
                {
                    txtDeviceIDFilter.Text = m_sDeviceID_Filter;
                }

                string sMon_Date = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039594));
                string sMon_DeviceID = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039606));
                string sMon_Description = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039622));
                string sMon_EventType = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039636));
                string sMon_InOut = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039650));
                string sMon_UserID = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039666));
                string sMon_Name = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039684));
                string sMon_CardNo = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039704));

                grdListMonitor.Columns[0].Header = sMon_Date;
                grdListMonitor.Columns[1].Header = sMon_DeviceID;
                grdListMonitor.Columns[2].Header = sMon_Description;
                grdListMonitor.Columns[3].Header = sMon_InOut;
                grdListMonitor.Columns[4].Header = sMon_EventType;
                grdListMonitor.Columns[5].Header = sMon_UserID;
                grdListMonitor.Columns[6].Header = sMon_Name;
                grdListMonitor.Columns[7].Header = sMon_CardNo;
                grdListMonitor.Columns[10].Header = "";

                // The filter label reuses the grid's description-column caption.
                lblDeviceIDFilter.Content = sMon_Description;

                btnOpenDoor.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039722));
                btnCloseDoor.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039742));
                btnReleaseAlarm.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039764));
                btnShowLiveView.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039796));
                btnReleaseAlarmAll.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039826));
                grpLastVerifiedUser.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039864));

                // These tool captions must be set before UpdateToolCaption runs at the end of this
                // method, because it reads m_sToolCaption_SelectedView.
                m_sToolCaption_Name = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039900));
                m_sToolCaption_SelectedDevice = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039920));
                m_sToolCaption_Door = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039948));

                tblCheckAlarm.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039964));
                tblCheckAll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1039990));
                tblCheckNormal.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1040002));
                tblCheckFail.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1040030));

                btnSelDoor.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1040056));
                m_sToolCaption_SelectedView = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.Get(1040082));

                UpdateToolCaption();
            }
            catch { }
        }

        /// <summary>
        /// Concatenates the selected-view caption, a fixed separator, the number of selected tree
        /// devices and a fixed suffix. For example, with three entries in
        /// objTreeViewSelectedDevice, "3" appears between the two fixed pieces. This runs outside
        /// any try.
        /// </summary>
        protected void UpdateToolCaption()
        {
            Tool.Caption = m_sToolCaption_SelectedView + EncodedStrings.Get(1040146) + objTreeViewSelectedDevice.Count.ToString() + EncodedStrings.Get(1040154);
        }

        #endregion

        /// <summary>
        /// Entry point for showing or refreshing the window. Everything up to LoadCurrentTabGrid
        /// runs synchronously on the caller's thread; camera loading runs afterwards in the
        /// background.
        /// </summary>
        public void LoadUI()
        {
            #region " initialize language caption "

            // On the first call this compares the stored empty code with the system setting;
            // afterwards captions are re-localized only after a language change.
            if (m_sLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                m_sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }

            #endregion

            GenerateTreeView();
            // Menus are rebuilt after the tree, and they read m_tblIP_Camera as it stands at this
            // point. Cameras loaded by the worker below do not affect them until the next LoadUI.
            PopulateContextMenu();

            LoadDefault();

            LoadCurrentTabGrid();

            // RunWorkerAsync returns immediately, so LoadUI finishes before LoadCameraToGridWindow
            // does. bwProcessing_RunWorkerCompleted is raised through the synchronization context
            // captured at start, which is the UI thread when LoadUI is called from it.
            using (BackgroundWorker _bwProcessing = new BackgroundWorker())
            {
                _bwProcessing.DoWork += delegate(object au, DoWorkEventArgs ws)
                {
                    LoadCameraToGridWindow();
                };

                _bwProcessing.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwProcessing_RunWorkerCompleted);
                _bwProcessing.RunWorkerAsync();
            }
        }

        #region " Prepare UI "

        /// <summary>
        /// Puts the action controls into their no-door-selected state. The three door action
        /// buttons are disabled and the three status filter checkboxes are enabled, while
        /// btnShowLiveView and btnReleaseAlarmAll are left unchanged.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                m_gDoorDevice = null;
                btnCloseDoor.IsEnabled = false;
                btnOpenDoor.IsEnabled = false;
                btnReleaseAlarm.IsEnabled = false;
                checkAlarm.IsEnabled = true;
                checkNormal.IsEnabled = true;
                checkFail.IsEnabled = true;
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Clears the tree, looks up an item container style by resource key, and passes it to
        /// LoadTreeView_DoorNode before assigning it to the tree. FindResource throws if the key is
        /// missing; the catch then leaves the tree empty and its style unchanged. If the resource
        /// is not a Style, the as-cast yields null and null is passed and assigned.
        /// </summary>
        protected void GenerateTreeView()
        {
            try
            {
                treeView.Items.Clear();
                System.Windows.Style ts = base.FindResource(EncodedStrings.Get(1040160)) as System.Windows.Style;

                LoadTreeView_DoorNode(ts);

                this.treeView.ItemContainerStyle = ts;

            }
            catch { }

        }
    }
}
