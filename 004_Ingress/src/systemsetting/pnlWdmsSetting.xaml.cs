/*
 * Settings panel that edits three sets of service credentials: a WDMS server login, an ADMS server
 * login with company selection, and a PowerBI API key with a first auto-download time, the last
 * shown only on PostgreSQL. LoadUI runs LoadDefault, which applies translated captions, reads
 * stored values into the controls, locks the groups and starts a 5-second timer. Each group
 * follows one cycle: Edit unlocks its controls, Apply validates, logs in and saves, then reloads
 * from storage and locks again, and Cancel only reloads and locks. WDMS and ADMS pack port and
 * HTTPS flag into a semicolon-separated remark column, and the old* fields keep loaded values so
 * saves can tell what changed.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Xpf.Editors;

using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;

using TreeViewHelpers;

using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using MessageBoxOptions = System.Windows.MessageBoxOptions;


namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlWdmsSetting.xaml
    /// </summary>
    public partial class pnlWdmsSetting : UserControl
    {
        /// <summary>
        /// Language code the captions were last built for; LoadDefault compares it with
        /// SystemSettings.LanguageCode so PopulateMultilangual runs only when the code differs.
        /// </summary>
        string CurrLang;

        string oldAdmsServer;   // The value before the record is edited.
        string oldAdmsLogin;    // The value before the record is edited.
        /// <summary>
        /// ADMSapi.CompanyId as it stood when the ADMS group was loaded. StoreADMSInfo compares it,
        /// together with oldAdmsServer and oldAdmsLogin, to the new values, where oldAdmsLogin is
        /// the whole remark string rather than a user name.
        /// </summary>
        string oldCompanyID;
        /// <summary>
        /// PowerBI licence key as loaded; StorePowerBI updates the key and writes an audit entry
        /// only when the trimmed text box differs from it.
        /// </summary>
        string oldApiKey;       // The value before the record is edited.
        /// <summary>
        /// Holds the import time in its displayed form, AM/PM when the 12-hour format is active,
        /// and is written as the old value in the audit trail.
        /// </summary>
        string oldLastupload;   // The value before the record is edited.
        /// <summary>
        /// Raised on the UI thread by btnUpload_Click after a successful upload dialog, then read
        /// and cleared by the timer callback, which runs on a timer thread.
        /// </summary>
        private bool _requestUpdate;
        /// <summary>
        /// Kept in a field so WindowCompany_Choose, hooked to the dialog's apply button, can read
        /// the company list the user ticked.
        /// </summary>
        private winADMSCompany winCompany;
        /// <summary>
        /// A System.Timers timer, so its Elapsed handler runs off the UI thread. The instance made
        /// in the constructor is replaced in LoadDefault, and that replacement is the one started.
        /// </summary>
        private Timer time1;

        public pnlWdmsSetting()
        {
            InitializeComponent();

            CurrLang = "";
            oldAdmsServer = string.Empty;       // API
            oldAdmsLogin = string.Empty;        // API
            oldCompanyID = string.Empty;        // API
            oldApiKey = string.Empty;           // API
            oldLastupload = string.Empty;       // PowerBI
            _requestUpdate = false;
            time1 = new Timer();
        }

        /// <summary>
        /// Public entry point for showing the panel; all the work is in LoadDefault.
        /// </summary>
        public void LoadUI()
        {
            LoadDefault();
        }

        protected void PopulateMultilangual()
        {
            // Every caption goes through clsFuncs.PopulateMultilangual with an English key. The
            // Apply and Cancel buttons of all three groups get the captions "Login" and "Logout".
            gbDBInfo.Header = clsFuncs.PopulateMultilangual("WDMS");
            gbADMS.Header = clsFuncs.PopulateMultilangual("ADMS");

            lblServer.Text = clsFuncs.PopulateMultilangual("IP Address");
            lblUserName.Text = clsFuncs.PopulateMultilangual("User Name");
            lblPassword.Text = clsFuncs.PopulateMultilangual("Password");
            chkShow.Content = clsFuncs.PopulateMultilangual("Show Password");
            btnApply.Content = clsFuncs.PopulateMultilangual("Login");            
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Logout");
            btnTest.Content = clsFuncs.PopulateMultilangual("Test Connection");
            lblport.Text = clsFuncs.PopulateMultilangual("Port");
            // The HTTPS label spans two lines: a fixed "Http", then the translated "(Https)" below
            // it.
            lblHttp.Text = "Http\n" + clsFuncs.PopulateMultilangual("(Https)");

            btnAApply.Content = clsFuncs.PopulateMultilangual("Login");
            btnAEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnACancel.Content = clsFuncs.PopulateMultilangual("Logout");
            btnATest.Content = clsFuncs.PopulateMultilangual("Test Connection");
            lblAServer.Text = clsFuncs.PopulateMultilangual("IP Address");
            lblAPort.Text = clsFuncs.PopulateMultilangual("Port");
            lblAUserName.Text = clsFuncs.PopulateMultilangual("User Name");
            lblAPassword.Text = clsFuncs.PopulateMultilangual("Password");
            chkAShow.Content = clsFuncs.PopulateMultilangual("Show Password");
            lblAHttp.Text = "Http\n" + clsFuncs.PopulateMultilangual("(Https)");

            lblApiKey.Text = clsFuncs.PopulateMultilangual("Api Key");
            lblLastSync.Text = clsFuncs.PopulateMultilangual("Last Sync");
            tblSpecifyAutoDownload.Text = clsFuncs.PopulateMultilangual("Specify first auto download");

            btnBApply.Content = clsFuncs.PopulateMultilangual("Login");
            btnBEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnBCancel.Content = clsFuncs.PopulateMultilangual("Logout");
            btnBTest.Content = clsFuncs.PopulateMultilangual("Test Connection");
            btnUpload.Content = clsFuncs.PopulateMultilangual("Upload");
        }

        protected void LoadDefault()
        {
            if (CurrLang != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                CurrLang = SystemSettings.LanguageCode;
            }

            // Values are loaded before locking, so the test-button check at the end of this method
            // sees the loaded text.
            LoadData();

            // Disable all the control.
            SetControlEditable(false, false);
            // One call per group, because SetControlEditable touches only the group chosen by
            // isADMS. Each call also sets SystemSettings.IsEditState, so these calls leave it
            // false.
            SetControlEditable(false, true);
            // On PostgreSQL the PowerBI row takes the remaining space (star sizing) and is locked.
            // Otherwise height 0 hides the row, and its controls are not locked here.
            if (SystemSettings.Database == DatabaseType.PostgreSQL)
            {
                gridPowerBI.Height = new GridLength(1, GridUnitType.Star); 

                // Disable all the control.
                SetControlEditable_PowerBI(false);
            }
            else
            {
                gridPowerBI.Height = new GridLength(0);
            }
            TestButtonClickable();

            // The Edit buttons of all three groups are enabled and reachable by Tab only with the
            // WDMS configuration privilege. Apply and Cancel are not touched because they stay
            // collapsed until Edit is pressed.
            btnEdit.IsTabStop = btnEdit.IsEnabled = btnAEdit.IsTabStop = btnAEdit.IsEnabled = btnBEdit.IsTabStop = btnBEdit.IsEnabled = (UserPrivilege.SystemSettings.WDMSConfiguration);

            // Each LoadDefault call builds and starts a new timer with a 5000 ms interval.
            // AutoReset keeps it firing at that interval.
            time1 = new Timer();
            time1.AutoReset = true;
            time1.Interval = 5000;

            // Runs on a timer thread, which is why LoadPowerBIdata writes to controls through
            // Dispatcher.Invoke. A flag raised by btnUpload_Click is picked up within about 5
            // seconds.
            time1.Elapsed += delegate(object a, ElapsedEventArgs b)
            {
                if (_requestUpdate)
                {
                    // Update webster data
                    LoadPowerBIdata();

                    // Cleared after the reload, so each successful upload causes one refresh.
                    _requestUpdate = false;
                }
            };
            time1.Start();
        }

        protected void LoadData()
        {
            // Each loader catches its own errors, so a failure in one group still leaves the other
            // groups loaded.
            LoadWDMSdata();
            LoadADMSdata();
            LoadPowerBIdata();
        }
         
        protected void LoadWDMSdata()
        {
            try
            {
                // Only the first row is used. The remark holds "token;port;True|False" as written
                // by StoreDBInfo; part 0 is not read back.
                using (DataTable dt = Function.GetWDMSLogin())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Example: remark "abc;8081;True" splits into three parts, giving port
                        // 8081 and HTTPS checked. With fewer parts, the port box and the check box
                        // keep their previous contents, unlike LoadADMSdata, which clears them.
                        string[] HttpsPort = dt.Rows[0]["remark"].ToString().Split(';');
                        txtServer.Text = dt.Rows[0]["ip_address"].ToString();
                        txtUserName.Text = dt.Rows[0]["username"].ToString();
                        txtPassword2.Text = dt.Rows[0]["password"].ToString();
                        if (HttpsPort.Length > 1)
                        {
                            txtPort.Text = HttpsPort[1];
                        }
                        if (HttpsPort.Length > 2)
                        {
                            chkHttps.IsChecked = HttpsPort[2].Equals("True");
                        }
                    }
                    else
                    {
                        // No stored row: all WDMS fields are cleared.
                        txtServer.Text = string.Empty;
                        txtUserName.Text = string.Empty;
                        txtPassword2.Text = string.Empty;
                        txtPort.Text = string.Empty;
                        chkHttps.IsChecked = false;
                    }
                }
            }
            catch
            { }
        }

        protected void LoadADMSdata()
        {
            try
            {
                // Taken from the API client's current state, not from the table, before the stored
                // row is read.
                oldCompanyID = ADMSapi.CompanyId;

                using (DataTable dt = Function.GetADMSLogin())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The server is written to the box and remembered in one statement. The
                        // remark is kept whole so StoreADMSInfo can compare it with the rebuilt
                        // one.
                        oldAdmsServer = txtAServer.Text = dt.Rows[0]["ip_address"].ToString();
                        oldAdmsLogin = dt.Rows[0]["remark"].ToString();
                        // Remark layout "apikey;port;True|False;companyId" as built by
                        // StoreADMSInfo. The port comes from part 1 and HTTPS from part 2, and
                        // each is reset when its part is missing.
                        string[] HttpsPort = oldAdmsLogin.Split(';');
                        txtAUserName.Text = dt.Rows[0]["username"].ToString();
                        txtAPassword2.Text = dt.Rows[0]["password"].ToString();

                        if (HttpsPort.Length > 1)
                        {
                            txtAPort.Text = HttpsPort[1];
                        }
                        else
                        {
                            txtAPort.Text = string.Empty;
                        }
                        if (HttpsPort.Length > 2)
                        {
                            chkAHttps.IsChecked = HttpsPort[2].Equals("True");
                        }
                        else
                        {
                            chkAHttps.IsChecked = false;
                        }
                    }
                    else
                    {
                        txtAServer.Text = string.Empty;
                        txtAPort.Text = string.Empty;
                        txtAUserName.Text = string.Empty;
                        txtAPassword2.Text = string.Empty;
                        chkAHttps.IsChecked = false;
                    }
                }
            }
            catch
            { }
        }
         
        /// <summary>
        /// Called both on the UI thread and from the timer thread. Every control write goes through
        /// Dispatcher.Invoke, which runs the delegate directly when already on the UI thread. Any
        /// exception, from parsing or from the settings lookup, is swallowed and leaves the
        /// remaining boxes unchanged.
        /// </summary>
        protected void LoadPowerBIdata()
        {
            try
            {
                // Reads the stored PowerBI cloud record: licence_key fills the API key box and
                // last_upload fills Last Sync. Without a row, both boxes keep their previous text.
                using (DataTable dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.PowerBI))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        oldApiKey = dt.Rows[0]["licence_key"].ToString();
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            txtApiKey.Text = oldApiKey;
                        }));

                        // last_upload is parsed by hand. Splitting at the space must give 2 parts,
                        // the date at '-' 3 parts (year, month, day) and the time at ':' 3 parts
                        // (hour, minute, second). Any other shape leaves txtLastSync unchanged.
                        // Numbers DateTime rejects throw, and the catch then also skips the
                        // import-time section below.
                        string ApiLastModified = dt.Rows[0]["last_upload"].ToString();
                        if (!string.IsNullOrEmpty(ApiLastModified))
                        {
                            string[] date = ApiLastModified.Split(' ');
                            if (date.Length == 2)
                            {
                                string[] dateDetail = date[0].Split('-');
                                string[] timeDetail = date[1].Split(':');

                                if (dateDetail.Length == 3 && timeDetail.Length == 3)
                                {
                                    DateTime lastUpload = new DateTime(clsCommon.ToInt(dateDetail[0]), clsCommon.ToInt(dateDetail[1]), clsCommon.ToInt(dateDetail[2]), clsCommon.ToInt(timeDetail[0]), clsCommon.ToInt(timeDetail[1]), clsCommon.ToInt(timeDetail[2]));

                                    // Update webster last upload
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        // Shown in the application's date-time format with
                                        // seconds.
                                        txtLastSync.Text = lastUpload.ToString(clsFuncs.GetToStringDateTimeFormatWithSecond());
                                    }));
                                }
                            }
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                txtLastSync.Text = "";
                            }));
                        }
                    }
                }

                // The edit mask is set before the value, so the text below is shown in the
                // matching format: "h:mm tt" for 12-hour, "HH:mm" otherwise.
                using (DataTable dt = clsFuncs.GetAllSystemSettings())
                {
                    if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                    {
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            ControlInvoker.InitializeEditTimeControl(txtSpecifyFirst, "h:mm tt");
                        }));
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            ControlInvoker.InitializeEditTimeControl(txtSpecifyFirst, "HH:mm");
                        }));
                    }

                    // The import time is column 1 of the settings row whose module is
                    // webimportTime. If no row matches, dr[0] throws and the catch leaves the box
                    // as it was. In 12-hour mode the text goes through Convert2400ToAMPM first.
                    DataRow[] dr = dt.Select("module = 'webimportTime'");
                    if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                    {
                        oldLastupload = clsFuncs.Convert2400ToAMPM(dr[0][1].ToString());
                    }
                    else
                    {
                        oldLastupload = dr[0][1].ToString();
                    }

                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        txtSpecifyFirst.Text = oldLastupload;
                    }));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The test buttons are enabled only when all five fields of their group are filled. The
        /// WDMS check uses raw text, while the ADMS check trims, so a whitespace-only ADMS field
        /// keeps the ADMS test disabled. Both password boxes are checked even though they mirror
        /// each other.
        /// </summary>
        protected void TestButtonClickable()
        {
            if (txtServer.Text != string.Empty && txtPort.Text != string.Empty && txtUserName.Text != string.Empty && txtPassword.Text != string.Empty && txtPassword2.Text != string.Empty)
                btnTest.IsEnabled = true;
            else
                btnTest.IsEnabled = false;

            if (txtAServer.Text.Trim() != string.Empty && txtAPort.Text.Trim() != string.Empty && txtAUserName.Text.Trim() != string.Empty && txtAPassword.Text.Trim() != string.Empty && txtAPassword2.Text.Trim() != string.Empty)
            {
                btnATest.IsEnabled = btnATest.IsTabStop = true;
            }
            else
            {
                btnATest.IsEnabled = btnATest.IsTabStop = false;
            }
        }

        /// <summary>
        /// status true unlocks the chosen group and shows Apply and Cancel in place of Edit; false
        /// reverses this. SystemSettings.IsEditState is a single global flag set to status for
        /// either group, so it reflects whichever group was touched last.
        /// </summary>
        protected void SetControlEditable(bool status, bool isADMS)
        {
            try
            {
                SystemSettings.IsEditState = status;

                if (!isADMS)
                {
                    txtUserName.IsEnabled = txtUserName.IsTabStop = status;
                    txtServer.IsEnabled = txtServer.IsTabStop = status;
                    txtPassword.IsEnabled = txtPassword.IsTabStop = status;
                    txtPassword2.IsEnabled = txtPassword2.IsTabStop = status;
                    txtPort.IsEnabled = txtPort.IsTabStop = status;
                    chkShow.IsTabStop = chkShow.IsEnabled = status;
                    chkHttps.IsTabStop = chkHttps.IsEnabled = status;

                    if (status)
                    {
                        btnApply.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Visible;
                        btnEdit.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        btnApply.Visibility = Visibility.Collapsed;
                        btnCancel.Visibility = Visibility.Collapsed;
                        btnEdit.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    txtAServer.IsEnabled = txtAServer.IsTabStop = status;
                    txtAPort.IsEnabled = txtAPort.IsTabStop = status;
                    txtAUserName.IsEnabled = txtAUserName.IsTabStop = status;
                    txtAPassword.IsEnabled = txtAPassword.IsTabStop = status;
                    txtAPassword2.IsEnabled = txtAPassword2.IsTabStop = status;
                    chkAHttps.IsTabStop = chkAHttps.IsEnabled = status;
                    chkAShow.IsTabStop = chkAShow.IsEnabled = status;

                    if (status)
                    {
                        btnAApply.Visibility = Visibility.Visible;
                        btnACancel.Visibility = Visibility.Visible;
                        btnAEdit.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        btnAApply.Visibility = Visibility.Collapsed;
                        btnACancel.Visibility = Visibility.Collapsed;
                        btnAEdit.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// PowerBI counterpart of SetControlEditable. Upload is hidden while editing and shown
        /// again when locked. This one does not set SystemSettings.IsEditState.
        /// </summary>
        protected void SetControlEditable_PowerBI(bool status)
        {
            txtApiKey.IsEnabled = txtApiKey.IsTabStop = status;
            txtSpecifyFirst.IsEnabled = txtSpecifyFirst.IsTabStop = status;

            if (status)
            {
                btnBApply.Visibility = Visibility.Visible;
                btnBCancel.Visibility = Visibility.Visible;
                btnBEdit.Visibility = System.Windows.Visibility.Collapsed;
                btnUpload.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                btnBApply.Visibility = Visibility.Collapsed;
                btnBCancel.Visibility = Visibility.Collapsed;
                btnBEdit.Visibility = System.Windows.Visibility.Visible;
                btnUpload.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns "" when the WDMS fields are all empty, or all filled with no special character
        /// in either password box. Otherwise it returns a warning text.
        /// </summary>
        protected string ErrorFree()
        {
            string strReturnMessage = "";

            // An all-empty group counts as valid, so StoreDBInfo still goes on to a login attempt
            // with blank values.
            if (txtServer.Text == string.Empty && txtPort.Text == string.Empty && txtUserName.Text == string.Empty && txtPassword.Text == string.Empty && txtPassword2.Text == string.Empty)
            {
            }
            else if (txtServer.Text == string.Empty || txtPort.Text == string.Empty || txtUserName.Text == string.Empty || txtPassword.Text == string.Empty || txtPassword2.Text == string.Empty || clsCommon.IsContainSpecialChar(txtPassword.Text.Trim()) || clsCommon.IsContainSpecialChar(txtPassword2.Text.Trim()))
            {
                // iCount counts the problems found. Example: only the port is missing, giving the
                // single list "Port, For Image, Please insert Port too, " (translated). With two
                // or more problems, such as an empty server and user name (iCount 2), the whole
                // text is replaced by the translated "Please insert".
                int iCount = 0;

                if (txtServer.Text.Trim().Equals(string.Empty))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("IP Address") + ", ";
                    iCount += 1;
                }

                if (txtPort.Text.Trim().Equals(string.Empty))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("Port") + ", " + clsFuncs.PopulateMultilangual("For Image, Please insert Port too") + ", ";
                    iCount += 1;
                }

                if (txtUserName.Text.Trim().Equals(string.Empty))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("User Name") + ", ";
                    iCount += 1;
                }

                // Counted once even if both password boxes are empty.
                if (txtPassword.Text.Trim() == "" || txtPassword2.Text.Trim() == "")
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("Password") + ", ";
                    iCount += 1;
                }

                // The special-character test runs on both trimmed password boxes.
                if (clsCommon.IsContainSpecialChar(txtPassword.Text.Trim()) || clsCommon.IsContainSpecialChar(txtPassword2.Text.Trim()))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("Password cannot contain") + ", ";
                    iCount += 1;
                }

                if (iCount > 1)
                    strReturnMessage = clsFuncs.PopulateMultilangual("Please insert");
            }

            return strReturnMessage;
        }

        /// <summary>
        /// Same rules and messages as ErrorFree, applied to the ADMS fields. Every comparison
        /// trims, so whitespace-only counts as empty here.
        /// </summary>
        protected string ADMSErrorFree()
        {
            string strReturnMessage = string.Empty;

            if (txtAServer.Text.Trim() == string.Empty && txtAPort.Text.Trim() == string.Empty && txtAUserName.Text.Trim() == string.Empty && txtAPassword.Text.Trim() == string.Empty && txtAPassword2.Text.Trim() == string.Empty)
            {
            }
            else if (txtAServer.Text.Trim() == string.Empty || txtAPort.Text.Trim() == string.Empty || txtAUserName.Text.Trim() == string.Empty || txtAPassword.Text.Trim() == string.Empty || txtAPassword2.Text.Trim() == string.Empty || clsCommon.IsContainSpecialChar(txtAPassword.Text.Trim()) || clsCommon.IsContainSpecialChar(txtAPassword2.Text.Trim()))
            {
                int iCount = 0;

                if (txtAServer.Text.Trim().Equals(string.Empty))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("IP Address") + ", ";
                    iCount += 1;
                }

                if (txtAPort.Text.Trim().Equals(string.Empty))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("Port") + ", " + clsFuncs.PopulateMultilangual("For Image, Please insert Port too") + ", ";
                    iCount += 1;
                }

                if (txtAUserName.Text.Trim().Equals(string.Empty))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("User Name") + ", ";
                    iCount += 1;
                }

                if (txtAPassword.Text.Trim() == "" || txtAPassword2.Text.Trim() == "")
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("Password") + ", ";
                    iCount += 1;
                }

                if (clsCommon.IsContainSpecialChar(txtAPassword.Text.Trim()) || clsCommon.IsContainSpecialChar(txtAPassword2.Text.Trim()))
                {
                    strReturnMessage = strReturnMessage + clsFuncs.PopulateMultilangual("Password cannot contain") + ", ";
                    iCount += 1;
                }

                if (iCount > 1)
                    strReturnMessage = clsFuncs.PopulateMultilangual("Please insert");
            }

            return strReturnMessage;
        }

        /// <summary>
        /// Returns true only when SaveWDMSLogin succeeds. It returns false at once while
        /// MainWindow.IsServerConfigurationChange is true, and shows the validation text and
        /// returns false when ErrorFree reports a problem.
        /// </summary>
        public async Task<bool> StoreDBInfo()
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            string sTempIP = string.Empty;
            string sTempLogin = string.Empty;
            bool TestResult = false;

            try
            {
                string strReturnMessage = ErrorFree();
                if (strReturnMessage == "")
                {
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    sTempIP = ((bool)chkHttps.IsChecked ? "https" : "http")
                            + "://" + txtServer.Text.Trim()
                            + ":" + txtPort.Text.Trim();

                    // A successful login makes the URL, user, password and token the app-wide WDMS
                    // session held in MainWindow.
                    if (await WDMSapi.LoginAsync(txtUserName.Text.Trim(), txtPassword2.Text.Trim(), sTempIP))
                    {
                        MainWindow.gWdmsDomainUrl = sTempIP;
                        MainWindow.gWdmsUsername = txtUserName.Text.Trim();
                        MainWindow.gWdmsPassword = txtPassword2.Text.Trim();
                        MainWindow.gWdmsToken = WDMSapi.Token;

                        TestResult = true;
                    }

                    // Give option to user continue or not 
                    if (!TestResult)
                    {
                        // A failed login still offers to keep the credentials; Yes saves them as
                        // if the login had worked.
                        MessageBoxResult result = MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The credential you have entered is valid.\nHowever, the login to WDMS server has failed.") + "\n\n" +
                            clsFuncs.PopulateMultilangual("Do you wish to continue using the provided credential?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.Yes, MessageBoxOptions.None);
                        if (result == MessageBoxResult.Yes)
                        {
                            TestResult = true;
                        }
                    }

                    if (TestResult)
                    {
                        // Remark "token;port;True|False", the layout LoadWDMSdata splits. The
                        // token is whatever WDMSapi.Token holds, including after a failed login
                        // that the user chose to keep.
                        sTempLogin = WDMSapi.Token + ";" +
                                     txtPort.Text.Trim() + ";" +
                                     ((bool)chkHttps.IsChecked ? "True" : "False");

                        if (Function.SaveWDMSLogin(txtServer.Text.Trim(), string.Empty, txtUserName.Text.Trim(), txtPassword2.Text.Trim(), sTempLogin))
                        {
                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                            return true;
                        }
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(strReturnMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("General", "Ingress.systemsetting.pnlWdmsSetting", "StoreDBInfo", ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Fail to save WDMS setting."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }

            // Reached after a declined prompt, a failed save, a validation message or an
            // exception; the cursor is restored and false returned.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            return false;
        }

        /// <summary>
        /// Returns true only when SaveADMSLogin runs and succeeds. The same configuration-change
        /// guard and validation as StoreDBInfo apply, using ADMSErrorFree.
        /// </summary>
        public async Task<bool> StoreADMSInfo()
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            string sTempIP = string.Empty;
            string sTempLogin = string.Empty;
            bool TestResult = false;

            try
            {
                string strReturnMessage = ADMSErrorFree();
                if (strReturnMessage == "")
                {
                    this.Cursor = System.Windows.Input.Cursors.Wait;

                    sTempIP = ((bool)chkAHttps.IsChecked ? "https" : "http")
                            + "://" + txtAServer.Text.Trim()
                            + ":" + txtAPort.Text.Trim();
                    // Local copy of the client's current key, shadowing the field of the same
                    // name; the PowerBI field is not touched here.
                    string oldApiKey = ADMSapi.ApiKey;

                    // The key is cleared before the login, and restored on failure, so the company
                    // lookup below can still run with the earlier key.
                    ADMSapi.ApiKey = string.Empty;
                    if (await ADMSapi.LoginAsync(txtAUserName.Text.Trim(), txtAPassword2.Text.Trim(), sTempIP))
                    {
                        MainWindow.gAdmsDomainUrl = sTempIP;
                        MainWindow.gAdmsUsername = txtAUserName.Text.Trim();
                        MainWindow.gAdmsPassword = txtAPassword2.Text.Trim();
                    }
                    else
                    {
                        ADMSapi.ApiKey = oldApiKey;
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }

                    // The company lookup needs a non-empty key. CompanyId is cleared first, so the
                    // value saved below comes from what happens after this point, for example from
                    // the dialog.
                    if (ADMSapi.ApiKey != string.Empty)
                    {
                        ADMSapi.CompanyId = string.Empty;
                        using (DataTable dt = await ADMSapi.GetCompany(string.Empty))
                        {
                            // Any company row counts as success. censorResult is true when the
                            // licence info carries a company name. The selection dialog opens when
                            // there is no such name or when more than one company is returned.
                            if (dt.Rows.Count > 0)
                            {
                                TestResult = true;
                                AdmsLicenseInfo info;
                                bool censorResult = false;
                                info = await ADMSapi.GetLicenseInfo();
                                if (!string.IsNullOrEmpty(info.company.name))
                                    censorResult = true;
                                if (!censorResult || dt.Rows.Count > 1)
                                {
                                    // ShowDialog blocks until the dialog closes. Its apply button
                                    // is routed to WindowCompany_Choose, which sets
                                    // ADMSapi.CompanyId from the ticked entry.
                                    winCompany = new winADMSCompany(dt, censorResult);
                                    winCompany.btnApply.Click += new RoutedEventHandler(WindowCompany_Choose);
                                    winCompany.ShowDialog();
                                }
                            }
                        }
                    }

                    // Give option to user continue or not 
                    if (!TestResult)
                    {
                        if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The credential you have entered is valid.\nHowever, the login to ADMS server has failed.") + "\n\n" +
                            clsFuncs.PopulateMultilangual("Do you wish to continue using the provided credential?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.Yes, MessageBoxOptions.None) == MessageBoxResult.Yes)
                        {
                            TestResult = true;                        
                        }
                    }

                    if (TestResult)
                    {
                        // Remark "apikey;port;True|False;companyId", which LoadADMSdata reads back
                        // by position.
                        sTempLogin = ADMSapi.ApiKey + ";" +
                                     txtAPort.Text.Trim() + ";" +
                                     ((bool)chkAHttps.IsChecked ? "True" : "False") + ";" + 
                                     ADMSapi.CompanyId;

                        // Saves only when the server, remark or company differs from the loaded
                        // values. With nothing changed, the method falls through and returns false
                        // even though the credentials were accepted.
                        if (oldAdmsServer != txtAServer.Text.Trim() || oldAdmsLogin != sTempLogin || oldCompanyID != ADMSapi.CompanyId)
                        {
                            if (Function.SaveADMSLogin(txtAServer.Text.Trim(), ADMSapi.CompanyId, txtAUserName.Text.Trim(), txtAPassword2.Text.Trim(), sTempLogin))
                            {
                                this.Cursor = System.Windows.Input.Cursors.Arrow;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(strReturnMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("General", "Ingress.systemsetting.pnlWdmsSetting", "StoreADMSInfo", ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Fail to save ADMS setting."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
            return false;
        }

        /// <summary>
        /// Makes two independent updates, each followed by an audit entry. Returns true when each
        /// update that was needed succeeded; an exception shows a message and returns false.
        /// </summary>
        public bool StorePowerBI()
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            bool IsSuccess1 = true;
            bool IsSuccess2 = true;

            try
            {
                // The typed time is normalised by ProcessDateTimeFormat before it is compared and
                // stored.
                string WebsterimportTime = clsFuncs.ProcessDateTimeFormat(txtSpecifyFirst.Text.Trim(), true);
                if (oldLastupload != WebsterimportTime)
                {
                    // On success, the audit entry records old and new time, the current user, and
                    // element 1 of MainWindow.selectedNode.Tag, which the cast requires to be an
                    // object array.
                    if (clsFuncs.UpdateSystemSettings("webimportTime", WebsterimportTime))
                    {
                        // Audit Trail 
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.PowerBI.ToString(), "Edit PowerBI Auto import time", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "WebImport Time", oldLastupload, WebsterimportTime, "Ingress");
                    }
                    else
                    {
                        IsSuccess1 = false;
                    }
                }

                // The key is compared and stored trimmed.
                if (oldApiKey != txtApiKey.Text.Trim())
                {
                    if (Function.UpdateApiKey(txtApiKey.Text.Trim()))
                    {
                        // Audit Trail 
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.PowerBI.ToString(), "Edit Webster API key", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "API Key", oldApiKey, txtApiKey.Text.Trim(), "Ingress");
                    }
                    else
                    {
                        IsSuccess2 = false;
                    }
                }

                return IsSuccess1 && IsSuccess2;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("General", "Ingress.systemsetting.pnlWdmsSetting", "StorePowerBI", ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Fail to save Webster setting."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            
            return false;
        }

        /// <summary>
        /// Scans the dialog's company list. If several entries are ticked, the last one wins. With
        /// none ticked, CompanyId is left as StoreADMSInfo set it. Errors are logged but not shown.
        /// </summary>
        private void WindowCompany_Choose(object sender, RoutedEventArgs e)
        {
            string selectCompany = string.Empty;
            try
            {
                foreach (var company in winCompany._companyCollection)
                {
                    if (company.company_select) // only one can be selected at a time
                    {
                        selectCompany = company.company_id;
                    }
                }

                if (!string.IsNullOrEmpty(selectCompany))
                {
                    ADMSapi.CompanyId = selectCompany;
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ADMS Api", "When trying to select company", ex.ToString());
                return;
            }
        }

        /// <summary>
        /// The cursor change is followed by DoEvents so it appears before the long-running work
        /// that follows.
        /// </summary>
        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            DoEvents();
        }

        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            DoEvents();
        }
 
        /// <summary>
        /// A synchronous Invoke of an empty delegate at Background priority returns only after
        /// queued work of higher priority, such as rendering, has run.
        /// </summary>
        protected void DoEvents()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        /// <summary>
        /// Makes sure a Backup folder exists under the application directory (CreateDirectory does
        /// nothing if it is already there), then opens the database-management dialog in upload
        /// mode. Returns true only when the dialog result is true.
        /// </summary>
        protected bool MySqlDump()
        {
            string sTargetLocation = AppDomain.CurrentDomain.BaseDirectory + @"Backup\";
            System.IO.Directory.CreateDirectory(sTargetLocation);

            wDatabaseManagement winDatabaseManagement = new wDatabaseManagement(DatabaseManagement.DatabaseUpload, sTargetLocation, false, "", true, null); 

            if (winDatabaseManagement.ShowDialog() == true)
                return true;

            return false;
        }

        #region  PowerBI

        /// <summary>
        /// Unlocks the PowerBI group unless a server configuration change is pending.
        /// </summary>
        private void btnBEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetControlEditable_PowerBI(true);
        }

        /// <summary>
        /// The result of StorePowerBI is ignored. The reload then shows what is actually stored,
        /// whether or not the save worked. The configuration-change guard is inside StorePowerBI.
        /// </summary>
        private void btnBApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StorePowerBI();

                LoadPowerBIdata();

                SetControlEditable_PowerBI(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Webster", "Ingress.systemsetting.pnlWdmsSetting", "btnBApply_Click", ex.Message);
            }
        }

        /// <summary>
        /// Discards edits by reloading stored values, then locks the group.
        /// </summary>
        private void btnBCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            LoadPowerBIdata();

            SetControlEditable_PowerBI(false);
        }

        /// <summary>
        /// An empty key returns silently. Otherwise the typed key is checked against the stored
        /// PowerBI row, and the returned text is shown. Without a stored row, no message appears.
        /// </summary>
        private async void btnBTest_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            ShowWaitCursor();
            btnBTest.IsEnabled = false;

            try
            {
                if (string.IsNullOrEmpty(txtApiKey.Text.Trim()))
                {
                    ShowArrowCursor();
                    btnBTest.IsEnabled = true;
                    return;
                }

                string verifyResult = string.Empty;

                using (DataTable dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.PowerBI))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        verifyResult = await PowerBI.VerifyAPIKey(txtApiKey.Text.Trim(), dt.Rows[0]);
                        MainWindow.ShowMessageBox(verifyResult, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Webster", "Ingress.systemsetting.pnlWdmsSetting", "btnBTest_Click", ex.Message);
            }

            ShowArrowCursor();
            btnBTest.IsEnabled = true;
        }

        /// <summary>
        /// Requires an API key before opening the upload dialog.
        /// </summary>
        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            ShowWaitCursor();

            try
            {
                if (string.IsNullOrEmpty(txtApiKey.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please insert webster API key"));
                    ShowArrowCursor();
                    return;
                }

                // A successful dialog raises the flag, and the timer then refreshes Last Sync; the
                // panel is not reloaded directly here.
                if (MySqlDump())
                {
                    _requestUpdate = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Webster", "Ingress.systemsetting.pnlWdmsSetting", "btnUpload_Click", ex.Message);
            }

            ShowArrowCursor();
        }

        /// <summary>
        /// Every key press is passed to ControlInvoker.LockTextControl by key name.
        /// </summary>
        private void txtSpecifyFirst_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ControlInvoker.LockTextControl(sender, e.Key.ToString());
        }

        #endregion

        #region WDMS Server Setting

        /// <summary>
        /// The import-from-WDMS bar is hidden only when both groups are incomplete; the ADMS half
        /// ignores txtAPassword. The bar follows the text boxes, not the save outcome. The save
        /// result is ignored, and the reload shows what is stored.
        /// </summary>
        private async void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if ((txtServer.Text.Trim() == string.Empty || txtPort.Text.Trim() == string.Empty || txtUserName.Text.Trim() == string.Empty || txtPassword.Text.Trim() == string.Empty || txtPassword2.Text.Trim() == string.Empty) && (txtAServer.Text.Trim() == string.Empty || txtAPort.Text.Trim() == string.Empty || txtAUserName.Text.Trim() == string.Empty || txtAPassword2.Text.Trim() == string.Empty))
                MainWindow.barImportFromWDMS.IsVisible = false;
            else
                MainWindow.barImportFromWDMS.IsVisible = true;

            await StoreDBInfo();            

            this.LoadWDMSdata();
            this.SetControlEditable(false, false);
        }

        /// <summary>
        /// Both boxes hold the same password. Checking shows txtPassword and hides txtPassword2;
        /// Hidden keeps the layout space.
        /// </summary>
        private void chkShow_Checked(object sender, RoutedEventArgs e)
        {
            txtPassword.Visibility = Visibility.Visible;
            txtPassword2.Visibility = Visibility.Hidden;
        }

        private void chkShow_Unchecked(object sender, RoutedEventArgs e)
        {
            txtPassword.Visibility = Visibility.Hidden;
            txtPassword2.Visibility = Visibility.Visible;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetControlEditable(true, false);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.LoadWDMSdata();
            this.SetControlEditable(false, false);
        }

        /// <summary>
        /// Tests the typed values without saving them.
        /// </summary>
        private async void btnTest_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            
            ShowWaitCursor();
            btnTest.IsEnabled = false;

            try
            {
                string sTempIP = string.Empty;
                sTempIP = ((bool)chkHttps.IsChecked ? "https" : "http")
                        + "://" + txtServer.Text.Trim()
                        + ":" + txtPort.Text.Trim();

                if (await WDMSapi.TestingConnectionAsync(txtUserName.Text.Trim(), txtPassword2.Text.Trim(), sTempIP))
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Database connection is successful."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Database connection is failed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("General", "Ingress.systemsetting.pnlWdmsSetting", "btnTest_Click", ex.Message);                
            }

            btnTest.IsEnabled = true;
            ShowArrowCursor();
        }

        /// <summary>
        /// Same rule as the WDMS half of TestButtonClickable, on untrimmed text.
        /// </summary>
        private void TextEdit_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (txtServer.Text != string.Empty && txtPort.Text != string.Empty && txtUserName.Text != string.Empty && txtPassword.Text != string.Empty && txtPassword2.Text != string.Empty)
                btnTest.IsEnabled = true;
            else
                btnTest.IsEnabled = false;
        }

        /// <summary>
        /// Same rule as the ADMS half of TestButtonClickable, trimmed and also setting IsTabStop.
        /// </summary>
        private void TextEdit_EditValueChanged_1(object sender, EditValueChangedEventArgs e)
        {
            if (txtAServer.Text.Trim() != string.Empty && txtAPort.Text.Trim() != string.Empty && txtAUserName.Text.Trim() != string.Empty && txtAPassword.Text.Trim() != string.Empty && txtAPassword2.Text.Trim() != string.Empty)
            {
                btnATest.IsEnabled = btnATest.IsTabStop = true;
            }
            else
            {
                btnATest.IsEnabled = btnATest.IsTabStop = false;
            }
        }

        /// <summary>
        /// Copies the trimmed text across so both boxes match. Logins and saves read txtPassword2.
        /// </summary>
        private void txtPassword_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            txtPassword2.Text = txtPassword.Text.Trim();

            if (txtServer.Text != string.Empty && txtPort.Text != string.Empty && txtUserName.Text != string.Empty && txtPassword.Text != string.Empty && txtPassword2.Text != string.Empty)
                btnTest.IsEnabled = true;
            else
                btnTest.IsEnabled = false;
        }

        /// <summary>
        /// Reverse mirror, so whichever box is visible stays in step with the other.
        /// </summary>
        private void txtPassword2_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            txtPassword.Text = txtPassword2.Text.Trim();

            if (txtServer.Text != string.Empty && txtPort.Text != string.Empty && txtUserName.Text != string.Empty && txtPassword.Text != string.Empty && txtPassword2.Text != string.Empty)
                btnTest.IsEnabled = true;
            else
                btnTest.IsEnabled = false;
        }

        /// <summary>
        /// ADMS mirror. Its test-button check compares untrimmed text and leaves IsTabStop alone,
        /// unlike TextEdit_EditValueChanged_1.
        /// </summary>
        private void txtAPassword_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            txtAPassword2.Text = txtAPassword.Text.Trim();

            if (txtAServer.Text != string.Empty && txtAPort.Text != string.Empty && txtAUserName.Text != string.Empty && txtAPassword.Text != string.Empty && txtAPassword2.Text != string.Empty)
            {
                btnATest.IsEnabled = true;
            }
            else
            {
                btnATest.IsEnabled = false;
            }
        }

        private void txtAPassword2_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            txtAPassword.Text = txtAPassword2.Text.Trim();

            if (txtAServer.Text != string.Empty && txtAPort.Text != string.Empty && txtAUserName.Text != string.Empty && txtAPassword.Text != string.Empty && txtAPassword2.Text != string.Empty)
            {
                btnATest.IsEnabled = true;
            }
            else
            {
                btnATest.IsEnabled = false;
            }
        }
        #endregion

        #region ADMS Server Setting

        private async void btnAApply_Click(object sender, RoutedEventArgs e)
        {
            if ((txtServer.Text.Trim() == string.Empty || txtPort.Text.Trim() == string.Empty || txtUserName.Text.Trim() == string.Empty || txtPassword.Text.Trim() == string.Empty || txtPassword2.Text.Trim() == string.Empty) && (txtAServer.Text.Trim() == string.Empty || txtAPort.Text.Trim() == string.Empty || txtAUserName.Text.Trim() == string.Empty || txtAPassword2.Text.Trim() == string.Empty))
                MainWindow.barImportFromWDMS.IsVisible = false;
            else
                MainWindow.barImportFromWDMS.IsVisible = true;

            // Apply, Cancel and Test are disabled during the awaited save, which can include the
            // company dialog, so they cannot be clicked again meanwhile.
            btnAApply.IsEnabled = false;
            btnACancel.IsEnabled = false;
            btnATest.IsEnabled = false;
            // When the four ADMS fields (password read from txtAPassword2) are empty, the stored
            // login is cleared with empty values, skipping validation and login. Otherwise
            // StoreADMSInfo runs.
            if (txtAServer.Text.Trim() == string.Empty && txtAPort.Text.Trim() == string.Empty && txtAUserName.Text.Trim() == string.Empty && txtAPassword2.Text.Trim() == string.Empty)
            {
                if (Function.SaveADMSLogin(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty))
                {
                }
            }
            else if (await StoreADMSInfo())
            {
            }
            // Buttons come back and the group is reloaded and locked whatever the outcome.
            btnAApply.IsEnabled = true;
            btnACancel.IsEnabled = true;
            btnATest.IsEnabled = true;
            this.LoadADMSdata();
            this.SetControlEditable(false, true);
        }
        private void btnAEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetControlEditable(true, true);
        }

        private void btnACancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.LoadADMSdata();
            this.SetControlEditable(false, true);
        }

        /// <summary>
        /// Tests the typed ADMS values through ADMSapi.TestingServer without saving them.
        /// </summary>
        private async void btnATest_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            
            ShowWaitCursor();
            btnATest.IsEnabled = false;

            try
            {
                string sTempIP = string.Empty;
                sTempIP = ((bool)chkAHttps.IsChecked ? "https" : "http")
                        + "://" + txtAServer.Text.Trim()
                        + ":" + txtAPort.Text.Trim();

                if (await ADMSapi.TestingServer(txtAUserName.Text.Trim(), txtAPassword2.Text.Trim(), sTempIP))
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Server connection is successful."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Server connection is failed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("General", "Ingress.systemsetting.pnlWdmsSetting", "btnATest_Click", ex.Message);
            }

            btnATest.IsEnabled = true;
            ShowArrowCursor();
        }

        /// <summary>
        /// ADMS counterpart of chkShow_Checked; the two ADMS boxes are kept equal by their change
        /// handlers.
        /// </summary>
        private void chkAShow_Checked(object sender, RoutedEventArgs e)
        {
            txtAPassword.Visibility = Visibility.Visible;
            txtAPassword2.Visibility = Visibility.Hidden;
        }

        private void chkAShow_Unchecked(object sender, RoutedEventArgs e)
        {
            txtAPassword.Visibility = Visibility.Hidden;
            txtAPassword2.Visibility = Visibility.Visible;
        }

        #endregion
    }
}
