/*
 * Runs one database backup, restore or upload in a progress window on a background thread and
 * reports the outcome. The constructor stores the operation, path and table list, then LoadUI lays
 * out the controls and picks a path. When isDump is set, dumpWorker_DoWork drives DatabaseCmd on
 * the worker field and a marquee shows activity. Otherwise StartDBOperation runs worker_DoWork,
 * which drives DatabaseOperation and feeds the bar through worker_ProgressChanged. Both paths
 * finish in worker_RunWorkerCompleted, which reads the shared flags isFileNoExistError,
 * wasMonitoring and isStopped set during the run to choose the message, the audit entry and the
 * follow-up action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.lib;
using KellermanSoftware.SharpZipWrapper;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using AppLib.IngressLib;
using IngressLib = AppLib.IngressLib;
using static AppLib.IngressLib.SystemSettings;
using static AppLib.lib.clsConst;
using static AppLib.lib.clsFuncs;

namespace Ingress.systemsetting
{

    public partial class wDatabaseManagement : DXWindow, IComponentConnector
    {
        /// <summary>
        /// Engine for the non-dump path, and also for each file of a multi-file archive restore on
        /// the dump path. Its Progress flag is what the Stop button clears when isDump is false.
        /// </summary>
        private DatabaseOperation dbOpr = new DatabaseOperation();
        /// <summary>
        /// Engine for the dump path. dumpWorker_DoWork replaces it at the start of each run, so
        /// btnStop_Click clears Progress on the instance that is actually working.
        /// </summary>
        private DatabaseCmd dbCmd = new DatabaseCmd();
        /// <summary>
        /// Only the dump path stores its worker here, replacing this instance in LoadUI.
        /// StartDBOperation uses a local worker, so CancelAsync in btnStop_Click reaches only the
        /// dump worker.
        /// </summary>
        private BackgroundWorker worker = new BackgroundWorker();
        private DatabaseManagement dbOperation;
        /// <summary>
        /// Bound as the window's DataContext so the elapsed-time display follows it. It is started
        /// when a run begins and stopped in worker_RunWorkerCompleted.
        /// </summary>
        private ElapsedTimeModel timeElapsed = new ElapsedTimeModel();
        /// <summary>
        /// Picker shown on the UI thread when an archive holds more than one .ingress file. Its
        /// ListRestoreFile replaces the local list unless the dialog returns false.
        /// </summary>
        private wSelectRestoreFile selectRestoreFileWindow = null;
        /// <summary>
        /// Used for: DatabaseBackup, DatabaseRestore and DatabaseUpload
        /// </summary>
        private string folder = string.Empty;
        /// <summary>
        /// Used for: DatabaseBackup and DatabaseUpload
        /// </summary>
        private string restoreFile = string.Empty;
        /// <summary>
        /// Stores the error message in case of error.
        /// </summary>
        public string errorLog = string.Empty;

        /// <summary>
        /// Set by a DoWork handler when it ends a restore early without throwing: extraction
        /// failed, no .ingress file, picker cancelled or file missing. worker_RunWorkerCompleted
        /// reads it to show the file error instead of the success path.
        /// </summary>
        private bool isFileNoExistError = false;
        /// <summary>
        /// Monitoring state captured before a restore, so worker_RunWorkerCompleted can write it
        /// back whether the restore threw, returned early or succeeded.
        /// </summary>
        private bool wasMonitoring = false;
        /// <summary>
        /// Flag to determine this is dump or not dump
        /// </summary>
        private bool isDump = false;

        /// <summary>
        /// Flag to indicate that this operation is stopped.
        /// </summary>
        private bool isStopped = false;
        /// <summary>
        /// Passed by ref to DatabaseOperation so the count is available after the run.
        /// worker_ProgressChanged shows it in the completed status text.
        /// </summary>
        private long numRowsAffected = 0;
        /// <summary>
        /// Filled only by the upload path, from the first row of the login data.
        /// </summary>
        private string gDomainHostname = string.Empty;
        /// <summary>
        /// Tables passed through unchanged to the backup calls on both paths.
        /// </summary>
        private List<KeyValuePair<string, string>> selectedTables = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// sFolder is the target directory for a backup and the source file path for a restore, and
        /// it is passed unchanged to the upload call. LoadUI starts the operation before the
        /// constructor returns, so the work begins before the window is shown.
        /// </summary>
        public wDatabaseManagement(DatabaseManagement dbOperation, string sFolder, bool abortOnError,
            string sQuery, bool isDump, List<KeyValuePair<string, string>> selectedTables)
        {
            // Must run first, because every named control used below and in LoadUI is created
            // here.
            InitializeComponent();

            this.DataContext = timeElapsed;

            //prepare the UI
            btnOpenFileExplorer.IsEnabled = false;

            //initialize parameters
            dbOpr.ShowTablesQuery = sQuery;
            // These settings go on dbOpr only. The dump path's DatabaseCmd does not receive them
            // here.
            dbOpr.AbortOnError = abortOnError;
            dbOpr.IsFailRestoreDB = false;

            //always on
            dbOpr.Progress = true;

            // All four fields must be set before LoadUI, which reads them and starts the worker at
            // once.
            this.dbOperation = dbOperation;
            this.folder = sFolder;
            this.isDump = isDump;
            this.selectedTables = selectedTables;

            LoadUI();
        }

        protected void LoadUI()
        {
            try
            {
                // bBackup drives both the generation of the file name and which rows of the layout
                // are visible.
                bool bBackup = dbOperation == DatabaseManagement.DatabaseBackup;
                //prepare the UI
                if (bBackup)
                {
                    // The name is the database name, then True or False from isDump, then the
                    // current time as _MM-dd-yyyy_HHmmss. A dump backup and a non-dump backup
                    // started in the same second therefore still get different names. The name is
                    // kept in restoreFile because the backup calls take the folder and the name
                    // separately.
                    restoreFile = clsConst.Application_DBName + this.isDump.ToString() + DateTime.Now.ToString("_MM-dd-yyyy_HHmmss");
                    // Only the displayed path gets the backslash join and the .bak suffix.
                    // btnOpenFileExplorer_Click and the Open Explorer action both use this text to
                    // select the file.
                    string sFullPath = folder + @"\" + restoreFile + @".bak";
                    txtPath.Text = sFullPath;

                    PopulateCboActionWhenDone();
                }
                else
                {
                    // For restore and upload, the given path is shown as is.
                    txtPath.Text = folder;
                }

                // The action-when-done row is 35 pixels high for a backup and collapsed to zero
                // height otherwise, because only a backup has a follow-up action.
                RowBackupDoneAction.Height = bBackup ? new GridLength(35, GridUnitType.Pixel) : new GridLength(0, GridUnitType.Pixel);
                txtActionWhenDone.Visibility = bBackup ? Visibility.Visible : Visibility.Collapsed;
                cboActionWhenDone.Visibility = bBackup ? Visibility.Visible : Visibility.Collapsed;
                // The bar starts at 0 of 100. worker_ProgressChanged replaces the maximum with a
                // line count once a restore reports one.
                prgStatus.Minimum = 0;
                prgStatus.Maximum = 100;
                prgStatus.DisplayFormatString = "P2";
                prgStatus.Value = 0;

                //populate pbar status
                clsFuncs.PopulateMultilangual(this);
                // Stop is on and Close is off while the work runs. worker_RunWorkerCompleted
                // reverses this.
                ShowProgressState(true);
                // The window-specific captions are assigned after the general pass over the
                // window, so these texts are the ones that remain.
                PopulateMultilangual();

                //start the timer
                if (this.isDump)
                {
                    // The dump worker has no ProgressChanged handler, so the marquee is its only
                    // activity indicator. On this path the timer starts on the UI thread, whereas
                    // the non-dump path starts it inside worker_DoWork.
                    marqueeProgressBarEdit1.Visibility = Visibility.Visible;
                    timeElapsed.StartTimer();

                    // A fresh worker is stored in the field so btnStop_Click can cancel it. It
                    // supports cancellation but does not report progress unless a multi-file
                    // archive restore turns reporting on.
                    worker = new BackgroundWorker();
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += dumpWorker_DoWork;
                    worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                    worker.RunWorkerAsync();
                }
                else
                {
                    // The non-dump path gets a progress-reporting worker that feeds the percentage
                    // bar.
                    StartDBOperation();
                }
            }
            catch (Exception ex)
            {
                // Setup failures are logged and not rethrown, so the constructor still completes.
                WriteErrorLog(ToString(), MethodInfo.GetCurrentMethod().Name, "LoadUI catch", ex.ToString());
            }
        }

        /// <summary>
        /// Goes through the control from this window and populate their caption.
        /// </summary>
        protected void PopulateMultilangual()
        {
            //populate the button
            btnClose.Content = clsFuncs.PopulateMultilangual("str_btnClose");
            btnStop.Content = clsFuncs.PopulateMultilangual("str_btnStop");
            btnOpenFileExplorer.Content = clsFuncs.PopulateMultilangual("str_btnOpenFileExplorer");
            txtActionWhenDone.Text = clsFuncs.PopulateMultilangual("str_txtActionWhenDone");

            //populate screen title
            if (dbOperation == DatabaseManagement.DatabaseBackup)
            {
                // The title and path label follow the operation. Any other DatabaseManagement
                // value keeps whatever the general pass set.
                this.Title = clsFuncs.PopulateMultilangual("str_Win_Title_BackupDatabase");
                lblPath.Text = clsFuncs.PopulateMultilangual("str_lblPath_Backup");
            }
            else if (dbOperation == DatabaseManagement.DatabaseRestore)
            {
                this.Title = clsFuncs.PopulateMultilangual("str_Win_Title_RestoreDatabase");
                lblPath.Text = clsFuncs.PopulateMultilangual("str_lblPath_Restore");
            }
            else if (dbOperation == DatabaseManagement.DatabaseUpload)
            {
                this.Title = clsFuncs.PopulateMultilangual("str_Win_Title_UploadDatabase");
                lblPath.Text = clsFuncs.PopulateMultilangual("str_lblPath_Upload");
            }
        }

        /// <summary>
        /// Load the cboActionWhenDone with options.
        /// </summary>
        protected void PopulateCboActionWhenDone()
        {
            // The order matters because worker_RunWorkerCompleted switches on SelectedIndex: 0
            // plays a sound, 1 opens Explorer on the file and 2 does nothing.
            List<string> listActionDone = new List<string>()
            {
                clsFuncs.PopulateMultilangual("str_cboActionWhenDone_PlaySound"),
                clsFuncs.PopulateMultilangual("str_cboActionWhenDone_OpenExplorer"),
                clsFuncs.PopulateMultilangual("str_cboActionWhenDone_DoNothing"),
            };

            cboActionWhenDone.ItemsSource = listActionDone;
            // Defaults to playing the sound.
            cboActionWhenDone.SelectedIndex = 0;
        }

        /// <summary>
        /// Determine the availability of the 'Stop' and 'Close' button based on passed parameter.
        /// </summary>
        /// <param name="state">True if DB operation is running. False if operation end.</param>
        protected void ShowProgressState(bool state)
        {
            //close shouldn't be clickable when this operation is running
            btnStop.IsEnabled = state;
            // Close is always the opposite of Stop, so exactly one of them is enabled.
            btnClose.IsEnabled = !state;
        }

        /// <summary>
        /// Starts the non-dump path on its own worker with progress reporting on, which the
        /// ReportProgress calls in worker_DoWork rely on. The worker is local, so stopping goes
        /// through dbOpr.Progress rather than CancelAsync.
        /// </summary>
        protected void StartDBOperation()
        {
            var worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Removes the extraction folder and everything inside it. Any failure is swallowed, so
        /// callers never see an exception from here.
        /// </summary>
        protected void DeleteExtractFile(string sExtractPath)
        {
            try
            {
                if (Directory.Exists(sExtractPath))
                    Directory.Delete(sExtractPath, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Worker body for the non-dump path. Exceptions are logged and rethrown so they arrive as
        /// e.Error in worker_RunWorkerCompleted. Early returns instead set isFileNoExistError and
        /// let the worker complete normally.
        /// </summary>
        protected void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // On this path the timer is started from the background thread.
                timeElapsed.StartTimer();

                //this will be used to call ReportProgress()
                var worker = (sender as BackgroundWorker);

                //execute the backup or restore function
                if (dbOperation == DatabaseManagement.DatabaseBackup)
                {
                    // The main backup is written first. The AWDMS backup follows only when all
                    // three MainWindow connection values are non-empty, and both calls add to
                    // numRowsAffected.
                    dbOpr.BackupDatabase(worker, folder, restoreFile, ref numRowsAffected, selectedTables);
                    if (MainWindow.gAdmsDomainUrl != string.Empty && MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty)
                    {
                        dbOpr.BackupAwdms(worker, folder, restoreFile, ref numRowsAffected, selectedTables);
                    }
                }
                else
                {
                    // Monitoring is switched off during the restore. Its previous state is kept in
                    // wasMonitoring and put back in worker_RunWorkerCompleted once the restore
                    // path finishes.
                    isFileNoExistError = false;
                    wasMonitoring = SystemSettings.IsMonitoring;
                    SystemSettings.IsMonitoring = false;
                    SystemSettings.IsRestoreDatabase = true;


                    // This is an exact, case-sensitive match on the extension. Any other file is
                    // treated as a single plain restore file.
                    if (Path.GetExtension(folder) == ".ingresszip")
                    {
                        //zipped file is supported.
                        string FilePath = AppDomain.CurrentDomain.BaseDirectory + @"DBScripts\ExtractFile";
                        List<RestoreFile> ListRestoreFile = new List<RestoreFile>();

                        // Clears leftovers from an earlier run before extracting into the same
                        // fixed folder. This includes runs that returned early and never reached
                        // the cleanup at the end.
                        DeleteExtractFile(FilePath);
                        var zip = new ZipHelper();
                        bool isExtracted = zip.ExtractFilesFromZip(folder, FilePath, string.Empty);
                        // The failure is shown through the dispatcher, because this handler runs
                        // on the worker thread and cannot touch windows directly.
                        if (!isExtracted)
                        {
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("str_errmsg_ExtractingFile"), MessageBoxImage.Error);
                            });
                            isFileNoExistError = true;
                            return;
                        }

                        // Only top-level .ingress files in the extraction folder are considered.
                        string[] fileNames = Directory.GetFiles(FilePath, "*.ingress");


                        if (!fileNames.Any())
                        {
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                MainWindow.ShowMessageBox(
                                    clsFuncs.PopulateMultilangual("str_errmsg_ZipFileDoesntContainIngress"),
                                    SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                            });
                            isFileNoExistError = true;
                            return;
                        }

                        foreach (string file in fileNames)
                        {
                            // Removing FilePath leaves a leading backslash in the name, and the
                            // name is later joined with another separator. Splitting on every dot
                            // keeps only the text before the first dot as the name and the next
                            // piece as the format.
                            string[] fileFullName = file.Replace(FilePath, "").Split('.');
                            string fileName = fileFullName[0];
                            string fileFormat = fileFullName[1];
                            bool isSelected = true;
                            // A file counts as the main file when its name lacks the database name
                            // followed by an underscore. Other files are read as ending in a
                            // four-digit year.
                            bool isMainFile = !fileName.Contains(Application_DBName + "_");
                            // The main file takes the current year so it sorts among the newest.
                            // For other files, the last four characters of the name are converted
                            // by clsCommon.ToInt.
                            int year = isMainFile
                                ? DateTime.Now.Year
                                : clsCommon.ToInt(fileName.Substring(fileName.Length - 4));

                            RestoreFile restoreFile = new RestoreFile
                            {
                                Year = year,
                                FullPath = file,
                                FileName = fileName,
                                FileFormat = fileFormat,
                                IsSelected = isSelected,
                                IsMainFile = isMainFile
                            };
                            ListRestoreFile.Add(restoreFile);
                        }


                        // Sorts descending, so a file with a larger year comes before one with a
                        // smaller year. List.Sort is not stable, so files with equal years may
                        // come out in any order.
                        ListRestoreFile.Sort((x, y) => y.Year.CompareTo(x.Year));

                        // With a single file there is nothing to choose and it is restored
                        // directly. With more than one, the picker runs modally on the UI thread.
                        if (ListRestoreFile.Count > 1)
                        {
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                selectRestoreFileWindow = new wSelectRestoreFile(ListRestoreFile);
                                var result = selectRestoreFileWindow.ShowDialog();
                                // Only an explicit false counts as a cancel, and a null result
                                // takes the picker's list. The return inside the delegate leaves
                                // only the delegate, which is why the flag is checked again after
                                // Invoke.
                                if (result == false)
                                {
                                    isFileNoExistError = true;
                                    return;
                                }
                                else
                                    ListRestoreFile = selectRestoreFileWindow.ListRestoreFile;
                            });

                            if (isFileNoExistError) return;
                        }

                        foreach (var file in ListRestoreFile)
                        {
                            // Files left unticked in the picker are skipped. If none are ticked,
                            // nothing is restored and the run completes as a success.
                            if (!file.IsSelected) continue;

                            // The path is rebuilt from the stored name rather than taken from
                            // FullPath. A file absent at this point is reported as not contained
                            // in the archive.
                            string filePath = FilePath + @"\" + file.FileName + @".ingress";
                            if (!File.Exists(filePath))
                            {
                                Application.Current.Dispatcher.Invoke(delegate
                                {
                                    MainWindow.ShowMessageBox(
                                        clsFuncs.PopulateMultilangual("str_errmsg_ZipFileDoesntContainIngress"),
                                        SoftwareName,
                                        MessageBoxButton.OK, MessageBoxImage.Warning);
                                });
                                isFileNoExistError = true;
                                return;
                            }

                            //gets the total number of lines in the file, used for the progress bar
                            worker.ReportProgress(0, File.ReadLines(FilePath + @"\" + file.FileName + @".ingress").Count());
                            // Each selected file is restored in list order, and each one adds to
                            // the shared row count.
                            dbOpr.RestoreDatabase(worker, filePath, file.IsMainFile, ref numRowsAffected);
                        }

                        // Reached only when every selected file was handled. Early returns leave
                        // the extracted files in place until the next run deletes them.
                        DeleteExtractFile(FilePath);
                    }
                    else
                    {
                        //gets the total number of lines in the file, used for the progress bar
                        worker.ReportProgress(0, File.ReadLines(folder).Count());

                        // true marks the single plain file as the main file.
                        dbOpr.RestoreDatabase(worker, folder, true, ref numRowsAffected);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ToString(), MethodInfo.GetCurrentMethod().Name, "worker_DoWork catch", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Worker body for the dump path, running on the worker field. Each branch blocks until its
        /// restore, backup or upload call returns. Exceptions are logged and rethrown into
        /// worker_RunWorkerCompleted, while early returns set isFileNoExistError instead.
        /// </summary>
        private void dumpWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A new DatabaseCmd is created for each run, and btnStop_Click clears Progress on
                // this instance.
                dbCmd = new DatabaseCmd();

                // Local copy of the field, read once for the branches below.
                var dbOperation = this.dbOperation;
                //execute the backup, restore or upload function
                if (dbOperation == DatabaseManagement.DatabaseBackup)
                {
                    // Uses the same three-value check as the non-dump path. Here the result is
                    // passed to the single BackupDatabase call instead of triggering a second
                    // call.
                    bool isBackupAwdms = MainWindow.gAdmsDomainUrl != string.Empty && MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty;
                    dbCmd.BackupDatabase(worker, folder, restoreFile, isBackupAwdms, selectedTables);
                }
                else if (dbOperation == DatabaseManagement.DatabaseRestore)
                {
                    // Only the previous monitoring state is captured on this path.
                    // worker_RunWorkerCompleted writes it back when the restore ends.
                    wasMonitoring = SystemSettings.IsMonitoring;
                    if (Path.GetExtension(folder) == ".ingresszip")
                    {
                        //zipped file is supported.
                        string FilePath = AppDomain.CurrentDomain.BaseDirectory + @"DBScripts\ExtractFile";
                        List<RestoreFile> ListRestoreFile = new List<RestoreFile>();

                        DeleteExtractFile(FilePath);
                        var zip = new ZipHelper();
                        bool isExtracted = zip.ExtractFilesFromZip(folder, FilePath, string.Empty);
                        if (!isExtracted)
                        {
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("str_errmsg_ExtractingFile"), MessageBoxImage.Error);
                            });
                            isFileNoExistError = true;
                            return;
                        }

                        string[] fileNames = Directory.GetFiles(FilePath, "*.ingress");

                        if (!fileNames.Any())
                        {
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                MainWindow.ShowMessageBox(
                                    clsFuncs.PopulateMultilangual("str_errmsg_ZipFileDoesntContainIngress"),
                                    SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                            });
                            isFileNoExistError = true;
                            return;
                        }

                        // With more than one .ingress file, each file is restored through dbOpr
                        // with its own line count, as on the non-dump path. A single file goes to
                        // DatabaseCmd instead.
                        if (fileNames.Length > 1)
                        {
                            // ReportProgress below throws InvalidOperationException unless
                            // reporting is enabled, and the dump worker is created without it.
                            worker.WorkerReportsProgress = true;

                            foreach (string file in fileNames)
                            {
                                string[] fileFullName = file.Replace(FilePath, "").Split('.');
                                string fileName = fileFullName[0];
                                string fileFormat = fileFullName[1];
                                bool isSelected = true;
                                bool isMainFile = !fileName.Contains(Application_DBName + "_");
                                int year = isMainFile
                                    ? DateTime.Now.Year
                                    : clsCommon.ToInt(fileName.Substring(fileName.Length - 4));

                                RestoreFile restoreFile = new RestoreFile
                                {
                                    Year = year,
                                    FullPath = file,
                                    FileName = fileName,
                                    FileFormat = fileFormat,
                                    IsSelected = isSelected,
                                    IsMainFile = isMainFile
                                };
                                ListRestoreFile.Add(restoreFile);
                            }

                            ListRestoreFile.Sort((x, y) => y.Year.CompareTo(x.Year));

                            if (ListRestoreFile.Count > 1)
                            {
                                Application.Current.Dispatcher.Invoke(delegate
                                {
                                    selectRestoreFileWindow = new wSelectRestoreFile(ListRestoreFile);
                                    var result = selectRestoreFileWindow.ShowDialog();
                                    if (result == false)
                                    {
                                        isFileNoExistError = true;
                                        return;
                                    }
                                    else
                                        ListRestoreFile = selectRestoreFileWindow.ListRestoreFile;
                                });

                                if (isFileNoExistError) return;
                            }

                            foreach (var file in ListRestoreFile)
                            {
                                if (!file.IsSelected) continue;

                                string filePath = FilePath + @"\" + file.FileName + @".ingress";
                                if (!File.Exists(filePath))
                                {
                                    Application.Current.Dispatcher.Invoke(delegate
                                    {
                                        MainWindow.ShowMessageBox(
                                            clsFuncs.PopulateMultilangual("str_errmsg_ZipFileDoesntContainIngress"),
                                            SoftwareName,
                                            MessageBoxButton.OK, MessageBoxImage.Warning);
                                    });
                                    isFileNoExistError = true;
                                    return;
                                }

                                //gets the total number of lines in the file, used for the progress bar
                                worker.ReportProgress(0, File.ReadLines(FilePath + @"\" + file.FileName + @".ingress").Count());
                                dbOpr.RestoreDatabase(worker, filePath, file.IsMainFile, ref numRowsAffected);
                            }
                        }
                        else
                        {
                            // fileNames[0] is the full path returned by Directory.GetFiles, and it
                            // is restored as the main file.
                            dbCmd.RestoreDatabase(worker, fileNames[0], true);
                        }

                        // As on the non-dump path, only a run that gets this far removes the
                        // extraction folder.
                        DeleteExtractFile(FilePath);
                    }
                    else
                    {
                        // A plain file path goes straight to DatabaseCmd as the main file.
                        dbCmd.RestoreDatabase(worker, folder, true);
                    }
                }
                else if (dbOperation == DatabaseManagement.DatabaseUpload)
                {
                    // Login data for the upload target. The first row supplies the host name and
                    // the upload settings. An empty table makes Rows[0] throw, and the outer catch
                    // logs and rethrows that exception.
                    DataTable dtData = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.Ingress);

                    try
                    {
                        gDomainHostname = dtData.Rows[0]["Domain_Hostname"].ToString();
                        // restoreFile is reused as the upload name: _Company followed by the
                        // current time as _MM-dd-yyyy_HHmmss.
                        restoreFile = @"_Company" + DateTime.Now.ToString(@"_MM-dd-yyyy_HHmmss");

                        // GetAwaiter().GetResult() blocks this worker thread until the
                        // asynchronous upload ends. It rethrows the task's exception directly
                        // rather than wrapped in an AggregateException, so e.Error carries the
                        // underlying message.
                        dbCmd.UploadDatabasePowerBI(worker, folder, restoreFile, dtData.Rows[0]).GetAwaiter().GetResult();
                    }
                    finally
                    {
                        // The table is disposed whether or not the upload throws.
                        if (dtData != null) dtData.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ToString(), nameof(dumpWorker_DoWork), "dumpWorker_DoWork catch", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Progress protocol for the non-dump path: percentage 0 carries a total in UserState and
        /// resets the bar, 1 means finished and shows the row count, and any other value advances
        /// the bar by one step. For example, a 250-line restore file sets Maximum to 250, and after
        /// 250 step reports Value reaches Maximum and Stop is disabled.
        /// </summary>
        protected void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                if (e.ProgressPercentage == 0) //set min and max value
                {
                    prgStatus.Minimum = 0;
                    // UserState is converted through its string form, so the sender may pass any
                    // numeric type.
                    prgStatus.Maximum = clsCommon.ToInt(e.UserState.ToString());
                    prgStatus.Value = 0;
                }
                else if (e.ProgressPercentage == 1) //yes, the operation is done.
                {
                    lblStatus.Text = clsFuncs.PopulateMultilangual("str_Msg_backupCompleted") + @": " + numRowsAffected.ToString();
                }
                else
                {
                    // Each step adds exactly one, whatever percentage value was sent.
                    prgStatus.Value += 1;
                    if (prgStatus.Value >= prgStatus.Maximum) btnStop.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // Errors while updating the bar are logged only, and the run continues.
                WriteErrorLog(ToString(), MethodInfo.GetCurrentMethod().Name, "worker_ProgressChanged catch", ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the UI thread after either worker ends, whether it finished, returned early or
        /// threw.
        /// </summary>
        protected void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Whatever the outcome, the marquee is hidden and the bar forced to full. Then
                // Stop is disabled and Close enabled.
                marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
                prgStatus.Maximum = 100;
                prgStatus.Value = 100;

                ShowProgressState(false);
                timeElapsed.StopTimer();
                // DoWork rethrew an exception. The message is kept in errorLog for the caller,
                // monitoring is put back after a restore, the message is shown, and the
                // per-operation handling is skipped.
                if (e.Error != null)
                {
                    errorLog = e.Error.Message;
                    if (dbOperation == DatabaseManagement.DatabaseRestore) SystemSettings.IsMonitoring = wasMonitoring;
                    MainWindow.ShowMessageBox(GetWindow(this), e.Error.Message, SoftwareName, MessageBoxButton.OK);
                    return;
                }
                //this will be running after backup or restore db done.
                switch (dbOperation)
                {
                    case DatabaseManagement.DatabaseBackup:
                        btnOpenFileExplorer.IsEnabled = true;
                        // The choice is closed and locked because it is acted on below.
                        cboActionWhenDone.ClosePopup();
                        cboActionWhenDone.IsEnabled = false;
                        //write log
                        WriteAuditTrail(
                            clsConst.ClientLog_TableName.tbl_server_cloud_DB.ToString(),
                            clsFuncs.PopulateMultilangual("str_Msg_backupCompleted") + @", " +
                            String.Format(clsFuncs.PopulateMultilangual("str_Msg_backupSuccess"), AppLib.lib.clsFuncs.GetDatabaseServerName(),
                                AppLib.IngressLib.SystemSettings.DataBaseName),
                            AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                            ((object[]) MainWindow.selectedNode.Tag)[1].ToString(),
                            "",
                            "",
                            "",
                            clsFuncs.PopulateMultilangual("str_Msg_Action_Done"));

                        // Applies the chosen action, using the list order from
                        // PopulateCboActionWhenDone.
                        switch (cboActionWhenDone.SelectedIndex)
                        {
                            case 0:
                                //Ding ding...
                                using (Stream stream = Ingress.Properties.Resources.Windows_Foreground)
                                {
                                    SoundPlayer player = new SoundPlayer(stream);
                                    player.Play();
                                }
                                break;
                            case 1:
                                //When pressing the "Open File Explorer", if there is nothing in the txtPath then it will open the .exe file's folder instead.
                                if (string.IsNullOrWhiteSpace(txtPath.Text)) return;

                                // Explorer's /select switch opens the containing folder with the
                                // path highlighted. A blank path returns from the whole handler,
                                // which also skips the completion message.
                                Process.Start("explorer.exe", @"/select, " + txtPath.Text);
                                break;
                            case 2:
                                break;
                            default:
                                break;
                        }

                        // isStopped is set only by Stop on the dump path, so a stopped dump backup
                        // ends without the success message. The non-dump path always shows it.
                        if (!isStopped)
                        {
                            MainWindow.ShowMessageBox(GetWindow(this),
                                clsFuncs.PopulateMultilangual("str_Msg1Des"),
                                SoftwareName,
                                MessageBoxButton.OK);
                        }
                        break;
                    case DatabaseManagement.DatabaseRestore:
                        // The audit entry is written for every restore that ended without an
                        // exception, including those that returned early with isFileNoExistError
                        // set.
                        WriteAuditTrail(
                            clsConst.ClientLog_TableName.tbl_server_cloud_DB.ToString(),
                            clsFuncs.PopulateMultilangual("str_Msg_ResetCompleted") + @", " +
                            String.Format(clsFuncs.PopulateMultilangual("str_Msg_restoreFormServerFile"), AppLib.lib.clsFuncs.GetDatabaseServerName(),
                                AppLib.IngressLib.SystemSettings.DataBaseName),
                            AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                            ((object[]) MainWindow.selectedNode.Tag)[1].ToString(),
                            "",
                            "",
                            "",
                            clsFuncs.PopulateMultilangual("str_Msg_Action_Done"));

                        // DoWork returned early, so monitoring goes back to its prior state and
                        // the file error is shown in place of the success message. The settings
                        // reload and server start below are skipped.
                        if (isFileNoExistError)
                        {
                            SystemSettings.IsMonitoring = wasMonitoring;
                            MainWindow.ShowMessageBox(GetWindow(this),
                                clsFuncs.PopulateMultilangual("str_errmsg_fileNoExist"),
                                SoftwareName,
                                MessageBoxButton.OK);
                            return;
                        }

                        try
                        {
                            //Reset the setting
                            MainWindow.InitApplicationSettingsAsync(true);

                            // The start command goes to the server only for the Ingress software
                            // type. Exceptions here and in the settings reload are swallowed, so
                            // monitoring is still restored and the success message still shown.
                            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                            {
                                //Start server
                                MainWindow.SendCommandToServer(AppLib.core.Client.Client_AutoStartupServer());
                            }
                        }
                        catch
                        {
                            //nothing need to be done here.
                        }

                        //restore monitoring settings
                        SystemSettings.IsMonitoring = wasMonitoring;

                        // Shown only after the reload and monitoring restore above.
                        MainWindow.ShowMessageBox(GetWindow(this),
                            clsFuncs.PopulateMultilangual("str_Msg2Des"),
                            SoftwareName,
                            MessageBoxButton.OK);
                        break;
                    case DatabaseManagement.DatabaseUpload:
                        // Unless the dump run was stopped, the upload hands true back through
                        // DialogResult, shows the done message and closes the window. A stopped
                        // upload leaves the window open, with Close enabled.
                        if (!isStopped)
                        {
                            DialogResult = true;
                            MainWindow.ShowMessageBox(GetWindow(this),
                                clsFuncs.PopulateMultilangual("str_Msg3Des").Replace("[xxx]", clsFuncs.PopulateMultilangual("str_BtnClose")), SoftwareName,
                                MessageBoxButton.OK);
                            Close();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures while finishing are kept in errorLog and written to the log, but not
                // shown.
                errorLog = ex.Message;
                WriteErrorLog(ToString(), MethodInfo.GetCurrentMethod().Name, "worker_RunWorkerCompleted catch", ex.ToString());
            }
        }

        /// <summary>
        /// Disables the title-bar minimize button, found by its template part name. If the lookup,
        /// cast or property set fails, the exception is ignored.
        /// </summary>
        private void WrapPanel_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btnMinimize = (Button)LayoutHelper.FindElementByName(this, ButtonParts.PART_Minimize.ToString());
                btnMinimize.IsEnabled = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Highlights the path in Explorer. The button is enabled only after a backup completes,
        /// and any failure to start Explorer is swallowed.
        /// </summary>
        private void btnOpenFileExplorer_Click(object sender, RoutedEventArgs e)
        {
            string arguments = string.Empty;

            try
            {
                // Only an empty string is rejected here, while the completion action checks
                // IsNullOrWhiteSpace.
                if (txtPath.Text == "") return;

                arguments = txtPath.Text;
                Process.Start("explorer.exe", @"/select, " + arguments);
            }
            catch
            {
                //access denied error.
            }
        }

        /// <summary>
        /// On the non-dump path this only clears dbOpr.Progress. On the dump path it marks
        /// isStopped, clears dbCmd.Progress and requests cancellation of the dump worker. Nothing
        /// here ends the thread, so the window still waits for worker_RunWorkerCompleted.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            if (!isDump) dbOpr.Progress = false;
            else
            {
                isStopped = true;
                dbCmd.Progress = false;
                worker.CancelAsync();
            }
        }

        /// <summary>
        /// Reachable only after a run ends, because ShowProgressState(false) is what enables this
        /// button.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
