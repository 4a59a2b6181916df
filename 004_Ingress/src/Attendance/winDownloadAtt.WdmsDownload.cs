/*
 * Downloads attendance logs, and optionally attendance photos, for one ZKTeco device. Sense
 * devices go through the WDMS REST API; HR and HR2 devices go through the ADMS service. The rows
 * are handed to the window's UpdateDictInfo-style import helpers, and commands to clear logs and
 * photos on the device can be sent afterwards. Progress is shown by moving the device's progress
 * bar through fixed percentages and by appending timestamped, translated lines to a status
 * builder, which the finally block always passes to InitializeImageInfo. Results go into the
 * shared dictDevice list, and ADMS failures set the shared dictError flag. The method returns the
 * error builder filled by the import helpers, or an empty one when no log deletion is attempted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using AppLib;
using DevExpress.Xpf.Core;
using Ingress;
using AppLib.lib;
using AppLib.Data;
using System.Text;
using AppLib.Data.api;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    public partial class winDownloadAtt : DXWindow
    {
        /// <summary>
        /// DownloadAttLogWdmsDevices
        /// </summary>
        public async Task<StringBuilder> DownloadAttLogWdmsDevices(TransferDeviceInfo objDevice, DataTable dTableUser, DataTable dTableDone, AppLib.Data.model.DownloadOptions options)
        {
            // sbStatus collects the progress text shown for this device. sbErrorLog is filled by
            // the import helpers and is the value returned to the caller, so the two must not be
            // swapped.
            StringBuilder sbStatus = new StringBuilder(), sbErrorLog = new StringBuilder();
            // Declared before the try so the finally block can still pass name and serial to
            // InitializeImageInfo after an exception; they stay empty if reading objTag or
            // drDevice throws.
            string strDeviceName = string.Empty, strDeviceSN = string.Empty;
            // Set true only at the two completion points. Early returns, unsupported vendors or
            // versions, and exceptions all leave it false, so finally paints the bar as failed.
            bool isSuccess = false;
            // Kept at method scope because the user table loaded during log import later decides
            // whether photos are fetched.
            DataTable dTableDeviceUser = new DataTable();
            // Applied before any status line is timestamped.
            clsCommon.SetLocale();
            try
            {
                // objTag carries the local device ID at index 0 and the display name at index 1.
                // The ID is converted once for the validity and activation checks.
                string strDeviceID = objDevice.objTag[0].ToString();
                int intDeviceID = clsCommon.ToInt(strDeviceID);
                strDeviceName = objDevice.objTag[1].ToString();
                // The serial number is the key for every WDMS and ADMS request and for the local
                // audit and photo queries below.
                strDeviceSN = objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString();
                sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Processing..."));
                UpdateProgressBar(objDevice.prgBar, 0);
                // After this reset the bar moves through fixed milestones: 10 for validity, 20 for
                // activation, 30 and 40 while fetching, 80 and 90 for deletes or photos, and 100
                // when done.
                InitializeProgressBar(objDevice.prgBar);
                sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Checking device server is active..."));
                UpdateProgressBar(objDevice.prgBar, 10);
                // An invalid device exits with the still-empty error builder and writes no
                // dictDevice entry; the finally block marks the bar as failed and shows the status
                // text.
                if (!clsFuncs.IsValidDevice(intDeviceID))
                {
                    sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Device is not valid."));
                    return sbErrorLog;
                }
                sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Checking validation expired date..."));
                UpdateProgressBar(objDevice.prgBar, 20);
                // Only ZKTeco devices are handled. For any other vendor, or a ZKTeco version other
                // than Sense, HR or HR2, the try block falls through with isSuccess false and the
                // bar ends in error.
                if (objDevice.drDevice[DeviceConst.DeviceColumn.VendorCode.ToString()].ToString() == clsConst.DeviceVendor.ZKTeco.ToString())
                {
                    // The Sense version uses the WDMS API with a cached token; HR and HR2 use ADMS
                    // further down.
                    if (objDevice.drDevice[DeviceConst.DeviceColumn.Version.ToString()].ToString() == clsConst.DeviceVersion.Sense.ToString())
                    {
                        if (clsFuncs.IsDeviceActivationValid(intDeviceID, objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString()))
                        {
                            // Stays 0 when WDMS returns no device for this serial, and that 0 is
                            // then sent as the device filter of the transaction query.
                            int intWDMS_DeviceID = 0;
                            // The token lives in MainWindow, so it is shared by every device in a
                            // run; a login is attempted only when no token is cached yet.
                            if (MainWindow.gWdmsToken.Equals(string.Empty))
                            {
                                if (!MainWindow.gWdmsDomainUrl.Equals(string.Empty) || !MainWindow.gWdmsUsername.Equals(string.Empty) || !MainWindow.gWdmsPassword.Equals(string.Empty))
                                {
                                    bool blnLoggedIn = await WDMSapi.LoginAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl);
                                    // On success the new token is copied from WDMSapi into
                                    // MainWindow and stored together with the credentials through
                                    // WDMSUpdateToken. A failed login adds no status line, and the
                                    // download continues.
                                    if (blnLoggedIn)
                                    {
                                        MainWindow.gWdmsToken = WDMSapi.Token;
                                        Function.WDMSUpdateToken(MainWindow.gWdmsDomainUrl, MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsToken);
                                    }
                                }
                            }
                            // Pauses a fixed 3000 ms before the first device query on every Sense
                            // download, whether or not a login just happened.
                            await Task.Delay(3000);
                            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Get device information on AWDMS..."));
                            UpdateProgressBar(objDevice.prgBar, 30);
                            // Only the first matching row is read. Its id column is the WDMS-side
                            // device ID that GetTransaction needs, which is not the local
                            // intDeviceID.
                            using (DataTable dTable = await WDMSapi.GetDevice(strDeviceSN))
                            {
                                if (dTable != null && dTable.Rows.Count > 0)
                                    intWDMS_DeviceID = clsCommon.ToInt(dTable.Rows[0][WDMS_DeviceConst.DeviceColumn.id.ToString()].ToString());
                            }
                            // Writes a Start audit entry for the download under the Device table
                            // name, keyed by the local device ID and name.
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), clsConst.ClientLog_Description.Download_Attendance_Log.ToString(), strDeviceID, strDeviceName, "", "", "", clsConst.ClientLog_Status.Start.ToString());
                            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Get all transaction logs on AWDMS..."));
                            UpdateProgressBar(objDevice.prgBar, 40);
                            // Captured before any import and later passed, with the serial, to the
                            // query that counts downloaded logs.
                            long lngAuditID = clsCommon.ToLong(clsSQL.AuditData_GetLatestID());
                            // Reported as "Total user empty". In this branch it becomes the
                            // transaction row count (when users are found) plus the false-log row
                            // count; for example, 120 transactions and 8 false logs give 128.
                            int intTotalFalseLogCount = 0;
                            // Both the transaction and the false-log requests use a pageSize of
                            // 200.
                            DataTable dTableTransaction = await WDMSapi.GetTransaction(intWDMS_DeviceID.ToString(), pageSize: 200);
                            // get user transaction log 

                            using (DataTable dTableSorted = dTableTransaction)
                            {
                                // DefaultView.Sort plus ToTable builds a new copy ordered by
                                // ascending id for import. The Rows of dTableTransaction itself
                                // keep their original order, and that table is what the photo step
                                // receives later.
                                dTableSorted.DefaultView.Sort = WDMS_TransactionConst.TransactionColumn.id.ToString() + " ASC";
                                DataTable dTableTransactionSorted = dTableSorted.DefaultView.ToTable();
                                // get false log transaction log
                                using (DataTable dTableFalseLog = await WDMSapi.GetFalseLogTransaction(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), pageSize: 200))
                                {
                                    // The false-log copy is sorted by id the same way; the
                                    // unsorted dTableFalseLog is what DownloadFalseLogAttPhoto
                                    // receives.
                                    dTableFalseLog.DefaultView.Sort = WDMS_FalseLogTransactionConst.FalseLogTransactionColumn.id.ToString() + " ASC";
                                    DataTable dTablefalseLogSorted = dTableFalseLog.DefaultView.ToTable();
                                    // Normal transactions are imported only when there are some
                                    // and WDMS returns at least one user. Otherwise they are
                                    // skipped, but the false logs below are still processed.
                                    if ((dTableTransaction != null && dTableTransaction.Rows.Count > 0))
                                    {
                                        dTableDeviceUser = await WDMSapi.GetAllUserAsync();
                                        if (dTableDeviceUser != null && dTableDeviceUser.Rows.Count > 0)
                                        {
                                            intTotalFalseLogCount = dTableTransaction.Rows.Count;
                                            // Receives the sorted copy together with the local
                                            // users, WDMS users and done table. Failures it writes
                                            // into sbErrorLog later decide whether logs are
                                            // deleted.
                                            UpdateDictInfo(objDevice, dTableTransactionSorted, dTableUser, dTableDeviceUser, dTableDone, sbStatus, sbErrorLog, options);
                                        }
                                    }
                                    // execute false log transaction
                                    if (dTableFalseLog != null && dTableFalseLog.Rows.Count > 0)
                                    {
                                        intTotalFalseLogCount += dTableFalseLog.Rows.Count;
                                        // False logs are imported from the sorted copy with
                                        // lngAuditID passed in, the same baseline used by the
                                        // count below.
                                        UpdateDictFalseLogInfo(objDevice, dTablefalseLogSorted, sbStatus, sbErrorLog, options, lngAuditID);
                                    }
                                    // This figure is what the user sees as the number of logs
                                    // downloaded. It comes from the WDMS-specific audit query
                                    // given the pre-import audit ID and the serial.
                                    int intNoOfLogsDownloaded = clsCommon.ToInt(clsSQL.AuditData_WDMSGetCountLatestDownload(lngAuditID.ToString(), strDeviceSN));
                                    // The translated template has its {0} and {1} placeholders
                                    // replaced by string Replace. For 30 downloaded logs and a
                                    // false count of 128, the entry reads "NAME - Total logs: 30.
                                    // Total user empty: 128".
                                    dictDevice.Add(strDeviceName + " - " + clsFuncs.PopulateMultilangual("Total logs: {0}. Total user empty: {1}").Replace("{0}", intNoOfLogsDownloaded.ToString()).Replace("{1}", intTotalFalseLogCount.ToString()));
                                    sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + intNoOfLogsDownloaded.ToString() + " " + clsFuncs.PopulateMultilangual("log(s) downloaded."));
                                    // Send command to delete attendance log
                                    if (options.isDeleteLogs && Regex.Matches(sbErrorLog.ToString(), Environment.NewLine).Count - 2 > 0)
                                    {
                                        sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Sending command to delete logs in device..."));
                                        UpdateProgressBar(objDevice.prgBar, 80);
                                        WDMS_DeviceCommand_Model objDelLogCmd = new WDMS_DeviceCommand_Model();
                                        objDelLogCmd.sn = strDeviceSN;
                                        objDelLogCmd.cmd = "CLEAR_LOG";
                                        // CLEAR_LOG is queued through Add_DeviceCommand for this
                                        // serial. The audit trail and completion message are
                                        // written only when the API reports the command as sent; a
                                        // failure adds no status line.
                                        bool isCmdSent = await WDMSapi.Add_DeviceCommand(objDelLogCmd);
                                        if (isCmdSent)
                                        {
                                            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Completed sending command to delete logs in device."));
                                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AR_ADMSDevice.ToString(), clsConst.ClientLog_Description.Delete_Attendance_Log.ToString(), objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), clsConst.ClientLog_Status.Completed.ToString());
                                        }
                                    }
                                    else
                                        sbErrorLog = new StringBuilder();//clear error list for photo downloader
                                    // Download attendance photo
                                    if (options.isDownloadAttnPhotos)
                                    {
                                        sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Downloading Photo..."));
                                        UpdateProgressBar(objDevice.prgBar, 90);

                                        // The photo audit baseline is read before any photo
                                        // import.
                                        long lngPhotoAuditID = clsCommon.ToLong(clsSQL.AttnPhoto_GetLatestID());

                                        // The defaults are an empty PIN and the current time; with
                                        // isDownloadAll set, these defaults are passed on
                                        // unchanged.
                                        string strPhotoPin = string.Empty;
                                        string strFalseLogPhotoPin = string.Empty;
                                        DateTime dtPhotoCaptureTime = DateTime.Now;
                                        DateTime dtFalseLogPhotoCaptureTime = DateTime.Now;

                                        if (!options.isDownloadAll)
                                        {
                                            // Unless everything is requested, the newest stored
                                            // photo row for this serial supplies the PIN and
                                            // capture time given to
                                            // DownloadAttPhotoFromTransaction. The second argument
                                            // is false here and true in the false-log lookup
                                            // below.
                                            using (DataTable dTablePhoto = clsSQL.AttnPhoto_GetLatestID(strDeviceSN, false))
                                            {
                                                if (dTablePhoto != null && dTablePhoto.Rows.Count > 0)
                                                {
                                                    strPhotoPin = dTablePhoto.Rows[0][Att_PhotoConst.AttPhotoColumn.PIN.ToString()].ToString();
                                                    dtPhotoCaptureTime = clsCommon.ToDateTime(dTablePhoto.Rows[0][Att_PhotoConst.AttPhotoColumn.CaptureTime.ToString()].ToString());
                                                }
                                            }
                                        }

                                        int intTotalPhotoCount = 0;
                                        // Transaction photos are fetched only when the WDMS user
                                        // table was loaded, which in turn requires non-empty
                                        // transactions. intTotalPhotoCount is passed by ref and
                                        // then forwarded to the false-log photo call.
                                        if (dTableDeviceUser != null && dTableDeviceUser.Rows.Count > 0)
                                        {
                                            // Receives dTableTransaction in its original order,
                                            // not the id-sorted copy.
                                            DownloadAttPhotoFromTransaction(dTableTransaction, strDeviceSN, strDeviceName, sbStatus, dTableDeviceUser, strPhotoPin, dtPhotoCaptureTime, ref intTotalPhotoCount);
                                        }

                                        if (!options.isDownloadAll)
                                        {
                                            using (DataTable dTableFalseLogPhoto = clsSQL.AttnPhoto_GetLatestID(strDeviceSN, true))
                                            {
                                                if (dTableFalseLogPhoto != null && dTableFalseLogPhoto.Rows.Count > 0)
                                                {
                                                    strFalseLogPhotoPin = dTableFalseLogPhoto.Rows[0][Att_PhotoConst.AttPhotoColumn.PIN.ToString()].ToString();
                                                    dtFalseLogPhotoCaptureTime = clsCommon.ToDateTime(dTableFalseLogPhoto.Rows[0][Att_PhotoConst.AttPhotoColumn.CaptureTime.ToString()].ToString());
                                                }
                                            }
                                        }
                                        // Runs whenever photos are requested, without the
                                        // user-table check. intTotalPhotoCount is passed by value,
                                        // so any change made inside is not seen here.
                                        DownloadFalseLogAttPhoto(dTableFalseLog, strDeviceSN, strDeviceName, sbStatus, lngPhotoAuditID, intTotalPhotoCount, strFalseLogPhotoPin, dtFalseLogPhotoCaptureTime);

                                        if (options.isDeleteAttnPhotos)
                                        {
                                            // CLEAR_PHOTO is queued whenever photo deletion is
                                            // requested, independent of the line-break rule that
                                            // gates CLEAR_LOG.
                                            WDMS_DeviceCommand_Model objDelPhotoCmd = new WDMS_DeviceCommand_Model() { sn = strDeviceSN, cmd = "CLEAR_PHOTO" };
                                            bool isPhotoCmdSent = await WDMSapi.Add_DeviceCommand(objDelPhotoCmd);
                                            if (isPhotoCmdSent)
                                            {
                                                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AR_ADMSDevice.ToString(), clsConst.ClientLog_Description.Delete_Attendance_Photo.ToString(), objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), clsConst.ClientLog_Status.Completed.ToString());
                                                sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Completed sending command to delete photos in device."));
                                            }
                                        }
                                    }
                                    sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Completed download attendance log."));
                                    UpdateProgressBar(objDevice.prgBar, 100);
                                    // Reached whenever the Sense path finished without an
                                    // exception, even when no transactions or users were found.
                                    isSuccess = true;
                                }
                            }
                        }
                        else
                        {
                            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Device serial number or activation date is incorrect."));
                            return sbErrorLog;
                        }
                    }
                    else if (objDevice.drDevice[DeviceConst.DeviceColumn.Version.ToString()].ToString() == clsConst.DeviceVersion.HR.ToString() || objDevice.drDevice[DeviceConst.DeviceColumn.Version.ToString()].ToString() == clsConst.DeviceVersion.HR2.ToString())
                    {
                        // HR and HR2 devices go through the same activation check as Sense, then
                        // log in to ADMS on every call with the ADMS credentials from MainWindow
                        // instead of a cached token.
                        if (clsFuncs.IsDeviceActivationValid(intDeviceID, objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString()))

                        {
                            bool isADMSLogin = await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);
                            if (isADMSLogin)
                            {
                                // The device's connection state is checked from its row before any
                                // transaction request; a false result leads to the failure branch
                                // below.
                                bool isADMSConnected = await CheckAwdmsDeviceConnectionStatus(objDevice.drDevice);
                                if (isADMSConnected)
                                {
                                    sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Get all transaction logs on AWDMS..."));
                                    UpdateProgressBar(objDevice.prgBar, 30);
                                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AR_ADMSDevice.ToString(), clsConst.ClientLog_Description.Download_Attendance_Log.ToString(), strDeviceID, strDeviceName, "", "", "", clsConst.ClientLog_Status.Start.ToString());
                                    sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Get all transaction logs on AWDMS..."));

                                    UpdateProgressBar(objDevice.prgBar, 40);
                                    // This is the same pre-import audit baseline as in the Sense
                                    // branch, here paired with the generic count query.
                                    long lngAuditID = clsCommon.ToLong(clsSQL.AuditData_GetLatestID());
                                    // In this branch it is set to the total row count of the
                                    // fetched transactions, regardless of users.
                                    int intTotalFalseLogCount = 0;
                                    List<AdmsAccTransaction> admsAccTran = new List<AdmsAccTransaction>();
                                    List<AdmsAttTransaction> admsAttTran = new List<AdmsAttTransaction>();
                                    // get user transaction log 

                                    if (objDevice.drDevice[DeviceConst.DeviceColumn.ModelCode.ToString()].ToString() == clsConst.DeviceModel.HR.ToString())
                                    {
                                        // ModelCode HR fetches access-control transactions by
                                        // serial; any other model fetches attendance transactions
                                        // by serial, with empty second and third arguments.
                                        admsAccTran = await ADMSapi.GetAccTransactionByDeviceSN(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString());
                                    }
                                    else
                                    {
                                        admsAttTran = await ADMSapi.GetAttTransactionBySn(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), "", "");
                                    }

                                    // The same ModelCode test picks which list becomes the
                                    // DataTable, so it must stay in step with the fetch above. No
                                    // sort is applied to this table.
                                    using (DataTable dTableSorted = objDevice.drDevice[DeviceConst.DeviceColumn.ModelCode.ToString()].ToString() == clsConst.DeviceModel.HR.ToString() ? AppLib.Data.Function.ToDataTable(admsAccTran) : AppLib.Data.Function.ToDataTable(admsAttTran))
                                    {
                                        intTotalFalseLogCount = dTableSorted.Rows.Count;
                                        // Users come from GetAllUser_AwdmsDB as AdmsPerson objects
                                        // converted to a DataTable, replacing the empty table
                                        // created at the top.
                                        dTableDeviceUser = Function.ToDataTable<AdmsPerson>(Function.GetAllUser_AwdmsDB());
                                        // Imports the rows and fills sbErrorLog, which gates the
                                        // delete step below.
                                        UpdateDictInfoAdms(objDevice, dTableSorted, dTableUser, dTableDeviceUser, dTableDone, sbStatus, sbErrorLog, options);
                                        // Uses the generic count query, not the WDMS variant used
                                        // in the Sense branch.
                                        int intNoOfLogsDownloaded = clsCommon.ToInt(clsSQL.AuditData_GetCountLatestDownload(lngAuditID.ToString(), strDeviceSN));
                                        dictDevice.Add(strDeviceName + " - " + clsFuncs.PopulateMultilangual("Total logs: {0}. Total user empty: {1}").Replace("{0}", intNoOfLogsDownloaded.ToString()).Replace("{1}", intTotalFalseLogCount.ToString()));
                                        sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + intNoOfLogsDownloaded.ToString() + " " + clsFuncs.PopulateMultilangual("log(s) downloaded."));
                                        // Download attendance photo
                                        if (options.isDownloadAttnPhotos)
                                        {
                                            // In this branch photos are fetched before any delete
                                            // command, the reverse of the Sense order.
                                            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Downloading Photo..."));
                                            UpdateProgressBar(objDevice.prgBar, 80);

                                            long lngPhotoAuditID = clsCommon.ToLong(clsSQL.AttnPhoto_GetLatestID());

                                            string strPhotoPin = string.Empty;
                                            string strPhotoVerifyMode = string.Empty;
                                            DateTime dtPhotoCaptureTimeIn = DateTime.Now;
                                            DateTime dtPhotoCaptureTimeOut = DateTime.Now;

                                            if (!options.isDownloadAll)
                                            {
                                                // Only the normal-photo lookup (flag false) is made;
                                                // this branch has no false-log photo step.
                                                using (DataTable dTablePhoto = clsSQL.AttnPhoto_GetLatestID(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), false))
                                                {

                                                    if (dTablePhoto != null && dTablePhoto.Rows.Count > 0)
                                                    {
                                                        strPhotoPin = dTablePhoto.Rows[0][Att_PhotoConst.AttPhotoColumn.PIN.ToString()].ToString();
                                                        dtPhotoCaptureTimeIn = clsCommon.ToDateTime(dTablePhoto.Rows[0][Att_PhotoConst.AttPhotoColumn.CaptureTime.ToString()].ToString());
                                                    }
                                                }
                                            }

                                            int intTotalPhotoCount = 0;
                                            if (dTableDeviceUser != null && dTableDeviceUser.Rows.Count > 0)
                                            {
                                                // Reads photos for the same transaction table, given
                                                // the stored PIN and capture time, and raises
                                                // intTotalPhotoCount through ref.
                                                adms_GetAttnPhotoFromLogInfo(dTableSorted, objDevice, strPhotoPin, dtPhotoCaptureTimeIn, ref intTotalPhotoCount);
                                                // intNoOfLogsDownloaded now holds the photo count
                                                // for this serial against lngPhotoAuditID; the log
                                                // total was already reported above.
                                                intNoOfLogsDownloaded = clsCommon.ToInt(clsSQL.AttnPhoto_GetCountLatestDownload(lngPhotoAuditID.ToString(), strDeviceSN));
                                                // For 12 photos and an empty count of 3, the entry
                                                // reads "NAME - Total Photo: 12. Total user/photo
                                                // empty: 3".
                                                dictDevice.Add(strDeviceName + " - " + clsFuncs.PopulateMultilangual("Total Photo: {0}. Total user/photo empty: {1}").Replace("{0}", intNoOfLogsDownloaded.ToString()).Replace("{1}", intTotalPhotoCount.ToString()));
                                                sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + intTotalPhotoCount.ToString() + " " + clsFuncs.PopulateMultilangual("photo(s) with empty user."));
                                            }
                                            strPhotoPin = null;
                                            strPhotoVerifyMode = null;
                                        }
                                        // Send command to delete logs
                                        if (options.isDeleteLogs && Regex.Matches(sbErrorLog.ToString(), Environment.NewLine).Count - 2 > 0)
                                        {
                                            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Sending command to delete logs in device..."));
                                            if (objDevice.drDevice[DeviceConst.DeviceColumn.ModelCode.ToString()].ToString() == clsConst.DeviceModel.HR.ToString())
                                            {
                                                // Access devices get the photo flag in this same
                                                // call, so no separate photo-delete request is made
                                                // for them.
                                                bool isCmdSent = await ADMSapi.AccDeviceDeleteTransactionLog(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), options.isDeleteAttnPhotos);
                                                if (isCmdSent)
                                                {
                                                    // After the API accepts the delete, a row is also
                                                    // inserted into sys_Cmd, with SN taken from
                                                    // AccDevice where DevSN equals the serial. Single
                                                    // quotes in the serial are doubled so the value
                                                    // stays inside the SQL literal. The log-delete audit
                                                    // entry depends on this insert.
                                                    if (clsCommon.SQLUpdateCommand_Awdms("INSERT INTO sys_Cmd (SN, CmdCommitTime, CmdContent, CmdTransTime) select SN, GETDATE(), 'C:1:CLEAR GLOG', GETDATE() from AccDevice where DevSN ='" + objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString().Replace("'", "''") + "'"))
                                                    {
                                                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AR_ADMSDevice.ToString(), clsConst.ClientLog_Description.Delete_Attendance_Log.ToString(), objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), clsConst.ClientLog_Status.Completed.ToString());
                                                    }
                                                    // The photo-delete audit entry is written whenever
                                                    // the API call succeeded, whether or not the sys_Cmd
                                                    // insert did.
                                                    if (options.isDeleteAttnPhotos)
                                                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AR_ADMSDevice.ToString(), clsConst.ClientLog_Description.Delete_Attendance_Photo.ToString(), objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), clsConst.ClientLog_Status.Completed.ToString());
                                                }
                                            }
                                            else
                                            {
                                                // Attendance devices use their own delete call,
                                                // followed by a separate photo-delete call.
                                                bool isCmdSent = await ADMSapi.AttDeviceDeleteTransactionLog(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString());
                                                if (isCmdSent)
                                                {
                                                    // Follows the same sys_Cmd pattern, but with a CLEAR
                                                    // LOG command and SN taken from AppDevice where
                                                    // FingerVeinNo equals the serial.
                                                    if (clsCommon.SQLUpdateCommand_Awdms("INSERT INTO sys_Cmd (SN, CmdCommitTime, CmdContent, CmdTransTime) select SN, GETDATE(), 'C:1:CLEAR LOG', GETDATE() from AppDevice where FingerVeinNo ='" + objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString().Replace("'", "''") + "'"))
                                                    {
                                                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AR_ADMSDevice.ToString(), clsConst.ClientLog_Description.Delete_Attendance_Log.ToString(), objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), clsConst.ClientLog_Status.Completed.ToString());
                                                    }
                                                    if (options.isDeleteAttnPhotos)
                                                    {
                                                        // Photo deletion is requested only after the log
                                                        // delete call succeeded.
                                                        bool isPhotoCmdSent = await ADMSapi.AttDeviceDeleteAttnPhoto(objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString());
                                                        if (isPhotoCmdSent)
                                                        {
                                                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AR_ADMSDevice.ToString(), clsConst.ClientLog_Description.Delete_Attendance_Photo.ToString(), objDevice.objTag[1].ToString(), "", "", "", objDevice.drDevice[DeviceConst.DeviceColumn.SN.ToString()].ToString(), clsConst.ClientLog_Status.Completed.ToString());
                                                        }
                                                    }
                                                }
                                            }
                                            // Progress reaches 90 only when a delete was
                                            // attempted; otherwise the bar jumps straight to 100.
                                            UpdateProgressBar(objDevice.prgBar, 90);
                                        }
                                        else
                                            sbErrorLog = new StringBuilder();//clear error list for photo downloader
                                        sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Completed download attendance log."));
                                        UpdateProgressBar(objDevice.prgBar, 100);
                                    }
                                    // Marked successful once the connection check passed and the
                                    // block finished without an exception.
                                    isSuccess = true;
                                    admsAccTran = null;
                                    admsAttTran = null;

                                }
                                else
                                {
                                    // Sets the window-wide dictError flag and adds a failure line
                                    // for this device to dictDevice, so the summary shows it.
                                    dictError = true;
                                    sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Connection to AWDMS failed."));
                                    dictDevice.Add(strDeviceName + " - " + clsFuncs.PopulateMultilangual("Failed to download attendance log."));
                                    isSuccess = false;
                                    UpdateProgressBarError(objDevice.prgBar);
                                }
                            }
                            else
                            {
                                dictError = true;
                                // A login failure is recorded under an AWDMS label rather than the
                                // device name; isSuccess is already false, so finally also marks
                                // the bar.
                                sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Failed server login"));
                                dictDevice.Add("AWDMS - " + clsFuncs.PopulateMultilangual("Failed to login AWDMS."));
                                UpdateProgressBarError(objDevice.prgBar);
                            }
                        }
                        else
                        {
                            // Same early exit as in the Sense branch: empty error builder, no
                            // dictDevice entry, and the failure is shown by finally.
                            sbStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + ": " + clsFuncs.PopulateMultilangual("Device serial number or activation date is incorrect."));
                            return sbErrorLog;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; sbErrorLog is still returned with whatever the
                // import helpers wrote before the failure.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Func", "DownloadAttLogWdmsDevices", ex.ToString());
            }
            finally
            {
                // The finally block also runs after each early return inside the try, so invalid
                // or unactivated devices end with an error bar too.
                if (!isSuccess)
                {
                    UpdateProgressBarError(objDevice.prgBar);
                }
                // The full status text is attached to the device's info image whatever the
                // outcome.
                InitializeImageInfo(objDevice.imgInfo, strDeviceName, strDeviceSN, sbStatus.ToString());
            }
            // Reached after normal completion and after a caught exception.
            return sbErrorLog;
        }
    }
}
