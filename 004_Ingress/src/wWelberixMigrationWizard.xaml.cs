/*
 * Lets a user sign in to the remote service behind WelbeRixSecurityApi and copy its terminals,
 * employees and transaction logs into local storage through the Function helpers. The first tab
 * takes credentials, prefilled by LoadLogin from saved settings. A successful btnLogin_Click saves
 * them and unlocks the second tab, where three fetch handlers rebuild the shared DataTables
 * TerminalList, EmployeeList and TxnList from the API and bind them to grids. Header and row
 * checkbox clicks set the *_Clicked gate flags, and btnDonwload_Click imports whichever sub-tab is
 * selected and sets MigrateSuccess. Calls must go login, then fetch, then download, and the
 * closing handler logs the session out.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.Data.api;
using app = StringResources.StringResources;
namespace Ingress
{
    public partial class wWelberixMigrationWizard : DXWindow
    {
        /// <summary>
        /// Each fetch handler clears and rebuilds this table instead of replacing it, so
        /// btnDonwload_Click always reads this same instance. Its rows stay from the last fetch
        /// until the next one.
        /// </summary>
        DataTable TerminalList = new DataTable();
        DataTable EmployeeList = new DataTable();
        DataTable TxnList = new DataTable();
        /// <summary>
        /// Read-only to callers once the wizard is done. Only btnDonwload_Click sets it, after an
        /// import it counts as successful.
        /// </summary>
        public Boolean MigrateSuccess { get { return m_MigrateSuccess; } }
        /// <summary>
        /// webLogin records an open API session so that btnLogin_Click can log out before signing
        /// in again. The *_Clicked flag is the gate btnDonwload_Click checks before importing
        /// terminals. While clickSelectAllTerminal is true, IsDeviceSelected skips its per-row
        /// lookup.
        /// </summary>
        Boolean webLogin = false; Boolean clickSelectAllTerminal = false; bool clickSelectAllTerminal_Clicked = false;
        /// <summary>
        /// User-side counterparts of the terminal flags: clickSelectAllUser short-circuits
        /// IsUserSelected, and clickSelectAllUser_Clicked gates the employee import.
        /// </summary>
        Boolean clickSelectAllUser = false, clickSelectAllUser_Clicked = false;
        Boolean m_MigrateSuccess = false;
        /// <summary>
        /// The setup order matters: the grids must exist before their header templates are set.
        /// Captions are applied before LoadLogin fills the inputs from storage.
        /// </summary>
        public wWelberixMigrationWizard()
        {
            InitializeComponent();
            Ingress.Helpers.AppHelper.InitializeWindow(this);
            this.DataContext = MainWindow.objMainWindow;

            // Set theme
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(tabControl1, app.GetString2(40504));

            // Must close even control is in Edit mode
            TreeViewHelpers.ControlInvoker.GridAutoCloseEditor(grdControlTerminalList);
            TreeViewHelpers.ControlInvoker.GridAutoCloseEditor(grdEmployeeList);
            TreeViewHelpers.ControlInvoker.GridAutoCloseEditor(grdTransactionLogList);
            TreeViewHelpers.ControlInvoker.GridAutoCloseEditor(btnGetTerminalList);

            // Change all headerbox to false first
            SetViewHeaderChecked(false, false); //Employee
            // The second argument picks the grid: false is the employee grid and true is the
            // terminal grid.
            SetViewHeaderChecked(false, true); //Terminal

            // These pickers give the range that getTransaction_Click sends when rViewFrom is
            // checked.
            DateStart.DisplayDate_FirstDayOfMonth();
            DateEnd.DisplayDate_LastDayOfMonth();

            // The data tab stays locked until btnLogin_Click gets a successful login and enables
            // it.
            tabItem2.IsEnabled = false; 
            SetMultilingualForm(); 

            // Auto load WelbeRix login username and password
            LoadLogin();
        }

        #region Function

        /// <summary>
        /// Only the first row of the saved login table is used. A null or empty table leaves the
        /// four inputs as the designer set them. The table is disposed once the values have been
        /// copied out.
        /// </summary>
        private void LoadLogin()
        {
            using (DataTable dtLogin = Function.GetWelbeRixLogin())
            {
                if (dtLogin != null && dtLogin.Rows.Count > 0)
                {
                    DataRow drLoginitem = dtLogin.Rows[0];
                    txtUsername.Text = drLoginitem[app.GetString2(41882)].ToString();
                    txtPassword.Text = drLoginitem[app.GetString2(41902)].ToString();
                    // The stored flag is text, so it goes through clsCommon.ToBoolean. The saved
                    // value is written by chkIncludeDb_Click.
                    chkIncludeDb.IsChecked = clsCommon.ToBoolean(drLoginitem[app.GetString2(41922)].ToString());
                    // This restores the last transaction id, which txtTxnId_EditValueChanged and a
                    // successful transaction import keep up to date.
                    txtTxnId.Text = drLoginitem[app.GetString2(41976)].ToString();
                }
            }
        }

        /// <summary>
        /// Recomputes a grid's selection state after a row checkbox changes. It walks the visible
        /// rows, skips group rows, and counts ticked rows in n and unticked rows in k. It returns
        /// false only when every visible row is unticked and there is at least one row, and true
        /// otherwise, including for an empty grid. Example: 5 visible rows with 2 ticked gives n=2,
        /// k=3, a return of true and an unticked header. With 0 ticked, k=5 and it returns false.
        /// Any exception is logged and returns false.
        /// </summary>
        protected bool SetViewFlag(DevExpress.Xpf.Grid.GridControl gridControl1, bool isTerminalList)
        {

            int n = 0;
            int k = 0;
            bool f = false;

            try
            {
                for (Int32 i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {

                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool chk = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, app.GetString2(42014)));
                        if (chk)
                        {
                            n += 1;
                            // On each ticked row a second column, named by a resource string, is
                            // also set true. CommitEditing then pushes the change into the bound
                            // DataTable.
                            gridControl1.SetCellValue(rowHandle, app.GetString2(42028), true);
                            gridControl1.View.CommitEditing();
                        }
                        else
                        {
                            k += 1;
                        }
                    }
                }

                if (k == gridControl1.VisibleRowCount && k != 0)
                {
                    f = false;
                }
                else
                {
                    f = true;
                }

                // The header checkbox is ticked only when every visible row is ticked and there is
                // at least one row. Otherwise it is redrawn unticked.
                if (n == gridControl1.VisibleRowCount && n != 0)
                    SetViewHeaderChecked(true, isTerminalList);
                else
                    SetViewHeaderChecked(false, isTerminalList);

                return f;

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, app.GetString2(42042), app.GetString2(42120), ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the checkbox template on the first column of the chosen grid, with the given
        /// state, and wires its click to that grid's handler. The state is shown by swapping the
        /// template, so every call also re-attaches the handler. Errors are logged, not rethrown.
        /// </summary>
        protected void SetViewHeaderChecked(bool status, bool isTerminalList)
        {
            try
            {
                if (!isTerminalList)
                {
                    this.grdEmployeeList.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.GetCheckBoxHeaderTemplate(status, new MouseButtonEventHandler(grdEmployeeList_Click));

                }
                else
                {
                    this.grdControlTerminalList.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.GetCheckBoxHeaderTemplate(status, new MouseButtonEventHandler(grdControlTerminalList_Click));
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, app.GetString2(42186), app.GetString2(42282), ex.ToString());
            }
        }

        /// <summary>
        /// Writes the value a into the same checkbox column of every visible non-group row of grid
        /// b. BeginDataUpdate batches the writes so the grid refreshes once. The finally block
        /// makes sure EndDataUpdate runs even when a write throws.
        /// </summary>
        private void GridSelecthAllRow(bool a, DevExpress.Xpf.Grid.GridControl b)
        {
            b.BeginDataUpdate();
            try
            {
                for (Int32 i = 0; i <= b.VisibleRowCount - 1; i++)
                {

                    int rowHandle = b.GetRowHandleByVisibleIndex(i);
                    if (!b.IsGroupRowHandle(rowHandle))
                    {
                        b.SetCellValue(rowHandle, app.GetString2(42354), a);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, app.GetString2(42368), app.GetString2(42456), ex.ToString());
            }
            finally
            {
                b.EndDataUpdate();
            }
        }

        /// <summary>
        /// DoEvents lets the wait cursor render before the blocking API or database call that
        /// follows it.
        /// </summary>
        protected void ShowWaitCursor()
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            DoEvents();
            return;
        }

        protected void ShowArrowCursor()
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            DoEvents();
            return;
        }

        /// <summary>
        /// Invoke blocks until the empty delegate runs at Background priority. Work queued at
        /// higher priorities, such as render and input, is processed first, which flushes pending
        /// UI updates.
        /// </summary>
        protected void DoEvents()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
        }

        /// <summary>
        /// Returns true when a download should include this serial number. If
        /// clickSelectAllTerminal is set, it returns true without looking. Otherwise it wraps the
        /// serial between two resource strings to form a DataTable.Select filter and runs it on the
        /// table bound to the terminal grid. One or more matching rows returns true. A null or
        /// empty source, no match, or any exception from building or running the filter returns
        /// false.
        /// </summary>
        protected bool IsDeviceSelected(string sDeviceSerialno)
        {
            try
            {
                if (clickSelectAllTerminal) return true;

                using (DataTable dt = this.grdControlTerminalList.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string sDeviceInfo = app.GetString2(42496) + sDeviceSerialno + app.GetString2(42520);
                        DataRow[] drs = dt.Select(sDeviceInfo);
                        if (drs.Length > 0)
                        {
                            drs = null;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same check as IsDeviceSelected, run on the employee grid's table with the user id.
        /// clickSelectAllUser short-circuits it to true, and any exception returns false.
        /// </summary>
        protected bool IsUserSelected(string sUserid)
        {
            try
            {
                if (clickSelectAllUser) return true;

                using (DataTable dt = this.grdEmployeeList.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string sDeviceInfo = app.GetString2(42560) + sUserid + app.GetString2(42580);
                        DataRow[] drs = dt.Select(sDeviceInfo);
                        if (drs.Length > 0)
                        {
                            drs = null;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        #endregion

        #region GridViewHeadClickEvent

        void grdEmployeeList_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit isChk = sender as CheckEdit;
                // When the header reads checked, every row is cleared and the select-all flag is
                // cleared. Otherwise every row is ticked and the import gate opens. The commit and
                // focus at the end push the edits into the DataTable.
                if (isChk.IsChecked == true)
                {
                    // Clearing both flags closes the employee download gate until rows are ticked
                    // again through the header or SelectHeader_Click.
                    clickSelectAllUser = false;
                    clickSelectAllUser_Clicked = false;

                    //set all to false
                    GridSelecthAllRow(false, grdEmployeeList);
                    this.grdEmployeeList.UnselectAll();
                }
                else
                {
                    clickSelectAllUser = false;
                    // This opens the gate for btnDonwload_Click. clickSelectAllUser stays false,
                    // so IsUserSelected still filters each row through the grid's table.
                    clickSelectAllUser_Clicked = true;
                    GridSelecthAllRow(true, grdEmployeeList);
                    this.grdEmployeeList.SelectAll();
                }

                this.grdEmployeeList.View.CommitEditing();
                this.grdEmployeeList.Focus();

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, app.GetString2(42620), app.GetString2(42762), ex.ToString());
            }

        }

        /// <summary>
        /// Mirror of grdEmployeeList_Click for terminals: a checked header clears every row and
        /// closes the gate, otherwise every row is ticked and clickSelectAllTerminal_Clicked opens
        /// it.
        /// </summary>
        void grdControlTerminalList_Click(object sender, MouseButtonEventArgs e)
        {

            try
            {

                CheckEdit isChk = sender as CheckEdit;
                if (isChk.IsChecked == true)
                {
                    clickSelectAllTerminal = false;
                    clickSelectAllTerminal_Clicked = false;

                    //set all to false
                    GridSelecthAllRow(false, grdControlTerminalList);
                    this.grdControlTerminalList.UnselectAll();
                }
                else
                {
                    clickSelectAllTerminal = false;
                    clickSelectAllTerminal_Clicked = true;
                    GridSelecthAllRow(true, grdControlTerminalList);
                    this.grdControlTerminalList.SelectAll();
                }

                // Commit and focus push the bulk edit into TerminalList, which the download loop
                // reads.
                this.grdControlTerminalList.View.CommitEditing();
                this.grdControlTerminalList.Focus();

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, app.GetString2(42828), app.GetString2(42970), ex.ToString());
            }
        }

        /// <summary>
        /// Ends the API session when the window closes, whichever tab is open, and resets webLogin.
        /// </summary>
        void m_wCardImport_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            AppLib.Data.api.WelbeRixSecurityApi.Logout();
            webLogin = false;
        }

        #endregion
        #region ButtonClickEvent

        /// <summary>
        /// The handler returns at once when MainWindow.IsServerConfigurationChange() is true.
        /// Otherwise it signs in with the trimmed credentials. On success it moves to tab index 1,
        /// unlocks it, saves the credentials and unbinds grids that show earlier results. Failures
        /// show a warning. Exceptions log only the message, and the arrow cursor is restored on
        /// every path past the first check.
        /// </summary>
        void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            string loginId = string.Empty;
            string loginPwd = string.Empty;
            try
            {
                ShowWaitCursor();

                loginId = txtUsername.Text.Trim();
                loginPwd = txtPassword.Text.Trim();
                // A session that is already open is closed first, so signing in again with other
                // credentials replaces it.
                if (webLogin)
                {
                    AppLib.Data.api.WelbeRixSecurityApi.Logout();
                    webLogin = false;
                }
                if (AppLib.Data.api.WelbeRixSecurityApi.Login(loginId, loginPwd))
                {
                    tabControl1.SelectedIndex = 1;
                    tabItem2.IsEnabled = true;

                    webLogin = true;
                    Function.SaveWelbeRixLogin(loginId, loginPwd);
                    // Only the grid bindings are dropped here. The DataTables keep their rows
                    // until the next fetch rebuilds them.
                    if (TerminalList.Rows.Count > 0)
                    {
                        //load terminalList
                        grdControlTerminalList.ItemsSource = null;
                    }
                    if (EmployeeList.Rows.Count > 0)
                    {
                        //load tUserList
                        grdEmployeeList.ItemsSource = null;
                    }
                    if (TxnList.Rows.Count > 0)
                    {
                        grdTransactionLogList.ItemsSource = null;
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(app.GetString2(43036)), MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, app.GetString2(43094), app.GetString2(43178), ex.Message);
            }
            ShowArrowCursor();
        }

        //get device
        void getterminal_Click(object sender, RoutedEventArgs e)
        {
            // The schema is rebuilt on every fetch with five untyped columns. Columns.Add(name)
            // creates string columns, so the false written to the first column is stored as text.
            // That is why readers convert it with clsCommon.ToBoolean.
            TerminalList.Rows.Clear();
            TerminalList.Columns.Clear();
            TerminalList.Columns.Add(app.GetString2(43238));
            TerminalList.Columns.Add(app.GetString2(43252));
            TerminalList.Columns.Add(app.GetString2(43272));
            TerminalList.Columns.Add(app.GetString2(43296));
            TerminalList.Columns.Add(app.GetString2(43310));
            try
            {
                ShowWaitCursor();

                // Each API row is copied into TerminalList with its checkbox set to false. An
                // empty or null result unbinds the grid. An exception also unbinds it and logs the
                // message.
                using (DataTable tempdtwelbeRix = AppLib.Data.api.WelbeRixSecurityApi.ConvertToDataTable(WelbeRixSecurityApi.GetDeviceList()))
                {
                    if (tempdtwelbeRix != null && tempdtwelbeRix.Rows.Count > 0)
                    {
                        foreach (DataRow dr in tempdtwelbeRix.Rows)
                        {
                            DataRow tempdr = TerminalList.NewRow();
                            tempdr[app.GetString2(43334)] = false;
                            tempdr[app.GetString2(43348)] = dr[app.GetString2(43368)];
                            tempdr[app.GetString2(43398)] = dr[app.GetString2(43422)];
                            tempdr[app.GetString2(43436)] = dr[app.GetString2(43450)];
                            tempdr[app.GetString2(43464)] = dr[app.GetString2(43488)];
                            TerminalList.Rows.Add(tempdr);
                        }
                        grdControlTerminalList.ItemsSource = TerminalList;
                    }
                    else
                    {
                        grdControlTerminalList.ItemsSource = null;
                    }
                }
            }
            catch (Exception ex)
            {
                grdControlTerminalList.ItemsSource = null;
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, app.GetString2(43512), app.GetString2(43616), ex.Message);
            }

            ShowArrowCursor();
        }

         //get user
        void getuser_Click(object sender, RoutedEventArgs e)
        {
            // Four string columns are rebuilt each time. The gate flag and header are reset
            // because every freshly loaded row starts unticked.
            EmployeeList.Rows.Clear();
            EmployeeList.Columns.Clear();
            EmployeeList.Columns.Add(app.GetString2(43696));
            EmployeeList.Columns.Add(app.GetString2(43710));
            EmployeeList.Columns.Add(app.GetString2(43726));
            EmployeeList.Columns.Add(app.GetString2(43738));
            try
            {
                clickSelectAllUser_Clicked = false;
                ShowWaitCursor();
                SetViewHeaderChecked(false, false);

                using (DataTable tempdtwelbeRix = AppLib.Data.api.WelbeRixSecurityApi.ConvertToDataTable(WelbeRixSecurityApi.GetUserList()))
                {
                    if (tempdtwelbeRix != null && tempdtwelbeRix.Rows.Count > 0)
                    {

                        foreach (DataRow dr in tempdtwelbeRix.Rows)
                        {
                            DataRow tempdr = EmployeeList.NewRow();
                            tempdr[app.GetString2(43752)] = false;
                            // Leading zeros are stripped from the id, so "000123" becomes "123"
                            // and "000" becomes an empty string.
                            tempdr[app.GetString2(43766)] = dr[app.GetString2(43782)].ToString().TrimStart('0');
                            tempdr[app.GetString2(43806)] = dr[app.GetString2(43818)].ToString();
                            tempdr[app.GetString2(43832)] = dr[app.GetString2(43846)].ToString();
                            EmployeeList.Rows.Add(tempdr);
                        }

                        grdEmployeeList.ItemsSource = EmployeeList;

                    }
                    else
                    {
                        grdEmployeeList.ItemsSource = null;
                    }
                }
            }
            catch
            {
                grdEmployeeList.ItemsSource = null;
            }

            ShowArrowCursor();
        }
        
        //load transaction
        void getTransaction_Click(object sender, RoutedEventArgs e)
        {
            // Fetches transactions in one of two modes and keeps only rows from devices known
            // locally. With rViewFrom checked, it sends the date range formatted by a resource
            // pattern plus a suffix and no id. Otherwise it sends empty dates and the trimmed
            // txtTxnId value. An end date before the start date restores the cursor before showing
            // the message and stops.
            DataTable tempdt = new DataTable();
            TxnList.Rows.Clear();
            TxnList.Columns.Clear();
            TxnList.Columns.Add(app.GetString2(43862));
            TxnList.Columns.Add(app.GetString2(43878));
            TxnList.Columns.Add(app.GetString2(43898));
            TxnList.Columns.Add(app.GetString2(43926));
            TxnList.Columns.Add(app.GetString2(43950));
            try
            {
                ShowWaitCursor();
                if (rViewFrom.IsChecked == true)
                {
                    if (DateEnd.DateTime < DateStart.DateTime)
                    {
                        ShowArrowCursor();
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_EndDateStartDate, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    //change from and to and populate
                    tempdt = AppLib.Data.api.WelbeRixSecurityApi.ConvertToDataTable(WelbeRixSecurityApi.GetTransactionList(DateStart.DateTime.ToString(app.GetString2(43970)) + app.GetString2(43994), DateEnd.DateTime.ToString(app.GetString2(44014)) + app.GetString2(44038), string.Empty));
                }
                else
                {
                    tempdt = AppLib.Data.api.WelbeRixSecurityApi.ConvertToDataTable(WelbeRixSecurityApi.GetTransactionList(string.Empty, string.Empty, txtTxnId.Text.Trim()));

                }

                if (tempdt != null && tempdt.Rows.Count > 0)
                {
                    // The string returned by GetAllIngressWelbeRixDevice is placed inside a Select
                    // filter. An empty string means no local device to match, so the grid is
                    // cleared and the handler stops before filtering.
                    string tempTable = Function.GetAllIngressWelbeRixDevice();
                    DataRow[] temdr = null;
                    if (tempTable != "")
                    {
                        temdr = tempdt.Select(app.GetString2(44058) + tempTable + app.GetString2(44098));
                    }
                    else
                    {
                        grdTransactionLogList.ItemsSource = null;
                        ShowArrowCursor();
                        return;
                    }

                    // Rows are added in the order Select returns them. A transaction download
                    // later takes the last row's first value as the next transaction id.
                    foreach (DataRow dr in temdr)
                    {

                        // The chain of case-insensitive comparisons rewrites one field of each row
                        // in place. The first match wins, and anything that matches none falls
                        // through to the final value.
                        if (dr[app.GetString2(44104)].ToString().Equals(app.GetString2(44130), StringComparison.InvariantCultureIgnoreCase))
                            dr[app.GetString2(44146)] = app.GetString2(44172);
                        else if (dr[app.GetString2(44178)].ToString().Equals(app.GetString2(44204), StringComparison.InvariantCultureIgnoreCase))
                            dr[app.GetString2(44212)] = app.GetString2(44238);
                        else if (dr[app.GetString2(44244)].ToString().Equals(app.GetString2(44270), StringComparison.InvariantCultureIgnoreCase))
                            dr[app.GetString2(44280)] = app.GetString2(44306);
                        else
                            dr[app.GetString2(44312)] = app.GetString2(44338);

                        // Five values are copied as text, and the first and last have their
                        // leading zeros stripped as in getuser_Click.
                        TxnList.Rows.Add(new object[] {dr[app.GetString2(44344)].ToString().TrimStart('0'),
                                                 dr[app.GetString2(44368)].ToString(),
                                                 dr[app.GetString2(44398)].ToString(),
                                                 dr[app.GetString2(44424)].ToString(),
                                                 dr[app.GetString2(44450)].ToString().TrimStart('0')
                        });
                    }
                    grdTransactionLogList.ItemsSource = TxnList;
                }
                else
                {
                    grdTransactionLogList.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, app.GetString2(44472), app.GetString2(44574), ex.Message);
            }
            ShowArrowCursor();
        }
        //Download Terminal, User or Transaction
        void btnDonwload_Click(object sender, RoutedEventArgs e)
        {
            string sMsg = string.Empty, isSuccessMsg = string.Empty;
            bool isReplace = false;
            int success = 0, updateSiaccess = 0, fail = 0, fail1 = 0, return_value = 0;
            try
            {
                if (tabControlSelectInfo.SelectedIndex == 0) //Download Terminal
                {
                    if (TerminalList != null && TerminalList.Rows.Count > 0)
                    {
                        // Without a header or row tick, the user gets a warning and nothing is
                        // imported.
                        if (!clickSelectAllTerminal_Clicked)
                        {
                            MainWindow.ShowMessageBox(this, clsFuncs.PopulateMultilangual(app.GetString2(44664)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning,MessageBoxResult.OK,MessageBoxOptions.None,FloatingMode.Window);
                            return;
                        }
 
                        isReplace = (bool)this.chkReplaceTerminal.IsChecked;

                        // This starts as a resource string and is passed by ref.
                        // InsertWelbeRixDeviceIntoIngress may replace it, and on success the value
                        // is parsed with clsCommon.ToInt as the device handle for ActivateDevice
                        // and EnableDevice.
                        String tmp_table_devcmd = app.GetString2(44658);
                        // The device tree table is loaded once and shared by every insert in the
                        // loop.
                        using (DataTable dt_tree = clsFuncs.GetAllDeviceInfo_TreeView())
                        {
                            foreach (DataRow dr in TerminalList.Rows)
                            {
                                if (IsDeviceSelected(dr[app.GetString2(44712)].ToString()))
                                {
                                    if (Function.InsertWelbeRixDeviceIntoIngress(dr, ref tmp_table_devcmd, dt_tree, isReplace, dr[app.GetString2(44732)].ToString()))
                                    {
                                        m_MigrateSuccess = true;
                                        clsFuncs.ActivateDevice(clsCommon.ToInt(tmp_table_devcmd), dr[app.GetString2(44756)].ToString(), string.Empty, dr[app.GetString2(44776)].ToString(), string.Empty, string.Empty, ref return_value);
                                        // The device is enabled only when activation reports 0
                                        // through return_value.
                                        if (return_value == 0)
                                            clsFuncs.EnableDevice(clsCommon.ToInt(tmp_table_devcmd), true);
                                        success++;
                                    }
                                    else
                                    {
                                        // An insert that fails goes to updateSiaccess when
                                        // replacing and to fail otherwise. Example: 3 selected
                                        // rows with 2 inserted and 1 refused without replace give
                                        // success=2 and fail=1, so the message has two parts.
                                        if (isReplace)
                                        {
                                            updateSiaccess++;
                                        }
                                        else
                                        {
                                            fail++;
                                        }
                                    }
                                }
                            }
                        }
                        // Each part is a localized template whose placeholder is replaced by its
                        // count. A part appears only when its count is above zero.
                        if (success > 0)
                            isSuccessMsg = clsFuncs.PopulateMultilangual(app.GetString2(44790)).Replace(app.GetString2(44844), success.ToString()) + app.GetString2(44852);

                        if (fail > 0)
                            isSuccessMsg += clsFuncs.PopulateMultilangual(app.GetString2(44858)).Replace(app.GetString2(44918), fail.ToString()) + app.GetString2(44926);

                        if (updateSiaccess > 0)
                            isSuccessMsg += AppLib.lib.clsFuncs.PopulateMultilangual(app.GetString2(44932)).Replace(app.GetString2(44984), updateSiaccess.ToString());

                        MainWindow.ShowMessageBox(isSuccessMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        
                    }
                }
                else if (tabControlSelectInfo.SelectedIndex == 1) //Download Employee
                {
                    if (EmployeeList != null && EmployeeList.Rows.Count > 0)
                    {
                        if (!clickSelectAllUser_Clicked)
                        {
                            MainWindow.ShowMessageBox(this, clsFuncs.PopulateMultilangual(app.GetString2(44992)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                            return;
                        }

                        isReplace = (bool)this.chkReplaceUser.IsChecked;
                        // Each selected user goes through SyncWelbeRixUserIntoIngress. A success
                        // recalculates that user's totals by id and counts in updateSiaccess. A
                        // failure counts in fail when replacing and in fail1 otherwise.
                        foreach (DataRow dr in EmployeeList.Rows)
                        {
                            if (IsUserSelected(dr[app.GetString2(45036)].ToString()))
                            {
                                if (Function.SyncWelbeRixUserIntoIngress(dr, isReplace))
                                {
                                    AppLib.lib.clsSQL.User_CalcTotalCountFPFace(dr[app.GetString2(45052)].ToString());
                                    updateSiaccess += 1;
                                }
                                else
                                {
                                    if (isReplace)
                                    {
                                        fail += 1;
                                    }
                                    else
                                    {
                                        fail1 += 1;
                                    }
                                }
                            }
                        }
                        // This is set once the loop finishes, whatever the counts.
                        m_MigrateSuccess = true;

                        if (updateSiaccess > 0)
                            sMsg = clsFuncs.PopulateMultilangual(app.GetString2(45068)).Replace(app.GetString2(45118), updateSiaccess.ToString()) + app.GetString2(45126);

                        if (fail1 > 0) //not replace
                        {
                            // Here the count and a resource suffix are joined inside the Replace
                            // call, while the other parts append their suffix after it.
                            sMsg = sMsg + clsFuncs.PopulateMultilangual(app.GetString2(45132)).Replace(app.GetString2(45188), fail1 + app.GetString2(45196));
                        }

                        if (fail > 0) //replace
                            sMsg += clsFuncs.PopulateMultilangual(app.GetString2(45202)).Replace(app.GetString2(45250), fail.ToString());

                        MainWindow.ShowMessageBox(sMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else //Download Transaction
                {
                    // The transaction path has no selection gate. Every fetched row in TxnList is
                    // passed to the insert in one call.
                    if (TxnList != null && TxnList.Rows.Count > 0)
                    {
                        if (Function.InsertWelbeRixTransactionIntoIngress(TxnList))
                        {
                            m_MigrateSuccess = true;

                            // The last row's first value becomes the next starting id, which the
                            // id-based fetch mode in getTransaction_Click reads from txtTxnId.
                            DataRow dr = TxnList.Rows[TxnList.Rows.Count - 1];
                            txtTxnId.Text = dr[app.GetString2(45258)].ToString();
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(app.GetString2(45278)), MessageBoxImage.Information);
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(app.GetString2(45330)),MessageBoxImage.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, app.GetString2(45376), app.GetString2(45466), ex.Message);
            }
        }

        #endregion
     
        /// <summary>
        /// Fills every caption from localized resources and has no try/catch. FindResource throws
        /// when the style key is missing, so a missing key would stop the constructor. The two
        /// upper tab headers use the style with fixed wrap sizes, and the three sub-tab headers
        /// only set a width.
        /// </summary>
        private void SetMultilingualForm()
        {
            Style dTemp = this.FindResource(app.GetString2(40516)) as Style;
            tabItem1.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(app.GetString2(40542))
                                                                                                      , 150, 35, 14, dTemp);
            tabItem2.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(app.GetString2(40570))
                                                                                                      , 150, 35, 14, dTemp);
            this.Title = clsFuncs.PopulateMultilangual(app.GetString2(40594));
            tblPart2.Text = clsFuncs.PopulateMultilangual(app.GetString2(40642));
            textBlock6.Text = clsFuncs.PopulateMultilangual(app.GetString2(40704));
            textBlock7.Text = clsFuncs.PopulateMultilangual(app.GetString2(40754));
            textBlock5.Text = clsFuncs.PopulateMultilangual(app.GetString2(40800));
            tblNoteInline.Text = clsFuncs.PopulateMultilangual(app.GetString2(40854));
            textBlock8.Text = clsFuncs.PopulateMultilangual(app.GetString2(40898));
            chkReplaceTerminal.Content = clsFuncs.PopulateMultilangual(app.GetString2(40944));
            chkReplaceUser.Content = clsFuncs.PopulateMultilangual(app.GetString2(40964));
            grcDeviceName.Header = clsFuncs.PopulateMultilangual(app.GetString2(40980));
            grcDeviceModel.Header = clsFuncs.PopulateMultilangual(app.GetString2(41004));  
            grcSerialNo.Header = clsFuncs.PopulateMultilangual(app.GetString2(41020));
            grcEmpID.Header = clsFuncs.PopulateMultilangual(app.GetString2(41040));
            grcTxnEmpId.Header = clsFuncs.PopulateMultilangual(app.GetString2(41058)); 
            grcEmpName.Header = clsFuncs.PopulateMultilangual(app.GetString2(41076));
            grcEmpEmail.Header = clsFuncs.PopulateMultilangual(app.GetString2(41104));
            grcTxnEmpId.Header = clsFuncs.PopulateMultilangual(app.GetString2(41118));
            grcTxnSerialNo.Header = clsFuncs.PopulateMultilangual(app.GetString2(41136));
            grcTxnLogTime.Header = clsFuncs.PopulateMultilangual(app.GetString2(41156));
            grcTxnverifycode.Header = clsFuncs.PopulateMultilangual(app.GetString2(41184));
            lblgbHeader1.Content = clsFuncs.PopulateMultilangual(app.GetString2(41208));
            tblUsername.Text = clsFuncs.PopulateMultilangual(app.GetString2(41254));
            tblPassword.Text = clsFuncs.PopulateMultilangual(app.GetString2(41284));
            btnLogin.Content = clsFuncs.PopulateMultilangual(app.GetString2(41314));
            btnGetTerminalList.Content = clsFuncs.PopulateMultilangual(app.GetString2(41330));
            btnGetEmpList.Content = clsFuncs.PopulateMultilangual(app.GetString2(41364));
            btnGetTransaction.Content = clsFuncs.PopulateMultilangual(app.GetString2(41390));
            tblCheckBox.Text = clsFuncs.PopulateMultilangual(app.GetString2(41422));
            rNewTxn.Content = clsFuncs.PopulateMultilangual(app.GetString2(41462));
            rViewFrom.Content = clsFuncs.PopulateMultilangual(app.GetString2(41528));
            TabItemEmployee.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(app.GetString2(41548)), 150);
            TabItemTerminals.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(app.GetString2(41560)), 150);
            TabItemTransaction.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(app.GetString2(41594)), 150);
            tblViewFrom.Text = clsFuncs.PopulateMultilangual(app.GetString2(41642));
            tblDeviceText.Text = clsFuncs.PopulateMultilangual(app.GetString2(41658));
            tblUserText.Text = clsFuncs.PopulateMultilangual(app.GetString2(41720));
            tblTxnText.Text = clsFuncs.PopulateMultilangual(app.GetString2(41778));
            chkIncludeDb.Content = clsFuncs.PopulateMultilangual(app.GetString2(41848));
        }

        /// <summary>
        /// Keeps the download button caption in step with the sub-tab that btnDonwload_Click will
        /// act on. Exceptions are swallowed.
        /// </summary>
        private void tabControlSelectInfo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (tabControlSelectInfo.SelectedIndex == 0)
                {
                    btnDonwload.Content = clsFuncs.PopulateMultilangual(app.GetString2(45696));
                }
                else if (tabControlSelectInfo.SelectedIndex == 1)
                {
                    btnDonwload.Content = clsFuncs.PopulateMultilangual(app.GetString2(45724));
                }
                else if (tabControlSelectInfo.SelectedIndex == 2)
                {
                    btnDonwload.Content = clsFuncs.PopulateMultilangual(app.GetString2(45748));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// After a row checkbox click, this recomputes the gate flag for the current sub-tab
        /// through SetViewFlag. The flag becomes true unless every visible row is unticked. The
        /// transaction sub-tab has no selection, so nothing happens there.
        /// </summary>
        private void SelectHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (tabControlSelectInfo.SelectedIndex == 0)
                {
                    clickSelectAllTerminal_Clicked = SetViewFlag(grdControlTerminalList, true);
                }
                else if (tabControlSelectInfo.SelectedIndex == 1)
                {
                    clickSelectAllUser_Clicked = SetViewFlag(grdEmployeeList, false);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Saves the checkbox state right away through UpdateWelbeRixField, choosing one of two
        /// resource-named field and value pairs. LoadLogin reads the stored flag back. Errors are
        /// ignored.
        /// </summary>
        private void chkIncludeDb_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkIncludeDb.IsChecked == true)
                {
                    Function.UpdateWelbeRixField(app.GetString2(45538), app.GetString2(45592));
                }
                else
                {
                    Function.UpdateWelbeRixField(app.GetString2(45598), app.GetString2(45652));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each edit writes the trimmed id to storage at once, so the next LoadLogin restores it.
        /// There is no try/catch here, so a failure propagates from the event.
        /// </summary>
        private void txtTxnId_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Function.UpdateWelbeRixField(app.GetString2(45658), txtTxnId.Text.Trim());
        }
    }
}
