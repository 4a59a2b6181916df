/*
 * Plays alarm sounds for system events, handles user log-off and re-login by rebuilding the main
 * window's server connection and UI, reloads text after a language change, and runs first-startup,
 * update and password-expiry prompts. InitializeEventsSound fills two static lists, sound streams
 * and per-event alarm rules, which SystemEvents_PlaySound searches on each event. The static
 * SoundPriority is shared by the play, load and priority-check methods and decides whether a new
 * alarm may take over the current player. UserLogOff clears the session; ShowLoginScreen then
 * collects new credentials and calls RestartMainWindow_FromAutoLogOff, which reconnects, rebuilds
 * the UI and finally enforces the password policy.
 */
using AppLib;
using AppLib.core;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using DevExpress.XtraBars.Alerter;
using Ingress.Access;
using Ingress.Attendance;
using Ingress.Device;
using Ingress.Door;
using Ingress.home;
using Ingress.Login;
using Ingress.Monitoring;
using Ingress.SplashScreen;
using Ingress.systemsetting;
using Ingress.User;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Security.Policy;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AppLib.IngressLib;
using static AppLib.IngressLib.SystemSettings;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DevExpress.Xpf.Ribbon.DXRibbonWindow
    {
        #region General Function
        #region InitializeEventsSound
        /// <summary>
        /// Rebuilds both alarm lists from the database. SoundPriority is set to 0 and playback
        /// stops first, so no alarm keeps holding the player while the lists it came from are
        /// replaced. On any exception the error is logged and the lists keep whatever rows were
        /// added before the failure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitializeEventsSound()
        {
            try
            {
                SoundPriority = 0;
                gAlertSound_Current.Stop();
                

                // Clearing before loading keeps repeated calls from duplicating entries.
                gUserStopAlarmCommandList.Clear();
                gUserAlarmSoundList.Clear();

                //Load Media Sound
                using (DataTable gTable = clsFuncs.GetAllEventSound())
                {
                    foreach (DataRow dr in gTable.Rows)
                    {
                        // The sound ID is read from column 0 by position, while the sound data is
                        // read by column name.
                        int SoundID = clsCommon.ToInt(dr[0].ToString());
                        // A SoundFile value that is not valid base64 throws a FormatException. The
                        // load then ends in the catch, and that row and every later row are
                        // skipped.
                        byte[] bDAta = Convert.FromBase64String(dr["SoundFile"].ToString().Trim());
                        MemoryStream stream = new MemoryStream();
                        stream.Write(bDAta, 0, bDAta.Length);
                        // Each stream stays open in the list for as long as the list holds it.
                        // SystemEvents_PlaySound also rewinds the stream before every use, because
                        // the same stream is replayed.
                        stream.Position = 0;
                        // If two rows share a SoundID, GetMemoryStreamBySoundID returns the first
                        // one added.
                        gUserAlarmSoundList.Add(new EventSoundInfo() { SoundID = SoundID, Media = stream });
                    }
                }

                //Event Priority
                using (DataTable gTable = clsFuncs.GetAllEventAlarmPriority())
                {
                    foreach (DataRow dr in gTable.Rows)
                    {
                        // Each row becomes one rule keyed by controller flag plus event type ID.
                        // SystemEvents_PlaySound acts on the first rule matching both keys, so a
                        // later duplicate rule is never used.
                        gUserStopAlarmCommandList.Add(new EventAlarm()
                        {
                            Priority = clsCommon.ToInt(dr["EventAlarmPriority"]),
                            EventType_ControllerFlag = clsCommon.ToInt(dr["EventTypeFlag"]),
                            EventTypeID = dr["EventTypeID"].ToString(),
                            PlayCount = clsCommon.ToInt(dr["PlayCount"]),
                            SoundID = clsCommon.ToInt(dr["SoundID"]),
                            SendEmailFlag = clsCommon.ToInt(dr["SendEmailFlag"]),
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MainWindow", "InitializeEventsSound", ex.Message, ex.Message);
            }
        }
        #endregion


        #region SystemEvents_PlaySound
        /// <summary>
        /// Scans the rules for the first one matching both keys, resolves its sound and plays it
        /// only if GetPlayingAlarmSoundStatus allows it. A PlayCount above 0 is used as a number of
        /// seconds, and that branch blocks the calling thread for that long.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SystemEvents_PlaySound(int EventType_ControllerFlag, string eventTypeID)
        {
            // While isStartingUp is set, no event sound is looked up or played.
            if (isStartingUp)
            {
                return;
            }

            try
            {
                foreach (EventAlarm e in gUserStopAlarmCommandList)
                {
                    //Play Sound
                    if (e.EventType_ControllerFlag == EventType_ControllerFlag && e.EventTypeID == eventTypeID)
                    {
                        // A SoundID of 0 marks a silent rule. Returning here, rather than moving
                        // on, means no later rule is tried for this event.
                        if (e.SoundID == 0)
                        {
                            return;
                        }

                        var sound = GetMemoryStreamBySoundID(e.SoundID);
                        {
                            // A rule whose SoundID has no loaded stream is also silent.
                            if (sound == null)
                            {
                                return;
                            }

                            // This check has a side effect: when it passes, it stores e.Priority
                            // in SoundPriority, which claims the player against lower-priority
                            // alarms.
                            if (GetPlayingAlarmSoundStatus(e.Priority) == true)
                            {
                                //Set memory stream to SoundPlayer - loop is due to None playing sound
                                gAlertSound_Current.Stream = null;
                                // The shared stream was read to its end by earlier plays, so it
                                // must be rewound before it is assigned again.
                                sound.Position = 0;
                                gAlertSound_Current.Stream = sound;
                                int playedTime = e.PlayCount;
                                DateTime startTime = DateTime.Now;
                                // A PlayCount of 0 loops with no end in this method. SoundPriority
                                // stays at this rule's priority, so lower-priority alarms stay
                                // blocked until something resets it, such as
                                // InitializeEventsSound.
                                if (playedTime == 0)
                                {
                                    gAlertSound_Current.PlayLooping();
                                }
                                else
                                {
                                    while (true)
                                    {
                                        // Example: with PlayCount 3, Play is called and the thread
                                        // sleeps 500 ms per pass. After the sixth pass, 3 seconds
                                        // have elapsed and the loop ends. It also ends early once
                                        // SoundPriority becomes 0 on another thread.
                                        gAlertSound_Current.Play();
                                        System.Threading.Thread.Sleep(500);
                                        if ((DateTime.Now.Subtract(startTime).TotalSeconds >= playedTime) || SoundPriority == 0)
                                        {
                                            break;
                                        }
                                    }
                                    // Releases the player so an alarm of any priority can play
                                    // next.
                                    SoundPriority = 0;
                                }
                            }
                            // Only the first matching rule is handled, whether or not its sound
                            // was played.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MainWindow", "SystemEvents_PlaySound", ex.Message, ex.Message);
            }
        }
        #endregion


        #region GetPlayingAlarmSoundStatus
        /// <summary>
        /// Decides whether a new alarm may take the player, and records its priority when it may. A
        /// current priority of 5 blocks every new alarm, even another 5. Otherwise an equal or
        /// higher priority wins. Example: with a current value of 3, an incoming 2 is refused, an
        /// incoming 3 plays and leaves the value at 3, and an incoming 4 plays and raises it to 4.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected static bool GetPlayingAlarmSoundStatus(int priority)
        {
            if (SoundPriority == 5)
            {
                return false;
            }
            else if (SoundPriority > priority)
            {
                return false;
            }
            else
            {
                SoundPriority = priority;
                return true;
            }
        }
        #endregion


        #region GetMemoryStreamBySoundID
        /// <summary>
        /// Returns the first stream in the list with a matching SoundID, or null if none matches.
        /// The stream returned is the list's own instance, so callers share its Position.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected static MemoryStream GetMemoryStreamBySoundID(int soundID)
        {
            try
            {
                foreach (EventSoundInfo e in gUserAlarmSoundList)
                {
                    if (e.SoundID == soundID)
                    {
                        return e.Media;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        #endregion


        #region DoEvents
        /// <summary>
        /// A synchronous Invoke of an empty delegate at Background priority does not return until
        /// the dispatcher has processed all work queued at higher priorities, such as input and
        /// rendering. This lets the UI refresh in the middle of a long operation on the UI thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
        #endregion


        #region Bring application to front
        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-invokes itself there, so the
        /// window properties are only touched on the dispatcher's thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendWindowToFront()
        {
            // just in case we are running on another thread
            if (!Dispatcher.CheckAccess())
            {
                // Invoke is synchronous, so a caller on another thread waits until the window has
                // been raised.
                Dispatcher.Invoke(DispatcherPriority.Normal,
                                  new Action(SendWindowToFront));
            }
            else
            {
                try
                {
                    if (this.WindowState == WindowState.Minimized)
                    {
                        this.WindowState = WindowState.Normal;
                    }
                    // We need to use topmost, is there is an already
                    // existing window, it won't be raised. This
                    // simply raises the window to top of zorder
                    // stack
                    Topmost = true;
                    // Setting Topmost and then clearing it lifts the window in the z-order without
                    // leaving it pinned above other windows.
                    Topmost = false;
                    Focus();
                    Activate();
                }
                catch
                {
                }
            }
        }
        #endregion


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DXRibbonWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.OriginalSource.ToString().Equals("DevExpress.Xpf.Ribbon.CopyrightButtonPresenter") && e.GetPosition(null).X < 50 && e.GetPosition(null).Y < 50)
                {
                    return;
                }
                IsClientLogOff();
            }
            catch { }

        }
        #endregion


        #region AutoLogOff
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void UserLogOff(int autoLogout)
        {
            // isLogoutRecorded guards against logging the logout and storing the mini map twice when
            // log-off is triggered more than once. RestartMainWindow_FromAutoLogOff clears it
            // again.
            if (isLogoutRecorded == false)
            {
                UserLogout(autoLogout);
                StoreViewedMiniMap();
                isLogoutRecorded = true;
            }
            // The session fields are cleared on every call, even when the logout was already
            // recorded. isLoggedOff stays true until a successful login in ShowLoginScreen.
            SystemUserID = 0;
            SystemUserName = "";
            UserRolesID = "";
            isLoggedOff = true;
        }


        /// <summary>
        /// The return value has an inverted sense. It returns false after a successful login and
        /// restart, and true when the dialog is closed without success or anything throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool ShowLoginScreen()
        {
            try
            {
                LoginScreen gLogin = new LoginScreen(false, false);
                if (gLogin.ShowDialog() == true)
                {
                    // The session fields are set before the restart because the restart's password
                    // check reads SystemUserID.
                    SystemUserID = gLogin.UserID;
                    SystemUserName = gLogin.UserName;
                    UserRolesID = gLogin.UserRoles;
                    SystemUserDefaultHomePage = gLogin.DefaultHomePage;
                    // On a connection failure or an exception, the restart shuts the application
                    // down before isLoggedOff is reset.
                    RestartMainWindow_FromAutoLogOff();
                    isLoggedOff = false;
                    return false;
                }
                return true;
            }
            catch { return true; }
        }


        /// <summary>
        /// Shows a splash screen and closes it on every path. It tears down the old connection,
        /// reconnects, resets the per-session flags and rebuilds the UI. Any failure shuts the
        /// application down after showing a message.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RestartMainWindow_FromAutoLogOff()
        {
            StartupSplash gSplashScreen = new StartupSplash();
            gSplashScreen.Show();
            try
            {
                // The existing listener and both connections are torn down before ConnectServer
                // opens new ones. tcpReadingThread is set to null afterwards, which throws here if it is
                // already null and sends the restart into the fatal-error path.
                tcpReadingThread.Abort();
                tcpReadingThread = null;
                tcpClient.Close();
                networkStream.Close();
               
                // If ConnectServer reports failure, the else branch closes the splash, shows an
                // error and shuts down the application.
                if (ConnectServer(gSplashScreen) == true)
                {
                    gSplashScreen.Status(clsFuncs.PopulateMultilangual_Original("MainWindow_ConnectServerSucessful", "Server Connected..."));

                    #region Variables
                    isLogoutRecorded = false;
                    IsEditState = false;
                    IsServerConfigChange = false;
                    IsServerDBChange = false;
                    reconnectAttempts = 0;
                    ModuleName = "";
                    #endregion

                    #region Timer
                    // Both stopwatches start fresh, so their elapsed times count from this restart
                    // and not from the previous session.
                    stopWatchIdleTime = Stopwatch.StartNew();
                    stopWatchIdleNow = Stopwatch.StartNew();
                    #endregion

                    SetStatusBarItemDetails();

                    gSplashScreen.Status(clsFuncs.PopulateMultilangual_Original("MainWindow_InitializingProgram", "Program Initializing..."));
                    InitializeModules(gSplashScreen);

                    LoadUI();
                    // The previously selected page's caption is unbolded before the page found for
                    // ModuleName is bolded, so only one page caption ends up bold.
                    SetRibbonPageCaption_Bold(selectedPageName, false);
                    #region Select Ribbon Page
                    DevExpress.Xpf.Ribbon.RibbonPage p = GetSelectedPageByModuleName(ModuleName);
                    if (p != null)
                    {
                        selectedPageName = p.Name;
                        SetRibbonPageCaption_Bold(selectedPageName, true);
                        RibbonControl1.SelectedPage = p;
                    }
                    #endregion

                    // Terminal events and the server-signal listener start only after the modules
                    // and UI have been rebuilt.
                    InitializeTerminalEvent();
                    ConnectServer_ListenServerSignal();
                    gSplashScreen.Status(clsFuncs.PopulateMultilangual_Original("MainWindow_Completed", "Completed..."));
                    gSplashScreen.Close();

                    #region Password Policy
                    // The password check runs after the splash has closed. If the user cancels the
                    // change-password dialog, ChangeUserPassword shuts the application down.
                    if (PasswordPolicy() == true)
                    {
                        ChangeUserPassword();
                    }
                    #endregion
                }
                else
                {
                    gSplashScreen.Close();
                    ShowMessageBox("Error connecting to Server!", SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                // Any exception leads here, including one from tearing down the old connection.
                // The full exception text goes to the debug file before shutdown.
                gSplashScreen.Close();
                clsFuncs.WriteErrorDebugFile(ex.ToString());
                ShowMessageBox("Fatal Error. Contact Software Vendor.", SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
            }
        }
        #endregion


        #region Reloading Software
        /// <summary>
        /// Raises the reload flag of each module and switches the language file and flow direction.
        /// It then repopulates captions and the status bar, reloads settings and the active module
        /// view, and rebuilds the alert texts, all under a wait cursor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SystemReload_ChangeLanguage()
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            language.gLanguage_Reload_Device = true;
            language.gLanguage_Reload_User = true;
            language.gLanguage_Reload_Door = true;
            language.gLanguage_Reload_AccessLevels = true;
            language.gLanguage_Reload_Monitoring = true;
            language.gLanguage_Reload_Attendance = true;
            language.gLanguage_Reload_Personnel = true;
            language.gLanguage_Reload_SystemManage = true;
            language.gLangauge_Reload_Report = true;

            // Flow direction and alert positions are set before any text is repopulated.
            ChangeLanguageFlag();

            PopulateMultilangual_Basic();
            PopulateMultilangual_Module();
            SetStatusBarItemDetails();
            ReloadSoftwareSettingsAndUI();

            #region Notification
            // The alert info objects are rebuilt after the text population calls, so new
            // notifications use the strings held at that point.
            ahcf = new AlertInfo(clsConst.Application_Name, nlmsg);
            eventActivityAlertInfo = new AlertInfo(clsConst.Application_Name, eventActivityAlertText);
            #endregion
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }


        /// <summary>
        /// Selects the language file for SystemSettings.LanguageCode and mirrors the layout to
        /// match it. For a right-to-left language, the window flows right-to-left and both alert
        /// forms move to the top-left corner; otherwise they use the top-right corner. Alert
        /// controls that are null are skipped, and exceptions are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ChangeLanguageFlag()
        {
            try
            {
                clsFuncs.SetUsedLanguageFile(SystemSettings.LanguageCode);
                if (clsFuncs.IsRightToLeftLanguage() == true)
                {
                    FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    if (ahdcns != null)
                    {
                        ahdcns.FormLocation = AlertFormLocation.TopLeft;
                    }
                    if (eventActivityAlert != null)
                    {
                        eventActivityAlert.FormLocation = AlertFormLocation.TopLeft;
                    }
                }
                else
                {
                    FlowDirection = System.Windows.FlowDirection.LeftToRight;
                    if (ahdcns != null)
                    {
                        ahdcns.FormLocation = AlertFormLocation.TopRight;
                    }
                    if (eventActivityAlert != null)
                    {
                        eventActivityAlert.FormLocation = AlertFormLocation.TopRight;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Settings are reloaded before the UI so that the module views are rebuilt after the new
        /// settings are requested.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ReloadSoftwareSettingsAndUI()
        {
            #region Reload System Settings
            InitApplicationSettingsAsync(false);
            #endregion
            #region Reload UI
            LoadUI_AfterChangeLanguage();
            #endregion
        }


        /// <summary>
        /// Bolds the current module's page caption, then refreshes the view that ModuleName
        /// selects, sets its caption from the matching page string and places it in Tool. A
        /// ModuleName that matches no case changes nothing beyond the bold caption.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadUI_AfterChangeLanguage()
        {
            try
            {
                DevExpress.Xpf.Ribbon.RibbonPage p = GetSelectedPageByModuleName(ModuleName);
                if (p != null)
                {
                    SetRibbonPageCaption_Bold(p.Name, true);
                }

                switch (ModuleName)
                {
                    case clsConst.Module_Access:
                        ModuleCaptionPanel.Caption = strPageDevice;
                        objDeviceManagement.ReloadTreeView_AfterStoreDetails(true);
                        Tool.Content = objDeviceManagement;
                        break;
                    case clsConst.Module_Master:
                        ModuleCaptionPanel.Caption = strPageUser;
                        objUserManagement.RefreshTreeView();
                        Tool.Content = objUserManagement;
                        break;
                    case clsConst.Module_Monitoring:
                        ModuleCaptionPanel.Caption = strPageDoor;
                        objDoorManagement.RefreshTreeView(true);
                        Tool.Content = objDoorManagement;
                        break;
                    case clsConst.Module_User:
                        ModuleCaptionPanel.Caption = strPageAccess;
                        objAccessManagement.RefreshTreeView();
                        Tool.Content = objAccessManagement;
                        break;
                    case clsConst.Module_Event:
                        ModuleCaptionPanel.Caption = strPageReal;
                        objMonitorManagement.LoadUI();
                        Tool.Content = objMonitorManagement;
                        break;
                    // The setting module sets no ModuleCaptionPanel caption, and the report module handles
                    // its caption inside LoadUI_Report.
                    case clsConst.Module_Setting:
                        objSystemManagement.LoadUI(false);
                        Tool.Content = objSystemManagement;
                        break;
                    case clsConst.Module_Report:
                        LoadUI_Report();
                        break;
                    case clsConst.Module_Attendance:
                        ModuleCaptionPanel.Caption = strPageTime;
                        // The first element of selectedNode.Tag holds either the all-items marker or
                        // a numeric ID. Any other value makes Convert.ToInt32 throw, and the error
                        // is logged.
                        if (((object[])selectedNode.Tag)[0].ToString() != clsConst.TreeView_All)
                        {
                            objAttendanceManagement.StoreAttendanceDetailsCallPanel(Convert.ToInt32(((object[])selectedNode.Tag)[0].ToString()));
                        }
                        else
                        {
                            objAttendanceManagement.CallTreeView(true);
                        }
                        Tool.Content = objAttendanceManagement;
                        break;
                }
            }


            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(frmName, "LoadUI_AfterChangeLanguage", ex.Message, ex.Message);
            }
        }
        #endregion


        #region FirstTime Login
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ShowFirstStartupWindow(bool tempPasswordLogin)
        {
            // The empty DoWork only defers the dialog. RunWorkerCompleted is raised through the
            // synchronization context of the thread that started the worker, so when this is
            // called from the UI thread, the modal first-startup window opens there after the
            // current handler returns. Setting Owner keeps that window above the main window.
            using (var bg = new BackgroundWorker())
            {
                bg.DoWork += delegate
                {
                };
                bg.RunWorkerCompleted += delegate {
                   
                    wFirstStartup gFirstStartup = new wFirstStartup(tempPasswordLogin);
                    gFirstStartup.Owner = this;
                    gFirstStartup.ShowDialog();
                };

                bg.RunWorkerAsync();
            }
        }
        #endregion

        #region CheckSoftwareUpdates
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void CheckSoftwareUpdates()
        {
            // The check runs only when the setting is exactly "1". The network work runs off the
            // UI thread, and the completed handler shows the result.
            if (clsFuncs.GetSystemSettingsValue(clsConst.SystemSettingKey.IsEnableCheckUpdate) == "1")
            {
                using (var bg = new BackgroundWorker())
                {
                    bg.DoWork += new DoWorkEventHandler(worker_DoWork);
                    bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    bg.RunWorkerAsync();
                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                SoftwareUpdates up = new SoftwareUpdates();
                // An exception is turned into false. A failed check is therefore treated as out of
                // date and opens the update window.
                e.Result = up.IsSoftwareUpToDate();
            }
            catch { e.Result = false; }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // False, whether from an outdated version or a failed check, opens the update
                // dialog modally. A true result shows nothing.
                if ((bool)(e.Result) == false)
                {
                    wSoftwareUpdate gSoftwareUpdate = new wSoftwareUpdate();
                    gSoftwareUpdate.ShowDialog();
                }
            }
            catch { }
        }
        #endregion

        #region PasswordPolicy
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool PasswordPolicy()
        {
            // The expiry setting is stored in a field as well as used here. The expiry check is
            // called even when the setting means no expiry.
            sPasswordExpiryDay = AppLib.Data.Function.IsSystemSettingPasswordPolicyEnabled();
            bool PasswordExpired = AppLib.Data.Function.IsSystemUserPasswordExpired(SystemUserID.ToString(), sPasswordExpiryDay);

            // Returns true only when a policy with an expiry is active and the user's password has
            // expired.
            if (sPasswordExpiryDay != clsConst.FrequencyChangePassword_NoExpiry && PasswordExpired == true)
            {
                return true;
            }
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ChangeUserPassword()
        {
            // Opens the dialog in its forced mode. Any result other than true shuts the
            // application down, so the session cannot continue without a password change.
            wChangePassword gChangePassword = new wChangePassword(true, "");

            if (gChangePassword.ShowDialog() != true)
            {
                Application.Current.Shutdown();
            }
        }
        #endregion
    }
}
