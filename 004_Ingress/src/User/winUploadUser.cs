/*
 * Uploads selected users' data to a list of devices and reports the result in this window.
 * UploadUser_ParallelVerAsync sets up the progress bar and the shared status builder sbText. It
 * then picks either the one-device-at-a-time path in Upload_SequentialAsync or the concurrent
 * UploadToDevices, and afterwards shows a summary and cleans up. The sequential path uploads
 * straight to most devices, but it collects devices with CommunicationMode 12 into area-person
 * requests that are sent after a single UploadUserToAdms call. listAdmsTemplateAdd works out which
 * of a user's fingerprint and bio templates are missing from a fetched template list.
 */
using DevExpress.Xpf.Grid;
using Ingressus;
using AppLib.model;
using AppLib.Data.api;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;

namespace Ingress.User
{
    /// <summary>
    /// User 人员调度代码
    /// </summary>
    public partial class winUploadUser
    {
        #region ==========【新版 并行上传功能】==========

        /// <summary>
        /// 新版: 开始上传人员调度数据
        /// </summary>
        private async Task UploadUser_ParallelVerAsync(
            List<AppLib.model.ObjUserInfo> _user,
            List<AppLib.model.DeviceInfo> _device,
            DataTable dTableDevAct,
            DataTable dTableAccess,
            bool is_FP,
            bool is_Face,
            bool is_Card,
            bool is_UserInfo,
            bool is_Photo,
            bool is_Access,
            bool isWDMSConnected = false)
        {
            try
            {
                // IsChecked is a nullable bool, so only an explicit true turns on keep mode; false
                // or null gives false. The flag is passed to every device upload and to the Adms
                // step.
                bool isKeep = exportToDevice.chkReplace.IsChecked == true;
                // Both upload paths append per-device status lines to sbText. Creating a new
                // builder here drops any text left from an earlier run.
                sbText = new StringBuilder();
                barProgressDevice.Visibility = Visibility.Visible;
                UpdateProgressBarDelegate updatePbDelegate = null;

                // 进度条初始化
                barProgressDevice.Maximum = _device.Count;
                // The bar counts devices, so Maximum is the device count and progress starts at
                // zero before either path reports each finished device.
                ShowProgressStatus(updatePbDelegate, 0);
                BeginProgressBar();

                // The concurrent path is used only when ConcurrentConnectSDK is above 1 and the
                // database is not SQLite. For example, a setting of 4 with a non-SQLite database
                // goes concurrent, while the same setting with SQLite goes sequential.
                if (AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK <= 1
                    || AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.SQLite)
                    await Upload_SequentialAsync(_user, _device, dTableDevAct, dTableAccess,
                        is_FP, is_Face, is_Card, is_UserInfo, is_Photo, is_Access, updatePbDelegate, isKeep, isWDMSConnected);
                else
                    await UploadToDevices(_user, _device, dTableDevAct, dTableAccess, is_FP, is_Face, is_Card, is_UserInfo, is_Photo, is_Access,
                        updatePbDelegate, isKeep, isWDMSConnected);

                // 进度条显示中间-完成，进度条完成
                exportToDevice.ShowCurrentUpdateStatus(
                    "Done", "", false, sbText);

                // Keeps the "Done" status on screen for three seconds on the calling thread before
                // the bar is hidden and closed.
                Thread.Sleep(3000);
                barProgressDevice.Visibility = Visibility.Hidden;
                CloseProgressBar(true);

                // The temporary photo folder is deleted recursively after every upload.
                System.IO.Directory.Delete(AppLib.IngressLib.SystemSettings.StartupPath + @"\\UserUploadPhoto", true);

                string sUploadResult = String.Empty;
                // With iFailedCount at 2, the message joins the translated success text and the
                // failure text with {0} replaced by "2", separated by a LineBreak tag. With zero,
                // only the all-success text is shown.
                if (iFailedCount > 0)
                    sUploadResult = AppLib.lib.clsFuncs.PopulateMultilangual("Upload success") + "<LineBreak/>" +
                        AppLib.lib.clsFuncs.PopulateMultilangual("Failed upload:").Replace("{0}", iFailedCount.ToString());
                else
                    sUploadResult = AppLib.lib.clsFuncs.PopulateMultilangual("All upload success");

                MainWindow.ShowMessageBox(sUploadResult, AppLib.IngressLib.SystemSettings.SoftwareName,
                   MessageBoxButton.OK, MessageBoxImage.Asterisk);

                // The error log button only appears when some device wrote to sbText during
                // this run.
                if (sbText.Length > 0)
                    btnErrorLog.Visibility = Visibility.Visible;
                updatePbDelegate = null;
                sUploadResult = null;
            }
            catch (Exception ex)
            {
                // 写入错误日志
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "winUploadUser.xaml.cs", "uploadUserInfoToDevice()", ex.ToString());
                // Any exception from either upload path, including one rethrown by
                // Upload_SequentialAsync, ends up here. It is logged with its full ToString, the
                // progress bar is closed, and only ex.Message is shown to the user.
                CloseProgressBar(true);
                MainWindow.ShowMessageBox(ex.Message, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 多台设备串行上传
        /// </summary>
        private async Task Upload_SequentialAsync(
            List<AppLib.model.ObjUserInfo> _user,
            List<AppLib.model.DeviceInfo> _device,
            DataTable dTableDevAct,
            DataTable dTableAccess,
            bool is_FP,
            bool is_Face,
            bool is_Card,
            bool is_UserInfo,
            bool is_Photo,
            bool is_Access,
            UpdateProgressBarDelegate updatePbDelegate,
            bool isKeep = false,
            bool isWDMSConnected = false)
        {
            // Starts at 1 because the first report follows the first finished device. With three
            // devices the loop reports 1, 2 and 3, and the Adms block then reports 4.
            int bCount = 1;
            List<AppLib.Data.api.AdmsAreaPersonSet> commandUpload = new List<AppLib.Data.api.AdmsAreaPersonSet>();
            try
            {
                // The pins are built once from all users. Every queued area request holds this
                // same list instance.
                List<string> pins = new List<string>();
                foreach (AppLib.model.ObjUserInfo user in _user)
                {
                    pins.Add(user.sUserID);
                }
                foreach (AppLib.model.DeviceInfo dev in _device)
                {
                    // Devices with CommunicationMode 12 are not contacted in this loop. They only
                    // get a request queued, keyed by their DeviceID as text, and that request is
                    // sent after the loop.
                    if (dev.CommunicationMode == 12)
                    {
                        AppLib.Data.api.AdmsAreaPersonSet setArea = new AppLib.Data.api.AdmsAreaPersonSet()
                        {
                            code = dev.DeviceID.ToString(),
                            pins = pins
                        };
                        commandUpload.Add(setArea);
                    }
                    else
                        await uploadUserInfoToDevices(dev, _user, dTableDevAct, dTableAccess, is_UserInfo, is_FP, is_Card, is_Face,
                            is_Photo, is_Access, isKeep, isWDMSConnected);

                    ShowProgressStatus(updatePbDelegate, bCount);
                    bCount += 1;
                }
                // The Adms upload runs once for all users when WDMS is connected or when at least
                // one mode-12 device was queued.
                if (isWDMSConnected || commandUpload.Count > 0) // 如果包含 WDMS 设备 / Adms 设备，执行 WDMS/Adms 调度
                {
                    await UploadUserToAdms(_user, isKeep, is_UserInfo, is_Card, is_Photo, is_Access, is_FP, is_Face);

                    foreach (var admsAreaPersonSet in commandUpload)
                    {
                        // Turns the queued code back into an int to recover the device, so its
                        // name can be used in the status line.
                        AppLib.model.DeviceInfo deviceInfo = _device.Find(x => x.DeviceID ==
                        AppLib.lib.clsCommon.ToInt(admsAreaPersonSet.code));
                        // A false result is reported as a failed upload for that device. In both
                        // cases the reported count is the full number of users, not a per-device
                        // count.
                        var result = await AppLib.Data.api.ADMSapi.SetAreaPersonByPins(admsAreaPersonSet);
                        if (result)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(deviceInfo.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("upload user successfully: ({0})")
                                .Replace("{0}", _user.Count.ToString()), false, sbText);
                        }
                        else
                        {
                            exportToDevice.ShowCurrentUpdateStatus(deviceInfo.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("upload user failed: ({0})")
                               .Replace("{0}", _user.Count.ToString()), false, sbText);
                        }
                    }
                    // The whole Adms step counts as one extra progress step after the per-device
                    // steps.
                    ShowProgressStatus(updatePbDelegate, bCount);
                    bCount += 1;
                }
            }
            catch
            {
                // Rethrows without changing the exception, so the caller's catch does the logging
                // and shows the message.
                throw;
            }
        }

        /// <summary>
        /// 取得需要新增的人员模板
        /// </summary>
        private List<AdmsTemplateInfo> listAdmsTemplateAdd(List<AdmsTemplateInfo> listAdmsTemplateGet, ObjUserInfo _user, bool isFP)
        {
            // Holds only the templates the user has that listAdmsTemplateGet lacks. The caller
            // gets it even when the scan fails partway.
            List<AdmsTemplateInfo> listAdmsTemplateAdd = new List<AdmsTemplateInfo>();
            try
            {
                bool isHasFPPin = false;
                // When isFP is false nothing is checked and an empty list is returned.
                if (isFP)
                {
                    for (int i = 0; i < _user.objFP10.Count; i++)
                    {
                        // 检查指纹是否存在数据中
                        isHasFPPin = false;
                        // A template counts as present when both its version and its template text
                        // match. One match anywhere in the fetched list is enough, because the
                        // flag is never set back to false inside this scan.
                        foreach (AdmsTemplateInfo template in listAdmsTemplateGet)
                        {
                            if (template.version == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(592950) && template.template.ToString() == _user.objFP10[i].sTmpData)
                            {
                                isHasFPPin = true;
                            }
                        }
                        if (!isHasFPPin)
                        {
                            // A missing fingerprint keeps its finger index as templateNo and uses
                            // index 0.
                            AdmsTemplateInfo fp = new AdmsTemplateInfo()
                            {
                                template = _user.objFP10[i].sTmpData,
                                templateNo = _user.objFP10[i].idwFingerIndex,
                                templateNoIndex = 0,
                                version = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(592958),
                                duress = false
                            };
                            listAdmsTemplateAdd.Add(fp);
                        }
                    }

                    // Bio templates use the same presence test, but with their own version value
                    // and the bio template text.
                    for (int i = 0; i < _user.objBio.Count; i++)
                    {
                        isHasFPPin = false;
                        foreach (AdmsTemplateInfo template in listAdmsTemplateGet)
                        {
                            if (template.version == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(592966) && template.template.ToString() == _user.objBio[i].template)
                            {
                                isHasFPPin = true;
                            }
                        }
                        if (!isHasFPPin)
                        {
                            // Bio entries swap the slots: templateNo is 0 and bio_index goes into
                            // templateNoIndex.
                            AdmsTemplateInfo fp = new AdmsTemplateInfo()
                            {
                                template = _user.objBio[i].template,
                                templateNo = 0,
                                templateNoIndex = _user.objBio[i].bio_index,
                                version = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(592974),
                                duress = false
                            };
                            listAdmsTemplateAdd.Add(fp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // 写入系统日志
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(592982),
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(593048), ex.Message);
            }// 错误跳过
            // If an exception was logged, this returns whatever entries were added before it
            // happened.
            return listAdmsTemplateAdd;
        }
        #endregion
    }
}
