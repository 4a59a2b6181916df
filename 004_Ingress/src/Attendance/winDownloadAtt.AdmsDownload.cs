/*
 * Downloads attendance or access transactions for one device through the ADMS web API into local
 * storage, optionally captures attendance photos and clears the device's logs, while a per-device
 * progress bar and status log report each stage. DownloadInitialTransaction validates the device,
 * logs in, fetches all transactions since the last download and hands them to
 * RecurseTransactionAsync for storing. It then counts what was stored by comparing against the
 * latest IDs read before the run. Results go to the shared dicDownloaded list, and failures set
 * hasError. DispatcherPush lets the WPF dispatcher process pending work before returning.
 */
using System;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using zkemkeeper;

namespace Ingress.Attendance
{
    public partial class winDownloadAtt : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Runs the whole download for one device and returns errLog, which is filled by
        /// RecurseTransactionAsync and CaptureAttnPhoto. Each early exit returns it still empty.
        /// Whatever the outcome, the finally block hands the collected status text to
        /// InitializeImageInfo. The progress bar is marked as failed unless every stage up to the
        /// 100% step completed.
        /// </summary>
        private async Task<StringBuilder> DownloadInitialTransaction(TransferDeviceInfo objDevice, DownloadOptions options, DataTable dTableUser, DataTable dTableDone)
        {
            // strLog is the user-facing status log; errLog collects per-record problems and is the
            // only value returned to the caller.
            var strLog = new StringBuilder();
            var errLog = new StringBuilder();

            // Declared outside the try so the catch and finally blocks can use them even when
            // reading the device tag fails.
            var dId = string.Empty;
            var strStorageName = string.Empty;
            var isSuccess = false;
            DataTable dTblAdmsUser = new DataTable();

            clsCommon.SetLocale();

            try
            {
                // These reads happen before any validation, so a missing tag or column is handled
                // by the catch block, not by the validity checks below.
                var strSn = objDevice.objTag[0].ToString();
                var intSn = clsCommon.ToInt(strSn);
                dId = objDevice.objTag[1].ToString();
                strStorageName = objDevice.drDevice[DBField.TB_DEVICE.STORAGE_NAME].ToString();
                strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2015")}");

                // The bar is reset to 0 before initialising, so a reused bar from a previous run
                // does not show a stale value.
                UpdateProgressBar(objDevice.prgBar, 0);
                InitializeProgressBar(objDevice.prgBar);

                strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2016")}");

                UpdateProgressBar(objDevice.prgBar, 10);

                // A failed device or activation check returns before login. The finally block then
                // marks the bar as failed. hasError is not set and no dicDownloaded entry is
                // added.
                if (!clsFuncs.IsValidDevice(intSn))
                {
                    strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2020")}");
                    return errLog;
                }

                strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2023")}");
                UpdateProgressBar(objDevice.prgBar, 20);

                if (!clsFuncs.IsDeviceActivationValid(intSn, objDevice.drDevice[DBField.TB_DEVICE.ACTIVATION_KEY].ToString()))
                {
                    strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2025")}");
                    return errLog;
                }

                // Logs in with the global ADMS credentials held on MainWindow. A false result
                // skips the entire download and goes to the else branch at the end.
                var isLoggedIn = await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);
                if (isLoggedIn)
                {
                    strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2029")}");
                    UpdateProgressBar(objDevice.prgBar, 30);

                    clsFuncs.WriteAuditTrail($"{clsConst.ClientLog_TableName.Attn_IngressDownload}", $"{objDevice.objTag[1]} from {dId}", strSn, dId, "", "", "", "");

                    strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2033")}");
                    UpdateProgressBar(objDevice.prgBar, 40);

                    // Download Latest Transaction
                    var prevLastTransactionID = clsCommon.ToLong(clsSQL.AuditData_GetLatestID());
                    var attnTotalRecords = 0;
                    // With isDownloadAll the start date is empty; otherwise it is the last
                    // download recorded for this storage name, so only newer transactions are
                    // requested.
                    var strStartDate = options.isDownloadAll ? "" : clsSQL.AuditData_GetLastDownload(strStorageName);

                    // Door devices use the access-transaction query and all other device types use
                    // the attendance query. attnTotalRecords is filled by reference and later
                    // reported in the summary. The table is disposed when this block ends.
                    using (DataTable dTblAllTrans = objDevice.drDevice[DBField.TB_DEVICE.DEVICE_TYPE_ID].ToString() == ((int)clsConst.DueceType.Door).ToString() ? Function.GetAllAccTransaction(strStorageName, strStartDate, ref attnTotalRecords) : Function.GetAllAttTransaction(strStorageName, strStartDate, ref attnTotalRecords))
                    {
                        // The ADMS user list is loaded once here and reused for both storing
                        // transactions and deciding whether photos are captured.
                        dTblAdmsUser = Function.ToDataTable(Function.GetAllUser_AwdmsDB());

                        // RecurseTransactionAsync is awaited, so the count read below runs after
                        // the records are stored; any exception it raises is caught by this
                        // method.
                        await RecurseTransactionAsync(objDevice, dTblAllTrans, dTableUser, dTblAdmsUser, dTableDone, strLog, errLog, options);

                        // The count is taken against the latest audit ID read before the download
                        // started, for this storage name only.
                        var totalLastTransactions = clsCommon.ToInt(clsSQL.AuditData_GetCountLatestDownload(prevLastTransactionID.ToString(), strStorageName));
                        // The localized template's two placeholders are filled with the stored
                        // count and the total reported by the transaction query.
                        this.dicDownloaded.Add($"{dId} : " + clsFuncs.PopulateMultilangual("2047").Replace("{AttnDownloaded}", totalLastTransactions.ToString()).Replace("{AttnSkipped}", attnTotalRecords.ToString()));
                        strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{dId} : {totalLastTransactions} {clsFuncs.PopulateMultilangual("2051")}");

                        // Capture Attn Photos
                        if (options.isDownloadAttnPhotos)
                        {
                            strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2034")}");
                            UpdateProgressBar(objDevice.prgBar, 80);

                            var prevLastPhotoID = clsCommon.ToLong(clsSQL.AttnPhoto_GetLatestID());
                            var prevLastPhotoRegID = string.Empty;
                            var prevLastPhotoDateTime = string.Empty;
                            // When isDownloadAll is set, or no previous photo row exists, the
                            // reference time stays at the current time and the previous
                            // registration ID stays empty.
                            var dtPrevLastPhotoDT = DateTime.Now;
                            var dtLastPhotoDT = DateTime.Now;
                            if (!options.isDownloadAll)
                            {
                                using (var dTblLastPhotoRow = clsSQL.AttnPhoto_GetLatestID(strStorageName, false))
                                {
                                    if (dTblLastPhotoRow != null && dTblLastPhotoRow.Rows.Count > 0)
                                    {
                                        prevLastPhotoRegID = dTblLastPhotoRow.Rows[0]["lastregid"].ToString();
                                        dtPrevLastPhotoDT = clsCommon.ToDateTime(dTblLastPhotoRow.Rows[0]["lastsavedttime"].ToString());
                                    }
                                }
                            }

                            var attnPhotoTotalRecords = 0;
                            // Photo capture is skipped entirely when no ADMS users were loaded, so
                            // no photo summary is added in that case.
                            if (dTblAdmsUser != null && dTblAdmsUser.Rows.Count > 0)
                            {
                                CaptureAttnPhoto(dTblAllTrans, objDevice, prevLastPhotoRegID, dtPrevLastPhotoDT, ref attnPhotoTotalRecords);

                                // totalLastTransactions is reused here to hold the photo count,
                                // measured from the photo ID read before capture.
                                totalLastTransactions = clsCommon.ToInt(clsSQL.AttnPhoto_GetCountLatestDownload(prevLastPhotoID.ToString(), strStorageName));
                                this.dicDownloaded.Add($"{dId} : " + clsFuncs.PopulateMultilangual("2049").Replace("{AttnPhotoDownloaded}", totalLastTransactions.ToString()).Replace("{AttnPhotoSkipped}", attnPhotoTotalRecords.ToString()));
                                strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{dId} : {attnPhotoTotalRecords} {clsFuncs.PopulateMultilangual("2052")}");
                            }

                            prevLastPhotoRegID = null;
                            prevLastPhotoDateTime = null;
                        }

                        // The device logs are cleared only when isDeleteLogs is set and errLog
                        // contains three or more line breaks (match count minus two greater than
                        // zero). For example, two logged lines give 2 - 2 = 0 and skip deletion.
                        if (options.isDeleteLogs && System.Text.RegularExpressions.Regex.Matches(errLog.ToString(), Environment.NewLine).Count - 2 > 0)
                        {
                            strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2035")}");

                            if (objDevice.drDevice[DBField.TB_DEVICE.DEVICE_TYPE_ID].ToString() == ((int)clsConst.DueceType.Door).ToString())
                            {
                                // Door devices clear transactions, and optionally photos, in one
                                // API call; attendance devices use separate calls for logs and
                                // photos below.
                                var isDeleted = await ADMSapi.AccDeviceDeleteTransactionLog(objDevice.drDevice[DBField.TB_DEVICE.SN].ToString(), options.isDeleteAttnPhotos);
                                if (isDeleted)
                                {
                                    // After a successful device-side delete, the local record
                                    // counter for this serial is reset to 0. Single quotes in the
                                    // serial are doubled before being placed in the SQL text.
                                    if (clsCommon.SQLUpdateCommand_Awdms($"UPDATE attendancedevicedef SET attrecords={0} WHERE sn='{objDevice.drDevice[DBField.TB_DEVICE.SN].ToString().Replace("'", "''")}';"))
                                    {
                                        clsFuncs.WriteAuditTrail($"{clsConst.ClientLog_TableName.Attn_IngressDownload}", "Download Cleared", objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DBField.TB_DEVICE.SN].ToString(), "");
                                    }

                                    if (options.isDeleteAttnPhotos)
                                    {
                                        clsFuncs.WriteAuditTrail($"{clsConst.ClientLog_TableName.Attn_IngressDownload}", "Download Clear Attn Photos", objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DBField.TB_DEVICE.SN].ToString(), $"");
                                    }
                                }
                            }
                            else
                            {
                                var isDeleted = await ADMSapi.AttDeviceDeleteTransactionLog(objDevice.drDevice[DBField.TB_DEVICE.SN].ToString());
                                if (isDeleted)
                                {
                                    if (clsCommon.SQLUpdateCommand_Awdms($"UPDATE attendancedevicedef SET attrecords={0} WHERE sn='{objDevice.drDevice[DBField.TB_DEVICE.SN].ToString().Replace("'", "''")}';"))
                                    {
                                        clsFuncs.WriteAuditTrail($"{clsConst.ClientLog_TableName.Attn_IngressDownload}", "Download Cleared", objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DBField.TB_DEVICE.SN].ToString(), "");
                                    }

                                    if (options.isDeleteAttnPhotos)
                                    {
                                        // Photo deletion is attempted only after the transaction
                                        // log delete succeeded, and it is audited only if it also
                                        // succeeds.
                                        var isAttnPhotoDeleted = await ADMSapi.AttDeviceDeleteAttnPhoto(objDevice.drDevice[DBField.TB_DEVICE.SN].ToString());
                                        if (isAttnPhotoDeleted)
                                        {
                                            clsFuncs.WriteAuditTrail($"{clsConst.ClientLog_TableName.Attn_IngressDownload}", "Download Clear Attn Photos", objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DBField.TB_DEVICE.SN].ToString(), $" - Completed.");
                                        }
                                    }
                                }
                            }

                            UpdateProgressBar(objDevice.prgBar, 90);
                        }
                        else
                        {
                            // When no deletion is attempted, errLog is replaced with an empty
                            // builder, so the caller receives no error text from this run.
                            errLog = new StringBuilder();
                        }

                        strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2039")}");
                        UpdateProgressBar(objDevice.prgBar, 100);
                        // isSuccess is set only here. A failed login leaves it false, so the
                        // finally block marks the bar as failed again after the else branch
                        // already did.
                        isSuccess = true;
                    }
                }
                else
                {
                    // hasError is a shared flag on the window; it is set only for a failed login,
                    // not for validation failures or exceptions.
                    this.hasError = true;
                    strLog.AppendLine($"{clsCommon.GetCurrentTime_StatusFormat()}{clsFuncs.PopulateMultilangual("2043")}");
                    this.dicDownloaded.Add($"{dId} : {clsFuncs.PopulateMultilangual("2044")}");
                    UpdateProgressBarError(objDevice.prgBar);
                }
            }
            catch (Exception exc)
            {
                var errMessage = exc.ToString();
                // Exceptions are logged and swallowed; the method still returns whatever errLog
                // held at that point.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, nameof(DownloadInitialTransaction), $"{dId} downloading: ", errMessage);
            }
            finally
            {
                if (!isSuccess)
                {
                    UpdateProgressBarError(objDevice.prgBar);
                }

                InitializeImageInfo(objDevice.imgInfo, dId, strStorageName, strLog.ToString());
            }

            return errLog;
        }

        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// Work already queued at higher priority, such as rendering and input, runs before the
        /// callback, so the UI refreshes before this method returns.
        /// </summary>
        private void DispatcherPush()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg)
            {
                var f = arg as DispatcherFrame;
                f.Continue = false;
            }), frame);

            Dispatcher.PushFrame(frame);
        }
    }
}
