/*
 * Moves data from a Webster database into this application through a tabbed wizard window. The
 * login tab builds a connection string from the host, user name and password, tests it, and
 * unlocks the other tabs only when the test passes. The selection tab fetches terminals, employees
 * or transaction logs with that string into DataTable fields and binds them to grids. Header and
 * row check boxes keep the hasTerminalSelection and hasUserSelection flags current. The download
 * button reads those flags and tables and hands the chosen rows to the AppLib.Data.Function sync
 * and insert calls, so login, then fetch, then select must come before download.
 */
using Ingress.Helpers;
namespace Ingress {
    
    public partial class wWebsterMigrationWizard : DevExpress.Xpf.Core.DXWindow {
        
        /// <summary>
        /// Starts true and turns false only after btnGetTransaction_Click loads rows; while true
        /// the download button stays disabled on the transaction sub-tab and the transaction branch
        /// of btnDonwload_Click does nothing.
        /// </summary>
        private bool isTransactionListEmpty;
        
        /// <summary>
        /// Set by LoadTerminalList: false whenever the fetch returns a table, even one with zero
        /// rows, and true only when the fetch returns null.
        /// </summary>
        private bool isTerminalListEmpty;
        
        /// <summary>
        /// Set by btnGetEmpList_Click: false only when the fetch returns at least one row.
        /// </summary>
        private bool isEmployeeListEmpty;
        
        /// <summary>
        /// When true, IsDeviceSelected returns true for any serial number without looking at the
        /// grid's table.
        /// </summary>
        private bool skipTerminalSelectionCheck;
        
        /// <summary>
        /// When true, IsUserSelected returns true for any user id without looking at the grid's
        /// table; EmployeeHeaderCheck_MouseDown sets it when it clears every row.
        /// </summary>
        private bool skipUserSelectionCheck;
        
        /// <summary>
        /// Result of the last connection test in btnLogin_Click.
        /// </summary>
        private bool isConnected;
        
        /// <summary>
        /// Gates the terminal branch of btnDonwload_Click; it is refreshed by SelectCheckBox_Click
        /// through SetViewFlag and by the terminal header check box.
        /// </summary>
        private bool hasTerminalSelection;
        
        /// <summary>
        /// Gates the employee branch of btnDonwload_Click; it is refreshed by SelectCheckBox_Click
        /// through SetViewFlag and by the employee header check box.
        /// </summary>
        private bool hasUserSelection;
        
        /// <summary>
        /// Exposed through MigrateSuccess; nothing in this class sets it back to false after the
        /// constructor.
        /// </summary>
        private bool migrateSuccess;
        
        /// <summary>
        /// Empty until btnLogin_Click builds it, even if that login fails; every Webster fetch and
        /// the fingerprint lookups pass this value.
        /// </summary>
        private string websterConnectionString;
        
        /// <summary>
        /// Replaced with a new table on each employee fetch; the employee branch of
        /// btnDonwload_Click migrates rows from this table, not from the grid.
        /// </summary>
        private System.Data.DataTable userTable;

        /// <summary>
        /// The same instance is cleared and refilled on each terminal fetch and bound to the
        /// terminal grid, so the grid's ItemsSource and this field refer to one table.
        /// </summary>
        private System.Data.DataTable terminalTable;

        /// <summary>
        /// Holds the last non-empty transaction fetch; the transaction download inserts this whole
        /// table.
        /// </summary>
        private System.Data.DataTable transactionTable;

        /// <summary>
        /// Fingerprint table fetched for the selected users just before user migration; it is
        /// passed to every SyncWebsterUserIntoIngress call.
        /// </summary>
        private System.Data.DataTable userFpTable1;

        /// <summary>
        /// Second fingerprint table, fetched the same way as userFpTable1 but with a different
        /// query argument.
        /// </summary>
        private System.Data.DataTable userFpTable2;
        
        public wWebsterMigrationWizard() {
            this.isTransactionListEmpty = true;
            this.isTerminalListEmpty = true;
            this.isEmployeeListEmpty = true;
            this.skipTerminalSelectionCheck = false;
            this.skipUserSelectionCheck = false;
            this.isConnected = false;
            this.hasTerminalSelection = false;
            this.hasUserSelection = false;
            this.migrateSuccess = false;
            this.websterConnectionString = string.Empty;
            this.userTable = new System.Data.DataTable();
            this.terminalTable = new System.Data.DataTable();
            this.transactionTable = new System.Data.DataTable();
            this.userFpTable1 = new System.Data.DataTable();
            this.userFpTable2 = new System.Data.DataTable();
            // Must run before any line that touches the named controls, since InitializeComponent
            // is what creates them.
            this.InitializeComponent();
            UiHelpers.ThemeHelper.ApplyWindowTheme(this);
            // Binds to the main window's shared instance; LoadDefault assigns the same value
            // again.
            this.DataContext = MainWindow.objMainWindow;
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this.tabControl1, EncodedStrings.StringTable.Get(47120));
            UiHelpers.ThemeHelper.ApplyControlTheme(this.grdControlTerminalList);
            UiHelpers.ThemeHelper.ApplyControlTheme(this.grdEmployeeList);
            UiHelpers.ThemeHelper.ApplyControlTheme(this.grdTransactionLogList);
            UiHelpers.ThemeHelper.ApplyControlTheme(this.btnGetTerminalList);
            // Installs unchecked header check boxes on both grids, employee first (false) and then
            // terminal (true), so each header has its mouse-down handler attached before any data
            // loads.
            this.SetViewHeaderChecked(false, false);
            this.SetViewHeaderChecked(false, true);
            this.PopulateMultilangual();
            // Disables the data tabs and fills the login fields from stored settings, so stored
            // settings must be readable when the window is built.
            this.LoadDefault();
            // Recolours the info and label text only for this software type; other types keep the
            // colours from XAML.
            if ((AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Ingress)) {
                this.textBlockInfo1.Foreground = System.Windows.Media.Brushes.Yellow;
                this.textBlockInfo2.Foreground = System.Windows.Media.Brushes.Yellow;
                this.textBlockInfo3.Foreground = System.Windows.Media.Brushes.White;
                this.textBlockinfo4.Foreground = System.Windows.Media.Brushes.White;
                this.textBlockInfo5.Foreground = System.Windows.Media.Brushes.White;
                this.textBlockInfo6.Foreground = System.Windows.Media.Brushes.White;
                this.tblStatusLbl.Foreground = System.Windows.Media.Brushes.White;
                this.tblDbHost.Foreground = System.Windows.Media.Brushes.White;
                this.tblUsername.Foreground = System.Windows.Media.Brushes.White;
                this.tblPassword.Foreground = System.Windows.Media.Brushes.White;
                this.tblPart2.Foreground = System.Windows.Media.Brushes.White;
                this.tblCheckBox.Foreground = System.Windows.Media.Brushes.White;
                this.chkReplaceTerminal.Foreground = System.Windows.Media.Brushes.White;
                this.chkReplaceUser.Foreground = System.Windows.Media.Brushes.White;
            }
        }
        
        protected void LoadUI() {
        }
        
        /// <summary>
        /// Leaves tabItem2 and tabItem3 disabled until btnLogin_Click gets a successful connection
        /// test and enables them.
        /// </summary>
        protected void LoadDefault() {
            this.DataContext = MainWindow.objMainWindow;
            this.tabItem2.IsEnabled = false;
            this.tabItem3.IsEnabled = false;
            this.LoadWebsterInfo();
            // Presets the date range to the current month's first and last day for the range mode
            // of btnGetTransaction_Click.
            this.DateStart.DisplayDate_FirstDayOfMonth();
            this.DateEnd.DisplayDate_LastDayOfMonth();
        }
        
        /// <summary>
        /// Reads the first row of the stored Webster login table into the login fields, the include
        /// check box and the last transaction id. It expects at least one row; with none, Rows[0]
        /// throws, and because nothing here catches it, construction of the window fails.
        /// </summary>
        protected void LoadWebsterInfo() {
            using (System.Data.DataTable websterLogin = AppLib.Data.Function.GetWebsterLogin()) {
                System.Data.DataRow row = websterLogin.Rows[0];
                this.txtIp.Text = row[EncodedStrings.StringTable.Get(47132)].ToString();
                this.txtUsername.Text = row[EncodedStrings.StringTable.Get(47152)].ToString();
                this.txtPassword.Text = row[EncodedStrings.StringTable.Get(47172)].ToString();
                // The stored value is text, so it goes through clsCommon.ToBoolean before becoming
                // the check box state.
                this.chkIncludeWebsterDb.IsChecked = new System.Nullable<bool>(AppLib.lib.clsCommon.ToBoolean(row[EncodedStrings.StringTable.Get(47192)].ToString()));
                this.txtTxnId.Text = row[EncodedStrings.StringTable.Get(47246)].ToString();
            }
        }
        
        /// <summary>
        /// Sets every caption, header and tooltip-free label from the language lookup. The whole
        /// body sits in one try with an empty catch, so if any line throws, every later caption
        /// keeps its XAML text and the two Focusable settings near the end are skipped.
        /// </summary>
        protected void PopulateMultilangual() {
            try {
                System.Windows.Style flatstyle = (this.FindResource(EncodedStrings.StringTable.Get(47284)) as System.Windows.Style);
                // Each top-level tab header is built with width 150, height 35 and font size 14
                // using the style found above; if that resource is missing, flatstyle is null and
                // is passed on as is.
                this.tabItem1.Header = UiHelpers.ThemeHelper.CreateTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47310)), 150, 35, 14, flatstyle);
                this.tabItem2.Header = UiHelpers.ThemeHelper.CreateTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47338)), 150, 35, 14, flatstyle);
                this.tabItem3.Header = UiHelpers.ThemeHelper.CreateTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47362)), 150, 35, 14, flatstyle);
                this.TabItemEmployee.Header = UiHelpers.ThemeHelper.CreateSubTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47374)), 150);
                this.TabItemTerminals.Header = UiHelpers.ThemeHelper.CreateSubTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47414)), 150);
                this.TabItemTransaction.Header = UiHelpers.ThemeHelper.CreateSubTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47452)), 150);
                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47486));
                this.textBlockInfo1.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47534));
                this.textBlockInfo2.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47568));
                this.textBlockInfo3.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47602));
                this.textBlockinfo4.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47636));
                this.textBlockInfo5.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47670));
                this.textBlockInfo6.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47704));
                this.tblStatusLbl.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47738));
                this.tblDbHost.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47754));
                this.tblUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47776));
                this.tblPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47806));
                this.btnLogin.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47836));
                this.grcEmpID.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47852));
                this.grcEmpName.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47870));
                this.grcEmpNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47882));
                this.grcPassword.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47906));
                this.grcPrivilege.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47926));
                this.grcDeviceID.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47948));
                this.grcModel.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47968));
                this.grcSerialNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(47984));
                this.grcIpAddress.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48004));
                this.grcSerialNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48026));
                this.grcTxnLogID.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48046));
                this.grcTxnEmpId.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48056));
                this.grcTxnEmployeeName.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48074));
                this.grcTxnSerialNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48086));
                this.grcTxnLogTime.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48106));
                this.grcTxnWorkcode.Header = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48134));
                this.tblEmpid.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48154));
                this.tblSerialNo.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48172));
                this.rNewTxn.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48192));
                this.rViewFrom.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48258));
                this.btnGetTerminalList.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48278));
                this.btnGetEmpList.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48312));
                this.btnGetTransaction.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48338));
                this.chkIncludeWebsterDb.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48370));
                this.chkReplaceTerminal.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48404));
                this.chkReplaceUser.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48420));
                this.tblCheckBox.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48432));
                // These filter boxes start unfocusable; txtEmpId_MouseDown and
                // txtSerialNo_MouseDown make them focusable once clicked.
                this.txtEmpId.Focusable = false;
                this.txtSerialNo.Focusable = false;
                this.tblPart2.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(48490));
            } catch {
            }
        }
        
        /// <summary>
        /// Returns a list of ids from the employee grid's rows whose check column matches a fixed
        /// value, each id wrapped in fixed prefix and suffix strings and the final character
        /// trimmed. It returns an empty string when every row matches, when the grid has no table
        /// or rows, or when reading it throws. For example, with 5 rows and 2 matching, the two
        /// wrapped ids are joined and one trailing character is removed; with 5 of 5 matching the
        /// result is "", which btnDonwload_Click treats as "migrate every row".
        /// </summary>
        protected string GetAllSelectedUserGrid() {
            string strFData = string.Empty;
            int iCount = 0;
            try {
                using (System.Data.DataTable dt = (this.grdEmployeeList.ItemsSource as System.Data.DataTable)) {
                    if (((dt != null) 
                                && (dt.Rows.Count > 0))) {
                        foreach (System.Data.DataRow dr in dt.Rows) {
                            if ((dr[EncodedStrings.StringTable.Get(48538)].ToString() == EncodedStrings.StringTable.Get(48552))) {
                                strFData = (strFData + EncodedStrings.StringTable.Get(48564) 
                                            + (dr[EncodedStrings.StringTable.Get(48570)].ToString() + EncodedStrings.StringTable.Get(48586)));
                                iCount = (iCount + 1);
                            }
                        }
                        // If every row matched, the list is dropped in favour of "" so the caller
                        // takes all rows without a filter.
                        if ((iCount == dt.Rows.Count)) {
                            strFData = "";
                        }
                        else {
                            // Trims the single trailing character left after the last wrapped id.
                            strFData = AppLib.lib.clsCommon.RemoveLastChar(strFData, 1);
                        }
                    }
                    return strFData;
                }
            }
            catch {
            }
            return "";
        }
        
        /// <summary>
        /// Walks the visible rows of the grid, skipping group rows, and counts checked and
        /// unchecked ones; a checked row also gets true written into a second column and the edit
        /// committed. It returns false only when every visible row is unchecked and there is at
        /// least one, otherwise true. For example, 4 rows with 0 checked gives iUnCheck 4 and
        /// returns false; 4 rows with 1 checked returns true; an empty grid returns true. The
        /// header check box is shown checked only when all visible rows are checked and there is at
        /// least one.
        /// </summary>
        protected bool SetViewFlag(DevExpress.Xpf.Grid.GridControl gridControl1, bool isTerminalList) {
            int iCheck = 0;
            int iUnCheck = 0;
            bool flag = false;
            try {
                int i = 0;
                // VisibleRowCount includes group rows, which are skipped below, so with grouping
                // the counts can fall short of VisibleRowCount and the all-checked and
                // all-unchecked tests then fail.
                for (i = 0; (i <= (gridControl1.VisibleRowCount - 1)); i = (i + 1)) {
                    int RowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if ((gridControl1.IsGroupRowHandle(RowHandle) == false)) {
                        bool blnChecked = AppLib.lib.clsCommon.ToBoolean(gridControl1.GetCellValue(RowHandle, EncodedStrings.StringTable.Get(48594)));
                        if ((blnChecked == true)) {
                            iCheck = (iCheck + 1);
                            gridControl1.SetCellValue(RowHandle, EncodedStrings.StringTable.Get(48608), true);
                            gridControl1.View.CommitEditing();
                        }
                        else {
                            iUnCheck = (iUnCheck + 1);
                        }
                    }
                }
                if ((iUnCheck == gridControl1.VisibleRowCount 
                            && (iUnCheck != 0))) {
                    flag = false;
                }
                else {
                    flag = true;
                }
                if ((iCheck == gridControl1.VisibleRowCount 
                            && (iCheck != 0))) {
                    this.SetViewHeaderChecked(true, isTerminalList);
                }
                else {
                    this.SetViewHeaderChecked(false, isTerminalList);
                }
                return flag;
            }
            catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, EncodedStrings.StringTable.Get(48622), EncodedStrings.StringTable.Get(48700), ex.ToString());
                // On any error the selection is reported as empty, which blocks the matching
                // download branch.
                return false;
            }
        }
        
        /// <summary>
        /// Replaces column 0's header template with a new check box in the given state, wiring the
        /// employee or terminal mouse-down handler by isTerminalList. The header state is set only
        /// by rebuilding the template, not by changing an existing check box.
        /// </summary>
        protected void SetViewHeaderChecked(bool status, bool isTerminalList) {
            try {
                if ((isTerminalList == false)) {
                    this.grdEmployeeList.Columns[0].HeaderTemplate = UiHelpers.ThemeHelper.CreateCheckHeaderTemplate(status, new System.Windows.Input.MouseButtonEventHandler(this.EmployeeHeaderCheck_MouseDown));
                }
                else {
                    this.grdControlTerminalList.Columns[0].HeaderTemplate = UiHelpers.ThemeHelper.CreateCheckHeaderTemplate(status, new System.Windows.Input.MouseButtonEventHandler(this.TerminalHeaderCheck_MouseDown));
                }
            }
            catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, EncodedStrings.StringTable.Get(48766), EncodedStrings.StringTable.Get(48862), ex.ToString());
            }
        }
        
        /// <summary>
        /// Does the same as SetViewHeaderChecked with isTerminalList true.
        /// </summary>
        protected void SetTerminalViewHeaderChecked(bool status) {
            try {
                this.grdControlTerminalList.Columns[0].HeaderTemplate = UiHelpers.ThemeHelper.CreateCheckHeaderTemplate(status, new System.Windows.Input.MouseButtonEventHandler(this.TerminalHeaderCheck_MouseDown));
            }
            catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, EncodedStrings.StringTable.Get(48934), EncodedStrings.StringTable.Get(49030), ex.ToString());
            }
        }
        
        /// <summary>
        /// Writes the same check value into every visible non-group row. BeginDataUpdate and
        /// EndDataUpdate bracket the loop so the grid refreshes once, and the finally block keeps
        /// them paired whatever the loop does.
        /// </summary>
        private void SetAllRowsChecked(bool isChecked, DevExpress.Xpf.Grid.GridControl grid) {
            grid.BeginDataUpdate();
            try {
                try {
                    int i = 0;
                    for (i = 0; (i <= (grid.VisibleRowCount - 1)); i = (i + 1)) {
                        int RowHandle = grid.GetRowHandleByVisibleIndex(i);
                        if ((grid.IsGroupRowHandle(RowHandle) == false)) {
                            grid.SetCellValue(RowHandle, EncodedStrings.StringTable.Get(49102), isChecked);
                        }
                    }
                }
                catch (System.Exception ex) {
                    AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, EncodedStrings.StringTable.Get(49116), EncodedStrings.StringTable.Get(49204), ex.ToString());
                }
            }
            finally {
                grid.EndDataUpdate();
            }
        }
        
        /// <summary>
        /// Returns true if the employee grid's table has a row matching a filter built by placing
        /// sUserID between two fixed strings. It returns false for a missing or empty table or when
        /// Select throws, for example on an id that breaks the filter syntax.
        /// </summary>
        protected bool IsUserSelected(string sUserID) {
            try {
                if (this.skipUserSelectionCheck) {
                    return true;
                }
                using (System.Data.DataTable dt = (this.grdEmployeeList.ItemsSource as System.Data.DataTable)) {
                    if (((dt != null) 
                                && (dt.Rows.Count > 0))) {
                        System.Data.DataRow[] drs = dt.Select(EncodedStrings.StringTable.Get(49244) 
                                        + (sUserID + EncodedStrings.StringTable.Get(49264)));
                        if ((drs.Length != 0)) {
                            drs = null;
                            return true;
                        }
                        drs = null;
                    }
                }
            }
            catch {
            }
            return false;
        }
        
        /// <summary>
        /// Returns true if the terminal grid's table has a row matching a filter built around
        /// sDeviceSerialno; a missing or empty table or a Select error gives false. The download
        /// loop passes the trimmed serial column of each terminalTable row, which is the same table
        /// the grid shows.
        /// </summary>
        protected bool IsDeviceSelected(string sDeviceSerialno) {
            try {
                if (this.skipTerminalSelectionCheck) {
                    return true;
                }
                using (System.Data.DataTable dt = (this.grdControlTerminalList.ItemsSource as System.Data.DataTable)) {
                    if (((dt != null) 
                                && (dt.Rows.Count > 0))) {
                        System.Data.DataRow[] drs = dt.Select(EncodedStrings.StringTable.Get(49304) 
                                        + (sDeviceSerialno + EncodedStrings.StringTable.Get(49328)));
                        if ((drs.Length != 0)) {
                            drs = null;
                            return true;
                        }
                        return false;
                    }
                }
            }
            catch {
                return false;
            }
            return false;
        }
        
        protected void EnableDownloadButton(bool bEnabled) {
            try {
                this.btnDonwload.IsEnabled = bEnabled;
            }
            catch {
            }
        }
        
        /// <summary>
        /// Treats an already checked header as a request to clear all rows and an unchecked one as
        /// a request to check them all, updating the row values, the grid's selection and
        /// hasUserSelection to match. Clearing also sets skipUserSelectionCheck, so IsUserSelected
        /// then returns true for any id. If sender is not a CheckEdit, checkEdit1 is null and the
        /// resulting exception is logged.
        /// </summary>
        private void EmployeeHeaderCheck_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            try {
                DevExpress.Xpf.Editors.CheckEdit checkEdit1 = (sender as DevExpress.Xpf.Editors.CheckEdit);
                if (checkEdit1.IsChecked == true) {
                    this.skipUserSelectionCheck = true;
                    this.SetAllRowsChecked(false, this.grdEmployeeList);
                    this.grdEmployeeList.UnselectAll();
                    this.hasUserSelection = false;
                }
                else {
                    this.skipUserSelectionCheck = false;
                    this.hasUserSelection = true;
                    this.SetAllRowsChecked(true, this.grdEmployeeList);
                    this.grdEmployeeList.SelectAll();
                }
                // Commits the values written by SetAllRowsChecked so the bound table holds them
                // before any download reads it.
                this.grdEmployeeList.View.CommitEditing();
                this.grdEmployeeList.Focus();
            }
            catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, EncodedStrings.StringTable.Get(49368), EncodedStrings.StringTable.Get(49510), ex.ToString());
            }
        }
        
        /// <summary>
        /// Mirrors the employee header handler for the terminal grid.
        /// </summary>
        private void TerminalHeaderCheck_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            try {
                DevExpress.Xpf.Editors.CheckEdit checkEdit1 = (sender as DevExpress.Xpf.Editors.CheckEdit);
                // Same toggle as the employee header. Clearing all rows resets
                // skipTerminalSelectionCheck, so IsDeviceSelected filters by the checked rows.
                if (checkEdit1.IsChecked == true) {
                    this.skipTerminalSelectionCheck = false;
                    this.hasTerminalSelection = false;
                    this.SetAllRowsChecked(false, this.grdControlTerminalList);
                    this.grdControlTerminalList.UnselectAll();
                }
                else {
                    this.skipTerminalSelectionCheck = false;
                    this.hasTerminalSelection = true;
                    this.SetAllRowsChecked(true, this.grdControlTerminalList);
                    this.grdControlTerminalList.SelectAll();
                }
                this.grdControlTerminalList.View.CommitEditing();
                this.grdControlTerminalList.Focus();
            }
            catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, EncodedStrings.StringTable.Get(49576), EncodedStrings.StringTable.Get(49718), ex.ToString());
            }
        }
        
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
        }
        
        /// <summary>
        /// Recomputes the selection flag only for the grid on the current sub-tab, where index 0 is
        /// terminals and 1 is employees; clicks on any other index change nothing.
        /// </summary>
        private void SelectCheckBox_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                if ((this.tabControlSelectInfo.SelectedIndex == 0)) {
                    this.hasTerminalSelection = this.SetViewFlag(this.grdControlTerminalList, true);
                }
                else if ((this.tabControlSelectInfo.SelectedIndex == 1)) {
                    this.hasUserSelection = this.SetViewFlag(this.grdEmployeeList, false);
                }
            }
            catch {
            }
        }
        
        /// <summary>
        /// Relabels the download button for the chosen sub-tab. Terminals and employees always
        /// enable it, while the transaction tab enables it only once a fetch has loaded rows.
        /// </summary>
        private void tabControlSelectInfo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            try {
                if ((this.tabControlSelectInfo.SelectedIndex == 0)) {
                    this.btnDonwload.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(49784));
                    this.btnDonwload.IsEnabled = true;
                }
                else if ((this.tabControlSelectInfo.SelectedIndex == 1)) {
                    this.btnDonwload.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(49812));
                    this.btnDonwload.IsEnabled = true;
                }
                else if ((this.tabControlSelectInfo.SelectedIndex == 2)) {
                    this.btnDonwload.Content = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(49836));
                    if ((this.isTransactionListEmpty == true)) {
                        this.btnDonwload.IsEnabled = false;
                    }
                    else {
                        this.btnDonwload.IsEnabled = true;
                    }
                }
            }
            catch {
            }
        }
        
        /// <summary>
        /// Runs one of three migrations chosen by the sub-tab index. Terminals: each selected row
        /// is synced, activated and marked. Employees: the selected users are synced with their
        /// fingerprint tables. Transactions: the fetched log is inserted. Any exception is
        /// swallowed, and the finally block always restores the arrow cursor.
        /// </summary>
        private void btnDonwload_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            string sMsg = string.Empty;
            string successText = string.Empty;
            int iSuccess = 0;
            int iFail = 0;
            try {
                if ((this.tabControlSelectInfo.SelectedIndex == 0)) {
                    string sTerminalId = EncodedStrings.StringTable.Get(49862);
                    int iRes = 0;
                    bool blnRaplaceTerminal = false;
                    if ((this.chkReplaceTerminal.IsChecked == true)) {
                        blnRaplaceTerminal = true;
                    }
                    // A terminal download needs hasTerminalSelection; without it a warning box is
                    // shown and nothing is synced.
                    if ((this.hasTerminalSelection == true)) {
                        // Iterates the field table rather than the grid; LoadTerminalList binds
                        // this same instance to the grid, so checks made in the grid are visible
                        // here.
                        using (System.Data.DataTable dt = this.terminalTable) {
                            if (((dt != null) 
                                        && (dt.Rows.Count > 0))) {
                                // The current device list of this application is passed to every
                                // sync call, so each Webster device can be compared against
                                // existing devices.
                                using (System.Data.DataTable dtIngressDevice = AppLib.lib.clsFuncs.GetAllDeviceInfo_TreeView()) {
                                    foreach (System.Data.DataRow dr in dt.Rows) {
                                        // IsDeviceSelected keeps only the checked rows unless
                                        // skipTerminalSelectionCheck is set, in which case the
                                        // per-row check does not filter at all.
                                        if (this.IsDeviceSelected(dr[EncodedStrings.StringTable.Get(49868)].ToString().Trim())) {
                                            // On success the call writes the new device id into
                                            // sTerminalId by ref; that id, as an int, is then used
                                            // for activation and the status update.
                                            if (AppLib.Data.Function.SyncWebsterDeviceIntoIngress(dr, ref sTerminalId, dtIngressDevice, blnRaplaceTerminal)) {
                                                this.migrateSuccess = true;
                                                AppLib.lib.clsFuncs.ActivateDevice(AppLib.lib.clsCommon.ToInt(sTerminalId), dr[EncodedStrings.StringTable.Get(49888)].ToString(), dr[EncodedStrings.StringTable.Get(49908)].ToString(), dr[EncodedStrings.StringTable.Get(49928)].ToString(), dr[EncodedStrings.StringTable.Get(49942)].ToString(), dr[EncodedStrings.StringTable.Get(49966)].ToString(), ref iRes);
                                                // Only a zero result code from ActivateDevice marks
                                                // the Webster device status; iSuccess still counts
                                                // the sync even when activation returns non-zero.
                                                if ((iRes == 0)) {
                                                    AppLib.Data.Function.UpdateWebsterDeviceStatus(sTerminalId, true);
                                                }
                                                iSuccess++;
                                            }
                                            else {
                                                iFail++;
                                            }
                                        }
                                    }
                                }
                                // Builds the report from two localized templates with the count
                                // put into each placeholder. For example, 3 synced and 1 failed
                                // gives the success text with 3 followed by the failure text with
                                // 1. No box appears when terminalTable has no rows.
                                if ((iSuccess > 0)) {
                                    successText = (AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(49986)).Replace(EncodedStrings.StringTable.Get(50040), iSuccess.ToString()) 
                                                + EncodedStrings.StringTable.Get(50048));
                                }
                                if ((iFail > 0)) {
                                    successText = (successText + AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50054)).Replace(EncodedStrings.StringTable.Get(50106), iFail.ToString()));
                                }
                                MainWindow.ShowMessageBox(successText, AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                            }
                        }
                    }
                    else {
                        MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50114))
                                        , AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.OK
                                        , System.Windows.MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                    }
                }
                else if ((this.tabControlSelectInfo.SelectedIndex == 1)) {
                    bool blnReplaceUser = false;
                    if ((this.chkReplaceUser.IsChecked == true)) {
                        blnReplaceUser = true;
                    }
                    // A user download needs hasUserSelection; without it a warning box is shown
                    // and nothing is synced.
                    if ((this.hasUserSelection == true)) {
                        // "" here means all users, but GetAllSelectedUserGrid also returns "" for
                        // an empty grid or a read error, and in those cases every row of userTable
                        // is migrated.
                        string iDUsers = this.GetAllSelectedUserGrid();
                        // Both fingerprint tables are fetched once for the whole id list before
                        // the loop and shared by every row's sync call.
                        this.userFpTable1 = AppLib.Data.Function.GetWebsterUserFP(this.websterConnectionString, EncodedStrings.StringTable.Get(50162), iDUsers);
                        this.userFpTable2 = AppLib.Data.Function.GetWebsterUserFP(this.websterConnectionString, EncodedStrings.StringTable.Get(50168), iDUsers);
                        using (System.Data.DataTable dt = this.userTable) {
                            if ((iDUsers == "")) {
                                foreach (System.Data.DataRow dr in dt.Rows) {
                                    // Set before each sync attempt, so MigrateSuccess becomes true
                                    // as soon as any user row is tried, whether or not its sync
                                    // succeeds.
                                    this.migrateSuccess = true;
                                    if (AppLib.Data.Function.SyncWebsterUserIntoIngress(dr, blnReplaceUser, this.userFpTable1, this.userFpTable2)) {
                                        iSuccess++;
                                    }
                                    else {
                                        iFail++;
                                    }
                                }
                            }
                            else {
                                // Narrows userTable to the listed ids with a filter that wraps the
                                // whole id list between two fixed strings.
                                System.Data.DataRow[] drs = dt.Select(EncodedStrings.StringTable.Get(50176) 
                                                + (iDUsers + EncodedStrings.StringTable.Get(50202)));
                                foreach (System.Data.DataRow dr in drs) {
                                    this.migrateSuccess = true;
                                    if (AppLib.Data.Function.SyncWebsterUserIntoIngress(dr, blnReplaceUser, this.userFpTable1, this.userFpTable2)) {
                                        iSuccess++;
                                    }
                                    else {
                                        iFail++;
                                    }
                                }
                            }
                        }
                        // Same two-part report as the terminal branch, with success and failure
                        // counts each put into a localized template.
                        if ((iSuccess > 0)) {
                            sMsg = (AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50208)).Replace(EncodedStrings.StringTable.Get(50258), iSuccess.ToString()) 
                                        + EncodedStrings.StringTable.Get(50266));
                        }
                        if ((iFail > 0)) {
                            sMsg = (sMsg + AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50272)).Replace(EncodedStrings.StringTable.Get(50320), iFail.ToString()));
                        }
                        MainWindow.ShowMessageBox(sMsg, AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    }
                    else {
                        MainWindow.ShowMessageBox(System.Windows.Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50328))
                                        , AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.OK
                                        , System.Windows.MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                    }
                }
                else if ((this.tabControlSelectInfo.SelectedIndex == 2)) {
                    string sDateStart = string.Empty;
                    string sDateEnd = string.Empty;
                    bool blnNewTxn = false;
                    bool blnResult = false;
                    // The mode and dates read here are not passed on; the insert below uses the
                    // table already loaded by btnGetTransaction_Click.
                    if ((this.rNewTxn.IsChecked == true)) {
                        blnNewTxn = true;
                    }
                    else {
                        sDateStart = this.DateStart.DateTime_String;
                        sDateEnd = this.DateEnd.DateTime_String;
                    }
                    if ((this.isTransactionListEmpty == false)) {
                        string lastTxnId = string.Empty;
                        // Inserts every fetched transaction row in one call, with no per-row
                        // counting.
                        blnResult = AppLib.Data.Function.InsertWebsterTransactionIntoIngress(this.transactionTable);
                        if ((blnResult == true)) {
                            // Takes the id column of the last row as the new starting id, so the
                            // fetch's row order decides which id is kept; btnGetTransaction_Click
                            // reads txtTxnId.Text in new-transaction mode.
                            System.Data.DataRow lastRow = this.transactionTable.Rows[(this.transactionTable.Rows.Count - 1)];
                            lastTxnId = lastRow[EncodedStrings.StringTable.Get(50372)].ToString();
                            this.txtTxnId.Text = lastTxnId;
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50380))
                                            , System.Windows.MessageBoxImage.Asterisk);
                        }
                        else {
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50432))
                                            , System.Windows.MessageBoxImage.Exclamation);
                        }
                    }
                }
            }
            catch {
            }
            finally {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }
        
        /// <summary>
        /// Builds a connection string from the three login fields and a fixed database name, then
        /// stores it before testing, so it keeps the new value even if the test fails. Only a
        /// passing test moves to tab 1, enables the data tabs and saves the login; a failure shows
        /// a red status and a message box. Exceptions are swallowed, leaving the status text
        /// unchanged.
        /// </summary>
        private void btnLogin_Click(object sender, System.Windows.RoutedEventArgs e) {
            string DBHost = this.txtIp.Text;
            string dbUser = this.txtUsername.Text;
            string dbPassword = this.txtPassword.Text;
            string dbName = EncodedStrings.StringTable.Get(50478);
            bool connected = false;
            try {
                this.websterConnectionString = EncodedStrings.StringTable.Get(50496) 
                            + DBHost + EncodedStrings.StringTable.Get(50514) 
                            + dbUser + EncodedStrings.StringTable.Get(50528) 
                            + dbPassword + EncodedStrings.StringTable.Get(50542) 
                            + dbName + EncodedStrings.StringTable.Get(50566);
                connected = AppLib.Data.Function.WebsterTestConnection(this.websterConnectionString);
                this.isConnected = connected;
                if ((connected == true)) {
                    this.tabControl1.SelectedIndex = 1;
                    this.tblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50572));
                    this.tblStatus.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.GreenYellow);
                    this.tblStatus.FontWeight = System.Windows.FontWeights.Bold;
                    this.tabItem2.IsEnabled = true;
                    this.tabItem3.IsEnabled = true;
                    this.SaveWebsterLogin();
                }
                else {
                    this.tblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50594));
                    this.tblStatus.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    this.tblStatus.FontWeight = System.Windows.FontWeights.Bold;
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50630))
                                    , System.Windows.MessageBoxImage.Exclamation);
                }
            }
            catch {
            }
        }
        
        /// <summary>
        /// Stores the trimmed host, user name and password together with a fixed second value and
        /// an empty last argument; LoadWebsterInfo reads them back the next time the window opens.
        /// </summary>
        private void SaveWebsterLogin() {
            AppLib.Data.Function.SaveWebsterLogin(this.txtIp.Text.Trim(), EncodedStrings.StringTable.Get(50704), this.txtUsername.Text.Trim(), this.txtPassword.Text.Trim(), "");
        }
        
        /// <summary>
        /// Changes the cursor and then pumps the dispatcher so the wait cursor shows before the
        /// blocking database call that follows.
        /// </summary>
        protected void ShowWaitCursor() {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            this.DoEvents();
        }
        
        protected void ShowArrowCursor() {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            this.DoEvents();
        }
        
        /// <summary>
        /// Invokes an empty action at Background priority; because Invoke blocks until that action
        /// runs, all pending work of higher priority, such as rendering the new cursor, is
        /// processed first.
        /// </summary>
        protected void DoEvents() {
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() => {
            }));
        }
        
        /// <summary>
        /// Fetches Webster transaction logs either after the id in txtTxnId (new mode) or within
        /// the chosen date range. Both early returns come before ShowWaitCursor, so the cursor
        /// never stays as a wait cursor. A non-empty result becomes both the grid source and
        /// transactionTable and enables download; an empty or null result clears the grid and
        /// disables download.
        /// </summary>
        private void btnGetTransaction_Click(object sender, System.Windows.RoutedEventArgs e) {
            string sDateStart = string.Empty;
            string sDateEnd = string.Empty;
            bool blnNew = false;
            try {
                if ((this.rNewTxn.IsChecked == true)) {
                    blnNew = true;
                    // New mode refuses an empty starting id and shows a message instead of
                    // fetching.
                    if ((this.txtTxnId.Text == "")) {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(EncodedStrings.StringTable.Get(50722))
                                        , System.Windows.MessageBoxImage.Asterisk);
                        return;
                    }
                }
                else {
                    // Range mode rejects an end before the start; equal dates pass.
                    if ((this.DateEnd.DateTime < this.DateStart.DateTime)) {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_EndDateStartDate, AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        return;
                    }
                    sDateStart = this.DateStart.DateTime_String;
                    sDateEnd = this.DateEnd.DateTime_String;
                }
                this.ShowWaitCursor();
                // In new mode both date strings stay empty, and in range mode the id text is still
                // passed; GetWebsterTransactionLog chooses between them by blnNew.
                using (System.Data.DataTable dtWebTxn = AppLib.Data.Function.GetWebsterTransactionLog(this.websterConnectionString, blnNew, this.txtTxnId.Text, sDateStart, sDateEnd)) {
                    if (((dtWebTxn != null) 
                                && (dtWebTxn.Rows.Count > 0))) {
                        this.grdTransactionLogList.ItemsSource = dtWebTxn;
                        this.transactionTable = dtWebTxn;
                        this.isTransactionListEmpty = false;
                        this.btnDonwload.IsEnabled = true;
                    }
                    else {
                        this.isTransactionListEmpty = true;
                        this.btnDonwload.IsEnabled = false;
                        this.grdTransactionLogList.ItemsSource = null;
                    }
                }
            }
            catch {
            }
            // Runs after the catch as well, so the arrow cursor returns even if the fetch throws.
            this.ShowArrowCursor();
        }
        
        private void btnGetTerminalList_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.LoadTerminalList();
        }
        
        /// <summary>
        /// Clears the rows and the schema of the shared terminalTable and rebuilds nine columns
        /// before each fetch. Each Webster row is then copied into the new layout, and the table is
        /// bound to the terminal grid. On an exception the grid is unbound, but isTerminalListEmpty
        /// keeps its previous value.
        /// </summary>
        private void LoadTerminalList() {
            this.terminalTable.Rows.Clear();
            this.terminalTable.Columns.Clear();
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50774));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50788));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50808));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50828));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50842));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50864));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50878));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50898));
            this.terminalTable.Columns.Add(EncodedStrings.StringTable.Get(50922));
            try {
                this.ShowWaitCursor();
                System.Data.DataRow dr;
                using (System.Data.DataTable dt = AppLib.Data.Function.GetWebsterTerminal(this.websterConnectionString)) {
                    if ((dt != null)) {
                        this.isTerminalListEmpty = false;
                        foreach (System.Data.DataRow d in dt.Rows) {
                            dr = this.terminalTable.NewRow();
                            // Every new row starts with false in its first assigned column, so a
                            // fresh fetch shows nothing as chosen.
                            dr[EncodedStrings.StringTable.Get(50942)] = false;
                            dr[EncodedStrings.StringTable.Get(50956)] = d[EncodedStrings.StringTable.Get(50976)];
                            dr[EncodedStrings.StringTable.Get(50996)] = d[EncodedStrings.StringTable.Get(51016)];
                            dr[EncodedStrings.StringTable.Get(51036)] = d[EncodedStrings.StringTable.Get(51050)];
                            dr[EncodedStrings.StringTable.Get(51074)] = d[EncodedStrings.StringTable.Get(51096)];
                            // A status column gets one of two fixed strings, depending on whether
                            // the source value equals one fixed value.
                            if ((d[EncodedStrings.StringTable.Get(51118)].ToString() == EncodedStrings.StringTable.Get(51146))) {
                                dr[EncodedStrings.StringTable.Get(51168)] = EncodedStrings.StringTable.Get(51182);
                            }
                            else {
                                dr[EncodedStrings.StringTable.Get(51188)] = EncodedStrings.StringTable.Get(51202);
                            }
                            dr[EncodedStrings.StringTable.Get(51208)] = d[EncodedStrings.StringTable.Get(51228)];
                            // Left empty rather than copied from the source row.
                            dr[EncodedStrings.StringTable.Get(51248)] = "";
                            dr[EncodedStrings.StringTable.Get(51272)] = d[EncodedStrings.StringTable.Get(51292)];
                            this.terminalTable.Rows.Add(dr);
                        }
                        this.grdControlTerminalList.ItemsSource = this.terminalTable;
                    }
                    else {
                        this.isTerminalListEmpty = true;
                        this.grdControlTerminalList.ItemsSource = null;
                    }
                }
            }
            catch {
                this.grdControlTerminalList.ItemsSource = null;
            }
            this.ShowArrowCursor();
        }
        
        private void btnGetEmpList_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Unlike terminalTable, a new table is created on each fetch, so any earlier reference
            // to userTable keeps its old rows.
            this.userTable = new System.Data.DataTable();
            this.userTable.Rows.Clear();
            this.userTable.Columns.Clear();
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51314));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51328));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51344));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51356));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51380));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51400));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51426));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51448));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51476));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51496));
            this.userTable.Columns.Add(EncodedStrings.StringTable.Get(51524));
            try {
                this.ShowWaitCursor();
                System.Data.DataRow dr;
                // The current text of the employee-id and serial-number boxes is passed as filters
                // for the Webster query.
                using (System.Data.DataTable dt = AppLib.Data.Function.GetWebsterUserInfo(this.websterConnectionString, this.txtEmpId.Text, this.txtSerialNo.Text)) {
                    if (((dt != null) 
                                && (dt.Rows.Count > 0))) {
                        foreach (System.Data.DataRow d in dt.Rows) {
                            dr = this.userTable.NewRow();
                            dr[EncodedStrings.StringTable.Get(51544)] = d[EncodedStrings.StringTable.Get(51558)];
                            dr[EncodedStrings.StringTable.Get(51572)] = d[EncodedStrings.StringTable.Get(51588)].ToString();
                            dr[EncodedStrings.StringTable.Get(51604)] = d[EncodedStrings.StringTable.Get(51616)].ToString();
                            dr[EncodedStrings.StringTable.Get(51628)] = d[EncodedStrings.StringTable.Get(51648)].ToString();
                            dr[EncodedStrings.StringTable.Get(51668)] = d[EncodedStrings.StringTable.Get(51696)].ToString();
                            dr[EncodedStrings.StringTable.Get(51724)] = d[EncodedStrings.StringTable.Get(51744)].ToString();
                            // One column is copied only when a count-like source field parses to
                            // more than zero; otherwise it is set to "".
                            if ((AppLib.lib.clsCommon.ToInt(d[EncodedStrings.StringTable.Get(51764)].ToString()) > 0)) {
                                dr[EncodedStrings.StringTable.Get(51788)] = d[EncodedStrings.StringTable.Get(51812)].ToString();
                            }
                            else {
                                dr[EncodedStrings.StringTable.Get(51836)] = "";
                            }
                            dr[EncodedStrings.StringTable.Get(51860)] = d[EncodedStrings.StringTable.Get(51882)];
                            // Converts the numeric privilege into its display text with
                            // ReturnStringPrivilegeByIntPrivilege.
                            dr[EncodedStrings.StringTable.Get(51904)] = AppLib.lib.clsFuncs.ReturnStringPrivilegeByIntPrivilege(AppLib.lib.clsCommon.ToInt(d[EncodedStrings.StringTable.Get(51932)].ToString()));
                            // Replaces the stored value with asterisks of the same length, so a
                            // 4-character value shows as "****"; the grid never holds the text
                            // itself.
                            dr[EncodedStrings.StringTable.Get(51954)] = new string('*', d[EncodedStrings.StringTable.Get(51974)].ToString().Length);
                            dr[EncodedStrings.StringTable.Get(51994)] = d[EncodedStrings.StringTable.Get(52020)].ToString();
                            this.userTable.Rows.Add(dr);
                        }
                        this.grdEmployeeList.ItemsSource = this.userTable;
                        this.isEmployeeListEmpty = false;
                    }
                    else {
                        this.isEmployeeListEmpty = true;
                        this.grdEmployeeList.ItemsSource = null;
                    }
                }
            }
            catch (System.Exception ex) {
                this.grdEmployeeList.ItemsSource = null;
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, EncodedStrings.StringTable.Get(52040), EncodedStrings.StringTable.Get(52134), ex.ToString());
            }
            this.ShowArrowCursor();
        }
        
        /// <summary>
        /// Saves the include check box at once as one of two fixed field/value pairs, one for
        /// checked and one for unchecked; LoadWebsterInfo reads the value back through
        /// clsCommon.ToBoolean.
        /// </summary>
        private void chkIncludeWebsterDb_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                if ((this.chkIncludeWebsterDb.IsChecked == true)) {
                    AppLib.Data.Function.UpdateWebsterField(EncodedStrings.StringTable.Get(52208), EncodedStrings.StringTable.Get(52262));
                }
                else {
                    AppLib.Data.Function.UpdateWebsterField(EncodedStrings.StringTable.Get(52268), EncodedStrings.StringTable.Get(52322));
                }
            }
            catch {
            }
        }
        
        /// <summary>
        /// Saves the trimmed id on every edit, so the last id survives closing the window and is
        /// loaded back by LoadWebsterInfo.
        /// </summary>
        private void txtTxnId_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) {
            AppLib.Data.Function.UpdateWebsterField(EncodedStrings.StringTable.Get(52328), this.txtTxnId.Text.Trim());
        }
        
        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Close();
        }
        
        /// <summary>
        /// PopulateMultilangual makes this box unfocusable; the first mouse press turns focus back
        /// on so typing works only after a click.
        /// </summary>
        private void txtEmpId_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.txtEmpId.Focusable = true;
        }
        
        private void txtSerialNo_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.txtSerialNo.Focusable = true;
        }
        
        /// <summary>
        /// Lets the caller learn after the window closes whether any migration was attempted or
        /// succeeded, as set in btnDonwload_Click.
        /// </summary>
        public bool MigrateSuccess {
            get {
                return this.migrateSuccess;
            }
        }
    }
}
