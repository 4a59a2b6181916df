/*
 * Saves the server-services section of the settings panel. Each control's current value is
 * compared with a field holding the value loaded earlier, and only changed values are written,
 * through clsFuncs.UpdateSystemSettings or, for the time zone, clsFuncs.UpdateSystemCompanyInfo.
 * Each successful write is followed by an audit-trail entry with the old and new values. Settings
 * are handled in a fixed order, and the first failed write ends the method with false while
 * earlier writes stay stored. Two flags gathered along the way decide the follow-up: resetting the
 * server's auto-download timer or offering a service restart, depending on the software type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ServiceModel;
using System.Timers;
using System.Windows.Controls.Primitives;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Carousel;
using DevExpress.Data;
using DevExpress.Data.Filtering;

using AppLib;
using AppLib.lib;
using AppLib.core;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSettingsVer2.xaml
    /// </summary>
    public partial class pnlSettingsVer2 : UserControl
    {
        /// <summary>
        /// Returns true when every changed setting was stored, including when nothing changed at
        /// all. Returns false at the first failed write. Unchanged values produce no write and no
        /// audit entry, so saving twice in a row writes nothing the second time as long as the
        /// loaded-value fields are refreshed elsewhere.
        /// </summary>
        protected bool Store_ServerServices()
        {
            // Set by every successful settings write except the auto-startup flag and the time
            // zone. It drives the timer reset for Ingress and the restart prompt for Deploy.
            bool bStatus = false;
            // Set only when the time zone changes.
            bool bResetServices = false;

            // IsChecked is a nullable bool, so an indeterminate checkbox fails this test and is
            // handled like an unchecked one in the else branch.
            if (chkDeleteAtt.IsChecked == true)
            {
                // fdDeleteAtt holds the loaded Y/N value. A write happens only on a real
                // transition, here from N to checked. If the field holds anything other than Y or
                // N, neither branch writes.
                if (fdDeleteAtt == clsConst.GeneralStatus_N.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateDeleteDataDownloadedFromEquipmentAfterCopyToDatabase, clsConst.GeneralStatus_Y.ToString()))
                    {
                        // Audit arguments in order are table, operation, user ID, element 1 of
                        // MainWindow.selectedNode.Tag, setting label, old value, new value and
                        // remark. Tag must be an object array with at least two elements, or the
                        // cast or the index throws before the entry is written, after the setting
                        // is already stored.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "DeleteDataDownloadedFromEquipmentAfterCopyToDatabase", clsConst.GeneralStatus_N.ToString(), clsConst.GeneralStatus_Y.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }
            else
            {
                if (fdDeleteAtt == clsConst.GeneralStatus_Y.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateDeleteDataDownloadedFromEquipmentAfterCopyToDatabase, clsConst.GeneralStatus_N.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "DeleteDataDownloadedFromEquipmentAfterCopyToDatabase", clsConst.GeneralStatus_Y.ToString(), clsConst.GeneralStatus_N.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }

            // Same Y/N transition pattern for downloading cardholder photos from equipment, with
            // downloadAttendancePhoto as the loaded value.
            if (chkDownloadAttPhoto.IsChecked == true)
            {
                if (downloadAttendancePhoto == clsConst.GeneralStatus_N.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateDownloadCardHolderPhotosFromEquipment, clsConst.GeneralStatus_Y.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "DownloadCardHolderPhotosFromEquipment", clsConst.GeneralStatus_N.ToString(), clsConst.GeneralStatus_Y.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }
            else
            {
                if (downloadAttendancePhoto == clsConst.GeneralStatus_Y.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateDownloadCardHolderPhotosFromEquipment, clsConst.GeneralStatus_N.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "DownloadCardHolderPhotosFromEquipment", clsConst.GeneralStatus_Y.ToString(), clsConst.GeneralStatus_N.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }

            // The combo's EditValue is turned into text and then parsed, so a null EditValue
            // throws here. The parsed number is compared with intStartTimingSetting before any
            // scaling.
            Int32 nAutoDownloadDataFromEquipmentEvery = clsCommon.ToInt(((BaseEdit)cboAutoDownloadLog).EditValue.ToString());
            if (intStartTimingSetting != nAutoDownloadDataFromEquipmentEvery)
            {
                // The stored value is 60 times the selected value; choosing 5 stores "300". That
                // scaled number is also the audit's new value, while the audit's old value is
                // intStartTimingSetting as held, with the remark "Minutes".
                nAutoDownloadDataFromEquipmentEvery = nAutoDownloadDataFromEquipmentEvery * 60;
                if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateAutoDownloadDataFromEquipmentEvery, nAutoDownloadDataFromEquipmentEvery.ToString()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "AutoDownloadDataFromEquipmentEvery", intStartTimingSetting.ToString(), nAutoDownloadDataFromEquipmentEvery.ToString(), "Minutes");

                    bStatus = true;
                }
                else return false;
            }

            // Both date boxes are passed through ProcessDateTimeFormat before comparison. Both the
            // comparison and the stored value therefore use the formatted text, not the raw text
            // typed in the box.
            string sSpecifyFirst = clsFuncs.ProcessDateTimeFormat(txtSpecifyFirst.Text.Trim(), true);
            string sSpecifySecond = clsFuncs.ProcessDateTimeFormat(txtSpecifySecond.Text.Trim(), true);

            // The start and end dates are compared and written independently, so editing only one
            // writes and audits only that one.
            if (sSpecifyFirst != oriSpecifyTimeFirst)
            {
                if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateSpecifyStartDateForDataTransaction, sSpecifyFirst))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "SpecifySpecifyStartDateForDataTransaction", oriSpecifyTimeFirst, sSpecifyFirst, string.Empty);

                    bStatus = true;
                }
                else return false;
            }

            // Reached only if the start-date write, when one was needed, succeeded.
            if (sSpecifySecond != oriSpecifyTimeSecond)
            {
                if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateSpecifyEndDateForDataTransaction, sSpecifySecond))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "SpecifySpecifyEndDateForDataTransaction", oriSpecifyTimeSecond, sSpecifySecond, string.Empty);

                    bStatus = true;
                }
                else return false;
            }

            // The checkbox can yield only 0 or 1. The audit remark lists statuses 0 to 6, but a
            // loaded intSpecify of 3 becomes 0 if the box is unchecked or 1 if it is checked. Any
            // stored value outside 0 and 1 is therefore replaced on every save.
            int nSpecifieStatus = 0;
            if (chkSpecify.IsChecked == true) nSpecifieStatus = 1;

            if (nSpecifieStatus != intSpecify)
            {
                if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateSpecifyStartEndDateForDataTransaction, nSpecifieStatus.ToString()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "SpecifyStartEndDateForDataTransaction", intSpecify.ToString(), nSpecifieStatus.ToString(), "Status: 0 - All records; 1 - Specify range of date; 2 - Today onwards; 3 - Past week onwards; 4 - Past month onwards; 5 - Past year onwards; 6 - Yesterday");

                    bStatus = true;
                }
                else return false;
            }

            // Y/N transition for generating a cardholder ID after registration, with fdGenerate as
            // the loaded value.
            if (chkGenerateAfter.IsChecked == true)
            {
                if (fdGenerate == clsConst.GeneralStatus_N.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateGenerateCardholderIDAfterRegistration, clsConst.GeneralStatus_Y.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "GenerateCardholderIDAfterRegistration", clsConst.GeneralStatus_N.ToString(), clsConst.GeneralStatus_Y.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }
            else
            {
                if (fdGenerate == clsConst.GeneralStatus_Y.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateGenerateCardholderIDAfterRegistration, clsConst.GeneralStatus_N.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "GenerateCardholderIDAfterRegistration", clsConst.GeneralStatus_Y.ToString(), clsConst.GeneralStatus_N.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }

            // Y/N transition for deleting cardholder photos after download, with fdDeleteAttPhoto
            // as the loaded value.
            if (chkDeleteAttPhoto.IsChecked == true)
            {
                if (fdDeleteAttPhoto == clsConst.GeneralStatus_N.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateDeleteCardHolderPhotosAfterDownload, clsConst.GeneralStatus_Y.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "DeleteCardHolderPhotosAfterDownload", clsConst.GeneralStatus_N.ToString(), clsConst.GeneralStatus_Y.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }
            else
            {
                if (fdDeleteAttPhoto == clsConst.GeneralStatus_Y.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateDeleteCardHolderPhotosAfterDownload, clsConst.GeneralStatus_N.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "DeleteCardHolderPhotosAfterDownload", clsConst.GeneralStatus_Y.ToString(), clsConst.GeneralStatus_N.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }

            // Y/N transition for creating a cardholder after registration, with fdCreateUser as
            // the loaded value.
            if (chkCreateUser.IsChecked == true)
            {
                if (fdCreateUser == clsConst.GeneralStatus_N.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateCreateCardholderAfterRegistration, clsConst.GeneralStatus_Y.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "CreateCardholderAfterRegistration", clsConst.GeneralStatus_N.ToString(), clsConst.GeneralStatus_Y.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }
            else
            {
                if (fdCreateUser == clsConst.GeneralStatus_Y.ToString())
                {
                    if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateCreateCardholderAfterRegistration, clsConst.GeneralStatus_N.ToString()))
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "CreateCardholderAfterRegistration", clsConst.GeneralStatus_Y.ToString(), clsConst.GeneralStatus_N.ToString(), string.Empty);

                        bStatus = true;
                    }
                    else return false;
                }
            }

            // Same parse-and-compare as the download interval, against intEndTimingSetting. A null
            // EditValue throws here too.
            Int32 nAutoGenerateAuditDataFromLogsEvery = clsCommon.ToInt(((BaseEdit)cboAutoGenerateAuditData).EditValue.ToString());
            if (intEndTimingSetting != nAutoGenerateAuditDataFromLogsEvery)
            {
                // Stored multiplied by 60, as with the download interval; selecting 2 stores "120"
                // and logs it as the new value.
                nAutoGenerateAuditDataFromLogsEvery = nAutoGenerateAuditDataFromLogsEvery * 60;
                if (clsFuncs.UpdateSystemSettings(ParamSetting.UpdateAutoGenerateAuditDataFromLogsEvery, nAutoGenerateAuditDataFromLogsEvery.ToString()))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "AutoGenerateAuditDataFromLogsEvery", intEndTimingSetting.ToString(), nAutoGenerateAuditDataFromLogsEvery.ToString(), "Minutes");

                    bStatus = true;
                }
                else return false;
            }

            // IsChecked is a nullable bool, so this goes through Convert.ToInt32(object): true
            // gives "1", and false or null give "0". fdAutoUpdate must hold the same "0" or "1"
            // text for the comparison to detect no change.
            string NewAutoUpServer = Convert.ToInt32(chkAutoUpServer.IsChecked).ToString();
            if (NewAutoUpServer != fdAutoUpdate)
            {
                if (clsFuncs.UpdateSystemSettings(ParamSetting.AutoUpServer, NewAutoUpServer))
                {
                    // Unlike the Y/N settings, the audit records old and new values as text from
                    // GetYesNoDesc rather than the raw digits.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "AutoUpServer", GetYesNoDesc(fdAutoUpdate), GetYesNoDesc(NewAutoUpServer), string.Empty);
                    // The server is told about auto-startup right after the write. bStatus is not
                    // set, so changing only this setting triggers no timer reset and no restart
                    // prompt.
                    MainWindow.SendCommandToServer(Client.Client_AutoStartupServer());
                }
                else return false;
            }

            // The first row of dtCompanyInfo holds the loaded time zone, so the table needs at
            // least one row or the indexer throws. Both sides are trimmed before comparing.
            string sTimingPath = txtTimingPath.Text.Trim();
            if (dtCompanyInfo.Rows[0]["TimeZone"].ToString().Trim() != sTimingPath)
            {
                // The time zone is stored as company info, not as a system setting.
                if (clsFuncs.UpdateSystemCompanyInfo("TimeZone", sTimingPath))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), clsConst.ClientLogFunc_Update, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "AuditTrail" + ": " + "TimeZone", dtCompanyInfo.Rows[0]["TimeZone"].ToString().Trim(), sTimingPath, string.Empty);

                    // Only bResetServices is raised, so for Ingress a time-zone-only change brings
                    // the restart prompt but no timer reset.
                    bResetServices = true;
                }
                else return false;
            }

            // For Ingress, any ordinary setting change asks the server to reset its auto-download
            // timer, whether or not the time zone also changed.
            if (bStatus && IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
            {
                MainWindow.SendCommandToServer(Client.Client_ResetAutoDownloadTimer());
            }

            // For Ingress, the restart is offered only for a time zone change. Both this prompt
            // and the timer reset above can happen on one save.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress && bResetServices)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Restart Services for changes to apply."), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    AppLib.Data.Function.restartServices();
                }
            }

            // For Deploy, any change, ordinary or time zone, offers the restart, and no timer
            // reset is sent. Software types other than Ingress and Deploy get no follow-up after a
            // save.
            if ((bResetServices || bStatus) && IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Deploy)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Restart Services for changes to apply."), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    AppLib.Data.Function.restartServices();
                }
            }

            // The method still returns true when the user declines the restart. The stored changes
            // stand, and only applying them is left to a later restart.
            return true;
        }
    }
}
