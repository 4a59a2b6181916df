/*
 * Shows the software updates available for the installed client and server packages, lets the user
 * tick the ones to fetch, and hands the chosen files to a download view. A one-shot timer opens
 * the update-check dialog shortly after construction. Its result table gets a boolean "Select"
 * column and is filtered by DisplayListSoftwareUpdate, which reads the installed versions from two
 * local files and drops entries that are not newer. Row checkboxes, a select-all header checkbox
 * and the update button are kept in step through ChangeHeaderState. The same two reads also record
 * the install paths on the MainWindow, which Download_Click later copies into each download
 * request.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AppSettings;
using UpdateChecker;

namespace IngressCheckUpdates
{
    /// <summary>
    /// Interaction logic for SoftwareUpdate.xaml
    /// </summary>
    public partial class SoftwareUpdate : UserControl
    {
        /// <summary>
        /// Appended to Settings.InstallFolder to form the process names that Download_Click checks
        /// for before it allows a download.
        /// </summary>
        private const string UpdaterProcessSuffix = "_Updater";
        private const string ServerProcessSuffix = "_Server";
        /// <summary>
        /// Windows Forms timer, so Tick is raised on the UI thread; it fires only once because the
        /// tick handler disables it.
        /// </summary>
        System.Windows.Forms.Timer timerUpdate = new System.Windows.Forms.Timer();
        MainWindow window;
        bool headerChecked = false;
        /// <summary>
        /// Set only when a listed row was dropped because the installed version was not older. Both
        /// flags carry over between calls and are read by the "nothing to update" message check.
        /// </summary>
        bool noInstaller=false;    
        bool noUpdater = false;
        public SoftwareUpdate(MainWindow win)
        {
            InitializeComponent();
            window= win;            
            // The constructor returns before the check dialog opens, one second later.
            timerUpdate.Interval = 1000;
            timerUpdate.Tick += new EventHandler(timerUpdate_Tick);
            timerUpdate.Enabled = true;
        }

        void timerUpdate_Tick(object o, EventArgs ae)
        {   
            // Disabled first, so the check runs once and does not repeat every second while the
            // modal dialog is open.
            timerUpdate.Enabled = false;
            CheckForSoftwareUpdate();
        }
        protected void CheckForSoftwareUpdate()
        {
            try
            {               
                wCheckUpdates dialog = new wCheckUpdates();
                // ShowDialog returns bool?, and casting a null result throws. That exception, like
                // any other here, is swallowed and leaves the grid unchanged.
                if ((bool)dialog.ShowDialog())
                {
                    DataTable dtSoftware = dialog.SoftwareUpdateList;
                    // Every row starts unselected (DefaultValue false). The header checkbox is
                    // reset to match before the rows are shown.
                    DataColumn column = new DataColumn("Select");
                    column.DataType = typeof(bool);
                    column.DefaultValue = false;
                    dtSoftware.Columns.Add(column);
                    SetViewHeaderChecked(false);
                    DisplayListSoftwareUpdate(dtSoftware, true);
                }
            }
            catch { }
        }
        /// <summary>
        /// Rebuilds the header template of the grid column keyed "Select1" from scratch on each
        /// call. The template holds one CheckEdit whose initial state is status and whose
        /// mouse-down is routed to chkSelectAll_PreviewMouseLeftButtonDown.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                DataTemplate template = new DataTemplate();
                template.DataType = typeof(StackPanel);
                FrameworkElementFactory checkbox = new FrameworkElementFactory(typeof(global::DevExpress.Xpf.Editors.CheckEdit));
                checkbox.Name = "chkSelectAll";
                checkbox.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(chkSelectAll_PreviewMouseLeftButtonDown));
                checkbox.SetValue(global::DevExpress.Xpf.Editors.CheckEdit.IsCheckedProperty, status);
                FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
                panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                panel.AppendChild(checkbox);
                template.VisualTree = panel;
                grdSoftware.Columns["Select1"].HeaderTemplate = template;
                headerChecked = status;
            }
            catch { }
        }
        /// <summary>
        /// Runs on preview, before the CheckEdit toggles itself, so IsChecked still holds the old
        /// state. A checked header clears every row and disables btnUpdate, and an unchecked one
        /// selects every row and enables it.
        /// </summary>
        void chkSelectAll_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((sender as DevExpress.Xpf.Editors.CheckEdit).IsChecked == true)
                {
                    headerChecked = false;
                    LoopSetCheckCellAllGroup(false);
                    btnUpdate.IsEnabled = false;
                }
                else
                {
                    headerChecked = true;
                    LoopSetCheckCellAllGroup(true);
                    btnUpdate.IsEnabled = true;
                }
                // Commits the cell values written by LoopSetCheckCellAllGroup so they reach the
                // bound DataTable.
                grdSoftware.View.CommitEditing();
                grdSoftware.Focus();
            }
            catch { }
        }
        /// <summary>
        /// Walks visible indexes only, so rows hidden by filtering or collapsed groups keep their
        /// value. Group rows have no "Select" cell and are skipped.
        /// </summary>
        private void LoopSetCheckCellAllGroup(bool status)
        {
            grdSoftware.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= grdSoftware.VisibleRowCount - 1; i++)
                {
                    int intRow = grdSoftware.GetRowHandleByVisibleIndex(i);
                    if (!grdSoftware.IsGroupRowHandle(intRow))
                    {
                        grdSoftware.SetCellValue(intRow, "Select", status);
                    }
                }
            }
            catch { }
            finally
            {
                // In finally so the grid always leaves batch-update mode, even when setting a cell
                // throws.
                grdSoftware.EndDataUpdate();
            }

        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ChangeHeaderState();
                ShowSoftwareDescription();
            }
            catch { }
        }
        /// <summary>
        /// The header becomes checked only when every row is selected and there is at least one
        /// row. For example, 3 of 3 rows selected gives true, 2 of 3 gives false, and an empty
        /// table gives false. The update button is enabled when at least one row is selected.
        /// </summary>
        protected void ChangeHeaderState()
        {
            DataTable dtSoftware = grdSoftware.ItemsSource as DataTable;
            if (dtSoftware != null)
            {
                DataRow[] drCheck = dtSoftware.Select("Select=true");
                SetViewHeaderChecked((drCheck.Length == dtSoftware.Rows.Count && dtSoftware.Rows.Count != 0));
                btnUpdate.IsEnabled = (drCheck.Length != 0);
            }
            grdSoftware.View.CommitEditing();
        }
        /// <summary>
        /// For each of the two packages, the row whose FileName is Settings.InstallFolder (client)
        /// or Settings.InstallFolder + ".zip" (server) is handled. If the installed version equals
        /// Settings.ExtraSettingD, which the version readers return when nothing could be read,
        /// that row is removed outright. Otherwise it is removed only when
        /// UpdateHelper.IsVersionOlder returns false for the installed and listed versions.
        /// </summary>
        protected void DisplayListSoftwareUpdate(DataTable dtSoftware, bool showMsgBox)
        {
            string installClientVersion = GetInstallClientVersion();
            string installServerVersion = GetInstallServerVersion();
            if (installClientVersion == Settings.ExtraSettingD)
            {
                for (int i = 0; i <= dtSoftware.Rows.Count - 1; i++)
                {
                    if (dtSoftware.Rows[i]["FileName"].ToString().Equals(Settings.InstallFolder, StringComparison.InvariantCultureIgnoreCase))
                    {
                        dtSoftware.Rows.RemoveAt(i);
                        // Only the first matching row is removed; the break also avoids continuing
                        // the index loop after RemoveAt has shifted the rows.
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i <= dtSoftware.Rows.Count - 1; i++)
                {
                    if (dtSoftware.Rows[i]["FileName"].ToString().Equals(Settings.InstallFolder, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!UpdateHelper.IsVersionOlder(installClientVersion, dtSoftware.Rows[i]["Version"].ToString().Trim()))
                        {
                            noInstaller = true;
                            dtSoftware.Rows.RemoveAt(i);
                            break;
                        }
                        else
                            noInstaller = false;
                    }
                }
            }
            if (installServerVersion == Settings.ExtraSettingD)
            {
                for (int i = 0; i <= dtSoftware.Rows.Count - 1; i++)
                {
                    if (dtSoftware.Rows[i]["FileName"].ToString().Equals(Settings.InstallFolder + ".zip", StringComparison.InvariantCultureIgnoreCase))
                    {
                        dtSoftware.Rows.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i <= dtSoftware.Rows.Count - 1; i++)
                {
                    if (dtSoftware.Rows[i]["FileName"].ToString().Equals(Settings.InstallFolder + ".zip", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!UpdateHelper.IsVersionOlder(installServerVersion, dtSoftware.Rows[i]["Version"].ToString().Trim()))
                        {
                            noUpdater = true;
                            dtSoftware.Rows.RemoveAt(i);
                            break;
                        }
                        else
                            noUpdater = false;
                    }
                }
            }
            // The grid is bound before the description and header state are refreshed, because
            // both read from the grid.
            grdSoftware.ItemsSource = dtSoftware;
            grdSoftware.View.CommitEditing();
            ShowSoftwareDescription();
            ChangeHeaderState();
            // The message appears only when the list is empty and both packages were found to be
            // current during this or an earlier call.
            if (grdSoftware.VisibleRowCount == 0 && noUpdater && noInstaller && showMsgBox)
            {
                System.Windows.MessageBox.Show(Settings.SetupFileName, MainWindow.sTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Reuses the table already bound to the grid, which already carries the "Select" column
        /// and the user's ticks, instead of opening a new check dialog.
        /// </summary>
        public void RefreshListSoftwareUpdate(bool showMsgBox)
        {
            DataTable dtSoftware = grdSoftware.ItemsSource as DataTable;
            DisplayListSoftwareUpdate(dtSoftware, showMsgBox);
        }
        private void grdPrinters_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowSoftwareDescription();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            window.Close();
        }
        protected void ShowSoftwareDescription()
        {
            try
            {
                string strNote = grdSoftware.GetFocusedRowCellValue("Description") as string;
                // The verbatim literal matches a backslash-r-backslash-n text sequence stored in
                // the description, not real line breaks. A null description makes Replace throw,
                // and the catch leaves the previous text showing.
                textBox1.Text = strNote.Replace(@"\r\n", Environment.NewLine);
            }
            catch { }
        }
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Collects one "- " entry for each related process found running. These entries
                // block the download only when at least one file is selected.
                string strError = string.Empty;
                if (UpdateHelper.IsProcessRunning(Settings.InstallFolder))
                {
                    strError = strError + "- " + Settings.InstallFolder + MainWindow.S_HIGHER_VERSION;
                }
                if (UpdateHelper.IsProcessRunning(Settings.InstallFolder + UpdaterProcessSuffix))
                {
                    strError = strError + "- " + Settings.InstallFolder + MainWindow.S_INSTALLED;
                }
                List<objDownload> lstFiles = new List<objDownload>();
                foreach (DataRow dr in (grdSoftware.ItemsSource as DataTable).Rows)
                {
                    // A bool cell prints as "True", so the upper-cased compare matches ticked
                    // rows, while a DBNull cell prints as an empty string and counts as
                    // unselected.
                    if (dr["Select"].ToString().ToUpper() == "TRUE")
                    {
                        // Trimmed and upper-cased before being compared with Settings.ServerName
                        // and Settings.AccountName. A selected row matching neither is ignored.
                        string strFileType = dr["FileName"].ToString().Trim().ToUpper();
                        if (strFileType == Settings.ServerName)
                        {
                            lstFiles.Add(new objDownload
                            {
                                ID = 1,
                                FileName = Settings.InstallFolder,
                                SavePath = MainWindow.strSavePath + Settings.ExtraSettingB,
                                URL = Settings.SecondaryUrl,
                                Size = dr["Size"].ToString(),
                                Version = dr["Version"].ToString(),
                                InstalledPath =window.gInstalledPath_Ingress
                            });
                        }
                        else if (strFileType == Settings.AccountName)
                        {
                            lstFiles.Add(new objDownload
                            {
                                ID = 2,
                                FileName = Settings.InstallFolder + ".zip",
                                SavePath = MainWindow.strSavePath + Settings.ExtraSettingC,
                                URL = Settings.TertiaryUrl,
                                Size = dr["Size"].ToString(),
                                Version = dr["Version"].ToString(),
                                InstalledPath = window.gInstalledPath_Server
                            });
                            // The server-process check is made only when the server package is
                            // among the selections.
                            if (UpdateHelper.IsProcessRunning(Settings.InstallFolder + ServerProcessSuffix))
                            {
                                strError = strError + "- " + Settings.InstallFolder + MainWindow.S_INFOR_INSTALLED;
                            }                            
                        }
                    }
                }
                if (lstFiles.Count > 0)
                {
                    if (strError != string.Empty)
                    {
                        System.Windows.MessageBox.Show(Settings.ExtraSettingT + strError, MainWindow.sTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                        return;
                    }
                    SoftwareDownload SC = new SoftwareDownload(lstFiles,this);
                    // Replaces the whole content of the shared main grid with the download view,
                    // passing this control along with the file list.
                    MainWindow.gGrid.Children.Clear();
                    MainWindow.gGrid.Children.Add(SC);
                }
                else
                    System.Windows.MessageBox.Show(Settings.ExtraSettingJ, MainWindow.sTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
            catch { }
        }
        /// <summary>
        /// Reads the client manifest line by line. A line starting with MainWindow.sProductVersion
        /// gives the version from character index 8 on, and any other line sets
        /// window.gInstalledPath_Ingress from index 5 on. If several lines match, the last one
        /// wins. A missing file, or any exception (such as a line shorter than the substring
        /// start), leaves Settings.ExtraSettingD or the last value read.
        /// </summary>
        protected string GetInstallClientVersion()
        {
            string strInstClientVer = Settings.ExtraSettingD;
            try
            {
                string fileName = UpdateHelper.GetDataFilePath() + Settings.ManifestFileName;
                if (File.Exists(fileName))
                {
                    // FileShare.ReadWrite lets the file be opened even while another process holds
                    // it open for writing.
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            string line = string.Empty;
                            while ((line = sr.ReadLine()) != null)
                            {
                                if (line.StartsWith(MainWindow.sProductVersion))
                                    strInstClientVer = line.Substring(8);
                                else
                                    window.gInstalledPath_Ingress = line.Substring(5);
                            }
                        }
                    }
                }
            }
            catch { }
            return strInstClientVer;
        }
        /// <summary>
        /// Same parsing as GetInstallClientVersion, but it reads the backup file and records the
        /// path into window.gInstalledPath_Server.
        /// </summary>
        protected string GetInstallServerVersion()
        {
            string strInstServerVer = Settings.ExtraSettingD;
            try
            {
                string fileName = UpdateHelper.GetBackupFilePath();
                if (File.Exists(fileName))
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            string line = string.Empty;
                            while ((line = sr.ReadLine()) != null)
                            {
                                if (line.StartsWith(MainWindow.sProductVersion))
                                    strInstServerVer = line.Substring(8);
                                else
                                    window.gInstalledPath_Server = line.Substring(5);
                            }
                        }
                    }
                }
            }
            catch { }
            return strInstServerVer;
        }
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Runs the full check again, which creates a new table and resets all selections and
            // the header.
            CheckForSoftwareUpdate();
        }
    }
}
