/*
 * Saves the device-related general settings edited on this settings panel. Each setting's current
 * control value is compared with a field holding the value loaded earlier. Only changed settings
 * are written through clsFuncs.UpdateSystemSettings, and each successful write adds an audit trail
 * entry with the old and new display values. Some settings also update in-memory state in
 * IngressLib.SystemSettings or MainWindow. Store_Device handles the settings in a fixed order and
 * stops at the first failed write.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.lib;
using AppLib.core;
using DevExpress.Xpf.Grid;
using IngressLib = AppLib.IngressLib;
namespace Ingress.systemsetting
{
    public partial class pnlSettingsVer2 : UserControl
    {
        /// <summary>
        /// Returns true only when every changed setting was written, and false at the first failed
        /// UpdateSystemSettings call. Settings written before that failure stay written, and later
        /// settings are not tried. Unchanged settings are neither written nor audited, so calling
        /// this twice with no edits in between writes nothing the second time.
        /// </summary>
        protected bool Store_Device()
        {
            // The comparison is textual. For example, intTimeOutValue 30 against text " 30 " is
            // equal after Trim and is skipped, but "030" differs from "30" and triggers a write.
            if (intTimeOutValue.ToString() != txtConnectionTimeOut.Text.Trim())
            {
                // The database write comes first, so the in-memory timeout and the server
                // notification below only happen once the value has been stored.
                if (clsFuncs.UpdateSystemSettings(clsGlobal.TIMEOUTKEYNAME, txtConnectionTimeOut.Text))
                {
                    // The fourth audit argument is element [1] of the selected MainWindow tree
                    // node's Tag. That Tag must be an object[] with at least two entries, or the
                    // cast or index throws. Every audit call in this method relies on the same
                    // assumption.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                            clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.ConnectionTimeOut,
                            intTimeOutValue.ToString(), txtConnectionTimeOut.Text.Trim(), clsLanguage.SetGeneralSetting);

                    IngressLib.SystemSettings.DeviceConnectionTimeout
                        = clsCommon.ToInt(txtConnectionTimeOut.Text.Trim());

                    // Only when running as the server software type is a reset command built by
                    // Client.Client_ResetConnectionTimeout sent to the server. Other types just
                    // keep the new value in IngressLib.SystemSettings.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Server)
                    {
                        MainWindow.SendCommandToServer(Client.Client_ResetConnectionTimeout());
                    }
                }
                else
                {
                    return false;
                }
            }
            // IsChecked is a nullable bool, so comparing with true sends an indeterminate (null)
            // checkbox down the else branch, the same as unchecked. The same applies to every
            // checkbox below.
            if (chkSyncUserTerminal.IsChecked == true)
            {
                // fdSyncUser holds the stored flag as "0" or "1". Only the "0" to "1" change
                // writes anything. If the field holds any other string, neither branch writes and
                // the setting is left alone.
                if (fdSyncUser == "0")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.ALLOWSYNCTERMINALKEYNAME, "1"))
                    {
                        // The old/new audit values are the localized No and Yes texts rather than
                        // the raw "0"/"1" that was stored.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.SyncUserTerminal,
                                clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // This is the reverse transition: unchecked while stored as "1" writes "0", and
                // the audit records Yes to No.
                if (fdSyncUser == "1")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.ALLOWSYNCTERMINALKEYNAME, "0"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.SyncUserTerminal,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //Allow WiegandSettings
            if (chkAllowWiegandSettings.IsChecked == true)
            {
                // This block follows the same checkbox-against-stored-flag pattern for the Wiegand
                // setting, using fdWiegand and WIEGANDPROPERTYKEYNAME.
                if (fdWiegand == "0")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.WIEGANDPROPERTYKEYNAME, "1"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.WG26WG34Settings,
                                clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (fdWiegand == "1")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.WIEGANDPROPERTYKEYNAME, "0"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.WG26WG34Settings,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //Device Working Status
            if (chkEnableDeviceWorkingStatus.IsChecked == true)
            {
                if (fdWorkStatus == "0")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.DEVICEWORKINGSTATUS, "1"))
                    {
                        // Only the device working status, timezone and real-time event blocks also
                        // update IngressLib.SystemSettings in memory. Sync user, Wiegand,
                        // remove-offline, offline events and ADMS are only persisted and audited
                        // here.
                        IngressLib.SystemSettings.IsEnableDeviceWorkingStatus = true;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                               clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.EnableDeviceWorkingStatus,
                               clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (fdWorkStatus == "1")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.DEVICEWORKINGSTATUS, "0"))
                    {
                        // The in-memory flag is cleared only after the "0" write succeeds, so a
                        // failed write leaves it true.
                        IngressLib.SystemSettings.IsEnableDeviceWorkingStatus = false;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.EnableDeviceWorkingStatus,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //Timezones Setting
            if (chkEnableTimezoneSettings.IsChecked == true)
            {
                // enableDisplayTimezone plays the same role as the fd* fields, holding the stored
                // "0"/"1" flag for the timezone setting.
                if (enableDisplayTimezone == "0")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.ENABLETIMEZONESKEYNAME, "1"))
                    {
                        IngressLib.SystemSettings.IsEnableTimezone = true;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                               clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.EnableTimezoneSettings,
                               clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (enableDisplayTimezone == "1")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.ENABLETIMEZONESKEYNAME, "0"))
                    {
                        IngressLib.SystemSettings.IsEnableTimezone = false;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.EnableTimezoneSettings,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //Remove Terminals Offline
            if (chkRemoveTerminalOffline.IsChecked == true)
            {
                // The remove-offline-terminals flag follows the same pattern, with no in-memory
                // update.
                if (fdRemoveOffline == "0")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.REMOVETERMINALSOFFLINEKEYNAME, "1"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                               clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.RemoveTerminalsOffline,
                               clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (fdRemoveOffline == "1")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.REMOVETERMINALSOFFLINEKEYNAME, "0"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.RemoveTerminalsOffline,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //Enable/Disable Real Time Animation
            if (chkDisableRealTime.IsChecked == true)
            {
                if (fdDisableRealTime == "0")
                {
                    // This block passes the literal key "DisableRTEvents" instead of a clsGlobal
                    // constant. Any other code reading this setting must use the same string.
                    if (clsFuncs.UpdateSystemSettings("DisableRTEvents", "1"))
                    {
                        IngressLib.SystemSettings.DisableRealTimeEvents = true;

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.DisableRealtimeEvents,
                                clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }

                // This call runs whenever the box is checked, even if the stored value was already
                // "1" and nothing was written. It is reached only if every setting up to here
                // succeeded.
                MainWindow.ShowMonitoringCentreControl(true);
            }
            else
            {
                if (fdDisableRealTime == "1")
                {
                    if (clsFuncs.UpdateSystemSettings("DisableRTEvents", "0"))
                    {
                        IngressLib.SystemSettings.DisableRealTimeEvents = false;

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.DisableRealtimeEvents,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Likewise, this runs on every unchecked save unless an earlier setting or this
                // one returned false.
                MainWindow.ShowMonitoringCentreControl(false);
            }

            //Disable offline events
            if (chkDisableOffline.IsChecked == true)
            {
                // The offline-events flag follows the same checkbox pattern against
                // fdDisableOffline.
                if (fdDisableOffline == "0")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.DISABLEOFFLINEEVENTS, "1"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                               clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.DisableOfflineEvents,
                               clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (fdDisableOffline == "1")
                {
                    if (clsFuncs.UpdateSystemSettings(clsGlobal.DISABLEOFFLINEEVENTS, "0"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.DisableOfflineEvents,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //Auto Sync Time
            string tmpAutoSyncTime = clsFuncs.ProcessDateTimeFormat(txtAutoSyncTime.Text.Trim(), true);
            // The text is first normalized by clsFuncs.ProcessDateTimeFormat with true, then
            // compared with oriAutoSyncTime. So a change is detected only when the normalized form
            // differs, not when just spacing or input format differs.
            if (tmpAutoSyncTime != oriAutoSyncTime)
            {
                // The unbraced if/else means the audit entry is written only on a successful
                // update, and a failed update returns false.
                if (clsFuncs.UpdateSystemSettings(clsGlobal.AUTOSYNCTIME, tmpAutoSyncTime))
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                             clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.AutoSyncTime,
                             oriAutoSyncTime, tmpAutoSyncTime, clsLanguage.SetGeneralSetting);
                else
                    return false;
            }

            //Temperature Threshold
            string tmpTemperatureThreshold = string.Format("{0:0.00}", clsCommon.ToDouble(txtTemperatureThreshold.Text.Trim()));
            // The input is parsed and reformatted to two decimals before comparison. For example,
            // "25.5" becomes 25.5 and then "25.50", which matches a displayTemperatureLevel of
            // "25.50", so nothing is written. string.Format without a provider uses the current
            // culture, so the decimal separator follows it.
            if (tmpTemperatureThreshold != displayTemperatureLevel)
            {
                // Both in-memory thresholds are assigned before the database write. They therefore
                // hold the new value even when the write below fails and the method returns false.
                MainWindow.gTempThreshold = clsCommon.ToDouble(tmpTemperatureThreshold);
                IngressLib.SystemSettings.TemperatureThreshold = clsCommon.ToDouble(tmpTemperatureThreshold);

                // The stored value is the formatted two-decimal string, not the raw text the user
                // typed.
                if (clsFuncs.UpdateSystemSettings(clsGlobal.TEMPERATURE_THRESHOLD, tmpTemperatureThreshold))
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                             clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.TemperatureThreshold,
                             displayTemperatureLevel, tmpTemperatureThreshold, clsLanguage.SetGeneralSetting);
                else
                    return false;
            }


            // Disable ADMS Realtime events
            if(chkDisableRealTimeADMS.IsChecked == true)
            {
                // The ADMS real-time flag is compared against fdDisableRealTimeADMS with the same
                // "0"/"1" pattern as the other checkboxes.
                if (fdDisableRealTimeADMS == "0")
                {
                    // The key name for this setting comes from
                    // MainWindow.sADMSDisableRealTimeEvents rather than clsGlobal, and no
                    // in-memory setting is changed here.
                    if(clsFuncs.UpdateSystemSettings(MainWindow.sADMSDisableRealTimeEvents, "1"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                               clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.ADMSDisableRealTimeEvents,
                               clsLanguage.YesNo_No, clsLanguage.YesNo_Yes, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                        
                }
                
            }
            else
            {
                if (fdDisableRealTimeADMS == "1")
                {
                    if(clsFuncs.UpdateSystemSettings(MainWindow.sADMSDisableRealTimeEvents, "0"))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemGeneralSettings.ToString(),
                                clsLanguage.Alert, AppLib.IngressLib.SystemSettings.SystemUserName, ((object[])(MainWindow.selectedNode.Tag))[1].ToString(), clsLanguage.ADMSDisableRealTimeEvents,
                                clsLanguage.YesNo_Yes, clsLanguage.YesNo_No, clsLanguage.SetGeneralSetting);
                    }
                    else
                    {
                        return false;
                    }
                        
                }
                
            }

            // This point is reached only when every setting that differed from its loaded value
            // was written and audited.
            return true;
        }

    }
}
