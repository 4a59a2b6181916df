/*
 * Switches the settings panel between view and edit mode, loads stored values into its combo boxes
 * and tooltips, and saves whichever settings tab is selected. ShowControlEditState records the
 * mode in SystemSettings.IsEditState, enables or disables the editors on every tab, and swaps the
 * Apply and Cancel buttons with the Edit button. The display helpers turn stored values into combo
 * selections: language codes, watermark modes, interval bands and password expiry days.
 * StoreSettingInfo checks the VMS user range, calls the store method for the tab in iSelTabIndex,
 * and asks the server to reset its auto-download timer when that setting changed.
 */
using DevExpress.Xpf.Editors;
using ListItemCollection = System.Collections.ObjectModel.ObservableCollection<object>;
using AppLib;
using AppLib.Data;
using AppLib.core;
using AppLib.IngressLib;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using AppLib.lib;
using System.Windows.Media.Animation;
using DevExpress.XtraReports.UI;
using System.ServiceProcess;
using VideoOS.Platform;
using System.Security;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using NAudio.Wave;
using System.Threading;
using Ingress.systemsetting;
using Ingress;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSettingsVer2.xaml
    /// </summary>
    public partial class pnlSettingsVer2 : UserControl
    {
        #region "METHOD"
        /// <summary>
        /// Passing true enables the editors and shows Apply and Cancel; passing false locks them
        /// and shows Edit again. A few controls depend on another control's state, so the current
        /// check boxes must already hold their loaded values when this runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ShowControlEditState(bool status) 
        {
            // Any exception in a step is swallowed, so the steps after it are skipped and the
            // method still returns normally.
            try
            {
                // The mode is stored in the shared settings before any control changes, so it is
                // set even if a later step throws.
                SystemSettings.IsEditState = status;

                cboDateFormat.IsEnabled = status;
                cboHourFormat.IsEnabled = status;

                cboMiniMapCount.IsEnabled = status;
                cboTimeFormat.IsEnabled = status;
                txtClientLogOff.IsEnabled = status;
                cboLanguage.IsEnabled = status;
                chkAutoCheckUpdate.IsEnabled = status;
                chkAutoUpServer.IsEnabled = status;
                chkEnableTroubleshootLog.IsEnabled = status;
                cboCalendarType.IsEnabled = status;
                chkEnableAuthentication.IsEnabled = status;
                cboCsvFormat.IsEnabled = status;
                cboPasswordExpiryDay.IsEnabled = status;
                chkTotalCount.IsEnabled = status;
                txtTemperatureV3.IsEnabled = status;
                txtConnectionTimeOut.IsEnabled=status;
                chkSyncUserTerminal.IsEnabled=status;
                chkAllowWiegandSettings.IsEnabled=status;
                chkRemoveTerminalOffline.IsEnabled=status;
                txtAutoSyncTime.IsEnabled=status;
                chkEnableDeviceWorkingStatus.IsEnabled=status;
                chkEnableTimezoneSettings.IsEnabled=status;
                txtTemperatureThreshold.IsEnabled=status;
                chkDisableRealTime.IsEnabled=status;
                // Offline can only be edited while real-time is still allowed. For example, with
                // status true and chkDisableRealTime checked, the box stays disabled; a null
                // IsChecked counts as unchecked.
                chkDisableOffline.IsEnabled = !(chkDisableRealTime.IsChecked == true) ? status : false;
                chkDisableRealTimeADMS.IsEnabled=status;

                chkShowSuspendUser.IsEnabled = status;
                chkEmployeeIDSel.IsEnabled = status;
                cboUserIDFormat.IsEnabled = status;
                chkEnableUserIDEditable.IsEnabled = status;
                chkShowLastNameFirst.IsEnabled = status;
                chkDuplicatedPassword.IsEnabled = status;
                cboFilterUser.IsEnabled=status;
                chkPayrate3dp.IsEnabled=status;
                chkDuplicatedEmpID.IsEnabled=status;
                chkConvertPhoto.IsEnabled=status;
                chkAcceptEditedData.IsEnabled=status;
                chkShowWorkCode.IsEnabled=status;
                chkShowPayClassSetting.IsEnabled=status;

                chkW_total.IsEnabled=status;
                // A chained assignment gives the same status to all three text boxes for this day
                // type; the three lines below repeat the pattern for the other day types.
                txtW_DiffOT.IsEnabled=txtW_OT.IsEnabled=txtW_Work.IsEnabled=status;
                chkR_total.IsEnabled=status;
                txtR_DiffOT.IsEnabled = txtR_OT.IsEnabled = txtR_Work.IsEnabled = status;
                chkO_total.IsEnabled = status;
                txtO_DiffOT.IsEnabled = txtO_OT.IsEnabled = txtO_Work.IsEnabled = status;
                chkH_total.IsEnabled = status;
                txtH_DiffOT.IsEnabled = txtH_OT.IsEnabled = txtH_Work.IsEnabled = status;
                cboFirstDayWork.IsEnabled=cboPayrollCycle.IsEnabled=txtPayrollStartDate.IsEnabled=txtCurrency.IsEnabled=status;
                txtName_Working.IsEnabled = txtName_Holiday.IsEnabled = txtName_Restday.IsEnabled = txtName_Offday.IsEnabled = txtName_LeaveType.IsEnabled = txtName_Absent.IsEnabled = status;
                cboColor_FalseLog.IsEnabled = cboColor_LeaveType.IsEnabled = cboColor_Offday.IsEnabled = cboColor_Restday.IsEnabled = cboColor_Holiday.IsEnabled = cboColor_Working.IsEnabled = status;
                cboDay_Restday.IsEnabled = cboDay_Working.IsEnabled = status;
                cboDefaultPayroll.IsEnabled=status;
                btnScheSetting.IsEnabled = status;
                btnReset.IsEnabled = status;

                chkVisitorPhoto.IsEnabled = status;
                txtStartUser.IsEnabled = status;
                txtEndUser.IsEnabled = status;
                cboVMSLanguage.IsEnabled=status;
                //----------
                txtWatermark.IsEnabled = status;
                btnWatermark.IsEnabled = status;
                chkShowWatermark.IsEnabled = status;
                cboDisplay.IsEnabled = status;
                // The logo image has no IsEnabled switch here, so both hit testing and its menu
                // are toggled to block logo changes outside edit mode.
                imgLogo.IsHitTestVisible = status;
                imgLogo.ShowMenu = status;
                //----------
                // Server Service
                txtSpecifyFirst.IsEnabled = status;
                txtSpecifySecond.IsEnabled = status;
                chkSpecify.IsEnabled = status;
                cboAutoDownloadLog.IsEnabled = status;
                cboAutoGenerateAuditData.IsEnabled = status;
                chkDeleteAtt.IsEnabled = status;
                chkDownloadAttPhoto.IsEnabled = status; 
                // Deleting attendance photos is only editable when downloading them is checked.
                // With status false the box is disabled whatever the download box holds.
                chkDeleteAttPhoto.IsEnabled = chkDownloadAttPhoto.IsChecked == true ? status : false;
                chkGenerateAfter.IsEnabled = status; 
                chkCreateUser.IsEnabled = status;
                // Timing Service
                btnTimingPathBrowse.IsEnabled = status;
                txtTimingPath.IsEnabled = status;             
                //----------
                if (status)
                {
                    // In edit mode the two specify boxes stay enabled but are dimmed to half
                    // opacity while chkSpecify is unchecked, as a visual hint only.
                    if (chkSpecify.IsChecked == true)
                    {
                        txtSpecifyFirst.Opacity = 1;
                        txtSpecifySecond.Opacity = 1;
                    }
                    else
                    {
                        txtSpecifyFirst.Opacity = 0.5;
                        txtSpecifySecond.Opacity = 0.5;
                    }
                }
                else
                {
                    // Outside edit mode the opacity goes back to full, so dimming from an earlier
                    // edit session does not carry over to the locked view.
                    txtSpecifyFirst.Opacity = 1;
                    txtSpecifySecond.Opacity = 1;
                }
                //--------------
                if(status)
                {
                    // Hidden, not Collapsed, is used so the buttons keep their layout space and
                    // the button row does not shift when the mode changes.
                    btnApply.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    btnEdit.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnApply.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    btnEdit.Visibility = Visibility.Visible;
                }
            } catch {}      
        }
        /// <summary>
        /// GetIndex turns SystemSettings.LanguageCode into a position in cboLanguage. The same
        /// index is applied three ways: the item's IsSelected flag, SelectedItem and SelectedIndex.
        /// There is no try here, so an index outside the item list, or an item that is not a
        /// ComboBoxEditItem, throws to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetLanguageDisplay()
        {
            int iAppLanguage = GetIndex(SystemSettings.LanguageCode); 
            ListItemCollection source = cboLanguage.Items;
            ComboBoxEditItem node = (ComboBoxEditItem)cboLanguage.Items[iAppLanguage];
            node.IsSelected = true;
            cboLanguage.SelectedItem = source[iAppLanguage];
            cboLanguage.SelectedIndex = iAppLanguage;     
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetLanguageDisplayVMS()
        {
            // Same selection steps as SetLanguageDisplay, applied to the VMS language combo with
            // the code held in m_LangCodeVMS instead of the application language.
            int iAppLanguage = GetIndex(m_LangCodeVMS);
            ListItemCollection source = cboVMSLanguage.Items;
            ComboBoxEditItem node = (ComboBoxEditItem)cboVMSLanguage.Items[iAppLanguage];
            node.IsSelected = true;
            cboVMSLanguage.SelectedItem = source[iAppLanguage];
            cboVMSLanguage.SelectedIndex = iAppLanguage;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetWatermarkDropdownItem(string watermarkDisplayMode)
        {
            // The mode is compared by ordinal string equality against the clsCommon constants.
            // Null or any unknown mode falls through to the single-instance text, so the combo is
            // never left blank by this method.
            if (watermarkDisplayMode == clsCommon.WATERMARKDISPLAY_SINGLE)
            {
                // Text and SelectedItem both get the same localized string, so the shown text and
                // the selection stay in step.
                cboDisplay.Text = strWatermarkSingleInstance;
                cboDisplay.SelectedItem = strWatermarkSingleInstance;
            }
            else if (watermarkDisplayMode == clsCommon.WATERMARKDISPLAY_MULTIPLE)
            {
                cboDisplay.Text = strWatermarkTileInstance;
                cboDisplay.SelectedItem = strWatermarkTileInstance;
            }
            else if (watermarkDisplayMode == clsCommon.WATERMARKDISPLAY_MOVE)
            {
                cboDisplay.Text = strWatermarkMoveInstance;
                cboDisplay.SelectedItem = strWatermarkMoveInstance;
            }
            else
            {
                cboDisplay.Text = strWatermarkSingleInstance;
                cboDisplay.SelectedItem = strWatermarkSingleInstance;
            }
        }
        /// <summary>
        /// Each stored interval is placed in a band and the matching combo index is chosen. 0 gives
        /// index 0, 1–15 gives 1, 16–30 gives 2, and so on up to 721–1440, which gives 7. For
        /// example, 45 falls in the 31–60 band and selects index 3. A negative value or one above
        /// 1440 matches no branch and leaves the current selection unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetAutoIntervalDisplayFormat()
        {
            // Download log interval
            if (iAutoDownloadLogInterval == 0)
            {
                cboAutoDownloadLog.SelectedIndex = 0;
            }
            else if (iAutoDownloadLogInterval > 0 && iAutoDownloadLogInterval <= 15)
            {
                cboAutoDownloadLog.SelectedIndex = 1;
            }
            else if (iAutoDownloadLogInterval > 15 && iAutoDownloadLogInterval <= 30)
            {
                cboAutoDownloadLog.SelectedIndex = 2;
            }
            else if (iAutoDownloadLogInterval > 30 && iAutoDownloadLogInterval <= 60)
            {
                cboAutoDownloadLog.SelectedIndex = 3;
            }
            else if (iAutoDownloadLogInterval > 60 && iAutoDownloadLogInterval <= 120)
            {
                cboAutoDownloadLog.SelectedIndex = 4;
            }
            else if (iAutoDownloadLogInterval > 120 && iAutoDownloadLogInterval <= 240)
            {
                cboAutoDownloadLog.SelectedIndex = 5;
            }
            else if (iAutoDownloadLogInterval > 240 && iAutoDownloadLogInterval <= 720)
            {
                cboAutoDownloadLog.SelectedIndex = 6;
            }
            else if (iAutoDownloadLogInterval > 720 && iAutoDownloadLogInterval <= 1440)
            {
                cboAutoDownloadLog.SelectedIndex = 7;
            }
            // Generate audit interval
            if (iAutoGenerateAuditInterval == 0)
            {
                cboAutoGenerateAuditData.SelectedIndex = 0;
            }
            else if (iAutoGenerateAuditInterval > 0 && iAutoGenerateAuditInterval <= 15)
            {
                cboAutoGenerateAuditData.SelectedIndex = 1;
            }
            else if (iAutoGenerateAuditInterval > 15 && iAutoGenerateAuditInterval <= 30)
            {
                cboAutoGenerateAuditData.SelectedIndex = 2;
            }
            else if (iAutoGenerateAuditInterval > 30 && iAutoGenerateAuditInterval <= 60)
            {
                cboAutoGenerateAuditData.SelectedIndex = 3;
            }
            else if (iAutoGenerateAuditInterval > 60 && iAutoGenerateAuditInterval <= 120)
            {
                cboAutoGenerateAuditData.SelectedIndex = 4;
            }
            else if (iAutoGenerateAuditInterval > 120 && iAutoGenerateAuditInterval <= 240)
            {
                cboAutoGenerateAuditData.SelectedIndex = 5;
            }
            else if (iAutoGenerateAuditInterval > 240 && iAutoGenerateAuditInterval <= 720)
            {
                cboAutoGenerateAuditData.SelectedIndex = 6;
            }
            else if (iAutoGenerateAuditInterval > 720 && iAutoGenerateAuditInterval <= 1440)
            {
                cboAutoGenerateAuditData.SelectedIndex = 7;
            }
        }
        /// <summary>
        /// Builds a 300-wide grid with two auto-height rows. The first hint goes on row 0 in normal
        /// style and the second on row 1 in italics, and the grid is set as the tooltip of
        /// tblHourFormatDesc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void BuildHourToolTip(TextBlock tbl, string strHourFormatHint1, string strHourFormatHint2)
        {
            try
            {
                //Build Hour tooltip control
                Grid gridToolTip = new Grid();
                // Both rows must be added before the labels are placed, because the labels target
                // rows 0 and 1.
                gridToolTip.RowDefinitions.Add(GetRowDefination());
                gridToolTip.RowDefinitions.Add(GetRowDefination());
                gridToolTip.Width = 300;

                BindToolTip(strHourFormatHint1, 0, gridToolTip);
                BindToolTip(strHourFormatHint2, 1, gridToolTip);

                // A new grid is built on each call, so calling again replaces the earlier tooltip
                // instead of adding more rows to it.
                tblHourFormatDesc.ToolTip = gridToolTip;
            }
            catch {}
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void BindToolTip(string label, int row, Grid gridToolTip)
        {
            // The row is carried by the label's Grid.Row attached value set in GetToolTipLabel, so
            // adding the label to Children is enough to place it.
            gridToolTip.Children.Add(GetToolTipLabel(label, row));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected TextBlock GetToolTipLabel(string text, int row)
        {
            // Build desc label
            TextBlock lbl = new TextBlock();
            // Grid.Row is an attached property, so it is set through SetValue on the label and
            // read by the parent grid during layout.
            lbl.SetValue(Grid.RowProperty, row);
            lbl.Text = text;             
            lbl.TextWrapping = TextWrapping.Wrap;
            // Only row 1 is italic, which sets the second hint apart from the first; any other row
            // number stays in normal style.
            if(row == 1)
            {
                lbl.FontStyle = FontStyles.Italic;
            }
            return lbl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected RowDefinition GetRowDefination()
        {     
            RowDefinition def = new RowDefinition();
            System.Windows.GridLengthConverter gridLengthConvert = new System.Windows.GridLengthConverter();
            // The string "Auto" converts to GridLength.Auto, so each row grows to fit its wrapped
            // text within the fixed grid width.
            def.Height = (System.Windows.GridLength)gridLengthConvert.ConvertFromString("Auto");
            return def;
        }
        /// <summary>
        /// Maps a password expiry day count to the combo index: 30 gives 1, 60 gives 2, 90 gives 3.
        /// Every other value, including 0 and values like 45, gives index 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected int GetIndexByValue(int iPasswordExpiryDay)
        {
            int iReturn = 0;
            switch (iPasswordExpiryDay)
            {
                case 30:
                    // 1 month
                    iReturn = 1;
                    break;
                case 60:
                    // 2 months
                    iReturn = 2;
                    break;
                case 90:
                    // 3 months
                    iReturn = 3;
                    break;
                default:
                    iReturn = 0;
                    break;
            }
            return iReturn;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetVisiblePasswordPolicy(bool bShowPasswordPolicy)
        {
            // Password policy
            tblPasswordExpiryDay.Visibility = bShowPasswordPolicy ? Visibility.Visible : Visibility.Hidden;
            tblPasswordExpiryDayDesc.Visibility = bShowPasswordPolicy ? Visibility.Visible : Visibility.Hidden;
            cboPasswordExpiryDay.Visibility = bShowPasswordPolicy ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Returns true only when the selected tab's store method reports success. Validation
        /// failures, a failed store, and exceptions all show a message box and return false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool StoreSettingInfo()
        {
            try
            {
                //----- VMS Tab: validate the User Range unless DB is SQLite 
                if (iSelTabIndex == SettingTabIndex.TAB_VMS)
                {
                    // The user-range check is skipped entirely when the database is SQLite; other
                    // database types require a valid start and end.
                    if (IngressLib.SystemSettings.Database != AppLib.DatabaseType.SQLite)
                    {
                        // Whitespace-only entries count as empty after Trim, so they are rejected
                        // before any number conversion.
                        if (txtStartUser.Text.Trim() == string.Empty || txtEndUser.Text.Trim() == string.Empty)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("IDS_StaffRange"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }

                        // The range is end minus start. Start 100 and end 250 gives 150, which
                        // passes. End 50 gives -50, which is rejected as invalid. Start 1 and end
                        // 10002 gives 10001, which is rejected as too many; exactly 10000 is still
                        // allowed.
                        int iRange = clsCommon.ToInt(txtEndUser.Text.Trim()) - clsCommon.ToInt(txtStartUser.Text.Trim());
                        if (iRange < 0)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("IDS_INVALID_STAFFRANGE"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        if (iRange > 10000)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("IDS_NO_OF_VISITOR_EXCEED"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }

                // The wait cursor covers the whole store call. Both the normal path and the catch
                // block set it back to the arrow.
                this.Cursor = Cursors.Wait;
                bool bStored = false;
                // Only the setting and attendance tabs pass this flag by ref; for every other tab
                // it stays false and no timer reset is sent.
                bool bAutoDownloadChanged = false;
                // If iSelTabIndex matches no case, bStored stays false and the save-failure
                // message is shown.
                switch (iSelTabIndex)
                {
                    case SettingTabIndex.TAB_SETTING:
                        bStored = this.Store_Setting(ref bAutoDownloadChanged);
                        break;
                    case SettingTabIndex.TAB_ATTENDANCE:
                        bStored = this.Store_Attendance(ref bAutoDownloadChanged);
                        break;
                    case SettingTabIndex.TAB_DEVICE:
                        bStored = this.Store_Device();
                        break;
                    case SettingTabIndex.TAB_USER:
                        bStored = this.Store_User();
                        break;
                    case SettingTabIndex.TAB_REPORT:
                        // The && operator short-circuits, so the watermark image is uploaded only
                        // after the report settings have been stored successfully.
                        bStored = Store_Report() && this.UploadWatermarkImageToServer();
                        break;
                    case SettingTabIndex.TAB_SERVER:
                        bStored = Store_ServerServices();
                        break;
                        
                    case SettingTabIndex.TAB_VMS:
                        bStored = Store_VMS();
                        break;
                }
                this.Cursor = Cursors.Arrow;

                if (bStored)
                {
                    //----- Reset Timer and Interval if User changed Server Auto Download or Interval setting
                    if (bAutoDownloadChanged && IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                    {
                        MainWindow.SendCommandToServer(Client.Client_ResetAutoDownloadTimer());
                    }
                    return true;
                }
                else
                {
                    // A store method that returns false is shown with an Information icon, while
                    // an exception below is shown with an Error icon.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("IDS_FAIL_SAVE_SETTING"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }
            catch (Exception ex) 
            {
                // The cursor is reset here because an exception may skip the reset after the
                // switch; the exception itself is not shown to the user.
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("IDS_FAIL_SAVE_SETTING"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        #endregion
    }
}
