/*
 * A window for removing access: it lists the doors and their devices in a check-box tree and lists
 * users in a grid where every row starts ticked. The constructor stores the caller's door and user
 * tables and fills in the user group if none was given. It then sets the captions, builds the door
 * tree and binds the grid, in that order. Helpers handle the grid's select-all header and nested
 * dispatcher frames that keep the UI painting during long work. A second set of helpers writes
 * timestamped log lines, newest first, into the status box.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using System.Threading;
using System.Windows;
using System.Linq;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.Platform;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winRemoveAccessUser.xaml
    /// </summary>
    public partial class winRemoveAccessUser
    {
        /// <summary>
        /// Its signature matches DependencyObject.SetValue, so an instance can be bound straight to
        /// a control's SetValue and run through Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        private string strTemp = string.Empty;
        private string strRootNode = string.Empty;
        private string m_sName = string.Empty;
        private int m_iAccessID = 0;
        private int m_iUserGroup = 0;

        private int m_iSelCount = 0;

        private DataTable m_dTableDoor = new DataTable();
        private DataTable m_dTableUser = new DataTable();

        /// <summary>
        /// The status box shows this document, so every log paragraph is added here; para is
        /// replaced for each new message.
        /// </summary>
        private FlowDocument doc = new FlowDocument();
        private Paragraph para = new Paragraph();

        public winRemoveAccessUser(string sName, int iAccessID, int iUserGroup, DataTable dTableDoor, DataTable dTableUser)
        {
            InitializeComponent();
            Common.SetupWindow(this);

            rtbStatus.Document = doc;
            rtbStatus.Document.Blocks.Clear();

            m_sName = sName;
            m_iAccessID = iAccessID;
            // A group of 0 means the caller gave none, so the group is looked up from the access
            // ID and converted with clsCommon.ToInt.
            m_iUserGroup = iUserGroup == 0 ? clsCommon.ToInt(clsSQL.Access_GetUserGroup(iAccessID)) : iUserGroup;
            m_dTableDoor = dTableDoor;
            m_dTableUser = dTableUser;
            // The order matters: Initialise sets strRootNode, which LoadDoorList uses as the root
            // caption. The grid is bound last.
            Initialise();
            LoadDoorList();
            PopulateGridControl();
        }

        #region Form Handling
        private void Initialise()
        {
            Title = m_sName + " - " + clsFuncs.PopulateMultilangual("Remove Access");
            btnOK.Content = clsFuncs.PopulateMultilangual("Remove");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            chkUploadNew.Content = clsFuncs.PopulateMultilangual("Upload new user without access");
            chkDoNotUploadOthers.Content = clsFuncs.PopulateMultilangual("Do not upload new access with existing user");
            grcNo.Header = clsFuncs.PopulateMultilangual("No");
            grcUsername.Header = clsFuncs.PopulateMultilangual("Full Name");
            grcUserID.Header = clsFuncs.PopulateMultilangual("Staff No");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Department");
            grpLog.Header = clsFuncs.PopulateMultilangual("Logs");
            strRootNode = clsFuncs.PopulateMultilangual("Doors");
        }

        /// <summary>
        /// Builds a single root node holding one node per door. Under each door it adds that door's
        /// devices. Any exception is logged, and because the root is only added to DoorTreeView at
        /// the end, a failure leaves the tree empty rather than half built.
        /// </summary>
        private void LoadDoorList()
        {
            try
            {
                Style treeViewItemStyle = FindResource("NoErrorTreeView") as Style;

                TreeViewItem doorRoot = new TreeViewItem();
                doorRoot.Header = Common.CreateTreeIcon("ACCESS_DOOR", strRootNode, true, true);
                // Door tags are laid out as {door_id, door_name, "", "DOOR", door_type}.
                // GetAllSelectedAccessLevelList reads index 0 of these tags as the door ID.
                doorRoot.Tag = new object[] { "Root Node for Doors", strRootNode, null, "TVITEM" };
                doorRoot.ItemContainerStyle = treeViewItemStyle;

                // The comma-joined ID list, for example "3,7", filters the doors read from the
                // database. An empty list is passed through unchanged.
                string sDoorID = GetSelectedDoor(m_dTableDoor);
                using (DataTable dtDoor = clsSQL.Door_GetList(sDoorID))
                {
                    using (var dsDevice = clsFuncs.GetAllDoorDevice())
                    {
                        using (var dtDeviceTransferList = clsSQL.Device_GetTransferList())
                        {
                            foreach (DataRow row in dtDoor.Rows)
                            {
                                TreeViewItem door = new TreeViewItem();
                                door.ItemContainerStyle = treeViewItemStyle;
                                door.Tag = new object[] { row["door_id"], row["door_name"], "", "DOOR", row["door_type"] };

                                // Doors of type "EM" get the ACCESS_DOOR icon, and all other types
                                // get ACCESS_SQUARE_DOOR.
                                if (row["door_type"].ToString() == "EM")
                                    door.Header = Common.CreateTreeIcon("ACCESS_DOOR", row["door_name"].ToString(), true, true);
                                else
                                    door.Header = Common.CreateTreeIcon("ACCESS_SQUARE_DOOR", row["door_name"].ToString(), true, true);

                                // The filter text is built from the raw ID, so door 5 gives
                                // "door_id = 5".
                                DataRow[] rows = dsDevice.Select("door_id = " + row["door_id"].ToString() + "");
                                foreach (DataRow r in rows)
                                {
                                    // Devices on EM doors are always added and always shown as
                                    // offline.
                                    if (row["door_type"].ToString() == "EM")
                                    {
                                        LoadDeviceNode(door, treeViewItemStyle, r["iddevice"].ToString(), "ConnUnit",
                                                        r["devicename"].ToString(), false,
                                        r["device_ipaddr"].ToString(), r["device_model"].ToString(),
                                        r["device_serial"].ToString());
                                    }
                                    else
                                    {
                                        // On other door types a device is added only if it has a
                                        // row in the transfer list where idTransfer equals its
                                        // iddevice. Devices without such a row are left out of the
                                        // tree.
                                        DataRow[] dtRowExt = dtDeviceTransferList.Select("idTransfer = " + r["iddevice"].ToString() + "");
                                        if (dtRowExt.Length != 0)
                                        {
                                            // A reader_group_status of "0" or "-2" counts as
                                            // offline, and any other value counts as online. For
                                            // example, "1" gives a normal icon and "-2" gives a
                                            // grey one.
                                            if (dtRowExt[0]["reader_group_status"].ToString() != "0" && dtRowExt[0]["reader_group_status"].ToString() != "-2")
                                            {
                                                LoadDeviceNode(door, treeViewItemStyle, r["iddevice"].ToString(), "ConnUnit",
                                                            r["devicename"].ToString(), true,
                                                            r["device_ipaddr"].ToString(), r["device_model"].ToString(),
                                                            r["device_serial"].ToString());
                                            }
                                            else
                                            {
                                                LoadDeviceNode(door, treeViewItemStyle, r["iddevice"].ToString(), "ConnUnit",
                                                            r["devicename"].ToString(), false,
                                                r["device_ipaddr"].ToString(), r["device_model"].ToString(),
                                                r["device_serial"].ToString());
                                            }
                                        }
                                    }
                                }

                                doorRoot.Items.Add(door);
                            }
                        }
                    }
                }

                DoorTreeView.Items.Add(doorRoot);
                DoorTreeView.ItemContainerStyle = treeViewItemStyle;

                doorRoot.IsExpanded = true;
                Common.SelectTreeViewItem(doorRoot);
                // The root is passed to the recursive selection with true after it has been
                // expanded and selected.
                Common.RecursiveTreeSelection(doorRoot, true);
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove GetDoorList", "FormRemve.LoadDoorList", er.ToString());
            }
        }

        /// <summary>
        /// Device tags are laid out as {iddevice, deviceName, "DEVICE", "TVITEM", deviceType},
        /// which differs from the door tag layout. The parent node is expanded after each device is
        /// added.
        /// </summary>
        protected void LoadDeviceNode(TreeViewItem parentnode, Style treeStyle, string iddevice, string deviceType,
                                    string deviceName, bool isOnline, string sIPAddr, string sModel, string sSerial)
        {
            TreeViewItem device_Node = new TreeViewItem();

            device_Node.Tag = new object[] { iddevice, deviceName, "DEVICE", "TVITEM", deviceType };
            device_Node.ItemContainerStyle = treeStyle;
            // The tooltip's status text is "Online" only for online devices, and empty otherwise.
            device_Node.ToolTip = Common.GenerateUnitToolTip(sIPAddr, sModel, sSerial, isOnline ? "Online" : "");

            if (deviceType == "CameraUnit")
            {
                device_Node.Header = Common.CreateTreeIcon("ACCESS_CAMERAUNIT", deviceName, false, false);
            }
            else if (deviceType == "IOUnit")
            {
                // IO units are always drawn grey, whatever the online flag says.
                device_Node.Header = Common.CreateTreeIconWithColour("ACCESS_IOUNIT", deviceName, false, false, Brushes.Gray);
            }
            else
            {
                // This window only passes "ConnUnit", so devices reach this branch and show a
                // biometric icon, grey when offline.
                if (isOnline == true)
                    device_Node.Header = Common.CreateTreeIcon("ACCESS_BIOMETRIC", deviceName, false, false);
                else
                    device_Node.Header = Common.CreateTreeIconWithColour("ACCESS_BIOMETRIC", deviceName, false, false, Brushes.Gray);
            }

            parentnode.Items.Add(device_Node);
            parentnode.IsExpanded = true;
        }

        /// <summary>
        /// Binds a copy of the user table with every row's selItem set to true, then shows the
        /// header check box as checked. The source table must have a selItem column; if it does
        /// not, the error is logged and the grid is left unbound.
        /// </summary>
        public void PopulateGridControl()
        {
            try
            {
                using (DataTable dTab = m_dTableUser.Copy())
                {
                    for (int i = 0; i < dTab.Rows.Count; i++)
                    {
                        dTab.Rows[i]["selItem"] = true;
                    }

                    gridControl1.ItemsSource = dTab;
                }

                SetViewHeaderChecked(true);
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove PopulateGridControl", "FormRemove.PopulateGridControl", er.ToString());
            }
        }

        #endregion Form Handling

        #region Helper Functions

        /// <summary>
        /// Joins the door_id values of the given table with commas and drops the trailing comma, so
        /// rows 3 and 7 give "3,7". An empty table makes it read the doors linked to m_iAccessID
        /// instead. No rows, or an exception, returns an empty string.
        /// </summary>
        private string GetSelectedDoor(DataTable dTableDoor)
        {
            string sDoorID = string.Empty;

            try
            {
                if (dTableDoor.Rows.Count == 0)
                {
                    // Only the local parameter is reassigned here, so m_dTableDoor stays as the
                    // caller passed it.
                    dTableDoor = clsSQL.Access_GetDoorDisplay(m_iAccessID.ToString());

                    foreach (DataRow row in dTableDoor.Rows)
                    {
                        sDoorID = sDoorID + row["door_id"].ToString() + ",";
                    }
                }
                else
                {
                    foreach (DataRow row in dTableDoor.Rows)
                    {
                        sDoorID = sDoorID + row["door_id"].ToString() + ",";
                    }
                }

                sDoorID = sDoorID != string.Empty ? sDoorID.Remove(sDoorID.Length - 1, 1) : sDoorID;
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove GetSelectedDoor", "FormRemove.GetSelectedDoor", er.ToString());
            }

            return sDoorID;
        }
       
        /// <summary>
        /// Turns the tree, grid, both check boxes and both buttons on or off together. DoEvents
        /// then lets the change paint before the caller goes on.
        /// </summary>
        private void SetFormControlStatus(bool status)
        {
            DoorTreeView.IsEnabled = status;
            // While "Do not upload new access with existing user" is ticked, the grid stays
            // disabled even when the rest of the form is enabled.
            gridControl1.IsEnabled = chkDoNotUploadOthers.IsChecked == true ? false : status;
            chkDoNotUploadOthers.IsEnabled = status;
            chkUploadNew.IsEnabled = status;
            btnOK.IsEnabled = status;
            btnCancel.IsEnabled = status;
            DoEvents();
        }

        /// <summary>
        /// Counts the visible data rows whose selItem is true and commits each one, then sets the
        /// header check box to match. For example, with 5 rows and 5 ticked the header is checked;
        /// with 4 ticked, or with no rows, it is unchecked.
        /// </summary>
        protected void SetViewFlag()
        {
            int iCounter = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rowhandle))
                    {
                        var bSelect = clsCommon.ToBoolean(gridControl1.GetCellValue(rowhandle, "selItem"));

                        if (bSelect == true)
                        {
                            iCounter++;

                            gridControl1.SetCellValue(rowhandle, "selItem", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // VisibleRowCount also counts group rows, which the loop skips, so the header can
                // only be checked when no group rows are visible.
                if (iCounter == gridControl1.VisibleRowCount && iCounter != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove SetViewFlag", "FormRemove.SetViewFlag", er.ToString());
            }
        }

        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // A new header template is built on every call, and its check box is wired to
                // SelectAll.
                gridControl1.Columns[0].HeaderTemplate = Common.CreateHeaderCheckBox(status, SelectAll);
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove SetViewHeaderChecked", "FormRemove.SetViewHeaderChecked", er.ToString());
            }
        }

        /// <summary>
        /// The header box's current state decides the action: if it is checked, all rows are
        /// unticked and unselected; otherwise all are ticked and selected. The edit is then
        /// committed and focus returned to the grid.
        /// </summary>
        private void SelectAll(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bool isChecked = (sender as CheckEdit).IsChecked == true;
                if (isChecked)
                {
                    SetColSelectAll(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetColSelectAll(true);
                    gridControl1.SelectAll();
                }

                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove SelectAll", "FormRemove.SelectAll", er.ToString());
            }
        }

        /// <summary>
        /// Sets selItem on every visible row that is not a group row. BeginDataUpdate/EndDataUpdate
        /// wrap the loop, and EndDataUpdate sits in finally so the grid resumes updating even if a
        /// row fails.
        /// </summary>
        private void SetColSelectAll(bool select)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rowhandle))
                    {
                        gridControl1.SetCellValue(rowhandle, "selItem", select);
                    }
                }
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove SetColSelectAll", "FormRemove.SetColSelectAll", er.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }

        #endregion

        #region 'Thread Functions'

        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// Work of higher priority, such as layout, rendering and input, runs before the frame
        /// closes and the call returns.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,new SendOrPostCallback(delegate(object param)
            {
                ((DispatcherFrame)param).Continue = false;
            }
            ), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Writes iValue as a double to the progress bar's ValueProperty on the UI thread, then
        /// pumps the dispatcher so the bar repaints.
        /// </summary>
        private void UpdateProgressBar(UpdateProgressBarDelegate updatePbDelegate, int iValue)
        {
            try
            {
                // The delegate argument is replaced here with one bound to
                // barProgressDevice.SetValue, so that bar is always the target.
                updatePbDelegate = new UpdateProgressBarDelegate(barProgressDevice.SetValue);
                Dispatcher.Invoke(updatePbDelegate, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)iValue });
                DoEvents();
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FormRemove UpdateProgressBar", "FormRemove.UpdateProgressBar", er.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Adds one log paragraph to the status box. A call with both texts empty does nothing, and
        /// a call from another thread is re-posted to the UI thread with the same arguments.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError)
        {
            if (sTarget == string.Empty && sMessage == string.Empty) return;

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ShowMessageDelegate(ShowCurrentUpdateStatus), sTarget, new object[] { sMessage, isError });
            else
            {
                try
                {
                    // Create the Paragraph 
                    this.para = new Paragraph();
                    // Distance between paragraphs.
                    this.para.LineHeight = 0.5;   // LineHeight * 96

                    // A "Result" line shows only that word in black. Other lines read "time ::
                    // target :: message", in red when isError is set.
                    if (sTarget == "Result")
                    {
                        para.Foreground = Brushes.Black;
                        para.Inlines.Add(sTarget);
                    }
                    else
                    {
                        para.Foreground = (isError == true) ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Black;
                        para.Inlines.Add(clsFuncs.Process_Time(System.DateTime.Now) + " :: " + sTarget + " :: " + sMessage);

                    }
                    // The first line is appended and bumps iLogLineCount. After that, each line
                    // goes before the current first block, so the newest message is always at the
                    // top.
                    if (iLogLineCount == 0)
                    {
                        this.doc.Blocks.Add(this.para);
                        iLogLineCount++;
                    }
                    else
                        this.doc.Blocks.InsertBefore(this.doc.Blocks.FirstBlock, this.para);
                    
                    // Any exception while building or adding the line is swallowed, so logging
                    // never interrupts the caller.
                    UpdateStatusViewer();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Handles a press on a tree check box. It walks from the check box to its StackPanel
        /// parent, then to the TreeViewItem that owns it. It selects that item, cascades a checked
        /// state down its children and refreshes the parents' state. If the layout differs, the
        /// null reference is caught and logged.
        /// </summary>
        private void TreeView_PreviewMouseDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkbox = e.Source as CheckBox;
                    StackPanel stackP = chkbox.Parent as StackPanel;
                    TreeViewItem tvi = stackP.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                    // This runs in the preview phase, before the check box toggles, so it passes
                    // the opposite of the current state. A box that is checked now cascades false,
                    // and an unchecked one cascades true.
                    if (chkbox.IsChecked == true)
                    {
                        // cascade select
                        TreeViewItemExtensions.PopulateCheckedState(tvi, false);
                        
                        // [update parent selection status]
                        TreeViewItemExtensions.SetParentSelected(tvi);
                    }
                    else
                    {
                        // cascade select
                        TreeViewItemExtensions.PopulateCheckedState(tvi, true);
                        // [update parent selection status]
                        TreeViewItemExtensions.SetParentSelected(tvi);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TreeView_PreviewMouseDown_1 @Ucontroller", "Error at", ex.ToString());
            }
        }
        /// <summary>
        /// Selects the tree item whether the press lands on its check box, on the item itself or on
        /// its icon image. The check box and the image both reach the item through their StackPanel
        /// parent.
        /// </summary>
        private void TreeView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkbox = e.Source as CheckBox;
                    StackPanel stackP = chkbox.Parent as StackPanel;
                    TreeViewItem tvi = stackP.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem tView = e.Source as TreeViewItem;
                    tView.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    System.Windows.Controls.Image impactedImage = e.Source as System.Windows.Controls.Image;
                    StackPanel stackP = impactedImage.Parent as StackPanel;
                    TreeViewItem tvi = stackP.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TreeView_PreviewMouseDown @Ucontroller", "Error at stkPs_MouseLeftButtonDown", ex.ToString());
            }
        }

        /// <summary>
        /// Reads only the door nodes directly under the root and collects tag index 0 of each
        /// checked door. Devices are never included. With doors 3 and 7 checked the result is
        /// "3,7"; with none checked it is an empty string.
        /// </summary>
        private string GetAllSelectedAccessLevelList()
        {
            string _zones = string.Empty;
            try
            {
                TreeViewItem treeParent = DoorTreeView.Items[0] as TreeViewItem;
                foreach (TreeViewItem item in treeParent.Items)
                {
                    CheckBox Checker = TreeViewItemExtensions.FindCheckBox(item);
                    if (Checker.IsChecked == true)
                    {
                        _zones += ((object[])item.Tag)[0].ToString();
                        _zones += ",";
                    }
                }
                _zones = (_zones != string.Empty) ? _zones.Remove(_zones.Length - 1, 1) : _zones;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "GetFinalSelectedZoneList @uc_zone", "Error at ", ex.ToString());
            }

            return _zones;
        }
    }
}
