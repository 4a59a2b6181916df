/*
 * Saves the settings panel one setting at a time. For each setting it compares the control's
 * current value with a value already held in a field of the class, such as tmpDateFormat,
 * intCalendarType or fdCurrency. Only when the two differ does it write the new value with
 * clsFuncs.UpdateSystemSettings, record an audit entry holding the old and new values, and update
 * the in-memory copies in SystemSettings or MainWindow. The steps run in a fixed order, and the
 * first failed write returns false at once, so writes already made stay in place. The class fields
 * bFormatChanged and bRestartServices carry results forward to a single format refresh and a final
 * restart prompt. The ref parameter is set to true only when the first day of the week changes.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using System.ServiceModel;
using VideoOS.Platform;
using AppLib.Data;
using FarsiLibrary.FX.Utils;
using System.Diagnostics;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;
using System.Windows.Automation.Peers;
using System.Runtime.CompilerServices;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSettingsVer2.xaml
    /// </summary>
    public partial class pnlSettingsVer2 : UserControl
    {
        /// <summary>
        /// Returns true only when every setting that changed has been written. It returns false as
        /// soon as one store write fails, and the steps after that write do not run.
        /// bResetAutoDownloadOrGenerate is only ever set to true here, never cleared, so the caller
        /// should set its starting value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool Store_Setting(ref bool bResetAutoDownloadOrGenerate)
        {
            // Set to true when the language changes. The calendar step then skips repopulating the
            // Farsi controls, because the language reload already ran.
            bool bIsChangeLanguageAndReload = false;

            // With no selection, the as-cast gives null and the language step is skipped
            // completely.
            ComboBoxEditItem selectedLanguageItem = cboLanguage.SelectedItem as ComboBoxEditItem;
            if (selectedLanguageItem != null)
            {
                // The item's Tag must be an object array whose first element is the language code.
                // Any other Tag type makes this cast throw.
                string sLanguageCode = (((object[])selectedLanguageItem.Tag)[0]).ToString();
                // An empty code, or the same code as the current one, changes nothing and triggers
                // no reload.
                if (!(string.IsNullOrEmpty(sLanguageCode)) && sLanguageCode != SystemSettings.LanguageCode)
                {
                    bIsChangeLanguageAndReload = true;

                    SystemSettings.LanguageCode = sLanguageCode;
                    // The reload runs right away, before any other setting is saved. The rest of
                    // the method therefore runs after the reload has happened.
                    _main.SystemReload_ChangeLanguage();
                }
            }

            // The stored date format carries a trailing marker after a space. For example,
            // "dd/MM/yyyy 24" splits so that the first token is "dd/MM/yyyy". Only that date part
            // is compared with the new one. A null tmpDateFormat would throw here.
            string[] dateFormat = tmpDateFormat.Split(' ');
            string oldDateFormat = dateFormat[0].ToString();

            var sDateFormat = GetDateFormat();

            if (oldDateFormat != sDateFormat)
            {
                // The store gets the new date part with " 24" appended, which keeps the same shape
                // that the split above reads back.
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.DateFormat, (sDateFormat + " 24")))
                {
                    // The audit entry records both formats in upper case. Element 1 of the
                    // selected navigation node's Tag is passed in as well, and every audit call in
                    // this method does the same.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            clsFuncs.PopulateMultilangual("DateFormat"), oldDateFormat.ToUpper(), sDateFormat.ToUpper(), "Update Completed !");
                    // bFormatChanged is a class field and is not declared locally. The refresh
                    // block further down reads it.
                    bFormatChanged = true;
                }
                else
                    return false;
            }

            // The English label goes to the store and to GetEnum_TimeFormat. The pattern becomes
            // the time half of the combined date-time format.
            string sTimeFormat = "", sTimeFormatEN = "";

            // Any item whose text is not exactly "12 Hours" is treated as 24 hours.
            if (((cboTimeFormat.SelectedItem).ToString()) == "12 Hours")
            {
                sTimeFormatEN = "12 Hours";
                // The pattern is set even when no write happens, because the combined format below
                // always needs it.
                sTimeFormat = "hh:mm:ss";

                // A write happens only when the stored enum is the opposite choice. If it already
                // says 12 hours, nothing is written or audited.
                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
                {
                    if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.TimeFormat, sTimeFormatEN))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                                ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("TimeFormat"),
                                "24 Hours", "12 Hours", "Update Completed !");
                        bFormatChanged = true;
                    }
                    else
                        return false;
                }
            }
            else
            {
                // Lowercase "hh" in the 12-hour pattern and uppercase "HH" here select a 12-hour
                // clock and a 24-hour clock in .NET format strings.
                sTimeFormatEN = "24 Hours";
                sTimeFormat = "HH:mm:ss";

                // This mirrors the 12-hour branch. The store is written only when the current enum
                // is Hour12.
                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.TimeFormat, sTimeFormatEN))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                                ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("TimeFormat"),
                                "12 Hours", "24 Hours", "Update Completed !");
                        bFormatChanged = true;
                    }
                    else
                        return false;
                }
            }
            // End Time Format

            if (!(clsFuncs.GetEnum_HourFormat(((cboHourFormat.SelectedItem).ToString())) == HourDisplayOption))
            {
                // The hour format is stored as the combo item's text. GetEnum_HourFormat maps that
                // text to the enum that is compared with HourDisplayOption.
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.HourFormat, (cboHourFormat.SelectedItem).ToString()))
                {
                    // The old value is turned back into text with GetEnumValue_HourFormat, so the
                    // audit shows text for both the old and the new value.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                           ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("HourFormat"),
                           clsFuncs.GetEnumValue_HourFormat(HourDisplayOption), (cboHourFormat.SelectedItem).ToString(), "Update Completed !");
                    bFormatChanged = true;
                }
                else
                    return false;
            }

            // Save DateTime Format
            string sDateTimeFormat = sDateFormat + " " + sTimeFormat;
            // Always rewritten, even when nothing changed, because it is built from the date and
            // time parts above. Example: a date part "dd/MM/yyyy" with 12 hours gives "dd/MM/yyyy
            // hh:mm:ss", whose second part LoadUI reads back as the time format.
            if (!clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.HourDateFormat, sDateTimeFormat))
                return false;
            // End Save DateTime Format

            int iIndexCalendarType = cboCalendarType.SelectedIndex;

            // intCalendarType holds the calendar index before the edit, and the combo index is
            // compared with it directly.
            if (intCalendarType != iIndexCalendarType)
            {
                // The mask helper gets the new index before the store write. So it already holds
                // that index when the write result is checked.
                clsDateMaskHelper.Instance.SetCalendarType(iIndexCalendarType.ToString());

                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.CalendarType, iIndexCalendarType.ToString()))
                {
                    // After a language reload the Farsi controls are not repopulated again.
                    if (!bIsChangeLanguageAndReload)
                        _main.PopulateMultilangual_FarsiControl();

                    // The audit records the calendar type as the old and new combo indexes, not as
                    // names.
                    clsFuncs.WriteAuditTrail(
                        clsConst.ClientLog_TableName.AT_SystemSetting.ToString(),
                        System.Environment.MachineName,
                        AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        clsFuncs.PopulateMultilangual("CalendarType"),
                        intCalendarType.ToString(),
                        iIndexCalendarType.ToString(),
                        "Update Completed !");
                }
                else
                    return false;
            }

            // FirstDayOfWorkTmp holds the index before the edit.
            if (!(FirstDayOfWorkTmp == cboFirstDayWork.SelectedIndex))
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.FirstDayOfWeek, (cboFirstDayWork.SelectedIndex).ToString()))
                {
                    // The combo index is parsed as a DayOfWeek number, where 0 is Sunday and 6 is
                    // Saturday. For example, index 1 becomes Monday, so the combo order must
                    // follow that numbering.
                    SystemSettings.FirstDayOfWeek = (DayOfWeek)System.Enum.Parse(typeof(DayOfWeek), (cboFirstDayWork.SelectedIndex).ToString());
                    // The culture helper is kept in step with the new first day of the week.
                    CultureHelper.DayOfWeek = SystemSettings.FirstDayOfWeek;
                    // This tells the caller that data depending on the week start needs resetting.
                    bResetAutoDownloadOrGenerate = true;

                    // Both audit values are weekday names in the current language, looked up by
                    // index.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("FirstDayOfWeek"),
                        clsFuncs.GetWeekdayNameByIndex(FirstDayOfWorkTmp, SystemSettings.LanguageCode),
                        clsFuncs.GetWeekdayNameByIndex(cboFirstDayWork.SelectedIndex, SystemSettings.LanguageCode),
                        "Update Completed !");
                }
                else
                    return false;
            }

            // One refresh covers any mix of date, time and hour changes. It rebuilds the format
            // strings, the SQL form, the mask, the date regex, the time format and the grid
            // formats together.
            if (bFormatChanged)
            {
                SystemSettings.DateFormat = sDateFormat + " 24";
                SystemSettings.TimeFormat = clsFuncs.GetEnum_TimeFormat(sTimeFormatEN);
                SystemSettings.HourFormat = clsFuncs.GetEnum_HourFormat((cboHourFormat.SelectedItem).ToString());

                SystemSettings.DateTimeFormat = sDateTimeFormat;
                // The SQL format is derived from the same combined string that was just stored, so
                // the two stay consistent.
                SystemSettings.DateTimeFormat_SQL = clsCommon.GetSQLDateTimeFormat(sDateTimeFormat);

                MainWindow.objMainWindow.DateMaskType = clsDateMaskHelper.Instance.GetDateMaskType();
                MainWindow.objMainWindow.SystemDateFormat = clsFuncs.GetSystemDateFormat_Regex();
                MainWindow.objMainWindow.SystemTimeFormat = clsFuncs.GetSystemTimeFormat();

                // This runs after the MainWindow fields above are set, so the grids pick up the
                // new formats.
                MainWindow.RefreshGridDateTimeFormat();
            }
            else if (!(intCalendarType == iIndexCalendarType))
            {
                // If only the calendar changed, just the mask type and the date regex are
                // refreshed. The time format cannot have changed in that case.
                MainWindow.objMainWindow.DateMaskType = clsDateMaskHelper.Instance.GetDateMaskType();
                MainWindow.objMainWindow.SystemDateFormat = clsFuncs.GetSystemDateFormat_Regex();
            }

            // The old count is compared as text with the trimmed item text, but the untrimmed text
            // is what gets stored.
            if (intMiniMapCount.ToString() != (cboMiniMapCount.SelectedItem).ToString().Trim())
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.HourMiniMapCount, cboMiniMapCount.SelectedItem.ToString()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("MiniMapCount"),
                        intMiniMapCount.ToString(), (cboMiniMapCount.SelectedItem).ToString(), "Update Completed !");
                }
                else
                    return false;
            }

            // The field is shown in minutes and stored in seconds.
            if (!(intClientLogOff.ToString() == (txtClientLogOff.Text).Trim()))
            {
                // For example, an entry of "5" is stored as 300.
                int dBufferTime = clsCommon.ToInt(txtClientLogOff.Text) * 60;

                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.ClientBufferTime, dBufferTime.ToString()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("ClientLogOffTime"),
                        intClientLogOff.ToString(), (txtClientLogOff.Text).Trim(), "Update Completed !");

                    // Both counters restart at once: the minute counter takes the new value in
                    // seconds and the second counter goes back to 0.
                    MainWindow._gminuteCounter = dBufferTime;
                    MainWindow._gsecondCounter = 0;
                }
                else
                    return false;
            }

            // A checked box gives "1". An unchecked box, or a null IsChecked, gives "0", because
            // Convert.ToInt32 of a null object returns 0. fdCheckUpdate must use the same "1"/"0"
            // form.
            string enableCheckUpdateChk = (Convert.ToInt32(chkAutoCheckUpdate.IsChecked)).ToString();

            if (!(enableCheckUpdateChk == fdCheckUpdate))
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.IsEnableCheckUpdate, enableCheckUpdateChk))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("IsEnableCheckUpdate"),
                        GetYesNoDesc(fdCheckUpdate), GetYesNoDesc(enableCheckUpdateChk), "Update Completed !");
                }
                else
                    return false;
            }

            // This uses the same "1"/"0" encoding as the update check, compared with
            // fdTroubleshoot.
            string enableTroubleshootLogChk = (Convert.ToInt32(chkEnableTroubleshootLog.IsChecked)).ToString();

            if (!(enableTroubleshootLogChk == fdTroubleshoot))
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.IsEnableTroubleshootLog, enableTroubleshootLogChk))
                {
                    // The in-memory flag changes straight away. The audit message says the debug
                    // log is not affected until the program restarts.
                    SystemSettings.IsWriteDebugLog = chkEnableTroubleshootLog.IsChecked == true;

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("EnableTroubleshootLog"),
                        GetYesNoDesc(fdTroubleshoot), GetYesNoDesc(enableTroubleshootLogChk),
                        " Update Completed ! \r\n Current changes will not affect to Debug log. \r\n Please restart Ingress Software.");
                }
                else
                    return false;
            }

            // The authentication setting exists only for this software type.
            if (SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
            {
                // Only user IDs 0 and 1 can change authentication. For any other user this whole
                // step is skipped.
                if (SystemSettings.SystemUserID == 1 || SystemSettings.SystemUserID == 0)
                {
                    string enableAuthenticationChk = (Convert.ToInt32(chkEnableAuthentication.IsChecked)).ToString();
                    // strEnabled holds the "1"/"0" value from before the edit.
                    if (!(enableAuthenticationChk == strEnabled))
                    {
                        if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.IsEnableAuthentication, enableAuthenticationChk))
                        {
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                                ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("EnableAuthentication"),
                                GetYesNoDesc(strEnabled), GetYesNoDesc(enableAuthenticationChk), "Update Completed !");
                        }
                        else
                            return false;
                    }
                }
            }

            // This setting is stored as "Yes"/"No", not "1"/"0", so strfdtotal must use that form.
            string countTreeViewChk = chkTotalCount.IsChecked == true ? "Yes" : "No";

            if (!(countTreeViewChk == strfdtotal))
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.IsDisplayCountTreeView, countTreeViewChk))
                {
                    SystemSettings.IsDisplayCountTreeView = (countTreeViewChk == "Yes" && (bool)chkTotalCount.IsChecked == true);

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("DisplayCountTreeView"),
                        GetYesNoDesc(strfdtotal), GetYesNoDesc(countTreeViewChk), "Update Completed !");
                }
                else
                    return false;
            }

            // The currency symbol is compared and stored trimmed, so leading and trailing spaces
            // alone never count as a change.
            if ((txtCurrency.Text).Trim() != fdCurrency)
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.CurrencySymbol, (txtCurrency.Text).Trim()))
                {
                    // The in-memory symbol is updated only after the store write succeeds.
                    SystemSettings.CurrencySymbol = (txtCurrency.Text).Trim();
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("CurrencySymbol"),
                        fdCurrency, (txtCurrency.Text).Trim(), "Update Completed !");
                }
                else
                    return false;
            }

            // This is also stored as "Yes"/"No". The audit message asks the user to log out and
            // back in.
            string isShowWorkCodeChk = (chkShowWorkCode.IsChecked == true) ? "Yes" : "No";

            if (showWorkCode != isShowWorkCodeChk)
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.IsShowWorkCode, isShowWorkCodeChk))
                {
                    SystemSettings.IsShowWorkCode = isShowWorkCodeChk == "Yes";

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("IsShowWorkCode"),
                        GetYesNoDesc(showWorkCode), GetYesNoDesc(isShowWorkCodeChk),
                        "Update Completed ! Please logout and login to apply this change.");
                }
                else
                    return false;
            }

            // The CSV format is kept as a combo index and compared with encodingCsv.
            if (!(encodingCsv == cboCsvFormat.SelectedIndex))
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.CsvFormat, (cboCsvFormat.SelectedIndex).ToString()))
                {
                    SystemSettings.CSVFormat = cboCsvFormat.SelectedIndex;
                    // This marks the services for the restart prompt at the end of the method.
                    bRestartServices = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("CsvFormat"),
                        encodingCsv.ToString(), (cboCsvFormat.SelectedIndex).ToString(),
                        "Update Completed !");
                }
                else
                    return false;
            }

            // A null selection becomes an empty string instead of throwing on ToString.
            string sPasswordExpiryDay = (cboPasswordExpiryDay.SelectedItem ?? string.Empty).ToString();
            if (!(intExpDay == clsCommon.ToInt(sPasswordExpiryDay)))
            {
                if (clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.PasswordExpiryDays, sPasswordExpiryDay))
                {
                    // MainWindow falls back to the default constant when the value is blank, but
                    // the store receives the blank value as selected.
                    MainWindow.sPasswordExpiryDay = string.IsNullOrWhiteSpace(sPasswordExpiryDay) ? clsConst.sPasswordExpiryDaysDefaultValue : sPasswordExpiryDay;

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                       ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("PasswordExpiryDays"), intExpDay.ToString(),
                       sPasswordExpiryDay, "Update Completed !");
                }
                else
                    return false;
            }

            if (SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
            {
                // "{0:0}" rounds the value to a whole number. For example, 37.6 becomes "38". That
                // rounded text is what is compared, stored and audited.
                string sTemperatureThreshold = string.Format("{0:0}", clsCommon.ToDouble((txtTemperatureV3.Text).Trim()));
                if (sTemperatureThreshold != displayTemperatureLevel)
                {
                    // Both in-memory copies take the rounded value before the store write, so they
                    // hold it whatever the result of the write.
                    MainWindow.gTempThreshold = clsCommon.ToDouble(sTemperatureThreshold);
                    SystemSettings.TemperatureThreshold = clsCommon.ToDouble(sTemperatureThreshold);

                    if (!(clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.TemperatureThreshold, sTemperatureThreshold)))
                        return false;
                    else
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AT_SystemSetting.ToString(), System.Environment.MachineName, AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("TemperatureThreshold"),
                            displayTemperatureLevel, sTemperatureThreshold, "Update Completed !");
                }
            }

            // The prompt appears only if bRestartServices is set. Answering No leaves the services
            // as they are, and the method still returns true.
            if (bRestartServices)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Ingress needs to refresh text import list before logging out." + Environment.NewLine + "Do you want to restart services?"),
                    SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Function.restartServices();
                }
            }

            // Reached only when every step that wrote to the store succeeded.
            return true;
        }

    }
}
