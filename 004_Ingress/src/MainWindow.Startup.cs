/*
 * Runs the main window's startup. The constructor sets cultures and base settings, shows a splash
 * screen, and reads and tests the saved server connection. It then opens the login dialog or the
 * server settings dialog, or shuts the application down. A successful login copies the user's
 * identity into SystemSettings and calls StartMainWindow, which builds the UI only after
 * ConnectServer succeeds. TestNewServerConfig checks a given address and port; for a local address
 * that does not answer, it can launch the server executable and retry once per second. Application
 * and camera settings go into static holders, partly through an async void method that callers do
 * not wait on.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;

using AppLib;
using AppLib.IngressLib;
using AppLib.core;
using AppLib.lib;
using AppLib.model;

using Ingress.Login;
using Ingress.Monitoring;
using System.Threading;
using Ingress.Device;
using Ingress.SplashScreen;
using System.ServiceModel;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using System.Security.Cryptography;
using Ingress.MonitoringEpiX;
using ServiceClient;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace Ingress
{
    public partial class MainWindow
    {
        #region Variables

        private bool Is_InActivityCounter = false;

        #endregion

        /// <summary>
        /// Runs the whole startup sequence from inside the constructor, so the window only becomes
        /// usable once a login has succeeded. Every path ends in exactly one of the login dialog,
        /// the server settings dialog or Application.Current.Shutdown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MainWindow()
            : base()
        {
            // Each state field is reset before any step that can throw, so the catch block and
            // later handlers see known values.
            stopWatchIdleTime = null;
            stopWatchIdleNow = null;

            B3nBhUv3gf = false;
            EYaB3exIB0 = false;
            Is_InActivityCounter = false;

            selectedPageName = string.Empty;
            currentScreenName = string.Empty;

            frBBdfycDY = string.Empty;

            ingressusTimer = null;
            standAloneTimer = null;
            winmonitor = null;

            // Declared outside the try so the outer catch can close it. It stays null if an
            // exception happens before the splash is created.
            SplashScreen.StartupSplash sp = null;

            try
            {
                Globals.AppInitSettings();

                SystemSettings.Database = DatabaseType.MSSQLServer;
                SystemSettings.StartupPath = AppDomain.CurrentDomain.BaseDirectory;
                SystemSettings.ServerPath = Globals.ServerPath();

                SystemSettings.CulturePC = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The PC's own culture is kept in SystemSettings.CulturePC before the thread is
                // forced to the fixed US culture. This gives the startup code a single known
                // format for numbers and dates while the machine culture stays available.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(clsConst.CultureCode_USA);
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsConst.CultureCode_USA);

                Globals.AppSetCulture();

                //*Custom Startup Settings
                clsFuncs.SetLanguageCode_Startup(Ingress.Properties.Settings.Default.Language);

                // The splash is created only after the language code is set, so every status text
                // it shows comes after that step.
                sp = new SplashScreen.StartupSplash();
                sp.Show();
                this.Icon = Globals.AppCustomLogo();
                
                //*SET TIMEZONE
                Globals.SetCurrentTimeZone();

                //*SET APPLICATION STARTING TIME IN CONFIG FILE
                isNetworkAvailable = Globals.IsNetworkAvailable();
                Globals.AppSetStartupTime();

                // Custom Core Settings
                SystemSettings.Encoding = Globals.GetEncoding();

                //*SETTING FROM *.config FILE
                SetupExceptionHandler();

                //*READ SERVER SETTINGS FROM FILE
                if (Globals.ReadServerSettings())
                {
                    // The PopulateMultilangual_Original calls in this file take English text first
                    // and Norwegian text second.
                    sp.Status(clsFuncs.PopulateMultilangual_Original("Attempting to connect to server…", "Forsøker å koble til serveren " + clsConst.Application_Name + @":"));
                    try
                    {
                        //*TEST SERVER SETTING
                        Globals.TestServerConfig_v2();

                        sp.Status(clsFuncs.PopulateMultilangual_Original("Server connection established...", "Serveren er koblet til..."));
                        // An empty connection string after the server test means the saved
                        // settings did not give a connection. Control then moves to the else
                        // branch, which tries this PC's own address.
                        if (SystemSettings.ConnectionString != "")
                        {
                            //AppError_NoPrivateMDBError
                            if (SystemSettings.ConnectionString == 13.ToString())
                            {
                                //Handles IF No Application PrivateMDB File In Server
                                sp.Close();
                                DoEvents();
                                System.Windows.MessageBox.Show(this, clsFuncs.PopulateMultilangual_Original("Database server is currently unavailable.", strDatabaseUnavailable),
                                                                     SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                                Application.Current.Shutdown();
                            }
                            else
                            {
                                // The MDB step below runs only if something between the assignment
                                // of DatabaseType.MSSQLServer above and this point has changed
                                // SystemSettings.Database.
                                if (DatabaseManagement.IsConnectionValid_ConnectionString())
                                {
                                    //*CLOSE SPLASH SCREEN
                                    sp.Status(clsFuncs.PopulateMultilangual_Original("Connection to sever is complete; Software is loading…", "Tilkobling til serveren er fullført; Programvaren er lasting ..."));

                                    sp.Close();

                                    if (SystemSettings.Database == DatabaseType.MDB)
                                    {
                                        //*GET LOCAL OLE MDB FILE FROM SERVER
                                        DatabaseManagement.GetMDBPath();
                                    }
                                    Start_ShowLoginScreen();
                                }
                                else
                                {
                                    //FAILED SERVER AUTO CONNECTION >> SHOW SERVER SCREEN
                                    ShutDownMainWindow(sp);
                                }
                            }
                        }
                        else
                        {
                            //*SERVER IP INVALID; OPEN SERVER CHOICE
                            sp.Close();

                            // The result is indexed as [0] for the address and [1] for the port,
                            // so it must have at least two elements. The port text goes through
                            // clsCommon.ToInt before it is passed on.
                            string[] tsql = Globals.GetCurrentPCIPAddress_WithPort();
                            string tMessage = string.Empty;

                            //AUTOMATICALLY CONNECT TO SQL SERVER (First 10 sec)
                            if (MainWindow.TestNewServerConfig(tsql[0], clsCommon.ToInt(tsql[1]), 10, ref tMessage))
                            {
                                //BYPASS SERVER CONFIG SCREEN; OPEN LOGIN SCREEN ONLY
                                Start_ShowLoginScreen();
                            }
                            else
                            {
                                // The server settings dialog is the fallback when the automatic
                                // local connection fails within its retries.
                                Start_ShowServerScrren();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //*SERVER DOWN; CANNOT CONNECT
                        sp.Close();

                        if (ShowMessageBox(clsFuncs.PopulateMultilangual_Original("Server connection failed; do you wish to reconfigure the server connection?",
                                                                                  "Server tilkobling mislyktes; ønsker du å konfigurere serveren igjen?"), SystemSettings.SoftwareName,
                                                                                  MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            Start_ShowServerScrren();
                        }
                        else
                        {
                            // Application.Current.Shutdown lets WPF close in order; the code after
                            // it in the constructor still returns normally.
                            Application.Current.Shutdown();
                        }
                    }
                }
                else
                {
                    //*NO VALID SERVER SETTINGS; SHOW SERVER SETTINGS SCREEN
                    sp.Close();
                    if (ShowMessageBox(clsFuncs.PopulateMultilangual_Original("No valid server setting found; do you wish to configure server?",
                                                                              "Ingen gyldige serverinnstilling funnet; ønsker du å konfigurere serveren?"), SystemSettings.SoftwareName,
                                                                              MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Start_ShowServerScrren();
                    }
                    else
                    {
                        Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorDebugFile(ex.ToString());

                // The splash may never have been created if the exception came from the settings
                // or culture calls that run before it.
                if (sp != null)
                {
                    sp.Close();
                }
                System.Windows.MessageBox.Show(@"Network connection failed
Please check your network connection then start the application again", SystemSettings.SoftwareName,
                MessageBoxButton.OK, MessageBoxImage.Asterisk);

                System.Windows.Application.Current.Shutdown();
            }
        }

        #region Configuration

        /// <summary>
        /// Reads the dbTest app setting and returns whatever its value is. A missing key makes the
        /// indexer return null, and the exception from calling ToString on it is swallowed by the
        /// empty catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupExceptionHandler()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["dbTest"].ToString() == "SQLServer")
                {
                    return;
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the unhandled exception to the error log under the current
        /// SystemSettings.ModuleName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetupExceptionHandler_SetLogFileContent(Exception ex)
        {
            // ex is null when what was thrown is not an Exception (App.SetupExceptionHandler).
            AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow", "UnhandledException", ex == null ? "Unknown error" : ex.ToString());
        }

        // Screen Connection Server
        #region Server Connection

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TestNewServerConfig(string sIP, int Port, int countTest, ref string sMessage)
        {
            // A reachable server is saved to the config file before the check, because
            // SystemSettings.ConnectionString is read only after SaveServerConfigFile runs.
            if (Globals.ServerExternalAvailable(sIP, Port))
            {
                //*SAVE SERVER SETTINGS TO FILE
                Globals.SaveServerConfigFile(sIP, Port.ToString());

                if (SystemSettings.ConnectionString != "" && DatabaseManagement.IsConnectionValid_ConnectionString())
                {
                    sMessage = clsFuncs.PopulateMultilangual("Connection to server was successful...");
                    return true;
                }
                else
                {
                    //AppError_NoPrivateMDBError
                    if (SystemSettings.ConnectionString == 13.ToString())
                    {
                        // The message uses strDatabaseUnavailable directly, without the bilingual
                        // wrapper used in the constructor.
                        System.Windows.MessageBox.Show(strDatabaseUnavailable, SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Exclamation,
                            MessageBoxResult.OK);

                        // Environment.Exit ends the process at once, unlike
                        // Application.Current.Shutdown. This path therefore never returns to the
                        // caller.
                        System.Environment.Exit(0);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // The result is indexed [0] and [1], so it must hold at least two addresses for
                // this PC. sIP is compared against both, as well as against the loopback address
                // and "localhost" in any letter case.
                string[] curIP = clsFuncs.GetCurrentPCIPAddress();

                //*TRY SERVER ON LOCAL PC
                if (sIP.Equals("127.0.0.1") || sIP.ToUpper().Equals("LOCALHOST") ||
                    sIP.Equals(curIP[0]) || sIP.Equals(curIP[1]))
                {
                    //*IS THERE A CONFIGURED SERVER PATH
                    if (ReadServerPath())
                    {
                        int tryConnectCount = 0;

                        // Each pass waits one second, saves the config and tests the connection.
                        // With countTest 10 this gives at most ten attempts, about ten seconds in
                        // all, which gives the freshly launched server time to start. Because the
                        // count is checked with ==, countTest must be at least 1 for the loop to
                        // stop on its own.
                        while (true)
                        {
                            System.Threading.Thread.Sleep(1000);

                            Globals.SaveServerConfigFile(sIP, Port.ToString());

                            if (SystemSettings.ConnectionString != "" && DatabaseManagement.IsConnectionValid_ConnectionString())
                            {
                                if (SystemSettings.Database == DatabaseType.MDB)
                                {
                                    //*GET LOCAL OLE MDB FILE FROM SERVER
                                    DatabaseManagement.GetMDBPath();
                                }
                                return true;
                            }

                            //AppError_NoPrivateMDBError
                            if (SystemSettings.ConnectionString == 13.ToString())
                            {
                                System.Windows.MessageBox.Show(strDatabaseUnavailable, SystemSettings.SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Exclamation,
                                    MessageBoxResult.OK);

                                System.Environment.Exit(0);
                            }

                            // The connection string is cleared before the next pass, so a leftover
                            // value cannot make the next check pass.
                            SystemSettings.ConnectionString = "";
                            tryConnectCount++;

                            if (tryConnectCount == countTest)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>The saved application server: [0] its address, [1] its port.</summary>
        public static string[] GetServerConfig()
        {
            return Utilities.Helper.ReadServerConfig();
        }

        /// <summary>
        /// Builds the server executable path as ServerPath, a backslash, then Application_Name
        /// followed by "Server.exe". It starts that file only when it exists and no matching
        /// process is running. Any exception, for example while reading the path, yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static bool ReadServerPath()
        {
            try
            {
                string serverPath = Globals.ServerPath();
                serverPath = serverPath + @"\" + clsConst.Application_Name + @"Server.exe";

                if (System.IO.File.Exists(serverPath))
                {
                    if (!CheckIsIngressServerStartUp())
                    {
                        //*SERVER NOT STARTED YET; TRY TO START SERVER BASED ON SERVER PATH
                        Thread_StartServer(serverPath);
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }

        //*Check Server Process
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static bool CheckIsIngressServerStartUp()
        {
            // Scans every running process. The name compared, Application_Name followed by
            // "Server", matches the executable launched by ReadServerPath without its ".exe"
            // extension, and the comparison ignores letter case.
            Process[] processModules = Process.GetProcesses();
            foreach (Process procs in processModules)
            {
                string procNameCurrent = clsConst.Application_Name + "Server";
                if (procs.ProcessName.Trim().Equals(procNameCurrent, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts the launch on a new STA thread and returns at once without waiting for the
        /// server. The retry loop in TestNewServerConfig covers the time the server needs to start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void Thread_StartServer(object serverPath)
        {
            //*Start Server Process
            System.Threading.Thread tstart = new Thread(Client_UpServer);
            tstart.SetApartmentState(ApartmentState.STA);
            tstart.Start(serverPath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void Client_UpServer(object serverPath)
        {
            try
            {
                // UseShellExecute launches the file through the shell with the "/S" argument and a
                // minimized window. p.Close only releases this component's handle to the new
                // process and leaves the server running. Any failure to start is swallowed, so the
                // caller learns of it only through later failed connection checks.
                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {
                    ProcessStartInfo si = new ProcessStartInfo();

                    si.FileName = serverPath.ToString();
                    si.UseShellExecute = true;
                    si.WindowStyle = ProcessWindowStyle.Minimized;
                    si.CreateNoWindow = true;
                    si.Arguments = "/S";
                    p.StartInfo = si;
                    p.EnableRaisingEvents = true;

                    p.Start();

                    p.Close();

                    si = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Shows the login dialog modally. On success the user ID, name, roles and default home
        /// page are copied into SystemSettings before StartMainWindow runs. A false or null dialog
        /// result shuts the application down.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Start_ShowLoginScreen()
        {
            LoginScreen objLoginScreen = new LoginScreen(true, false);

            bool? result = objLoginScreen.ShowDialog();
            if (result == true)
            {
                SystemSettings.SystemUserID = objLoginScreen.UserID;
                SystemSettings.SystemUserName = objLoginScreen.UserName;
                SystemSettings.UserRolesID = objLoginScreen.UserRoles;
                SystemSettings.SystemUserDefaultHomePage = objLoginScreen.DefaultHomePage;

                StartMainWindow(objLoginScreen.IsTemporaryLogin);

                // Send To Front
                SendWindowToFront();
            }
            else
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// A false or null dialog result shuts down. A true result opens the login dialog only when
        /// the screen reports ConnectedToServer; otherwise the method returns with neither login
        /// nor shutdown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Start_ShowServerScrren()
        {
            ServerSettingScreen objServerSettingScreen = new ServerSettingScreen();
            bool? result = objServerSettingScreen.ShowDialog();
            if (result == true)
            {
                if (objServerSettingScreen.ConnectedToServer)
                {
                    Start_ShowLoginScreen();
                }
            }
            else
            {
                Application.Current.Shutdown();
            }
        }

        #endregion

        /// <summary>
        /// Builds the main UI after login, behind its own splash screen. isStartingUp is true for
        /// the whole run and is set back to false at the end, even after a caught exception. The UI
        /// is built only when ConnectServer succeeds; otherwise the user is logged out with code 0
        /// and the application shuts down.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void StartMainWindow(bool tempPasswordLogin)
        {
            SplashScreen.StartupSplash sp = new SplashScreen.StartupSplash();
            sp.Show();

            try
            {
                // The DataContext is set before InitializeComponent, so bindings see objMainWindow
                // as soon as the XAML is loaded.
                this.DataContext = objMainWindow;

                isStartingUp = true;

                //*MAKE SURE CONNECTION YET ESTABLISH
                if (ConnectServer(sp))
                {
                    sp.Status(clsFuncs.PopulateMultilangual_Original("Setting up Login User Interface...", "Sette opp Login Brukergrensesnitt..."));
                    //*SET UI LANGUAGE
                    InitializeComponent();

                    // The US culture is applied again after InitializeComponent, so the thread
                    // stays on the fixed culture once the XAML is loaded.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(clsConst.CultureCode_USA);
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsConst.CultureCode_USA);

                    InitComponents(sp);

                    sp.Status(clsFuncs.PopulateMultilangual_Original("Setting Ingress default UI Properties", "Innstilling Ingress standard Brukergrensesnitt opinioner"));

                    //*READ LAYOUT SETTINGS
                    LoadDefaultUIProperties();

                    sp.Status(clsFuncs.PopulateMultilangual_Original("Connecting Ingress Modules", "Koblingsmoduler Ingress"));
                    //*INITIALIZE MODULE SETTINGS
                    InitializeModules(sp);

                    //*INITIALIZE SYNC CONTROL
                    InitSyncControl();

                    //*INITIALIIZE EVENT/ACTIVITY SYNC CONTROL
                    InitEventActivityAlertControl();

                    // This unbraced if covers the whole if/else chain below, so it runs only when
                    // there is no device. The start module is then chosen by privilege in this
                    // order: system user, device, system settings. With none of these privileges,
                    // the ribbon and both tool controls are disabled. When a device exists,
                    // ModuleName keeps whatever earlier steps set.
                    if (!clsFuncs.HasAtLeastOneDevice())
                        if (UserPrivilege.User.View)
                            SystemSettings.ModuleName = clsConst.Const_Module_Name_SystemUser;
                        else if (UserPrivilege.Device.View)
                            SystemSettings.ModuleName = clsConst.Const_Module_Name_Device;
                        else if (UserPrivilege.SystemSettings.View)
                            SystemSettings.ModuleName = clsConst.Const_Module_Name_SystemSettings;
                        else
                        {
                            RibbonControl1.IsEnabled = false;
                            Tool.IsEnabled = false;
                            Tool1.IsEnabled = false;
                        }
                    //*SET RIBBON TO [USER PROFILE, DEVICE OR SETTINGS]
                    RibbonPage selPage = GetSelectedPageByModuleName(SystemSettings.ModuleName);
                    // GetSelectedPageByModuleName can return null, for example for an empty module
                    // name. In that case no ribbon page is marked selected or shown in bold.
                    if (selPage != null)
                    {
                        selectedPageName = selPage.Name;
                        SetRibbonPageCaption_Bold(selectedPageName, true);
                        selPage.IsSelected = true;
                    }

                    //*Load tab Screens;
                    LoadUI();

                    //*LOAD/UPDATE BUTTON BADGE ON STARTUP
                    Application.Current.Dispatcher.BeginInvoke(new Action(LoadAllBadgeButtonValue), null);

                    //*INITIALIZE TERMINAL FOR LISTENING (SERVER 2 CLIENT) SIGNALS
                    InitializeTerminalEvent();

                    ConnectServer_ListenServerSignal();

                    sp.Status(clsFuncs.PopulateMultilangual_Original("Ingress Loading Finished", "Ingress laster avsluttet."));

                    sp.Close();

                    // Startup and First Login Issue
                    ShowFirstStartupWindow(tempPasswordLogin);

                    // Show/hide Cloud/StorageZone Icon
                    ShowCloudZoneRibbonPageGroup();
                }
                else
                {
                    // Logs out with code 0 before closing the splash and telling the user that the
                    // application will close.
                    UserLogout(0);

                    sp.Close();

                    System.Windows.MessageBox.Show(clsFuncs.PopulateMultilangual_Original("Unable to connect to the server; the application will now close.", "Kan ikke koble til serveren; programmet vil nå avsluttes."),
                        SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);

                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                sp.Close();
                System.Windows.MessageBox.Show(ex.Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorDebugFile(ex.ToString());
            }

            isStartingUp = false;
        }

        /// <summary>
        /// Resets the per-session fields, reads the external application file size into
        /// SystemSettings.FileSize and starts the settings load. Any exception in here is swallowed
        /// by the empty catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InitComponents(SplashScreen.StartupSplash sp)
        {
            try
            {
                //*INITIALIZE CLASS MEMBER
                isLogoutRecorded = false;
                currentScreenName = "HomePage";

                // The module name is cleared here. StartMainWindow later uses it to pick the
                // ribbon page, or sets it itself when there is no device.
                SystemSettings.ModuleName = "";

                //SET CURRENT VERSION
                SystemSettings.FileSize = Globals.ExternalAppFileSize();

                InitBarButtonItem();

                // This async void call is not awaited. Only its code before the first await,
                // UpdateSettings, is sure to have run when the next line executes.
                InitApplicationSettingsAsync(true);

                //*INCREASE MAX THREAD COUNTER
                if (!System.Threading.ThreadPool.SetMaxThreads(100, 500))
                {
                    clsFuncs.WriteErrorDebugFile("Thread Setting Failed");
                    sp.Close();
                    System.Windows.MessageBox.Show(clsFuncs.PopulateMultilangual_Original("Current identified Microsoft Version doesn't support Ingress Software", "Nåværende identifiserte Microsoft-versjon støtter ikke Ingress-programvaren"),
                        SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    UserLogout(0);
                    Application.Current.Shutdown();
                }

                // The handler is removed before it is added, so calling InitComponents more than
                // once still leaves MainWindow_Closing attached only once.
                this.Closing -= new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
                this.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
            }
            catch { }
        }

        /// <summary>
        /// Loads the HLS configuration and the global settings into static holders, each in its own
        /// try. A failure in one is logged and does not stop the other. When getCamera is true, the
        /// Windows client and the EpiHardwareManager are set up last, and errors from the manager's
        /// Initialize are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async void InitApplicationSettingsAsync(bool getCamera)
        {
            UpdateSettings(getCamera);

            try
            {
                IHLSConfig resultHLSm = await DataManager.GetInstance().GetHLSConfiguration();
                
                // A non-success status is only logged. The returned Baseurl is still stored in
                // Setting. A null result throws here and ends up in the catch below.
                if (resultHLSm.status.StatusCode != AppLib.StatusCode.Success)
                {
                    clsFuncs.WriteErrorDebugLog("GetHLSConfig failed: " + resultHLSm.status.Description);
                }

                Setting setting = Setting.GetInstance();
                setting.HLSBaseUrl = resultHLSm.Baseurl;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorDebugLog("GetHLSConfig failed: " + ex);
            }

            // INIT GLOBAL SETTING
            try
            {
                DataTable dtGlobalSettings =  await DataManager.GetInstance().GetGlobalSettingsAllTask();

                // Each row is matched by SettingName against three constants, and rows with other
                // names are ignored. If a name appears twice, the later row overwrites the earlier
                // one. Each value passes through XmlEscape before it is stored.
                if (dtGlobalSettings.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtGlobalSettings.Rows)
                    {
                        string settingName = clsFuncs.CoreUtils.ToStr(dr["SettingName"]);
                        string settingValue = XmlEscape(clsFuncs.CoreUtils.ToStr(dr["SettingValue"]));

                        switch (settingName)
                        {
                            case clsConst.const_GlobalSetting_HLS_BaseUrl:
                                SystemSettings.strHlsBaseUrl = settingValue.ToString();
                                break;
                            case clsConst.const_GlobalSetting_Estream_BaseUrl:
                                SystemSettings.strEstreamBaseUrl = settingValue.ToString();
                                break;
                            case clsConst.const_GlobalSetting_Estream_OrgId:
                                SystemSettings.strEstreamOrgId = settingValue.ToString();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorDebugLog("GetGlobalSettingsAll failed: " + ex);
            }
            

            if (getCamera)
            {
                InitWindowsClient();

                try
                {
                    var EpiMngr = EpiHardwareManager.GetInstance();
                    EpiMngr.Initialize();
                }
                catch { }
            }
        }

        /// <summary>
        /// Sets the camera time offset from the local time zone at the current moment. Each field
        /// is then filled from the camera settings table, and the stored passwords are decoded from
        /// Base64 text. An empty table leaves the connection fields empty and sets fixed defaults
        /// for the server address, port, storage and interval instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void InitCameraSettings()
        {
            cameraSettings.gCurrentOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

            // The using block disposes the DataTable once the values have been copied into
            // cameraSettings.
            using (DataTable dtCameraSettings = clsFuncs.GetAllIPCameraSettings())
            {
                if (dtCameraSettings.Rows.Count > 0)
                {
                    cameraSettings.Milestone_ServerIP = clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "Milestone_ServerIP");
                    cameraSettings.Milestone_ServerPort = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "Milestone_ServerPort"));
                    cameraSettings.Milestone_Username = clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "Milestone_Username");
                    cameraSettings.Milestone_Password = clsCommon.DecodeFrom64String(clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "Milestone_Password"));
                    cameraSettings.Milestone_VideoStorage = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "Milestone_VideoStorage"));
                    cameraSettings.EpiCamera_Username = clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "EpiCamera_Username");
                    cameraSettings.EpiCamera_Password = clsCommon.DecodeFrom64String(clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "EpiCamera_Password"));
                    cameraSettings.EpiCamera_Interval = clsCommon.ToInt(clsFuncs.GetDataTableValue_Settings(dtCameraSettings, "EpiCamera_Interval"));
                }
                else
                {
                    cameraSettings.Milestone_ServerIP = "127.0.0.1";
                    cameraSettings.Milestone_ServerPort = 80;
                    cameraSettings.Milestone_Username = string.Empty;
                    cameraSettings.Milestone_Password = string.Empty;
                    cameraSettings.Milestone_VideoStorage = 1;
                    cameraSettings.EpiCamera_Username = string.Empty;
                    cameraSettings.EpiCamera_Password = string.Empty;
                    cameraSettings.EpiCamera_Interval = 5;
                }
            }
        }

        #endregion
    }
}
