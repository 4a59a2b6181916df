/*
 * Exports the status box's text to a chosen text file, and runs device synchronization on a
 * background worker. The worker goes through the selected devices and syncs each valid one. It
 * marks each synced device as failed, restart or success, refreshes the status grid, and reports
 * one progress step per device; the progress handler moves the bar one step per report. After the
 * loop it may reboot terminals, then writes the collected device names to the sync log.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace Ingress
{
    /// <summary>
    /// Interaction logic for wSyncDeviceSettings.xaml
    /// </summary>
    public partial class wSyncDeviceSettings
    {
        delegate void RefreshViewDelegate();
        delegate void ShowStatusDelegate(string msg, bool isError);

        #region REQUEST_INFORMATION_DEVICE
        /// <summary>
        /// Writes the trimmed plain text of txtCurrentStatus to the file picked in a WinForms save
        /// dialog. The target folder is created first, so a path to a folder that does not exist
        /// yet still works. Any exception shows an error message and is written to the error log.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e) {
			try {
                using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog()) {
                    saveFileDialog.Filter = "Document Text|*.txt";
                    saveFileDialog.Title = SystemSettings.SoftwareName;
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        string filePath = saveFileDialog.FileName;
                        FileInfo fileInfo = new FileInfo(filePath);
                        fileInfo.Directory.Create();
                        using (StreamWriter outputFile = new StreamWriter(filePath)) {
                            TextRange textRange = new TextRange(txtCurrentStatus.Document.ContentStart, txtCurrentStatus.Document.ContentEnd);
                            outputFile.WriteLine(textRange.Text.Trim());
                            outputFile.Flush();
                            outputFile.Close();
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Your file has been export successfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                        }
                    }
                }
			} catch (Exception ex) {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("There is error occurs while exporting log"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                clsFuncs.WriteErrorLog("wSyncDeviceSettings.xaml.cs", "btnExport_Click", "err_export_log", ex.Message);
			}
        }
        #endregion RESEARCH_EXPORT_AND_CLOSE

        #region BACKGROUND_WORKERS
        private void worker_DoWork(object sender, DoWorkEventArgs e) {
            // Sets the worker thread's culture and UI culture to en-US, so culture-sensitive
            // formatting and parsing on this thread follow en-US whatever the machine's locale.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");

            try {
                foreach (ObjDeviceSync device in _pvtAllItemSelected) {
                    ObjDeviceSync sync = device;
                    // A failure on one device marks only that device as failed, and the loop goes
                    // on to the next device.
                    try {
                    sync.NeedRestartDevice = bRebootTerminal;
                    // Cleared before syncing, so the restart check below reflects only this run.
                    sync.IsRestart = false;

                    if (sync.IsValidDevice) {
                        // Each name is escaped and followed by ", ". For devices A and B this
                        // builds "A, B, ", and the last two characters are removed after the loop,
                        // leaving "A, B".
                        updateDevice = updateDevice + clsCommon.AddSlashToSpecialChar(sync.DeviceName) + ", ";
                        SynchronizeTerminal(sync);
                        // A failed sync takes precedence over the restart flag.
                        if (IsDeviceFailedSync(sync.DeviceName)) {
                            sync.status = SyncStatus.FAILED;
                            sync.dStatus = SyncStatus.FAILED_DET;
                        } else {
                            if (sync.IsRestart) {
                                sync.status = SyncStatus.RESTART;
                                sync.dStatus = SyncStatus.RESTART_DET;
                            } else {
                                sync.status = SyncStatus.SUCCESS;
                                sync.dStatus = SyncStatus.SUCCESS_DET;
                            }
                        }
                        ShowGridCurrentStatus();
                        DoEvents();
                    }
                    } catch (Exception ex) {
                        sync.status = SyncStatus.FAILED;
                        sync.dStatus = SyncStatus.FAILED_DET;
                        clsFuncs.WriteErrorLog("wSyncDeviceSettings.xaml.cs", "worker_DoWork", "err_sync_device", ex.Message);
                    }
                    ((BackgroundWorker)sender).ReportProgress(1);
                }
                
                // Rebooting happens only after every device has been processed.
                if (bRebootTerminal) { RebootDevice(); }
                updateDevice = updateDevice.Remove(updateDevice.Length - 2, 2);
                clsFuncs.WriteUpdateSyncLog(updateDevice, true, false);

            } catch { }
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            try {
                // Each report adds one step, so the bar advances once per selected device.
                prgScanDevice.Value = prgScanDevice.Value + 1;
            } catch { }
        }
        #endregion
    }
}
