/*
 * Migrates terminals, employees and attendance transactions into the local database from one of
 * two sources: a remote SOAP web service reached after logging in, or an uploaded zip of .odb
 * databases that is extracted into a Migration folder and read through OLE DB. bConnected decides
 * which source every later button uses. In connected mode, GetObjFromWebservice fetches JSON and
 * ConvertListToDataTable turns it into grid tables. In file mode, btnUpload_Click picks the files
 * and ReadFCCFile reads them. Grid ticks are turned into the flags chkTerminal, chkEmpl, chkAll
 * and bSelectAllEmployeeRecord, which btnDonwload_Click and the IsDeviceSelected/IsUserSelected
 * checks read before anything is written.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Data.OleDb;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using AppLib.lib;
using AppLib.Data.model;
using Ingress.FccWebService;
using TreeViewHelpers;
using KellermanSoftware.SharpZipWrapper;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using static AppLib.core.AttendanceAlgorithm;
using static AppLib.Data.Function;
using static AppLib.lib.clsFuncs;
using static AppLib.lib.clsCommon;
using static AppLib.lib.clsSQL;
using AppLib.IngressLib;
using Res = StringResources.StringResources;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wFCCWebserviceMigration.xaml
    /// </summary>
    public partial class wFCCWebserviceMigration : DevExpress.Xpf.Core.DXWindow
    {

        /// <summary>
        /// True only after btnLogin_Click succeeds, and set back to false by a successful zip
        /// upload. LoadUI, LoadWebServiceDeviceList, btnGetTransaction_Click and btnDonwload_Click
        /// all branch on it to choose the web service path or the zip-file path.
        /// </summary>
        bool bConnected = false;
        /// <summary>
        /// Filled from the login response. While it is empty, GetObjFromWebservice calls no web
        /// method, parses an empty string, and falls through to returning a default-constructed
        /// result.
        /// </summary>
        string sWebServiceSecToken = "";
        string sUsername = "";
        /// <summary>
        /// Obtained from GetCompanyID during login and passed as a parameter to every data call in
        /// GetObjFromWebservice.
        /// </summary>
        string sSoftwareServerSecToken = "";
        string sStatus = "";
        /// <summary>
        /// Exposes bFetchDone so the caller can tell whether any migration path ran. It turns true
        /// even when nothing was actually created.
        /// </summary>
        public bool MigrateSuccess => bFetchDone;
        /// <summary>
        /// Static paths to the extracted .odb files, set by file-name prefix in btnUpload_Click.
        /// Because they are static, an upload that lacks one of the prefixes keeps the path from an
        /// earlier upload in the same process.
        /// </summary>
        static string sUserFile = string.Empty;
        static string sDeviceFile = string.Empty;
        static string sFingerprintFile = string.Empty;
        static string sTransactionFile = string.Empty;
        /// <summary>
        /// Extraction folder under the application base directory. It is deleted before each
        /// extraction and when the window closes.
        /// </summary>
        string sDir = AppDomain.CurrentDomain.BaseDirectory + @"Migration\";
        /// <summary>
        /// Number of user rows DisplayUser put into the grid. It is reset at the start of each
        /// call.
        /// </summary>
        int iEmp = 0;

        /// <summary>
        /// Set by MigrateDeviceZipFile, MigrateUserZipfile, SyncWebsterUser and the connected
        /// terminal loop, then read through MigrateSuccess.
        /// </summary>
        bool bFetchDone = false;

        /// <summary>
        /// Last employee list shown in connected mode, after de-duplication by EmpID. The connected
        /// employee download iterates this table, not the grid.
        /// </summary>
        DataTable dtAllUsers = new DataTable();
        /// <summary>
        /// Last terminal list fetched from the web service. The connected terminal download
        /// iterates it and filters each row through IsDeviceSelected.
        /// </summary>
        DataTable dtAllTerminals = new DataTable();
        /// <summary>
        /// Transaction rows collected by btnGetTransaction_Click and handed to
        /// InsertWebsterTransactionIntoIngress. Rows are added by position, so the column order set
        /// in the constructor fixes which value lands in which column.
        /// </summary>
        DataTable dtLogUser = new DataTable();
        /// <summary>
        /// Per-user biometric buffers. SyncWebsterUser clears and refills them for every user
        /// before passing them on.
        /// </summary>
        DataTable dtFaceData = new DataTable();
        DataTable dtFingerData = new DataTable();
        /// <summary>
        /// SOAP proxy shared by login and all data calls. strHeaderValue carries the security token
        /// that login stores into it.
        /// </summary>
        FccWebService.WebServiceFCCAPISoapClient client = new FccWebService.WebServiceFCCAPISoapClient();
        FccWebService.WebServiceSoapHeader strHeaderValue = new FccWebService.WebServiceSoapHeader();
        /// <summary>
        /// EmployeeNo, SerialNo, sTransID, the two date strings and sBioType act as hidden
        /// parameters for GetObjFromWebservice. A caller must set them before calling the wrapper
        /// that reads them.
        /// </summary>
        string EmployeeNo = "";
        string SerialNo = "";
        string sTransID = "";
        string sFromTransDate = "";
        string sToTransDate = "";
        string sBioType = string.Empty;

        /// <summary>
        /// chkTerminal and chkEmpl gate the terminal and employee downloads. chkAll and
        /// bSelectAllEmployeeRecord make IsDeviceSelected and IsUserSelected answer true for every
        /// row.
        /// </summary>
        bool chkTerminal = false;
        bool chkEmpl = false;
        bool chkAll = false;
        bool bSelectAllEmployeeRecord = false;
        /// <summary>
        /// Starts true and is cleared once btnGetTransaction_Click collects at least one row. The
        /// connected transaction download does nothing while it is true.
        /// </summary>
        bool bNoTxnData = true;


        public wFCCWebserviceMigration()
        {
            // Theming runs after InitializeComponent because it needs the named controls to exist.
            InitializeComponent();
            ControlInvoker.ApplyWindowTheme(this);

            this.DataContext = MainWindow.objMainWindow;

            ThemeManager.SetThemeName(tabControl1, "WXI");

            ControlInvoker.ApplyGridControlTheme(grdControlTerminalList);
            ControlInvoker.ApplyGridControlTheme(grdEmployeeList);
            ControlInvoker.ApplyGridControlTheme(grdTransactionLogList);
            ControlInvoker.ApplyComboBoxTheme(this.btnGetTerminalList);
            ControlInvoker.ApplyComboBoxTheme(this.cboSerialNo);

            // Column order here must match the positional Rows.Add call in
            // btnGetTransaction_Click: EmployeeNo, SerialNo, LogTime, VerifyCode, WorkCode, EmpID.
            dtLogUser.Columns.Clear();
            dtLogUser.Columns.Add("EmployeeNo");
            dtLogUser.Columns.Add("SerialNo");
            dtLogUser.Columns.Add("LogTime");
            dtLogUser.Columns.Add("VerifyCode");
            dtLogUser.Columns.Add("WorkCode");
            dtLogUser.Columns.Add("EmpID");

            // The face and finger buffers take positional rows from SyncWebsterUser, so their six
            // columns must stay in this order.
            dtFaceData.Columns.Clear();
            dtFaceData.Columns.Add("IDFP");
            dtFaceData.Columns.Add("TemplateData");
            dtFaceData.Columns.Add("LastModified");
            dtFaceData.Columns.Add("EmpNo");
            dtFaceData.Columns.Add("dwFaceIndex");
            dtFaceData.Columns.Add("EMPLOYEEID");
            dtFingerData.Columns.Clear();
            dtFingerData.Columns.Add("IDFP");
            dtFingerData.Columns.Add("Finger");
            dtFingerData.Columns.Add("LastModified");
            dtFingerData.Columns.Add("EmpNo");
            dtFingerData.Columns.Add("dwFingerIndex");
            dtFingerData.Columns.Add("EMPLOYEEID");

            // For the Skybiometry software type, the first instruction line is shown in red and
            // the other labels and the login box border in black.
            if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Skybiometry)
            {
                textBlock6.Foreground = System.Windows.Media.Brushes.Red;
                textBlock7.Foreground = System.Windows.Media.Brushes.Black;
                textBlock5.Foreground = System.Windows.Media.Brushes.Black;
                textBlock4.Foreground = System.Windows.Media.Brushes.Black;
                textBlock8.Foreground = System.Windows.Media.Brushes.Black;

                tblCheckBox.Foreground = System.Windows.Media.Brushes.Black;
                tblPart2.Foreground = System.Windows.Media.Brushes.Black;
                chkReplaceTerminal.Foreground = System.Windows.Media.Brushes.Black;
                chkReplaceUser.Foreground = System.Windows.Media.Brushes.Black;
                tblUsername.Foreground = System.Windows.Media.Brushes.Black;
                tblPassword.Foreground = System.Windows.Media.Brushes.Black;
                lblgbHeader1.Foreground = System.Windows.Media.Brushes.Black;
                OrLabel.Foreground = System.Windows.Media.Brushes.Black;

                gbWebServiceLogin.BorderBrush = System.Windows.Media.Brushes.Black;
            }

            // Both grid headers start with an unticked select-all checkbox. The second argument
            // picks the grid: false means employees, true means terminals.
            SetViewHeaderChecked(false, false);
            SetViewHeaderChecked(false, true);

            DateStart.DisplayDate_FirstDayOfMonth();
            DateEnd.DisplayDate_LastDayOfMonth();

            // The selection tab stays disabled until either a login or a zip upload succeeds.
            tabItem2.IsEnabled = false;

            // Stored credentials and the last transaction pointer are loaded before the captions
            // are localized.
            LoadFCCInfo();
            PopulateMultiLangual();
        }

        protected void PopulateMultiLangual()
        {
            // A failure partway through leaves the remaining captions untranslated, because the
            // empty catch hides the exception.
            try
            {
                Style btnstyle = this.FindResource("TernarySysButton") as Style;
                // Both main tab headers are built as icon buttons 150 by 35 with font size 14,
                // using the TernarySysButton style.
                tabItem1.Header = (ControlInvoker.GetSettingsIconWithLabel(AppLib.lib.clsFuncs.PopulateMultilangual("Connection"), 150, 35, 14, btnstyle));
                tabItem2.Header = (ControlInvoker.GetSettingsIconWithLabel(AppLib.lib.clsFuncs.PopulateMultilangual("Select Info"), 150, 35, 14, btnstyle));
                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Integration Ingress Software and Other Software");

                tblPart2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Select between Device, Employee, Transaction to import into Ingress software");
                textBlock6.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Fill Source system database URL.");
                textBlock7.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Fill Source system adapter name to webservice.");
                textBlock5.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Fill Source system access token name to webservice access.");
                tblNoteInline.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Note");
                textBlock8.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Fill Source system adapter password to access webservice.");

                chkReplaceTerminal.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Check if you want to repace Terminal if it is exist in database");
                chkReplaceUser.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Check if you want to repace User if it is exist in database");
                grcDeviceID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Device ID");
                grcModel.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Model");
                grcSerialNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("SerialNo");
                grcIpAddress.Header = AppLib.lib.clsFuncs.PopulateMultilangual("IP Address");

                EmployeeIdColumn.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee ID");
                TxnEmployeeIdColumn.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee ID");
                grcPassword.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Password");
                grcSerialnoEmp.Header = AppLib.lib.clsFuncs.PopulateMultilangual("SerialNo");
                grcPrivilege.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Privilege");
                grcEmpName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee Name");
                EmployeeNumberColumn.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee No");

                TxnEmployeeIdColumn.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee ID");
                grcTxnSerialNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("SerialNo");
                grcTxnLogTime.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Log Time");
                grcTxnverifycode.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Verify Code");
                grcTxnWorkcode.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Work Code");

                lblgbHeader1.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Login");
                tblUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Username");
                tblPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Password");
                btnLogin.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Login");
                btnGetTerminalList.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Get Device List");
                btnGetEmpList.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Get Employee List");
                btnGetTransaction.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Get Transaction List");
                tblCheckBox.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Check / Select person who you want to import");
                chkIncludeFCCDb.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Include FCC DB");

                NewTxnRadio.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Transaction ID Range");
                rViewFrom.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Transaction Date Range");

                TabItemEmployee.Header = ControlInvoker.CenterTextInTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual("Employees"), 150);
                TabItemTerminals.Header = ControlInvoker.CenterTextInTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual("Terminals"), 150);
                TabItemTransaction.Header = ControlInvoker.CenterTextInTabHeader(AppLib.lib.clsFuncs.PopulateMultilangual("Transaction"), 150);

                btnUpload.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Upload");
                tblViewFrom.Text = AppLib.lib.clsFuncs.PopulateMultilangual("View from");
                tblDeviceText.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Select a device that you want to migrate to the Ingress software.");
                tblUserText.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Select a user who you want to migrate to the Ingress software.");
                tblTxnText.Text = AppLib.lib.clsFuncs.PopulateMultilangual("By clicking [Get Transaction], you select transaction that from date to date.");
            }
            catch { }
        }

        protected void LoadFCCInfo()
        {
            // Only the first row of GetFCCWebLogin is read, so that call must return at least one
            // row.
            using (DataTable dt = AppLib.Data.Function.GetFCCWebLogin())
            {
                DataRow dr = dt.Rows[0];
                txtUsername.Text = dr["FCC_WebService_Username"].ToString();
                txtPassword.Text = dr["FCC_WebService_Password"].ToString();
                chkIncludeFCCDb.IsChecked = clsCommon.ToBoolean(dr["Convert_FCC_DB"].ToString());
                // This value becomes the starting log ID for the transaction ID-range fetch and is
                // written back after a successful import.
                txtTxnId.Text = dr["FCC_Last_Transaction_Pointer"].ToString();
            }
        }

        /// <summary>
        /// Shows or hides the web-service-only rows by setting their pixel heights. Connected mode
        /// uses 30 for the device and user selector rows, and 70 plus 35 for the two transaction
        /// rows. File mode collapses them to 0 and keeps a 40-pixel transaction row.
        /// </summary>
        protected void LoadUI()
        {
            if (bConnected)
            {
                fRowDevice1.Height = new GridLength(30, GridUnitType.Pixel);
                fRowUser1.Height = new GridLength(30, GridUnitType.Pixel);
                fRowTxn1.Height = new GridLength(70, GridUnitType.Pixel);
                fRowTxn2.Height = new GridLength(35, GridUnitType.Pixel);
                tblUserText.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Select a user who you want to migrate to the Ingress software.");
                tblTxnText.Text = AppLib.lib.clsFuncs.PopulateMultilangual("By clicking [Get Transaction], you select transaction that from date to date.");
            }
            else
            {
                fRowDevice1.Height = new GridLength(0, GridUnitType.Pixel);
                fRowUser1.Height = new GridLength(0, GridUnitType.Pixel);
                fRowTxn1.Height = new GridLength(40, GridUnitType.Pixel);
                fRowTxn2.Height = new GridLength(0, GridUnitType.Pixel);
                // In file mode the user hint explains that the list comes from the zip file.
                tblUserText.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Users from Zip File");
                tblTxnText.Text = AppLib.lib.clsFuncs.PopulateMultilangual(Res.GetString2(27684));
            }
        }

        /// <summary>
        /// Resets both date pickers to today, then fills the serial-number combo. That fill does
        /// nothing until bConnected is true.
        /// </summary>
        protected void LoadDefaultInfo()
        {
            DateStart.DisplayDate_Today();
            DateEnd.DisplayDate_Today();

            LoadWebServiceDeviceList();
        }

        /// <summary>
        /// Fills cboSerialNo with the SerialNo of each terminal returned by the web service. The
        /// combo is cleared only when the result has rows, so an empty result keeps the old
        /// entries.
        /// </summary>
        protected void LoadWebServiceDeviceList()
        {
            if (!bConnected)
                return;

            object objTerminalInfo = null;
            int count = 0;
            TerminalInfoResult tInfoResult = GetTerminalInfo();
            if (tInfoResult != null)
            {
                objTerminalInfo = tInfoResult.TerminalInfoObj;
                count = tInfoResult.TerminalInfoObj.Count;
                // The conversion returns null on any failure, which the following check treats
                // like an empty list.
                using (DataTable dtTerminal = this.ConvertListToDataTable(tInfoResult.TerminalInfoObj))
                {
                    if (dtTerminal != null && dtTerminal.Rows.Count > 0)
                    {
                        cboSerialNo.Items.Clear();
                        foreach (DataRow dr in dtTerminal.Rows)
                        {
                            cboSerialNo.Items.Add(dr["SerialNo"].ToString());
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Each of these wrappers only picks the web method key for GetObjFromWebservice and
        /// returns its Result. A null Result is treated by callers as no data.
        /// </summary>
        private TerminalInfoResult GetTerminalInfo()
        {
            TerminalInfoJsonObject tInfoObj = GetObjFromWebservice<TerminalInfoJsonObject>("GetTerminalInfo");
            return tInfoObj.Result;
        }

        private UserInfoResult GetUserInfo()
        {
            UserInfoJsonObject usrInfoObj = GetObjFromWebservice<UserInfoJsonObject>("GetUserInfo");
            return usrInfoObj.Result;
        }

        private AllLogResult GetAllTransaction()
        {
            AllLogJsonObject allLogObj = GetObjFromWebservice<AllLogJsonObject>("GetAllTransaction");
            return allLogObj.Result;
        }

        private AllLogByIdResult GetTransactionByRange()
        {
            AllLogByIdJsonObject allLogObj = GetObjFromWebservice<AllLogByIdJsonObject>("GetTransactionByRange");
            return allLogObj.Result;
        }

        /// <summary>
        /// The employee number, serial number and biometric type are read from the fields
        /// EmployeeNo, SerialNo and sBioType, so SyncWebsterUser sets them first.
        /// </summary>
        private FingerprintResult GetUserFingerpint()
        {
            FingerprintJsonObject fpObj = GetObjFromWebservice<FingerprintJsonObject>("GetFingerprint");
            return fpObj.Result;
        }
        /// <summary>
        /// Calls the SOAP method named by strWebMethodName, using the fields as arguments. It
        /// parses the reply once as a dictionary to read WebServiceStatus. An empty status means
        /// success, and the same JSON is then deserialized into T. A non-empty status, a missing
        /// key, unparsable JSON or any SystemException yields a fresh new T() instead. Callers
        /// therefore never receive a null wrapper from this path, only an empty one.
        /// </summary>
        private T GetObjFromWebservice<T>(string strWebMethodName) where T : new()
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string jsonStr = string.Empty;
            string bigStr = string.Empty;

            try
            {
                if (sWebServiceSecToken != "")
                {

                    // An unknown method name matches no case, leaving jsonStr empty, so the result
                    // is a default T.
                    switch (strWebMethodName)
                    {
                        case "GetTerminalInfo":
                            jsonStr = client.GetTerminalInfo(strHeaderValue, sSoftwareServerSecToken, "", Res.GetString2(28008), Res.GetString2(28014));

                            break;
                        case "GetUserInfo":
                            jsonStr = client.GetAllUserInfo(strHeaderValue, sSoftwareServerSecToken, this.SerialNo, Res.GetString2(28024), Res.GetString2(28030));

                            break;
                        case "GetAllTransaction":
                            jsonStr = client.GetAllTransaction(strHeaderValue, sSoftwareServerSecToken, this.sFromTransDate, this.sToTransDate, Res.GetString2(28042), Res.GetString2(28048));

                            break;
                        case "GetTransactionByRange":
                            // The ID-range call uses sTransID, which btnGetTransaction_Click takes
                            // from txtTxnId and defaults to "0".
                            jsonStr = client.GetTransactionByLogID(strHeaderValue, sSoftwareServerSecToken, this.sTransID, this.sTransID, Res.GetString2(28060));

                            break;
                        case "GetFingerprint":
                            jsonStr = client.GetFingerprint(strHeaderValue, sSoftwareServerSecToken, this.EmployeeNo, this.SerialNo, this.sBioType);

                            break;
                    }
                }
                // For example, a reply whose WebServiceStatus holds an error text sets bigStr to
                // that text, and the method returns new T().
                Dictionary<string, object> values = serializer.Deserialize<Dictionary<string, object>>(jsonStr);

                bigStr = values["WebServiceStatus"].ToString();
            }
            catch (SystemException e)
            {
                // The exception message becomes the non-empty status, which selects the
                // default-object return below.
                bigStr = e.Message;
            }

            if (bigStr == "")
            {
                // An empty jsonStr can only reach here if deserialization did not throw, and in
                // that case a default T is still returned.
                return !string.IsNullOrEmpty(jsonStr) ? serializer.Deserialize<T>(jsonStr) : new T();
            }
            else
            {
                return new T();
            }
        }

        /// <summary>
        /// Builds one DataTable column per public property of T, typed with the non-nullable
        /// underlying type. It copies each item into a row and then rewrites selected columns by
        /// property name. Any exception during building returns null instead of a partial table.
        /// </summary>
        protected DataTable ConvertListToDataTable<T>(IList<T> listData)
        {
            try
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
                DataTable table = new DataTable();
                foreach (PropertyDescriptor prop in properties)
                {
                    table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                }
                foreach (T item in listData)
                {
                    DataRow row = table.NewRow();
                    foreach (PropertyDescriptor prop in properties)
                    {
                        // SleepStart and SleepEnd are always left empty, whatever the source
                        // value.
                        if (prop.Name == "SleepStart" || prop.Name == "SleepEnd")
                        {
                            row[prop.Name] = null;
                            continue;
                        }
                        // Null property values are stored as DBNull. The name checks below then
                        // overwrite some of them.
                        row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                        if (prop.Name == "Confirmed")
                        {
                            // Confirmed is forced to false so every converted row starts
                            // unconfirmed.
                            row[prop.Name] = false;
                        }
                        if (prop.Name == "Privilege")
                        {
                            // The numeric privilege just stored is re-read and replaced by its
                            // display text from ReturnStringPrivilegeByIntPrivilege.
                            row[prop.Name] = AppLib.lib.clsFuncs.ReturnStringPrivilegeByIntPrivilege(AppLib.lib.clsCommon.ToInt(row["Privilege"].ToString()));
                        }

                        if (prop.Name == "LastLogin")
                        {
                            row[prop.Name] = AppLib.lib.clsCommon.ToDateTime(row["LastLogin"].ToString());
                        }

                        if (prop.Name == "Password")
                        {
                            // Passwords are masked to the same number of asterisks, so "1234"
                            // becomes "****".
                            row[prop.Name] = new string('*', row["Password"].ToString().Length);
                        }

                        if (prop.Name == "EmpNo")
                        {
                            row[prop.Name] = row["EmployeeNo"].ToString();
                        }
                        if (prop.Name == "EmployeeNo")
                        {
                            row[prop.Name] = "";
                        }
                        if (prop.Name == "SerialNo")
                        {
                            row[prop.Name] = row["SerialNo"].ToString();
                        }
                        if (prop.Name == "IPAddress")
                        {
                            row[prop.Name] = row["IPAddress"].ToString();
                        }
                        if (prop.Name == "EmpID")
                        {
                            // EmpID is stored as an int so the grid and the EmpIDOrder sort see
                            // numbers. ToInt decides what non-numeric text becomes.
                            row[prop.Name] = AppLib.lib.clsCommon.ToInt(row["EmpID"].ToString());
                        }
                        if (prop.Name == "LastUpdateTime")
                        {
                            row[prop.Name] = AppLib.lib.clsCommon.ToDateTime(row["LastUpdateTime"].ToString());
                        }
                    }
                    table.Rows.Add(row);
                }
                return table;
            }
            catch
            {
                return null;
            }
        }

        protected void ShowWaitCursor()
        {
            // DoEvents runs right after the cursor change so it shows before the long call that
            // follows.
            Cursor = Cursors.Wait;
            DoEvents();
        }

        protected void ShowArrowCursor()
        {
            Cursor = Cursors.Arrow;
            DoEvents();
        }

        /// <summary>
        /// Invoke at Background priority returns only after the dispatcher has handled queued work
        /// of higher priority, such as rendering and input. Calling it inside long loops on the UI
        /// thread lets progress bars and cursor changes repaint.
        /// </summary>
        protected void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        private void UpdateFCCInfo()
        {
            // Called only after a successful login, so only credentials that worked are stored.
            // Both values are trimmed first.
            AppLib.Data.Function.SaveFCCWebLogin("", Res.GetString2(28568), txtUsername.Text.Trim(), txtPassword.Text.Trim(), "");
        }

        private void DeleteMigrationFolder()
        {
            try
            {
                // The recursive delete removes earlier extracted files. Failures, such as a file
                // still held open, are ignored.
                if (Directory.Exists(sDir)) Directory.Delete(sDir, true);
            }
            catch { }
        }

        /// <summary>
        /// The extraction folder is removed when the window closes, so extracted files do not
        /// outlive the session.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                DeleteMigrationFolder();
            }
            catch { }
        }

        /// <summary>
        /// Handles the zip-file path. The user picks a zip, which is extracted into sDir, and the
        /// .odb files are assigned by name prefix. The user and device grids are then filled, and
        /// on success the window switches to file mode. The progress bar runs from 0 to 4 and shows
        /// as a percentage, so each step adds 25%.
        /// </summary>
        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            string filepath = string.Empty;
            System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
            fileDlg.CheckFileExists = true;
            fileDlg.CheckPathExists = true;
            fileDlg.Filter = "Zip Files (*.zip)|*.zip";
            if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filepath = fileDlg.FileName;
            }
            else
            {
                return;
            }

            try
            {
                Cursor = Cursors.Wait;

                // The selection tab is enabled before extraction, so it stays enabled even when
                // the file later turns out to be invalid.
                tabItem2.IsEnabled = true;

                grdTransactionLogList.ItemsSource = null;
                grdControlTerminalList.ItemsSource = null;
                grdEmployeeList.ItemsSource = null;

                prgImportUser.Visibility = Visibility.Visible;
                prgImportUser.Minimum = 0;
                prgImportUser.Maximum = 4;
                prgImportUser.DisplayFormatString = "0%";
                prgImportUser.Value = 0;
                DoEvents();

                // Old files are cleared first so that files from a previous zip cannot be mistaken
                // for this one's.
                DeleteMigrationFolder();

                ZipHelper zip = new ZipHelper();
                // An empty string is passed as the third argument. A false result stops here with
                // the progress bar still visible at 0.
                if (!zip.ExtractFilesFromZip(filepath, sDir, ""))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Invalid input file. Please select valid Device Migration file."), MessageBoxImage.Hand);
                    Cursor = Cursors.Arrow;
                    return;
                }
                prgImportUser.Value = 1;
                DoEvents();

                // Only .odb files are considered, matched case-insensitively anywhere under sDir,
                // including subfolders.
                var files = Directory.EnumerateFiles(sDir, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".odb", StringComparison.InvariantCultureIgnoreCase));
                foreach (var f in files)
                {
                    if (File.Exists(f))
                    {
                        string fn = Path.GetFileName(f);
                        // The prefix checks are case-sensitive. Each prefix fills a fixed path
                        // field: ZKEmployeeDB fills sFingerprintFile, ZkeacessDB fills
                        // sTransactionFile, ZKFingerDB fills sDeviceFile and ZKFaceDB fills
                        // sUserFile. If two files share a prefix, the later one wins.
                        if (fn.StartsWith("ZKEmployeeDB"))
                        {
                            sFingerprintFile = f;
                        }
                        else if (fn.StartsWith("ZkeacessDB"))
                        {
                            sTransactionFile = f;
                        }
                        else if (fn.StartsWith("ZKFingerDB"))
                        {
                            sDeviceFile = f;
                        }
                        else if (fn.StartsWith("ZKFaceDB"))
                        {
                            sUserFile = f;
                        }
                    }
                }

                // && short-circuits, so the device grid is filled only after the user grid
                // succeeds.
                if (DisplayUser() && DisplayDevice())
                {
                    tabControl1.SelectedIndex = 1;
                    btnGetEmpList.Visibility = Visibility.Hidden;
                    btnGetTerminalList.Visibility = Visibility.Hidden;
                    tblSerialNo.Visibility = Visibility.Hidden;
                    cboSerialNo.Visibility = Visibility.Hidden;
                    txtTxnId.Visibility = Visibility.Hidden;
                    NewTxnRadio.Visibility = Visibility.Hidden;
                    rViewFrom.Visibility = Visibility.Hidden;
                    chkIncludeFCCDb.Visibility = Visibility.Hidden;

                    tblViewFrom.Visibility = Visibility.Visible;
                    // bConnected must be false before LoadUI so the file-mode layout is chosen,
                    // and so LoadDefaultInfo skips the web service device fetch.
                    bConnected = false;

                    LoadUI();
                    LoadDefaultInfo();
                }
                // The bar is set to 100% even when one of the display steps failed.
                prgImportUser.Value = 4;
                DoEvents();
            }
            catch (Exception ex)
            {
                // The error is logged under the method name btnBrowse_Click.
                WriteErrorLog(Res.GetString2(37206), "btnBrowse_Click", "Error", ex.Message);
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Loads the users from sUserFile into the employee grid as string columns and sorts them
        /// numerically by EmpID. Returns false after showing the error if anything throws.
        /// </summary>
        protected bool DisplayUser()
        {
            try
            {
                iEmp = 0;
                DataTable dt = new DataTable();
                dt.Columns.Add("SelectEmp");
                dt.Columns.Add("EmpID");
                dt.Columns.Add("EmpName");
                dt.Columns.Add("Password");
                dt.Columns.Add("EmpNo");
                dt.Columns.Add("Privilege");
                dt.Columns.Add("strPrivilege");

                // ReadFCCFile returns an empty table on failure, so an unreadable file gives an
                // empty grid and still returns true.
                using (DataTable dtTemp = ReadFCCFile(sUserFile))
                {
                    prgImportUser.Value = 2;
                    DoEvents();

                    foreach (DataRow dr in dtTemp.Rows)
                    {
                        // Values are added by position. SelectEmp starts false, EmpID comes from
                        // id_number, EmpNo from employee_id, the password is masked, and Privilege
                        // holds display text while strPrivilege keeps the raw priv_id.
                        dt.Rows.Add(false, dr["id_number"].ToString(), dr["user_name"].ToString(), new string('*', dr["password"].ToString().Length), dr["employee_id"].ToString(), clsFuncs.ReturnStringPrivilegeByIntPrivilege(clsCommon.ToInt(dr["priv_id"].ToString())), dr["priv_id"].ToString());
                        iEmp++;
                    }
                }
                // EmpID is a string column, so this expression column converts it to int for
                // sorting. For example, "10" then sorts after "9" instead of before "2". An EmpID
                // that cannot be converted makes the conversion fail.
                dt.Columns.Add("EmpIDOrder", typeof(int), "Convert([EmpID], 'System.Int32')");
                dt.DefaultView.Sort = "EmpIDOrder ASC";

                grdEmployeeList.ItemsSource = null;
                grdEmployeeList.ItemsSource = dt;

                prgImportUser.Value = 3;
                DoEvents();

                return true;
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(ex.Message, MessageBoxImage.Hand);
                return false;
            }

        }

        /// <summary>
        /// Fills the terminal grid from sDeviceFile with blank DeviceIDs and unticked rows. Read
        /// failures are logged rather than shown, and return false.
        /// </summary>
        protected bool DisplayDevice()
        {
            try
            {
                DataTable dtDevice = new DataTable();
                dtDevice.Columns.Add("SelectTerminal");
                dtDevice.Columns.Add("DeviceID");
                dtDevice.Columns.Add("SerialNo");
                dtDevice.Columns.Add("ModuleName");
                dtDevice.Columns.Add("IP");

                using (DataTable dt = ReadFCCFile(sDeviceFile))
                {
                    prgImportUser.Value = 2;
                    DoEvents();
                    foreach (DataRow dr in dt.Rows)
                    {
                        dtDevice.Rows.Add(false, "", dr["DEVICE_SERIAL_NO"].ToString(), dr["DEVICE_NAME"].ToString(), dr["IP_ADDRESS"].ToString());
                    }
                }

                grdControlTerminalList.ItemsSource = null;
                grdControlTerminalList.ItemsSource = dtDevice;
                DoEvents();
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorLog("The system cannot upload, Invalid input file. Please select valid Device Migration file.", "DisplayDevice", "Error", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Fills the transaction grid from sTransactionFile, keeping rows between sFromTransDate
        /// (inclusive) and sToTransDate (exclusive). btnGetTransaction_Click sets both bounds
        /// before calling here.
        /// </summary>
        protected bool DisplayAuditData()
        {
            try
            {
                DataTable dtAuditData = new DataTable();
                dtAuditData.Columns.Add("EmployeeNo");
                dtAuditData.Columns.Add("LogTime");
                dtAuditData.Columns.Add("SerialNo");
                dtAuditData.Columns.Add("WorkCode");
                dtAuditData.Columns.Add("VerifyCode");
                dtAuditData.Columns.Add("EmpID");

                using (DataTable dt = ReadFCCFile(sTransactionFile))
                {
                    DoEvents();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Values are placed by position into the six string columns in the order
                        // they were declared above.
                        dtAuditData.Rows.Add(dr[Res.GetString2(29440)].ToString(), dr["LogTime"].ToString(), dr["DEVICE_NAME"].ToString(), dr["WorkCode"].ToString(), dr["IP_ADDRESS"].ToString(), dr["EmpID"].ToString());
                    }
                }
                // The columns are strings, so this filter compares text. It only matches the
                // intended range when LogTime text and both bounds share the same sortable layout.
                dtAuditData.DefaultView.RowFilter = "LogTime>='" + sFromTransDate + "' AND LogTime<'" + sToTransDate + "'";
                grdTransactionLogList.ItemsSource = null;
                grdTransactionLogList.ItemsSource = dtAuditData;
                DoEvents();
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorLog("The system cannot upload, Invalid input file. Please select valid Device Migration file.", "DisplayAuditData", "Error", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the given .odb file with the Jet 4.0 OLE DB provider and loads the whole employee
        /// table. The same table name is queried for every file type. Any failure, including an
        /// empty or missing path, is logged and an empty table is returned, so callers see zero
        /// rows instead of an exception.
        /// </summary>
        protected DataTable ReadFCCFile(string sFile)
        {
            DataTable dt = null;
            try
            {
                // The path is trimmed and placed directly into the connection string.
                using (OleDbConnection cn = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sFile.Trim() + ";Persist Security Info=False"))
                {
                    using (OleDbCommand cm = new OleDbCommand("SELECT * FROM employee", cn))
                    {

                        cn.Open();
                        dt = new DataTable();
                        dt.Load(cm.ExecuteReader());
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {

                WriteErrorLog(Res.GetString2(29986), "ReadFCCFile", "Error", ex.Message);
                dt = new DataTable();
            }
            return dt;
        }

        /// <summary>
        /// Counts ticked (i) and unticked (j) rows among visible non-group rows, using the
        /// IsSelected cell. It returns false only when there is at least one visible row and none
        /// is ticked. The header checkbox is ticked only when every visible row is ticked. For
        /// example, with 3 rows: 0 ticked returns false, 1 ticked returns true, and 3 ticked
        /// returns true and ticks the header. An empty grid returns true with the header unticked.
        /// </summary>
        protected bool SetViewFlag(GridControl gridControl1, bool isTerminalList)
        {
            int i = 0;
            int j = 0;
            bool chkState = false;
            try
            {
                for (int rowIndex = 0; rowIndex <= gridControl1.VisibleRowCount - 1; rowIndex++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(rowIndex);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool isSelected = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "IsSelected"));

                        if (isSelected)
                        {
                            i++;
                            // Writing the value back and calling CommitEditing pushes the pending
                            // checkbox edit into the data source before the next row is read.
                            gridControl1.SetCellValue(rowHandle, "IsSelected", true);
                            gridControl1.View.CommitEditing();
                        }
                        else
                        {
                            j++;
                        }
                    }
                }

                if (j == gridControl1.VisibleRowCount && j != 0)
                {
                    chkState = false;
                }
                else
                {
                    chkState = true;
                }

                if (i == gridControl1.VisibleRowCount && i != 0)
                    SetViewHeaderChecked(true, isTerminalList);
                else
                    SetViewHeaderChecked(false, isTerminalList);

                return chkState;
            }
            catch (Exception ex)
            {
                // The log entry names btnGetTerminalList_Click whichever grid was being scanned.
                WriteErrorLog(SystemSettings.ModuleName, "btnGetTerminalList_Click", "Error :", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Replaces the header of column 0 with a checkbox in the given state, wired to the
        /// matching select-all handler. Column 0 of each grid must therefore be the selection
        /// column.
        /// </summary>
        protected void SetViewHeaderChecked(bool status, bool isTerminalList)
        {
            try
            {
                if (!isTerminalList)
                {
                    grdEmployeeList.Columns[0].HeaderTemplate =
                               ControlInvoker.CheckComboBoxHeader(status, new MouseButtonEventHandler(CheckBoxChanged));
                }
                else
                {
                    grdControlTerminalList.Columns[0].HeaderTemplate =
                               ControlInvoker.CheckComboBoxHeader(status, new MouseButtonEventHandler(TerminalCheckBoxChanged));
                }
            }

            catch (Exception ex)
            {
                WriteErrorLog(SystemSettings.ModuleName, "SetViewHeaderChecked", "Error :", ex.ToString());
            }
        }

        private void SetGridChecked_AllRows(bool bSelected, GridControl gridcontrol1)
        {
            // BeginDataUpdate suspends grid refreshes while every row is written. The finally
            // block makes sure EndDataUpdate runs even after an exception, so the grid does not
            // stay suspended.
            gridcontrol1.BeginDataUpdate();

            try
            {
                for (int rowIndex = 0; rowIndex <= gridcontrol1.VisibleRowCount - 1; rowIndex++)
                {
                    int rowHandle = gridcontrol1.GetRowHandleByVisibleIndex(rowIndex);
                    if (!gridcontrol1.IsGroupRowHandle(rowHandle))
                    {
                        gridcontrol1.SetCellValue(rowHandle, "IsSelected", bSelected);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetGridChecked_AllRows", "Error", ex.ToString());
            }
            finally
            {
                gridcontrol1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Builds a quoted, comma-separated list of the EmpNo values of ticked employee rows, such
        /// as "'7','12'" when two of five rows are ticked. When every row is ticked, or on any
        /// exception, it returns an empty string, which btnDonwload_Click treats as migrating all
        /// users.
        /// </summary>
        protected string GetAllSelectedUserGrid()
        {
            string s = string.Empty;
            int j = 0;
            try
            {
                using (DataTable dt = grdEmployeeList.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each table row is matched back to its grid row through EmpID to read
                            // the unbound IsSelected cell, so EmpID values need to be unique.
                            if (clsCommon.ToBoolean(grdEmployeeList.GetCellValue(grdEmployeeList.FindRowByValue("EmpID", dr["EmpID"]), "IsSelected")))
                            {
                                s = s + "'" + dr["EmpNo"].ToString() + "',";
                                j++;
                            }
                        }
                        if (j == dt.Rows.Count)
                        {
                            s = "";
                        }
                        else
                        {
                            // RemoveLastChar drops the trailing comma left by the loop.
                            s = RemoveLastChar(s, 1);
                        }
                    }
                    return s;
                }
            }
            catch
            { }


            return "";
        }

        /// <summary>
        /// Reads the device file again at migration time instead of reusing the grid table. That is
        /// why it still has columns such as MAC_ADDRESS and M_VID_LIST that the grid does not
        /// carry.
        /// </summary>
        protected void MigrateDeviceZipFile()
        {
            using (DataTable dt = ReadFCCFile(sDeviceFile))
            {
                DoEvents();
                ProcessDevice(dt);
                bFetchDone = true;
            }
        }

        /// <summary>
        /// Migrates each selected device row from the zip file. An existing terminal is found by
        /// serial number, ignoring case. When replace is ticked it gets its network info and one
        /// setting updated; otherwise it is counted as skipped. Missing terminals are inserted with
        /// their status. The vendor settings and activation steps run only when the device was
        /// inserted or replaced. A summary is shown at the end, and any exception ends the run
        /// silently without a summary.
        /// </summary>
        protected void ProcessDevice(DataTable dtDevices)
        {
            int iSuccess = 0;
            int iSkip = 0;
            int iSkipAvailable = 0;
            string strErr = string.Empty;
            bool bSuccess = false;
            bool bContinue = true;
            try
            {
                using (DataTable dtTerminals = AppLib.lib.clsFuncs.GetAllDeviceInfo_TreeView())
                {
                    DoEvents();
                    bool skipReplaceExist = false;
                    foreach (DataRow dr in dtDevices.Rows)
                    {
                        string sDeviceID = "";
                        // This local SerialNo hides the field of the same name, so the field used
                        // by the web service calls is not changed here.
                        string SerialNo = dr["DEVICE_SERIAL_NO"].ToString().Trim();

                        if (IsDeviceSelected(SerialNo))
                        {
                            string ModuleName = dr["DEVICE_NAME"].ToString().Trim();
                            string IP = dr["IP_ADDRESS"].ToString().Trim();
                            string MacAddress = dr["MAC_ADDRESS"].ToString().Trim();
                            string Conn_Type = dr["CONN_TYPE"].ToString().Trim();
                            string Brand = dr["BRAND_ID"].ToString().Trim();

                            // A blank name falls back to the serial number. Names longer than 50
                            // characters are cut to their first 50.
                            if (ModuleName == "") ModuleName = SerialNo;
                            else
                            {
                                if (ModuleName.Length > 50) ModuleName = ModuleName.Substring(0, 50);
                            }

                            // Reset for every row so that a match from the previous row cannot
                            // suppress this row's insert.
                            skipReplaceExist = false;
                            int iActivateResult;

                            foreach (DataRow dr2 in dtTerminals.Rows)
                            {
                                if (SerialNo.Equals(dr2["SerialNo"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    skipReplaceExist = true;

                                    sDeviceID = dr2["DeviceID"].ToString();
                                    if (chkReplaceTerminal.IsChecked == true)
                                    {
                                        // The license type 5 is written as text through
                                        // UpdateDeviceSettingByIDDevice.
                                        int LicType = 5;
                                        AppLib.lib.clsFuncs.UpdateDeviceNetworkInfo(dr2["SerialNo"].ToString(), ModuleName, IP);
                                        AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(30806), LicType.ToString());

                                        bContinue = false;
                                    }
                                    else
                                    {
                                        iSkipAvailable++;
                                        bContinue = true;
                                    }
                                    break;
                                }
                            }
                            if (!skipReplaceExist)
                            {
                                // Inserts the device with port 4370 and the fixed type arguments
                                // shown. An ID of 0 means the insert did not succeed, and the
                                // status row is then not created.
                                long lDeviceID = AppLib.lib.clsFuncs.InsertDevice(IP, "", 4370, "Auto", Res.GetString2(30856), ModuleName, 5, Res.GetString2(30872), MacAddress, 0, SerialNo);
                                if (lDeviceID != 0)
                                {
                                    sDeviceID = lDeviceID.ToString();

                                    bSuccess = AppLib.lib.clsFuncs.InsertDeviceStatus(lDeviceID, 0);
                                    bContinue = false;
                                }
                            }
                            iActivateResult = 0;

                            if (!bContinue)
                            {
                                // Vendor settings and activation are applied only when M_VID_1 or
                                // M_VID_2 is "0". Otherwise the row counts toward iSkip.
                                if (dr["M_VID_1"].ToString().Trim().Equals("0", StringComparison.InvariantCultureIgnoreCase) ||
                                    dr["M_VID_2"].ToString().Trim().Equals("0", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    string bsVender = dr["M_VID_LIST"].ToString().Trim();

                                    AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(31006), dr[Res.GetString2(31026)].ToString());
                                    AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(31048), dr[Res.GetString2(31070)].ToString());
                                    AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(31092), dr[Res.GetString2(31110)].ToString());
                                    AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(31128), dr[Res.GetString2(31144)].ToString());
                                    AppLib.lib.clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(31170), dr[Res.GetString2(31206)].ToString());

                                    // A stored key is attempted only when a vendor list exists and
                                    // the device ID is set and differs from the one literal value
                                    // compared here.
                                    if (bsVender != "" && sDeviceID != "" && sDeviceID != "CDJP174360250")
                                    {
                                        DataTable dtDT = AppLib.lib.clsFuncs.GetDeviceActivationInfo(sDeviceID);
                                        // The key is inserted only if the device has no activation
                                        // key yet, which avoids overwriting an existing one.
                                        if (dtDT.Rows.Count > 0 && dtDT.Rows[0]["DEVICE_ACTIVATION_KEY"].ToString().Trim() == "")
                                        {
                                            // The vendor list must split on hyphens into exactly
                                            // three parts of four characters each, such as
                                            // "ABCD-EFGH-IJKL". Any other shape makes no
                                            // activation attempt on this branch.
                                            string[] arKey = bsVender.Split(new char[] { '-' });
                                            if (arKey.Length == 3)
                                            {
                                                if (arKey[0].Length == 4 && arKey[1].Length == 4 && arKey[2].Length == 4)
                                                {
                                                    if (AppLib.lib.clsFuncs.InsertDeviceActivationKey(clsCommon.ToInt(sDeviceID), bsVender))
                                                    {
                                                        AppLib.lib.clsFuncs.EnableDevice(clsCommon.ToInt(sDeviceID), true);
                                                    }
                                                    else
                                                    {
                                                        // If storing the key fails, online activation is
                                                        // tried instead, and the device is enabled only when
                                                        // ActivateDevice reports success.
                                                        if (AppLib.lib.clsFuncs.ActivateDevice(clsCommon.ToInt(sDeviceID), SerialNo, Conn_Type, MacAddress, "0", Brand, ref iActivateResult))
                                                        {
                                                            AppLib.lib.clsFuncs.EnableDevice(clsCommon.ToInt(sDeviceID), true);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (AppLib.lib.clsFuncs.ActivateDevice(clsCommon.ToInt(sDeviceID), SerialNo, Conn_Type, MacAddress, "0", Brand, ref iActivateResult))
                                        {
                                            AppLib.lib.clsFuncs.EnableDevice(clsCommon.ToInt(sDeviceID), true);
                                        }
                                    }

                                    iSuccess++;
                                }
                                else
                                {
                                    iSkip++;
                                }
                            }
                            DoEvents();
                        }
                    }
                    // Each count adds its own line to the message. When all three counts are zero,
                    // an empty message box is still shown.
                    if (iSuccess > 0) { strErr = clsFuncs.PopulateMultilangual("Total {0} terminal(s) has been migrated successfully.").Replace("{0}", iSuccess.ToString()) + "\n"; }
                    if (iSkipAvailable > 0) { strErr += clsFuncs.PopulateMultilangual("The {0} terminal(s) has skipped because exist in database or there is no bridge key.").Replace("{0}", iSkipAvailable.ToString()) + "\n"; }
                    if (iSkip > 0) { strErr += clsFuncs.PopulateMultilangual("Total {0} skipped because already existing in the system.").Replace("{0}", iSkip.ToString()); }

                    MainWindow.ShowMessageBox(strErr, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Returns true for every serial while chkAll is set. Otherwise the answer depends on
        /// whether the terminal grid's DataTable holds a row with that SerialNo. A single quote in
        /// the serial breaks the Select expression, and the exception is reported as not selected.
        /// </summary>
        protected bool IsDeviceSelected(string sDeviceSerialno)
        {
            try
            {
                if (chkAll == true) return true;
                using (DataTable dt = grdControlTerminalList.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] drs = dt.Select("SerialNo='" + sDeviceSerialno + "'");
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
        /// Doubles single quotes so a value can sit inside a SQL string literal, so O'Neil becomes
        /// O''Neil. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string sValue)
        {
            return sValue == null ? "" : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Imports transaction rows whose stored CheckSum matches one recomputed by
        /// AuditData_GetCheckSum from the log time and employee number. Rows with a blank employee
        /// number or a mismatched checksum are skipped. For MSSQLServer it builds multi-row INSERT
        /// statements for two tables. Other databases go row by row through AuditData_Create. The
        /// first exception stops the import and is logged.
        /// </summary>
        protected void ProcessAuditData(DataTable dtAudit)
        {
            try
            {
                DoEvents();

                if (SystemSettings.Database == AppLib.DatabaseType.MSSQLServer)
                {
                    string strAttLogSQL = "INSERT INTO `att_punchcard` (pin,logtime,status,verify,DEVICE_SERIAL_NO,EmpID) VALUES ";
                    string strIStorm_VstLogSQL = "INSERT INTO `station_visitor_log` (EMPLOYEE_NUMBER,LOG_TIME,INOUT_MODE,CHECKIN,DEVICE_SERIAL) VALUES ";

                    StringBuilder sbAttLog = new StringBuilder();
                    StringBuilder sbIStorm_vst = new StringBuilder();

                    int iCount = 0;

                    foreach (DataRow dr in dtAudit.Rows)
                    {
                        string sEnroll = dr["EmployeeNo"].ToString().Trim();
                        if (sEnroll != "")
                        {
                            string strEmpNo = dr["EmployeeNo"].ToString().Trim();
                            string workCode = clsCommon.ToInt(dr["workCode"]).ToString();
                            string verifyCode = clsCommon.ToInt(dr["VerifyCode"]).ToString();
                            string deviceSN = clsCommon.ToInt(dr["SerialNo"]).ToString();
                            // An enroll number of "0" gives state "0", and any other number gives
                            // "1".
                            string attState = sEnroll == "0" ? "0" : "1";

                            // An unparsable LogTime throws and ends the whole import. Batches
                            // already sent stay in the database.
                            DateTime logtime = Convert.ToDateTime(dr["LogTime"].ToString().Trim());

                            string sCheckSum = AuditData_GetCheckSum(logtime, sEnroll, strEmpNo, "");
                            if (sCheckSum == dr["CheckSum"].ToString().Trim())
                            {
                                string sStrLogTime = logtime.ToString("yyyy-MM-dd HH:mm:ss");

                                sbAttLog.Append("('" + SqlText(strEmpNo) + "','" + SqlText(sEnroll) + "','" + sStrLogTime + "','" + deviceSN + "','" + workCode + "','" + attState + "','" + SqlText(sCheckSum) + "'),");
                                sbIStorm_vst.Append("('" + SqlText(strEmpNo) + "','" + SqlText(sEnroll) + "','" + sStrLogTime + "','" + deviceSN + "','" + workCode + "','" + attState + "'),");

                            }
                        }

                        // iCount counts every row, including skipped ones, so a batch is sent
                        // after each 2500 source rows and may hold fewer values.
                        iCount++;

                        if (iCount == 2500)
                        {
                            // RemoveLastChar strips the trailing comma of the last value group
                            // before the statement is closed with a semicolon.
                            SQLUpdateCommand(strAttLogSQL + RemoveLastChar(sbAttLog.ToString(), 1) + ";");
                            SQLUpdateCommand(strIStorm_VstLogSQL + RemoveLastChar(sbIStorm_vst.ToString(), 1) + ";");

                            iCount = 0;
                            sbIStorm_vst.Clear();
                            sbAttLog.Clear();
                        }
                        DoEvents();
                    }

                    // Sends the rows left over after the last full batch of 2500.
                    if (iCount != 0)
                    {
                        SQLUpdateCommand(strAttLogSQL + RemoveLastChar(sbAttLog.ToString(), 1) + ";");
                        SQLUpdateCommand(strIStorm_VstLogSQL + RemoveLastChar(sbIStorm_vst.ToString(), 1) + ";");

                    }
                }
                else
                {
                    foreach (DataRow dr in dtAudit.Rows)
                    {
                        string sEnroll = dr["EmployeeNo"].ToString().Trim();
                        if (sEnroll != "")
                        {
                            string strEmpNo = dr["EmployeeNo"].ToString().Trim();
                            string iWorkCode = clsCommon.ToInt(dr["WorkCode"]).ToString();
                            string iVoiceId = clsCommon.ToInt(dr["VerifyCode"]).ToString();
                            string SerialNo = clsCommon.ToInt(dr["SerialNo"]).ToString();

                            string userdefine = sEnroll == "0" ? "0" : "1";

                            DateTime logtime = Convert.ToDateTime(dr["LogTime"].ToString().Trim());

                            string sCheckSum = AuditData_GetCheckSum(logtime, sEnroll, strEmpNo, "");
                            if (sCheckSum == dr["CheckSum"].ToString().Trim())
                            {
                                // The device transaction log row is written only when the audit
                                // row was created.
                                if (clsSQL.AuditData_Create(strEmpNo, sEnroll, iVoiceId, logtime.ToString("yyyy-MM-dd HH:mm:ss"), SerialNo, iWorkCode, userdefine, sCheckSum, ""))
                                {
                                    InsertDeviceTransactionLog(strEmpNo, sEnroll, clsCommon.ToInt(iVoiceId), logtime.ToString("yyyy-MM-dd HH:mm:ss"), clsCommon.ToInt(SerialNo), clsCommon.ToInt(iWorkCode), userdefine, 0);
                                }
                            }
                        }
                        DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog("Transaction Data Not Migrated", "ProcessAuditData", "Error", ex.Message);
            }
        }

        /// <summary>
        /// Runs the raw attendance processor in the foreground with the Init arguments shown. It
        /// polls every 500 ms while pumping UI messages, so the window stays responsive while this
        /// method blocks until processing ends. If anything throws, the error is logged as a
        /// warning and DisposeObject is skipped.
        /// </summary>
        protected void ProcessRawDataAttendance()
        {
            try
            {
                AppLib.core.ProcessAuditDataManagement logMan = new AppLib.core.ProcessAuditDataManagement();
                logMan.IsWindowService = false;

                logMan.Init(150, 850);
                logMan.Start();

                while (logMan.IsProcessing)
                {
                    DoEvents();
                    System.Threading.Thread.Sleep(500);
                }
                logMan.DisposeObject();

            }
            catch (Exception ex)
            {
                WriteErrorLog("", "ProcessRawDataAttendance", "Warning", ex.Message);
            }
        }

        /// <summary>
        /// Creates or updates one user from a zip-file row. It returns true when the user was
        /// created, or was updated because bReplaceExistData is set. It returns false when the user
        /// exists and replace is off, or when any step throws. After a true result, the stored
        /// fingerprint and face counts are refreshed through CountFPFaceUser.
        /// </summary>
        protected bool CreateNewUser(DataRow dr, DataTable dtFP, bool bReplaceExistData)
        {
            string strUserID = string.Empty;
            string strUsername = string.Empty;
            string strCardNo = string.Empty;
            string strPassword = string.Empty;
            string sPrivilege = string.Empty;
            string sSerialNo = string.Empty;
            bool ret = false;
            DateTime sCardEndDate = DateTime.MinValue;

            try
            {
                strUserID = dr["id_number"].ToString().Trim();
                // A blank user name falls back to the user ID.
                strUsername = dr["user_name"].ToString().Trim() == "" ? strUserID : dr["user_name"].ToString().Trim();
                strCardNo = dr["hr_card_number"].ToString().Trim();
                sPrivilege = dr[Res.GetString2(33340)].ToString();
                strPassword = dr["password"].ToString();
                sSerialNo = dr["device"].ToString();
                sCardEndDate = clsCommon.ToDateTime("2099-12-31");

                // A non-empty name from GetUserNameByUserID means the ID already exists locally.
                string sUser = GetUserNameByUserID(strUserID);

                if (sUser != "")
                {
                    if (bReplaceExistData)
                    {
                        FCCMigration_UpdateUser(strUsername, strUserID);
                        FCCMigration_UpdateUserInfo(strUsername, strPassword, strCardNo, sPrivilege, strUserID);
                        if (strCardNo != "")
                        {
                            SQLInsertCardLog(strUserID, strCardNo, string.Empty, DateTime.Now, 0);
                        }

                        // Existing templates are cleared only when the file has fingerprint rows,
                        // and new ones are inserted only if clearing succeeds, so a failed clear
                        // keeps the old templates.
                        if (dtFP.Rows.Count > 0)
                        {
                            if (clsFuncs.Migration_ClearAllUserTemplate(strUserID))
                            {
                                InsertUserFingerprint(dtFP, strUserID, sSerialNo);
                            }
                        }
                        ret = true;
                    }
                }
                else
                {
                    FCCMigration_InsertUser(strUserID, strUsername, sCardEndDate);
                    FCCMigration_InsertUserInfo(new AppLib.model.ObjUserInfo
                    {
                        sUserID = strUserID,
                        sUsername = strUsername,
                        sPassword = strPassword,
                        sCardNo = strCardNo,
                        iPrivilege = clsCommon.ToInt(sPrivilege)
                    });

                    // A card log entry is written only for users who have a card number.
                    if (strCardNo != "")
                    {
                        SQLInsertCardLog(strUserID, strCardNo, string.Empty, DateTime.Now, 0);
                    }

                    if (dtFP.Rows.Count > 0)
                    {
                        InsertUserFingerprint(dtFP, strUserID, sSerialNo);

                    }
                    ret = true;
                }
                if (ret)
                {
                    clsFuncs.CountFPFaceUser(strUserID);
                }

                return ret;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the templates for one user and device from the fingerprint table, matching
        /// SerialNo and EmpID as text. M_SDK_TYPE "IC9" goes through InsertUserFP9 and "IC10"
        /// through InsertUserFP10. Rows with other types or blank template data are ignored.
        /// </summary>
        protected void InsertUserFingerprint(DataTable dtFP, string sUserID, string sSerialNo)
        {
            string sTempData = string.Empty;
            int sFingerIndex2 = 0;

            // A single quote in either ID breaks this filter expression. The exception reaches
            // CreateNewUser, which then returns false.
            DataRow[] drs = dtFP.Select("SerialNo='" + sSerialNo + "' AND EmpID = '" + sUserID + "'");
            foreach (DataRow dr in drs)
            {
                sTempData = dr["Finger"].ToString().Trim();
                sFingerIndex2 = clsCommon.ToInt(dr["dwFingerIndex"]);

                if (sTempData != "")
                {
                    if (dr["M_SDK_TYPE"].ToString().Trim() == "IC9")
                    {
                        InsertUserFP9(sUserID, sTempData, sFingerIndex2);
                    }
                    else if (dr["M_SDK_TYPE"].ToString().Trim() == "IC10")
                    {
                        InsertUserFP10(sUserID, sTempData, sFingerIndex2);
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as IsDeviceSelected, applied to employees. bSelectAllEmployeeRecord accepts
        /// every ID, and otherwise the employee grid's DataTable must hold a row with that EmpID.
        /// </summary>
        protected bool IsUserSelected(string sUserID)
        {
            try
            {
                if (bSelectAllEmployeeRecord) return true;
                using (DataTable dt = grdEmployeeList.ItemsSource as DataTable)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] drs = dt.Select("EmpID='" + sUserID + "'");
                        if (drs.Length > 0)
                        {
                            drs = null;
                            return true;
                        }
                        else
                        {
                            drs = null;
                        }
                    }

                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Migrates the selected users from the zip file, reading the user and fingerprint files
        /// once and passing the fingerprint table to CreateNewUser for each user. A true result
        /// counts as created. A false result counts as replaced when the replace box is ticked, or
        /// as skipped otherwise. bFetchDone is set even if no user was processed.
        /// </summary>
        protected void MigrateUserZipfile()
        {
            string strErr = string.Empty;
            int iCreated = 0;
            int iReplaced = 0;
            int iSkip = 0;
            // .Value assumes the checkbox is never in the indeterminate state.
            bool replaceExist = chkReplaceUser.IsChecked.Value;

            using (DataTable dtUsers = ReadFCCFile(sUserFile))
            {
                DoEvents();
                using (DataTable dtFingerPrint = ReadFCCFile(sFingerprintFile))
                {
                    DoEvents();
                    foreach (DataRow dr in dtUsers.Rows)
                    {
                        if (IsUserSelected(dr["id_number"].ToString().Trim()))
                        {
                            if (CreateNewUser(dr, dtFingerPrint, chkReplaceUser.IsChecked.Value))
                            {
                                iCreated++;
                            }
                            else
                            {
                                if (replaceExist)
                                {
                                    iReplaced++;
                                }
                                else
                                {
                                    iSkip++;
                                }

                            }
                            DoEvents();
                        }

                    }

                    bFetchDone = true;

                    if (iCreated > 0) { strErr = clsFuncs.PopulateMultilangual("Total {0} user(s) has been migrated successfully.").Replace("{0}", iCreated.ToString()) + "\n"; }
                    if (iSkip > 0) { strErr += clsFuncs.PopulateMultilangual("Total {0} user(s) has skipped because already existing in the system.\nIf you want to replace existing user, you must check \"Check if you want to replace User if it is exist in database\"").Replace("{0}", iSkip.ToString()) + "\n"; }
                    if (iReplaced > 0) { strErr += clsFuncs.PopulateMultilangual("Total {0} user(s) in the system has been replaced.").Replace("{0}", iReplaced.ToString()); }

                    MainWindow.ShowMessageBox(strErr, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Select-all handler for the employee header. When the header reports checked, it turns on
        /// the accept-all flag, clears every row tick and the grid selection, and leaves chkEmpl
        /// false. Otherwise it ticks and selects every row and sets chkEmpl true. It then commits
        /// the edit and returns focus to the grid.
        /// </summary>
        private void CheckBoxChanged(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit ce = sender as CheckEdit;
                if (ce.IsChecked == true)
                {
                    bSelectAllEmployeeRecord = true;
                    SetGridChecked_AllRows(false, grdEmployeeList);
                    grdEmployeeList.UnselectAll();
                    chkEmpl = false;
                }
                else
                {
                    bSelectAllEmployeeRecord = false;
                    chkEmpl = true;
                    SetGridChecked_AllRows(true, grdEmployeeList);
                    grdEmployeeList.SelectAll();
                }

                grdEmployeeList.View.CommitEditing();
                grdEmployeeList.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "CheckBoxChanged", "Error", ex.ToString());
            }
        }

        /// <summary>
        /// Same behaviour for the terminal header, driving chkAll and chkTerminal instead of the
        /// employee flags.
        /// </summary>
        private void TerminalCheckBoxChanged(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit ce = sender as CheckEdit;

                if (ce.IsChecked == true)
                {
                    chkAll = true;
                    chkTerminal = false;
                    SetGridChecked_AllRows(false, grdControlTerminalList);
                    grdControlTerminalList.UnselectAll();

                }
                else
                {
                    chkAll = false;
                    chkTerminal = true;
                    SetGridChecked_AllRows(true, grdControlTerminalList);
                    grdControlTerminalList.SelectAll();
                }

                grdControlTerminalList.View.CommitEditing();
                grdControlTerminalList.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "CheckBoxChanged 2", "Error", ex.ToString());
            }
        }

        /// <summary>
        /// Logs in to the web service. Success requires an empty WebServiceStatus; the token from
        /// the AuthenitcationCheck object is then stored in the SOAP header, and a second call,
        /// GetCompanyID, supplies the token used by the data calls. It then switches the window to
        /// connected mode, saves the credentials, clears all three grids and loads the device list.
        /// Any exception shows the generic invalid-login message and is logged in full.
        /// </summary>
        protected void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            string _serviceResult = "";
            sUsername = txtUsername.Text.ToString();
            string strPassword = txtPassword.Password.ToString();
            string strLogin = string.Empty;

            Cursor = Cursors.Wait;

            if (sUsername == "" || strPassword == "")
            {
                Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please fill all info."), MessageBoxImage.Asterisk);
            }
            else
            {
                try
                {
                    string strUsername = txtUsername.Text.ToString();
                    string strPassword2 = txtPassword.Text.ToString();

                    // The password sent here is read from txtPassword.Text, while the empty check
                    // above used txtPassword.Password.
                    strLogin = client.WebServiceLogin(strUsername, strPassword2);

                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    Dictionary<string, object> values = serializer.Deserialize<Dictionary<string, object>>(strLogin);
                    Dictionary<string, object> column = new Dictionary<string, object>();

                    _serviceResult = values["WebServiceStatus"].ToString();

                    if (_serviceResult == "")
                    {
                        column = (Dictionary<string, object>)values["AuthenitcationCheck"];
                        sWebServiceSecToken = column["WebServiceSecToken"].ToString();
                        sStatus = column["Status"].ToString();

                        // The header token is replaced only when a non-empty one is returned.
                        if (sWebServiceSecToken != "")
                        {
                            strHeaderValue.SecurityToken = sWebServiceSecToken;
                        }

                        string tmp = client.GetCompanyID(strHeaderValue);

                        Dictionary<string, object> strWeb = serializer.Deserialize<Dictionary<string, object>>(tmp);
                        Dictionary<string, object> result2 = new Dictionary<string, object>();
                        _serviceResult = strWeb["WebServiceStatus"].ToString();

                        // If GetCompanyID reports an error, the previous sSoftwareServerSecToken
                        // is kept and login still completes.
                        if (_serviceResult == "")
                        {
                            result2 = (Dictionary<string, object>)strWeb["GetCompanyID"];
                            sSoftwareServerSecToken = result2["SoftwareServerSecToken"].ToString();
                        }

                        // bConnected must be true before LoadDefaultInfo below, because
                        // LoadWebServiceDeviceList returns early while it is false.
                        bConnected = true;
                        tabControl1.SelectedIndex = 1;
                        tabItem2.IsEnabled = true;

                        NewTxnRadio.Visibility = Visibility.Visible;
                        rViewFrom.Visibility = Visibility.Visible;
                        txtTxnId.Visibility = Visibility.Visible;
                        btnGetEmpList.Visibility = Visibility.Visible;
                        btnGetTerminalList.Visibility = Visibility.Visible;
                        tblSerialNo.Visibility = Visibility.Visible;
                        cboSerialNo.Visibility = Visibility.Visible;
                        chkIncludeFCCDb.Visibility = Visibility.Visible;

                        tblViewFrom.Visibility = Visibility.Hidden;
                        prgImportUser.Visibility = Visibility.Hidden;

                        UpdateFCCInfo();

                        grdTransactionLogList.ItemsSource = null;
                        grdControlTerminalList.ItemsSource = null;
                        grdEmployeeList.ItemsSource = null;

                        LoadDefaultInfo();
                        LoadUI();
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(_serviceResult, MessageBoxImage.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Login Fail, Invalid username / password."), MessageBoxImage.Asterisk);
                    WriteErrorLog(SystemSettings.ModuleName, "btnLogin_Click", "Error", ex.ToString());
                }
                Cursor = Cursors.Arrow;
            }

        }

        /// <summary>
        /// Fetches all terminals from the web service and shows them, keeping the same table in
        /// dtAllTerminals for the download. It resets chkTerminal and the header checkbox first, so
        /// a new list must be ticked again before downloading. An empty or unconvertible result
        /// clears the grid.
        /// </summary>
        private void btnGetTerminalList_Click(object sender, RoutedEventArgs e)
        {
            ShowWaitCursor();
            object objTerminalInfo = null;
            int count = 0;
            TerminalInfoResult tInfoResult = GetTerminalInfo();
            chkTerminal = false;
            SetViewHeaderChecked(false, true);
            if (tInfoResult != null)
            {
                objTerminalInfo = tInfoResult.TerminalInfoObj;
                count = tInfoResult.TerminalInfoObj.Count;
                using (DataTable dtTerminal = this.ConvertListToDataTable(tInfoResult.TerminalInfoObj))
                {
                    if (dtTerminal != null && dtTerminal.Rows.Count > 0)
                    {
                        dtAllTerminals = dtTerminal;
                        grdControlTerminalList.ItemsSource = dtTerminal;
                    }
                    else
                    {
                        grdControlTerminalList.ItemsSource = null;
                    }
                }
            }
            else
            {
                grdControlTerminalList.ItemsSource = null;
            }
            ShowArrowCursor();
        }

        /// <summary>
        /// Fetches the users of the serial number chosen in cboSerialNo, keeps one row per EmpID,
        /// and sorts the rows numerically. With no serial chosen, it only clears the grid.
        /// Exceptions are swallowed, but the cursor is still restored.
        /// </summary>
        private void btnGetEmpList_Click(object sender, RoutedEventArgs e)
        {
            ShowWaitCursor();
            object objEmployee = null;
            int count = 0;
            chkEmpl = false;
            SetViewHeaderChecked(false, false);

            try
            {
                SerialNo = cboSerialNo.Text.Trim();

                if (SerialNo == "")
                {
                    grdEmployeeList.ItemsSource = null;
                    ShowArrowCursor();
                    return;
                }
                UserInfoResult usrInfoResult = GetUserInfo();
                if (usrInfoResult != null)
                {
                    objEmployee = usrInfoResult.UsersObj;
                    count = usrInfoResult.UsersObj.Count;
                    using (DataTable dtEmployee = this.ConvertListToDataTable(usrInfoResult.UsersObj))
                    {
                        if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                        {
                            // Grouping by EmpID keeps one row per ID, taking the first after
                            // ordering by EmployeeNo, so two rows with EmpID 5 become one. The
                            // Rows.Count check above keeps CopyToDataTable from receiving an empty
                            // sequence, which would throw.
                            DataTable orgDT = dtEmployee.AsEnumerable()
                              .GroupBy(r => new { Col1 = r["EmpID"] })
                              .Select(g => g.OrderBy(r => r["EmployeeNo"]).First())
                              .CopyToDataTable();

                            // The conversion to int makes the sort numeric, so IDs 2, 10, 9 show
                            // as 2, 9, 10.
                            orgDT.Columns.Add("EmpIDOrder", typeof(int), "Convert([EmpID], 'System.Int32')");
                            orgDT.DefaultView.Sort = "EmpIDOrder ASC";

                            dtAllUsers = orgDT;
                            grdEmployeeList.ItemsSource = orgDT;
                        }
                        else
                        {
                            grdEmployeeList.ItemsSource = null;
                        }
                    }
                }
                else
                {
                    grdEmployeeList.ItemsSource = null;

                }

            }
            catch (Exception)
            {

            }

            ShowArrowCursor();
        }

        /// <summary>
        /// Loads transactions either from the web service or, in file mode, from the zip's
        /// transaction file, and remembers the range for the later download. The date strings are
        /// stored before validation, so a rejected range still changes them. dtLogUser is cleared
        /// first in every case.
        /// </summary>
        private void btnGetTransaction_Click(object sender, RoutedEventArgs e)
        {
            dtLogUser.Rows.Clear();
            DateTime endtime;

            sFromTransDate = DateStart.DateTime_String;

            // The end bound is the day after the chosen end date, so the exclusive "<" filter
            // keeps every entry of the end date itself. Choosing the same day for both pickers
            // therefore covers that whole day.
            endtime = DateEnd.DateTime.AddDays(1);
            sToTransDate = endtime.ToString("yyyy-MM-dd");

            sTransID = txtTxnId.Text.ToString();

            if (DateEnd.DateTime < DateStart.DateTime)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // An empty ID box means the ID-range fetch starts from "0".
            if (sTransID == "")
            {
                sTransID = "0";
            }

            try
            {
                ShowWaitCursor();

                if (bConnected)
                {
                    AllLogResult allLogResult = new AllLogResult();
                    AllLogByIdResult AllLogIDResult = new AllLogByIdResult();
                    DataTable dtTemp = new DataTable();

                    // In connected mode the end bound is replaced with the end date itself rather
                    // than the next day.
                    sToTransDate = DateEnd.DateTime_String;

                    string sDepType = "";

                    // The radio button picks the source: a date range through GetAllTransaction,
                    // or an ID range through GetTransactionByRange.
                    bool rViewFromTxn = (bool)rViewFrom.IsChecked;

                    if (rViewFromTxn)
                    {
                        allLogResult = GetAllTransaction();
                        dtTemp = ConvertListToDataTable(allLogResult.AllLogsObj);
                    }
                    else
                    {
                        AllLogIDResult = GetTransactionByRange();
                        dtTemp = ConvertListToDataTable(AllLogIDResult.LogID_LogObj);
                    }

                    if (dtTemp != null)
                    {
                        if (dtTemp != null && dtTemp.Rows.Count > 0)
                        {
                            DataTable dtTransaction = dtTemp.Clone();
                            DataRow[] drFound = null;

                            string sDevice = AppLib.Data.Function.GetAllIngressWebsterDevice();

                            if (sDevice != "")
                            {
                                // Rows from devices listed by GetAllIngressWebsterDevice are
                                // excluded. The returned text is placed inside IN (...), so it
                                // must already be a valid list for that expression. An empty list
                                // ends here with the grid cleared.
                                drFound = dtTemp.Select("DEVICE_SERIAL_NO NOT IN (" + sDevice + ")");
                            }
                            else
                            {
                                grdTransactionLogList.ItemsSource = null;
                                ShowArrowCursor();
                                return;
                            }

                            foreach (DataRow dr in drFound)
                            {
                                if (rViewFrom.IsChecked == true)
                                {
                                    // For date-range fetches the first dtLogUser column is left
                                    // blank. For ID-range fetches it receives DEVICE_NAME.
                                    sDepType = "";
                                }
                                else
                                {
                                    sDepType = dr["DEVICE_NAME"].ToString();
                                }

                                dtTransaction.ImportRow(dr);
                                // Added by position to the six dtLogUser columns declared in the
                                // constructor.
                                dtLogUser.Rows.Add(sDepType, dr["DEVICE_SERIAL_NO"].ToString(), dr["LOG_TIME"].ToString(), dr["INOUT_MODE"].ToString(), dr["CHECKIN"].ToString(), dr["EMPLOYEE_ID"].ToString());
                            }

                            if (dtLogUser.Rows.Count > 0) bNoTxnData = false;

                            // The grid gets a copy, so later changes to dtTransaction do not reach
                            // the displayed rows.
                            DataTable myDataTable = dtTransaction.Copy();
                            grdTransactionLogList.ItemsSource = myDataTable;
                        }
                        else
                        {
                            grdTransactionLogList.ItemsSource = null;
                        }
                    }
                    else
                    {
                        grdTransactionLogList.ItemsSource = null;
                    }
                }

                else
                {
                    // In file mode, filtering and display are done locally using the two date
                    // bounds set above.
                    DisplayAuditData();
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(Res.GetString2(34988), "btnGetTransaction_Click", "Error", ex.Message);
                grdTransactionLogList.ItemsSource = null;
            }

            ShowArrowCursor();

        }

        /// <summary>
        /// Collects one user's face and finger templates from the web service and passes them, with
        /// the user row, to SyncWebsterUserIntoIngress. Its return value is the result here.
        /// EmployeeNo and SerialNo are copied from the row into the fields before either
        /// fingerprint call, because GetObjFromWebservice reads them from there. The two calls
        /// differ only in sBioType. The fields keep this user's values afterwards, which
        /// btnDonwload_Click uses for its count updates.
        /// </summary>
        private bool SyncWebsterUser(DataRow drUser, bool bReplaceExist)
        {
            dtFaceData.Rows.Clear();
            dtFingerData.Rows.Clear();
            bFetchDone = true;
            EmployeeNo = drUser[Res.GetString2(35796)].ToString();
            SerialNo = drUser[Res.GetString2(35812)].ToString();

            sBioType = Res.GetString2(35832);
            FingerprintResult fpResult = GetUserFingerpint();
            if (fpResult != null)
            {
                using (DataTable dtFace = this.ConvertListToDataTable(fpResult.FingerprintObj))
                {
                    if (dtFace != null && dtFace.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtFace.Rows)
                        {
                            // Face rows are added by position into the six dtFaceData columns,
                            // with blanks where the reply has no value.
                            dtFaceData.Rows.Add(dr[Res.GetString2(35838)].ToString(), "", dr[Res.GetString2(35858)].ToString(), "", EmployeeNo, SerialNo);
                        }
                    }
                }
            }

            sBioType = Res.GetString2(35878);
            fpResult = GetUserFingerpint();
            if (fpResult != null)
            {
                using (DataTable dtFinger = this.ConvertListToDataTable(fpResult.FingerprintObj))
                {
                    if (dtFinger != null && dtFinger.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtFinger.Rows)
                        {
                            dtFingerData.Rows.Add("", dr[Res.GetString2(35886)].ToString(), "", dr[Res.GetString2(35906)].ToString(), EmployeeNo, SerialNo);
                        }
                    }
                }
            }

            return AppLib.Data.Function.SyncWebsterUserIntoIngress(drUser, bReplaceExist, dtFaceData, dtFingerData);
        }

        /// <summary>
        /// Writes the current selection, chosen by sub-tab: 0 for terminals, 1 for employees, 2 for
        /// transactions. Each tab has a web service branch and a zip-file branch. Every early
        /// return still passes through finally, so the cursor is always restored, and any exception
        /// is logged.
        /// </summary>
        private void btnDonwload_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            string strUserMsg = string.Empty;
            string strDeviceMsg = string.Empty;
            int iCreated = 0;
            int iReplaced = 0;
            int iSkip = 0;
            int iDeviceSuccess = 0;
            int iDeviceReplaced = 0;
            int iDeviceSkip = 0;

            try
            {
                if (tabControlSelectInfo.SelectedIndex == 0)
                {
                    string sDeviceID = Res.GetString2(35142);
                    int iActivateResult = 0;
                    bool bReplaceExist = chkReplaceTerminal.IsChecked == true;

                    // This check comes before the source branch, so a terminal row must be ticked
                    // in both connected and file mode.
                    if (!chkTerminal)
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Res.GetString2(35148)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
                        return;
                    }

                    if (bConnected)
                    {
                        // Iterates the list from the last Get Device List, not the grid, filtering
                        // each row through IsDeviceSelected. sDeviceID is passed by reference so
                        // the sync can return the local ID used for activation and settings.
                        using (DataTable dtTerminals = dtAllTerminals)
                        {
                            using (DataTable dtDevices = clsFuncs.GetAllDeviceInfo_TreeView())
                            {
                                foreach (DataRow dr in dtTerminals.Rows)
                                {
                                    if (IsDeviceSelected(dr[Res.GetString2(35196)].ToString().Trim()))
                                    {
                                        bFetchDone = true;
                                        if (AppLib.Data.Function.SyncWebsterDeviceIntoIngress(dr, ref sDeviceID, dtDevices, bReplaceExist))
                                        {
                                            clsFuncs.ActivateDevice(clsCommon.ToInt(sDeviceID), dr[Res.GetString2(35216)].ToString(), dr[Res.GetString2(35236)].ToString(), dr[Res.GetString2(35256)].ToString(), dr[Res.GetString2(35270)].ToString(), dr[Res.GetString2(35294)].ToString(), ref iActivateResult);
                                            clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(35314), dr[Res.GetString2(35334)].ToString());
                                            clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(35356), dr[Res.GetString2(35378)].ToString());
                                            clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(35400), dr[Res.GetString2(35418)].ToString());
                                            clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(35436), dr[Res.GetString2(35452)].ToString());
                                            clsFuncs.UpdateDeviceSettingByIDDevice(sDeviceID, Res.GetString2(35478), dr[Res.GetString2(35514)].ToString());
                                            // The device is enabled only when activation reports
                                            // result 0. iActivateResult is shared across the loop.
                                            if (iActivateResult == 0)
                                            {
                                                clsFuncs.EnableDevice(clsCommon.ToInt(sDeviceID), true);
                                            }
                                            iDeviceSuccess++;
                                        }
                                        else
                                        {
                                            if (bReplaceExist)
                                            {
                                                iDeviceReplaced++;
                                            }
                                            else
                                            {
                                                iDeviceSkip++;
                                            }
                                        }
                                    }
                                }
                            }
                            if (iDeviceSuccess > 0) { strDeviceMsg = clsFuncs.PopulateMultilangual("Total {0} terminal(s) has been migrated successfully.").Replace("{0}", iDeviceSuccess.ToString()) + "\n"; }
                            if (iDeviceSkip > 0) { strDeviceMsg += clsFuncs.PopulateMultilangual("The {0} terminal(s) has skipped because exist in database or there is no bridge key.").Replace("{0}", iDeviceSkip.ToString()) + "\n"; }
                            if (iDeviceReplaced > 0) { strDeviceMsg += clsFuncs.PopulateMultilangual("Total {0} skipped because already existing in the system.").Replace("{0}", iDeviceReplaced.ToString()); }

                            MainWindow.ShowMessageBox(strDeviceMsg, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                    else
                    {
                        MigrateDeviceZipFile();
                    }
                }
                else if (tabControlSelectInfo.SelectedIndex == 1)
                {
                    bool bReplaceExist = chkReplaceUser.IsChecked == true;

                    if (bConnected)
                    {
                        // In connected mode at least one employee must be ticked, as recorded by
                        // chkSelect_Click or the header handler.
                        if (!chkEmpl)
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Res.GetString2(35752)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
                            return;
                        }

                        string sSelectedUser = GetAllSelectedUserGrid();
                        using (DataTable dtUsers = dtAllUsers)
                        {
                            // An empty list from GetAllSelectedUserGrid means every user in
                            // dtAllUsers is synced. This branch also calls CountFPFaceUser after
                            // each successful sync.
                            if (sSelectedUser == "")
                            {
                                foreach (DataRow dr in dtUsers.Rows)
                                {
                                    if (SyncWebsterUser(dr, bReplaceExist))
                                    {
                                        clsSQL.User_CalcTotalCountFPFace(EmployeeNo);
                                        clsFuncs.CountFPFaceUser(EmployeeNo);
                                        iCreated++;
                                    }
                                    else
                                    {
                                        if (bReplaceExist)
                                        {
                                            iReplaced++;
                                        }
                                        else
                                        {
                                            iSkip++;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The quoted EmpNo list is placed between the two resource
                                // fragments to form the Select filter.
                                DataRow[] drSelected = dtUsers.Select(Res.GetString2(35926) + sSelectedUser + Res.GetString2(35950));
                                foreach (DataRow dr in drSelected)
                                {
                                    if (SyncWebsterUser(dr, bReplaceExist))
                                    {
                                        clsSQL.User_CalcTotalCountFPFace(EmployeeNo);
                                        iCreated++;
                                    }
                                    else
                                    {
                                        if (bReplaceExist)
                                        {
                                            iReplaced++;
                                        }
                                        else
                                        {
                                            iSkip++;
                                        }
                                    }
                                }
                            }
                        }

                        if (iCreated > 0) { strUserMsg = clsFuncs.PopulateMultilangual("Total {0} user(s) has been migrated successfully.").Replace("{0}", iCreated.ToString()) + "\n"; }
                        if (iSkip > 0) { strUserMsg += clsFuncs.PopulateMultilangual("Total {0} user(s) has skipped because already existing in the system.\nIf you want to replace existing user, you must check \"Check if you want to replace User if it is exist in database\"").Replace("{0}", iSkip.ToString()) + "\n"; }
                        if (iReplaced > 0) { strUserMsg += clsFuncs.PopulateMultilangual("Total {0} user(s) in the system has been replaced.").Replace("{0}", iReplaced.ToString()); }

                        MainWindow.ShowMessageBox(strUserMsg, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        using (DataTable dtGrid = grdEmployeeList.ItemsSource as DataTable)
                        {
                            if (dtGrid != null && dtGrid.Rows.Count > 0)
                            {
                                // In file mode the grid must contain rows, and the resource filter
                                // must match at least one of them, before MigrateUserZipfile runs.
                                DataRow[] drs = dtGrid.Select(Res.GetString2(36276));
                                if (drs.Length == 0)
                                {
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Res.GetString2(36304)), MessageBoxImage.Exclamation);
                                    return;
                                }
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Res.GetString2(36348)), MessageBoxImage.Exclamation);
                                return;
                            }
                        }
                        MigrateUserZipfile();
                    }
                }
                else if (tabControlSelectInfo.SelectedIndex == 2)
                {
                    if (bConnected)
                    {
                        // Nothing is imported until Get Transaction has collected rows.
                        if (!bNoTxnData)
                        {
                            string sLastTxnId = string.Empty;
                            if (AppLib.Data.Function.InsertWebsterTransactionIntoIngress(dtLogUser))
                            {
                                // After a successful insert, the last collected row supplies the
                                // value written into txtTxnId, which becomes the starting point of
                                // the next ID-range fetch.
                                DataRow drLast = dtLogUser.Rows[dtLogUser.Rows.Count - 1];
                                sLastTxnId = drLast[Res.GetString2(36392)].ToString();
                                txtTxnId.Text = sLastTxnId;
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Res.GetString2(36400)), MessageBoxImage.Asterisk);
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Res.GetString2(36452)), MessageBoxImage.Exclamation);
                            }
                        }
                    }
                    else
                    {
                        bool bImported = false;
                        using (DataTable dtAudit = ReadFCCFile(sTransactionFile))
                        {
                            DoEvents();
                            // The filter uses sFromTransDate and sToTransDate as set by the last
                            // Get Transaction click. Without that click they are empty strings.
                            dtAudit.DefaultView.RowFilter = Res.GetString2(36498) + sFromTransDate + Res.GetString2(36530) + sToTransDate + Res.GetString2(36574);
                            DataTable dtFiltered = dtAudit.DefaultView.ToTable();
                            if (dtFiltered.Rows.Count > 0)
                            {
                                ProcessAuditData(dtFiltered);
                                bImported = true;
                            }
                            // Attendance processing runs only when some rows were imported. The
                            // completion message is shown either way.
                            if (bImported)
                            {
                                ProcessRawDataAttendance();
                            }
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Res.GetString2(36580)), MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Res.GetString2(36632), Res.GetString2(36722), Res.GetString2(36760), ex.Message);
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Recomputes the download gate for the visible sub-tab after a row checkbox is clicked:
        /// chkTerminal for tab 0 and chkEmpl for tab 1.
        /// </summary>
        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (tabControlSelectInfo.SelectedIndex == 0)
                {
                    chkTerminal = SetViewFlag(grdControlTerminalList, true);
                }
                else if (tabControlSelectInfo.SelectedIndex == 1)
                {
                    chkEmpl = SetViewFlag(grdEmployeeList, false);
                }
            }
            catch { }
        }

        private void chkIncludeFCCDb_Click(object sender, RoutedEventArgs e)
        {
            //Update ConvertFCCDB flag
            try
            {
                if (chkIncludeFCCDb.IsChecked == true)
                {
                    // The ticked state is stored as "1" and the unticked state as "0".
                    UpdateFCCField("ConvertFCCDB", "1");
                }
                else
                {
                    UpdateFCCField("ConvertFCCDB", "0");
                }
            }
            catch { }
        }

        /// <summary>
        /// Stores the transaction pointer on each edit value change, writing "0" when the box is
        /// blank or only spaces.
        /// </summary>
        private void txtTxnId_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            string sTxnId = "0";
            if (txtTxnId.Text.Trim() != "")
            {
                sTxnId = txtTxnId.Text.Trim();
            }
            UpdateFCCField("TxnID", sTxnId);
        }

        private void tabControlSelectInfo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // The indexes 0, 1 and 2 must stay aligned with the branches in btnDonwload_Click,
                // since the caption names the action that button will take.
                if (tabControlSelectInfo.SelectedIndex == 0)
                {
                    btnDonwload.Content = clsFuncs.PopulateMultilangual("Download Terminal");
                }
                else if (tabControlSelectInfo.SelectedIndex == 1)
                {
                    btnDonwload.Content = clsFuncs.PopulateMultilangual("Download Employee");
                }
                else if (tabControlSelectInfo.SelectedIndex == 2)
                {
                    btnDonwload.Content = clsFuncs.PopulateMultilangual("Download Transaction");
                }
            }
            catch { }
        }
    }

}
