/*
 * Runs the main window's ribbon: switching between ribbon pages, styling and sizing their tab
 * captions, reconnecting to the server, and the menu commands that open dialogs. A tab click goes
 * through pSystemSetting_MouseDown, which checks edit, report and device state and may push the
 * selection back to the page last loaded. Otherwise it bolds the new caption, records the module
 * in SystemSettings.ModuleName and calls LoadUI. selectedPageName and SystemSettings.ModuleName
 * record the loaded page, and the two name-to-page lookups turn them back into RibbonPage objects.
 * ReconnectIngressServer retries ConnectServer behind a status window, and setup dialogs reload
 * settings and UI when a count they affect changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Ribbon;

using AppLib.IngressLib;
using AppLib.lib;


using System.Net.Sockets;

using System.Threading;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>
        /// Retries the server connection up to the count from GetReconnectServerCount, showing
        /// progress in a wReconnectServer window, and stops early on success or when
        /// isCloseReconnectServerWindow turns true. Example: with a count of 3 and every attempt
        /// failing, ConnectServer runs three times, each attempt is followed by about 5 seconds of
        /// sleeping, and the status shows 0, 1, 2 and then 3.
        /// </summary>
        protected void ReconnectIngressServer()
        {
            try
            {
                // No reconnect is tried while a server database change is pending, when no user is
                // logged in (ID 0), or when the window is allowed to close.
                if (SystemSettings.IsServerDBChange)
                    return;
                if (SystemSettings.SystemUserID == 0)
                    return;
                if (SystemSettings.IsAllowCloseWindow)
                    return;

                // isReconnectingServer marks a reconnect in progress and is cleared after the try block, so
                // it is reset even when an exception is swallowed.
                isReconnectingServer = true;
                // Cleared before the loop so a flag left over from an earlier reconnect cannot end
                // this one at once.
                isCloseReconnectServerWindow = false;

                // The old reading thread, client and stream references are dropped so
                // ConnectServer starts from empty connection state.
                tcpReadingThread = null;
                tcpClient = null;
                networkStream = null;

                // A count of zero or less skips the loop, so the window is shown and closed with
                // no attempt made.
                int ser_count = clsFuncs.GetReconnectServerCount();
                // One splash instance is passed to every ConnectServer attempt in the loop.
                Ingress.SplashScreen.StartupSplash startupSplash = new Ingress.SplashScreen.StartupSplash();

                CreateServerImageButton(true);

                Ingress.SplashScreen.wReconnectServer win = new Ingress.SplashScreen.wReconnectServer();
                // Starts the status at attempt 0 of ser_count before the first try.
                win.Status(ser_count, 0);
                win.Show();

                for (int try_counter = 1; try_counter <= ser_count; try_counter++)
                {
                    if (isCloseReconnectServerWindow)
                        break;

                    // On success, the edit, config-change and database-change flags are reset,
                    // listening for server signals restarts, and the loop ends without the pauses.
                    if (ConnectServer(startupSplash))
                    {
                        isLogoutRecorded = false;      //the server connection, tell to the form to start listen again
                        SystemSettings.IsEditState = false;
                        SystemSettings.IsServerConfigChange = false;                //its used in displaying server config change message
                        SystemSettings.IsServerDBChange = false;                    //its used in displaying server config change message

                        ConnectServer_ListenServerSignal();
                        break;
                    }

                    // The 5-second pause is split into 2, 1 and 2 second sleeps, with the flag
                    // checked after each one. Once the flag is set, the loop ends at the next
                    // check, at most about 2 seconds later.
                    if (isCloseReconnectServerWindow)
                        break;

                    // sleep for 2 seconds
                    System.Threading.Thread.Sleep(2000);
                    DoEvents();
                    if (isCloseReconnectServerWindow)
                        break;

                    // sleep for 1 second
                    System.Threading.Thread.Sleep(1000);
                    DoEvents();
                    if (isCloseReconnectServerWindow)
                        break;

                    // sleep for 2 seconds
                    System.Threading.Thread.Sleep(2000);

                    if (isCloseReconnectServerWindow)
                        break;

                    // Reported only after a failed attempt and its full pause, so the window shows
                    // how many tries have finished.
                    win.Status(ser_count, try_counter);
                }

                //show button connected False state
                CreateServerImageButton(false);

                // Reached after success, a close request or all attempts failing. The button state
                // and window close happen in every one of these cases.
                win.Close();

                //send server configuration changed message
                if (SystemSettings.IsServerConfigChange)
                {//Server configuration has been changed
                    // The success branch clears IsServerConfigChange, so this message shows only
                    // when the flag holds true after the loop. The text comes from the
                    // multilingual table by key.
                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("2638"), MessageBoxImage.Hand);
                }
            }
            catch { }
            // Runs even when the try block threw, because the empty catch swallows the exception.
            isReconnectingServer = false;
        }

        /// <summary>
        /// Maps a RibbonPageCaption name to its page control, and pReal2 also gives pReal. Any
        /// other name returns null, so callers must check the result before selecting it.
        /// </summary>
        protected DevExpress.Xpf.Ribbon.RibbonPage GetSelectedPage(string pageName)
        {
            switch (pageName)
            {
                case RibbonPageCaption.pReal:
                    return this.pReal; 
                case RibbonPageCaption.pDevice:
                    return this.pDevice; 
                case RibbonPageCaption.pUser:
                    return this.pUser; 
                case RibbonPageCaption.pDoor:
                    return this.pDoor; 
                case RibbonPageCaption.pAccess:
                    return this.pAccess; 
                case RibbonPageCaption.pReal2:
                    return this.pReal;
                case RibbonPageCaption.pTime:
                    return this.pTime; 
                case RibbonPageCaption.pReport:
                    return this.pReport; 
                case RibbonPageCaption.pSystemSetting:
                    return this.pSystemSetting; 
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same mapping as GetSelectedPage but keyed on literal strings, used with RibbonModuleType
        /// values and SystemSettings.ModuleName. Example: "pReal2" returns pReal, and an unmatched
        /// module name returns null.
        /// </summary>
        protected DevExpress.Xpf.Ribbon.RibbonPage GetSelectedPageByModuleName(string ModuleName)
        {
            switch (ModuleName)
            {
                case "pReal":
                    return this.pReal;
                case "pDevice":
                    return this.pDevice;
                case "pUser":
                    return this.pUser;
                case "pDoor":
                    return this.pDoor;
                case "pAccess":
                    return this.pAccess;
                case "pReal2":
                    return this.pReal;
                case "pTime":
                    return this.pTime;
                case "pReport":
                    return this.pReport;
                case "pSystemSetting":
                    return this.pSystemSetting;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rebuilds a tab caption through CreateHeader at size 12 with the given bold flag. Only
        /// the cases below change anything: the real-time page is reached through pReal2, and any
        /// unmatched name leaves every caption as it was.
        /// </summary>
        protected void SetRibbonPageCaption_Bold(string pageName, bool bold)
        {
            try
            {
                switch (pageName)
                {
                    case RibbonPageCaption.pDevice:
                        pDevice.Caption = clsFuncs.CreateHeader(strPageDevice, 12, bold);
                        break;
                    case RibbonPageCaption.pUser:
                        pUser.Caption = clsFuncs.CreateHeader(strPageUser, 12, bold);
                        break;
                    case RibbonPageCaption.pDoor:
                        pDoor.Caption = clsFuncs.CreateHeader(strPageDoor, 12, bold);
                        break;
                    case RibbonPageCaption.pAccess:
                        pAccess.Caption = clsFuncs.CreateHeader(strPageAccess, 12, bold);
                        break;
                    case RibbonPageCaption.pReal2:
                        pReal.Caption = clsFuncs.CreateHeader(strPageReal, 12, bold);
                        break;
                    case RibbonPageCaption.pTime:
                        pTime.Caption = clsFuncs.CreateHeader(strPageTime, 12, bold);
                        break;
                    case RibbonPageCaption.pReport:
                        pReport.Caption = clsFuncs.CreateHeader(strPageReport, 12, bold);
                        break;
                    case RibbonPageCaption.pSystemSetting:
                        pSystemSetting.Caption = clsFuncs.CreateHeader(strPageSystemSetting, 12, bold);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sizes every tab to its caption text. If a caption is not a TextBlock, GetTextblockWidth
        /// gets null and throws, and the catch then skips every page after that one in this order.
        /// </summary>
        protected void SetRibbonPageCaption_MinWidth()
        {
            try
            {
                pReal.CaptionMinWidth = GetTextblockWidth(pReal.Caption as TextBlock);
                pDevice.CaptionMinWidth = GetTextblockWidth(pDevice.Caption as TextBlock);
                pUser.CaptionMinWidth = GetTextblockWidth(pUser.Caption as TextBlock);
                pDoor.CaptionMinWidth = GetTextblockWidth(pDoor.Caption as TextBlock);
                pAccess.CaptionMinWidth = GetTextblockWidth(pAccess.Caption as TextBlock);
                pTime.CaptionMinWidth = GetTextblockWidth(pTime.Caption as TextBlock);
                pReport.CaptionMinWidth = GetTextblockWidth(pReport.Caption as TextBlock);
                pSystemSetting.CaptionMinWidth = GetTextblockWidth(pSystemSetting.Caption as TextBlock);

            }catch{}
        }

        /// <summary>
        /// Measures the text as bold whatever its current weight, so a tab's minimum width stays
        /// the same when SetRibbonPageCaption_Bold toggles it.
        /// </summary>
        protected double GetTextblockWidth(TextBlock textBlock)
        {
            var formattedText = new FormattedText(textBlock.Text,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, FontWeights.Bold, textBlock.FontStretch),
                textBlock.FontSize,
                Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            Size textSize = new Size(formattedText.Width, formattedText.Height);

            // Widths of 100 or less return 100, and wider text gets 35 added. Example: 80 gives
            // 100, and 120 gives 155.
            return (textSize.Width > 100 ? textSize.Width + 35 : 100);
        }

        private void pSystemSetting_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Position relative to the window. Clicks in the top-left 50 by 50 area are
                // ignored.
                Point mousePosition = e.GetPosition(null);
                if (mousePosition.X < 50 && mousePosition.Y < 50)//logo area
                    return;

                // This handler and several commands below return at once when
                // IsServerConfigurationChange reports true.
                if (IsServerConfigurationChange())
                    return;

                // Only clicks on these element types in the top 67 pixels are handled as tab
                // clicks. Clicks anywhere else on the ribbon fall through untouched.
                if ((e.OriginalSource is System.Windows.Controls.TextBlock || 
                    e.OriginalSource is DevExpress.Xpf.Core.DXBorder || 
                    e.OriginalSource is System.Windows.Controls.ScrollViewer) && mousePosition.Y <= 67)
                {
                    // The sender must be the RibbonControl itself. The SelectedPage read here is
                    // the tab the click has just selected.
                    RibbonControl Ribbon = sender as RibbonControl;

                    RibbonPage rCurrentPage = Ribbon.SelectedPage;
                    string currentPageName = rCurrentPage.Name;

                    // selectedPageName holds the name of the page last loaded; clicking the tab already
                    // shown does nothing.
                    if (selectedPageName == currentPageName) return;

                    // While editing, the selection is forced back to the page last loaded and a
                    // warning is shown, so unsaved edits are not left behind by a page switch.
                    if (SystemSettings.IsEditState)
                    {
                        RibbonPage pTemp = GetSelectedPage(selectedPageName);
                        if (pTemp != null)
                            Ribbon.SelectedPage = pTemp;

                        //You have opended editing mode but did not save yet.Please save it and try again!
                        //Please close the edit panel and try it again.
                        ShowMessageBox(strTreeViewChangeNodeBeforeSave, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }

                    // While a report is being generated, the selection snaps back to the page last
                    // loaded with no message.
                    if (SystemSettings.IsGenerateReport)
                    {
                        RibbonPage pTemp = GetSelectedPage(selectedPageName);
                        if (pTemp != null)
                            Ribbon.SelectedPage = pTemp;
                        return;
                    }

                    IsAllDoorHaveDevices();

                    // With no devices, only the User, SystemSetting and Device pages may load,
                    // each only with view privilege, and these fall through to the normal loading
                    // below. A user without any of the three view rights gets the ribbon and both
                    // tools disabled. Any other click snaps back to the page for the current
                    // ModuleName.
                    if (!AppLib.lib.clsFuncs.HasAtLeastOneDevice())
                    {
                        if (currentPageName == RibbonPageCaption.pUser && UserPrivilege.User.View)
                        {
                            rCurrentPage = GetSelectedPageByModuleName(RibbonModuleType.User);
                            Ribbon.SelectedPage = rCurrentPage;
                        }
                        else if (currentPageName == RibbonPageCaption.pSystemSetting && UserPrivilege.SystemSettings.View)
                        {
                            rCurrentPage = GetSelectedPageByModuleName(RibbonModuleType.SystemSetting);
                            Ribbon.SelectedPage = rCurrentPage;
                        }
                        else if (currentPageName == RibbonPageCaption.pDevice && UserPrivilege.Device.View)
                        {
                            rCurrentPage = GetSelectedPageByModuleName(RibbonModuleType.Device);
                            Ribbon.SelectedPage = rCurrentPage;
                        }
                        else if (!UserPrivilege.SystemSettings.View && !UserPrivilege.User.View && !UserPrivilege.Device.View)
                        {
                            this.RibbonControl1.IsEnabled = false;
                            this.Tool.IsEnabled = false;
                            this.Tool1.IsEnabled = false;
                            return;
                        }
                        else
                        {
                            rCurrentPage = GetSelectedPageByModuleName(SystemSettings.ModuleName);
                            Ribbon.SelectedPage = rCurrentPage;
                            return;
                        }

                    }

                    if (currentPageName != selectedPageName)
                    {
                        // The previous caption is unbolded before the new one is bolded, and both
                        // are done before selectedPageName is overwritten.
                        SetRibbonPageCaption_Bold(selectedPageName, false);
                        SetRibbonPageCaption_Bold(currentPageName, true);

                        // The tree selection from the old page is cleared, since node IDs belong
                        // to the page that was loaded.
                        selectedNode = null;
                        selectedNodeID = 0;
                        selectedPageName = currentPageName;

                        // Each case records its module in SystemSettings.ModuleName before LoadUI.
                        // The no-device branch above reads that value to return to the last loaded
                        // page, and pReal2 loads the same Real module as pReal.
                        switch (currentPageName)
                        {
                            case RibbonPageCaption.pReal:
                                SystemSettings.ModuleName = RibbonModuleType.Real;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pDevice:
                                SystemSettings.ModuleName = RibbonModuleType.Device;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pUser:
                                SystemSettings.ModuleName = RibbonModuleType.User;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pDoor:
                                SystemSettings.ModuleName = RibbonModuleType.Door;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pAccess:
                                SystemSettings.ModuleName = RibbonModuleType.Access;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pReal2:
                                SystemSettings.ModuleName = RibbonModuleType.Real;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pTime:
                                SystemSettings.ModuleName = RibbonModuleType.Schedule;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pReport:
                                SystemSettings.ModuleName = RibbonModuleType.Report;
                                this.LoadUI();
                                break;
                            case RibbonPageCaption.pSystemSetting:
                                SystemSettings.ModuleName = RibbonModuleType.SystemSetting;
                                this.LoadUI();
                                break;
                        }
                    }


                    // A collapsed minimized ribbon is expanded so the clicked tab's content is
                    // shown.
                    if (Ribbon.IsMinimizedRibbonCollapsed)
                        Ribbon.ExpandMinimizedRibbon();
                }

            }
            catch (Exception ex)
            {
                // Errors are written to the error log instead of being raised out of the mouse
                // handler.
                AppLib.lib.clsFuncs.WriteErrorLog("MainWindow", "pSystemSetting_MouseDown", "Error_Identity_Code", ex.Message);
            }
        }

        private void wClose(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Logs the user off, then sets isLoggedOff; it does not close the window itself.
        /// </summary>
        private void wLogOffAndClose(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // If UserLogOff throws, isLoggedOff stays false, because it is set only after the
                // call returns.
                UserLogOff((int)UserLogOffCondition.Logoff);
                isLoggedOff = true;
            }
            catch{}
        }

        private void wCheckForUpdate(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
        }

        private void wAbout(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            Ingress.home.wAbout win = new Ingress.home.wAbout();
            win.ShowDialog();
        }

        private void MelvanorWebSite(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Any exception from Process.Start is swallowed, so a failed launch gives no
                // feedback.
                System.Diagnostics.Process.Start(@"http://www.vendor.example");
            }
            catch { }
        }

        private void wChangePassword(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange())
                return;

            // The password dialog is modal, so this handler waits until it closes.
            Ingress.home.wChangePassword win = new Ingress.home.wChangePassword(false, "");
            win.ShowDialog();
        }

        private void wCommunication(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ShowSynchronizeWindow();
        }

        private void wActivityLog(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ShowActivityLog(false);
        }

        private void wSetupWizard(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange())
                return;

            try
            {
                // The language is captured before the modal wizard so the code after it can tell
                // whether the wizard changed it.
                string tLanguageCode = SystemSettings.LanguageCode;

                Ingress.wSetupWizard win = new wSetupWizard(false);
                win.ShowDialog();

                // A new non-empty language takes the full language reload, and the same language
                // takes a settings and UI reload. An empty code is replaced by the saved one
                // before reloading, so the language is never left blank.
                if (SystemSettings.LanguageCode != string.Empty)
                {
                    if (SystemSettings.LanguageCode != tLanguageCode)
                    {
                        SystemReload_ChangeLanguage();
                    }
                    else
                    {
                        ReloadSoftwareSettingsAndUI();
                    }
                }
                else
                {
                    SystemSettings.LanguageCode = tLanguageCode;
                    ReloadSoftwareSettingsAndUI();
                }

                this.Focus();
            }
            catch { }

        }

        private void wAccessControlManager(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange())
                return;

            // Door counts before and after the modal dialog decide whether to reload. Edits that
            // leave the count unchanged do not trigger ReloadSoftwareSettingsAndUI.
            Int32 before = AppLib.Data.Function.Door_Count();
            wSetupWizardAccessControl win = new wSetupWizardAccessControl();
            win.ShowDialog();

            Int32 after = AppLib.Data.Function.Door_Count();
            if (before != after)
            {
                ReloadSoftwareSettingsAndUI();
            }
     
        }

        private void wDevicesManager(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange())
                return;

            // Same before-and-after pattern, using the device count. Example: adding one device
            // and deleting another leaves the count equal, so there is no reload.
            Int32 before = AppLib.Data.Function.Device_Count();
            wSetupWizardDevice win = new wSetupWizardDevice();
            win.ShowDialog();

            Int32 after = AppLib.Data.Function.Device_Count();
            if (before !=after)
            {
                ReloadSoftwareSettingsAndUI();
            }
        }

        private void wSchedule(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange())
                return;

            // Same before-and-after pattern, using the schedule count to decide on a reload.
            Int32 before = AppLib.Data.Function.Schedule_Count();
            wSetupWizardSchedule win = new wSetupWizardSchedule();
            win.ShowDialog();

            Int32 after = AppLib.Data.Function.Schedule_Count();
            if (before != after)
            {
                ReloadSoftwareSettingsAndUI();
            }

        }
    }
}
