/*
 * Handles the database page's cleaning settings, backup and restore buttons. The cleaning Edit,
 * Cancel and Apply handlers reload stored values with LoadDBCleaning, toggle edit mode through
 * SetControlEditable2, and Apply writes each category's duration with Function.DbCleaningUpdate.
 * Backup handlers build a list of exactly two key/value pairs, naming the selected log tables and
 * the common files. On MySQL the user may clear both lists, and the list then goes to
 * BackupDatabase_MYSQL, which opens a modal wDatabaseManagement window; on MDB the database file
 * is zipped on a BackgroundWorker. Restore checks the chosen file, asks for confirmation and opens
 * the same window in restore mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ServiceModel;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using System.Windows.Threading;

using System.Windows.Controls.Primitives;
using Ingress.Resources;
using VideoOS.Platform;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlDatabase.xaml
    /// </summary>
    public partial class pnlDatabase : UserControl
    {
        #region "Custom Functions"

        /// <summary>
        /// Switches the cleaning section between edit and view mode. The shared IsEditState flag,
        /// the seven combo boxes and txtExecTime all follow status. Apply and Cancel are shown only
        /// while editing, and Edit only outside it. Exceptions are swallowed, so a failure partway
        /// leaves the controls before it already changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetControlEditable2(bool status)
        {
            try
            {
                // The shared flag is set before any control, so it already holds the requested
                // state if a later line throws.
                AppLib.IngressLib.SystemSettings.IsEditState = status;
                this.cboAttnSheet.IsEnabled = status;
                this.cboAdtDta.IsEnabled = status;
                this.cboAdtTrail.IsEnabled = status;
                this.cboRstrClndr.IsEnabled = status;
                this.cboErrLog.IsEnabled = status;
                this.cboDeviceLog.IsEnabled = status;
                this.cboVMS.IsEnabled = status;
                this.txtExecTime.IsEnabled = status;
                // Hidden rather than Collapsed keeps each button's layout space, so the row does
                // not shift when the mode toggles.
                if (status == true)
                {
                    btnCleanApply.Visibility = Visibility.Visible;
                    btnCleanCancel.Visibility = Visibility.Visible;
                    btnCleanEdit.Visibility = Visibility.Hidden;

                }
                else
                {
                    btnCleanApply.Visibility = Visibility.Hidden;
                    btnCleanCancel.Visibility = Visibility.Hidden;
                    btnCleanEdit.Visibility = Visibility.Visible;
                }
            }
            catch
            {
            }

        }
        #endregion

        #region "Event Handler"

        /// <summary>
        /// Reloads through LoadDBCleaning before enabling the controls, so editing starts from
        /// freshly loaded values rather than leftovers from an earlier cancelled edit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCleanEdit_Click(object sender, RoutedEventArgs e)
        {
            LoadDBCleaning();
            SetControlEditable2(true);
        }       

        /// <summary>
        /// Cancelling is just a reload plus view mode: unsaved combo and time changes are
        /// overwritten by LoadDBCleaning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCleanCancel_Click(object sender, RoutedEventArgs e)
        {
            LoadDBCleaning();
            SetControlEditable2(false);
        }        

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCleanApply_Click(object sender, RoutedEventArgs e)
        {
            // An empty execution time only shows the error and nothing is written. The reload and
            // the return to view mode below run in both cases, so after the error the user must
            // press Edit again.
            if (this.txtExecTime.Text == String.Empty)
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.AdtActIngressSetting_Alert_ExecutionTime), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            else
                UpdateDatabaseCleaning();
            LoadDBCleaning();
            SetControlEditable2(false);
        }        

        /// <summary>
        /// Writes one Function.DbCleaningUpdate per cleaning category, each with the duration text
        /// from its combo box, a category field and a Definition key. A final call with an empty
        /// key writes the execution time. Any exception is logged and every call after the failing
        /// one is skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateDatabaseCleaning()
        {
            try
            {                
                // Called first, so the category fields passed below are read only after it
                // returns.
                GetDBCleaning();
                // Both times go through ProcessDateTimeFormat with true. execTime comes from the
                // strExecTime field and executionTime from the box's trimmed DisplayText; both are
                // used only by the last update call.
                String execTime = clsFuncs.ProcessDateTimeFormat(strExecTime, true);
                String executionTime = clsFuncs.ProcessDateTimeFormat(txtExecTime.DisplayText.Trim(), true);
                String duration = string.Empty;

                // Month-based categories turn the selected index into text with GetTextOfCboMonth.
                // Only the roster calendar uses GetDailyText instead.
                duration = GetTextOfCboMonth(this.cboAttnSheet.SelectedIndex);
                Function.DbCleaningUpdate(duration, strAttendanceSheet, Definition.DuchAtShnew_AttRecSetUpps);

                duration = GetTextOfCboMonth(this.cboAdtDta.SelectedIndex);
                Function.DbCleaningUpdate(duration, strAuditData, Definition.DauchAtShnew_AdtDataSetUpps);

                duration = GetTextOfCboMonth(this.cboDeviceLog.SelectedIndex);
                Function.DbCleaningUpdate(duration, device, Definition.DyCuthAtShnew_DeviceLogSetUpps);

                duration = GetTextOfCboMonth(this.cboErrLog.SelectedIndex);
                Function.DbCleaningUpdate(duration, strErrorLog, Definition.DyCuthAtShnew_ErrorLogSetUpps);

                duration = GetDailyText(this.cboRstrClndr.SelectedIndex);
                Function.DbCleaningUpdate(duration, strRosterCalendar, Definition.DyCuthAtShnew_DailyCriteriaSetUpps);
                
                duration = GetTextOfCboMonth(this.cboVMS.SelectedIndex);
                Function.DbCleaningUpdate(duration, strVMSLog, Definition.MyCuthAtShnew_ExecSetUpps);
                // The empty key makes this call differ from the category updates: its first
                // argument is the formatted execution time, not a duration.
                Function.DbCleaningUpdate(executionTime, execTime, "");                
            }
            catch (Exception e)
            {
                // Only logged, with no message to the user. btnCleanApply_Click then reloads, so
                // values that were not written show their stored state.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Definition.mAtShnew_UpdDbCln, Definition.mAtShnew_LogFlErr_btns_Click, e.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRestorePath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog gets IntPtr.Zero as owner. txtBackupPath changes only when ShowDialog
                // returns true, so cancelling keeps the previous path.
                Ingress.Resources.FolderSelectDialog fldrSlct = new Ingress.Resources.FolderSelectDialog();
                if (fldrSlct.ShowDialog(IntPtr.Zero))
                {
                    this.txtBackupPath.Text = fldrSlct.FileName;
                }
            }
            catch (Exception bug)
            {
                // Failures are logged without any message; the path box stays as it was.
                clsFuncs.WriteErrorLog(Definition.DbShnew_Click_Events, Definition.DbShnew_Usrctrls_pnlDbs_btnbrose_Click, Definition.DbShnew_BrncFldr, bug.ToString());
            }
        }

        // Event Handler Code
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {
            // Stops here whenever IsServerConfigurationChange reports true; no backup work or
            // prompt happens.
            if (MainWindow.IsServerConfigurationChange())
                return;

            // Ends with exactly two entries, DatabaseTableExport then CommonTableExport, on every
            // path below.
            List<KeyValuePair<String, string>> schedulerTableData = new List<KeyValuePair<string, string>>();

            string selectedTablesCSV = string.Empty;
            string selectedTablesforCommonFiles = string.Empty;
            using (DataTable dt = Function.GetSelectedBackupTables())
            {
                // A row whose Buckup column is Log_Data adds its LowecBackup value. Otherwise, a
                // row whose DbBuckup column is Common_Files adds its Buckup value. Any other row
                // is ignored. Each added value is followed by a comma.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i][Definition.Buckup].ToString() == "Log_Data")
                    {
                        selectedTablesCSV += dt.Rows[i][Definition.LowecBackup] + ",";
                    }
                    else if (dt.Rows[i][Definition.DbBuckup].ToString() == "Common_Files")
                    {
                        selectedTablesforCommonFiles += dt.Rows[i][Definition.Buckup] + ",";
                    }
                }
            }
            // Drops the final comma, e.g. "a,b," becomes "a,b". An empty string is left alone,
            // because Remove(-1, 1) would throw.
            selectedTablesCSV = selectedTablesCSV.Length > 0 ? selectedTablesCSV.Remove(selectedTablesCSV.Length - 1, 1) : selectedTablesCSV;
            selectedTablesforCommonFiles = selectedTablesforCommonFiles.Length > 0 ? selectedTablesforCommonFiles.Remove(selectedTablesforCommonFiles.Length - 1, 1) : selectedTablesforCommonFiles;
            schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.DatabaseTableExport, selectedTablesCSV));
            schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.CommonTableExport, selectedTablesforCommonFiles));

            // The prompt appears only on MySQL with at least one selection. Only No clears the
            // lists; Yes and Cancel both keep the selection, and the backup still goes ahead.
            if ((selectedTablesCSV.Length > 0 || selectedTablesforCommonFiles.Length > 0) && IngressLib.SystemSettings.Database == DatabaseType.MySQL)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.DBna_3), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Information, MessageBoxResult.OK) == MessageBoxResult.No)
                {
                    // A new list with the same two keys and empty values, so the backup runs
                    // without table or common-file exports.
                    schedulerTableData = new List<KeyValuePair<string, string>>();
                    schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.DatabaseTableExport, ""));
                    schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.CommonTableExport, ""));
                }
            }
            // The dump flag simply follows IsMySQLInstalled. The MDB branch ignores
            // schedulerTableData, and any other database type does nothing.
            if (IngressLib.SystemSettings.Database == DatabaseType.MySQL)
            {
                if (Function.IsMySQLInstalled())
                {
                    this.BackupDatabase_MYSQL(true, schedulerTableData);
                }
                else
                {
                    this.BackupDatabase_MYSQL(false, schedulerTableData);
                }
            }
            else if (IngressLib.SystemSettings.Database == DatabaseType.MDB)
            {
                BackupDatabase_MDB();
            }
        }

        /// <summary>
        /// Differs from btnBackup_Click in several ways. It does not check the database type. It
        /// prompts only when log tables are selected. It always calls BackupDatabase_MYSQL with the
        /// dump flag set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBackupManual_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            #region approach to print common files and database tables

            string selectedtableNamesCsv = string.Empty;
            string selectedTablesforCommonFiles = string.Empty;
            List<KeyValuePair<String, string>> schedulerTableData = new List<KeyValuePair<string, string>>();

            using (DataTable dt = Function.GetSelectedBackupTables())
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Log rows give their table name, as in the automatic backup. Every row that is
                    // not a log row counts as a common file, so its value is the row's own category
                    // text rather than a table name.
                    if (dt.Rows[i][Definition.Buckup].ToString() == "Log_Data")
                    {
                        // A DBNull cell turns into an empty string through ToString, so the list
                        // can contain an empty name between commas.
                        selectedtableNamesCsv += dt.Rows[i][Definition.LowecBackup]?.ToString() + ",";
                    }
                    else
                    {
                        selectedTablesforCommonFiles += dt.Rows[i][Definition.Buckup]?.ToString() + ",";
                    }
                }
            }
            schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.DatabaseTableExport, selectedtableNamesCsv));
            schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.CommonTableExport, selectedTablesforCommonFiles));

            // Common files alone never trigger the prompt. As in the automatic backup, only No
            // clears both lists.
            if (selectedtableNamesCsv.Length > 0)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.DBna_3), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Information, MessageBoxResult.OK) == MessageBoxResult.No)
                {
                    schedulerTableData = new List<KeyValuePair<string, string>>();
                    schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.DatabaseTableExport, ""));
                    schedulerTableData.Add(new KeyValuePair<string, string>(GridFieldConstant.CommonTableExport, ""));
                }
            }
            #endregion

            // Runs even when the database is MDB or MySQL is not installed, because isDumpCommand
            // is hard-coded to true.
            BackupDatabase_MYSQL(true, schedulerTableData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnMDFRestorePath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // MDB uses its own backup filter. Other databases choose between two SQL filters
                // by SoftwareType.
                if (IngressLib.SystemSettings.Database == DatabaseType.MDB)
                {
                    System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                    dialog.Filter = Definition.DnshShut_FDl_MDF_BKP;
                    // With CheckFileExists the dialog refuses names that do not exist, so
                    // txtRestorePath only receives a file that existed when it was picked.
                    dialog.CheckPathExists = true;
                    dialog.CheckFileExists = true;
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        this.txtRestorePath.Text = dialog.FileName;
                    }
                }
                else
                {
                    System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                        dialog.Filter = Definition.DnshShut_FDl_SQL_BKP;
                    else
                        dialog.Filter = Definition.DnshShut_FDl_ArSQL_BKP;

                    dialog.CheckPathExists = true;
                    dialog.CheckFileExists = true;
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        this.txtRestorePath.Text = dialog.FileName;
                    }
                }
            }
            catch (Exception bug)
            {
                // Logged only; txtRestorePath keeps its earlier text.
                clsFuncs.WriteErrorLog(Definition.DbShnew_Click_Events, Definition.DbShnew_Usrctrls_pnlDbs_btnMDF_Click, Definition.DbShnew_shwDldlg, bug.ToString());
            }
        }


        // Event Handler Code
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as the backup buttons: nothing is restored while
            // IsServerConfigurationChange reports true.
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (IngressLib.SystemSettings.Database == DatabaseType.MySQL)
            {
                // The dump flag follows IsMySQLInstalled, as in btnBackup_Click. Database types
                // other than MySQL and MDB do nothing.
                if (Function.IsMySQLInstalled())
                    RestoreDatabase_MYSQL(true);
                else
                    RestoreDatabase_MYSQL(false);
            }
            else if (IngressLib.SystemSettings.Database == DatabaseType.MDB)
            {
                RestoreDatabase_MDB();
            }
        }


        #endregion


        #region "New Backup / Restore Code"
        /// <summary>
        /// Picks the target folder and opens wDatabaseManagement modally in DatabaseBackup mode. It
        /// passes the folder, the abort flag false, strBackupQuery, the dump flag and the two
        /// export pairs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BackupDatabase_MYSQL(bool isDumpCommand, List<KeyValuePair<String, String>> keyValuePairs)
        {
            // The wait cursor is reset after both catch blocks, so it returns to the arrow on
            // success and on either error.
            Cursor = Cursors.Wait;
            try
            {
                String _backupPath = "";
                // A blank or whitespace-only path falls back to ServerPath followed by
                // Application_BackupPath.
                if (txtBackupPath.Text.Trim() == "")
                    _backupPath = IngressLib.SystemSettings.ServerPath + AppLib.lib.clsConst.Application_BackupPath;
                else
                    _backupPath = txtBackupPath.Text.Trim();



                wDatabaseManagement db = new wDatabaseManagement(DatabaseManagement.DatabaseBackup, _backupPath, false, strBackupQuery, isDumpCommand, keyValuePairs);
                db.ShowDialog();
            }
            catch (IOException ex)
            {
                // An IOException is logged and reported with the mDbShNew_AlreadyRunning text. Any
                // other exception gets the mDbShNew_RestoreError text.
                clsFuncs.WriteErrorLog(Definition.DbShnew_Click_Events, Definition.DbShnew_Usrctrls_pnlDbs_btnbrose_Click, Definition.DbShnew_BrncFldr, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mDbShNew_AlreadyRunning), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Definition.Bckcls_Click_Events, Definition.Bckcls_btnChckRs_Clk, Definition.Bckcls_cpy_DbFle, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mDbShNew_RestoreError), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Zips the MDB database file into a date-stamped archive. The work runs on a
        /// BackgroundWorker, and the result message is shown when it completes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BackupDatabase_MDB()
        {
            this.Cursor = Cursors.Wait;
            // Disabled here, and re-enabled either in RunWorkerCompleted or in one of the catch
            // blocks.
            btnBackup.IsEnabled = false;
            String sFileName = String.Empty;
            String sZipFileName = String.Empty;
            Boolean isSuccess = false;
            try
            {
                // A blank path keeps the Dh_Zrp prefix. Otherwise the archive goes under the typed
                // folder joined with DBck_Usrctrls_pnlDbs_mHlf_Txt. Both names end with today's
                // date in Dh_DDMMYY_Format and Dh_Zip.
                if (txtBackupPath.Text.Trim() == "")
                {
                    sFileName = Definition.Dh_Mdb + AppLib.lib.clsConst.Application_DBName + Definition.DBck_CcsVrnsOrm_txtbskm_Txt + DateTime.Now.ToString(Definition.Dh_DDMMYY_Format) + Definition.DBck_Usrctrls_pnlDbs_txtbck_Txt;
                    sZipFileName = Definition.Dh_Zrp + AppLib.lib.clsConst.Application_DBName + Definition.DBck_CcsVrnsOrm_txtbskm_Txt + DateTime.Now.ToString(Definition.Dh_DDMMYY_Format) + Definition.Dh_Zip;
                }
                else
                {
                    sFileName = txtBackupPath.Text.Trim() + Definition.DBck_Usrctrls_pnlDbs_mHlf_Txt + AppLib.lib.clsConst.Application_DBName + Definition.DBck_CcsVrnsOrm_txtbskm_Txt + DateTime.Now.ToString(Definition.Dh_DDMMYY_Format) + Definition.DBck_Usrctrls_pnlDbs_fho_Txt;
                    sZipFileName = txtBackupPath.Text.Trim() + Definition.DBck_Usrctrls_pnlDbs_mHlf_Txt + AppLib.lib.clsConst.Application_DBName + Definition.DBck_CcsVrnsOrm_txtbskm_Txt + DateTime.Now.ToString(Definition.Dh_DDMMYY_Format) + Definition.Dh_Zip;
                }

                // The archived file is Application_DBName under ServerPath. If that file is
                // missing, only a warning is shown.
                String dbPath = IngressLib.SystemSettings.ServerPath + AppLib.lib.clsConst.Application_DBName;

                if (File.Exists(dbPath))
                {
                    using (BackgroundWorker bwd = new BackgroundWorker())
                    {
                        bwd.DoWork += (object sender, DoWorkEventArgs e) =>
                            {

                                try
                                {
                                    // An existing archive of the same name is deleted first,
                                    // because ZipFile.Open in Create mode fails when the file
                                    // already exists.
                                    if (File.Exists(sZipFileName))
                                        File.Delete(sZipFileName);

                                    using (var archive = System.IO.Compression.ZipFile.Open(sZipFileName, System.IO.Compression.ZipArchiveMode.Create))
                                    {
                                        // The single entry is named Application_DBName, at the
                                        // archive's root.
                                        archive.CreateEntryFromFile(dbPath, AppLib.lib.clsConst.Application_DBName);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    clsFuncs.WriteErrorLog(Definition.Bckcls_Click_Events, Definition.Bckcls_btnChckRs_Clk, Definition.Bckcls_cpy_DbFle, ex.ToString());
                                    // Rethrown so the completed handler sees it in e.Error and
                                    // shows the failure message instead of the success one.
                                    throw;
                                }
                            };
                        // BackgroundWorker raises this on the UI thread it was started from, so
                        // Cursor and btnBackup can be touched here directly.
                        bwd.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                            {
                                if (e.Error != null)
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mDbShwNew_Dbs), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                                else
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mDbShwNew_Snssclt), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                                this.Cursor = Cursors.Arrow;
                                btnBackup.IsEnabled = true;
                            };
                        // Returns at once, so the outer catch blocks only see errors raised before
                        // the work starts; errors inside DoWork reach e.Error.
                        bwd.RunWorkerAsync();
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.Dbckcls_NtAv), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                }

            }
            catch (IOException ex)
            {
                clsFuncs.WriteErrorLog(Definition.Bckcls_Click_Events, Definition.Bckcls_btnChckRs_Clk, Definition.Bckckcls_DbRStngsTb, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mDbShwNew_Dbs), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);

                this.Cursor = Cursors.Arrow;
                btnBackup.IsEnabled = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Definition.Dbbks_chk_CtNs_CS_Btn_Click, Definition.Dbbks_chk_CtNs_CS_Btn_Ckc, Definition.Dbbks_chk_cns_CSl_Cc, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mDbShwNew_Dbs), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                this.Cursor = Cursors.Arrow;
                btnBackup.IsEnabled = true;

            }
        }


        /// <summary>
        /// Validates the restore path before anything else. Empty text or a missing file each show
        /// a warning and return before the cursor changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RestoreDatabase_MYSQL(bool isDumpCommand)
        {
            string backupFile = this.txtRestorePath.Text.Trim();

            if (String.IsNullOrEmpty(backupFile))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mAtShnew_MysqlBkpfl), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK
                    , MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                return;
            }

            if (!File.Exists(backupFile))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mAtShnew_MysqlNoBkpflExists), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK
                    , MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                return;
            }


            try
            {
                // Only Yes proceeds. On No, nothing runs except the cursor reset at the end.
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.mDbSh_mysql_Rstr_Msg), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.Cursor = Cursors.Wait;
                    // Restore mode passes the file itself, the chkAbortOnError state, an empty
                    // query and no export pairs.
                    wDatabaseManagement db = new wDatabaseManagement(DatabaseManagement.DatabaseRestore, backupFile, chkAbortOnError.IsChecked.Value, "", isDumpCommand, null);
                    db.ShowDialog();

                    // Runs after the modal window closes, whatever happened inside it, because no
                    // result is checked.
                    DisableControl();
                    MainWindow.ShowPayClassControl();
                }
            }
            catch (IOException ex)
            {
                clsFuncs.WriteErrorLog(Definition.Dbopknew_c_bt_Cs_DS_btnOk, Definition.Dbopknew_c_bt_Cs_DS_Btn_Clk, Definition.Dbok_c_bt_cs_DS_Fil, ex.ToString());
                // Both error paths show the same DpShm_CsvVls_Dbs_Ccs message and differ only in
                // the log keys.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.DpShm_CsvVls_Dbs_Ccs), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Definition.DBksNw_DEt_Nk_Btn_Crd_Clck, Definition.DBksNw_DEt_NeNk_BtnClk, Definition.DBkhNWw_DtbaseResorttgbo, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Definition.DpShm_CsvVls_Dbs_Ccs), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            // Reached after Yes, No or a caught error, so the cursor is reset whenever the try
            // block was entered.
            this.Cursor = Cursors.Arrow;

        }
        #endregion
    }


}
