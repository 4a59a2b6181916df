/*
 * Backs up, restores and schedules backups for the application's database from a settings panel. A
 * restore asks for confirmation and then calls a stored procedure on a BackgroundWorker. Once that
 * procedure reports success, the code triggers an update call and shuts the application down.
 * Edits to the schedule fields are written straight to the system settings as each value changes,
 * and any failure is swallowed. The backup button exports tables one by one to temporary CSV
 * files, folds each into a single timestamped zip archive and removes it. Diagnosis runs on a
 * worker, only for SQL Server, after the panel's buttons are disabled.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using KellermanSoftware.SharpZipWrapper;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlDatabase.xaml
    /// </summary>
    public partial class pnlDatabase : UserControl
    {
        /// <summary>
        /// Restores the database from the file named in txtRestorePath. Validation and the
        /// confirmation prompt run on the UI thread, and the stored procedure runs in DoWork so the
        /// window stays responsive. The completed handler then chooses between an error, a status
        /// message and shutdown. The wait cursor and disabled restore button are undone on every
        /// path that reaches them: in the completed handler, or in the catch blocks if starting the
        /// worker throws.
        /// </summary>
        protected void RestoreDatabase_MDB()
        {
            // Trimmed so that a path with surrounding spaces still matches File.Exists; a box
            // holding only spaces counts as empty.
            string lstrFileDirectory = this.txtRestorePath.Text.Trim();

            // Blank and missing paths are rejected up front with a warning and nothing else
            // happens, so the button is not disabled in those cases.
            if (string.IsNullOrEmpty(lstrFileDirectory))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("请选择要还原的备份文件!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            else if (!File.Exists(lstrFileDirectory))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("选择的备份文件不存在!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            else
            {
                try
                {
                    // Only an explicit Yes proceeds; any other answer leaves the method without
                    // touching the cursor or the button.
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("确定还原备份文件吗?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The wait cursor and the disabled button are set before the worker
                        // starts, so a second click cannot begin another restore while the
                        // procedure runs.
                        this.Cursor = Cursors.Wait;
                        btnRestore.IsEnabled = false;
                        // The target database path is computed on the UI thread and captured by
                        // the DoWork closure together with the backup path. Both are passed to the
                        // procedure as parameters rather than spliced into the command text.
                        string dbPath = SystemSettings.ServerPath + "\\Ingress.mdb";
                        // Disposing a BackgroundWorker does not stop a run already started, so
                        // DoWork and the completed handler still fire after this using block
                        // exits.
                        using(BackgroundWorker bWorker = new BackgroundWorker())
                        {
                            // Runs on a thread-pool thread, so it touches no controls and reports
                            // back only through e1.Result, a plain string. Any exception it throws
                            // reaches the completed handler as e1.Error, not the catch blocks
                            // below.
                            bWorker.DoWork += delegate (object s, DoWorkEventArgs e1)
                            {
                                using (myDataAccess db = new myDataAccess())
                                {
                                    // A fresh connection is opened for this one call and released
                                    // when the using block disposes db.
                                    db.OpenConnection();
                                    using (IDbCommand dCmd = db.SysConnection.CreateCommand())
                                    {
                                        dCmd.CommandText = "Call sp_Restore_Database(@backupFile, @dbFile)";
                                        IDbDataParameter backupParam = dCmd.CreateParameter();
                                        backupParam.ParameterName = "@backupFile";
                                        backupParam.Value = lstrFileDirectory;
                                        dCmd.Parameters.Add(backupParam);
                                        IDbDataParameter dbParam = dCmd.CreateParameter();
                                        dbParam.ParameterName = "@dbFile";
                                        dbParam.Value = dbPath;
                                        dCmd.Parameters.Add(dbParam);
                                        // Status 1 and 2 map to fixed failure texts. Every other
                                        // value is taken as success, including 0 and a null
                                        // scalar, which Convert.ToInt32 turns into 0. A DBNull
                                        // result throws here and surfaces as e1.Error.
                                        int lintResult = Convert.ToInt32(dCmd.ExecuteScalar());
                                        // For example, a return of 2 stores the compatibility
                                        // text, which is not equal to the success text and so goes
                                        // to the error branch of the completed handler.
                                        if (lintResult == 1)
                                            e1.Result = (("系统无法还原备份文件"));
                                        else if (lintResult == 2)
                                            e1.Result = (("现有的数据库无法与备份文件中的数据库相兼容，请将备份文件的权限解除并再次重试!"));
                                        else
                                            e1.Result = (clsFuncs.PopulateMultilangual("还原备份文件成功!" + Environment.NewLine + "请注意：系统已注销，请重启系统！"));
                                    }
                                }
                            };

                            // The completed handler compares e1.Result with the success text built
                            // by the same PopulateMultilangual expression as in DoWork. Both
                            // expressions must stay identical; otherwise a successful restore is
                            // shown with an error icon and the application does not shut down.
                            bWorker
                        .RunWorkerCompleted
                        += (s1, e1) =>
                        {
                            this.Cursor = Cursors.Arrow;
                            btnRestore.IsEnabled = true;
                            // The completed handler runs on the UI thread, so the cursor and
                            // button are restored here rather than inside DoWork. A failure
                            // status from the stored procedure is shown as an error; only the
                            // success message is followed by the update call and the shutdown.
                            if (e1.Error != null)
                            {
                                // Exceptions from inside DoWork land here, for example a failed
                                // connection or an invalid cast of the status. They do not reach
                                // the catch blocks around the worker setup.
                                clsFuncs.WriteErrorLog("pnlGenerationMDB", "RestoreDatabase_MDB", "46", e1.Error.ToString());
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("系统无法还原备份文件!\n现有的数据库无法与备份文件中的数据库相兼容，请将备份文件的权限解除并再次重试!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
                            }
                            else if (e1.Result.ToString() != clsFuncs.PopulateMultilangual("还原备份文件成功!" + Environment.NewLine + "请注意：系统已注销，请重启系统！"))
                                MainWindow.ShowMessageBox(e1.Result.ToString(), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                            else
                            {
                                // The message box is modal, so the update call and the shutdown
                                // wait until the user dismisses the success notice.
                                MainWindow.ShowMessageBox(e1.Result.ToString(), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                MainWindow.callChildWindowAccessFunction("update");
                                // Shutdown is requested last, after the user has been told to
                                // restart, so the program exits as soon as the notice is closed.
                                App.Current.Shutdown();
                            }
                        };
                            // Returns immediately and the restore continues on the worker, so code
                            // after this call cannot assume the database has been replaced.
                            bWorker.RunWorkerAsync();
                        }


                    }
                }
                catch (IOException ex)
                {
                    // Only exceptions raised on the UI thread while preparing or starting the
                    // worker reach these handlers. IOException is caught first because it is more
                    // specific, and it gets the file-permission and close-other-windows advice.
                    clsFuncs.WriteErrorLog("pnlGenerationMDB", "RestoreDatabase_MDB", "46", ex.ToString());
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("系统无法还原备份文件!\n1.请将备份文件的权限解除并稍后再次重试!\n2. 关闭其他连接窗口!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
                    // Unlike the worker path, these handlers must undo the cursor and button
                    // themselves, since no completion event will follow.
                    this.Cursor = Cursors.Arrow;
                    btnRestore.IsEnabled = true;
                }
                catch (Exception ex)
                {
                    // Any other setup failure gets the compatibility message, the same text used
                    // for worker errors.
                    clsFuncs.WriteErrorLog("pnlGenerationMDB", "RestoreDatabase_MDB", "46", ex.ToString());
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("系统无法还原备份文件!\n现有的数据库无法与备份文件中的数据库相兼容，请将备份文件的权限解除并再次重试!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
                    this.Cursor = Cursors.Arrow;
                    btnRestore.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Opens the wDatabase_Option window modally. Nothing is read back from it here, so this
        /// handler itself does not fill txtRestorePath.
        /// </summary>
        private void btnRestoreBrowse_Click(object sender, RoutedEventArgs e)
        {
            Ingress.systemsetting.wDatabase_Option window = new Ingress.systemsetting.wDatabase_Option();
            window.ShowDialog();
        }

        /// <summary>
        /// Saves the first scheduled backup time whenever the editor value changes. The empty catch
        /// swallows parse and save failures without telling the user, so the cursor reset after the
        /// try block always runs.
        /// </summary>
        private void txtBackupTimer_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                string lstrTime = this.txtBackupTimer.Text.ToString();
                if (lstrTime != string.Empty)
                {
                    // The text is converted with clsCommon.ToDateTime and only the time is kept in
                    // 24-hour HH:mm form; a time of five past two in the afternoon is stored as
                    // 14:05.
                    DateTime timeStart = clsCommon.ToDateTime(this.txtBackupTimer.Text);
                    clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupServer_BackupTime, timeStart.ToString("HH:mm"));
                }
                else
                {
                    clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupMDBTimeDay2, "");
                }
            }
            catch { }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same flow as txtBackupTimer_EditValueChanged, for the second backup time, which is
        /// stored under BackupServer_BackupTime1.
        /// </summary>
        private void txtBackupTimer1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                string lstrTime = this.txtBackupTimer1.Text.ToString();
                if (lstrTime != string.Empty)
                {
                    DateTime timeStart = clsCommon.ToDateTime(this.txtBackupTimer1.Text);
                    clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupServer_BackupTime1, timeStart.ToString("HH:mm"));
                }
                else
                {
                    clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupMDBTimeDay3, "");
                }
            }
            catch { }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Saves the day value exactly as typed, without parsing, so the text is not validated
        /// here.
        /// </summary>
        private void txtBackupDays_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                string lstrDays = this.txtBackupDays.Text.ToString();
                if (lstrDays != string.Empty)
                {
                    // Written through Function.UpdateSystemSetting_Company rather than
                    // clsFuncs.UpdateSystemSettings, the same route as the backup date and path.
                    Function.UpdateSystemSetting_Company(clsSystemSetting.SettingDataName.BackupServer_BackupDateDay, lstrDays);
                }
                else
                {
                    clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupMDBDay, "");
                }
            }
            catch { }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Clears the stored backup date when the editor displays no date. Otherwise it saves the
        /// editor's DateTime as formatted by clsCommon.ToDate. Failures are swallowed like in the
        /// time handlers.
        /// </summary>
        private void fDateBackupTimer_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                if (this.fDateBackupTimer.DisplayDateTime == "")
                    Function.UpdateSystemSetting_Company(clsSystemSetting.SettingDataName.BackupServer_BackupDate, "");
                else
                    Function.UpdateSystemSetting_Company(clsSystemSetting.SettingDataName.BackupServer_BackupDate, clsCommon.ToDate(this.fDateBackupTimer.DateTime));
            }
            catch { }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Saves the backup folder only while the bDefaultBackupPath flag is set, so changes made
        /// while it is false are not persisted. An empty or all-space path is ignored and leaves
        /// the previously stored folder in place.
        /// </summary>
        private void txtBackupPath_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (bDefaultBackupPath)
            {
                string lstrDays = this.txtBackupPath.Text.Trim();
                if (lstrDays != string.Empty)
                {
                    // The path goes through clsCommon.AddSlashToSpecialChar before it is stored,
                    // so the saved value can differ from the text in the box.
                    Function.UpdateSystemSetting_Company(clsSystemSetting.SettingDataName.BackupServer_BackupPath, clsCommon.AddSlashToSpecialChar(lstrDays));
                }
            }
        }

        /// <summary>
        /// Writes a backup despite the handler name. Each table from an Ingress_Migration query is
        /// written by ToCSV to a temporary file in the backup folder, added through
        /// ZipHelper.AddFilesToZip to one archive, and then deleted. It runs synchronously on the
        /// UI thread without a cursor change and has no try/catch. An exception from a query, a
        /// write or the zip call therefore leaves the handler and skips the remaining tables.
        /// </summary>
        private void btnBackupBrowse_Click(object sender, RoutedEventArgs e)
        {
            string fileState = string.Empty;
            string fileFinalDevice = string.Empty;
            string fileFinalDepartment = string.Empty;
            string fileFinalLeave = string.Empty;
            string fileFinalMisc = string.Empty;
            string fileFinalHolidayList = string.Empty;
            string fileFinalScheduleList = string.Empty;
            string fileFinalScheduleTemp = string.Empty;
            string fileFinalUserData = string.Empty;
            string fileFinalLogin = string.Empty;
            string fileFinalFace = string.Empty;
            string fileFinalFp9 = string.Empty;
            string fileFinalFp10 = string.Empty;
            string fileFinalSchduleLayout = string.Empty;
            string fileFinalDutyRoser = string.Empty;
            string fileFinalDutyRoserSchedule = string.Empty;
            string fileFinalPlanner = string.Empty;
            // Default folder used when no path is configured; it has no drive letter, so it
            // resolves against the root of the current drive.
            string filepath = "\\Ingress\\Backup";
            string p = "";

            if (this.txtBackupPath.Text != "")
            {
                // A configured path gets a Backup subfolder appended, so a path of D:\Data writes
                // into D:\Data\Backup.
                filepath = this.txtBackupPath.Text.Trim() + "\\Backup";
            }
            // The archive name is IngOutDat_ followed by the date as yyyyMMdd, a space and the
            // time as HHmmss. Its resolution is one second, so two backups started within the same
            // second target the same archive name.
            string f = filepath + "\\IngOutDat_" + DateTime.Now.ToString("yyyyMMdd HHmmss") + ".zip";

            // One ZipHelper instance is used for every table, and every call names the same
            // archive f, so all entries collect in a single file.
            ZipHelper zip = new ZipHelper();

            if (filepath != "")   
            {
                // Every block below follows the same pattern: a null or empty table is skipped and
                // leaves no entry in the archive, so an archive can lack any of these files.
                using (DataTable dt = Ingress_Migration.GetCompanyData())
                {
                    if (dt!=null && dt.Rows.Count > 0)
                    {
                        fileState = filepath + "\\state.zip";
                        Ingress_Migration.ToCSV(dt, fileState); ;
                        // The temporary file is passed as its folder and its bare file name, split
                        // from the full path by Path.
                        zip.AddFilesToZip(f, Path.GetDirectoryName(fileState), Path.GetFileName(fileState), false, p);
                        File.Delete(fileState);
                    }
                }

                using (DataTable dtResults = Ingress_Migration.GetDepartment())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalDepartment = filepath + "\\department.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalDepartment);
                        // The temporary file is deleted only when AddFilesToZip reports success;
                        // otherwise it stays in the backup folder.
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalDepartment), Path.GetFileName(fileFinalDepartment), false, p))
                        {
                            File.Delete(fileFinalDepartment);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetLeaveType())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalLeave = filepath + "\\leave.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalLeave);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalLeave), Path.GetFileName(fileFinalLeave), false, p))
                        {
                            File.Delete(fileFinalLeave);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetRemarkRate())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalMisc = filepath + "\\remarkrate.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalMisc);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalMisc), Path.GetFileName(fileFinalMisc), false, p))
                        {
                            File.Delete(fileFinalMisc);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetWorkCode())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        // The work code table reuses the fileFinalDevice variable, and the device
                        // table further down goes through fileFinalSchduleLayout. The entry names
                        // come from the literal file names, not from the variables.
                        fileFinalDevice = filepath + "\\workcode.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalDevice);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalDevice), Path.GetFileName(fileFinalDevice), false, p))
                        {
                            File.Delete(fileFinalDevice);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.Getuser())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalUserData = filepath + "\\user.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalUserData);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalUserData), Path.GetFileName(fileFinalUserData), false, p))
                        {
                            File.Delete(fileFinalUserData);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetUserLogin())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalLogin = filepath + "\\userlogin.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalLogin);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalLogin), Path.GetFileName(fileFinalLogin), false, p))
                        {
                            File.Delete(fileFinalLogin);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetUserFace())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalFace = filepath + "\\userface.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalFace);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalFace), Path.GetFileName(fileFinalFace), false, p))
                        {
                            File.Delete(fileFinalFace);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetUserFingerPrint_9())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalFp9 = filepath + "\\userfingerprint9.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalFp9);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalFp9), Path.GetFileName(fileFinalFp9), false, p))
                        {
                            File.Delete(fileFinalFp9);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetUserFingerPrint_10())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalFp10 = filepath + "\\userfingerprint10.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalFp10);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalFp10), Path.GetFileName(fileFinalFp10), false, p))
                        {
                            File.Delete(fileFinalFp10);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetHoliday())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalHolidayList = filepath + "\\Holiday.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalHolidayList);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalHolidayList), Path.GetFileName(fileFinalHolidayList), false, p))
                        {
                            File.Delete(fileFinalHolidayList);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetClockingSchedules())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalScheduleList = filepath + "\\schedule.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalScheduleList);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalScheduleList), Path.GetFileName(fileFinalScheduleList), false, p))
                        {
                            File.Delete(fileFinalScheduleList);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetSchedule_weekday())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalScheduleTemp = filepath + "\\scheduletemp.zip";
                        Ingress_Migration .ToCSV(dtResults, fileFinalScheduleTemp);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalScheduleTemp), Path.GetFileName(fileFinalScheduleTemp), false, p))
                        {
                            File.Delete(fileFinalScheduleTemp);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetDutyRoster())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalDutyRoser = filepath + "\\dutyroster.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalDutyRoser);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalDutyRoser), Path.GetFileName(fileFinalDutyRoser), false, p))
                        {
                            File.Delete(fileFinalDutyRoser);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetDutyRosterCalendar())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalDutyRoserSchedule = filepath + "\\dutyroster_sch.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalDutyRoserSchedule);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalDutyRoserSchedule), Path.GetFileName(fileFinalDutyRoserSchedule), false, p))
                        {
                            File.Delete(fileFinalDutyRoserSchedule);
                        }
                    }
                }
                // The device table's temporary file is device.zip, held in fileFinalSchduleLayout.
                using (DataTable dtResults =Ingress_Migration.GetDevice())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalSchduleLayout = filepath + "\\device.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalSchduleLayout);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalSchduleLayout), Path.GetFileName(fileFinalSchduleLayout), false, p))
                        {
                            File.Delete(fileFinalSchduleLayout);
                        }
                    }
                }
                using (DataTable dtResults = Ingress_Migration.GetPlanner())
                {
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        fileFinalPlanner = filepath + "\\planner.zip";
                        Ingress_Migration.ToCSV(dtResults, fileFinalPlanner);
                        if (zip.AddFilesToZip(f, Path.GetDirectoryName(fileFinalPlanner), Path.GetFileName(fileFinalPlanner), false, p))
                        {
                            File.Delete(fileFinalPlanner);
                        }
                    }
                }
            }
        }

        private void btnMdbCR_Click(object sender, RoutedEventArgs e)
        {
            if (Function.OpenDbInstaller() == true)
            {
            }
        }

        /// <summary>
        /// Checks that a database file exists and can be opened exclusively for writing. It returns
        /// an empty string on success or a localized message otherwise. FileStream with
        /// FileMode.Open requests read-write access and shares only reading, so the open fails if
        /// another process holds the file. That failure, or any other exception including one from
        /// the directory creation, yields the in-use message.
        /// </summary>
        private string chkFileAccessEst(string fileTestPath)
        {
            try
            {
                System.IO.Directory.CreateDirectory("C:\\Program Files\\Ingress");
                if (File.Exists(fileTestPath) == false)
                    return clsFuncs.PopulateMultilangual("数据库文件不存在!");
                using (FileStream fs = new FileStream(fileTestPath, FileMode.Open))
                {
                    fs.Close();
                }
                return string.Empty;
            }
            catch
            {
                return clsFuncs.PopulateMultilangual("数据库文件在使用中，请关闭服务器!");
            }
        }

        private void RestoreDatabase_Sql()
        {
            try
            {
                this.Cursor = Cursors.Wait;
                barProgress.Maximum = 5;
                barProgress.Visibility = Visibility.Visible;
                using (BackgroundWorker bWorker = new BackgroundWorker())
                {
                    bWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlGenerationSQL", "RestoreDatabase_Sql", "46", ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("系统无法还原备份文件!\n1.请将备份文件的权限解除并稍后再次重试!\n2.关闭其他连接窗口!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }

        /// <summary>
        /// Does nothing while MainWindow.IsServerConfigurationChange() returns true. It runs the
        /// diagnosis only when the configured database is SQL Server; other database types get no
        /// response to the click.
        /// </summary>
        private void btnDiagnostic_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            if (SystemSettings.Database == DatabaseType.MSSQLServer)
                DiagnosDatabase();

        }
        /// <summary>
        /// Starts the diagnosis on a BackgroundWorker whose DoWork and WorkerCompleted handlers are
        /// members of this class. The buttons are disabled first and this method never re-enables
        /// them, so they stay off until ButtonController(true) is called. If setup throws, the
        /// error is only logged, and the buttons and wait cursor stay as set.
        /// </summary>
        protected void DiagnosDatabase()
        {
            try
            {
                this.Cursor = Cursors.Wait;
                ButtonController(false);
                // The bar uses a scale of 12 steps, and progress is reset to zero through
                // UpdateProgress before the bar is made visible.
                barProgress.Maximum = 12;
                UpdateProgress(null, 0);
                barProgress.Visibility = Visibility.Visible;
                using (BackgroundWorker bWorker = new BackgroundWorker())
                {
                    bWorker.DoWork += DoWork;
                    bWorker.RunWorkerCompleted += WorkerCompleted;
                    bWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog("pnlGenerationSQL", "DiagnosDatabase", "47", ex.ToString()); }

        }
        /// <summary>
        /// The chained assignment sets IsTabStop and then IsEnabled to the same value, so disabled
        /// buttons also leave the keyboard tab order and return with it. It covers the six buttons
        /// for backup, restore, both browse actions, diagnosis and the installer call.
        /// </summary>
        protected void ButtonController(bool isEnabled)
        {
            btnBackupBrowse.IsEnabled = btnBackupBrowse.IsTabStop = isEnabled;
            btnBackup.IsEnabled = btnBackup.IsTabStop = isEnabled;
            btnRestore.IsEnabled = btnRestore.IsTabStop = isEnabled;
            btnRestoreBrowse.IsEnabled = btnRestoreBrowse.IsTabStop = isEnabled;
            btnDiagnostic.IsEnabled = btnDiagnostic.IsTabStop = isEnabled;
            btnMdbCR.IsEnabled = btnMdbCR.IsTabStop = isEnabled;
        }
    }
}
