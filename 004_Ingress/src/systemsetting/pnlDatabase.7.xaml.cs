using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using KellermanSoftware.SharpZipWrapper;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlDatabase.xaml
    /// </summary>
    public partial class pnlDatabase : System.Windows.Controls.UserControl
    {
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, Object value);

        #region Database Information
        private void UpdateProgress(UpdateProgressBarDelegate updatePbDelegate, int value)
        {
            try
            {
                // The passed-in delegate is always replaced here, so callers can pass null, as
                // btnDiagnostic_Click does.
                updatePbDelegate = new UpdateProgressBarDelegate(barProgress.SetValue);
                // DoWork calls this on a worker thread, so the value is set through the dispatcher
                // rather than directly. It is boxed as a double because the editor's ValueProperty
                // holds a double and an int would not match.
                this.Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)value });
                DispatcherForceUpdate();
            }
            catch (Exception objError)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateProgress", "Update ProgressBar", objError.ToString());
            }
        }
        private void DispatcherForceUpdate()
        {
            // Queues an empty action at Background priority and waits for it. Work at higher
            // priority, such as rendering, runs first, so the progress bar repaints before the
            // caller moves on.
            Application.Current.Dispatcher.Invoke(
                                                    DispatcherPriority.Background,
                                                    new Action(delegate { }));
        }

        private void tabUC_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // Only tabs 0 and 2 hold editable settings, so only leaving one of them asks
                // whether to save.
                if (intTabItemLastSelectedIndex == 0 || intTabItemLastSelectedIndex == 2)
                {
                    if (SystemSettings.IsEditState)
                    {
                        if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to save?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            StoreSettingInfo();
                        }
                        // This reloads whatever the answer was, so answering No drops the unsaved
                        // edits.
                        LoadUI();
                    }
                }
            }
            catch { }
            {
                // This runs after the try on every call, because StoreSettingInfo picks the tab to
                // save from this value on the next switch.
                intTabItemLastSelectedIndex = this.tabUC.SelectedIndex;
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }
        public void StoreSettingInfo()
        {
            // This relies on intTabItemLastSelectedIndex still naming the tab being left, not the
            // newly selected one.
            switch (intTabItemLastSelectedIndex)
            {
                case 0:
                    StoreDBInfo();
                    SetControlEditable(false);
                    break;
                case 2:
                    // With an empty execution time the message is shown and nothing is stored, but
                    // the controls are still locked below.
                    if (txtExecTime.Text == string.Empty) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Enter Execution Time"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    else StoreDBDataCleaningInfo();

                    SetControlEditable2(false);
                    break;
            }
        }
        #endregion /Database Information

        #region Database Management
        private void btnRestore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The path is read here on the UI thread because the worker below cannot touch the
            // text box.
            string lstrFileDirectory = txtRestorePath.Text;
            try
            {
                if (!File.Exists(txtRestorePath.Text))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("File Not Exists"), MessageBoxImage.Hand);
                    return;
                }

                string dbPath = clsDBMethod.DB_Path();
                if (File.Exists(dbPath))
                {
                    MessageBoxResult result = MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Current Data Will Lost") + " \r\n" + clsFuncs.PopulateMultilangual("Are U Sure"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.No) return;
                }

                // Open connections are closed before the worker overwrites the database file that
                // they would otherwise hold.
                DbConnection.Global.CloseOpenedConnection();
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += delegate (object sender1, DoWorkEventArgs args)
                {
                    try
                    {
                        // The extension check is case-sensitive, so a file ending in ".ZIP" takes
                        // the plain copy branch.
                        if (Path.GetExtension(lstrFileDirectory) == ".zip")
                        {
                            ZipHelper zipHelper = new ZipHelper();
                            // The archive is extracted into its own folder, next to the zip.
                            if (!zipHelper.ExtractFilesFromZip(lstrFileDirectory, Path.GetDirectoryName(lstrFileDirectory), string.Empty))
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Not Extract"), MessageBoxImage.Hand);
                                }));
                                Cursor = Cursors.Arrow;
                                btnRestore.IsEnabled = true;
                                return;
                            }
                            // The first .mdb found in that folder is used, whatever its name. It
                            // is deleted once copied so a later restore does not pick it up again.
                            string[] strFile = Directory.GetFiles(Path.GetDirectoryName(lstrFileDirectory), "*.mdb");
                            if (strFile.Length > 0)
                            {
                                System.IO.File.Copy(strFile[0], dbPath, true);
                                System.IO.File.Delete(strFile[0]);
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No File In Backup Folder"), MessageBoxImage.Hand);
                                }));
                                Cursor = Cursors.Arrow;
                                btnRestore.IsEnabled = true;
                            }
                        }
                        else
                        {
                            // Any file that is not a zip is copied straight over the live
                            // database.
                            System.IO.File.Copy(lstrFileDirectory, dbPath, true);
                        }

                    }
                    catch
                    {

                    }
                };
                worker.RunWorkerCompleted += delegate (object sender1, RunWorkerCompletedEventArgs args)
                {
                    Cursor = Cursors.Arrow;
                    btnRestore.IsEnabled = true;
                    // This handler runs on the UI thread after every DoWork, including after the
                    // early returns above, and upgrades the restored file's schema before the
                    // settings are reloaded.
                    DatabaseManagement.MDB_UpgradeDatabase();
                    MainWindow.InitApplicationSettingsAsync(true);
                    MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Database Restored Successfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    DisableControl();
                    MainWindow.ShowPayClassControl();
                };
                Cursor = Cursors.Wait;
                btnRestore.IsEnabled = false;
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void btnBackup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                string dbPath = AppLib.lib.clsDBMethod.BackupDB_Path();
                string sFileName = string.Empty;
                string sZipFileName = string.Empty;
                bool isSuccess = false;

                // This gives a 14-digit stamp. "hh" is a 12-hour clock, so backups made at
                // 02:15:30 and 14:15:30 on the same day get the same name.
                string lpConstructionList = DateTime.Now.ToString("yyyyMMddhhmmss");
                sFileName = txtBackupPath.Text + @"\" + lpConstructionList + ".mdb";
                sZipFileName = txtBackupPath.Text + @"\" + lpConstructionList + ".zip";

                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += delegate (object s, DoWorkEventArgs args)
                {
                    // Overwrite is false, so a clashing name throws. The exception ends DoWork,
                    // isSuccess stays false and "Database not copied" is shown.
                    File.Copy(dbPath, sFileName, false);

                    if (File.Exists(sFileName))
                    {
                        ZipHelper zipHelper = new ZipHelper();
                        // The bare .mdb is deleted only when zipping succeeded; otherwise it stays
                        // next to the zip.
                        if (zipHelper.AddFilesToZip(sZipFileName, Path.GetDirectoryName(sFileName), Path.GetFileName(sFileName), false, "")) { File.Delete(sFileName); }
                        // isSuccess depends only on the copy existing, not on whether zipping
                        // succeeded.
                        isSuccess = true;
                    }
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Database_BackUP.ToString(), "Backup_DB", MainWindow.intLogonUnit.ToString(), ((object[])MainWindow.lblServerDateandTime.Tag)[1].ToString(), "", "", "", "");
                };
                worker.RunWorkerCompleted += delegate
                {
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    btnBackup.IsEnabled = true;
                    if (isSuccess)
                    {
                        if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Database successfully copied") + " \r\n" + AppLib.lib.clsFuncs.PopulateMultilangual("Do you want to open it now?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Information) == MessageBoxResult.Yes)
                        {
                            // "/root," with the quoted zip path makes Explorer open a window
                            // rooted at that path.
                            string sList = @"/root,""" + sZipFileName + @"""";
                            Process.Start("explorer.exe", sList);
                        }
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Database not copied"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                    }
                };

                Cursor = System.Windows.Input.Cursors.Wait;
                btnBackup.IsEnabled = false;
                worker.RunWorkerAsync();
            }
            catch
            {
            }
        }
        #endregion /Database Management

        #region Initializing_DB_CMPACT_REPAIR

        private void btnDiagnostic_Click(object sender, RoutedEventArgs e)
        {
            UpdateProgressBarDelegate updatePbDelegate = null;

            string dbpath = "";
            string error = string.Empty;

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                // Progress runs through steps 1 to 5. The bar's maximum is assumed to match that
                // scale.
                UpdateProgress(updatePbDelegate, 1);
                dbpath = SystemSettings.ServerPath + "\\Ingress.mdb";

                error = FileOpen(dbpath);
                if (error == "")
                {
                    UpdateProgress(updatePbDelegate, 2);
                    object jro = Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
                    // CompactDatabase writes to a new file, so any leftover temp database is
                    // removed first.
                    File.Delete(SystemSettings.ServerPath + "\\Temp.mdb");
                    // The first string is the source connection and the second is the target. The
                    // compacted copy goes beside the original.
                    object[] oPara = { "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + dbpath + "", "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + System.IO.Path.GetDirectoryName(dbpath) + @"\temp.mdb" };
                    jro.GetType().InvokeMember("CompactDatabase", System.Reflection.BindingFlags.InvokeMethod, null, jro, oPara);

                    UpdateProgress(updatePbDelegate, 3);
                    // The original is only replaced after compaction returns, so a failure there
                    // leaves it untouched.
                    File.Delete(dbpath);
                    File.Move(SystemSettings.ServerPath + "\\temp.mdb", dbpath);

                    UpdateProgress(updatePbDelegate, 4);
                    // The JRO COM object is released at once rather than waiting for garbage
                    // collection, so the Jet engine lets go of the files.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(jro);
                    jro = null;
                }
            };
            worker.RunWorkerCompleted += delegate
            {
                UpdateProgress(updatePbDelegate, 5);
                // This sleep blocks the UI thread for half a second so the final step stays
                // visible before the bar is hidden.
                System.Threading.Thread.Sleep(500);
                barProgress.Visibility = System.Windows.Visibility.Hidden;
                Cursor = System.Windows.Input.Cursors.Arrow;
                // A non-empty error from FileOpen skips compaction and is shown here in place of
                // the success message.
                if (error != "") MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("copacting") + "\r\n" + error, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.None);
                if (error == "") MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Database Cleared Successfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            };

            worker.RunWorkerAsync();
        }
        #endregion /Initializing_DB_CMPACT_REPAIR
    }
}
