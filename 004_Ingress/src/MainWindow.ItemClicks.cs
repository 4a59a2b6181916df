/*
 * Click handlers for the main window's ribbon and menu items, grouped into remote monitoring
 * actions, device commands and door or door-group commands. Most handlers pass the work to a
 * shared panel or manager object (pnlMonitoring, objDeviceManagement and its pnlDv panel,
 * objDoorManagement), or start an external process or window. Handlers that change data first call
 * IsServerConfigurationChange, and several device commands also call IsInEditState; each returns
 * early when the check reports true. Exceptions are caught inside each handler in one of three
 * ways: some show a message box, the device command handlers write an error log, and many discard
 * the exception silently. The wait cursor is reset after the try block, so it is restored even
 * when a step fails.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.core;

using DevExpress;
using DevExpress.Xpf;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;



using Ingress.Device;
using Ingress.Door;
using Ingress.Monitoring;
using Ingress.Attendance;

using System.Media;
using NAudio.Wave;
using NAudio.CoreAudioApi;
using System.Timers;


namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        #region Method - Remote Function

        /// <summary>
        /// Builds the path of a monitoring-centre HTML page two directory levels above the
        /// application base directory and hands it to Process.Start. Any exception shows the
        /// offline warning instead. This includes a null parent when the base directory sits too
        /// close to the drive root, and a failure to start the page.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiMonitoring_Background_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The null-coalescing operator means GetParent never receives null. An empty path
                // makes GetParent throw, and the catch turns that into the offline message.
                string applicationPath = System.AppDomain.CurrentDomain.BaseDirectory ?? ""; // Get debug directory
                DirectoryInfo parent = Directory.GetParent(applicationPath);

                // Both the folder name and the page name repeat clsConst.Application_Name followed
                // by MonitoringCentre, so changing that constant also moves the expected page
                // location.
                string starPage = (parent.Parent.FullName) + @"\" + (clsConst.Application_Name) + @"MonitoringCentre\" + (clsConst.Application_Name) + @"MonitoringCentre.html"; //open from here
                // Any failure from Process.Start, such as a page that is not at the built path,
                // falls through to the catch and the offline warning.
                Process.Start(starPage); // open page using user chosen browser

            }
            catch
            {
                MainWindow.ShowMessageBox(clsConst.Application_Name + " Monitoring Centre is currently offline.", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Appends the fixed segment UpdateLiveMonitor to SystemSettings.StartupPath with no
        /// separator, so StartupPath must already end with whatever the target expects. A start
        /// failure shows the Web Service offline message.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiMonitoring_Background_OpenWebService_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                string starPage = SystemSettings.StartupPath + "UpdateLiveMonitor";
                Process.Start(starPage); // open page using user chosen browser

            }
            catch
            {
                MainWindow.ShowMessageBox("Web Service is currently offline.", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void biReleaseNotes_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opened modally, so the main window waits until the release notes window closes.
            wReleaseNotes wReleaseNotes = new wReleaseNotes();
            wReleaseNotes.ShowDialog();
        }

        /// <summary>
        /// Opens the TCMS migration wizard modally. Only when it reports MigrateSuccess does it
        /// reload settings and UI and refresh the status bar, under a wait cursor. Unlike the other
        /// migration handlers it calls ReloadSoftwareSettingsAndUI rather than
        /// LoadUI_AfterChangeLanguage. Errors are discarded.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNavMigrationTCMS_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Leaves at once when IsServerConfigurationChange reports true; nothing is opened and
            // the cursor is untouched.
            if (IsServerConfigurationChange()) return;

            try
            {  
                wTCMSMigrationWizard wTCMSMigrationWizard = new wTCMSMigrationWizard();
                wTCMSMigrationWizard.ShowDialog();

                if(wTCMSMigrationWizard.MigrateSuccess)
                {
                    // The wait cursor covers only the reload. If the reload throws, the assignment
                    // after the catch block restores the arrow.
                    this.Cursor = Cursors.Wait;
                    ReloadSoftwareSettingsAndUI();
                    UpdateStatusBarItemDetails();
                    this.Cursor = Cursors.Arrow;
                }
                // Returns focus to the main window once the modal wizard has closed, whether or
                // not the migration succeeded.
                Focus();
            }
            catch
            {

            }
            // Resets the cursor again so it ends as an arrow on every path, including when
            // ShowDialog or the reload throws.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same flow as the TCMS handler, but refreshes through LoadUI_AfterChangeLanguage. The
        /// result is read from the wizard's MigrateSuccess property after the modal dialog closes.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNavMigrationFCC_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;

            try
            {
                wFCCMigrationWizard wFCCMigrationWizard = new wFCCMigrationWizard();
                wFCCMigrationWizard.ShowDialog();

                if (wFCCMigrationWizard.MigrateSuccess)
                {
                    this.Cursor = Cursors.Wait;
                    LoadUI_AfterChangeLanguage();
                    UpdateStatusBarItemDetails();
                    this.Cursor = Cursors.Arrow;
                }
                Focus();
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same guarded modal wizard pattern for wWebsterMigrationWizard; the UI and status bar are
        /// refreshed only on MigrateSuccess.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNavMigrationiatclock_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;

            try
            {
                wWebsterMigrationWizard wWebsterMigrationWizard = new wWebsterMigrationWizard();
                wWebsterMigrationWizard.ShowDialog();

                if (wWebsterMigrationWizard.MigrateSuccess)
                {
                    this.Cursor = Cursors.Wait;
                    LoadUI_AfterChangeLanguage();
                    UpdateStatusBarItemDetails();
                    this.Cursor = Cursors.Arrow;
                }
                Focus();
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same pattern for wFCCWebserviceMigration, refreshing through LoadUI_AfterChangeLanguage
        /// when MigrateSuccess is true.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNavMigrationFCC_Webservice_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;

            try
            {
                wFCCWebserviceMigration wFCCWebserviceMigration = new wFCCWebserviceMigration();
                wFCCWebserviceMigration.ShowDialog();

                if (wFCCWebserviceMigration.MigrateSuccess)
                {
                    this.Cursor = Cursors.Wait;
                    LoadUI_AfterChangeLanguage();
                    UpdateStatusBarItemDetails();
                    this.Cursor = Cursors.Arrow;
                }
                Focus();
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same pattern for wWelberixMigrationWizard, with the same success-only refresh and the
        /// final cursor reset.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNavMigrationWelberix_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;

            try
            {
                wWelberixMigrationWizard wWelberixMigrationWizard = new wWelberixMigrationWizard();
                wWelberixMigrationWizard.ShowDialog();

                if (wWelberixMigrationWizard.MigrateSuccess)
                {
                    this.Cursor = Cursors.Wait;
                    LoadUI_AfterChangeLanguage();
                    UpdateStatusBarItemDetails();
                    this.Cursor = Cursors.Arrow;
                }
                Focus();
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }
        
        /// <summary>
        /// Opens the export window modally, then refreshes the status bar every time, since no
        /// success flag is read. No wait cursor is used here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiWelberixTAexport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;

            try
            {
                wWelberixTAexport wWelberixTAexport = new wWelberixTAexport();
                wWelberixTAexport.ShowDialog();
                UpdateStatusBarItemDetails();
                Focus();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the batch file by its bare name with no directory. A start failure is ignored
        /// without any message.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNavWelberixCheckinLite_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("WelberixCheckinLite_starter.bat");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each log and status handler from here down hands one clsConst path to Process.Start and
        /// silently ignores any failure, so a missing target gives the user no feedback.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Technical_Log_Files_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.EventViewerPath);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens clsConst.WebsiteLogPath the same way; an exception is discarded.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Server_Log_Files_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.WebsiteLogPath);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Client_Log_Files_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.WelberixLogPath);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens clsConst.PINsLogPath; like the other log handlers it shows nothing if the start
        /// fails.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Technical_PIN_Log_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.PINsLogPath);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Technical_Card_No_Log_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.CardNosLogPath);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Technical_Server_Status_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.ServerPath);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens clsConst.WiegandPath through Process.Start; any exception is discarded.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Wiegand_Reader_ID_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.WiegandPath);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Webservice_Log_Files_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.WebServiceLogPath);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Webservice_ActiveInactive_Status_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.WebServiceStatusPath);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_MySQL_Backup_Restore_Log_Files_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.MySQLBackupLogPath);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Archive_File_Restore_Log_Files_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.ArchiveFileRestoreLogPath);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens clsConst.TransactionLogPath, the last of the single-path handlers, with the same
        /// silent failure.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bNav_Technical_Transaction_Log_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(clsConst.TransactionLogPath);
            }
            catch
            {

            }
        }

        /// <summary>
        /// The three remote buttons differ only in the MonitoringDoorRemoteAction value, cast to
        /// int and passed to RemoteFunction.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiRemote_OpenDoor_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemoteFunction((int)clsConst.MonitoringDoorRemoteAction.OPEN_DOOR);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiRemote_CloseDoor_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemoteFunction((int)clsConst.MonitoringDoorRemoteAction.CLOSE_DOOR);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiRemote_StopAlarm_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemoteFunction((int)clsConst.MonitoringDoorRemoteAction.STOP_ALARM);
        }

        /// <summary>
        /// Applies a remote door action to the door selected in pnlMonitoring. When no door is
        /// selected, it calls the same remote method with an empty door ID. Open and close are
        /// followed by UpdateDoorEventButtonAndBarItem so the panel's button and bar item are
        /// updated; stop-alarm is not. An ID that matches none of the three actions does nothing,
        /// and every exception is discarded.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void RemoteFunction(int remoteFunctionID)
        {
            try
            {
                Grid grdDoor = pnlMonitoring.GetSelectedDoor();
                if (grdDoor != null)
                {
                    // The door grid's Tag is read as an object array whose element 0 is the door
                    // ID. A Tag of any other type throws here, and the catch ends the call.
                    string doorID = ((object[])grdDoor.Tag)[0].ToString();
                    // The door name comes from child 3 of the grid via GetUniChildNoByGrid and is
                    // used only for the panel update.
                    string doorNameString = clsCommon.GetUniChildNoByGrid(grdDoor, 3);
                    if (remoteFunctionID == (int)clsConst.MonitoringDoorRemoteAction.OPEN_DOOR)
                    {
                        RemoteOpenDoor(doorID);
                        // Tag element 2 is converted with clsCommon.ToBoolean and passed as the
                        // door state. It is read after RemoteOpenDoor returns, so any change that
                        // call makes to the Tag is what gets passed.
                        pnlMonitoring.UpdateDoorEventButtonAndBarItem(doorID, clsCommon.ToBoolean(((object[])grdDoor.Tag)[2].ToString()), doorNameString);
                    }
                    else if (remoteFunctionID == (int)clsConst.MonitoringDoorRemoteAction.CLOSE_DOOR)
                    {
                        RemoteCloseDoor(doorID);
                        pnlMonitoring.UpdateDoorEventButtonAndBarItem(doorID, clsCommon.ToBoolean(((object[])grdDoor.Tag)[2].ToString()), doorNameString);
                    }
                    else if (remoteFunctionID == (int)clsConst.MonitoringDoorRemoteAction.STOP_ALARM)
                        RemoteStopAlarm(doorID);
                }
                else
                {
                    // With no selected door, the remote call runs with an empty door ID, and the
                    // panel is updated with an empty ID, a false state and an empty name.
                    if (remoteFunctionID == (int)clsConst.MonitoringDoorRemoteAction.OPEN_DOOR)
                    {
                        RemoteOpenDoor("");
                        pnlMonitoring.UpdateDoorEventButtonAndBarItem("", false, "");
                    }
                    else if (remoteFunctionID == (int)clsConst.MonitoringDoorRemoteAction.CLOSE_DOOR)
                    {
                        RemoteCloseDoor("");
                        pnlMonitoring.UpdateDoorEventButtonAndBarItem("", false, "");
                    }
                    else if (remoteFunctionID == (int)clsConst.MonitoringDoorRemoteAction.STOP_ALARM)
                        RemoteStopAlarm("");
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Starts monitoring under a wait cursor. It sets the panel status, writes an audit entry,
        /// then refreshes every door's status with an empty argument. A failure in any step skips
        /// the steps after it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiMonitor_Start_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;
                pnlMonitoring.SetMonitoringStatus(true);
                clsFuncs.WriteAuditTrail_NoHyphen(clsConst.ClientLog_TableName.G_ProgramAccessMonitoringCentre.ToString(), "", "", "", "In-App Event Monitoring Centre - Start Monitoring With All Doors Refresh Status");
                RefreshAllDoorsStatus("");
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Stops monitoring and writes an audit entry without a try block, so an exception here
        /// leaves the handler. No door refresh is done on stop.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiMonitor_Stop_ItemClick(object sender, ItemClickEventArgs e)
        {
            pnlMonitoring.SetMonitoringStatus(false);
            clsFuncs.WriteAuditTrail_NoHyphen(clsConst.ClientLog_TableName.G_ProgramAccessMonitoringCentre.ToString(), "", "", "", "In-App Event Monitoring Centre - Stop Monitoring");
        }

        /// <summary>
        /// Resets the shared SoundPriority to UNASSIGN before stopping the current alert sound. If
        /// gAlertSound_Current is null, the Stop call throws and is discarded, but the priority has
        /// already been reset.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiStopSoundAlarm_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SystemSettings.SoundPriority = (int)clsConst.SoundPriority.UNASSIGN;
                gAlertSound_Current.Stop();
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiLiveView_ItemClick(object sender, ItemClickEventArgs e)
        {
            pnlMonitoring.ShowLiveView();
        }

        /// <summary>
        /// Keeps a single monitoring centre window. A new winMonitor is created when none exists or
        /// the closing flag is set; otherwise the existing window is brought to the front. LoadUI
        /// runs before Show.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiMonitoringCentre_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (winmonitor == null || bIsClosingWinMonitoringCentre)
            {
                bIsClosingWinMonitoringCentre = false;  //flag : closing monitor window when pnlMonitor App Event is running RemoteOpenDoor() RemoteCloseDoor() to UI Dispatcher
                winmonitor = new winMonitor();
                winmonitor.LoadUI();
                winmonitor.Show();
            }
            else
            {
                winmonitor.SendWindowToFront();
            }
        }

        /// <summary>
        /// Launches the FSM bridge executable with one encrypted argument. The argument is built
        /// from connection and session settings, a random token and an MD5 hash. A missing
        /// executable gives an exclamation message, and any exception, including a start failure,
        /// shows the Local Server hint.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiFrontend_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;

            this.Cursor = Cursors.Wait;
            try
            {
                string clientIngressBSPath = clsConst.pathIngressFsmApp();
                if (File.Exists(clientIngressBSPath) == true)
                {
                    // Starting at 1 makes the loop body run at least once, because 1 is not a
                    // multiple of 3.
                    int randomInt = 1;
                    using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                    {
                        byte[] randomBytes = new byte[4];
                        // Draws until the value is a multiple of 3. ToUInt32 % 998999 yields 0 to
                        // 998998, so randomInt lies between 1000 and 999998 and the cast to int
                        // cannot overflow.
                        while (!(randomInt % 3 == 0))
                        {
                            rng.GetBytes(randomBytes);
                            randomInt = 1000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 998999);
                        }
                    }
                    // Transforms the multiple of 3. For example, 1002 becomes (1006 * 8) - 7 =
                    // 8041, and the largest possible draw, 999996, becomes 7999993, still well
                    // inside int range.
                    randomInt = ((randomInt + 4) * 8) - 7;

                    // The fields are joined with underscores in a fixed order, so the receiving
                    // program must split them in that same order. The last field is
                    // FTEncryption.MD5_Hash of the token, an underscore, the user ID and a
                    // trailing underscore.
                    string clientScanDataList = "" +
                                            SystemSettings.ConnectionString +
                                            "_" + SystemSettings.Database.ToString() +
                                            "_" + SystemSettings.SystemUserID.ToString() +
                                            "_" + clsConst.SoftwareType.ToString() +
                                            "_" + SystemSettings.DateTimeFormat +
                                            "_" + SystemSettings.LanguageCode +
                                            "_" + randomInt.ToString() +
                                            "_" + FTEncryption.MD5_Hash(randomInt.ToString() +
                                            "_" + SystemSettings.SystemUserID.ToString() +
                                            "_");

                    // The whole string is encrypted with clsConst.AccessDataValidationKey and
                    // passed as the command-line arguments. Disposing the Process object
                    // afterwards releases only the local handle, not the started program.
                    using (Process p = new Process())
                    {
                        p.StartInfo = new ProcessStartInfo(clientIngressBSPath, FTEncryption.Mobile_GetEncryptedRequestData(clientScanDataList, clsConst.AccessDataValidationKey));
                        p.Start();
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox("Webster FSM Client Software Bridge Server not exists.", MessageBoxImage.Exclamation);
                }
            }
            catch
            {
                MainWindow.ShowMessageBox("Ensure that Local Server is running in the background before launching the Webster FSM System.", MessageBoxImage.Hand);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the temperature window modally under a wait cursor. Errors are discarded, and the
        /// arrow cursor is restored after the catch.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiThermalCamera_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;

            this.Cursor = Cursors.Wait;
            try
            {
                winTemperature winTemperature = new winTemperature();
                winTemperature.ShowDialog();
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }

        #endregion


        #region Method - Devices

        /// <summary>
        /// The device handlers pass the work to objDeviceManagement or its pnlDv panel, which hold
        /// the device state and do the work.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Add_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.DisplayAddDeviceWindow();
        }

        /// <summary>
        /// Reloads the whole device view. After the guards and an empty-table warning, it may clear
        /// a MySQL buffer. It then reloads devices, clears the filters, rebinds settings and upload
        /// details, and resets the tree groupings and selections. As an async void handler without
        /// a try block, an exception from any step propagates out of the handler to the dispatcher.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private async void bbiDevice_Load_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;
            // Continues only when IsInRemovingStateCheck returns true; a false result ends the
            // reload.
            if (!objDeviceManagement.IsInRemovingStateCheck()) return;

            // Nothing is reloaded when tblDevice has no rows; the multilingual warning is shown
            // instead.
            if (objDeviceManagement.tblDevice.Rows.Count == 0)
            {
                ShowMessageBox(clsFuncs.PopulateMultilangual("No Device exists"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The buffer is cleared only when the real-time thread is running and its latest
            // result has at least one entry. The null check comes first, so Any is never called on
            // null.
            if (clsWphyPoll.RTThreadStarted && clsWphyPoll.Result_RT_Latest != null && clsWphyPoll.Result_RT_Latest.Any())
                await clsMLTADatabase.MySql_Buffer_Clear(clsMLTADatabase.GetValidOpenedSqlCon());

            objDeviceManagement.ReloadAllDevices(false);
            objDeviceManagement.Devices_ClearFilter();
            objDeviceManagement.Doors_ClearFilter();
            objDeviceManagement.SettingsBind();
            objDeviceManagement.RepopulateUploadDataDetailsFromDB();
            // Both detail trees are unbound here, after the upload details have been repopulated
            // from the database.
            objDeviceManagement.trvAdmsDetails.ItemsSource = null;
            objDeviceManagement.trvDataDetails.ItemsSource = null;

            objDeviceManagement.Widget_trvDevice_SetDefaultGrouping();
            objDeviceManagement.Widget_trvDoor_SetDefaultGrouping();
            objDeviceManagement.UpdateTreeViewItemCountTitle();
            objDeviceManagement.SelectFirstDevTreeViewItem();
            objDeviceManagement.SelectFirstDoorTreeViewItem();
            objDeviceManagement.SelectIlimScanModel_TreeViewItem();
            objDeviceManagement.SelectCx7xModel_TreeViewItem();
            // SelectTprxModel_TreeViewItem is awaited so its selection has finished before the
            // scan model is updated by door on the next line.
            await objDeviceManagement.SelectTprxModel_TreeViewItem();
            objDeviceManagement.SelectTprxModel_TreeViewItem_Update_ScanModalByDoor();
            objDeviceManagement.pnlDv.ShowDeviceEnabledState(false);
            // Clearing fmSearchTreeView last drops the manager's reference to any earlier search
            // window.
            objDeviceManagement.fmSearchTreeView = null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Search_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.DisplaySearchDeviceWindow();
        }

        /// <summary>
        /// EnableModules_HasDevice runs after ActivateDevice whatever the activation did, so the
        /// module state is re-evaluated on every click.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Activate_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.pnlDv.ActivateDevice();
            EnableModules_HasDevice();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Download_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.pnlDv.DownloadDeviceSettings();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Upload_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.pnlDv.UploadDeviceInfo();
        }

        /// <summary>
        /// Checks the stored flag for selectedNodeID first. A value of 1 means the device is
        /// already enabled, so the panel shows the enabled state, warns and returns without calling
        /// the server. Any other value enables the device on the server. Exceptions are discarded.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Enabled_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (clsFuncs.GetDeviceEnabledFlagByIdDevice(selectedNodeID.ToString()) == 1)
                {
                    objDeviceManagement.pnlDv.ShowDeviceEnabledState(true);
                    ShowMessageBox(clsFuncs.PopulateMultilangual("Selected device is currently Enabled"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                objDeviceManagement.pnlDv.EnabledDevice_Server(true);
            }
            catch { }
        }

        /// <summary>
        /// Disabling skips the flag check that the enable handler performs and goes straight to
        /// EnabledDevice_Server(false).
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Disabled_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.pnlDv.EnabledDevice_Server(false);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.pnlDv.ExportDeviceInfo();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Batch_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDeviceManagement.pnlDv.BatchDeviceUpdate();
        }

        /// <summary>
        /// Guarded by both IsServerConfigurationChange and IsInEditState. An exception from
        /// DeviceCommandQueue is written to the error log under this method's name as a literal
        /// string, which must be kept in step if the method is renamed.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Command_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;
            if (IsInEditState()) return;

            try
            {
                objDeviceManagement.DeviceCommandQueue();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow.xaml.cs", "bbiDevice_Command_ItemClick", ex.ToString());
            }
        }

        /// <summary>
        /// Same guards and logging as the command handler, but runs DeviceSearch.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Command1_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;
            if (IsInEditState()) return;

            try
            {
                objDeviceManagement.DeviceSearch();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow.xaml.cs", "bbiDevice_Command1_ItemClick", ex.ToString());
            }
        }

        /// <summary>
        /// Same guards and logging around ImportDeviceFromWDMS, with its own method name in the log
        /// entry.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Import_Wdms_ItemClick(object sender, ItemClickEventArgs e) //from WDMS Portal
        {
            if (IsServerConfigurationChange()) return;
            if (IsInEditState()) return;

            try
            {
                objDeviceManagement.ImportDeviceFromWDMS();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow.xaml.cs", "bbiDevice_Import_Wdms_ItemClick", ex.ToString());
            }
        }

        /// <summary>
        /// Same guards and logging around UploadDeviceToTA.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDevice_Update_Upload_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange()) return;
            if (IsInEditState()) return;

            try
            {
                objDeviceManagement.UploadDeviceToTA();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow.xaml.cs", "bbiDevice_Update_Upload_ItemClick", ex.ToString());
            }
        }
        #endregion


        #region Method - Access Level

        /// <summary>
        /// Door-group add and delete pass the work to objDoorManagement, with no guard or error
        /// handling here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDoor_Add_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDoorManagement.BindAddNewDoorGroup();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDoor_Delete_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDoorManagement.RemoveDoorGroup();
        }
        #endregion


        #region Method - Group Structure/Door
        // Door
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDoor_Creation_Add_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Door add, delete and the monitoring add below all pass the work to objDoorManagement
            // with no guard or error handling; the monitoring add calls BindAddNewDevice.
            objDoorManagement.BindAddNewDoor();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDoor_Creation_Delete_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDoorManagement.RemoveDoor();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void bbiDoor_Creation_Monitoring_Add_ItemClick(object sender, ItemClickEventArgs e)
        {
            objDoorManagement.BindAddNewDevice();
        }
        #endregion
    }
}
