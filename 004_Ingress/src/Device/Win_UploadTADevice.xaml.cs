/*
 * Lists the backend's devices in a grid, marks the ones already registered as active cloud
 * terminals, and uploads the checked, unregistered ones through WelbeRixApi. The constructor fills
 * the grid through fillData, which logs in, reads the active terminal serials, and builds dTable
 * from the backend device table. The grid's HrCheck cells hold the user's choices: header, Ctrl
 * and Shift clicks and SetViewFlag all change them. The upload button reads the choices through
 * GetTerminal, sends them through Get_WelbeRix_TAStatus in batches of ten, then rebuilds the grid.
 * Progress goes to the log control and a progress bar, and every error line is also collected in
 * strStringBuilder.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using TreeViewHelpers;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Threading;
using System.Threading.Tasks; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors; 
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Settings;

namespace Ingress.Device
{
    /// <summary> 
    /// Interaction logic for Win_UploadTADevice.xaml
    /// </summary>
    public partial class winUploadTADevice
    {
        /// <summary>
        /// Rebuilt from scratch by each fillData call and bound as the grid's ItemsSource; the grid
        /// columns read its fields by name.
        /// </summary>
        private DataTable dTable;
        /// <summary>
        /// Collects only messages logged with isError set; the shown code appends to it and never
        /// clears it, so lines from every run in this window build up.
        /// </summary>
        private StringBuilder strStringBuilder = new StringBuilder();

        /// <summary>
        /// Filled by TA_Login from the first row of the login table and passed to
        /// WelbeRixApi.LoginAsync together with m_token.
        /// </summary>
        private string m_legacyURL = "";
        private string m_token = "";
        private string m_password = "";
        /// <summary>
        /// Name of the key last pressed in the grid, set by gridControl1_KeyDown and cleared by
        /// gridControl1_KeyUp; SelectCheckbox reads it to pick its Ctrl or Shift behaviour.
        /// </summary>
        private string keyPre = "";

        /// <summary>
        /// Log control that is hosted in windowsFormsHost2 and receives every line written by
        /// ShowCurrentUpdateStatus.
        /// </summary>
        private Ingress.User.Log applog = new Ingress.User.Log("Upload_Terminal");

        /// <summary>
        /// The order matters: the labels and grid exist only after InitializeComponent. fillData is
        /// async and not awaited, so the constructor returns while the login and the terminal query
        /// are still running.
        /// </summary>
        public winUploadTADevice()
        {

            InitializeComponent();
            ControlInvoker.Initialize(this);
            DataContext = MainWindow.objMainWindow;

            init();
            fillData();

            //LogActivity
            windowsFormsHost2.Child = applog;

        }

        /// <summary>
        /// Sets the window, group, column and button captions to their translated texts, looked up
        /// by key through clsFuncs.PopulateMultilangual.
        /// </summary>
        private void init()
        {
            this.Title = clsFuncs.PopulateMultilangual("Upload_Terminal");
            tblTitle.Text = clsFuncs.PopulateMultilangual("Upload_Hikvision_Device_to_WelbeRix_Timesheet");
            grpLog.Header = clsFuncs.PopulateMultilangual("Log_activity");
            noColumn.Header = clsFuncs.PopulateMultilangual("no");
            grcDeviceName.Header = clsFuncs.PopulateMultilangual("device_name");
            grcDeviceGroup.Header = clsFuncs.PopulateMultilangual("device_group");
            grcSerialNo.Header = clsFuncs.PopulateMultilangual("serial_no");
            grcModel.Header = clsFuncs.PopulateMultilangual("model");
            grcFirmware.Header = clsFuncs.PopulateMultilangual("firmware");
            grcStatus.Header = clsFuncs.PopulateMultilangual("status");
            
            btnUpload.Content = clsFuncs.PopulateMultilangual("upload");
            btnCancel.Content = clsFuncs.PopulateMultilangual("cancel");
        }
        /// <summary>
        /// Builds a fresh dTable from the backend devices and marks each one by whether its serial
        /// is among the cloud's active terminals. If the login fails, the serial list stays empty
        /// and every device is shown as not uploaded. It is async void, so callers cannot await it,
        /// and its exceptions only reach the error log.
        /// </summary>
        private async void fillData()
        {
            try
            {
                // UploadStatus, No and Status all come from the same cloud lookup. iStatus keeps
                // the backend's own Status value, and "Status" holds only the display text.
                dTable = new DataTable();
                dTable.Columns.Add("UploadStatus", typeof(bool));
                dTable.Columns.Add("No", typeof(int));
                dTable.Columns.Add("DeviceID", typeof(int));
                dTable.Columns.Add("DeviceName", typeof(string));
                dTable.Columns.Add("DeviceGroup", typeof(string));
                dTable.Columns.Add("SerialNo", typeof(string));
                dTable.Columns.Add("Model", typeof(string));
                dTable.Columns.Add("Firmware", typeof(string));
                dTable.Columns.Add("Status", typeof(string));
                dTable.Columns.Add("iStatus", typeof(int));

                // Holds one row per active cloud serial, so that dt.Select can look each backend
                // device up by serial.
                DataTable dt = new DataTable();
                dt.Columns.Add("SerialNo", typeof(string));

                marqueeProgressBarEdit1.Visibility = Visibility.Visible;
                // Passing false keeps the login quiet, so a failed login here writes nothing to
                // the log.
                bool isLoginSucess = await TA_Login(false);

                if (isLoginSucess)
                {
                    //1. Get device from terminal list
                    ShowCurrentUpdateStatus("Login Device", clsFuncs.PopulateMultilangual("Get_current_device_from_WelbeRix"), false, strStringBuilder);
                    // Each entry of ActiveTerminals is stored directly as a serial string.
                    var _resultTerminal = await WelbeRixApi.GetTerminal_Active();

                    if (_resultTerminal.result.ActiveTerminals.Count > 0)
                    {
                        for (int i = 0; i < _resultTerminal.result.ActiveTerminals.Count; i++)
                        {
                            DataRow drow1 = dt.NewRow();
                            drow1["SerialNo"] = _resultTerminal.result.ActiveTerminals[i];
                            dt.Rows.Add(drow1);
                        }
                    }
                    _resultTerminal = null;
                }

                //2. Get device from backend

                using (DataTable dtTerminal = AppLib.Data.Function.GetDevice_ExportCloud())
                {
                    if (dtTerminal.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtTerminal.Rows)
                        {
                            // Single quotes are doubled to escape them in the DataTable filter
                            // syntax, so a serial AB'1 becomes the filter SerialNo = 'AB''1'.
                            DataRow[] foundRows = dt.Select("SerialNo = '" + dr["SerialNumber"]?.ToString().Replace("'", "''") + "'");

                            DataRow drow = dTable.NewRow();
                            // A device counts as uploaded when at least one active terminal has
                            // its serial. A device with no match gets UploadStatus false, No 0 and
                            // the translated "not_exist" status.
                            drow["UploadStatus"] = foundRows.Length == 0 ? false : true;
                            drow["DeviceID"] = dr["DeviceID"];
                            drow["DeviceName"] = dr["DeviceName"];
                            drow["DeviceGroup"] = dr["DeviceGroup"];
                            drow["SerialNo"] = dr["SerialNumber"];
                            drow["Model"] = dr["DeviceModel"];
                            drow["Firmware"] = dr["Firmware"];
                            drow["iStatus"] = dr["Status"];
                            drow["Status"] = foundRows.Length == 0 ? clsFuncs.PopulateMultilangual("not_exist") : "";
                            // No works as a flag rather than a sequence number: GetTerminal skips
                            // every row whose No is 1, so devices already in the cloud are never
                            // sent again.
                            drow["No"] = foundRows.Length == 0 ? 0 : 1;

                            dTable.Rows.Add(drow);

                            foundRows = null;
                        }

                    }
                }

                marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
                // The table must be bound before SetViewFlag runs, because SetViewFlag reads the
                // values back through the grid's row handles.
                gridControl1.ItemsSource = dTable;

                SetViewFlag();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winUploadHDevice.fillData()", "", ex.ToString());
            }

        }

        /// <summary>
        /// Checks HrCheck on every visible data row whose UploadStatus is true, then sets the
        /// header checkbox. The header is checked only when the number of uploaded rows equals
        /// VisibleRowCount and is not zero. The header state comes from UploadStatus alone, not
        /// from checks the user has set.
        /// </summary>
        protected void SetViewFlag()
        {
            try
            {
                int intCheckCount = 0;
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        bool UploadStatus = clsCommon.ToBoolean(gridControl1.GetCellValue(rHandle, "UploadStatus"));
                        if (UploadStatus)
                        {
                            intCheckCount += 1;
                            // CommitEditing follows each SetCellValue so that the new check is
                            // applied to the row at once, rather than left as a pending cell edit.
                            gridControl1.SetCellValue(rHandle, "HrCheck", true);
                            this.gridControl1.View.CommitEditing();
                        }
                    }
                }

                if (intCheckCount == gridControl1.VisibleRowCount && intCheckCount != 0)
                    SetViewHeaderChecked(true);

                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winUserManagement.SetViewFlag()", "", ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the header template of column 0 with a new one in the given check state, wired
        /// to isCkbHeader_Click; it is rebuilt on each call instead of being toggled in place.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = ControlInvoker.CreateCheckHeaderTemplate(status, new MouseButtonEventHandler(isCkbHeader_Click));
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winUserManagement.SetViewHeaderChecked()", "", ex.ToString());
            }
        }

        /// <summary>
        /// Treats a checked header as a request to clear the rows and an unchecked header as a
        /// request to check them all, and it also clears or selects every row to match. When
        /// clearing, SetViewFlagItem leaves the checks on uploaded rows in place.
        /// </summary>
        private void isCkbHeader_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit ibHeader = sender as CheckEdit;
                if (ibHeader.IsChecked == true)
                {
                    SetViewFlagItem(false);

                    this.gridControl1.UnselectAll();

                }
                else
                {
                    SetViewFlagItem(true);

                    this.gridControl1.SelectAll();

                }

                // Commits the bulk changes to HrCheck and gives focus back to the grid.
                this.gridControl1.View.CommitEditing();
                this.gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Win_Upload_TADevice.isCkbHeader_Click()", "", ex.ToString());
            }
        }

        /// <summary>
        /// Writes one timestamped line to applog and adds error lines to the given builder. It can
        /// be called from any thread: a call from a thread other than the UI thread is queued on
        /// the dispatcher through BeginInvoke and returns before the line is written.
        /// </summary>
        public void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder)
        {
            // A call with both target and message empty does nothing.
            if (string.IsNullOrEmpty(sTarget) && string.IsNullOrEmpty(sMessage)) return;

            if (!Dispatcher.CheckAccess())
            {

                var outerDelegate = new StatusUpdateHandler(ShowCurrentUpdateStatus);

                // The overload takes sTarget as its first argument and the remaining three in the
                // array, matching the order of StatusUpdateHandler's parameters.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, outerDelegate, sTarget, new object[] { sMessage, isError, stringBuilder });

                return;

            }

            try
            {
                // The target "break" is written alone, with no timestamp and no message. An empty
                // target gives "time : message", and any other target gives "time : target >
                // message".
                if (sTarget == "break")
                {
                    applog.WriteMessage(sTarget);
                }
                else
                {
                    if (string.IsNullOrEmpty(sTarget))
                        applog.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + " : " + sMessage);
                    else
                        applog.WriteMessage(clsFuncs.Process_Time(DateTime.Now) + " : " + sTarget + " > " + sMessage);
                }

                // Error lines always use the target form, even when the target is empty.
                if (isError) stringBuilder.AppendLine(clsFuncs.Process_Time(DateTime.Now) + " : " + sTarget + " > " + sMessage);
                // Lets the log control draw the new line right away, even while the caller keeps
                // the UI thread busy.
                DoEvents();

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winUploadHDevice.ShowCurrentUpdateStatus()", "", ex.ToString());
            }
        }

        /// <summary>
        /// Runs queued dispatcher work in a nested frame until a Background-priority callback ends
        /// that frame. Work with a higher priority than Background, such as rendering and input,
        /// runs before the frame closes.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback((arg) =>
            {
                var f = arg as DispatcherFrame;
                f.Continue = false;
            }), frame);
            // PushFrame blocks here, while still pumping messages, until the callback sets
            // Continue to false.
            Dispatcher.PushFrame(frame);
        }

        //================================== START Event Function =====================================================

        private async void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            // The flow runs in this order: read the checked rows, upload them, show the results,
            // then rebuild the grid so that newly uploaded devices appear as already uploaded.
            try
            {
                // The upload is abandoned when MainWindow.IsServerConfigurationChange returns
                // true.
                if (MainWindow.IsServerConfigurationChange()) return;

                List<TerminalModel> _device = new List<TerminalModel>();

                //chk all selected column must be field or hw serial number
                _device = GetTerminal();
                // An empty list means no checked row that is not already uploaded was found.
                if (_device.Count == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Found_invalid_device_moved_on_next_stage"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                await Get_WelbeRix_TAStatus(_device);
                // Get_WelbeRix_TAStatus shows the progress bar and disables the controls when it
                // starts, so they are restored here after it returns, even if it returns false.
                barProgressDevice.Visibility = Visibility.Hidden;
                SetUI_Control(true);

                // Not awaited, so the grid reload continues after this handler has returned.
                fillData();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winUploadTADevice.btnUpload_Click()", "", ex.ToString());
            }

        }

        /// <summary>
        /// Enables or disables the bottom panel and the grid together, to block new clicks while an
        /// upload is running.
        /// </summary>
        private void SetUI_Control(bool isEnabled)
        {
            //for all ui control in window
            GridBottom.IsEnabled = isEnabled;
            gridControl1.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Sets the progress bar's Value through Dispatcher.Invoke at Background priority. The
        /// value is converted to double because RangeBaseEdit.ValueProperty holds a double.
        /// </summary>
        private void UpdateProgress(SetProgressDelegate setValue, int value)
        {
            try
            {
                setValue = new SetProgressDelegate(barProgressDevice.SetValue);
                Dispatcher.Invoke(setValue, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)value });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, "winUploadTADevice.UpdateProgress()", "", ex.ToString());
            }
        }

        /// <summary>
        /// Logs in, sends the devices in batches, and moves the progress bar through a set
        /// schedule: 0, then 5, then 15 after the login, then GetPercentage for each reported
        /// device, then 90, then 100. It returns false only when an exception is caught; a failed
        /// login still reaches the summary and returns true.
        /// </summary>
        private async Task<bool> Get_WelbeRix_TAStatus(List<TerminalModel> _device)
        {
            try
            {
                barProgressDevice.Visibility = Visibility.Visible;
                SetUI_Control(false);
                barProgressDevice.Maximum = 100;

                int percentStatus = 0, intSuccess = 0, intFailed = 0;

                SetProgressDelegate setProgress = null;
                UpdateProgress(setProgress, 0);

                if (_device.Count > 0)
                {
                    percentStatus += 5;
                    UpdateProgress(setProgress, percentStatus);

                    bool isLoginSucess = await TA_Login(true);
                    if (isLoginSucess)
                    {
                        percentStatus += 10;
                        UpdateProgress(setProgress, percentStatus);

                        int intPercent = 0;
                        // Batches hold ten devices each: 23 devices give batches starting at 0, 10
                        // and 20, with sizes 10, 10 and 3.
                        for (int i = 0; i < _device.Count; i += 10)
                        {
                            //10 items per request
                            var _terminals = _device.Skip(i).Take(10).ToList();

                            WelbeRix_Terminals _result = new WelbeRix_Terminals
                            {
                                terminals = _terminals
                            };

                            var resultDevice = await WelbeRixApi.AddTerminal(_result);

                            //Add Success 
                            if (resultDevice.result.Success.Count > 0)
                            {
                                foreach (var devSuccess in resultDevice.result.Success)
                                {
                                    // intPercent counts reported devices across all batches, so
                                    // the bar climbs through the 0–80 band. With 4 devices the
                                    // results set it to 20, 40, 60 and then 80.
                                    UpdateProgress(setProgress, GetPercentage(++intPercent, clsCommon.ToInt(_device.Count)));

                                    // Devices are matched by substring, and the first device whose
                                    // serial contains the returned one is used. A success with no
                                    // matching device is counted but not logged.
                                    var _device2 = _device.Find(x => x.serialNo.Contains(devSuccess.SerialNo));
                                    if (_device2 != null) ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Successfully_uploaded_device").Replace("*device*", _device2.location), false, strStringBuilder);
                                }
                            }
                            //Add Failed
                            if (resultDevice.result.Failed.Count > 0)
                            {
                                foreach (var devFailed in resultDevice.result.Failed)
                                {
                                    UpdateProgress(setProgress, GetPercentage(++intPercent, clsCommon.ToInt(_device.Count)));

                                    var _device2 = _device.Find(x => x.serialNo.Contains(devFailed.SerialNo));

                                    // Failed devices are logged as errors, with the cloud error
                                    // message put through MultiLang_WelbeRixCloudAPIError, so they
                                    // also end up in strStringBuilder.
                                    ShowCurrentUpdateStatus("Message", clsFuncs.PopulateMultilangual("Failed_to_upload_device").Replace("*device*", _device2.location) + " [" + clsFuncs.PopulateMultilangual("mesaage") + " : " + AppLib.Data.Function.MultiLang_WelbeRixCloudAPIError(devFailed.ErrorMessage), true, strStringBuilder);

                                    _device2 = null;
                                }
                            }

                            // The totals add up the counts that the server returns for each batch,
                            // not the number of devices sent.
                            intSuccess += resultDevice.result.Success.Count;
                            intFailed += resultDevice.result.Failed.Count;

                            _terminals = null;
                            _result = null;
                        }

                        // Either branch sets the bar to 90. The totals are logged only when the
                        // server reported at least one device as succeeded or failed.
                        if (intSuccess > 0 || intFailed > 0)
                        {
                            UpdateProgress(setProgress, 90);
                            ShowCurrentUpdateStatus("Success", clsFuncs.PopulateMultilangual("Successfully_uploaded_TOTAL_device").Replace("*number*", intSuccess.ToString()), false, strStringBuilder);
                            if (intFailed > 0) ShowCurrentUpdateStatus("Failed", clsFuncs.PopulateMultilangual("Unsuccessfully_uploaded_TOTAL_device").Replace("*number*", intFailed.ToString()), true, strStringBuilder);
                        }
                        else
                        {
                            UpdateProgress(setProgress, 90);
                            ShowCurrentUpdateStatus("Message", clsFuncs.PopulateMultilangual("No_device_has_been_uploaded"), false, strStringBuilder);
                        }
                    }
                }

                // This point is reached even when the list is empty or the login failed; in those
                // cases no summary line is written before Task_Completed.
                UpdateProgress(setProgress, 100);
                ShowCurrentUpdateStatus("100%", clsFuncs.PopulateMultilangual("Task_Completed"), false, strStringBuilder);
                ShowCurrentUpdateStatus("", "", false, strStringBuilder);

                string strMessage = String.Empty;

                // The failed total is added to the message box only when at least one device
                // failed; otherwise the box shows just the completion text.
                if (intFailed > 0) strMessage += "" + Environment.NewLine + clsFuncs.PopulateMultilangual("Unsuccessfully_uploaded_TOTAL_device").Replace("*number*", intFailed.ToString());

                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Process_completed_Successfully_uploaded_TOTAL_device") + strMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, "winUploadTADevice.Get_WelbeRix_TAStatus()", "", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Reads the URL, the encrypted password and the token from the first row of the login
        /// table and calls WelbeRixApi.LoginAsync. It returns false without any network call when
        /// the URL or the password is empty; an empty token is allowed. isDisplayLog decides
        /// whether the attempt and its result are logged.
        /// </summary>
        protected async Task<bool> TA_Login(bool isDisplayLog)
        {
            try
            {
                string m_password = "";
                using (DataTable dt = AppLib.Data.Function.GetWebsterInfo_login())
                {
                    if (dt.Rows.Count > 0)
                    {
                        m_legacyURL = dt.Rows[0]["URL"].ToString();
                        m_password = dt.Rows[0]["EncryptPwd"].ToString();
                        m_token = dt.Rows[0]["Token"].ToString();
                    }
                }

                // m_legacyURL is a field, so when the table has no rows it keeps the value from an
                // earlier call, but the password read in this call is still empty.
                if (!string.IsNullOrEmpty(m_legacyURL) && !string.IsNullOrEmpty(m_password))
                {
                    if (isDisplayLog) ShowCurrentUpdateStatus("Login", clsFuncs.PopulateMultilangual("Trying_to_login"), false, strStringBuilder);
                    
                    var isSuccess = await WelbeRixApi.LoginAsync(m_legacyURL, m_password, m_token);
                    if (isSuccess)
                    {
                        if (isDisplayLog) ShowCurrentUpdateStatus("Login", clsFuncs.PopulateMultilangual("Login_successfully"), false, strStringBuilder);
                        return true;
                    }
                    else
                    {
                        if (isDisplayLog) ShowCurrentUpdateStatus("Login", clsFuncs.PopulateMultilangual("Invalid_information_please_check_again"), true, strStringBuilder);
                        return false;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, "winUploadTADevice.TA_Login()", "", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Scales progress into the 0–80 band and rounds: 3 of 7 gives 80·3/7 ≈ 34.29, which
        /// becomes 34. It is only called inside the batch loop, so total is at least 1.
        /// </summary>
        private int GetPercentage(int numb, int total)
        {
            return (int)System.Math.Round((double)(80 * numb) / (double)total);
        }

        /// <summary>
        /// Collects every checked visible row that is not already uploaded as a TerminalModel with
        /// the company time zone and status ACTIVE. If any such row lacks a required field, each
        /// invalid row is logged, a warning is shown, and the method returns null instead of a
        /// partial list. It also returns null when an exception is caught.
        /// </summary>
        private List<TerminalModel> GetTerminal()
        {
            try
            {
                bool isInvalidDevice = false;
                string serialNo = string.Empty;
                string serialNoByCloud = string.Empty;
                List<TerminalModel> _device = new List<TerminalModel>();
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        int No = AppLib.lib.clsCommon.ToInt(gridControl1.GetCellValue(rHandle, "No"));
                        // Rows with No equal to 1 were found among the active cloud terminals by
                        // fillData and are skipped even when checked.
                        if (No == 1) continue;

                        bool HrCheck = Convert.ToBoolean(gridControl1.GetCellValue(rHandle, "HrCheck"));
                        if (HrCheck)
                        {
                            // Name and serial come from the grid's display text, so they are sent
                            // exactly as the grid shows them.
                            TerminalModel _terminalInfo = new TerminalModel()
                            {
                                location = gridControl1.GetCellDisplayText(rHandle, "DeviceName").ToString(),
                                serialNo = gridControl1.GetCellDisplayText(rHandle, "SerialNo").ToString(),
                                timezone = SystemSettings.CompanyTimeZone,
                                status = "ACTIVE",
                            };

                            // The status is always the constant "ACTIVE", so only the name, the
                            // serial and the time zone can make a row invalid.
                            if (!string.IsNullOrEmpty(_terminalInfo.location) && !string.IsNullOrEmpty(_terminalInfo.serialNo) && !string.IsNullOrEmpty(_terminalInfo.timezone) && !string.IsNullOrEmpty(_terminalInfo.status))
                                _device.Add(_terminalInfo);
                            else
                            {
                                isInvalidDevice = true;
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Failed_to_upload_device") + ":" + clsFuncs.PopulateMultilangual("missing_required_field").Replace("*serial*", _terminalInfo.serialNo), true, strStringBuilder);
                            }
                        }
                    }
                }

                if (isInvalidDevice)
                {
                    MainWindow.ShowMessageBox($"{clsFuncs.PopulateMultilangual("Found_invalid_device_moved_on_next_stage")} {Environment.NewLine}{clsFuncs.PopulateMultilangual("Please_check_UPLOAD_STATUS_to_view_the_historical_records")}", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }

                return _device;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.SoftwareName, "winUploadTADevice.GetTerminal()", "", ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Sets HrCheck on every visible data row inside one BeginDataUpdate/EndDataUpdate pair, so
        /// the grid refreshes once at the end rather than once per row.
        /// </summary>
        private void SetViewFlagItem(bool check)
        {
            ((DevExpress.Xpf.Grid.DataControlBase)this.gridControl1).BeginDataUpdate();

            try
            {
                for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
                {
                    int rHandle = this.gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!this.gridControl1.IsGroupRowHandle(rHandle))
                    {
                        //Check Hr Flag at Grid
                        if (!check)
                        {
                            // When clearing, rows whose UploadStatus reads as "True" keep their
                            // check, so uploaded devices stay marked.
                            if (((object)gridControl1.GetCellValue(rHandle, "UploadStatus")).ToString() == "True")
                                continue;
                        }

                        this.gridControl1.SetCellValue(rHandle, "HrCheck", check);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winUserManagement.SetViewFlagItem()", "", ex.ToString());
            }
            finally
            {
                // EndDataUpdate sits in finally so that an exception in the loop cannot leave the
                // grid stuck in update mode.
                this.gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Mouse handler for the check cells that acts only while keyPre names a modifier key. Ctrl
        /// flips the focused row's check. Shift clears every check and then checks the selected
        /// rows. SetViewFlag runs afterwards in every case, so uploaded rows are checked again and
        /// the header is brought up to date.
        /// </summary>
        private void SelectCheckbox(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.gridControl1.BeginDataUpdate();
                // keyPre is empty once a key has been released, so an unmodified click changes
                // nothing here.
                if (keyPre != "")
                {
                    int intSelectedItem = gridControl1.View.FocusedRowHandle;
                    int intSelectedCount = 0;
                    bool isChecked = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("HrCheck"));
                    // The strings are compared with names from the WPF Key enumeration, as stored
                    // by gridControl1_KeyDown.
                    if (keyPre == "Control" || keyPre == "LeftCtrl")
                    {
                        gridControl1.SetFocusedRowCellValue("HrCheck", !isChecked);
                    }
                    else if (keyPre == "Shift" || keyPre == "LeftShift")
                    {
                        //clear all first
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rHandle))
                            {
                                gridControl1.SetCellValue(rHandle, "HrCheck", false);
                            }
                        }

                        //then select only relevant data
                        foreach (System.Data.DataRowView row in gridControl1.SelectedItems)
                        {
                            // The selected items are DataRowView objects, so this writes through
                            // the view's indexer instead of through the grid's row handles.
                            row["HrCheck"] = true;
                            intSelectedCount += 1;
                        }
                    }
                }

                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winUserManagement.SelectCheckbox()", "", ex.ToString());
            }
            finally
            {
                this.gridControl1.EndDataUpdate();
                this.gridControl1.View.CommitEditing();
            }
        }

        /// <summary>
        /// Records the name of any key pressed in the grid, modifier or not, for SelectCheckbox to
        /// use.
        /// </summary>
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            keyPre = e.Key.ToString();
        }

        /// <summary>
        /// Releasing any key clears the name, even when another key is still held.
        /// </summary>
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            keyPre = "";
        }


        private void CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Numbers the rows by handle, so handle 0 shows as "1".
            if (e.Column.FieldName == "FullRowNumber")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Sorts the row-number column by text length first and then by value, which puts digit
        /// strings in numeric order: "9" comes before "10" because it is shorter.
        /// </summary>
        void View_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "FullRowNumber")
            {
                e.Handled = true;
                string value1 = e.Value1.ToString();
                string value2 = e.Value2.ToString();

                if (value1.Length > value2.Length) e.Result = 1;
                else if (value1.Length == value2.Length) e.Result = Comparer.Default.Compare(value1, value2);
                else e.Result = -1;
            }
        }

        /// <summary>
        /// A row checkbox click only refreshes the header state through SetViewFlag.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //================================== END Event Function ===========================================================

        private delegate void StatusUpdateHandler(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder);

        /// <summary>
        /// Has the same shape as DependencyObject.SetValue, so UpdateProgress can pass
        /// barProgressDevice.SetValue to Dispatcher.Invoke.
        /// </summary>
        private delegate void SetProgressDelegate(DependencyProperty dp, object value);
    }
}
