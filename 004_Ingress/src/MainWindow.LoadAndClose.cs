/*
 * Prepares the main window when it loads, switches module pages while it runs, and tears the
 * session down when it closes. Loading restores the saved window geometry, theme and language. It
 * then starts two repeating timers: one refreshes the login status item every second, and the
 * other runs a per-minute check on the UI thread. LoadUI calls LoadModules first so that the
 * current module's management object exists, then places that object in the tool panel. Closing
 * either asks for a new login or asks the user to confirm the exit. It then saves the geometry and
 * settings that the next load reads, sends a logout over the network stream, and closes alert and
 * floating windows before closing the stream and client.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Collections.Generic;
using zkemkeeper; // Add references->find and select zkemkeeper
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Printing;
using Timer = System.Timers.Timer;
using AppLib.lib;
using AppLib.core;
using AppLib.Data;
using DevExpress.Xpf.Core;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Imaging;
using System.Windows.Controls.Primitives;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Client;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Resources;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.ServiceModel;
using System.Windows.Forms.Integration;
using System.Text;
using DevExpress.XtraPrinting;
using Ingress.Monitoring;
using System.Runtime.CompilerServices;
using Ingress.Device;
using AppLib;
using IngressLib = AppLib.IngressLib;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        #region "Loading"

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadDefaultUIProperties()
        {
            try
            {
                // All nine module reload flags are raised together at load; dropping one line
                // leaves that module's flag at whatever value it already held.
                language.gLanguage_Reload_Device = true;
                language.gLanguage_Reload_User = true;
                language.gLanguage_Reload_Door = true;
                language.gLanguage_Reload_AccessLevels = true;
                language.gLanguage_Reload_Monitoring = true;
                language.gLanguage_Reload_Attendance = true;
                language.gLanguage_Reload_Personnel = true;
                language.gLanguage_Reload_SystemManage = true;
                language.gLangauge_Reload_Report = true;

                //Load window and panel size to previous saved go
                if (Ingress.Properties.Settings.Default.WindowState != WindowState.Maximized)
                {
                    // The saved top-left corner must sit at least 50 pixels inside the primary
                    // screen's right and bottom edges. For example, on a 1920-wide screen a saved
                    // Left of 1900 gives 1950, which is not below 1920, so the whole block is
                    // skipped. A negative Left passes this check and is clamped below.
                    if (Ingress.Properties.Settings.Default.Left + 50 < SystemParameters.PrimaryScreenWidth &&
                        Ingress.Properties.Settings.Default.Top + 50 < SystemParameters.PrimaryScreenHeight)
                    {
                        // A negative saved width or height falls back to the full primary screen
                        // size, and a negative top or left is clamped to 0, so a saved Left of -8
                        // becomes 0.
                        this.Width = Ingress.Properties.Settings.Default.Width < 0 ? SystemParameters.PrimaryScreenWidth : Ingress.Properties.Settings.Default.Width;
                        this.Height = Ingress.Properties.Settings.Default.Height < 0 ? SystemParameters.PrimaryScreenHeight : Ingress.Properties.Settings.Default.Height;
                        this.Top = Ingress.Properties.Settings.Default.Top < 0 ? 0 : Ingress.Properties.Settings.Default.Top;
                        this.Left = Ingress.Properties.Settings.Default.Left < 0 ? 0 : Ingress.Properties.Settings.Default.Left;
                        // The state restored here is never Maximized, because of the outer check.
                        this.WindowState = Ingress.Properties.Settings.Default.WindowState;
                    }
                }

                // TreeWidth is read in pixels; UserLogout_StoreSettings writes it from
                // Tool.ItemWidth.Value when the window closes.
                Tool.ItemWidth = new System.Windows.GridLength(Ingress.Properties.Settings.Default.TreeWidth, GridUnitType.Pixel);

                // Theme and language go through SystemSettings before being applied because
                // UserLogout_StoreSettings saves them back from SystemSettings, not from the UI.
                IngressLib.SystemSettings.ThemeName = Ingress.Properties.Settings.Default.Theme;
                SetWindowTheme(IngressLib.SystemSettings.ThemeName);

                IngressLib.SystemSettings.LanguageCode = Ingress.Properties.Settings.Default.Language;
                ChangeLanguageFlag();

                //Here start logging clock
                ClockRunningTimer = Stopwatch.StartNew();
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so both handlers
                // must marshal to the Dispatcher before touching controls. This 1-second timer
                // also feeds ClockRunningTimer_ClickCount, which MainWindow_Closing compares with
                // AutoLoginClickCounts.
                Timer timer = new Timer();
                timer.AutoReset = true;
                timer.Elapsed += new System.Timers.ElapsedEventHandler(ClockTimer_Main);
                timer.Interval = 1000; /*set to 1 second*/
                timer.Enabled = true;

                UpdatTitleBarIconTimeRunningTimer = Stopwatch.StartNew();
                // The 60-second timer does nothing itself except queue
                // UpdateMinuteTickCount_CheckSavedGPSMapNotification on the UI thread.
                Timer updateTitleBarIconTmeTimer = new Timer();
                updateTitleBarIconTmeTimer.AutoReset = true;
                updateTitleBarIconTmeTimer.Elapsed += new System.Timers.ElapsedEventHandler(UpdateTitleBarIconTimeTimer_Main);
                updateTitleBarIconTmeTimer.Interval = 60 * 1000; /* 60s */
                updateTitleBarIconTmeTimer.Enabled = true;

                #region "Language List"
                PopulateMultilangual_Basic();
                #endregion

                SetStatusBarItemDetails();
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining steps and is only logged; for example, a throw
                // from SetWindowTheme leaves both timers unstarted and the status bar unfilled.
                clsFuncs.WriteErrorLog(clsConst.Ingress_message, clsConst.Ingress_Module_PresentationLayer, clsConst.Error_LoadDefaultUIProperties_GeneralError, ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClockTimer_Main(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // The software type and login-screen flag are read on the timer thread and
                // captured, so the template choice uses their values at the tick. The user name
                // and service login ID are read later, when the queued action runs.
                bool v3 = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.V3;
                bool isWithoutLogin = !IngressLib.SystemSettings.IsEnableLoginScreen;
                // BeginInvoke only queues the work, so the tick count below rises even while the
                // UI thread is busy. The login item and the user picture are refreshed about once
                // a second.
                bbiLoginInfo.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // V3 shows the user name plus the service login ID with the V3 template. Other
                    // types show only the user name, using the without-login template when the
                    // login screen is disabled and the login template otherwise.
                    if (v3)
                    {
                        bbiLoginInfo.Content = string.Format(clsFuncs.PopulateMultilangual_Original(clsConst.Msg_Login_Info_V3), IngressLib.SystemSettings.SystemUserName, IngressLib.SystemSettings.ServiceLoginID);
                        bbiLoginInfo.ContentTemplate = LoginInfoTemplate_V3;
                    }
                    else
                    {
                        bbiLoginInfo.Content = string.Format(clsFuncs.PopulateMultilangual_Original(clsConst.Msg_Login_Info), IngressLib.SystemSettings.SystemUserName);
                        if (isWithoutLogin)
                        {
                            bbiLoginInfo.ContentTemplate = LoginInfoTemplate_WithoutLogin;
                        }
                        else
                        {
                            bbiLoginInfo.ContentTemplate = LoginInfoTemplate_Login;
                        }
                    }
                    PopulateUserPictureAndRightTrayIconUserPicture();
                }), null);
                // An exception before this line, such as one from BeginInvoke, is swallowed and
                // that tick is not counted.
                ClockRunningTimer_ClickCount++;
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateTitleBarIconTimeTimer_Main(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Exceptions thrown by the queued method surface on the UI thread, not in this
                // try, so this catch only covers the queuing itself.
                Dispatcher.BeginInvoke(new Action(UpdateMinuteTickCount_CheckSavedGPSMapNotification), null);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsConst.Ingress_message, clsConst.Ingress_Module_PresentationLayer, clsConst.Error_UpdateTitleBarTimeTimer_GeneralError, ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetStatusBarItemDetails()
        {
            // The SDK version is shown through a template built from bbiSDKVersion_DataTemplate
            // rather than through plain Content.
            bbiSDKVersion.ContentTemplate = CreateStatusBarTemplate(bbiSDKVersion_DataTemplate, clsFuncs.GetSDKVersion());

            #region "Software connection"
            // In V3 the server item is hidden and its content is left unset.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.V3)
            {
                bbiIngressServer.IsVisible = false;
            }
            else
            {
                bbiIngressServer.Content = Function.StringDisplay(clsConst.Msg_Main_Server + strIngressServerCaption + clsConst.SpecialChar_Colon_Sapce, clsFuncs.GetServerName() + clsConst.Msg_Blank_Studio_Use);
            }
            bbiDatabaseServer.Content = Function.StringDisplay(clsConst.Msg_Main_Server + strDatabaseServerCaption + clsConst.SpecialChar_Sapce_Hyphen + clsFuncs.GetDatabaseServerName(), clsConst.Ingress_Db + clsFuncs.GetDatabaseName() + clsConst.SpecialChar_Blank_27);
            #endregion
            #region "Visitor"
            // The visitor count item is visible only when the unchecked list has non-whitespace
            // text. Its prefix ends in SpecialChar_Dot, while UpdateStatusBarItemDetails wraps the
            // caption in Msg_Column_Space and Msg_Column_Dot.
            string unchecklist = clsFuncs.ConcatUncheckedList();
            objMainWindow.UserDataCount = Function.StringDisplay(UserDataCountCaption + clsConst.SpecialChar_Dot, unchecklist + clsConst.Msg_Column_Dot);
            objMainWindow.UserDataCountVisibility = !String.IsNullOrWhiteSpace(unchecklist);
            #endregion
        }


        /// <summary>
        /// This method is static and writes the same two properties through objMainWindow, so it
        /// can be called without a window reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateStatusBarItemDetails()
        {
            string unchecklist = clsFuncs.ConcatUncheckedList();
            objMainWindow.UserDataCount = Function.StringDisplay(clsConst.Msg_Column_Space + UserDataCountCaption + clsConst.Msg_Column_Dot, unchecklist + clsConst.Msg_Column_Dot);
            objMainWindow.UserDataCountVisibility = !String.IsNullOrWhiteSpace(unchecklist);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateTitleBarInfo()
        {
            // Only the first row is read, and the DataTable is disposed after the title is built.
            // An empty table makes Rows[0] throw, and with no catch here the exception reaches the
            // caller.
            using (DataTable dtTemp = clsFuncs.GetAllCompanyInfo())
            {
                IngressLib.SystemSettings.CompanyName = dtTemp.Rows[0][clsConst.Ingress_CompanyName].ToString();
                // The title is application name, hyphen, version, separator and company name; for
                // right-to-left languages SpecialChar_Right_To_Left_Marker is appended after the
                // company name.
                objMainWindow.SoftwareTitle = clsFuncs.IsRightToLeftLanguage() ?
                    (clsConst.Application_Name + clsConst.Msg_Column_Hyphen_Blank + clsConst.Application_Version_Display + clsConst.SpecialChar_Left_Right_Blank + IngressLib.SystemSettings.CompanyName + clsConst.SpecialChar_Right_To_Left_Marker) :
                    (clsConst.Application_Name + clsConst.Msg_Column_Hyphen_Blank + clsConst.Application_Version_Display + clsConst.SpecialChar_Left_Right_Blank + IngressLib.SystemSettings.CompanyName);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bbiUserChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // ShowDialog blocks until the chart window closes; a failure is logged under the
                // current module name.
                wTotalUserChart frm = new wTotalUserChart();
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, clsConst.Ingress_message, clsConst.Error_UserChart, ex.ToString());
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadUI()
        {
            try
            {
                // Both early returns happen before the loading screen is shown, so there is
                // nothing to hide, and the current page stays as it is.
                if (IsServerConfigurationChange())
                {
                    // Dont do anything, waiting for user to logout
                    return;
                }

                if (IngressLib.SystemSettings.IsEditState)
                {
                    // Dont do anything, waiting for user to settle down the save/cancel first
                    return;
                }

                // Shown here and hidden after the try/catch, so the loading screen also goes away
                // when a step inside throws.
                ShowLoadingScreen(this, true);

                ShowToolBar(true);
                // This runs on every LoadUI, including a reload of the door module itself; in that
                // case the Door case below calls LoadUI on the same object.
                if (objDoorManagement != null)
                {
                    objDoorManagement.DisposeEpiObject();
                }
                // The previous module's selection and caption are cleared so the new page starts
                // without them.
                SelectedANo = null;
                vpbCount = 0;
                selectedItemText = "";
                ModuleCaptionPanel.Caption = "";

                // LoadModules must run before the switch, because it creates the current module's
                // object on first visit. The cases below assume that object exists; a null one
                // makes its case throw into the catch.
                LoadModules();

                #region "Language List"
                PopulateMultilangual_Module();
                #endregion

                // ExitPage runs on every module change once monitoring has been created, even when
                // monitoring itself is reloaded.
                if (pnlMonitoring != null)
                {
                    pnlMonitoring.ExitPage();
                }
                // Report has no management object and is handled by LoadUI_Report. An unknown
                // module name falls to default, leaving the caption empty and the panel content
                // unchanged.
                switch (IngressLib.SystemSettings.ModuleName)
                {
                    case clsConst.Ingress_Module_Monitoring:
                        ModuleCaptionPanel.Caption = strPageReal;
                        objMonitorManagement.LoadUI();
                        Tool.Content = objMonitorManagement;
                        break;
                    case clsConst.Ingress_Module_Device:
                        ModuleCaptionPanel.Caption = strPageDevice;
                        objDeviceManagement.LoadUI();
                        Tool.Content = objDeviceManagement;
                        break;
                    case clsConst.Ingress_Module_User:
                        ModuleCaptionPanel.Caption = strPageUser;
                        objUserManagement.CallTreeView();
                        Tool.Content = objUserManagement;
                        break;
                    case clsConst.Ingress_Module_Door:
                        ModuleCaptionPanel.Caption = strPageDoor;
                        objDoorManagement.LoadUI();
                        Tool.Content = objDoorManagement;
                        break;
                    case clsConst.Ingress_Module_AccessLevels:
                        ModuleCaptionPanel.Caption = strPageAccess;
                        objAccessManagement.LoadUI(true);
                        Tool.Content = objAccessManagement;
                        break;
                    case clsConst.Ingress_Module_Attendance:
                        ModuleCaptionPanel.Caption = strPageTime;
                        objAttendanceManagement.LoadUI(true);
                        Tool.Content = objAttendanceManagement;
                        break;
                    case clsConst.Ingress_Module_Report:
                        ModuleCaptionPanel.Caption = strPageReport;
                        LoadUI_Report();
                        break;
                    case clsConst.Ingress_Module_SystemManage:
                        // Only this case hides the toolbar; every other module keeps the
                        // ShowToolBar(true) made above.
                        ShowToolBar(false);
                        ModuleCaptionPanel.Caption = strPageSystemSetting;
                        objSystemManagement.LoadUI(true);
                        Tool.Content = objSystemManagement;
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsConst.Ingress_message, clsConst.Ingress_Module_PresentationLayer, clsConst.Error_MainWindow_LoadUI, ex.Message);
            }

            ShowLoadingScreen(this, false);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadModules()
        {
            // Each management object is built once, on the first visit made with the View
            // privilege, and kept in its field for later visits. DoEvents after construction lets
            // pending UI work run.
            switch (IngressLib.SystemSettings.ModuleName)
            {
                case clsConst.Ingress_Module_Monitoring:
                    #region "Monitoring"
                    if (IngressLib.UserPrivilege.Monitoring.View)
                    {
                        if (objMonitorManagement == null)
                        {
                            objMonitorManagement = new Ingress.Monitoring.MonitoringManagement();
                            DoEvents();
                            // Event sounds are initialised inside the null check, so this happens
                            // once, together with the first monitoring object.
                            InitializeEventsSound();
                        }
                    }
                    break;
                #endregion
                case clsConst.Ingress_Module_Device:
                    #region "Device"
                    if (IngressLib.UserPrivilege.Device.View)
                    {
                        if (objDeviceManagement == null)
                        {
                            objDeviceManagement = new Ingress.Device.DeviceManagement();
                            DoEvents();
                        }
                    }
                    break;
                #endregion
                case clsConst.Ingress_Module_User:
                    #region "User"
                    if (IngressLib.UserPrivilege.User.View)
                    {
                        if (objUserManagement == null)
                        {
                            objUserManagement = new Ingress.User.UserManagement();
                            DoEvents();
                        }
                    }

                    // Scheduler panel visibility is recomputed on every visit, whether or not the
                    // user holds View.
                    if (IngressLib.UserPrivilege.User.UserSchedular || IngressLib.UserPrivilege.User.RunScheduledUserJob)
                    {
                        pUser_Scheduler.IsVisible = true;
                    }
                    else
                    {
                        pUser_Scheduler.IsVisible = false;
                    }
                    break;
                #endregion
                case clsConst.Ingress_Module_Door:
                    #region "Door"
                    if (IngressLib.UserPrivilege.Door.View)
                    {
                        if (objDoorManagement == null)
                        {
                            objDoorManagement = new Ingress.Door.DoorManagement();
                            DoEvents();
                        }
                    }
                    break;
                #endregion
                case clsConst.Ingress_Module_AccessLevels:
                    #region "AccessLevels"
                    if (IngressLib.UserPrivilege.AccessLevel.View)
                    {
                        if (objAccessManagement == null)
                        {
                            objAccessManagement = new Ingress.Access.AccessManagement();
                            DoEvents();
                        }
                    };
                    break;
                #endregion
                case clsConst.Ingress_Module_Attendance:
                    #region "Attendance"
                    if (IngressLib.UserPrivilege.Attendance.View)
                    {
                        if (objAttendanceManagement == null)
                        {
                            objAttendanceManagement = new Ingress.Attendance.AttendanceManagement();
                            DoEvents();
                        }
                    }
                    break;
                #endregion
                case clsConst.Ingress_Module_Report:
                    #region "Report"
                    // The visitor management item is hidden for MSSQL Server and is not made
                    // visible again anywhere in this method.
                    if (IngressLib.SystemSettings.Database == DatabaseType.MSSQLServer)
                    {
                        sbVisitorManagement.IsVisible = false;
                    }


                    // The QR code listing is enabled only when both GenerateReport and ViewQRCode
                    // hold; without GenerateReport its enabled state is left unchanged.
                    if (IngressLib.UserPrivilege.Report.GenerateReport)
                    {
                        pReport_report_List.IsVisible = true;

                        if (IngressLib.UserPrivilege.User.ViewQRCode)
                        {
                            bbiReport_QRCode_User_Listing.IsEnabled = true;
                        }
                        else
                        {
                            bbiReport_QRCode_User_Listing.IsEnabled = false;
                        }
                    }
                    else
                    {
                        pReport_report_List.IsVisible = false;
                    }

                    if (IngressLib.UserPrivilege.Report.ReportSchedular || IngressLib.UserPrivilege.Report.RunScheduledReportJob)
                    {
                        pReport_report_Schedular.IsVisible = true;
                    }
                    else
                    {
                        pReport_report_Schedular.IsVisible = false;
                    }

                    break;
                #endregion
                case clsConst.Ingress_Module_SystemManage:
                    #region "SystemManage"
                    if (IngressLib.UserPrivilege.SystemSettings.View)
                    {
                        if (objSystemManagement == null)
                        {
                            // Unlike the other modules, the system page receives this window in
                            // its constructor.
                            objSystemManagement = new Ingress.systemsetting.SystemManagement(this);
                            DoEvents();
                        }

                        // The system setup item is shown only for databases other than MSSQL
                        // Server, and is updated only for users with View.
                        if (IngressLib.SystemSettings.Database == DatabaseType.MSSQLServer)
                        {
                            bbiSystemMange_sysinfo_SystemSetup.IsVisible = false;
                        }
                        else
                        {
                            bbiSystemMange_sysinfo_SystemSetup.IsVisible = true;
                        }
                    }
                    break;
                #endregion

                default:
                    break;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShutDownMainWindow(Ingress.SplashScreen.StartupSplash sp)
        {
            // The splash is updated and closed, and DoEvents lets it vanish before the blocking
            // error box appears; the application shuts down only after the box is dismissed.
            sp.Status(clsFuncs.PopulateMultilangual_Original(clsConst.Msg_ShutDown_Main, clsConst.SpecialChar_Blank_2E));
            sp.Close();
            DoEvents();
            string strLoginFail = clsConst.Msg_Main_FailToLoad;
            MessageBox.Show(strLoginFail, IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            // Only the message of the last database exception is written, and only when one
            // exists.
            Exception lastEx = DatabaseManagement.GetLastExceptionInfo();
            if (lastEx != null)
            {
                clsFuncs.WriteErrorDebugFile(strLoginFail + Environment.NewLine + Environment.NewLine + clsConst.SpecialChar_TabIndent + lastEx.Message);
            }
            // This passes 0 where UserLogout_StoreSettings passes 1; the value goes into the
            // Client_Logout request.
            UserLogout(0);
            Application.Current.Shutdown();
        }
        #endregion

        #region "Unloaded"
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // The first two branches require a successful login dialog instead of an exit
            // confirmation. AutoLoginClickCounts of 0 turns the tick check off. With 300 and one
            // tick per second, about five minutes after load closing asks for a login.
            if (IsAutoLogoutClicked)
            {
                Ingress.Login.LoginScreen loginScreen = new Ingress.Login.LoginScreen(false, true);
                bool? loginRes = loginScreen.ShowDialog();
                // A null or false dialog result cancels the close.
                if (loginRes != null && (bool)loginRes) { }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (ClockRunningTimer_ClickCount >= AutoLoginClickCounts && AutoLoginClickCounts > 0)
            {
                Ingress.Login.LoginScreen loginScreen = new Ingress.Login.LoginScreen(false, true);
                bool? loginRes = loginScreen.ShowDialog();
                if (loginRes != null && (bool)loginRes) { }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // The confirmation defaults to No; any answer but Yes cancels the close.
                if (ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.Msg_Confirm_Exit), IngressLib.SystemSettings.SoftwareName,
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Reached only when the close was not cancelled, so a cancelled close saves nothing
            // and keeps the session.
            UserLogout_StoreSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UserLogout_StoreSettings()
        {
            // The whole body shares one empty catch; a throw at any step, such as from Save,
            // silently skips every later step, including the logout and the window cleanup.
            try
            {
                //Save window size
                Ingress.Properties.Settings.Default.TreeWidth = Tool.ItemWidth.Value;
                // Geometry is saved even when maximized, but the next load skips restoring it
                // whenever the saved state is Maximized.
                Ingress.Properties.Settings.Default.Height = this.Height;
                Ingress.Properties.Settings.Default.Width = this.Width;
                Ingress.Properties.Settings.Default.Top = this.Top;
                Ingress.Properties.Settings.Default.Left = this.Left;
                Ingress.Properties.Settings.Default.WindowState = this.WindowState;

                Ingress.Properties.Settings.Default.Theme = IngressLib.SystemSettings.ThemeName;
                Ingress.Properties.Settings.Default.Language = IngressLib.SystemSettings.LanguageCode;

                // Settings are written before any network step, so they persist even if the logout
                // fails later.
                Ingress.Properties.Settings.Default.Save();
                EpiCamera.Logout();

                // UserLogout writes to networkStream, so it must run before networkStream is
                // closed at the end of this method.
                UserLogout(1);
                StoreViewedMiniMap();
                ShowLoadingScreen(this, false);

                if (eventActivityAlert != null)
                {
                    // Only the first form in each alert list is closed.
                    if (eventActivityAlert.AlertFormList.Count > 0) eventActivityAlert.AlertFormList[0].Close();
                }
                if (ahdcns != null)
                {
                    if (ahdcns.AlertFormList.Count > 0) ahdcns.AlertFormList[0].Close();
                }

                IngressLib.SystemSettings.IsAllowCloseWindow = true;

                if (objReport_Scheduller != null)
                {
                    objReport_Scheduller.DisposeReportOptions();
                }
                if (objExportScheduler != null)
                {
                    objExportScheduler.DisposeReportOptions();
                }
                if (objAttendanceManagement != null)
                {
                    objAttendanceManagement.DisposeExportScheduler();
                }

                // The floating-window threads are aborted before their windows are closed.
                foreach (var myThread in gTempThreadListOfFloatingWindow)
                    myThread.Abort();
                // Each loop always works on index 0 and expects Close to take the window out of
                // its list. A window whose dispose or close throws is taken out by the catch, so
                // the loop moves on to the next entry.
                while (gTempListOfFloatingWindow.Count > 0)
                {
                    try
                    {
                        gTempListOfFloatingWindow[0].DisposeObject();
                        gTempListOfFloatingWindow[0].Close();

                    }
                    catch { gTempListOfFloatingWindow.RemoveAt(0); }
                }

                // The same index-0 pattern as the loop above, for the map forms.
                while (gTempListOfVisualMapForm.Count > 0)
                {
                    try
                    {
                        gTempListOfVisualMapForm[0].DisposeObject();
                        gTempListOfVisualMapForm[0].Close();
                    }
                    catch { gTempListOfVisualMapForm.RemoveAt(0); }
                }

                while (gTempListOfFloatingWindow_CP.Count > 0)
                {
                    try
                    {
                        gTempListOfFloatingWindow_CP[0].DisposeObject();
                        gTempListOfFloatingWindow_CP[0].Close();
                    }
                    catch { gTempListOfFloatingWindow_CP.RemoveAt(0); }
                }

                // The stream is closed before its client; after this point UserLogout can no
                // longer send anything.
                networkStream.Close();

                tcpClient.Close();

                clsFuncs.KillWinOFIS();

            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UserLogout(int autoLogout)
        {
            try
            {
                // Nothing is sent unless a login ID is recorded. After a send the ID is reset, so
                // a second call, such as ShutDownMainWindow followed by the Closing handler, sends
                // no second request.
                if (IngressLib.SystemSettings.LastSystemLoginID != clsConst.Inital_LastLoginID)
                {
                    // Send a request to DB
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    // ASCIIEncoding turns any non-ASCII character in the request into '?'.
                    byte[] ba = asciiEncoding.GetBytes(Client.Client_Logout(IngressLib.SystemSettings.LastSystemLoginID, autoLogout));
                    networkStream.Write(ba, 0, ba.Length);
                    networkStream.Flush();
                    // If Write or Flush throws, this reset is skipped and the error is swallowed,
                    // so a later call tries the logout again.
                    IngressLib.SystemSettings.LastSystemLoginID = clsConst.Inital_LastLoginID;
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void StoreViewedMiniMap()
        {
            // The map is stored only when the monitoring page was created during this session and
            // its mapGp is set.
            if (objMonitorManagement != null)
            {
                if (objMonitorManagement.mapGp != null)
                {
                    objMonitorManagement.mapGp.StoreViewedMap();
                }
            }
        }
        #endregion
    }
}
