/*
 * Pushes user records from this window to access-control terminals and reports progress per user.
 * ExportUserToDeviceTimeZone drives an SDK object user by user, sending an access group or time
 * zone and then verify settings, and adds to counters the caller passes by ref. ExportUserToDevice
 * decodes base64 fingerprint and face templates in place, splits the users into batches of 20 and,
 * if the device's ADMS port answers, hands each batch to ExportJson on a worker thread, one after
 * another. UploadAccessTimeUsersAsync and DownloadIntradayUser call exportToDevice helpers per
 * user. Every status message here goes through exportToDevice.ShowCurrentUpdateStatus with the
 * shared strError buffer. The remaining helpers toggle the controls, drive the progress bar, check
 * the WDMS token, size base64 data and list the machines ticked in the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.lib;
using AppLib.Data.api;
using System.Data;
using AppLib.model;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Http;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// One StringBuilder instance is handed to every ShowCurrentUpdateStatus call in this
        /// class, so whatever those calls write to it builds up across users and devices for the
        /// life of the window.
        /// </summary>
        StringBuilder strError = new StringBuilder();

        /// <summary>
        /// Matches the signature of DependencyObject.SetValue(DependencyProperty, object), so
        /// ShowProgressStatus can marshal a progress-bar update through the Dispatcher.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        #region Access Privilege 
        /// <summary>
        /// The counters are only incremented and never reset, so a caller can keep totals across
        /// several devices. The method returns true whenever the loop finishes, even if individual
        /// SDK calls failed. It returns false only on an exception, and the counters then keep the
        /// progress made before it.
        /// </summary>
        private bool ExportUserToDeviceTimeZone(List<ObjUserInfo> _user, DeviceInfo a, DeviceSysInfo DeviceSysinfo, DataTable dataTable, zkemkeeper.CZKEMClass objZkeeper, ref int iUserTimeZoneSuccessful, ref int iUserTimeZoneFailed, ref int iUserInfoSuccessful, ref int iUserInfoFailed)
        {
            string sVal = string.Empty;
            string sValue = string.Empty;
            byte bPrivilege = 0;
            int iADMS = 0;
            try
            {
                // The "ColorDevice" value read here is compared with "32" further down to choose
                // the group-only path for some models.
                objZkeeper.GetSysOption(a.MachineNo, "ColorDevice", out sVal);
                objZkeeper.GetSysOption(a.MachineNo, "~ADMSKey", out sValue);
                // When this key converts to a value above zero, the group or time-zone step runs
                // before the verify step. Otherwise only the verify settings are sent.
                iADMS = clsCommon.ToInt(sValue);

                for (int y = 0; y < _user.Count; y++)
                {         
                    int iUserId = clsCommon.ToInt(_user[y].sUserID);

                    //IF SOFTEWARE IS BIO ACCESS
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.BioAccess)
                    {
                        // In BioAccess mode a user gets only SetUserInfoEx, with no group or time
                        // zone. bPrivilege is passed by ref and declared outside the loop, so any
                        // value written back is reused for the next user.
                        if (objZkeeper.SetUserInfoEx(a.MachineNo, _user[y].sUserID, _user[y].UserVerifyType, ref bPrivilege))
                        {
                            exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_SENT_USER_BA").Replace("«var»", _user[y].sUserID), false, strError);
                            iUserInfoSuccessful = iUserInfoSuccessful + 1;
                        }
                        else
                        {
                            exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USER_ACCESS").Replace("«var»", _user[y].sUserID), false, strError);
                            iUserInfoFailed = iUserInfoFailed + 1;
                        }
                    }
                    else
                    {
                        if (iADMS > 0)
                        {
                            // Single quotes in the group name are doubled to keep the
                            // DataTable.Select literal valid, so a group named O'Neil becomes
                            // 'O''Neil'. The row must also have a UserID column equal to this
                            // device's DeviceID. Only the first matching row is used below.
                            DataRow[] drow = dataTable.Select("sAccGroup = '" + (_user[y].sAccGroup ?? string.Empty).Replace("'", "''") + "'AND UserID = '" + a.DeviceID.ToString() + "'");
                            // If no row matches, no group or time zone is sent and nothing is
                            // counted for that step. The user still goes on to the verify step.
                            if (drow.Length > 0)
                            {
                                // Color-screen devices receive the user's own iUserGroup rather
                                // than the group taken from the matched row.
                                if (DeviceSysinfo.isColorScreen)
                                {
                                    if (objZkeeper.SetUserGroup(a.MachineNo, _user[y].sUserID, _user[y].iUserGroup))
                                    {
                                        iUserTimeZoneSuccessful = iUserTimeZoneSuccessful + 1;
                                        exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_SENT_USERGROUP").Replace("«var»", _user[y].sUserID), false, strError);
                                    }
                                    else
                                    {
                                        iUserTimeZoneFailed = iUserTimeZoneFailed + 1;
                                        exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USERGROUP").Replace("«var»", _user[y].sUserID), true, strError);
                                    }
                                }
                                else
                                {
                                    // These three model families also take the user's own
                                    // iUserGroup, but only when ColorDevice reads exactly "32".
                                    if ((a.Model.Contains("T4") || a.Model.Contains("PF101") || a.Model.Contains("OnMini2")) && sVal == "32")
                                    {
                                        if (objZkeeper.SetUserGroup(a.MachineNo, _user[y].sUserID, _user[y].iUserGroup))
                                        {
                                            iUserTimeZoneSuccessful = iUserTimeZoneSuccessful + 1;
                                            exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_SENT_USERGROUP").Replace("«var»", _user[y].sUserID), false, strError);
                                        }
                                        else
                                        {
                                            iUserTimeZoneFailed = iUserTimeZoneFailed + 1;
                                            exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USERGROUP").Replace("«var»", _user[y].sUserID), true, strError);
                                        }
                                    }
                                    else
                                    {
                                        // Here the group comes from the row's GroupID plus one, so
                                        // GroupID 0 becomes group 1. The SetUserGroup result is
                                        // ignored, and only SetUserTZStr, fed the row's sTimeZone
                                        // string, decides success or failure.
                                        objZkeeper.SetUserGroup(a.MachineNo, _user[y].sUserID, clsCommon.ToInt(drow[0]["GroupID"]) + 1);
                                        if (objZkeeper.SetUserTZStr(a.MachineNo, _user[y].sUserID, drow[0]["sTimeZone"].ToString()))
                                        {
                                            iUserTimeZoneSuccessful = iUserTimeZoneSuccessful + 1;
                                            exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_SENT_USERTIMEZONE").Replace("«var»", _user[y].sUserID), false, strError);
                                        }
                                        else
                                        {
                                            iUserTimeZoneFailed = iUserTimeZoneFailed + 1;
                                            exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USERTIMEZONE").Replace("«var»", _user[y].sUserID), true, strError);
                                        }
                                    }
                                }
                            }
                        }
                        //select enrollment Option
                        if (_user[y].UserVerifyType >= 0)
                        {
                            // Runs only when UserVerifyType is zero or above. A negative value
                            // skips the call and adds to neither counter. Failures here pass false
                            // as the status flag, unlike group and time-zone failures, which pass
                            // true.
                            if (objZkeeper.SetUserInfoEx(a.MachineNo, _user[y].sUserID, _user[y].UserVerifyType, ref bPrivilege))
                            {
                                iUserInfoSuccessful = iUserInfoSuccessful + 1;
                                exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_SENT_USER").Replace("«var»", _user[y].sUserID), false, strError);
                            }
                            else
                            {
                                iUserInfoFailed = iUserInfoFailed + 1;                       
                                exportToDevice.ShowCurrentUpdateStatus(a.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USER").Replace("«var»", _user[y].sUserID), false, strError);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The "1" tags this log entry. Counters already passed back by ref keep their
                // partial values.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name + "-" + System.Reflection.MethodBase.GetCurrentMethod().Name, "1", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Only the first and last tuple items are ever set. A reachable device yields (true, 0, 0,
        /// 0, 0, 0, 0) once every batch has been handed over. An unreachable one yields false with
        /// the whole user count in the last slot.
        /// </summary>
        private async Task<Tuple<bool,int, int, int, int, int, int>> ExportUserToDevice( List<ObjUserInfo> _user, 
            DeviceInfo objDevice, bool is_keepData,bool is_UserInfo,
            bool is_Card, bool is_FP, List<WDMS_User_Info_Model> listUserInWDMSTerminal, string sWdmsAreaid)
        {
            // Reachability is checked up front, but the result is only acted on after the
            // templates have been decoded and the batches built.
            bool isServiceAvailable = clsMisc.IsWebAccessAvailable(objDevice.IP, IngressLib.SystemSettings.ADMS_PORT);
            List<List<ObjUserInfo>> listUserlist = new List<List<ObjUserInfo>>();
            List<WDMS_User_Info_Model> listDatafromWDMSLoaded = new List<WDMS_User_Info_Model>();
            int step = 20;
            int begin = 0;
            int end = 0;
            // conversion of user base64 images to original images
            for (int i = 0; i < _user.Count; i++)
            {
                if(_user[i].FP != null)
                {
                    for (int j = 0; j < _user[i].FP.Count; j++)
                    {
                        try
                        {
                            // The text is copied into sTemplate_base64 first, then sTemplateBackUp
                            // is overwritten with the decoded bytes. Reversing the order would
                            // lose the text. If decoding throws, the copy has already happened and
                            // sTemplateBackUp keeps its text. The objects in the caller's list are
                            // changed in place.
                            _user[i].FP[j].sTemplate_base64 = _user[i].FP[j].sTemplateBackUp;                            
                            _user[i].FP[j].sTemplateBackUp = Convert.FromBase64String( Microsoft.VisualBasic.Strings.Trim(_user[i].FP[j].sTemplateBackUp));
                            
                        }
                        catch (Exception e)
                        {
                            clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString());
                        }
                    }
                }

                if(_user[i].FaceData != null)
                {
                    for (int j = 0; j < _user[i].FaceData.Count; j++)
                    {
                        try
                        {                            
                            _user[i].FaceData[j].sTemplate_base64 = _user[i].FaceData[j].sTemplateBackUp;
                            // Same conversion as for fingerprints. The log entry for a face
                            // template also records the user ID so the failing record can be
                            // found.
                            _user[i].FaceData[j].sTemplateBackUp =  Convert.FromBase64String(Microsoft.VisualBasic.Strings.Trim(_user[i].FaceData[j].sTemplateBackUp));
                        }
                        catch(Exception e)
                        {
                            clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString() + " ID : " + _user[i].sUserID);
                        }
                    }
                }
            }
            // partation of users into sperated list of 20 users
            while (true)
            {
                // Each pass takes up to 20 users starting where the previous batch ended. For 45
                // users the ranges are (0,20), (20,20) and (40,5). An empty list gives one empty
                // batch: step becomes 0 and end equals Count at once.
                step = 20;
                if (end + step > _user.Count)
                {
                    step = _user.Count - end;
                }
                begin = 0 + end;
                end = begin + step;
               
                listUserlist.Add( _user.GetRange(begin, step));
                if(end == _user.Count)
                {
                    break;
                }
            }

            if (isServiceAvailable == true)
            {               
                // Batches go one at a time, each awaited on the thread pool before the next
                // starts. ExportJson's outcome is not examined, so it has no effect on the
                // returned tuple.
                for(int i = 0; i < listUserlist.Count; i++)
                {
                    // Copying the batch to a local inside the loop gives each lambda its own list
                    // rather than the shared loop index.
                    List<ObjUserInfo> _UserData = listUserlist[i];
                    await Task.Run(() =>
                    {
                        ExportJson(_UserData,
                            objDevice, is_keepData,
                            is_UserInfo, is_Card, is_FP);
                    });
                }
                
            }
            else
            {
                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("TXT_DEVICE_NOT_AVAILABLE"), true, strError);
                // Every user is counted as failed in the last slot, and the status is flagged as
                // an error.
                return new Tuple<bool, int, int, int, int, int, int>(false, 0, 0, 0, 0, 0, _user.Count);
            }
            return new Tuple<bool, int, int, int, int, int, int>(true, 0, 0, 0, 0, 0, 0);
        }
        /// <summary>
        /// The first call is skipped for T4, PF101 and OnMini2 models whose outVal is 32. The
        /// second call runs only if the first succeeded or was skipped. The returned flag reflects
        /// only the first call, while the counters reflect the second. For example, a first call
        /// that succeeds and a second that fails gives (true, 0, 1).
        /// </summary>
        private async Task<Tuple<bool, int, int>> UploadAccessTimeUsersAsync(ObjUserInfo objUserInfo, DeviceInfo objDevice)
        {
            int iUserInfoSuccessful = 0;
            int iUserInfoFailed = 0;
            bool isSuccessStatus = true;

            if (!((objDevice.Model.Contains("T4") || objDevice.Model.Contains("PF101") || objDevice.Model.Contains("OnMini2")) && objDevice.outVal == 32))
            {
                isSuccessStatus = await Task.Run(() =>
                     {
                         return exportToDevice.SetUserAccessTimezone(objDevice.MachineNo, objUserInfo);
                     });
            }

            if (isSuccessStatus == true)
            {
                var status = await Task.Run(() =>
                {
                    return exportToDevice.SetUserAccessTimezone_Avaoid_Combo(objDevice.MachineNo, objUserInfo);
                });

                if (status == true)
                {
                    iUserInfoSuccessful = iUserInfoSuccessful + 1;
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_SENT_USER").Replace("«var»", objUserInfo.sUserID), false, strError);
                }
                else
                {
                    iUserInfoFailed = iUserInfoFailed + 1;
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USER").Replace("«var»", objUserInfo.sUserID), false, strError);
                }
            }
            else
            {
                iUserInfoFailed = iUserInfoFailed + 1;
                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USER").Replace("«var»", objUserInfo.sUserID), false, strError);
            }
            return new Tuple<bool, int, int>(isSuccessStatus, iUserInfoSuccessful, iUserInfoFailed);
        }
        /// <summary>
        /// Users are processed one by one, each awaited before the next. The returned flag is only
        /// the last user's outcome, while the counters cover all users. An empty list returns
        /// (true, 0, 0).
        /// </summary>
        private async Task<Tuple<bool, int, int>> DownloadIntradayUser(List<ObjUserInfo> _user, DeviceInfo objDevice)
        {
            int iUserInfoSuccessful = 0;
            int iUserInfoFailed = 0;
            bool isSuccessStatus = true;

            for (int y = 0; y < _user.Count; y++)
            {
                isSuccessStatus = await Task.Run(() =>
                 {
                     // The lambda reads the loop variable y, which still holds this user's index
                     // because the task is awaited before y changes.
                     return exportToDevice.SetUserIntradayTime(objDevice.MachineNo, _user[y]);
                 });

                if (isSuccessStatus == true)
                {
                    iUserInfoSuccessful = iUserInfoSuccessful + 1;
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_SENT_USER").Replace("«var»", _user[y].sUserID), false, strError);
                }
                else
                {
                    iUserInfoFailed = iUserInfoFailed + 1;
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("TXT_PROCESS_FAILED_USER").Replace("«var»", _user[y].sUserID), false, strError);
                }
            }
            return new Tuple<bool, int, int>(isSuccessStatus, iUserInfoSuccessful, iUserInfoFailed);
        }
        #endregion

        #region Common Function

        //reset controls
        void ChangeWindowState(bool isBool)
        {
            // Passing false disables the input areas and hides the error-log button. Passing true
            // re-enables the controls but leaves the button as it was.
            if (!isBool)
                btnErrorLog.Visibility = System.Windows.Visibility.Hidden;

            this.GridBottom.IsEnabled = isBool;
            this.exportToDevice.grdLHS_device.IsEnabled = isBool;
            this.exportToDevice.groupBox2.IsEnabled = isBool;
            this.exportToDevice.gridControl1.IsEnabled = isBool;
            this.exportToDevice.chkReplace.IsEnabled = isBool;
        }

        private void ShowProgressStatus(UpdateProgressBarDelegate dc, int countUploaded)
        {
            try
            {
                // The delegate passed in is replaced by one bound to barProgressDevice.SetValue.
                // Invoke runs it synchronously on the UI thread at Background priority. The count
                // is cast to double because the progress bar's value property holds a double.
                dc = new UpdateProgressBarDelegate(this.barProgressDevice.SetValue);
                Dispatcher.Invoke(dc, DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.ProgressBarEdit.ValueProperty, (double)countUploaded });
            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString());
            }
        }

        private void UpdateMessage(string UpdatedMessage)
        {
            try
            {
                // Any exception, for example from a call off the UI thread, is swallowed, and the
                // text stays as it was.
                tblMessage.Text = UpdatedMessage;
            }
            catch
            {
            }
        }

        private void DoEvents()
        {
            var cmds = new System.Windows.Threading.DispatcherFrame();
            // The Background-priority callback ends the frame. PushFrame then runs a nested
            // message loop until that callback runs, so higher-priority work such as rendering is
            // processed first. It uses the calling thread's dispatcher, so it must be called on
            // the UI thread.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                                        new System.Threading.SendOrPostCallback(frame => { ((System.Windows.Threading.DispatcherFrame)frame).Continue = false; }), cmds);
            System.Windows.Threading.Dispatcher.PushFrame(cmds);
        }
        #endregion

        #region WDMS
        /// <summary>
        /// verify the login status 
        /// </summary>
        /// <returns></returns>
        protected async Task Wdms_Login()
        {
            HttpClient client = new HttpClient();
            // The WDMS token goes out as a bearer header, and the 10-second timeout bounds the
            // check.
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + IngressLib.WdmsDetail.App_Token_Wdms_Detail);
            var handler = new HttpClientHandler() { UseDefaultCredentials = true, AllowAutoRedirect = true };
            client.Timeout = new TimeSpan(0, 0, 10);
            //on authentication failure, we are redirected to login page - should return 401 or other code 
            var webResp = await client.GetAsync(IngressLib.WdmsDetail.AppWDMSApiURL + IngressLib.WdmsDetail.Check_WDMSTokenValidity).ConfigureAwait(false);
            // A non-success status throws HttpRequestException, which ConnectWDMS catches and
            // turns into false. ConfigureAwait(false) means the rest of the method runs off the UI
            // thread. The response text is read but not returned.
            webResp.EnsureSuccessStatusCode();
            var respString = webResp.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// verify the login status 
        /// </summary>
        /// <returns></returns>
        protected async Task<bool> ConnectWDMS()
        {
            try
            {
                // The login task is awaited first. Any status other than RanToCompletion returns
                // false, and errors from the task go to the handlers below.
                Task loginTask = Wdms_Login();
                await loginTask;
                string sContent = loginTask.Status.ToString();

                switch (sContent)
                {
                    case "RanToCompletion":
                        return true;
                    default:
                        return false;
                }
            }
            catch (HttpRequestException uaex)
            {
                // Network errors and non-success statuses arrive here. A timeout surfaces as a
                // TaskCanceledException and falls to the general handler, which logs with the same
                // "-1" suffix.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name + "-1", uaex.ToString());
                return false;
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name + "-1", ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Decoded size is 3 bytes per 4 characters minus the '=' padding in the last two
        /// characters, so an 8-character string ending in "==" gives 3*2-2 = 4. Null or empty
        /// returns 0. The input needs at least two characters for the Substring call.
        /// </summary>
        protected int GetOriginalLengthInBytes(string base64string)
        {
            if (string.IsNullOrEmpty(base64string))
            {
                return 0;
            }
            int i = base64string.Length;
            int iPadding = base64string.Substring(i - 2, 2).Count(c => c == '=');

            return 3 * (i / 4) - iPadding;
        }
        #endregion

        /// <summary>
        /// this routine sets the selected machine number and name in all area which have this selected machine user
        /// </summary>
        /// <returns></returns>
        DataTable GetSelectedMachine()
        {
            // Only the rows the grid reports as visible are checked, and group rows are skipped.
            // The result is an empty table when nothing is ticked, and null if reading the grid
            // throws.
            DataTable dtSelected = new DataTable();
            dtSelected.Columns.Add("MachineNumber", typeof(string));
            try
            {
                for (int i = 0; i <exportToDevice.gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = exportToDevice.gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!exportToDevice.gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // A null cell converts to false, so an unset checkbox counts as not
                        // selected.
                        bool result = Convert.ToBoolean(exportToDevice.gridControl1.GetCellValue(rowHandle, "ckSelect"));
                        if (result)
                        {//get the machines on which user has to be uploaded
                            DataRow dr = dtSelected.NewRow();
                            // The display text is used, so the grid's column formatting applies to
                            // the stored machine number.
                            dr["MachineNumber"] = exportToDevice.gridControl1.GetCellDisplayText(rowHandle, "MachineNumber").ToString();
                            dtSelected.Rows.Add(dr);
                        }
                    }
                }
            }         
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString());
                return null;
            }
            return dtSelected;
        }
    }
}
