/*
 * Downloads attendance logs from devices and reports the outcome in the window. downloadDeviceLogs
 * handles one device row and reads its logs in one of two ways: the TNA network SDK routine, or a
 * zkemkeeper CZKEMClass connection. It can also clear the device's logs and fetch photos, and it
 * reports each stage through the device's progress bar and status text. DisplayResults then merges
 * the per-device log builders, can create simple user records from dtUser and reports the errors
 * gathered in the shared lstDeviceErrors list. The isFinishedAfterError and isAfterProcess flags
 * are window state shared between these methods, and isFinishedAfterError decides whether
 * DisplayResults may close the window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System.IO;
using AppLib.Data.model;
using AppLib.IngressLib;
using System.Threading;
using System.Timers;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Ingress.Attendance
{
    public partial class winDownloadAtt : DXWindow
    {
        #region [MODULE - FUNCTIONS]
        /// <summary>
        /// Runs after the device downloads to finish the operation: it merges the results,
        /// optionally creates users and removes the photo folder, re-enables the controls, and then
        /// shows the collected errors. On an exception it only logs the error and restores the
        /// controls and cursor, so no error report is shown.
        /// </summary>
        void DisplayResults(List<StringBuilder> results, DataTable dtUser, DownloadOptions options)
        {
           
            string devGet_Descrip="";
            // Each result builder's text is added as its own line, so device outputs stay
            // separated in the combined text.
            StringBuilder sbConcatLog = new StringBuilder();
            try
            {

                //display results
                foreach (var item in results)
                {
                    sbConcatLog.AppendLine(item.ToString());
                }

                //create simple user records?
                if (options.isCreateNewUser)
                {
                    // Counts only the users actually passed to CreateSimpleUserInfo, so the
                    // summary message matches the calls made.
                    int userCreatedCount = 0;
                    foreach (DataRow dr in dtUser.Rows)
                    {
                        // In alphanumeric mode every row is used as it stands. In the other
                        // formats, an ID that clsCommon.ToInt turns into 0 is skipped, so each
                        // skipped row lowers the count by one.
                        if (SystemSettings.UserIDFormat == (int)clsConst.UserIDFormat.Alphanumeric)
                        {
                            clsFuncs.CreateSimpleUserInfo(dr["N_USERID"].ToString());
                            userCreatedCount += 1;
                        }
                        else
                        {
                            if (clsCommon.ToInt(dr["N_USERID"].ToString()) != 0)
                            {
                                clsFuncs.CreateSimpleUserInfo(dr["N_USERID"].ToString());
                                userCreatedCount += 1;
                            }
                        }
                    }

                    if (userCreatedCount > 0)
                    {
                        // The translated template is filled by replacing the literal {0} token
                        // rather than by string.Format. For example, 3 created users gives "...:
                        // 3".
                        lstDeviceErrors.Add(clsFuncs.PopulateMultilangual("# of Created Simple User/s in Live DB: {0}").Replace("{0}", userCreatedCount.ToString()));
                    }
                    else
                    {
                        lstDeviceErrors.Add(clsFuncs.PopulateMultilangual("No Simple User Created."));
                    }
                }

                //delete attendance photos?
                if (options.isDownloadAttnPhotos && Directory.Exists(SystemSettings.StartupPath + "Capture_Attendance"))
                {
                    // The photo capture folder is removed with its contents once all devices are
                    // processed.
                    Directory.Delete(SystemSettings.StartupPath + "Capture_Attendance", true);
                }

                //delete logs?
                if (options.isDeleteLogs)
                {
                    // The combined log text goes to clsFuncs.WriteETCOM only when logs are being
                    // deleted from the devices.
                    clsFuncs.WriteETCOM(sbConcatLog);
                }


                // Controls and cursor are restored before any dialog opens, so the window is
                // usable again while the errors are reviewed.
                setControlsEnabled(true);
                this.Cursor = Cursors.Arrow;
                // More than 15 errors (16 or more) go to a separate log window; 15 or fewer are
                // joined into a single message box.
                if(lstDeviceErrors.Count > 15)
                {
                    winDownloadLogs win = new winDownloadLogs(lstDeviceErrors);
                    bool? isLog = win.ShowDialog();

                    if (isLog == true)
                    {
                        // Closing the window with a true DialogResult also needs
                        // isFinishedAfterError to be false. downloadDeviceLogs sets it to true
                        // whenever a device connection fails, and in that case the window stays
                        // open.
                        isAfterProcess = true;
                        if(isFinishedAfterError == false) 
                        { 
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                }
                else
                {
                    // Each error becomes one line of the message text.
                    for (int i = 0; i < lstDeviceErrors.Count; i++)
                    {
                        devGet_Descrip = devGet_Descrip + lstDeviceErrors[i] + Environment.NewLine;
                    }

                    // The question is shown only when there is at least one error line. Choosing
                    // OK follows the same closing rule as the log-window path.
                    if (!string.IsNullOrEmpty(devGet_Descrip))
                    {
                        if (MainWindow.ShowMessageBox(devGet_Descrip + Environment.NewLine + clsFuncs.PopulateMultilangual("Do you want to download the device errors? Press OK to make a text file of device errors with the same folder of the logs.") + Environment.NewLine, SystemSettings.SoftwareName, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.OK) == MessageBoxResult.OK)
                        {
                            isAfterProcess = true;
                            if (isFinishedAfterError == false) { 
                                this.DialogResult = true;
                                this.Close();

                            }
                        }
                    }
                    else
                    {
                        // With no errors at all, the flag is set without asking anything and the
                        // window is left open.
                        isFinishedAfterError = true;
                    }
                }

               
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winDownloadAtt.DisplayResults", "", ex.ToString());
                setControlsEnabled(true);
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Connects to one device, reads its attendance logs into dtUser/dtDone, and writes
        /// progress to sbResult. The returned sbLog is replaced with an empty builder unless log
        /// deletion was requested and the read produced more than two line breaks. The early exits
        /// return the builder unchanged.
        /// </summary>
        StringBuilder downloadDeviceLogs(TransferDeviceInfo objDevice, DownloadOptions options, DataTable dtUser, DataTable dtDone)
        {
            StringBuilder sbResult = new StringBuilder();
            StringBuilder sbLog = new StringBuilder();
            string strDevice = string.Empty;
            string deviceDescription = string.Empty;
            bool isDone = false;
            clsCommon.SetLocale();
            try
            {
                // objTag[0] holds the device id and objTag[1] the display label that prefixes
                // every status line.
                string strDevice_id = objDevice.objTag[0].ToString();
                int nDevice_ID = clsCommon.ToInt(strDevice_id);
                strDevice = objDevice.objTag[1].ToString();
                deviceDescription = objDevice.drDevice["NAME"].ToString();


                sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Preparing. Please wait..."));
                UpdateProgressBar(objDevice.prgBar, 0);
                InitializeProgressBar(objDevice.prgBar);
                sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Connecting to device..."));
                UpdateProgressBar(objDevice.prgBar, 10);

                // An unknown device id stops the method before any connection is made. The finally
                // block still marks the bar as failed, because isDone is false.
                if (clsFuncs.IsValidDevice(nDevice_ID) == false)
                {
                    sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - No device info found. Please try again."));
                    return sbLog;
                }

                sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Validating device info..."));
                UpdateProgressBar(objDevice.prgBar, 20);

                // TNAIP_NETWORK devices are handled entirely by DISP_TNA_SDK_NET, and this method
                // makes no connection of its own for them. Any CONN_TYPE that matches neither
                // branch skips both, so isDone stays false and the bar shows an error.
                if (objDevice.drDevice["CONN_TYPE"].ToString() == clsConst.ConnType.TNAIP_NETWORK)
                {
                    isDone = true;
                    sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Connected to device."));

                    UpdateProgressBar(objDevice.prgBar, 30);
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ACTION_DEVICE.ToString(), "CONNECT", strDevice_id, strDevice, "", "", "", "Connect to Device");
                    sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Getting recorded logs. Please wait..."));
                    UpdateProgressBar(objDevice.prgBar, 40);
                    // DISP_TNA_SDK_NET fills dtUser, dtDone, sbResult and sbLog directly. The
                    // checks below read the sbLog it produced.
                    DISP_TNA_SDK_NET(objDevice, dtUser, dtDone, sbResult, sbLog, options);

                    // The newline count minus 2 must be positive. For example, a log with three
                    // newlines gives 3 - 2 = 1, so the device is cleared; a log with two or fewer
                    // newlines keeps the device logs, and sbLog is emptied.
                    if (options.isDeleteLogs == true && Regex.Matches(sbLog.ToString(), Environment.NewLine).Count - 2 > 0)
                    {
                        sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Saving attendance logs to device. Please wait..."));
                        UpdateProgressBar(objDevice.prgBar, 80);
                        ClearSDK_NetworkTNA(nDevice_ID);
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ACTION_ATTENDANCE.ToString(), "Delete Logs", objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice["NAME"].ToString(), "");
                    }
                    else
                    {
                        // Replacing the builder means the caller receives no log text for a device
                        // whose logs were not cleared.
                        sbLog = new StringBuilder();
                    }

                    sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Disconnecting device..."));
                    UpdateProgressBar(objDevice.prgBar, 100);
                }
                else if (objDevice.drDevice["CONN_TYPE"].ToString() == clsConst.ConnType.REALTIME_NETWORK)
                {
                    zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();
                    bool bIsConnected = false;

                    string ipAddress = clsFuncs.ResolveDeviceIPAddress(objDevice.drDevice["IP_ADDRESS"].ToString(), objDevice.drDevice["WS_NAME"].ToString());
                    int ipPort = clsCommon.ToInt(objDevice.drDevice["PORT"]);
                    int iComPort = clsFuncs.GetDeviceComPortBySerialPort(objDevice.drDevice["SERIAL_PORT"].ToString());
                    // The MACHINE_ID value is passed as the machine-number argument to every SDK
                    // call below. The SDK password is set before connecting and is skipped when
                    // COMMKEY is 0.
                    int idwErrorCode = clsCommon.ToInt(objDevice.drDevice["MACHINE_ID"]);
                    int iBaudRate = clsCommon.ToInt(objDevice.drDevice["BAUDRATE"]);
                    int commkey = clsCommon.ToInt(objDevice.drDevice["COMMKEY"]);
                    int connType = clsCommon.ToInt(objDevice.drDevice["CONN_TYPE"]);
                    if (commkey != 0) axCZKEM1.SetCommPassword(commkey);

                    // The numeric CONN_TYPE chooses the SDK connect call. Code 3 looks up a USB
                    // comm port and baud rate and then connects as a COM device. Any other code,
                    // or a failed lookup, leaves bIsConnected false and takes the failure branch.
                    if (connType == 0)
                        bIsConnected = axCZKEM1.Connect_Net(ipAddress, ipPort);
                    else if (connType == 1)
                        bIsConnected = axCZKEM1.Connect_Com(iComPort, idwErrorCode, iBaudRate);
                    else if (connType == 4)
                        bIsConnected = axCZKEM1.Connect_USB(idwErrorCode);
                    else if (connType == 3)
                    {
                        int usbBaudRate = 0;
                        int usbPort = 0;
                        if (clsCommon.GetZkem_USBCommPortInfo(ref usbBaudRate, ref usbPort) == true)
                        {
                            bIsConnected = axCZKEM1.Connect_Com(usbPort, idwErrorCode, usbBaudRate);
                        }
                    }

                    if (bIsConnected == true)
                    {
                        sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Connected to device."));
                        UpdateProgressBar(objDevice.prgBar, 30);
                        if (options.isDeleteLogs)
                        {
                            // The device is disabled while its logs are read only when they will
                            // be deleted. It is re-enabled in both cases near the end of the
                            // branch.
                            axCZKEM1.EnableDevice(idwErrorCode, false);
                        }

                        string strSerialNumber = "";
                        // The serial number is read from the device so the activation check can
                        // compare it. A device that fails the check is disconnected and returns
                        // early without being marked done, so its bar shows an error.
                        axCZKEM1.GetSerialNumber(idwErrorCode, out strSerialNumber);
                        if (clsFuncs.IsDeviceActivationValid(nDevice_ID, strSerialNumber) == false)
                        {
                            sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Cannot download log from this device. No device activation information available."));
                            axCZKEM1.Disconnect();
                            return sbLog;
                        }

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ACTION_DEVICE.ToString(), "CONNECT", strDevice_id, strDevice, "", "", "", "Connect to Device");
                        sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Device is reading logs. Please wait..."));
                        UpdateProgressBar(objDevice.prgBar, 40);

                        // Reads the logs through the connected SDK object. Like the network path,
                        // it fills the tables and both builders directly.
                        DownloadAttendanceLogs(objDevice, axCZKEM1, dtUser, dtDone, sbResult, sbLog, options);

                        // This uses the same rule of more than two newlines as the TNA branch, so
                        // the device is cleared only when real log lines were read.
                        if (options.isDeleteLogs == true && Regex.Matches(sbLog.ToString(), Environment.NewLine).Count - 2 > 0)
                        {
                            sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Saving attendance logs to device. Do not close this software. Please wait..."));
                            UpdateProgressBar(objDevice.prgBar, 80);
                            ClearDeviceLogs(axCZKEM1, idwErrorCode, sbResult);
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ACTION_ATTENDANCE.ToString(), "Delete Logs", objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice["NAME"].ToString(), "");
                        }
                        else
                        {
                            sbLog = new StringBuilder();
                        }

                        // Photos are read after the logs. isDeleteAttnPhotos is passed through so
                        // photos can also be removed from the device.
                        if (options.isDownloadAttnPhotos)
                        {
                            sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Getting attendance photos. Please wait..."));
                            UpdateProgressBar(objDevice.prgBar, 90);
                            GetAttendancePhotos(axCZKEM1, idwErrorCode, deviceDescription, strDevice, sbResult, options.isDeleteAttnPhotos);
                        }

                        sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Disconnecting device..."));
                        UpdateProgressBar(objDevice.prgBar, 100);

                        // The IClock390 model waits one second before leaving disabled mode. All
                        // other models are re-enabled right away.
                        if (objDevice.drDevice["MODEL_NAME"].ToString() == clsConst.DeviceSDKType.IClock390)
                        {
                            Thread.Sleep(1000);
                            axCZKEM1.EnableDevice(idwErrorCode, true);  // SET DEVICE TO NORMAL MODE
                        }
                        else
                        {
                            axCZKEM1.EnableDevice(idwErrorCode, true);  // SET DEVICE TO NORMAL MODE
                        }
                        axCZKEM1.Disconnect();

                        isDone = true;
                    }
                    else
                    {
                        // A failed connection both marks the device's bar as an error and adds an
                        // entry to lstDeviceErrors. Setting isFinishedAfterError also stops
                        // DisplayResults from closing the window later.
                        isFinishedAfterError = true;
                        sbResult.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + strDevice + clsFuncs.PopulateMultilangual(" - Unable to connect to device. Please check device connection setup."));
                        lstDeviceErrors.Add(strDevice + "-" + clsFuncs.PopulateMultilangual(" Unable to connect to device. Please check device connection setup."));
                        isDone = false;
                        UpdateProgressBarError(objDevice.prgBar);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the error log. The finally block still updates
                // the bar and the device's info image.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance TNA Network: btnDownload_Click", "Exception", ex.ToString());
            }
            finally
            {
                // isDone is set to true only on the two success paths. Every early return, every
                // unmatched connection type and every exception thrown before those points ends
                // with the error bar.
                if (isDone == false) UpdateProgressBarError(objDevice.prgBar);

                // The full status text for the device is attached to its info image, whatever the
                // outcome.
                InitializeImageInfo(objDevice.imgInfo, strDevice, deviceDescription, sbResult.ToString());
            }
            return sbLog;
        }
        #endregion [MODULE - FUNCTIONS]

        #region [MODULES - EVENTS]

        /// <summary>
        /// Only sets isTimerEnded; the timer itself is neither stopped nor reset here.
        /// </summary>
        private void OnElapsedTimer(object s, ElapsedEventArgs e)
        {
            isTimerEnded = true;
        }
        #endregion [MODULES - EVENTS]

        
    }
}
