/*
 * Downloads a list of update packages one at a time, shows each package's progress and status in a
 * grid, then extracts every package into its install folder. The constructor fills the grid and
 * starts two downloads: a support library zip in the background, and the first package. Each
 * completed package download starts the next one from the shared queue lsSoftDownload. When the
 * queue is empty, extraction runs over the intact copy lsSoftwareDownload, stopping services first
 * where needed, and then unpacks the support library. The cancel button aborts both downloads
 * until extraction ends; after that it only returns to the update panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Data;
using System.ComponentModel;
using KellermanSoftware.SharpZipWrapper;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Threading;
using AppSettings;
using UpdateChecker;

namespace IngressCheckUpdates
{
    public partial class SoftwareDownload : UserControl
    {
        /// <summary>
        /// Parent panel; its update list is refreshed once extraction has finished.
        /// </summary>
        private SoftwareUpdate pnlSoftware;
        /// <summary>
        /// Client for the current package; it is replaced on each DownloadFile call and cancelled
        /// by btnCancel_Click.
        /// </summary>
        private WebClient wc;
        /// <summary>
        /// Times the current package so the progress handler can compute speed; it is reset when
        /// each download completes.
        /// </summary>
        private Stopwatch sw = new Stopwatch();
        /// <summary>
        /// Queue of packages still to download, and DownloadFile removes from its front. It is the
        /// caller's own list, so the caller's list empties too.
        /// </summary>
        private List<objDownload> lsSoftDownload = new List<objDownload>();
        /// <summary>
        /// Copy taken at construction and never shortened, so extraction and the running-process
        /// check can still reach every package after the queue is empty.
        /// </summary>
        private List<objDownload> lsSoftwareDownload;
        private objDownload objSoftware;
        /// <summary>
        /// The field initializer runs before the constructor, so MainWindow.strSavePath must
        /// already be set when this control is created.
        /// </summary>
        private string dllFilePath = MainWindow.strSavePath + "SupportLibrary.zip";
        private WebClient wcDLL;
        public SoftwareDownload(List<objDownload> list, SoftwareUpdate pnl)
        {
            // Any failure while building the grid or starting downloads is swallowed, which leaves
            // the control shown but possibly idle.
            try
            {
                InitializeComponent();
                pnlSoftware = pnl;
                lsSoftDownload = list;
                lsSoftwareDownload = new List<objDownload>(list);
                // Rows are later found by the Name column, so it must hold objDownload.FileName
                // exactly.
                DataTable dt = new DataTable();

                dt.Columns.Clear();
                dt.Columns.Add("Name");
                dt.Columns.Add("Version");
                dt.Columns.Add("Size");
                dt.Columns.Add("Description");
                foreach (objDownload obj in list)
                {
                    dt.Rows.Add(obj.FileName, obj.Version, obj.Size, Settings.ExtraSettingM);

                }
                grdSoftware.ItemsSource = dt;
                ///Download support library
                DownloadDLLFile();
                // Runs in parallel with the support library download, which has no completion
                // handler; ExtractDLLFile only checks whether that zip exists by the time it runs.
                DownloadFile();
            }
            catch
            {
            }
        }

        protected void DownloadFile()
        {
            if (lsSoftDownload.Count > 0)
            {
                objSoftware = lsSoftDownload[0];
                // The item is removed before its download starts, so the completion handler's
                // Count test tells whether other packages remain.
                lsSoftDownload.Remove(objSoftware);
                using (wc = new WebClient())
                {
                    wc.Headers.Add("User-Agent", "Mozilla/4.0 (Compatible; Windows NT 5.1; MSIE 6.0) " + "(compatible; MSIE 6.0;Windows NT 5.1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)");

                    // The completion handler calls DownloadFile again, so packages download
                    // strictly one after another.
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);

                    try
                    {
                        ShowCurrentSoftwareStatus(objSoftware.FileName, Settings.ExtraSettingN);
                        Uri downloadUri = new Uri(objSoftware.URL);
                        sw.Start();
                        wc.DownloadFileAsync(downloadUri, objSoftware.SavePath);
                    }
                    catch (Exception ex)
                    {
                        // If the URL is bad or the start fails, no completion event follows, so
                        // the packages left in the queue are never downloaded.
                        MessageBox.Show(ex.Message);
                    }
                }
            }

        }

        void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // File size is bytes divided by 1024 twice, e.g. 5,242,880 of 10,485,760 bytes shows
            // "5MB/10MB".
            try
            {
                //Show downloading speed
                if (txtDownloadStatus.Content.ToString() != (Convert.ToDouble(e.BytesReceived) / 1024 / sw.Elapsed.TotalSeconds).ToString("n0"))
                {
                    // Speed is bytes divided by 1024, then by elapsed seconds; e.g. 2,048,000
                    // bytes after 4 s shows "500 Kbps".
                    txtSpeed.Text = (Convert.ToDouble(e.BytesReceived) / 1024 / sw.Elapsed.TotalSeconds).ToString("n0") + " Kbps";
                }

                //Show progress bar
                if (prgStatus.Value != e.ProgressPercentage)
                {
                    prgStatus.Value = e.ProgressPercentage;
                }
                //Show percent downloaded
                if (txtDownloadStatus.Content.ToString() != e.ProgressPercentage + "%") { txtDownloadStatus.Content = e.ProgressPercentage + "%"; }

                //Show file size (downloaded/total)
                txtFileSize.Text = (Convert.ToDouble(e.BytesReceived) / 1024 / 1024).ToString("n0") + "MB/" + (Convert.ToDouble(e.TotalBytesToReceive) / 1024 / 1024).ToString("n0") + "MB";
            }
            catch (Exception ex)
            {
                // Display errors only raise a message box; the download itself keeps running.
                MessageBox.Show(ex.Message);
            }
        }


        void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Reset both stops and zeroes the stopwatch, so the next package measures only its own
            // time.
            sw.Reset();
            // A cancelled or failed download deletes its partial file and ends the chain: neither
            // the next download nor extraction runs.
            if (e.Cancelled || e.Error != null)
            {
                // On cancellation the row keeps its old status; only a real error writes its
                // message into the grid.
                if (e.Error != null && !e.Cancelled)
                {
                    ShowCurrentSoftwareStatus(objSoftware.FileName, e.Error.Message);
                }
                File.Delete(objSoftware.SavePath);
            }
            else
            {

                ShowCurrentSoftwareStatus(objSoftware.FileName, Settings.ExtraSettingO);

                //Download more files
                if (lsSoftDownload.Count > 0)
                {
                    DownloadFile();
                }
                else//All file downloaded
                {
                    // Reached once, after the last package has downloaded successfully.
                    ExtractDownloadFile();
                }
            }

        }

        protected void ExtractDownloadFile()
        {
            #region Extract Downloaded file
            // An empty string means none of the checked processes is running, so extraction can go
            // ahead.
            string strRunningApp = CheckApplicationRunning();
            if (strRunningApp != string.Empty)
            {
                // Retry re-enters this method and checks again; Cancel marks every package with
                // Settings.ExtraSettingS, deletes all downloaded zips and abandons the update.
                if(System.Windows.Forms.MessageBox.Show(Settings.ExtraSettingT + strRunningApp, MainWindow.sTitle, System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Retry)
                {
                    ExtractDownloadFile();
                }
                else { foreach (objDownload obj in lsSoftwareDownload) { ShowCurrentSoftwareStatus(obj.FileName, Settings.ExtraSettingS); File.Delete(obj.SavePath); } return; }
            }
            else
            {
                foreach (objDownload obj in lsSoftwareDownload)
                {
                    ShowCurrentSoftwareStatus(obj.FileName, Settings.ExtraSettingP);
                    // This runs on the UI thread, so the dispatcher is pumped to draw the new
                    // status before the blocking work that follows.
                    RefreshUI();
                    if(obj.FileName.Trim().Equals(Settings.InstallFolder + " Service",StringComparison.InvariantCultureIgnoreCase))
                    {
                        StopIngressService();
                    }
                    // A package whose process is running is marked failed and logged, but its zip
                    // is still deleted below.
                    if (!UpdateHelper.IsProcessRunning(obj.FileName))
                    {
                        ZipHelper zip = new ZipHelper();
                        if (!zip.ExtractFilesFromZip(obj.SavePath, obj.InstalledPath, string.Empty))
                        {
                            ShowCurrentSoftwareStatus(obj.FileName, Settings.ExtraSettingR);
                            UpdateHelper.SaveLogFile("Error Extracting file\r\n"); 
                        }
                        else
                        {
                            // Names are upper-cased and trimmed before comparison, so
                            // Settings.AccountName and ServerName only match in upper case; only
                            // these two packages get a version file written.
                            if (obj.FileName.ToUpper().Trim() == Settings.AccountName)
                            {
                                WriteInstallVersion(UpdateHelper.GetBackupFilePath(), obj.Version, obj.InstalledPath);
                                // Flag for the main window that the database installer must run
                                // after this update.
                                MainWindow.bIsNeedRunDBInstaller = true;
                            }
                            else if (obj.FileName.ToUpper().Trim() == Settings.ServerName)
                            {
                                WriteInstallVersion(UpdateHelper.GetDataFilePath() + Settings.ManifestFileName, obj.Version, obj.InstalledPath);
                            }
                            ShowCurrentSoftwareStatus(obj.FileName, Settings.ExtraSettingQ);
                        }
                        RefreshUI();
                    }
                    else
                    {
                        ShowCurrentSoftwareStatus(obj.FileName, Settings.ExtraSettingR);
                        UpdateHelper.SaveLogFile("Source file is locked\r\n");
                    }
                    // The zip is removed whatever the result, so a failed package has to be
                    // downloaded again.
                    File.Delete(obj.SavePath);//Remove zip after extracting done
                   

                }
                //***Extract DLL
                ExtractDLLFile();
                #endregion
                // The button's text becomes "Back", and btnCancel_Click reads that text to decide
                // whether to cancel anything.
                pnlSoftware.RefreshListSoftwareUpdate(false);
                btnCancel.Content = "Back";
            }
        }

        /// <summary>
        /// Each running process found adds "\r\n" plus a label, so the names appear on separate
        /// lines after the warning text.
        /// </summary>
        protected string CheckApplicationRunning()
        {
            string strSoftRunning = string.Empty;
            //Check Ingres service running
            if (UpdateHelper.IsProcessRunning(Settings.InstallFolder)) { strSoftRunning += "\r\n" + Settings.InstallFolder + " (system service)"; }

            if (UpdateHelper.IsProcessRunning(Settings.InstallFolder + " Client")) { strSoftRunning += "\r\n" + Settings.InstallFolder + " (system service)"; }

            //Check application
            foreach (objDownload obj in lsSoftwareDownload)
            {
                // The client is reported again as an application only when the service package is
                // part of this update.
                if (obj.FileName.Trim().Equals(Settings.InstallFolder + " Service", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (UpdateHelper.IsProcessRunning(Settings.InstallFolder + " Client")) { strSoftRunning += "\r\n" + Settings.InstallFolder + " application"; }
                }
            }
            return strSoftRunning;
        }

        /// <summary>
        /// Stops three Windows services in turn; each stop has its own try, so a failure with one
        /// still lets the others be tried.
        /// </summary>
        protected void StopIngressService()
        {
            // Connect to the service using ServiceController in System.ServiceProcess namespace
            // Use error handling in case the service cannot connect
            // or error stopping the service
            try
            {
                ServiceController sc = new ServiceController("Ingress");
                // A service that is not running cannot be stopped, so it is only closed.
                if (sc.CanStop)
                {
                    sc.Stop();
                    // With no timeout, this blocks the UI thread until the service reports
                    // Stopped.
                    sc.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                sc.Close();

            }
            catch { MessageBox.Show(Settings.ExtraSettingK, MainWindow.sTitle, MessageBoxButton.OK, MessageBoxImage.Error); }

            ///Stop Ingress_IST server
            try
            {
                ServiceController sc = new ServiceController("Ingress_IST");
                if (sc.CanStop)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                sc.Close();

            }
            catch { MessageBox.Show(Settings.ExtraSettingK, MainWindow.sTitle, MessageBoxButton.OK, MessageBoxImage.Error); }

            ///Stop Ingress_IntRecon server
            try
            {
                ServiceController sc = new ServiceController("Ingress_IntRecon");
                if (sc.CanStop)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                sc.Close();

            }
            catch { MessageBox.Show(Settings.ExtraSettingK, MainWindow.sTitle, MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Before extraction ends, the support download is stopped and its zip removed, and
            // then the package download is cancelled; its completion handler deletes the partial
            // file. Both branches return to the update panel.
            if (!(btnCancel.Content.ToString() == "Back"))
            {
                StopDLLDownload();
                DeleteDLLZip();
                wc.CancelAsync();
            }
            MainWindow.ShowUpdatePanel();
        }
        /// <summary>
        /// Sets Description on every row whose Name equals the given name exactly; an unknown name
        /// changes nothing, and errors are ignored.
        /// </summary>
        protected void ShowCurrentSoftwareStatus(string softwarename, string status)
        {
            try
            {
                DataTable dt = grdSoftware.ItemsSource as DataTable;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["Name"].ToString() == softwarename)
                    {
                        dr.BeginEdit();
                        dr["Description"] = status;
                        dr.EndEdit();
                    }

                }
                // Commits the edits so no row is left with pending changes.
                dt.AcceptChanges();

            }
            catch { }
        }

        /// <summary>
        /// Overwrites an existing file with two lines, e.g. "Version=2.1" then "Path=C:\App"; a
        /// missing file is not created, and errors are ignored.
        /// </summary>
        protected void WriteInstallVersion(string softwareInfoPath, string version, string installPath)
        {
            try
            {
                if (File.Exists(softwareInfoPath))
                {
                    // The stream is opened with FileShare.ReadWrite, which lets the StreamWriter
                    // below open the same file for writing while this stream holds it.
                    using (FileStream updatelog = new FileStream(softwareInfoPath, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamWriter sw = new StreamWriter(softwareInfoPath))
                        {
                            StringBuilder strBuild = new StringBuilder();
                            strBuild.AppendLine("Version=" + version);
                            strBuild.Append("Path=" + installPath);
                            sw.WriteLine(strBuild.ToString());
                            sw.Close();
                        }

                    }
                }
            }
            catch
            {
            }
        }

        private void RefreshUI()
        {
            // Invoking an empty delegate at Background priority returns only after higher-priority
            // work such as rendering has run, so pending UI changes appear.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        //Download support dll library
        #region Support DLL Library
        protected void DownloadDLLFile()
        {
            // Saves Settings.FallbackUrl to dllFilePath; no handlers are attached, so completion
            // and errors go unobserved.
            using (wcDLL = new WebClient())
            {
                wcDLL.Headers.Add("User-Agent", "Mozilla/4.0 (Compatible; Windows NT 5.1; MSIE 6.0) " + "(compatible; MSIE 6.0;Windows NT 5.1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)");
                 
                try
                {
                    wcDLL.DownloadFileAsync(new Uri(Settings.FallbackUrl), dllFilePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Unpacks the support library into the system folder only if its zip is present; the zip
        /// is deleted whether extraction succeeds or throws.
        /// </summary>
        protected void ExtractDLLFile()
        {
            try
            {

                if (File.Exists(dllFilePath))
                {
                    ZipHelper zip = new ZipHelper();
                    zip.ExtractFilesFromZip(dllFilePath, Environment.GetFolderPath(Environment.SpecialFolder.System), string.Empty);
                    DeleteDLLZip();
                }
            }
            catch
            {
                DeleteDLLZip();
            }
        }

        /// <summary>
        /// Errors such as a file still in use are ignored, leaving the zip in place.
        /// </summary>
        protected void DeleteDLLZip()
        {
            try
            {
                if (File.Exists(dllFilePath))
                {
                    File.Delete(dllFilePath);
                }
            }
            catch
            {

            }
        }

        protected void StopDLLDownload()
        {
            try
            {
                if (wcDLL != null)
                {
                    wcDLL.CancelAsync();
                    // CancelAsync only requests cancellation, so the short pause gives the client
                    // time to stop before DeleteDLLZip removes the file.
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch
            {

            }
            
        }
        #endregion
    }
}
