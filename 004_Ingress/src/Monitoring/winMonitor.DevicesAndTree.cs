/*
 * Runs the monitoring window's device tree, its status and door filters, its camera popups and its
 * remote door commands. Checking a device node adds it to objTreeViewSelectedDevice and starts a
 * background thread. That thread opens the device connection, records it in deviceConnections and
 * updates the shared objMonitoringDoor list; unchecking reverses those steps and disconnects. The
 * tree click handlers disable the tree and then wait on a worker thread until the connection map
 * and the selection map have the same size, after which the tree is enabled again. The status
 * check boxes and the door picker become DataTable filter strings, kept in m_sStatusFilter and
 * m_sDoorFilter before the door grid is reloaded, and RemoteAction sends open, close or stop-alarm
 * commands through the connected device objects of one door.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using Ingressus;
using DevExpress.Xpf.Core;
using Ingress.reports.popup;
using DevExpress.Xpf.Editors.Settings;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;
using System.Collections.Concurrent;
using zkemkeeper;
using System.Runtime.ExceptionServices;
using AppLib;
using AppLib.model;
using System.Windows.Media.Effects;
using System.Media;
using NAudio.Wave;
using Tool = DevExpress.Xpf.Docking.DocumentPanel;
using UserControl = System.Windows.Controls.UserControl;
using Window = System.Windows.Window;
using System.Windows.Threading;
using System.Windows.Interop;
using MjpegProcessor;
using Ingress.Modules;

namespace Ingress.Monitoring
{
    /// <summary>
    /// Interaction logic for winMonitor.xaml
    /// </summary>
    public partial class winMonitor : DXWindow
    {
        #region private methods for CCTV

        #region Data Playback via popup diolog window

        /// <summary>
        /// Builds the playback window for the event time and camera, registers it in
        /// MainWindow.gTempListOfFloatingWindow_CP and shows it, then runs a dispatcher loop on the
        /// calling thread. Any exception is swallowed, so a window that fails to open leaves no
        /// trace.
        /// </summary>
        protected void NewCameraWinThread_Playback(string eventTime, Camera obj)
        {
            try
            {
                Ingress.Monitoring.wCamera_Playback dlg = new Ingress.Monitoring.wCamera_Playback(eventTime.ToString(), obj);
                MainWindow.gTempListOfFloatingWindow_CP.Add(dlg);
                dlg.Show();
                // Dispatcher.Run does not return until the current thread's dispatcher shuts down,
                // so the calling thread stays inside this method for as long as the window's
                // dispatcher runs.
                System.Windows.Threading.Dispatcher.Run();
            }
            catch
            {
            }
        }

        #endregion

        #region Live view via popup diolog window

        /// <summary>
        /// Opens a live camera window for the given camera and registers it in
        /// MainWindow.gTempListOfFloatingWindow. It starts no dispatcher loop of its own, so it
        /// needs a thread that already has one; ShowLiveView queues it onto the application
        /// dispatcher.
        /// </summary>
        protected void NewCameraWinThread_Live(Camera obj)
        {
            try
            {
                Ingress.Monitoring.wCamera_live dlg = new Ingress.Monitoring.wCamera_live(obj);
                MainWindow.gTempListOfFloatingWindow.Add(dlg);
                dlg.Show();
            }
            catch
            {
            }
        }

        #endregion

        #endregion

        #region Define

        /// <summary>
        /// Shows live video from a door's first camera. The call ends silently on an empty door ID,
        /// on a user without the live-view privilege, or when GetDoorFirstCameraInfo finds no
        /// camera for the door.
        /// </summary>
        public void ShowLiveView(string doorID)
        {
            try
            {
                if (String.IsNullOrEmpty(doorID))
                    return;

                if (!UserPrivilege.Monitoring.ShowLiveView)
                    return;

                Camera obj = null;

                if (clsFuncs.GetDoorFirstCameraInfo(doorID, ref obj))
                {
                    // BeginInvoke queues the window creation on the application's UI dispatcher
                    // and returns at once, so the window is built on that thread whichever thread
                    // called this method.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { NewCameraWinThread_Live(obj); }));
                }
            }
            catch { }

        }
        /// <summary>
        /// Overload for the door tile that is currently selected. Element 0 of the tile's object[]
        /// Tag is the door ID passed to the string overload, and with no tile selected nothing
        /// happens.
        /// </summary>
        public void ShowLiveView()
        {
            try
            {
                if (m_gDoorDevice == null)
                    return;
                ShowLiveView(((object[])m_gDoorDevice.Tag)[0].ToString());
            }
            catch { }

        }

        private void OnShowLiveViewClick(object sender, RoutedEventArgs e)
        {
            ShowLiveView();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Reports whether any row of dtData has a camera value. A row counts only when its camera
        /// column is not null and is not the literal 'A-'. A null table or a failing filter
        /// expression falls into the catch and yields false.
        /// </summary>
        protected bool IsDataTableHasCCTV(DataTable dtData)
        {
            try
            {
                DataRow[] foundRows;

                foundRows = dtData.Select(modMonitoring.CAMERA_COLUMN + " is not null and " + modMonitoring.CAMERA_COLUMN + " <> 'A-'");
                if (foundRows.Length > 0)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the four status check boxes into a DataTable filter expression. With All checked,
        /// or with none of Alarm, Fail and Normal checked, the filter matches every row that has a
        /// door status. Otherwise each checked box appends the shared connect clause plus its own
        /// status clauses, each one ending in ' or ', and the joined string is trimmed at both
        /// ends. Returns null if building the string throws.
        /// </summary>
        public string GetCheckFilter()
        {
            try
            {
                // Clause shared by every status choice: door status 1 with a device status below
                // 4. It is prepended again for each checked box, so checking both Alarm and Fail
                // puts it into the string twice.
                string strConnect = "(" + modMonitoring.DOORSTATUS_COLUMN + " = 1 and " + modMonitoring.DEVICESTATUS_COLUMN +
                                    " < 4 and " + modMonitoring.DOORSTATUS_COLUMN + " not in (0, 2, 4, 5, 7, 8)) or ";
                // Alarm maps to device status 3 or 5 and Fail to device status 2 or 4 on the next
                // line; Normal, added below, maps to door status 0.
                string strAlarm = modMonitoring.DEVICESTATUS_COLUMN + " = 3 or " + modMonitoring.DEVICESTATUS_COLUMN + " = 5 or ";
                string strFail = modMonitoring.DEVICESTATUS_COLUMN + " = 2 or " + modMonitoring.DEVICESTATUS_COLUMN + " = 4 or ";
                string strAll = "";

                if (checkAll.IsChecked == true)
                {
                    strAll = modMonitoring.DOORSTATUS_COLUMN + " is not null";
                }
                else
                {
                    if (checkAlarm.IsChecked == true)
                        strAll = strAll + strConnect + strAlarm;

                    if (checkFail.IsChecked == true)
                        strAll = strAll + strConnect + strFail;

                    if (checkNormal.IsChecked == true)
                        strAll = strAll + strConnect + modMonitoring.DOORSTATUS_COLUMN + " = 0 or ";

                    // When none of the three boxes is checked, nothing was appended and the string
                    // is empty, so the Remove calls in the other branch would throw on it; this
                    // branch falls back to the match-all filter instead.
                    if (checkNormal.IsChecked == false && checkFail.IsChecked == false && checkAlarm.IsChecked == false)
                    {
                        strAll = modMonitoring.DOORSTATUS_COLUMN + " is not null";
                    }
                    else
                    {
                        strAll = strAll.Remove(0, 4);
                        // Drops the trailing ' or ' left behind by the last clause that was
                        // appended.
                        strAll = strAll.Remove(strAll.Length - 4, 4);
                    }
                }

                return strAll;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a DataTable filter for the doors named in txtDeviceIDFilter. When m_bAllDoor is
        /// set it returns a match-all filter and ignores the text. Otherwise the text is split by
        /// the modMonitoring.TXTDEVICEIDFILTER_SPLIT pattern, and each piece becomes a door-equals
        /// clause joined to the next by ' or '. Returns null if any step throws.
        /// </summary>
        public string GetSelectDoor()
        {
            try
            {
                if (m_bAllDoor)
                {
                    return modMonitoring.DOOR_COLUMN + " is not null";
                }
                string filter = "";
                string strSelect = modMonitoring.DOOR_COLUMN + " = ";
                string[] filtered = Regex.Split(txtDeviceIDFilter.Text.Trim(), modMonitoring.TXTDEVICEIDFILTER_SPLIT);
                string sFilter = "";

                int i = 0;
                // Each piece after the first loses its first character before it is quoted, so '
                // D2' becomes 'D2'. The first piece is used as it is.
                foreach (string sName in filtered)
                {
                    if (i != 0)
                    {
                        sFilter = sName.Remove(0, 1);
                    }
                    else
                    {
                        sFilter = sName;
                    }

                    filter = filter + strSelect + "'" + sFilter + "' or ";
                    i++;
                }

                filter = filter.Remove(0, 3);

                return filter;
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Keeps the All box consistent with the three status boxes. If m_bAllChecked is set, All
        /// is unchecked and enabled again so the other boxes take over. If that leaves none of
        /// Alarm, Normal and Fail checked, All is forced back on and locked, so one choice is
        /// always in effect. The filter is then rebuilt and the door grid reloaded.
        /// </summary>
        private void checkAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_bAllChecked)
                {
                    this.checkAll.IsChecked = false;
                    this.checkAll.IsEnabled = true;
                }
                if (this.checkAlarm.IsChecked == false && this.checkNormal.IsChecked == false && this.checkFail.IsChecked == false)
                {
                    this.checkAll.IsChecked = true;
                    this.checkAll.IsEnabled = false;
                }

                m_sStatusFilter = GetCheckFilter();
                LoadGridDoorZone();
            }
            catch { }
        }

        /// <summary>
        /// Opens the door picker with the current table, text and all-doors flag. Only an OK result
        /// (true) replaces m_tblDevice, m_bAllDoor and the text; a cancel leaves all three as they
        /// were. The new text is what GetSelectDoor later splits.
        /// </summary>
        private void txtDeviceIDFilter_click(object sender, RoutedEventArgs e)
        {
            reports.popup.wDoor wDoor = new reports.popup.wDoor(m_tblDevice, txtDeviceIDFilter.Text.Trim(), m_bAllDoor, true, 2);
            bool? result = wDoor.ShowDialog();
            if (result == true)
            {
                m_tblDevice = wDoor.DoorInfo;
                m_bAllDoor = wDoor.AllSelected;
                txtDeviceIDFilter.Text = wDoor.DoorName;
            }
        }

        /// <summary>
        /// If All is checked, the three status boxes are cleared, All is locked so it cannot be
        /// unchecked directly, m_bAllChecked is set and the grid is reloaded. Otherwise all four
        /// boxes are enabled again and the flag is cleared, with no reload.
        /// </summary>
        private void checkCurr_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkAll.IsChecked == true)
            {
                this.checkFail.IsChecked = false;
                this.checkNormal.IsChecked = false;
                this.checkAlarm.IsChecked = false;
                this.checkAll.IsEnabled = false;
                m_bAllChecked = true;
                LoadGridDoorZone();
            }
            else
            {
                if (checkFail.IsEnabled == false)
                {
                    checkFail.IsEnabled = true;
                }
                if (checkNormal.IsEnabled == false)
                {
                    checkNormal.IsEnabled = true;
                }
                if (checkAlarm.IsEnabled == false)
                {
                    checkAlarm.IsEnabled = true;
                }
                this.checkAll.IsEnabled = true;
                m_bAllChecked = false;
            }
        }

        /// <summary>
        /// Rebuilds the door filter from the editor text and reloads the door grid. When
        /// GetSelectDoor hits an error it returns null, and that null is stored as the filter.
        /// </summary>
        private void txtDeviceIDFilter_ValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            m_sDoorFilter = GetSelectDoor();
            LoadGridDoorZone();
        }

        #endregion

        #region Connect & Disconnect Device

        /// <summary>
        /// Checks and connects every device in dtData that has a node in objTreeDevice, looked up
        /// by the device column; devices with no node are skipped. A null or empty table returns
        /// before the tree is disabled.
        /// </summary>
        protected void AutoConnectDevice(DataTable dtData)
        {
            try
            {
                int i = 0;
                if (dtData == null || dtData.Rows.Count == 0)
                    return;

                // The tree is disabled while rows are selected, because each check starts a
                // connection. BlockTreeviewWhenConnected then waits on this UI thread until every
                // selected device is connected or has failed.
                treeView.IsEnabled = false;
                treeView.Cursor = Cursors.Wait;

                foreach (DataRow dr in dtData.Rows)
                {
                    string sKey = dr[modMonitoring.DEVICE_COLUMN].ToString();
                    TreeViewItem item = null;

                    if (objTreeDevice.TryGetValue(sKey, out item))
                    {
                        System.Windows.Controls.CheckBox chkBox = TreeViewHelper.FindCheckBox(item);
                        chkBox.IsChecked = true;
                        // Passing false suppresses the connection-count warning during this bulk
                        // connect. The call adds the device to the selection map and starts its
                        // connection thread.
                        this.SelectDeselectAllChildItem(item, chkBox, false);
                        i++;
                        // Checks the parent, and any ancestors above it, once all of its children
                        // are checked.
                        RecursivelyCheckParentChecked(item);
                    }
                }

                UpdateToolCaption();
                UpdateTreeViewCheckboxState();
                // Runs on the calling thread, so execution stays here, pumping the dispatcher only
                // through DoEvents, until the selection map and the connection map match in size.
                BlockTreeviewWhenConnected(true);

                treeView.IsEnabled = true;
                treeView.Cursor = Cursors.Arrow;
            }
            catch { }
        }

        #region Check Connect status is complete

        protected void BlockTreeviewWhenConnected(bool isConnect)
        {
            if (isConnect)
            {
                // Busy-waits until the connected-device map has as many entries as the
                // selected-device map. Each pass sleeps half a second and then pumps the
                // dispatcher. A device that fails to connect leaves the selected map
                // (LoadDevicefail), so the wait also ends when every selected device failed.
                while (true)
                {
                    if (deviceConnections.Count == objTreeViewSelectedDevice.Count)
                    {
                        break;
                    }
                    Thread.Sleep(500);
                    DoEvents();
                }
            }
            else
            {
                // On disconnect the two maps likewise need only match in size, so an empty pair
                // also ends the wait.
                while (true)
                {
                    if (deviceConnections.Count == objTreeViewSelectedDevice.Count)
                    {
                        break;
                    }
                    Thread.Sleep(500);
                    DoEvents();
                }
            }
        }

        /// <summary>
        /// Synchronously invokes an empty delegate at Background priority on the application
        /// dispatcher. It returns only after the dispatcher has worked through queued items of
        /// higher priority, such as input and rendering. When called from a worker thread, it waits
        /// for the UI thread to clear that queue.
        /// </summary>
        protected void DoEvents()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                DispatcherPriority.Background,
                new ThreadStart(delegate { }));
        }

        #endregion

        /// <summary>
        /// Gives keyboard focus to the tree item under the pressed point and marks the preview
        /// event handled, which keeps the press from reaching the item's normal mouse-down
        /// handling. A press outside any item passes through untouched.
        /// </summary>
        private void TreeViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = TreeViewHelper.GetParentTreeViewItem(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                item.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Checks or unchecks everything below the clicked node and brings the ancestor boxes in
        /// line. The tree then stays disabled until a background worker sees that the connection
        /// map and the selection map have the same size.
        /// </summary>
        protected void chkGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;

                //Get the tree view itemthat contains the check box clicked.
                TreeViewItem item = TreeViewHelper.GetTreeViewItem((DependencyObject)sender);
                if (item != null)
                {
                    //Set the item to have kbd focus also.This is optional of course.
                    item.Focus();
                    e.Handled = true;
                    CheckBox chk = sender as CheckBox;
                    // IsChecked.Value throws for an indeterminate box; the catch below swallows
                    // that, and the tree is never disabled.
                    bool state = chk.IsChecked.Value;

                    treeView.IsEnabled = false;
                    treeView.Cursor = Cursors.Wait;

                    // Re-arms the connection-count warning, so one group click can show it at most
                    // once; SelectDeselectAllChildItem clears the flag when the warning fires.
                    m_bShowConnectWarning = true;
                    this.RecursivelySelectChildItem(item, state);

                    if (state)
                        this.RecursivelyCheckParentChecked(item);
                    else
                        this.RecursiveDeselectParent(item);

                    // DoWork runs BlockTreeviewWhenConnected on a pool thread, so its sleeps do
                    // not freeze the window. RunWorkerCompleted is raised back on the UI thread
                    // because the worker was started from it, which is what allows the control
                    // updates in that handler.
                    using (var t = new BackgroundWorker())
                    {
                        t.DoWork += (o, ee) =>
                        {
                            BlockTreeviewWhenConnected(state);
                        };

                        t.RunWorkerCompleted += (o, ee) =>
                        {
                            UpdateToolCaption();
                            UpdateTreeViewCheckboxState();
                            treeView.IsEnabled = true;
                            treeView.Cursor = Cursors.Arrow;

                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                        };

                        t.RunWorkerAsync();
                    }
                }
            }
            catch
            {
            }

            // Runs right after the worker starts, so the window cursor goes back to Arrow while
            // the tree keeps its Wait cursor until the worker completes.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Sets every child box to isChecked. Element 3 of each Tag holds the node kind. City and
        /// area nodes are walked recursively, and device nodes are connected or disconnected
        /// through SelectDeselectAllChildItem using the current m_bShowConnectWarning. Nodes of any
        /// other kind only get their own box set.
        /// </summary>
        protected void RecursivelySelectChildItem(TreeViewItem parent, bool isChecked)
        {
            foreach (TreeViewItem item in parent.Items)
            {
                System.Windows.Controls.CheckBox c = TreeViewHelper.FindCheckBox(item);
                c.IsChecked = isChecked;

                if (((object[])item.Tag)[3].ToString() == modMonitoring.CITY_KEY)
                {
                    RecursivelySelectChildItem(item, isChecked);
                }
                if (((object[])item.Tag)[3].ToString() == modMonitoring.AREA_KEY)
                {
                    RecursivelySelectChildItem(item, isChecked);
                }
                else if (((object[])item.Tag)[3].ToString() == modMonitoring.DEVICE_KEY)
                {
                    this.SelectDeselectAllChildItem(item, c, m_bShowConnectWarning);
                    UpdateToolCaption();
                    UpdateTreeViewCheckboxState();
                }
            }
        }

        /// <summary>
        /// Walks upward, checking a parent only when every one of its children is checked and then
        /// testing that parent's own parent the same way. With three children of which two are
        /// checked, the walk stops and nothing changes. A parent with no children is never checked
        /// here.
        /// </summary>
        protected void RecursivelyCheckParentChecked(TreeViewItem child)
        {
            try
            {
                TreeViewItem parent = child.Parent as TreeViewItem;
                if (parent != null)
                {
                    int iCheckCounter = 0;
                    foreach (TreeViewItem node in parent.Items)
                    {
                        if (TreeViewHelper.IsChecked(node))
                        {
                            iCheckCounter++;
                        }
                    }

                    if (iCheckCounter == parent.Items.Count && parent.Items.Count != 0)
                    {
                        TreeViewHelper.ToggleCheckBox(parent, true);
                        this.RecursivelyCheckParentChecked(parent);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Unchecks every ancestor up to the root without looking at siblings, since one unchecked
        /// child is enough to make each ancestor no longer fully selected.
        /// </summary>
        protected void RecursiveDeselectParent(TreeViewItem node)
        {
            try
            {
                TreeViewItem parent = node.Parent as TreeViewItem;
                if (parent != null)
                {
                    TreeViewHelper.ToggleCheckBox(parent, false);
                    this.RecursiveDeselectParent(parent);
                }
            }
            catch { }
        }

        /// <summary>
        /// Treats the clicked node as a device node. Unlike chkGroup_Click, it shows the
        /// connection-count warning through the default argument and updates the caption before the
        /// wait. Its completion handler only enables the tree again.
        /// </summary>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;

                //Get the tree view itemthat contains the check box clicked.
                TreeViewItem item = TreeViewHelper.GetTreeViewItem((DependencyObject)sender);
                if (item != null)
                {
                    //Set the item to have kbd focus also.This is optional of course.
                    item.Focus();
                    e.Handled = true;
                    CheckBox chk = sender as CheckBox;
                    bool state = chk.IsChecked.Value;

                    treeView.IsEnabled = false;
                    treeView.Cursor = Cursors.Wait;

                    // Starts the connection or disconnection of this device; the wait below then
                    // runs on a worker thread.
                    this.SelectDeselectAllChildItem(item, chk);
                    UpdateToolCaption();
                    UpdateTreeViewCheckboxState();

                    if(!state)
                        this.RecursiveDeselectParent(item);
                    else
                        this.RecursivelyCheckParentChecked(item);

                    using (var t = new BackgroundWorker())
                    {
                        t.DoWork += (o, ee) =>
                        {
                            BlockTreeviewWhenConnected(state);
                        };

                        t.RunWorkerCompleted += (o, ee) =>
                        {
                            treeView.IsEnabled = true;
                            treeView.Cursor = Cursors.Arrow;

                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                        };

                        t.RunWorkerAsync();
                    }
                }
            }
            catch
            {
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Select or deselect all child items depends on the state of the CheckBox of the parent item
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem node, System.Windows.Controls.CheckBox chk, bool isShowWarning = true)
        {
            // The device node's parent is used as its door node. In the device node's Tag, element
            // 0 is the device key, element 1 the device name, element 5 its DataRow, and element 6
            // is passed to GetMonitorDoorList. The door node's Tag holds the door ID at 0, the
            // door name at 1 and the camera at 7.
            TreeViewItem doorNode = node.Parent as TreeViewItem;

            string sKey = ((object[])node.Tag)[0].ToString();
            string sDoorID = ((object[])doorNode.Tag)[0].ToString();

            if (chk.IsChecked == true)
            {
                try
                {
                    // The connection threads update this same selection map under
                    // Lock_OnTreeNodeSelected, which is why the check and the add happen inside
                    // it.
                    lock (Lock_OnTreeNodeSelected)
                    {
                        TreeViewSelectedDeviceModel objUItem = null;
                        // A device already in the map is left alone. The return leaves the whole
                        // method, so no second connection thread starts for that device.
                        if (objTreeViewSelectedDevice.TryGetValue(sKey, out objUItem))
                        {
                            // connected device already, double selected ?, return
                            return;
                        }

                        // The entry starts as Connecting. ConnectDevice later sets Connected on
                        // success, or only clears Connecting on failure.
                        objTreeViewSelectedDevice.Add(sKey, new TreeViewSelectedDeviceModel { Item = node, Connected = false, Connecting = true, DoorID = sDoorID });
                    }

                    // The warning only fires once the selection count goes past m_iConnectWarnCount. It
                    // also clears m_bShowConnectWarning, so the rest of a recursive group select goes on
                    // without repeating the warning. The device is still connected either way.
                    if (isShowWarning && objTreeViewSelectedDevice.Count > m_iConnectWarnCount)
                    {
                        m_bShowConnectWarning = false;
                        string msg = clsFuncs.PopulateMultilangual(modMonitoring.TREEVIEW_WARN_CONNECT_WARN_COUNT);
                        msg = msg.Replace(modMonitoring.TREEVIEW_WARN_CONNECT_COUNT_KEY, m_iConnectWarnCount.ToString());
                        MainWindow.ShowMessageBox(msg, System.Windows.MessageBoxImage.Exclamation);
                    }

                    chk.IsEnabled = false;

                    // Marks the device for real-time monitoring in the stored data; the deselect
                    // path writes false.
                    AppLib.Data.Function.UpdateDeviceRealTimeFlag(sKey, true);

                    // When GetMonitorDoorList returns true, the whole door icon list is rebuilt.
                    // Otherwise only the door tile registered in objDoorDevice, if there is one,
                    // has its tooltip refreshed.
                    if (GetMonitorDoorList(doorNode, ((object[])node.Tag)[1].ToString(), ((object[])node.Tag)[6].ToString()))
                    {
                        LoadDoorZoneIconList();
                    }
                    else
                    {
                        Grid grdDX = null;
                        if (objDoorDevice.TryGetValue(sDoorID, out grdDX))
                        {
                            RefreshDoorToolTip(grdDX, sDoorID);
                        }
                    }

                    // Returns as soon as the connection thread has started; the selection entry is
                    // updated from that thread when the attempt ends.
                    ConnectDevice(sKey, sDoorID, ((object[])node.Tag)[5] as DataRow, ((object[])doorNode.Tag)[1].ToString(), ((object[])doorNode.Tag)[7].ToString());
                }
                catch { }
            }
            else
            {
                try
                {
                    // deviceStatus ends as -2 when no other selected device shares this door. It
                    // is -1 when one does but is still connecting, and otherwise it takes that
                    // device's last known status.
                    bool bDelDoor = false;
                    int deviceStatus = -2;
                    Grid grdDX = null;

                    lock (Lock_OnTreeNodeSelected)
                    {
                        // Removing the device first means the scan below sees only the other
                        // devices of the same door; the first match it finds wins.
                        objTreeViewSelectedDevice.Remove(sKey);
                        foreach (KeyValuePair<string, TreeViewSelectedDeviceModel> pair in objTreeViewSelectedDevice)
                        {
                            if (pair.Value.DoorID == sDoorID)
                            {
                                deviceStatus = pair.Value.DeviceStatus;
                                if (pair.Value.Connecting)
                                {
                                    deviceStatus = -1;
                                }
                                break;
                            }
                        }
                    }

                    lock (Lock_MonitoringDoor)
                    {
                        // A door entry holds a primary and an optional secondary device. Removing
                        // the primary promotes the secondary into the primary slots, or drops the
                        // whole door entry when there is no secondary. Removing the secondary only
                        // blanks its slots.
                        List<MonitoringDoorModel> listMonitorDoorModelFind = this.objMonitoringDoor.FindAll(m => m.DoorID == sDoorID);
                        if (listMonitorDoorModelFind.Count > 0)
                        {
                            string sKeyDevice = ((object[])node.Tag)[1].ToString().Trim();
                            string sMName = listMonitorDoorModelFind[0].DeviceName.Trim();
                            string sMName2 = listMonitorDoorModelFind[0].DeviceName2.Trim();
                            string sMIP = listMonitorDoorModelFind[0].DeviceIP.Trim();
                            string sMIP2 = listMonitorDoorModelFind[0].DeviceIP2.Trim();
                            if (sKeyDevice.Equals(sMName))
                            {
                                if (string.IsNullOrEmpty(sMName2))
                                {
                                    this.objMonitoringDoor.Remove(listMonitorDoorModelFind[0]);
                                    bDelDoor = true;
                                }
                                else
                                {
                                    listMonitorDoorModelFind[0].DeviceName = sMName2;
                                    listMonitorDoorModelFind[0].DeviceIP = sMIP2;
                                    listMonitorDoorModelFind[0].DeviceName2 = "";
                                    listMonitorDoorModelFind[0].DeviceIP2 = "";

                                    // The door status is recomputed only for a known status of 0
                                    // or more; with the remaining device still connecting (-1) or
                                    // absent (-2) the old text stays. For example, if door D1 has
                                    // A as primary and B as secondary still connecting, unchecking
                                    // A moves B into the primary slots and leaves the status
                                    // unchanged.
                                    if (deviceStatus >= 0)
                                        listMonitorDoorModelFind[0].DoorStatus = clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, deviceStatus);
                                }
                            }
                            else if (sKeyDevice.Equals(sMName2))
                            {
                                listMonitorDoorModelFind[0].DeviceName2 = "";
                                listMonitorDoorModelFind[0].DeviceIP2 = "";

                                if (deviceStatus >= 0)
                                    listMonitorDoorModelFind[0].DoorStatus = clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, deviceStatus);
                            }
                        }
                    }

                    AppLib.Data.Function.UpdateDeviceRealTimeFlag(sKey, false);

                    if (objDoorDevice.TryGetValue(sDoorID, out grdDX))
                    {

                    }

                    // The door entry is gone, so its tile is removed from objDoorDevice and
                    // pnlDoor and the icon list is rebuilt. m_gDoorDevice is cleared first if it
                    // pointed at that tile.
                    if (bDelDoor)
                    {
                        if (grdDX != null && this.m_gDoorDevice == grdDX)
                            this.m_gDoorDevice = null;

                        objDoorDevice.Remove(sDoorID);
                        pnlDoor.Children.Remove(grdDX);

                        LoadDoorZoneIconList();
                    }
                    else
                    {
                        RefreshDoorToolTip(grdDX, sDoorID);
                        RefreshDoorStatus(sDoorID);
                    }
                }
                catch { }

                // Called outside the try, so the device is disconnected even when the door updates
                // above throw.
                this.DisconnectDevice(sKey, sDoorID);
            }
        }

        protected void UpdateTreeViewCheckboxState()
        {
        }

        /// <summary>
        /// Loads the device's row from the device table and, when a row exists, tries to connect on
        /// a new thread. On success the thread fills in the selection entry, the door entry in
        /// objMonitoringDoor and deviceConnections. On failure it reports through LoadDevicefail.
        /// When no row matches, no thread starts.
        /// </summary>
        protected void ConnectDevice(string sDeviceID, string sDoorID, DataRow dr, string sDoorName, string sDoorCamera)
        {
            // A null ID becomes empty, and each single quote is doubled before the value is placed
            // inside the SQL string literal.
            DataTable dtDeviceData = clsCommon.SQLDataTable("select * from " + mod.TABLE_DEVICE + 
                " where "+ mod.DEVICE_COLUMN + "='" + (sDeviceID ?? "").Replace("'", "''") + "'");

            if (dtDeviceData.Rows.Count > 0)
            {
                MonitorDevice sdk = null;

                Thread thread = new Thread(() =>
                {
                    int deviceStatus = 0, typeCode = 1;

                    int iRealIndex = 0;
                    string sName = dtDeviceData.Rows[0][mod.DEVICE_COLUMN].ToString();
                    string ip = dtDeviceData.Rows[0][mod.DEVICEIP_COLUMN].ToString();
                    int port = clsFuncs.GetValue<int>(dtDeviceData.Rows[0][mod.DEVICEIPPORT_COLUMN]);
                    string sName2 = dtDeviceData.Rows[0][mod.DEVICE2_COLUMN].ToString();
                    string ip2 = dtDeviceData.Rows[0][mod.DEVICEIP2_COLUMN].ToString();
                    int port2 = clsFuncs.GetValue<int>(dtDeviceData.Rows[0][mod.DEVICEIPPORT2_COLUMN]);

                    // A device with no name or no primary IP is reported through LoadDevicefail as
                    // not existing, and the thread ends without touching the selection entry.
                    if (string.IsNullOrEmpty(sName))
                    {
                        LoadDevicefail(ref dr, clsFuncs.PopulateMultilangual(modMonitoring.RESULTMSG_CANNOT_FIND_DEVICE) + modMonitoring.RESULTMSG_SPLIT + clsFuncs.PopulateMultilangual(modMonitoring.RESULTMSG_STATUS_DESC_NOT_EXISTING));
                        return;
                    }

                    if (string.IsNullOrEmpty(ip))
                    {
                        LoadDevicefail(ref dr, clsFuncs.PopulateMultilangual(modMonitoring.RESULTMSG_CANNOT_FIND_DEVICE) + modMonitoring.RESULTMSG_SPLIT + clsFuncs.PopulateMultilangual(modMonitoring.RESULTMSG_STATUS_DESC_NOT_EXISTING));
                        return;
                    }

                    // With no second device name, only the first address is tried. With a second
                    // name, the second address is also tried when the first call returns non-zero,
                    // and a non-zero result from it replaces the first and writes the second name
                    // into dr. A zero first result writes the first name into dr.
                    if (string.IsNullOrEmpty(sName2))
                    {
                        iRealIndex = clsDevice.EstablishTCPPortConnection(ip, port, out typeCode, out sdk);
                    }
                    else
                    {
                        iRealIndex = clsDevice.EstablishTCPPortConnection(ip, port, out typeCode, out sdk);
                        if (iRealIndex != 0)
                        {
                            int iRealIndex1 = clsDevice.EstablishTCPPortConnection(ip2, port2, out typeCode, out sdk);
                            if (iRealIndex1 != 0)
                            {
                                iRealIndex = iRealIndex1;
                                dr[modMonitoring.DEVICE_COLUMN] = sName2;
                            }
                        }
                        else
                        {
                            dr[modMonitoring.DEVICE_COLUMN] = sName;
                        }
                    }

                    if (iRealIndex != 0)
                    {
                        iRealIndex = clsDevice.EstablishTCPPortConnection(ip, port, out typeCode, out sdk);
                        if (iRealIndex != 0)
                        {
                            int iRealIndex1 = clsDevice.EstablishTCPPortConnection(ip2, port2, out typeCode, out sdk);
                            if (iRealIndex1 != 0)
                            {
                                iRealIndex = iRealIndex1;
                                dr[modMonitoring.DEVICE_COLUMN] = sName2;
                            }
                        }
                        else
                        {
                            dr[modMonitoring.DEVICE_COLUMN] = sName;
                        }
                    }

                    // From this point on, a non-zero index counts as a connection.
                    if (iRealIndex != 0)
                    {
                        // The status is read with true first and read again with false if that
                        // gives -2. A status still at -2 forces typeCode to 1 and is stored in the
                        // selection entry as 0.
                        deviceStatus = clsDevice.GetDeviceStatus(sdk, true);

                        if (deviceStatus == -2)
                            deviceStatus = clsDevice.GetDeviceStatus(sdk, false);

                        if (deviceStatus == -2)
                            typeCode = 1;

                        if (typeCode == 1)
                        {
                            lock (Lock_OnTreeNodeSelected)
                            {
                                TreeViewSelectedDeviceModel objUItem = null;
                                if (objTreeViewSelectedDevice.TryGetValue(sDeviceID, out objUItem))
                                {
                                    objTreeViewSelectedDevice[sDeviceID].DeviceStatus = (deviceStatus == -2) ? 0 : deviceStatus;
                                    objTreeViewSelectedDevice[sDeviceID].Connected = true;
                                    objTreeViewSelectedDevice[sDeviceID].Connecting = false;
                                }
                            }
                        }
                        else if (typeCode == 2)
                        {
                            lock (Lock_OnTreeNodeSelected)
                            {
                                TreeViewSelectedDeviceModel objUItem = null;
                                if (objTreeViewSelectedDevice.TryGetValue(sDeviceID, out objUItem))
                                {
                                    objTreeViewSelectedDevice[sDeviceID].DeviceStatus = 1;
                                    objTreeViewSelectedDevice[sDeviceID].Connected = true;
                                    objTreeViewSelectedDevice[sDeviceID].Connecting = false;
                                }
                            }
                        }

                        // Reuses the first door entry with this door ID or appends a new one, then
                        // overwrites all of its fields from this device's row. DoorStatusImgUrl
                        // becomes an empty string for status 0 and null for any other status.
                        lock (Lock_MonitoringDoor)
                        {
                            MonitoringDoorModel monitoringDoorModel = null;
                            List<MonitoringDoorModel> listMonitorDoorModelFind = this.objMonitoringDoor.FindAll(m => m.DoorID == sDoorID);
                            if (listMonitorDoorModelFind.Count > 0)
                            {
                                monitoringDoorModel = listMonitorDoorModelFind[0];
                            }
                            else
                            {
                                monitoringDoorModel = new MonitoringDoorModel();
                                this.objMonitoringDoor.Add(monitoringDoorModel);
                            }

                            monitoringDoorModel.DoorID = sDoorID;
                            monitoringDoorModel.DoorName = sDoorName;
                            monitoringDoorModel.CameraID = sDoorCamera;
                            monitoringDoorModel.DeviceName = sName;
                            monitoringDoorModel.DeviceIP = ip;
                            monitoringDoorModel.DeviceName2 = sName2;
                            monitoringDoorModel.DeviceIP2 = ip2;
                            monitoringDoorModel.DoorStatus = clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, deviceStatus);
                            monitoringDoorModel.DoorStatusImgUrl = deviceStatus == 0 ? "" : null;
                            monitoringDoorModel.CommTime = clsCommon.GetCurrentTime();
                        }

                        // Adding the entry here is what BlockTreeviewWhenConnected counts, so a
                        // waiting click handler can finish once every selected device has reached
                        // this point or failed.
                        lock (deviceConnectionsLock) deviceConnections[sDeviceID] = sdk;


                        IMonitoringInfoCallback monitoringInfoCallback = null;
                        // If a monitoring client is registered under sKeyClient, the refreshed
                        // door list is sent to it through its callback.
                        if (listMClient.TryGetValue(sKeyClient, out monitoringInfoCallback))
                        {
                            this.GetMonitorDoorList(ref monitoringInfoCallback);
                        }
                    }
                    else
                    {
                        // The failure message carries the IP. Clearing Connecting stops the entry
                        // from reading as pending.
                        LoadDevicefail(ref dr, clsFuncs.PopulateMultilangual(modMonitoring.RESULTMSG_CANNOT_CONNECT_DEVICE) + modMonitoring.RESULTMSG_SPLIT + clsFuncs.PopulateMultilangual(modMonitoring.RESULTMSG_STATUS_DESC_CANNOT_CONNECT), ip);

                        lock (Lock_OnTreeNodeSelected)
                        {
                            TreeViewSelectedDeviceModel objUItem = null;
                            if (objTreeViewSelectedDevice.TryGetValue(sDeviceID, out objUItem))
                            {
                                objTreeViewSelectedDevice[sDeviceID].Connecting = false;
                            }
                        }
                    }
                });
                // The connect work runs on its own STA background thread, so it cannot hold the
                // process open on exit. dr and the selection map are changed from this thread,
                // which is why the map updates are done under Lock_OnTreeNodeSelected.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Under deviceConnectionsLock, stops and disconnects the device's connection object and
        /// removes it from deviceConnections. That removal is what lets the disconnect wait finish.
        /// An unknown device ID does nothing.
        /// </summary>
        protected void DisconnectDevice(string sDeviceID, string sDoorID)
        {
            try
            {
                lock (deviceConnectionsLock) 
                {
                    MonitorDevice sdk = null;
                    if (deviceConnections.TryGetValue(sDeviceID, out sdk))
                    {
                        sdk.Stop(true);
                        sdk.Disconnect();
                        deviceConnections.Remove(sDeviceID);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sends a command to the connected device objects whose DoorID equals sDoorID. Open and
        /// close act on the first matching device only and then leave the loop, while stop-alarm
        /// goes on through every match. When nothing matched, or the device refused an open or
        /// close, a failure is logged with the localized action name; a stop-alarm with no match
        /// logs nothing.
        /// </summary>
        protected void RemoteAction(string sDoorID, int action) // 0:Open, 1:Close, 2:StopAlarm
        {
            try
            {
                bool bExists = false;
                foreach (KeyValuePair<string, MonitorDevice> pair in deviceConnections)
                {
                    MonitorDevice sdk = pair.Value;

                    if (sdk.DoorID == sDoorID)
                    {
                        bExists = true;

                        if (action == 0)
                        {
                            // A successful open marks the device as opened remotely and on alarm.
                            // It also stamps CloseDoorTime with the current time and sets
                            // IsReceivedCloseDoor.
                            if (sdk.OpenDoor())
                            {
                                InsertDoorRemoteLog(sdk.GetSN(), sdk.DoorID, sdk.DoorName, sdk.DeviceAttribute, (int)DoorRemote.REMOTE_OPEN);
                                sdk.DeviceOpenDoor = true;
                                sdk.IsOnAlarm = true;
                                sdk.CloseDoorTime = DateTime.Now;
                                sdk.IsReceivedCloseDoor = true;
                            }
                            else
                            {
                                // A refused command is handled like a missing device, so the
                                // failure log below records it.
                                bExists = false;
                            }
                            break;
                        }
                        else if (action == 1)
                        {
                            if (sdk.CloseDoor())
                            {
                                InsertDoorRemoteLog(sdk.GetSN(), sdk.DoorID, sdk.DoorName, sdk.DeviceAttribute, (int)DoorRemote.REMOTE_CLOSE);
                                // Waits one second after the close command before reading the
                                // alarm and door magnet state. If the device still reports an
                                // alarm and GetDoorMagStatus returns false, IsReceivedCloseDoor is
                                // cleared and a close event is logged too. IsOnAlarm is cleared in
                                // either case.
                                System.Threading.Thread.Sleep(1000);

                                if (sdk.GetDeviceAlarmStatus() && !sdk.GetDoorMagStatus())
                                {
                                    sdk.IsReceivedCloseDoor = false;
                                    InsertDoorEventLog(sdk.GetSN(), sdk.DoorID, sdk.DoorName, sdk.DeviceAttribute, (int)DoorEvent.EF_CLOSE, false);
                                }
                                sdk.IsOnAlarm = false;
                            }
                            else
                            {
                                bExists = false;
                            }
                            break;
                        }
                        else if (action == 2)
                        {
                            // Each matching device gets a status update, a stop-alarm log entry
                            // and a cancel command. There is no break, so every device on the door
                            // is handled.
                            UpdateDeviceStatus(pair.Value.DeviceID, false, true, 1);
                            InsertDoorRemoteLog_StopAlarm(sdk.GetSN(), sdk.DoorID, sdk.DoorName, sdk.DeviceAttribute);
                            sdk.CancelAlarm();
                        }
                    }
                }

                if (!bExists)
                {
                    if (action == 0 || action == 1)
                        InsertDoorRemoteFail(sDoorID, action == 0 ? clsFuncs.PopulateMultilangual(modMonitoring.LOG_OPEN) : clsFuncs.PopulateMultilangual(modMonitoring.LOG_CLOSE));

                    return;
                }
            }
            catch { }
        }

        #endregion
    }
}
