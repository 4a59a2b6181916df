/*
 * Lets the user fill the Remark column of a copied remark table from one chosen source: the
 * server, through ADMSapi work-code lookups, or a connected attendance device, through
 * SSR_GetWorkCode reads. The constructor sets captions, loads the device list and binds the grid
 * to the table copy. Double-clicking a list entry checks that device's connection and passes the
 * entry's value to Process_WorkCodeRemark. That method walks every visible non-group row, writes
 * results into Remark cells, and reports each row and the totals through ShowCurrentUpdateStatus,
 * which puts timestamped lines at the top of the status box. The other handlers keep each row's
 * Select checkbox and the header checkbox in step, and the keyboard handlers record which key is
 * held so a mouse press on the grid can act on it.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using AppLib;
using AppLib.lib;
using Ingress.User;
using Ingress;
using AppLib.Data;
using System.Windows.Threading;
using System.Threading;
using AppLib.Data.api;
using System.Xml.Schema;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Runtime.Versioning;
using zkemkeeper;

using IngressLib = AppLib.IngressLib;
using DeviceInfo = AppLib.model.DeviceInfo;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for downloadRemark.xaml
    /// </summary>
    public partial class downloadRemark : UserControl
    {
        /// <summary>
        /// Entries shown in listBoxEdit1; FillDeviceList clears and refills it, so it holds only
        /// the latest load.
        /// </summary>
        ObservableCollection<DeviceInfo> arrDeviceInfo = new ObservableCollection<DeviceInfo>();

        /// <summary>
        /// Copy of the table passed to the constructor and the grid's data source; cell edits land
        /// here, not in the caller's table.
        /// </summary>
        public DataTable dtRemark = null;
        /// <summary>
        /// Name of the key pressed inside the grid, set on PreviewKeyDown and emptied on KeyUp; it
        /// is non-empty only while a key is held, which is what gridControl1_MouseDown tests.
        /// </summary>
        private string keydownValue = "";
        /// <summary>
        /// Signature used to re-queue ShowCurrentUpdateStatus onto the UI thread with the same
        /// three arguments.
        /// </summary>
        private delegate void UpdateStatusCallback(string sTarget, string sMessage, bool isError);
        /// <summary>
        /// Document shown in rtbStatus; each status line becomes one Paragraph block in it.
        /// </summary>
        private FlowDocument _flowDocument;
        /// <summary>
        /// Most recent status paragraph; a new one is created on every call rather than reused.
        /// </summary>
        private Paragraph log = new Paragraph();
        /// <summary>
        /// Zero until the first status line is added, then 1; after that, new lines go in front of
        /// the first block.
        /// </summary>
        private int logflag;

        public downloadRemark(DataTable dtOldRemark)
        {
            // Order matters: the XAML controls must exist before captions and the device list are
            // set, and the copy must exist before InitialView binds the grid to dtRemark. A null
            // dtOldRemark throws from Copy here, outside any try.
            InitializeComponent();
            SetXtraLanguageCaption();
            FillDeviceList();
            dtRemark = dtOldRemark.Copy();
            InitialView();
            _flowDocument = new FlowDocument();
            rtbStatus.Document = _flowDocument;
            rtbStatus.Document.Blocks.Clear();

        }

        #region Functions & Procedures

        /// <summary>
        /// Rebuilds the device list from Device_GetTransferList. Wired and wireless rows get no
        /// entry of their own; if any is present, one server entry from
        /// CreateDeviceInfo4ConnectToServer is added at the end instead. Every other row becomes an
        /// entry with a status icon and a RemoteIn or RemoteOut icon. An exception is logged, the
        /// list keeps whatever was added before it, and ItemsSource is not set.
        /// </summary>
        private void FillDeviceList()
        {
            string sLocation = string.Empty;
            string sImage = string.Empty;
            bool IsAvailableonSync = false;

            try
            {

                arrDeviceInfo.Clear();

                using (DataTable dt = clsSQL.Device_GetTransferList())
                {
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0 )
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr["device_type"].ToString() == IngressLib.DeviceType.Wired || dr["device_type"].ToString() == IngressLib.DeviceType.Wireless)
                                {
                                    // The flag stays set for later rows, but the server entry is
                                    // added once, after the loop.
                                    IsAvailableonSync = true;
                                    continue;
                                }

                                // Under ENM every device gets the disabled icon; otherwise the
                                // icon is disabled only when both connection_status and
                                // device_status differ from "1". For example, connection "1" with
                                // device "0" gives the enabled icon.
                                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ENM)
                                    sLocation = AccessIcons.ImageUris.DeviceDisableIcon;
                                else
                                    sLocation = (dr["connection_status"].ToString() != "1" && dr["device_status"].ToString() != "1") ? AccessIcons.ImageUris.DeviceDisableIcon : AccessIcons.ImageUris.DeviceEnableIcon;

                                // Any type other than RemoteIn, including unknown ones, gets the
                                // RemoteOut icon.
                                sImage = (dr["device_type"].ToString() == IngressLib.DeviceType.RemoteIn) ? IngressLib.DeviceType.RemoteInIcon : IngressLib.DeviceType.RemoteOutIcon;
                                arrDeviceInfo.Add(new DeviceInfo
                                {
                                    IdDevice = clsCommon.ToInt(dr["id_device"]),
                                    IPaddress = dr["device_ipaddress"].ToString(),
                                    DeviceName = dr["device_name"].ToString(),
                                    ImagePath = sLocation,
                                    ImagePath2 = sImage,
                                    ToolTipText = WpfHelp.ToUnitDateTimeStr(dr["device_sn"].ToString(), dr["device_type"].ToString(), dr["device_lastsync_time"].ToString(), sLocation),
                                    isBold = ((IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ENM) ? FontWeights.Normal : FontWeights.Bold)
                                });
                            }
                        }

                        // Added after the loop so the server entry comes last, and only if
                        // CreateDeviceInfo4ConnectToServer returns an object.
                        if(IsAvailableonSync)
                        {
                            DeviceInfo di = WpfHelp.CreateDeviceInfo4ConnectToServer();

                            if (di != null)
                                arrDeviceInfo.Add(di);
                        }
                    }
                }

                // ValueMember "Id" is what becomes EditValue, which the double-click handler reads
                // as the device id.
                listBoxEdit1.ItemsSource = arrDeviceInfo;
                listBoxEdit1.DisplayMember = "DisplayText";
                listBoxEdit1.ValueMember = "Id";
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[FillDeviceList] {47D988EB-4B22-4C01-9CAF-26B2033F7BB0}", "", ex.ToString());
            }

        }


        /// <summary>
        /// Sets captions for the title group, title text, the three grid columns and the log group
        /// from PopulateMultilangual.
        /// </summary>
        private void SetXtraLanguageCaption()
        {
            grpTitle.Header = clsFuncs.PopulateMultilangual("{15176E9F-94B2-483D-83B6-A12159EC4F6C}") + "";
            tblTitle1.Text = clsFuncs.PopulateMultilangual("{17FDD402-59EC-470F-9290-03E40EBE9A78}") + "";

            grcNo.Header = clsFuncs.PopulateMultilangual("{B267F23F-E861-4BF8-B83C-453488F0CB27}");
            grcWorkCode.Header = clsFuncs.PopulateMultilangual("{35FC1F12-3F95-4E7C-8DEF-ABF69A6BDA55}");
            grcRemark.Header = clsFuncs.PopulateMultilangual("{91ECE12E-244D-44FB-8C81-FA194ABA1133}");

            grpLog.Header = clsFuncs.PopulateMultilangual("{E85959D8-EDC2-4C86-BA03-45231F10028F}");
        }




        /// <summary>
        /// Does nothing if MainWindow.IsServerConfigurationChange reports true. A selected value of
        /// "-1" skips the connection check; any other value whose device is not connected gets a
        /// status message and no download.
        /// </summary>
        private void listEdit1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                string sValue = ((ListBoxEdit)sender).EditValue.ToString();

                if (sValue != "-1" && !clsSQL.Device_GetConnectionStatus(sValue))
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{746C60FF-94D8-49D6-879B-23F2CCFE83B8}"), false);
                    return;
                }

                // ToInt of the value: 0 selects the server path in Process_WorkCodeRemark, and any
                // other number is treated as a device id. The call is async void, so this handler
                // returns at its first await.
                Process_WorkCodeRemark(clsCommon.ToInt(sValue));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[AutoAttReportWindow] {F47B3429-41C8-46BC-9032-D861298FC87F}", "", ex.ToString());
            }
        }

        /// <summary>
        /// Column "index" shows a 1-based position: row handle 0 displays "1", and handle 4
        /// displays "5".
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (((ColumnBase)e.Column).FieldName == "index")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Acts only while a key is still held. Space or Return flips the focused row's Select.
        /// Delete or Back clears Select on every visible data row, then sets it on each row in the
        /// grid's SelectedItems. SetViewFlag then refreshes the header checkbox, and the finally
        /// ends the data update and commits editing even after an exception.
        /// </summary>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();
                if (keydownValue != "")
                {
                    int foucusRowHandle = gridControl1.View.FocusedRowHandle;
                    int numberofdata = 0;
                    bool curValue = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));
                    if (keydownValue == "Space" || keydownValue == "Return")
                    {
                        gridControl1.SetFocusedRowCellValue("Select", !curValue);
                    }
                    else if (keydownValue == "Delete" || keydownValue == "Back")
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                gridControl1.SetCellValue(rowHandle, "Select", false);
                            }
                        }

                        foreach (var item in gridControl1.SelectedItems)
                        {
                            DataRowView row = (DataRowView)item;
                            row["Select"] = true;

                            numberofdata += 1;
                        }
                    }
                }
                SetViewFlag();

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "[gridControl1_PreviewMouseDown]  {285CC4D1-5880-4656-8D84-62D3FE164299}", "", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            // Clears the held key so later mouse presses no longer act on it.
            keydownValue = "";
        }

        private void gridControl1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Records the key before the grid handles it, as a Key name such as "Space", "Return",
            // "Delete" or "Back".
            keydownValue = e.Key.ToString();
        }

        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            // A row checkbox click only re-syncs the header checkbox with the rows.
            SetViewFlag();
        }

        /// <summary>
        /// Binds the grid to dtRemark, clears grid selection, commits pending edits, and draws the
        /// header checkbox unchecked. Errors are only logged.
        /// </summary>
        private void InitialView()
        {
            try
            {
                gridControl1.ItemsSource = dtRemark;
                gridControl1.UnselectAll();
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[InitialView] {8CC473BC-06CB-4C95-8B7E-2A18C60A38C6}", "", ex.ToString());
            }
        }



        /// <summary>
        /// async void: exceptions are caught and logged here, and every exit path must end the grid
        /// data update and restore the cursor itself, as the early return after the activation
        /// check does.
        /// </summary>
        private async void Process_WorkCodeRemark(int iDeviceID)
        {
            // count and fcount tally rows found and not found; both appear in the summary line of
            // whichever path runs.
            int count = 0;
            int fcount = 0;

            // The wait cursor and the grid data update begun here are undone after the try, at the
            // end of the method.
            Cursor = Cursors.Wait;
            gridControl1.BeginDataUpdate();

            bool foundBL = false;
            AppLib.model.DeviceInfo deviceinfo = new AppLib.model.DeviceInfo();
            CZKEMClass device = null;
            try
            {
            // Server path: one awaited ADMSapi call per row, in visible order. The UI thread stays
            // free between rows, while one Begin/EndDataUpdate pair spans all the awaits.
            if ( iDeviceID == 0 )
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        int userInfoId = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "UserInfoId").ToString());

                        // The row's UserInfoId, as a string, is the code passed to
                        // GetAttWorkCodeByCode.
                        AdmsAttWorkCode data = await ADMSapi.GetAttWorkCodeByCode(userInfoId.ToString());

                        // A hit writes name into Remark and id into WorkCodeId. A null result
                        // leaves the row unchanged, adds a red line and counts as not found.
                        if (data != null)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{88D974FA-F3AC-488F-9F26-41A39E3BF540}") + "「" + userInfoId.ToString() + "」" + clsFuncs.PopulateMultilangual("{8C112157-A3AA-4E31-AEF6-06956EFDB97F}"), false);
                            gridControl1.SetCellValue(rowHandle, "Remark", data.name);
                            gridControl1.SetCellValue(rowHandle, "WorkCodeId", data.id);
                            count++;
                        }
                        else
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{A5C4ACF3-EF12-49D7-A990-A95419F4E9B1}") + "「" + userInfoId.ToString() + "」" + clsFuncs.PopulateMultilangual("{8C112157-A3AA-4E31-AEF6-06956EFDB97F}"), true);
                            fcount++;
                        }

                        data = null;
                    }

                }


                // Summary: count fills the "%s1" placeholder of one message and fcount fills the
                // "%s2" placeholder of the next; for example, 8 found and 2 not found.
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{A7D2D4A5-0D7E-4AC7-B942-A0DBC4A12A56}").Replace("%s1", count.ToString()) +
                                            clsFuncs.PopulateMultilangual("{C3FED4EF-8B4B-411D-B3DC-AD7E84057D52}").Replace("%s2", fcount.ToString()), false);
            }
            else
            {
                 // Device path. The read runs only when the device's ControllerFlag is not "1";
                 // otherwise no status line or counts are shown.
                 deviceinfo = clsFuncs.GetDeviceInfo( iDeviceID  );

                if ( deviceinfo.ControllerFlag != "1"  )
                {
                    device = new CZKEMClass();

                    ShowCurrentUpdateStatus(deviceinfo.DeviceName, clsFuncs.PopulateMultilangual("{8E3F1B76-D52E-431C-9BDC-8D94FA5FF476}"), false);
                    // foundBL also guards the catch below, which re-enables and disconnects a
                    // device only if it was connected.
                    foundBL = clsFuncs.ConnectDevice(device, deviceinfo);

                    if (foundBL)
                    {
                        string deviceSerialNumber = "";
                        // The serial number read from the device is checked together with the id
                        // by IsDeviceActivationValid.
                        device.GetSerialNumber(deviceinfo.MachineNo, out deviceSerialNumber);

                        // On a failed check the device is refreshed and disconnected without
                        // EnableDevice, because it has not been disabled yet at this point.
                        if (!clsFuncs.IsDeviceActivationValid(iDeviceID, deviceSerialNumber))
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{69B1E142-8774-4526-BB92-A1C6EE882C2A}"), true);
                            device.RefreshData(deviceinfo.MachineNo);
                            device.Disconnect();
                            gridControl1.EndDataUpdate();
                            Cursor = Cursors.Arrow;
                            return;
                        }


                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{3E808E09-2125-48F1-9293-C9B4271DC558}"), false);
                        // The device is disabled during the read only when this setting is on; it
                        // is re-enabled below either way.
                        if (IngressLib.SystemSettings.IsEnableDeviceWorkingStatus)
                            device.EnableDevice(deviceinfo.MachineNo, false);

                        // Work codes are read only from TFT machines. Other machines get one error
                        // line and then go through the same refresh, enable and disconnect.
                        if (device.IsTFTMachine(deviceinfo.MachineNo))
                        {
                            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                            {
                                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                                if (!gridControl1.IsGroupRowHandle(rowHandle))
                                {
                                    int userInfoId = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "UserInfoId").ToString());

                                    //Get WorkCode from device
                                    string sWorkCode = "";
                                    bool bWorkCode = device.SSR_GetWorkCode(userInfoId, out sWorkCode);
                                    // Any non-null string from a successful read counts as found,
                                    // including an empty one, and it replaces the Remark. On this
                                    // path WorkCodeId is not set, unlike the server path.
                                    if (bWorkCode && sWorkCode != null)
                                    {
                                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{FE28F163-7BB8-4D82-9078-F206F7F36CBA}") + "「" + userInfoId.ToString() + "」" + clsFuncs.PopulateMultilangual("{8C112157-A3AA-4E31-AEF6-06956EFDB97F}"), false);
                                        gridControl1.SetCellValue(rowHandle, "Remark", sWorkCode);
                                        count++;
                                    }
                                    else
                                    {
                                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{C670DB49-0340-406A-8D11-D8E4B2B0A5DA}") + "「" + userInfoId.ToString() + "」" + clsFuncs.PopulateMultilangual("{8C112157-A3AA-4E31-AEF6-06956EFDB97F}"), true);
                                        fcount++;
                                    }

                                    sWorkCode = null;
                                }
                            }
                        }
                        else
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{E009B79C-148E-4B7A-A007-0C01F21DBB89}"), true);
                        }
                        // Closing sequence: RefreshData, EnableDevice true and Disconnect,
                        // followed by a finished line and the found and not-found totals.
                        device.RefreshData(deviceinfo.MachineNo);
                        device.EnableDevice(deviceinfo.MachineNo, true);
                        device.Disconnect();

                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{B51E27F5-4F28-4016-9504-A104A554E7DE}"), false);

                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{0A6DBACB-5B9C-48DC-A8F9-5F595DAB8419}").Replace("%s1", count.ToString()) + clsFuncs.PopulateMultilangual("{CD429254-1BF7-48F9-9D51-61156C56B930}").Replace("%s2", fcount.ToString()), false);

                        deviceSerialNumber = null;

                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("{42AB937B-EF7E-42F6-99D5-E37D7F0BAEC7}"), true);
                    }

                    device = null;
                }

            }

            }
            catch (Exception ex)
            {
                // Logs the error, then tries to re-enable and disconnect a connected device,
                // swallowing any second error so the update end and cursor reset below still run.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[Process_WorkCodeRemark]", "", ex.ToString());
                if (device != null && foundBL)
                {
                    try
                    {
                        device.EnableDevice(deviceinfo.MachineNo, true);
                        device.Disconnect();
                    }
                    catch
                    {
                    }
                }
            }

            // Reached after normal completion or after the catch; the early return for a failed
            // activation does this itself.
            gridControl1.EndDataUpdate();
            Cursor = Cursors.Arrow;
        }


        /// <summary>
        /// Sets Select to flag on every visible non-group row inside one data update; the finally
        /// ends the update even after an error.
        /// </summary>
        private void SelectAllItems(bool flag)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "Select", flag);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[SelectAllItems] {962E5985-DE26-4DC5-93EA-76143C9EEEBB}", "", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
                
        }

        #region ShowCurrentUpdateStatus

        /// <summary>
        /// Show Current Update Status. Set UI theard value
        /// </summary>
        /// <param name="sTarget">Target Name</param>
        /// <param name="sMessage">Message</param>

        public void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError)
        {
            // A call with both strings empty has nothing to show. Otherwise the line reads "time -
            // message" with no target, or "time - Name:message" with one, and it is red when
            // isError is true.
            if (sTarget == string.Empty && sMessage == string.Empty)
                return;

            // Off the UI thread, the same call is queued with BeginInvoke and returns before the
            // line is added, so lines appear in queue order.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateStatusCallback(ShowCurrentUpdateStatus), sTarget, sMessage, isError);
            }
            else
            {
                ////create the log for rich text box
                try
                {
                    log = new Paragraph();
                    log.LineHeight = .5;
                    // A target equal to LINE is written alone in black, without time or message.
                    if (sTarget == LINE)
                    {
                        log.Foreground = Brushes.Black;
                        log.Inlines.Add(sTarget);
                    }
                    else
                    {
                        log.Foreground = (isError == true) ? Brushes.Red : Brushes.Black;
                        if (sTarget == string.Empty)
                            log.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " - " + sMessage);
                        else
                            log.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " - " + sTarget + ":" + sMessage);
                    }
                    // The first line is appended to the empty document, and each later one is
                    // inserted before the first block, so the newest line is always on top.
                    if (logflag == 0)
                    {
                        _flowDocument.Blocks.Add(log);
                        logflag++;
                    }
                    else
                        _flowDocument.Blocks.InsertBefore(_flowDocument.Blocks.FirstBlock, log);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region DoMyForcedUIUpdate
        /// <summary>
        /// Runs a nested dispatcher frame that ends when a Background-priority callback clears
        /// Continue. Work already queued at higher priority, such as layout and rendering, is
        /// processed first. PushFrame blocks the caller until then and uses the calling thread's
        /// dispatcher.
        /// </summary>
        private void DoMyForcedUIUpdate()
        {
            // Just create a new frame
            DispatcherFrame MyFrame = new DispatcherFrame();

            // Then invoke a call to stop the frame some time later
            Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background,
        new SendOrPostCallback(delegate (object arg)
            {
                var f = arg as DispatcherFrame;
                f.Continue = false;

            }
            ), MyFrame);

            // And start the frame. This will block until Continue is set to false above,
            // and then return. Processes which started after this call will get processed
            // as normal
            Dispatcher.PushFrame(MyFrame);
        }
        #endregion

        #endregion

        #region SetViewFlag
        /// <summary>
        /// Compare to the value of checkbox in every row. If the value are all true, set VewHeader checkbox true, otherwise set false
        /// </summary>
        protected void SetViewFlag()
        {
            int i;
            int j = 0;
            try
            {
                // Counts the checked data rows; setting Select back to true and committing leaves
                // the values unchanged.
                for (i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool flag = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));
                        if (flag)
                        {
                            j++;
                            gridControl1.SetCellValue(rowHandle, "Select", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // The header is checked only when the count equals VisibleRowCount and is not
                // zero. Three rows all checked gives true, and an empty grid gives false. Group
                // rows are included in VisibleRowCount but never counted in j.
                if (j == gridControl1.VisibleRowCount && j != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[SetViewFlag] {9280DDE4-2CC0-4A63-A195-1022A5B08A3D}", "", ex.ToString());
            }
        }
        #endregion

        #region SetViewHeaderChecked

        /// <summary>
        /// Set grid view header checkbox value
        /// </summary>
        /// <param name="status"></param>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Replaces the first column's header template with a new check header in the given
                // state, wired to onHeaderChanged.
                gridControl1.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, onHeaderChanged);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[SetViewHeaderChecked] {DAAF01CF-A087-433F-9F90-12704C34F72E}", "", ex.ToString());
            }
        }

        /// <summary>
        /// If the header editor reads checked when pressed, all Select values and the grid
        /// selection are cleared; otherwise all are set and every row is selected. Editing is
        /// committed and the grid takes focus. The header is redrawn when SetViewFlag or
        /// InitialView calls SetViewHeaderChecked.
        /// </summary>
        void onHeaderChanged(object sender, MouseButtonEventArgs e)
        {
            try
            {
                #region DevExpress
                CheckEdit editor = sender as CheckEdit;
                if (editor.IsChecked == true)
                {
                    
                    SelectAllItems(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SelectAllItems(true);
                    gridControl1.SelectAll();
                }
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
                #endregion

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "[gridViewHeaderCheckEdit_Checked] {BBD485DD-E7C8-403E-B10A-0A5FC438ABA2}", "", ex.ToString());
            }
        }

        #endregion

    }
}
