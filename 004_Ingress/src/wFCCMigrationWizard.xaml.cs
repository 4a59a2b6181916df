/*
 * Runs a three-tab wizard that imports users, fingerprint templates, terminals and audit records
 * from a password-protected zip archive into the application database. The first tab unzips the
 * chosen archive into a temporary folder and finds the database files by name prefix. It then
 * reads the user table into a grid where rows are ticked through the Pilih column. The second
 * tab's Next button runs MigrateTCMSv2, which imports the ticked users with their templates, then
 * the terminals, then the audit records, and finally starts raw-data processing. DoEvents keeps
 * the progress bars repainting, and bIsMigrating blocks re-entry and closing while that runs on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using KellermanSoftware.SharpZipWrapper;
using Path = System.IO.Path;
using System.Linq;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wFCCMigrationWizard.xaml
    /// </summary>
    public partial class wFCCMigrationWizard : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Number of rows loaded into the grid by DisplayUser. GetSelectedUserCount returns it when
        /// the grid table cannot be read.
        /// </summary>
        int iTotalUserCount = 0;
        /// <summary>
        /// bIsRowSelectedAll lets IsUserSelected skip the per-row lookup. bMigrateSuccess is set
        /// only when MigrateTCMSv2 reaches its end without an exception.
        /// </summary>
        bool bIsMigrating = false, bIsRowSelectedAll = false, bMigrateSuccess = false;
        /// <summary>
        /// Extraction target under the application folder. It is deleted before each extraction and
        /// again when the window closes.
        /// </summary>
        string sTempFolderPath = AppDomain.CurrentDomain.BaseDirectory + @"migration\FCC";
        /// <summary>
        /// These paths are static, so every instance of this window shares them. btnNext_Click sets
        /// each one only when a file with the matching prefix is found.
        /// </summary>
        static string sUserPath = string.Empty;
        static string sTerminalPath = string.Empty;
        static string sFingerprintsPath = string.Empty;
        static string sAudittrailPath = string.Empty;
        string sMsgBoxPublicShareCaption = string.Empty;
        /// <summary>
        /// Name of the key currently held down over the grid, or empty. grdDetail_MouseUp reads it
        /// to choose a selection action.
        /// </summary>
        string sCurrPressedKey = string.Empty;
        public bool MigrateSuccess
        {
            get { return bMigrateSuccess; }
        }

        public wFCCMigrationWizard()
        {
            InitializeComponent();
            PublicControl.SetWindowProperties(this);

            DevExpress.Xpf.Core.ThemeManager.SetThemeName(tabControl1, "Office2013");

            PublicControl.SetControlTouchesSniper(grdDetail);
            PublicControl.SetControlTouchesSniper(prgImportUser);
            PublicControl.SetControlTouchesSniper(prgMigrate);
            PublicControl.SetControlTouchesSniper(chkReplaceUser);
            PublicControl.SetControlTouchesSniper(chkReplaceTerminal);

            this.DataContext = MainWindow.objMainWindow;
            PopulateMultilangual();
        }

        #region Public Function

        /// <summary>
        /// Loads every caption, tab header and grid column header through the multilanguage lookup.
        /// Any failure is swallowed, so the remaining captions keep their XAML values.
        /// </summary>
        protected void PopulateMultilangual()
        {
            try
            {
                this.Title = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_Title");
                btnBrowse.Content = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_btnBrowse");
                btnBack1.Content = clsFuncs.PopulateMultilangual("Back");
                button1.Content = btnBack1.Content;
                btnClose.Content = clsFuncs.PopulateMultilangual("Close");
                btnNext.Content = clsFuncs.PopulateMultilangual("Next");
                btnNext1.Content = clsFuncs.PopulateMultilangual("Next");

                Style headerStyle = this.FindResource("stlTabHeader") as Style;
                tabItem1.Header = PublicControl.Gen_BasicTabHeaderMenuItem(clsFuncs.PopulateMultilangual("wFCCMigrationWizard_tabItem1"), 150, 35, 14, headerStyle);
                tabItem2.Header = PublicControl.Gen_BasicTabHeaderMenuItem(clsFuncs.PopulateMultilangual("wFPMigrationWizard_tabItem2"), 150, 35, 14, headerStyle);
                tabItem3.Header = PublicControl.Gen_BasicTabHeaderMenuItem(clsFuncs.PopulateMultilangual("wFCCMigrationWizard_tabItem3"), 150, 35, 14, headerStyle);
                txtLastStatus.Text = clsFuncs.PopulateMultilangual("SearchPanel_NoRecord");

                textBlock6.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_textBlock6");
                textBlock7.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_textBlock7");
                textBlock5.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_textBlock5");
                tblNoteInline.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_tblNote");
                textBlock8.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_textBlock8");
                textBlock9.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_textBlock9");

                textBlock1.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_textBlock1");
                textBlock2.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_textBlock2");

                chkReplaceTerminal.Content = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_chkReplaceTerminal");
                chkReplaceUser.Content = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_chkReplaceUser");

                grcUserID.Header = clsFuncs.PopulateMultilangual("wFPMigrationWizard_grcUserID");
                grcName.Header = clsFuncs.PopulateMultilangual("Name");
                grcPassword.Header = clsFuncs.PopulateMultilangual("Password");
                grcCardNumber.Header = clsFuncs.PopulateMultilangual("CardNumber");
                grcSerialNo.Header = clsFuncs.PopulateMultilangual("SerialNumber");
                grcPrivilege.Header = clsFuncs.PopulateMultilangual("Privilege");
            }
            catch { }
        }

        /// <summary>
        /// Keeps the select-all header checkbox in step with the rows. It shows checked only when
        /// every row in the table is ticked, and it also updates bIsRowSelectedAll.
        /// </summary>
        protected void ChangeHeaderState()
        {
            try
            {
                DataTable dtUserData = grdDetail.ItemsSource as DataTable;
                if (dtUserData != null)
                {
                    // Pilih is added without a type, so it holds text and the filter compares
                    // against the text 'true'.
                    DataRow[] drResult = dtUserData.Select("Pilih = 'true'");
                    SetViewHeaderChecked(drResult.Length == dtUserData.Rows.Count);
                }
                // Commits any pending cell edit so the next read of the grid sees the latest tick.
                grdDetail.View.CommitEditing();
            }
            catch { }
        }

        /// <summary>
        /// Replaces the header template of the Select1 column with a new check editor in the given
        /// state. The editor is wired to CheckEditor_OnClick, and bIsRowSelectedAll is recorded so
        /// both stay consistent.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                grdDetail.Columns["Select1"].HeaderTemplate = PublicControl.CreateCheckEditorWithMouseUpEvent(status, new MouseButtonEventHandler(CheckEditor_OnClick));
                bIsRowSelectedAll = status;
            }
            catch { }
        }

        /// <summary>
        /// Builds the grid table from the Users database. Each row starts unticked, the password is
        /// shown as asterisks of the same length, and the numeric right is turned into privilege
        /// text. Returns false only if an exception is raised; an unreadable file yields an empty
        /// table and still returns true.
        /// </summary>
        protected bool DisplayUser()
        {
            try
            {
                iTotalUserCount = 0;
                DataTable dt = new DataTable();
                dt.Columns.Add("Pilih");
                dt.Columns.Add("UserID");
                dt.Columns.Add("Nama");
                dt.Columns.Add("Kata sandi");
                dt.Columns.Add("No. Kartu");
                dt.Columns.Add("Hak Akses");
                dt.Columns.Add("SerialNo");
                using (DataTable dtTemp = ReadFCCFile(sUserPath))
                {
                    prgImportUser.Value = 2;
                    DoEvents();
                    foreach (DataRow dr in dtTemp.Rows)
                    {
                        // Column order here must match the order of the dt.Columns.Add calls
                        // above. Example: a five-character password becomes "*****".
                        dt.Rows.Add(new object[] { false, dr["USERID"].ToString(), dr["USERNAME"].ToString(), new string('*', dr["USERPWD"].ToString().Length), dr["CARDNO"].ToString(), clsFuncs.ReturnStringPrivilegeByIntPrivilege(clsCommon.ToInt(dr["USERRIGHT"].ToString())), dr["SerialNo"].ToString() });
                        iTotalUserCount++;
                    }
                }
                // Setting the source to null first makes the grid rebind even if the same table
                // object were assigned again.
                grdDetail.ItemsSource = null;
                grdDetail.ItemsSource = dt;
                // A new list always starts with nothing ticked, so the header is reset to
                // unchecked.
                SetViewHeaderChecked(false);
                prgImportUser.Value = 3;
                DoEvents();
                return true;
            }
            catch (Exception exx)
            {
                MainWindow.ShowMessageBox(exx.Message, MessageBoxImage.Error);
            }
            return false;
        }

        #endregion

        #region Event

        /// <summary>
        /// Step one of the wizard. It unzips the archive, assigns the four database paths and fills
        /// the grid, moving prgImportUser through steps 0 to 4. It switches to the user tab only
        /// when DisplayUser succeeds.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (txtBrowse.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("wFCCMigrationWizard_txtError"), MessageBoxImage.Warning);                
                return;
            }
            try
            {
                this.Cursor = Cursors.Wait;
                prgImportUser.Visibility = Visibility.Visible;
                prgImportUser.Minimum = 0;
                prgImportUser.Maximum = 4;
                prgImportUser.DisplayFormatString = "0";
                prgImportUser.Value = 0;
                DoEvents();
                // Clears files left from an earlier extraction so that only this archive's
                // databases are scanned.
                DeleteUnzipFolder();
                ZipHelper zipper = new ZipHelper();
                if (!zipper.ExtractFilesFromZip(txtBrowse.Text, sTempFolderPath, "ZIP_PASSWORD_PLACEHOLDER"))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("wFCCMigrationWizard_txtErrorUnzip"), MessageBoxImage.Error);
                    return;
                }
                prgImportUser.Value = 1;
                DoEvents();
                // Searches all subfolders, keeping names that end in .accdb in any letter case. A
                // file is assigned by its name prefix (case-sensitive), and when several files
                // share a prefix the last one enumerated wins. Files with other prefixes are
                // ignored.
                foreach (var sFilePath in Directory.EnumerateFiles(sTempFolderPath, "*.accdb", SearchOption.AllDirectories).Where(s => s.EndsWith(".accdb", StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (File.Exists(sFilePath))
                    {
                        string sFullFileName = Path.GetFileName(sFilePath);
                        if (sFullFileName.StartsWith("Audit"))
                            sAudittrailPath = sFilePath;
                        else if (sFullFileName.StartsWith("Fingerprints"))
                            sFingerprintsPath = sFilePath;
                        else if (sFullFileName.StartsWith("Terminal"))
                            sTerminalPath = sFilePath;
                        else if (sFullFileName.StartsWith("Users"))
                            sUserPath = sFilePath;
                    }
                }

                if (DisplayUser())
                    tabControl1.SelectedIndex = 1;
                prgImportUser.Value = 4;
                DoEvents();
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the window stays on the first tab.
                clsFuncs.WriteErrorLog("File Construction", "Error Browsing File", "ExceptionMessage", ex.Message);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Step two. It checks that at least one row is ticked, then runs the migration with the
        /// input controls locked.
        /// </summary>
        private void btnNext1_Click(object sender, RoutedEventArgs e)
        {
            // DoEvents lets clicks through while a migration runs, so this flag stops a second
            // migration from starting inside the first.
            if (bIsMigrating) return;

            try
            {
                using (DataTable dt = grdDetail.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] drResult = dt.Select("Pilih = 'true'");
                        if (drResult.Length == 0)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("wFCCMigrationWizard_noUserSelected"), MessageBoxImage.Warning);
                            return;
                        }

                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("wFCCMigrationWizard_noData"), MessageBoxImage.Warning);
                        return;
                    }
                }
            }
            catch { }

            bIsMigrating = true;
            EnabledControl(false);
            MigrateTCMSv2();
            EnabledControl(true);
            bIsMigrating = false;
        }

        /// <summary>
        /// Lets the user pick a zip file. The path is only copied into the text box and is checked
        /// when Next is pressed.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = "Zip File(*.zip)|*.zip";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtBrowse.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Keyboard-assisted selection: the key held while releasing the mouse decides the action.
        /// With F8 or F10 the focused row's tick is toggled. With F9 or F11 every non-group row is
        /// unticked, and then exactly the grid-selected rows are ticked. Without a held key,
        /// nothing happens.
        /// </summary>
        private void grdDetail_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (sCurrPressedKey != "")
                {
                    // Begin/EndDataUpdate wrap the bulk changes so the grid refreshes once rather
                    // than for each cell.
                    grdDetail.BeginDataUpdate();
                    int handle = grdDetail.View.FocusedRowHandle;

                    int iCountSelect = 0;
                    bool b = clsCommon.ToBoolean(grdDetail.GetFocusedRowCellValue("Pilih"));
                    if (sCurrPressedKey == "F8" || sCurrPressedKey == "F10")
                    {
                        grdDetail.SetFocusedRowCellValue("Pilih", !b);
                    }
                    else if (sCurrPressedKey == "F9" || sCurrPressedKey == "F11")
                    {
                        for (int i = 0; i < grdDetail.VisibleRowCount; i++)
                        {
                            int visi = grdDetail.GetRowHandleByVisibleIndex(i);
                            if (!grdDetail.IsGroupRowHandle(visi))
                            {
                                grdDetail.SetCellValue(visi, "Pilih", false);
                            }
                        }
                        foreach (DataRowView row in grdDetail.SelectedItems)
                        {
                            row["Pilih"] = true;
                            iCountSelect++;
                        }
                    }
                    grdDetail.EndDataUpdate();
                    grdDetail.View.CommitEditing();
                    // Brings the header checkbox back in line with the new ticks.
                    ChangeHeaderState();
                }
            }
            catch { }
        }
        /// <summary>
        /// Handler for the header check editor. When it reports checked, every row is unticked and
        /// the grid selection is cleared. Otherwise every row is ticked and selected. The tick and
        /// selection states are kept matching, since F9/F11 rebuilds the ticks from the selection.
        /// </summary>
        private void CheckEditor_OnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit ceChecked = sender as CheckEdit;
                if (ceChecked.IsChecked == true)
                {
                    bIsRowSelectedAll = false;
                    SetRowSelectedAll(false);
                    grdDetail.UnselectAll();
                }
                else
                {
                    bIsRowSelectedAll = true;
                    SetRowSelectedAll(true);
                    grdDetail.SelectAll();
                }
                grdDetail.View.CommitEditing();
                grdDetail.Focus();
            }
            catch { }
        }
        /// <summary>
        /// Sets Pilih on every visible data row, skipping group rows. Rows hidden by a filter or a
        /// collapsed group are not visible, so they are not changed.
        /// </summary>
        private void SetRowSelectedAll(bool status)
        {
            grdDetail.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= grdDetail.VisibleRowCount - 1; i++)
                {
                    int visi = grdDetail.GetRowHandleByVisibleIndex(i);
                    if (!grdDetail.IsGroupRowHandle(visi))
                    {
                        grdDetail.SetCellValue(visi, "Pilih", status);
                    }
                }
            }
            catch { }
            finally { grdDetail.EndDataUpdate(); }
        }

        /// <summary>
        /// A single row tick can complete or break "all ticked", so the header is rechecked.
        /// </summary>
        private void CheckEdit_Click(object sender, RoutedEventArgs e)
        {
            ChangeHeaderState();
        }

        /// <summary>
        /// KeyDown and KeyUp track the held key for grdDetail_MouseUp. The value is the Key enum
        /// name, such as "F8".
        /// </summary>
        private void grdDetail_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            sCurrPressedKey = string.Empty;
        }

        private void grdDetail_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            sCurrPressedKey = e.Key.ToString();
        }

        /// <summary>
        /// Closing is refused while a migration is in progress. Otherwise the extracted files are
        /// removed.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (bIsMigrating)
                {
                    e.Cancel = true;
                    return;
                }
                DeleteUnzipFolder();
            }
            catch { }
        }
        
        /// <summary>
        /// Ignored during migration, so the user cannot leave the user tab while rows are being
        /// read.
        /// </summary>
        private void btnBack1_Click(object sender, RoutedEventArgs e)
        {
            if (bIsMigrating) return;
            tabControl1.SelectedIndex = 0;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnBack2_Click(object sender, RoutedEventArgs e)
        {
            tabControl1.SelectedIndex = 1;
        }

        /// <summary>
        /// Custom sort for the EmpTag column: shorter text sorts first, and text of equal length is
        /// compared normally. This gives numeric-looking values a natural order, for example "9"
        /// before "10" (length 1 versus 2), and "10" before "12".
        /// </summary>
        private void grcEmpTag_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "EmpTag")
            {
                e.Handled = true;
                string a = e.Value1.ToString();
                string b = e.Value2.ToString();
                if (a.Length > b.Length) e.Result = 1;
                else if (a.Length == b.Length) e.Result = System.Collections.Comparer.Default.Compare(a, b);
                else e.Result = -1;
            }
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Recursively deletes the extraction folder. Failures, such as a file still locked by the
        /// database provider, are ignored.
        /// </summary>
        private void DeleteUnzipFolder()
        {
            try
            {
                if (Directory.Exists(sTempFolderPath)) Directory.Delete(sTempFolderPath, true);
            }
            catch { }
        }

        /// <summary>
        /// Sets the migration bar to an absolute position and repaints it right away.
        /// </summary>
        private void MigrateSetProgressbarValue(double dValue)
        {
            prgMigrate.Value = dValue;
            DoEvents();
        }

        /// <summary>
        /// Synchronously queues an empty action on the application dispatcher at Background
        /// priority. The call returns only after pending higher-priority work such as rendering and
        /// input has been handled, which lets the UI repaint during long work on the UI thread.
        /// </summary>
        private void DoEvents()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(DispatchEmptyOperation));
        }

        private void DispatchEmptyOperation()
        { }

        #endregion

        #region Function

        /// <summary>
        /// Opens the database file through the OLE DB provider named in the connection string and
        /// loads the whole table named Data. On any failure it logs the error and returns an empty
        /// table, so callers always get a table, never null.
        /// </summary>
        protected DataTable ReadFCCFile(string sFile)
        {
            DataTable dt = null;
            try
            {
                using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + sFile.Trim() + ";Persist Security Info=False;"))
                {
                    using (OleDbCommand cmd = new OleDbCommand("SELECT * FROM Data", conn))
                    {
                        conn.Open();
                        dt = new DataTable();
                        dt.Load(cmd.ExecuteReader());
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("File Construction", "Error Reading File", "ExceptionMessage", ex.Message);
                dt = new DataTable();
            }
            return dt;
        }

        /// <summary>
        /// Runs the whole import in a fixed order on a 0 to 1000 progress scale: users with
        /// fingerprints (50 to about 250), then 300, devices (350, then 400 to 500), audit records
        /// (550 to 800) and raw-data processing (from 850). The last tab is shown whether or not an
        /// exception occurs, and txtLastStatus shows either the success text or the exception
        /// message.
        /// </summary>
        protected void MigrateTCMSv2()
        {
            bool bAuditData = false;
            try
            {
                sMsgBoxPublicShareCaption = string.Empty;
                this.Cursor = Cursors.Wait;
                prgMigrate.Visibility = Visibility.Visible;
                prgMigrate.Minimum = 0;
                prgMigrate.Maximum = 1000;
                prgMigrate.DisplayFormatString = "0";
                MigrateSetProgressbarValue(0);
                this.Cursor = Cursors.Wait;

                using (DataTable dtUsers = ReadFCCFile(sUserPath))
                {

                    prgMigrate.Value = 50;
                    DoEvents();
                    // The fingerprint table is read once and passed to every CreateNewUser call,
                    // which filters it per user.
                    using (DataTable dtFP = ReadFCCFile(sFingerprintsPath))
                    {
                        prgMigrate.Value = 50;
                        DoEvents();
                        // Spreads 200 points across the ticked users. Example: with 4 ticked
                        // users, each adds 50, so the bar moves from 50 to 250.
                        double dProgress = 200.0 / GetSelectedUserCount();
                        foreach (DataRow dr in dtUsers.Rows)
                        {
                            // Only rows ticked in the grid are imported; the Users database is
                            // read again here instead of using the grid copy.
                            if (IsUserSelected(dr["USERID"].ToString().Trim()))
                            {
                                CreateNewUser(dr, dtFP, chkReplaceUser.IsChecked.Value);
                                prgMigrate.Value += dProgress;
                                DoEvents();
                            }
                        }
                    }
                    MigrateSetProgressbarValue(300);
                }

                using (DataTable dtDevices = ReadFCCFile(sTerminalPath))
                {
                    MigrateSetProgressbarValue(350);
                    ProcessDevice(dtDevices);
                    MigrateSetProgressbarValue(500);
                }
                using (DataTable dtAudit = ReadFCCFile(sAudittrailPath))
                {
                    // Raw-data processing runs only when at least one audit row was read.
                    if (dtAudit.Rows.Count > 0)
                    {
                        ProcessAuditData(dtAudit);
                        bAuditData = true;
                    }
                }

                MigrateSetProgressbarValue(800);

                if (bAuditData)
                {
                    // this is really important for processing raw data into attendance logs
                    ProcessRawDataAttendance();
                }

                bMigrateSuccess = true;
                MigrateSetProgressbarValue(1000);
                txtLastStatus.Text = clsFuncs.PopulateMultilangual("wFCCMigrationWizard_txtLastStatus");

            }
            catch (Exception ex)
            {
                txtLastStatus.Text = ex.Message;
            }
            tabControl1.SelectedIndex = 2;
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Uses IsHitTestVisible rather than IsEnabled. The controls keep their normal look, but
        /// mouse clicks do not reach them during migration.
        /// </summary>
        protected void EnabledControl(bool enabled)
        {
            chkReplaceTerminal.IsHitTestVisible = enabled;
            chkReplaceUser.IsHitTestVisible = enabled;

            btnNext1.IsHitTestVisible = enabled;
            button1.IsHitTestVisible = enabled;
        }

        /// <summary>
        /// Imports one user row. An existing user, found by a non-empty name lookup, is changed
        /// only when bReplaceExistData is set; otherwise it is skipped entirely. A new user is
        /// inserted with a fixed creation date. Each written user gets a card log entry when a card
        /// number is present, plus fingerprints when the table has any rows, and is then passed to
        /// CountFPFaceUser. All exceptions are swallowed, so one bad row does not stop the loop.
        /// </summary>
        protected void CreateNewUser(DataRow dr, DataTable dtFP, bool bReplaceExistData)
        {
            string sUserID = string.Empty, sName = string.Empty, sCardNo = string.Empty;
            string sPassword = string.Empty, sPrivilege = string.Empty, sSerialNo = string.Empty;
            bool bIsFPFaceUser = false;
            DateTime dtDateTimeCreated = DateTime.MinValue;
            try
            {
                sUserID = dr["USERID"].ToString().Trim();
                // An empty name falls back to the user ID, so the stored name is never blank.
                sName = dr["USERNAME"].ToString().Trim() == "" ? sUserID : dr["USERNAME"].ToString().Trim();
                sCardNo = dr["CARDNO"].ToString().Trim();
                sPrivilege = dr["USERRIGHT"].ToString();
                sPassword = dr["USERPWD"].ToString();
                sSerialNo = dr["SerialNo"].ToString();
                dtDateTimeCreated = clsCommon.ToDateTime("2000-01-01");
                string sUsername = clsFuncs.GetUserNameByUserID(sUserID);
                if (sUsername != "")
                {
                    if (bReplaceExistData)
                    {
                        clsFuncs.FCCMigration_UpdateUser(sName, sUserID);
                        clsFuncs.FCCMigration_UpdateUserInfo(sName, sPassword, sCardNo, sPrivilege, sUserID);
                        if (sCardNo != "")
                        {
                            clsFuncs.SQLInsertCardLog(sUserID, sCardNo, string.Empty, DateTime.Now, 0);
                        }
                        if (dtFP.Rows.Count > 0)
                        {
                            // Existing templates are cleared first, and new ones are added only if
                            // that clearing reports success.
                            if (clsFuncs.Migration_ClearAllUserTemplate(sUserID))
                            {
                                InsertUserFingerprint(dtFP, sUserID, sSerialNo);
                            }
                        }
                        bIsFPFaceUser = true;
                    }
                }
                else
                {
                    
                    clsFuncs.FCCMigration_InsertUser(sUserID, sName, dtDateTimeCreated);
                    clsFuncs.FCCMigration_InsertUserInfo(new ObjUserInfo { sUserID = sUserID, sUsername = sName, sPassword = sPassword, sCardNo = sCardNo, iPrivilege = clsCommon.ToInt(sPrivilege) });
                    if (sCardNo != "")
                    {
                        clsFuncs.SQLInsertCardLog(sUserID, sCardNo, string.Empty, DateTime.Now, 0);
                    }
                    if (dtFP.Rows.Count > 0)
                    {
                        InsertUserFingerprint(dtFP, sUserID, sSerialNo);
                    }
                    bIsFPFaceUser = true;
                }
                if (bIsFPFaceUser) clsFuncs.CountFPFaceUser(sUserID);
            }
            catch { }
        }

        /// <summary>
        /// Inserts every non-empty template whose SerialNo and UserID match the user. The AlgVer
        /// text picks one of two insert routines, and rows with any other AlgVer are skipped. FPNo
        /// is passed as the finger index.
        /// </summary>
        protected void InsertUserFingerprint(DataTable dtFP, string sUserID, string sSerialNo)
        {
            string sFPData = string.Empty;
            string sFPDataBio = string.Empty;
            int iFingerID = 0;
            DataRow[] rows = dtFP.Select("SerialNo = '" + sSerialNo + "' AND UserID = '" + sUserID + "'");
            foreach (DataRow dr in rows)
            {
                sFPDataBio = dr["Template"].ToString().Trim();
                iFingerID = clsCommon.ToInt(dr["FPNo"]);
                if (sFPDataBio != "")
                {
                    if (dr["AlgVer"].ToString().Trim() == "ZKFinger VX9.0")
                    {
                        clsFuncs.InsertUserFP9(sUserID, sFPDataBio, iFingerID);
                    }
                    else if (dr["AlgVer"].ToString().Trim() == "ZKFinger VX10.0")
                    {
                        clsFuncs.InsertUserFP10(sUserID, sFPDataBio, iFingerID);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether a user ID is ticked in the grid. It returns true at once when select-all
        /// is active, and false when the grid table is missing or empty.
        /// </summary>
        protected bool IsUserSelected(string sUserID)
        {
            try
            {
                if (bIsRowSelectedAll) return true;
                using (DataTable dt = grdDetail.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] drResult = dt.Select("UserID = '" + sUserID + "' AND Pilih = true");
                        if (drResult.Length > 0)
                        {
                            drResult = null;
                            return true;
                        }
                        drResult = null;
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Counts ticked rows for the progress step. It returns iTotalUserCount when the grid table
        /// is missing or empty, or when an exception occurs.
        /// </summary>
        protected int GetSelectedUserCount()
        {
            try
            {
                using (DataTable dt = grdDetail.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] drResult = dt.Select("Pilih = true");
                        return drResult.Length;
                    }
                }
            }
            catch { }
            return iTotalUserCount;
        }

        /// <summary>
        /// Merges terminals into the device list by serial number (case-insensitive). A match keeps
        /// its ID and is updated only when chkReplaceTerminal is ticked; a serial with no match is
        /// inserted with fixed connection defaults. The devices advance the bar from 400 to 500;
        /// with 5 devices each adds 20.
        /// </summary>
        protected void ProcessDevice(DataTable dtDevices)
        {
            try
            {
                using (DataTable dtDevice = clsFuncs.GetAllDeviceInfo_TreeView())
                {
                    prgMigrate.Value = 400;
                    DoEvents();
                    
                    double dProgressValue = 100.0 / dtDevices.Rows.Count;
                    bool bFound = false;
                    string sDeviceID = "";
                    string sSerialNo, sIpAddress, sDeviceName, sDeviceModel;
                    foreach (DataRow dr in dtDevices.Rows)
                    {
                        sDeviceID = "";
                        sSerialNo = dr["SerialNumber"].ToString().Trim();
                        sDeviceName = dr["DeviceName"].ToString().Trim();
                        sIpAddress = dr["Address"].ToString().Trim();
                        sDeviceModel = dr["Version"].ToString().Trim();
                        // A blank name falls back to the serial number, and longer names are cut
                        // to 50 characters.
                        if (sDeviceName == "")
                            sDeviceName = sSerialNo;
                        else
                        {
                            if (sDeviceName.Length > 50) sDeviceName = sDeviceName.Substring(0, 50);
                        }
                        bFound = false;
                        foreach (DataRow drDevice in dtDevice.Rows)
                        {
                            if (sSerialNo.Equals(drDevice["SerialNo"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                bFound = true;
                                sDeviceID = drDevice["DeviceID"].ToString();
                                if (chkReplaceTerminal.IsChecked == true)
                                {
                                    clsFuncs.UpdateDeviceNetworkInfo(drDevice["DeviceID"].ToString(), sDeviceName, sIpAddress);
                                }
                                break;
                            }
                        }
                        if (!bFound)
                        {
                            long lDeviceID = clsFuncs.InsertDevice(sIpAddress, "", 4370, "admin", "admin", sDeviceName, 0, DateTime.Now.ToString(clsCommon.DateFormatOdbc), sDeviceModel, 0, sSerialNo);
                            // An insert that returns 0 leaves sDeviceID empty, which skips the
                            // activation step below.
                            if (lDeviceID != 0)
                            {
                                sDeviceID = lDeviceID.ToString();
                                clsFuncs.InsertDeviceStatus(lDeviceID, 0);
                            }
                        }
                        // The activation key is copied only when the source marks the terminal
                        // Activated, the target device has no activation code yet, and the key is
                        // three dash-separated groups of exactly four characters. Example:
                        // "ABCD-1234-EFGH" is accepted, while "ABCD-1234" (two groups) and
                        // "ABC-1234-EFGH" (a three-character group) are skipped.
                        if (dr["Device_ActiveKey"].ToString().Trim().Equals("Activated", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string sDeviceActivationKey = dr["ProdKey"].ToString().Trim();
                            if (sDeviceActivationKey != "" && sDeviceID != "" && sDeviceID != "-1")
                            {
                                DataTable dt = clsFuncs.GetDeviceActivationInfo(sDeviceID);
                                if (dt.Rows.Count > 0 && dt.Rows[0]["ActivationCode"].ToString().Trim() == "")
                                {
                                    string[] sSplit = sDeviceActivationKey.Split('-');
                                    if (sSplit.Length == 3)
                                    {
                                        if (sSplit[0].Length == 4 && sSplit[1].Length == 4 && sSplit[2].Length == 4)
                                        {
                                            clsFuncs.InsertDeviceActivationKey(clsCommon.ToInt(sDeviceID), sDeviceActivationKey);
                                        }
                                    }
                                }
                            }
                        }
                        prgMigrate.Value += dProgressValue;
                        DoEvents();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Imports audit rows that have an in/out status and whose stored aud_chk_sum equals the
        /// checksum recomputed from timestamp, status and card number. Other rows are skipped but
        /// still advance the bar. The records fill 550 to 800: 1000 rows add 0.25 each. PostgreSQL
        /// gets batched multi-row inserts, and other databases get one create call per row.
        /// </summary>
        protected void ProcessAuditData(DataTable dtAudit)
        {
            try
            {
                prgMigrate.Value = 550;
                DoEvents();
                double dProgressValue = 250.0 / dtAudit.Rows.Count;
                if (SystemSettings.Database == DatabaseType.PostgreSQL)
                {
                    string sCmdAudImport = "INSERT INTO auddata(cardno, inoutst, pistamp, attst, tmid, presence, aud_chk_sum) VALUES";
                    string sCmdRawImport = "INSERT INTO RawData(UserID, TA_InOut, TimeStamp, TA_Status, DeviceID, TA_Presence) VALUES";
                    StringBuilder sbAudData = new StringBuilder();
                    StringBuilder sbRawData = new StringBuilder();
                    int iBatchJob = 0;
                    foreach (DataRow dr in dtAudit.Rows)
                    {
                        string sIOS = dr["inoutst"].ToString().Trim();
                        if (sIOS != "")
                        {
                            string sCardNumber = dr["cardno"].ToString().Trim();
                            string sDeviceID = clsCommon.ToInt(dr["tmid"]).ToString();
                            string sAuditVerificationNumber = clsCommon.ToInt(dr["aud_ver_num"]).ToString();
                            string sAttStatus = clsCommon.ToInt(dr["attst"]).ToString();
                            // Any status other than the exact text "In" is stored as Out.
                            string sPresence = sIOS == "In" ? clsCommon.sPresence_In : clsCommon.sPresence_Out;
                            DateTime dtDateTimeCreated = Convert.ToDateTime(dr["pistamp"].ToString().Trim());
                            string sAuditCheckSum = AttendanceAlgorithm.AuditData_GetCheckSum(dtDateTimeCreated, sIOS, sCardNumber, clsCommon.sAuditVerificationNumber);
                            if (sAuditCheckSum == dr["aud_chk_sum"].ToString().Trim())
                            {
                                string dtJoin = dtDateTimeCreated.ToString(clsCommon.DateFormatOdbc);
                                // Text values have single quotes doubled because they are embedded
                                // directly in the SQL literal. The numeric fields pass through
                                // ToInt and are written unquoted.
                                string sCardNumberSql = sCardNumber.Replace("'", "''");
                                string sIOSSql = sIOS.Replace("'", "''");
                                // Each tuple ends with a comma; RemoveLastChar strips the final
                                // one before a batch is sent.
                                sbAudData.Append($"('{sCardNumberSql}', '{sIOSSql}', '{dtJoin}', {sAttStatus}, {sDeviceID}, '{sPresence}', '{sAuditCheckSum}'),");
                                sbRawData.Append($"('{sCardNumberSql}', '{sIOSSql}', '{dtJoin}', {sAttStatus}, {sDeviceID}, '{sPresence}'),");
                            }
                        }
                        // The counter includes skipped rows, so a batch is sent every 2500 source
                        // rows, not every 2500 inserted rows.
                        iBatchJob++;
                        if (iBatchJob == 2500)
                        {
                            clsCommon.SQLUpdateCommand($"{sCmdAudImport}{clsCommon.RemoveLastChar(sbAudData.ToString(), 1)};");
                            clsCommon.SQLUpdateCommand($"{sCmdRawImport}{clsCommon.RemoveLastChar(sbRawData.ToString(), 1)};");
                            iBatchJob = 0;
                            sbRawData.Clear();
                            sbAudData.Clear();
                        }
                        prgMigrate.Value += dProgressValue;
                        DoEvents();
                    }
                    // Sends the remaining rows after the loop, when the row count is not a
                    // multiple of 2500.
                    if (iBatchJob != 0)
                    {
                        clsCommon.SQLUpdateCommand($"{sCmdAudImport}{clsCommon.RemoveLastChar(sbAudData.ToString(), 1)};");
                        clsCommon.SQLUpdateCommand($"{sCmdRawImport}{clsCommon.RemoveLastChar(sbRawData.ToString(), 1)};");
                    }
                }
                else {
                    foreach (DataRow dr in dtAudit.Rows)
                    {
                        string sIOS = dr["inoutst"].ToString().Trim();
                        if (sIOS != "")
                        {
                            string sCardNumber = dr["cardno"].ToString().Trim();
                            string sDeviceID = clsCommon.ToInt(dr["tmid"]).ToString();
                            string sAuditVerificationNumber = clsCommon.ToInt(dr["aud_ver_num"]).ToString();
                            string sAttStatus = clsCommon.ToInt(dr["attst"]).ToString();
                            string sPresence = sIOS == "In" ? clsCommon.sPresence_In : clsCommon.sPresence_Out;
                            DateTime dtDateTimeCreated = Convert.ToDateTime(dr["pistamp"].ToString().Trim());
                            string sAuditCheckSum = AttendanceAlgorithm.AuditData_GetCheckSum(dtDateTimeCreated, sIOS, sCardNumber, clsCommon.sAuditVerificationNumber);
                            if (sAuditCheckSum == dr["aud_chk_sum"].ToString().Trim())
                            {
                                // The device transaction log is written only when creating the
                                // audit record succeeds. This branch passes the row's own
                                // aud_ver_num, while the checksum above uses
                                // clsCommon.sAuditVerificationNumber.
                                if (clsSQL.AuditData_Create(sCardNumber, sIOS, sAuditVerificationNumber, dtDateTimeCreated.ToString(clsCommon.DateFormatOdbc), sAttStatus, sDeviceID, sPresence, sAuditCheckSum, "0"))
                                {
                                    clsFuncs.InsertDeviceTransactionLog(sCardNumber, sIOS, clsCommon.ToInt(sAuditVerificationNumber), dtDateTimeCreated.ToString(clsCommon.DateFormatOdbc), clsCommon.ToInt(sAttStatus), clsCommon.ToInt(sDeviceID), sPresence, 0);
                                }
                            }
                        }
                        prgMigrate.Value += dProgressValue;
                        DoEvents();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts the raw-data processor with IsWindowService false and Init(150, 850), then polls
        /// it. While IsProcessing is true, the bar mirrors its ProgressBarValue, the UI is pumped,
        /// and the UI thread sleeps 500 ms between polls. DisposeObject is called only after the
        /// loop ends normally.
        /// </summary>
        protected void ProcessRawDataAttendance()
        {
            try
            {
                ProcessAuditDataManagement InsertAudit = new ProcessAuditDataManagement();
                InsertAudit.IsWindowService = false;
                InsertAudit.Init(150, 850);
                MigrateSetProgressbarValue(850);
                InsertAudit.Start();

                while (InsertAudit.IsProcessing)
                {
                    prgMigrate.Value = InsertAudit.ProgressBarValue;
                    DoEvents();
                    Thread.Sleep(500);


                }
                InsertAudit.DisposeObject();

            }
            catch { }

        }

        #endregion

    }
}
