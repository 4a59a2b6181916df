/*
 * Sets up the device data synchronization window. The constructor fills the translated texts
 * first, then takes one of two paths. When deviceOnly is true, the device currently selected in
 * MainWindow is preselected and the door tree is hidden and locked. Otherwise the door log is
 * loaded and a door-group tree is built: LoadTreeView creates the root,
 * LoadDefaultCreateDoorGroupNode adds the top-level groups, and RecursivelyPopulate fills the
 * deeper levels. Each tree node's label carries the door count computed for it. Devices chosen for
 * synchronization are collected in _pvtAllItemSelected.
 */
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;


namespace Ingress
{
    public partial class wSyncDeviceSettings : DXWindow
    {
        private static readonly object log = null;

        private List<TreeViewItem> _pvtAllClassSelected = new List<TreeViewItem>();
        /// <summary>
        /// Devices queued for synchronization; in deviceOnly mode LoadDefaultSyncOneDevice adds at
        /// most one entry here, and none when the grid lookup returns no row.
        /// </summary>
        private List<ObjDeviceSync> _pvtAllItemSelected = new List<ObjDeviceSync>();
        private List<string> _pvtAllItemSelectedFlag = new List<string>();
        /// <summary>
        /// Door log table; it is loaded only on the tree path of the constructor and stays null
        /// when the window is opened with deviceOnly set.
        /// </summary>
        private DataTable _pvtDoorLog = null;
        private bool _pvtTimerOn = false;
        private bool _pvtSyncIsRunning = false;
        private bool _pvtTaskCompleted = false;
        /// <summary>
        /// Copied from the constructor argument before the branch that decides whether the
        /// single-device path or the door-tree path runs.
        /// </summary>
        private bool _pvtDeviceOnly = false;
        private string _pvtProcRunning = string.Empty;
        /// <summary>
        /// Translated sync message texts; like the label fields below, they stay empty strings
        /// until PopulateMultilangual has run.
        /// </summary>
        private string _pvtMessageText = string.Empty;
        private string _pvtMessageTextCompleted = string.Empty;
        /// <summary>
        /// Translated label texts cached once by PopulateMultilangual so later message building
        /// does not look each one up again.
        /// </summary>
        private string _pvtNameLabel = string.Empty;
        private string _pvtIPLabel = string.Empty;
        private string _pvtCutMessageHeader = string.Empty;
        private string _pvtCutMessageEmployee = string.Empty;
        private string _pvtCustomResidentLabel = string.Empty;
        private string _pvtCustomIDLabel = string.Empty;
        private string _pvtPositionLabel = string.Empty;
        private string _pvtDepartmentLabel = string.Empty;
        private string _pvtCardNoLabel = string.Empty;
        private string _pvtGroupLabel = string.Empty;
        private string _pvtAccesssibleTimeLabel = string.Empty;
        private string _pvtTimeReadyLabel = string.Empty;
        private string _pvtActivationLabel = string.Empty;
        private string _pvtExpiryLabel = string.Empty;
        private string _pvtFingers1Label = string.Empty;
        private string _pvtFingers2Label = string.Empty;
        private string _pvtFingers3Label = string.Empty;
        private string _pvtFingers4Label = string.Empty;
        private string _pvtFingers5Label = string.Empty;
        private string _pvtFingers6Label = string.Empty;
        private string _pvtFingers7Label = string.Empty;
        private string _pvtFingers8Label = string.Empty;
        private string _pvtFingers9Label = string.Empty;
        private string _pvtFingers10Label = string.Empty;
        private string _pvtFaceLabel = string.Empty;
        private string _pvtCarDescriptionLabel = string.Empty;
        private string _pvtParkingZoneLabel = string.Empty;
        private string _pvtStartTimeLabel = string.Empty;
        private string _pvtEndTimeLabel = string.Empty;
        private string _pvtPersonalMSGLabel = string.Empty;
        private SynchronizeDeviceManagement _pvtSyncManagement = null;
        private long _pvtElapsedCounter = 0L;


        #region Constructor

        /// <summary>
        /// deviceOnly picks between syncing the device selected in MainWindow and choosing doors
        /// from a tree. Every step sits inside a try whose empty catch swallows any exception, so a
        /// failure partway through leaves the window open with only the controls set up to that
        /// point.
        /// </summary>
        public wSyncDeviceSettings(bool deviceOnly)
        {
            try
            {
                InitializeComponent();
                Title = clsFuncs.PopulateMultilangual(clsLanguage.DeviceDataSynchronization);
                clsUIHelper.InitializeWindow(this);

                _pvtDeviceOnly = deviceOnly;
                // Runs before either loading path, because the tree and grid code that follows
                // relies on the column headers and label texts it sets.
                PopulateMultilangual();

                btnExport.IsEnabled = false;
                _pvtTimerOn = false;

                ShowCurrentStatusBar();

                //Close Alert befire sync
                if (MainWindow.ahdcns != null && MainWindow.ahdcns.AlertFormList.Count > 0)
                    MainWindow.ahdcns.AlertFormList[0].Close();

                // In single-device mode Start Sync is enabled without a check, whereas the tree
                // path ties it to UserPrivilege.DataSynchronize.
                if (_pvtDeviceOnly)
                {
                    LoadDefaultSyncOneDevice();
                    btnStartSync.IsEnabled = true;
                }
                else
                {
                    // The door log is fetched before LoadTreeView builds the tree, so it is
                    // already in place once the tree exists.
                    _pvtDoorLog = clsFuncs.GetSynchronizeDoorLog();
                    LoadTreeView();

                    // The tree is shown by default only on the multi-door path;
                    // LoadDefaultSyncOneDevice unchecks and disables this toggle instead.
                    chkShowTreeView.IsChecked = true;
                    ShowTreeView(true);

                    btnStartSync.IsEnabled = UserPrivilege.DataSynchronize;
                }
            }
            catch { }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Hides the door tree and locks its toggle, so the user cannot switch to door selection.
        /// It then loads the grid row for MainWindow.selectedNodeID and refreshes the grid status.
        /// </summary>
        protected void LoadDefaultSyncOneDevice()
        {
            chkShowTreeView.IsChecked = false;
            chkShowTreeView.IsEnabled = false;

            ShowTreeView(false);
            // The grid lookup is keyed on the device ID from MainWindow.selectedNodeID. If no row
            // comes back, nothing is added to the selection, yet the constructor still enables
            // Start Sync.
            using (DataTable dTableDevice = clsFuncs.GetSynchronizeDeviceGridView(MainWindow.selectedNodeID.ToString()))
            {
                // Only Rows[0] is read. Each column is copied as a string through ToString, so a
                // DBNull column becomes an empty string rather than throwing.
                if (dTableDevice.Rows.Count > 0)
                {
                    if (dTableDevice.Rows[0]["Port"].ToString().Trim() != string.Empty)
                        _pvtAllItemSelected.Add(
                            new ObjDeviceSync
                            {
                                DeviceID = MainWindow.selectedNodeID.ToString(),
                                DeviceName = dTableDevice.Rows[0]["DeviceName"].ToString(),
                                SN = dTableDevice.Rows[0]["SN"].ToString(),
                                Door = "",
                                Communication = dTableDevice.Rows[0]["Communication"].ToString(),
                                CommunicationDesc = dTableDevice.Rows[0]["CommunicationDesc"].ToString(),
                                IPAddress = dTableDevice.Rows[0]["IPAddress"].ToString(),
                                Port = dTableDevice.Rows[0]["Port"].ToString(),
                                ComPort = dTableDevice.Rows[0]["ComPort"].ToString(),
                                Baudrate = dTableDevice.Rows[0]["Baudrate"].ToString(),
                                status = "",
                                dStatus = "",
                                ControllerFlag = dTableDevice.Rows[0]["ControllerFlag"].ToString(),
                            }
                        );
                    else
                        _pvtAllItemSelected.Add(
                            new ObjDeviceSync
                            {
                                DeviceID = MainWindow.selectedNodeID.ToString(),
                                DeviceName = dTableDevice.Rows[0]["DeviceName"].ToString(),
                                SN = dTableDevice.Rows[0]["SN"].ToString(),
                                Door = "",
                                Communication = dTableDevice.Rows[0]["Communication"].ToString(),
                                CommunicationDesc = dTableDevice.Rows[0]["CommunicationDesc"].ToString(),
                                IPAddress = dTableDevice.Rows[0]["IPAddress"].ToString(),
                                Port = dTableDevice.Rows[0]["Port"].ToString(),
                                ComPort = dTableDevice.Rows[0]["ComPort"].ToString(),
                                Baudrate = dTableDevice.Rows[0]["Baudrate"].ToString(),
                                status = "",
                                dStatus = "",
                                ControllerFlag = dTableDevice.Rows[0]["ControllerFlag"].ToString(),
                            }
                        );
                }
            }

            //SET CURRENT STATUTS
            ShowGridCurrentStatus();
        }

        /// <summary>
        /// Grid headers are assigned by column index 0 through 8, so these indices must match the
        /// column order defined for grdDevice; if a column is reordered or inserted there, the
        /// wrong header lands on it.
        /// </summary>
        protected void PopulateMultilangual()
        {
            _pvtNameLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_Name);
            _pvtIPLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_IPAddress);
            // The full-message header text is cached here first, because btnShowDetails reuses
            // this field further down.
            _pvtCutMessageHeader = clsFuncs.PopulateMultilangual(clsLanguage.Label_FullMessageText);

            grdDevice.Columns[0].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_DeviceName);
            grdDevice.Columns[1].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_SN);
            grdDevice.Columns[2].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_Door);
            grdDevice.Columns[3].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_Communication);
            grdDevice.Columns[4].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_IPAddress);
            grdDevice.Columns[5].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_Port);
            grdDevice.Columns[6].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_ComPort);
            grdDevice.Columns[7].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_Baudrate);
            grdDevice.Columns[8].Header = clsFuncs.PopulateMultilangual(clsLanguage.Label_Status);

            btnCancel.Content = clsLanguage.Label_Cancel;
            btnStartSync.Content = clsFuncs.PopulateMultilangual(clsLanguage.Label_StartSync);

            btnShowDetails.Content = _pvtCutMessageHeader;
            btnExport.Content = clsFuncs.PopulateMultilangual(clsLanguage.Label_ExportData);
            txtAutoReboot.Text = clsFuncs.PopulateMultilangual(clsLanguage.Label_AutoReboot);

            chkShowTreeView.Content = clsFuncs.PopulateMultilangual(clsLanguage.Label_ShowDoor);
            imgInformation.ToolTip = clsFuncs.PopulateMultilangual(clsLanguage.Label_AutoRebootToolTip);

            // The plain and completed variants of the sync message are both kept, so the window
            // can switch between them without looking them up again.
            _pvtMessageText = clsFuncs.PopulateMultilangual(clsLanguage.Label_SyncSet);
            _pvtMessageTextCompleted = clsFuncs.PopulateMultilangual(clsLanguage.Label_SyncSetCompleted);
            _pvtCutMessageEmployee = clsFuncs.PopulateMultilangual(clsLanguage.Label_Employee);
            _pvtCustomResidentLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_CustomerResident);
            _pvtCustomIDLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_CustomID);
            _pvtPositionLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_Position);
            _pvtDepartmentLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_Department);
            _pvtCardNoLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_CardNo);
            _pvtGroupLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_Group);
            _pvtAccesssibleTimeLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_AccesssibleTime);
            _pvtTimeReadyLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_TimeReady);
            _pvtActivationLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_Activation);
            _pvtExpiryLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_Expiry);
            _pvtFingers1Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers1);
            _pvtFingers2Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers2);
            _pvtFingers3Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers3);
            _pvtFingers4Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers4);
            _pvtFingers5Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers5);
            _pvtFingers6Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers6);
            _pvtFingers7Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers7);
            _pvtFingers8Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers8);
            _pvtFingers9Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers9);
            _pvtFingers10Label = clsFuncs.PopulateMultilangual(clsLanguage.Label_Fingers10);
            _pvtFaceLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_FaceInformation);
            _pvtCarDescriptionLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_CarDescription);
            _pvtParkingZoneLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_ParkingZone);
            _pvtStartTimeLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_ParkingStartTime);
            _pvtEndTimeLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_ParkingEndTime);
            _pvtPersonalMSGLabel = clsFuncs.PopulateMultilangual(clsLanguage.Label_PersonalMSG);
        }

        /// <summary>
        /// Clears and rebuilds the whole door tree from the database. Any exception, including one
        /// from LoadDefaultCreateDoorGroupNode, is caught here and written to the error log rather
        /// than passed to the caller.
        /// </summary>
        protected void LoadTreeView()
        {
            string docPath = string.Empty;

            try
            {
                docPath = clsFuncs.PopulateMultilangual(clsLanguage.Label_AllDoorGroup);

                treeView.Items.Clear();

                // The door table is disposed when this block ends, so it is only valid for the
                // node-building and counting calls made inside it.
                using (DataTable dTableDoor = clsSQL.Door_Get())
                {
                    TreeViewItem rootNode = new TreeViewItem();
                    rootNode.Header = clsUIHelper.FormatHierarchyTreeViewItem(clsLanguage.Label_AllDoorGroup, docPath, true, true, _ProcessBoxCheckedUnchecked);
                    // Tag layout is an object array of four values. For the root it is id "0", the
                    // translated caption, null, and "0". Top-level groups use GroupID, ParentID,
                    // tblPathName, and "1", so the fourth value separates the root from the first
                    // group level.
                    rootNode.Tag = new object[] { "0", docPath, null, "0" };
                    rootNode.ItemContainerStyle = FindResource("HierarchyTreeViewItemContainerStyle") as Style;

                    treeView.Items.Add(rootNode);
                    // Group nodes are added before the bold, expand, select, and check steps, so
                    // those steps act on a fully built tree.
                    LoadDefaultCreateDoorGroupNode(rootNode, dTableDoor);
                    SetBoldTextToChildren(rootNode, 0);
                    rootNode.IsExpanded = true;
                    rootNode.IsSelected = true;
                    CheckCurrentNode(rootNode);

                    // The root label shows the number of rows in the door table, which is every
                    // door regardless of which group it belongs to.
                    clsUIHelper.UpdateTextBlockRootNodeTreeView(rootNode, dTableDoor.Rows.Count, docPath);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsLanguage.Label_Sync_LoadingDataFrm, clsTrace.Usrnm, clsTrace.ClassNmeSyncDeviceSettings + ".LoadTreeView", ex.Message);
            }
        }

        /// <summary>
        /// Adds one node under parentNode for each group with no parent, and labels it with the
        /// doors directly in that group plus the count returned for its subtree.
        /// </summary>
        protected void LoadDefaultCreateDoorGroupNode(TreeViewItem parentNode, DataTable dTableDoor)
        {
            int iDoorTotalInGroup = 0;

            using (DataTable dTable = clsFuncs.GetAllDoorGroup(isMaster: false))
            {
                using (DataSet dSetTreeView = new DataSet())
                {
                    // The group table is placed in a DataSet so that a self-relation can be
                    // defined between GroupID and ParentID on the same table.
                    dSetTreeView.Tables.Add(dTable);
                    // Creating this relation adds a unique constraint on GroupID and a foreign key
                    // on ParentID by default. A duplicate GroupID, or a ParentID with no matching
                    // GroupID, throws here, and that exception ends up logged by LoadTreeView.
                    dSetTreeView.Relations.Add("Parent/Child", dSetTreeView.Tables[0].Columns["GroupID"], dSetTreeView.Tables[0].Columns["ParentID"]);

                    foreach (DataRow rw in dSetTreeView.Tables[0].Rows)
                    {
                        // Only rows with a null ParentID become nodes at this level; nested groups
                        // are reached through RecursivelyPopulate from their top-level ancestor.
                        if (rw.IsNull("ParentID"))
                        {
                            // The filter is built by concatenating the GroupID value, for example
                            // "GroupID = 5 ", and it counts only the doors assigned directly to
                            // this group.
                            DataRow[] dRows = dTableDoor.Select("GroupID = " + rw["GroupID"].ToString() + @" ");
                            iDoorTotalInGroup = dRows.Length;

                            TreeViewItem childNode = new TreeViewItem();
                            childNode.Header = clsUIHelper.FormatHierarchyTreeViewItem(clsLanguage.Label_Any, rw["Descriptions"].ToString(), true, true, _ProcessBoxCheckedUnchecked);
                            childNode.Tag = new object[] { rw["GroupID"].ToString(), rw["ParentID"].ToString(), rw["tblPathName"].ToString(), @"1" };
                            childNode.ItemContainerStyle = FindResource("HierarchyTreeViewItemContainerStyle") as Style;
                            parentNode.Items.Add(childNode);

                            // The returned count is added to the direct door count rather than
                            // replacing it.
                            int iLevelAfterCurrentLevel = RecursivelyPopulate(dTableDoor, rw, childNode);

                            // Worked example: a group with 3 doors of its own whose
                            // RecursivelyPopulate call returns 4 gets a label total of 7.
                            int iTotalDeviceForThisNode = iDoorTotalInGroup + iLevelAfterCurrentLevel;

                            // The node header is rewritten with the group description and the
                            // combined total once the subtree is complete, because the count is
                            // only known after recursion.
                            clsUIHelper.UpdateTextBlockRootNodeTreeView(childNode, iTotalDeviceForThisNode, rw["Descriptions"].ToString());
                        }
                    }
                }
            }
        }

        #endregion
    }
}
