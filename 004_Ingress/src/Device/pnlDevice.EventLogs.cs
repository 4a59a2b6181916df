/*
 * Loads a device's event log and operation log into two grids for a chosen From/To date and time
 * range, and carries the device menu actions that activate, enable, disable and export the
 * selected device. Both loaders check the pickers, build range strings with one extra minute on
 * the end, fetch DataTables, sort them by Timestamp descending, number the rows in an added isnew
 * column and translate the text column before binding. The device in question is worked out from
 * MainWindow.selectedNode, whose Tag is read as an object array. ActivateDevice hands over to
 * EnabledDevice_Server, which then calls ShowDeviceEnabledState to set the toolbar buttons.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Data;
using AppLib;
using AppLib.lib;
using AppLib.model;
using core = AppLib.core;
using AppLib.Data;
using DevExpress.Xpf.Editors;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlDevice.xaml
    /// </summary>
    public partial class pnlDevice : UserControl {

        /// <summary>
        /// Fills grdEvent with the event history of the current device for the range in
        /// txtDateFrom/txtDateTo plus their time boxes. Ingressus devices get one log looked up by
        /// serial number; other devices get four stand-alone sources merged into one table. Any
        /// exception is written to the error log with its message only, and the user sees no
        /// message for it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadGridViewEventsLog() {
            try {
                #region 'Validate date range selection'
                // Both checks return before the wait cursor is set, so an invalid range leaves the
                // cursor as it was and the grid keeps its old rows.
                if (string.IsNullOrEmpty(txtDateFrom.DisplayDateTime) || string.IsNullOrEmpty(txtDateTo.DisplayDateTime)) {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select From/To Date."), MessageBoxImage.Warning);
                    return;
                }
                else if (txtDateFrom.DateTime > txtDateTo.DateTime) {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, MessageBoxImage.Warning);
                    return;
                }
                #endregion

                string DateFrom = string.Empty;
                string DateTo = string.Empty;
                // The range is sent to the data calls as strings: the date part from
                // clsCommon.ToDate joined by a space to the time text after ProcessDateTimeFormat.
                DateFrom = clsCommon.ToDate(txtDateFrom.DateTime) + " " + clsFuncs.ProcessDateTimeFormat(txtDateFromTime.Text.Trim(), true);
                DateTime dtDateTo = clsCommon.ToDateTime(clsCommon.ToDate(txtDateTo.DateTime) + " " + clsFuncs.ProcessDateTimeFormat(txtDateToTime.Text.Trim(), true));
                // A to-time of 17:30 becomes 17:31 here, so events stamped during the last
                // selected minute still fall inside the range sent to the queries.
                dtDateTo = dtDateTo.AddMinutes(1);  // Add extra 1 minute
                DateTo = clsCommon.ToDateFormat_24Hour(dtDateTo.ToString());

                this.Cursor = System.Windows.Input.Cursors.Wait;

                // Clearing the source first means the grid stays empty when no rows are found or
                // an exception is thrown later.
                grdEvent.ItemsSource = null;

                // Initialize new columns
                using (DataTable dt = new DataTable()) {
                    // The three columns give the merged table a shared schema; each source table
                    // is merged in only when it has rows, so an empty result adds nothing.
                    dt.Columns.Clear();
                    dt.Columns.Add("Timestamp");
                    dt.Columns.Add("TimestampText");
                    dt.Columns.Add("Eventname");

                    // GetParentItemID picks the device id from the tree node; IsIngressus decides
                    // which set of log sources is read.
                    if (clsFuncs.IsIngressus(GetParentItemID().ToString())) {
                        using (DataTable dtIngressusLog = clsFuncs.GetIngressusEventLogBySerialNo(txtSerialNo.Text, DateFrom, DateTo)) {
                            if (dtIngressusLog.Rows.Count > 0) 
                                dt.Merge(dtIngressusLog);
                        }
                    }
                    else {
                        // Standalone
                        using (DataTable dtSA = clsFuncs.GetStandAloneTransactionByDevice(MainWindow.selectedNodeID.ToString(), DateFrom, DateTo)) {
                            // The three stand-alone queries use MainWindow.selectedNodeID
                            // directly, while the door remote log below is looked up by the door
                            // id found from the serial number.
                            if (dtSA.Rows.Count > 0) dt.Merge(dtSA);
                        }

                        using (DataTable dtEvent = clsFuncs.GetStandAloneDoorEventLogByDevice(MainWindow.selectedNodeID.ToString(), DateFrom, DateTo)) {
                            if (dtEvent.Rows.Count > 0) dt.Merge(dtEvent);
                        }

                        using (DataTable dtStatus = Function.GetStandAloneStatusByDevice(MainWindow.selectedNodeID.ToString(), DateFrom, DateTo)) {
                            if (dtStatus.Rows.Count > 0) dt.Merge(dtStatus);
                        }

                        // Door remote event log
                        string DoorID = clsFuncs.GetDoorIDBySerialNo(txtSerialNo.Text.Trim());
                        using (DataTable dtDoorRemote = clsFuncs.GetStandAloneDoorRemoteEventLogByDoor(DoorID, DateFrom, DateTo)) {
                            if (dtDoorRemote.Rows.Count > 0)
                                dt.Merge(dtDoorRemote);
                        }
                    }                    


                    // isnew is added only after all merges, so it never comes from the source
                    // tables and starts empty in every row.
                    if (dt.Rows.Count > 0) {
                        DataColumn colLatest = new DataColumn("isnew");
                        colLatest.DataType = typeof(System.Int32);
                        dt.Columns.Add(colLatest);

                        using (DataView dv = new DataView(dt)) {
                            // ToTable copies the rows in sorted order into a new table, and that
                            // copy is what gets numbered and bound.
                            dv.Sort = "Timestamp desc";
                            using (DataTable dtSorted = dv.ToTable()) {
                                int x = 0;
                                foreach (DataRow dr in dtSorted.Rows) {
                                    x++;
                                    // Rows are numbered from 1 in sorted order: the first row
                                    // after sorting gets 1, the next 2, and so on; the string is
                                    // stored in the Int32 column.
                                    dr["isnew"] = x.ToString();
                                    // Timestamp is rewritten in place for display after sorting,
                                    // so the sort above runs on the stored values, not on the
                                    // formatted text.
                                    dr["Timestamp"] = clsCommon.ToDateTimeFormatByCalendarType(dr["Timestamp"].ToString(), IngressLib.SystemSettings.DateTimeFormat);
                                    dr["Eventname"] = clsFuncs.PopulateMultilangual(dr["Eventname"].ToString());
                                }

                                grdEvent.ItemsSource = dtSorted;
                            }
                        }
                    }
                    else {
                        // ShowArrowCursor also calls ResetCursorBusyValue before the no-record
                        // message is shown.
                        ShowArrowCursor();
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog("Ingress.Device", "pnlDevice.LoadGridViewEventsLog", "", ex.Message);
            }

            // Reached after a load and after a caught exception, so the wait cursor is undone on
            // both paths; the early validation returns skip it.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }


        /// <summary>
        /// Same pipeline as LoadGridViewEventsLog, but for grdOPLog with one source,
        /// GetDeviceOperationLog by serial number, and Operation as the translated column. With
        /// IgnoreDateRange true the picker checks are skipped, yet the range strings are still
        /// built and passed along with the flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadGridViewOpLog(bool IgnoreDateRange) {
            try {
                #region 'Validate date range selection'
                if (!IgnoreDateRange) {
                    if (string.IsNullOrEmpty(txtDateFrom_OP.DisplayDateTime) || string.IsNullOrEmpty(txtDateTo_OP.DisplayDateTime)) {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select From/To Date."), MessageBoxImage.Warning);
                        return;
                    }
                    else if (txtDateFrom_OP.DateTime > txtDateTo_OP.DateTime) {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, MessageBoxImage.Warning);
                        return;
                    }
                }

                string DateFrom = string.Empty;
                string DateTo = string.Empty;
                // This runs even when IgnoreDateRange is true, so the _OP pickers are read
                // whatever their state.
                DateFrom = clsCommon.ToDate(txtDateFrom_OP.DateTime) + " " + clsFuncs.ProcessDateTimeFormat(txtDateFromTime_OP.Text.Trim(), true);
                DateTime dtDateTo = clsCommon.ToDateTime(clsCommon.ToDate(txtDateTo_OP.DateTime) + " " + clsFuncs.ProcessDateTimeFormat(txtDateToTime_OP.Text.Trim(), true));
                dtDateTo = dtDateTo.AddMinutes(1);  // Add extra 1 minute
                DateTo = clsCommon.ToDateFormat_24Hour(dtDateTo.ToString());
                #endregion

                this.Cursor = System.Windows.Input.Cursors.Wait;

                grdOPLog.ItemsSource = null;

                using (DataTable dt = clsFuncs.GetDeviceOperationLog(txtSerialNo.Text, DateFrom, DateTo, IgnoreDateRange)) {
                    if (dt.Rows.Count > 0) {
                        // As in the event log, isnew is added to the fetched table before sorting
                        // and filled from 1 upward afterwards.
                        DataColumn ian = new DataColumn("isnew");
                        ian.DataType = typeof(System.Int32);
                        dt.Columns.Add(ian);

                        using (DataView dv = new DataView(dt)) {
                            dv.Sort = "Timestamp desc";

                            using (DataTable dtSorted = dv.ToTable()) {
                                int x = 0;
                                foreach (DataRow dr in dtSorted.Rows) {
                                    x++;
                                    dr["isnew"] = x.ToString();
                                    dr["Timestamp"] = clsCommon.ToDateTimeFormatByCalendarType(dr["Timestamp"].ToString(), IngressLib.SystemSettings.DateTimeFormat);
                                    // Operation text is passed through PopulateMultilangual row by
                                    // row after sorting.
                                    dr["Operation"] = clsFuncs.PopulateMultilangual(dr["Operation"].ToString());
                                }
                                grdOPLog.ItemsSource = dtSorted;
                            }
                        }
                    }
                    else {
                        ShowArrowCursor();
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog("Ingress.Device", "pnlDevice.LoadGridViewOpLog", "", ex.Message);
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }


        #region 'Button click events'

        /// <summary>
        /// Any edit to the operation-log From date re-syncs cboDate_OP with the picker values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtDateFrom_EditValueChanged_OP(object sender, EditValueChangedEventArgs e) {
            LoadSelectedDateComboBoxOP();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnEnter_OP_Click(object sender, RoutedEventArgs e) {
            if (MainWindow.IsServerConfigurationChange()) return;
            LoadGridViewOpLog(false);
        }
        #endregion


        /// <summary>
        /// Besides resetting the cursor, both cursor helpers call ResetCursorBusyValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ShowArrowCursor() {
            this.Cursor = Cursors.Arrow;
            ResetCursorBusyValue();
        }      


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ShowWaitCursor() {
            this.Cursor = Cursors.Wait;
            ResetCursorBusyValue();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void WriteDeviceAuditTrail() {
        }


        #region 'menu events'
        /// <summary>
        /// Builds a DeviceInfo from the panel's text boxes and from the first row of dtDeviceInfo,
        /// then opens the activation dialog. If dtDeviceInfo has no rows, the Rows[0] access
        /// throws, the catch resets the cursor and no dialog appears. When the dialog returns true
        /// the device is enabled, and if the dialog asks for it the panel is reloaded and set back
        /// to read-only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ActivateDevice() {
            if (MainWindow.IsServerConfigurationChange()) return;

            try {
                DeviceInfo info = new DeviceInfo();
                info.SerialNo = txtSerialNo.Text.Trim();
                info.Firmware = txtFirmware.Text.Trim();
                info.Model = txtType.Text.Trim();
                info.DeviceID = GetParentItemID();
                info.DeviceName = txtName.Text.Trim();

                // The IP is taken from the URL-style text through GetIPAddressByIPAddressURL; the
                // port goes through clsCommon.ToInt.
                info.IPAddress = clsFuncs.GetIPAddressByIPAddressURL(txtTcpIpAddress.Text.Trim()); 
                info.Port = clsCommon.ToInt(txtTcpPort.Text);

                // Get Serial Port details
                info.SerialPort = dtDeviceInfo.Rows[0]["siocommport"].ToString();
                info.Baudrate = clsCommon.ToInt(dtDeviceInfo.Rows[0]["siocommparam"].ToString());

                // Get TCP details
                info.CommunicationMode = clsCommon.ToInt(dtDeviceInfo.Rows[0]["commmode"].ToString());
                info.CommKey = dtDeviceInfo.Rows[0]["commkey"].ToString();
                info.MachineNo = clsCommon.ToInt(dtDeviceInfo.Rows[0]["machineno"].ToString());

                // Get other details
                info.ControllerFlag = txtControllerFlag.Text.Trim();

                // Activate processing

                wOnlineActivateDevice f1 = new wOnlineActivateDevice(info);
                if (f1.ShowDialog() == true) {
                    // EnabledDevice_Server runs its own checks, including the activation key
                    // lookup, so a successful dialog does not by itself mean the device ends up
                    // enabled.
                    EnabledDevice_Server(true);     // Enabled the device


                    if (f1.ReloadWindow) {
                        this.Cursor = System.Windows.Input.Cursors.Wait;

                        // The reload happens only when the dialog sets ReloadWindow; the controls
                        // for intTabIndex are then made non-editable.
                        LoadDefaultDeviceDetails();
                        SetControlEditable(intTabIndex, false);

                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
            }
            catch {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }



        /// <summary>
        /// Enables or disables the current device, either locally through clsFuncs.EnableDevice
        /// when SoftwareType is WCF or by sending a connect or disconnect command to the server.
        /// Enabling needs a non-empty activation key and, when the first comm mode is selected, an
        /// IP not already used by another enabled device. Each path that completes updates the
        /// toolbar buttons and writes an audit trail entry with Tag[1] of the selected node.
        /// Exceptions are swallowed with no message or log.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnabledDevice_Server(bool enabled) {
            if (MainWindow.IsServerConfigurationChange()) return;

            try {
                string DeviceID = GetParentItemID().ToString();

                if (enabled) {                    
                    string DeviceActivationKey = clsFuncs.GetDeviceActivationKey(DeviceID);
                    // An empty key stops enabling with a warning; no state, button or audit trail
                    // changes.
                    if (DeviceActivationKey == "") {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device is not activated. Please activate the device before enable it."), MessageBoxImage.Exclamation);
                        return;
                    }
                    else {
                        
                        // The duplicate-IP check runs only for comm mode index 0; other modes skip
                        // it.
                        if (cboCommMode.SelectedIndex == 0) {
                            if (clsFuncs.IsDeviceIPAdded_EnabledDevice(DeviceID, clsFuncs.GetIPAddressByIPAddressURL(txtTcpIpAddress.Text.Trim()))) {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The IP Address of the device is already defined in another activated device."), MessageBoxImage.Exclamation);
                                return;
                            }   
                        }
                        
                    }

                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.WCF) {
                        // Local mode
                        clsFuncs.EnableDevice(GetParentItemID(), enabled);
                    }
                    else {
                        // Server-Client mode                        
                        MainWindow.SendCommandToServer(AppLib.core.Client.Client_ConnectDevice(DeviceID));                       
                    }

                    ShowDeviceEnabledState(true);
                    // The buttons are switched before the audit trail is written, so a failure in
                    // WriteAuditTrail still leaves them showing the new state.
                    clsFuncs.WriteAuditTrail("Enabled", "Device", DeviceID, ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device is enabled");
                }
                else {
                    // Disabling has no key or IP check; it goes straight to the local call or the
                    // disconnect command.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.WCF) {
                        // Local mode
                        clsFuncs.EnableDevice(GetParentItemID(), false);
                    }
                    else {
                        // Server-Client mode 
                        MainWindow.SendCommandToServer(AppLib.core.Client.Client_DisconnectDevice(GetParentItemID()));
                    }
                    
                    ShowDeviceEnabledState(false);
                    clsFuncs.WriteAuditTrail("Disabled", "Device", DeviceID, ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device is disabled");
                }
            }
            catch {
            }
        }


        /// <summary>
        /// With the EnableDisableDevice privilege, exactly one of the Enable and Disable bar items
        /// is usable: enabled=true turns Enable off and Disable on. Without the privilege both are
        /// off. ResetCursorBusyValue is called in either branch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowDeviceEnabledState(bool enabled) {
            try {
                if (IngressLib.UserPrivilege.Device.EnableDisableDevice) {
                    MainWindow.barDeviceEnable.IsEnabled = !enabled;
                    MainWindow.barDeviceDisable.IsEnabled = enabled;

                    ResetCursorBusyValue();
                }
                else {
                    MainWindow.barDeviceEnable.IsEnabled = false;
                    MainWindow.barDeviceDisable.IsEnabled = false;

                    ResetCursorBusyValue();
                }
            }
            catch {
            }
        }  
        #endregion


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool IsKeylock() {
            // The device type text is what decides the keylock check.
            return clsFuncs.IsKeylock(txtType.Text.Trim());
        }

        /// <summary>
        /// Tag is read as an object array: element 3 is the menu type and element 0 of a child's
        /// Tag is its id. The device root gives 0; a device or gateway menu node gives the id of
        /// its first child item. Any other node, a menu node with no children, or any exception
        /// such as a null or short Tag falls back to MainWindow.selectedNodeID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected int GetParentItemID() {
            try {
                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == MainWindow.DeviceRootMenu) return 0;
                // The single | evaluates both comparisons; the result matches either menu type.
                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == Global.DeviceMenuType.DeviceMenu | ((object[])MainWindow.selectedNode.Tag)[3].ToString() == Global.DeviceMenuType.GatewayMenu) {
                    foreach (TreeViewItem item in MainWindow.selectedNode.Items) {
                        // The loop returns on its first item, so only the first child is ever
                        // read.
                        return clsCommon.ToInt(((object[])item.Tag)[0].ToString());
                    }
                }
                else {
                    // Device no
                    return MainWindow.selectedNodeID;
                }

                return MainWindow.selectedNodeID;
            }
            catch {
                // Device no
                return MainWindow.selectedNodeID;
            }
        }


        /// <summary>
        /// Mirrors GetParentItemID but returns the tree item: the first child of a device or
        /// gateway menu node, otherwise the selected node itself. Unlike GetParentItemID, the
        /// device root is not treated on its own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected System.Windows.Controls.TreeViewItem GetParentItem() {
            try {
                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == Global.DeviceMenuType.DeviceMenu | ((object[])MainWindow.selectedNode.Tag)[3].ToString() == Global.DeviceMenuType.GatewayMenu) {
                    foreach (System.Windows.Controls.TreeViewItem item in MainWindow.selectedNode.Items) {
                        return item;
                    }
                }
                else {
                    // Device no
                    return MainWindow.selectedNode;
                }

                return MainWindow.selectedNode;
            }
            catch {
                return MainWindow.selectedNode;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected string GetParentItemType() {
            try {
                // Element 4 of the Tag is the item type; any failure reading it yields
                // Global.MenuType.SubDevice.
                return ((object[])MainWindow.selectedNode.Tag)[4].ToString();
            }
            catch {
                return Global.MenuType.SubDevice;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ExportDeviceInfo() {
            // Export opens only when Tag element 3 equals Global.MenuType.Device and neither a
            // server configuration change nor an edit is in progress.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != Global.MenuType.Device) return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState()) return;

            wExportDeviceInfo f = new wExportDeviceInfo(txtSerialNo.Text.Trim(), txtName.Text.Trim());
            f.ShowDialog();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BatchDeviceUpdate() {
            wBatchDeviceUpdate f = new wBatchDeviceUpdate();
            f.ShowDialog();

            // Refresh
            LoadDefaultDeviceDetails();
        }


        /// <summary>
        /// Computes the preset ranges through Function.GetDateSelection and picks the cboDate index
        /// whose From/To pair equals the event-log pickers exactly, time of day included. Checks
        /// run in order, so if two presets give the same pair the earlier index wins; with no match
        /// PopulateComboBoxEvents is called, and index 0 is never set here. While
        /// isFillingDateRangeOP is true the method returns at once and the combo box is left alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadSelectedDateComboBox() {
            if (isFillingDateRangeOP) return;

            // These Now values are only starting values; GetDateSelection receives each pair by
            // ref to fill in the bounds of its preset.
            DateTime dtNow = System.DateTime.Now;
            DateTime dtToday = System.DateTime.Now;
            DateTime dtYesterday, dtThisWeek_From, dtLastWeek_From, dtThisMonth_From, dtLastMonth_From,
                     dtThisYear_From, dtLastYear_From;

            dtYesterday = dtThisWeek_From = dtLastWeek_From = dtThisMonth_From = dtLastMonth_From =
            dtThisYear_From = dtLastYear_From = dtNow;

            DateTime dtNowTo = System.DateTime.Now;
            DateTime dtTodayTo = System.DateTime.Now;
            DateTime dtYesterdayTo, dtThisWeek_ToTo, dtLastWeek_ToTo, dtThisMonth_ToTo, dtLastMonth_ToTo,
                     dtThisYear_ToTo, dtLastYear_ToTo;

            dtYesterdayTo = dtThisWeek_ToTo = dtLastWeek_ToTo = dtThisMonth_ToTo = dtLastMonth_ToTo =
            dtThisYear_ToTo = dtLastYear_ToTo = dtNowTo;
            // Today has a zero time, so index 1 matches only when both pickers hold today's date
            // at midnight.
            dtToday = System.DateTime.Today;          
            dtTodayTo = System.DateTime.Today;           

            Function.GetDateSelection(AppLib.Data.DateSelection.Yesterday, ref dtYesterday, ref dtYesterdayTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref dtThisWeek_From, ref dtThisWeek_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref dtLastWeek_From, ref dtLastWeek_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref dtThisMonth_From, ref dtThisMonth_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.LastMonth, ref dtLastMonth_From, ref dtLastMonth_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisYear, ref dtThisYear_From, ref dtThisYear_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.LastYear, ref dtLastYear_From, ref dtLastYear_ToTo);

            // Index order is Today 1, Yesterday 2, This Month 3, Last Month 4, This Week 5, Last
            // Week 6, This Year 7, Last Year 8, which differs from the order the ranges are
            // computed in above.
            if (this.txtDateFrom.DateTime == dtToday && this.txtDateTo.DateTime == dtTodayTo) {
                this.cboDate.SelectedIndex = 1;
            }
            else if (this.txtDateFrom.DateTime == dtYesterday && this.txtDateTo.DateTime == dtYesterdayTo) {
                this.cboDate.SelectedIndex = 2;
            }
            else if (this.txtDateFrom.DateTime == dtThisMonth_From && this.txtDateTo.DateTime == dtThisMonth_ToTo) {
                this.cboDate.SelectedIndex = 3;
            }
            else if (this.txtDateFrom.DateTime == dtLastMonth_From && this.txtDateTo.DateTime == dtLastMonth_ToTo) {
                this.cboDate.SelectedIndex = 4;
            }
            else if (this.txtDateFrom.DateTime == dtThisWeek_From && this.txtDateTo.DateTime == dtThisWeek_ToTo) {
                this.cboDate.SelectedIndex = 5;
            }
            else if (this.txtDateFrom.DateTime == dtLastWeek_From && this.txtDateTo.DateTime == dtLastWeek_ToTo) {
                this.cboDate.SelectedIndex = 6;
            }
            else if (this.txtDateFrom.DateTime == dtThisYear_From && this.txtDateTo.DateTime == dtThisYear_ToTo) {
                this.cboDate.SelectedIndex = 7;
            }
            else if (this.txtDateFrom.DateTime == dtLastYear_From && this.txtDateTo.DateTime == dtLastYear_ToTo) {
                this.cboDate.SelectedIndex = 8;
            }
            else {
                PopulateComboBoxEvents();
            }
        }


        /// <summary>
        /// Same matching as LoadSelectedDateComboBox for the operation-log pickers, setting
        /// cboDate_OP and calling PopulateComboBoxOP when no preset matches. It also returns at
        /// once while isFillingDateRangeOP is true, and it runs each time the From date of the
        /// operation log is edited.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadSelectedDateComboBoxOP() {
            if (isFillingDateRangeOP) return;

            DateTime dtNow = System.DateTime.Now;
            DateTime dtToday = System.DateTime.Now;
            DateTime dtYesterday, dtThisWeek_From, dtLastWeek_From, dtThisMonth_From, dtLastMonth_From,
                     dtThisYear_From, dtLastYear_From;

            dtYesterday = dtThisWeek_From = dtLastWeek_From = dtThisMonth_From = dtLastMonth_From =
            dtThisYear_From = dtLastYear_From = dtNow;

            DateTime dtNowTo = System.DateTime.Now;
            DateTime dtTodayTo = System.DateTime.Now;
            DateTime dtYesterdayTo, dtThisWeek_ToTo, dtLastWeek_ToTo, dtThisMonth_ToTo, dtLastMonth_ToTo,
                     dtThisYear_ToTo, dtLastYear_ToTo;

            dtYesterdayTo = dtThisWeek_ToTo = dtLastWeek_ToTo = dtThisMonth_ToTo = dtLastMonth_ToTo =
            dtThisYear_ToTo = dtLastYear_ToTo = dtNowTo;
            // Both Today bounds are midnight, so a picker holding today with a time of day matches
            // no preset.
            dtToday = System.DateTime.Today;
            dtTodayTo = System.DateTime.Today;

            Function.GetDateSelection(AppLib.Data.DateSelection.Yesterday, ref dtYesterday, ref dtYesterdayTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref dtThisWeek_From, ref dtThisWeek_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref dtLastWeek_From, ref dtLastWeek_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref dtThisMonth_From, ref dtThisMonth_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.LastMonth, ref dtLastMonth_From, ref dtLastMonth_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisYear, ref dtThisYear_From, ref dtThisYear_ToTo);
            Function.GetDateSelection(AppLib.Data.DateSelection.LastYear, ref dtLastYear_From, ref dtLastYear_ToTo);

            // Same index order as the event-log version: 1 Today up to 8 Last Year, with the first
            // exact match taking priority.
            if (this.txtDateFrom_OP.DateTime == dtToday && this.txtDateTo_OP.DateTime == dtTodayTo) {
                this.cboDate_OP.SelectedIndex = 1;
            }
            else if (this.txtDateFrom_OP.DateTime == dtYesterday && this.txtDateTo_OP.DateTime == dtYesterdayTo) {
                this.cboDate_OP.SelectedIndex = 2;
            }
            else if (this.txtDateFrom_OP.DateTime == dtThisMonth_From && this.txtDateTo_OP.DateTime == dtThisMonth_ToTo) {
                this.cboDate_OP.SelectedIndex = 3;
            }
            else if (this.txtDateFrom_OP.DateTime == dtLastMonth_From && this.txtDateTo_OP.DateTime == dtLastMonth_ToTo) {
                this.cboDate_OP.SelectedIndex = 4;
            }
            else if (this.txtDateFrom_OP.DateTime == dtThisWeek_From && this.txtDateTo_OP.DateTime == dtThisWeek_ToTo) {
                this.cboDate_OP.SelectedIndex = 5;
            }
            else if (this.txtDateFrom_OP.DateTime == dtLastWeek_From && this.txtDateTo_OP.DateTime == dtLastWeek_ToTo) {
                this.cboDate_OP.SelectedIndex = 6;
            }
            else if (this.txtDateFrom_OP.DateTime == dtThisYear_From && this.txtDateTo_OP.DateTime == dtThisYear_ToTo) {
                this.cboDate_OP.SelectedIndex = 7;
            }
            else if (this.txtDateFrom_OP.DateTime == dtLastYear_From && this.txtDateTo_OP.DateTime == dtLastYear_ToTo) {
                this.cboDate_OP.SelectedIndex = 8;
            }
            else {
                // Reached when the _OP range matches none of the eight presets.
                PopulateComboBoxOP();
            }
        }

    }
}
