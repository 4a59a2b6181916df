/*
 * Removes selected people's data either from devices through the ADMS API or, when the device
 * option is off, through UserInfoRemoveFromPulse. The option boxes on the window decide which
 * steps run. DoDelete validates the choices, reads the selected rows, asks for confirmation and
 * locks the window before handing the rows to UserInfoRemoveFromDevice. That method fetches each
 * person by pin and runs the chosen steps in a fixed order. Each failed step adds one to the
 * shared deleteFailCount field and is reported through ShowCurrentUpdateStatus, and the loop then
 * moves on to the next step or person.
 */
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice.xaml
    /// </summary>
    public partial class DeleteFromDevice : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Returns true only when the WDMS test call succeeds; it returns false when the call is
        /// skipped or when any exception occurs, since the catch swallows it.
        /// </summary>
        private async Task<bool> TestWdmsConnectionAsync()
        {
            try
            {
                // The negated AND means the test is skipped only when domain URL, username and
                // password are all empty, so one non-empty setting is enough to attempt it.
                if (!(MainWindow.gWdmsDomainUrl.Equals(string.Empty) &&
                     MainWindow.gWdmsUsername.Equals(string.Empty) &&
                     MainWindow.gWdmsPassword.Equals(string.Empty)))
                {
                    var wdmsResult = await WDMSapi.TestingConnectionAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl);
                    if (wdmsResult)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Click handler for the whole delete flow. It returns without locking the window when the
        /// server configuration check reports a change, no option box is ticked, no rows are
        /// selected or the user does not confirm.
        /// </summary>
        public async void DoDelete(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // With all five option boxes unticked there is nothing to remove, so a message is
                // shown and no rows are read.
                if (chkCardID.IsChecked == false && chkFaceID.IsChecked == false && chkFingerprint.IsChecked == false && chkUserInfo.IsChecked == false && chkAccessGroup.IsChecked == false)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("系统与服务器未建立联机，请检查网路并尝试再次删除。"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // GetUserRemove supplies the selected people; UserInfoRemoveFromDevice later reads
                // the INGRESS_PERSON_ID column from each row.
                DataTable dtUserRemove = GetUserRemove();

                if (dtUserRemove.Rows.Count == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("请选择至少一笔人员资料！"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("您确定要删除选定人员的资料吗？"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }

                // The window is locked before any removal starts. After the device path it is not
                // unlocked here, because the final check unlocks only when chkDelete is unticked.
                SetLock(false);

                if (chkDelete.IsChecked == true)
                {
                    // Each step flag follows its option box, and strError stays null.
                    await UserInfoRemoveFromDevice(dtUserRemove, chkUserInfo.IsChecked == true, chkFingerprint.IsChecked == true, chkFaceID.IsChecked == true, chkCardID.IsChecked == true, chkAccessGroup.IsChecked == true);
                }
                else
                {
                    // Without the device option, rows are removed through UserInfoRemoveFromPulse.
                    // The department view is then reloaded using the first element of the selected
                    // tree node's Tag, and the grid is refreshed before the completion message.
                    UserInfoRemoveFromPulse(dtUserRemove);

                    UserManagement obj = new UserManagement();
                    obj.StoreDepartmentDetailsCallPanel(((object[])MainWindow.selectedNode.Tag)[0].ToString());

                    PopulateGridView();

                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("删除完成。"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                    obj = null;
                }
                dtUserRemove = null;
            }
            catch (Exception ex)
            {
                // Errors are logged with the full exception text and no message box; control still
                // falls through to the unlock check below.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DoDelete", "尝试从装置/pulse平台中删除人员时发生问题，请重试。", ex.ToString());
            }

            if (chkDelete.IsChecked == false)
                SetLock(true);
        }

        /// <summary>
        /// Processes rows one at a time in table order. Any exception logs ex.Message and returns
        /// false, leaving later rows untouched. True means only that the loop finished; failed
        /// steps show up solely in deleteFailCount.
        /// </summary>
        private async Task<bool> UserInfoRemoveFromDevice(DataTable dtUserRemove, bool IsChecked_userinfo = true, bool IsChecked_fingerprint = true, bool IsChecked_face = true, bool IsChecked_card = true, bool IsChecked_access = true, StringBuilder strError = null)
        {
            try
            {
                AdmsPerson personInfo = new AdmsPerson();
                string pin = string.Empty;

                foreach (DataRow dr in dtUserRemove.Rows)
                {
                    pin = dr["INGRESS_PERSON_ID"].ToString();
                    // A person that ADMS returns as null is skipped with no status message and no
                    // added failure.
                    personInfo = await ADMSapi.GetPerson(pin);

                    if (personInfo == null)
                        continue;

                    // Full user removal deletes the templates and then the person, and the
                    // continue skips the card, access, template and photo steps, so those flags
                    // have no effect for this row.
                    if (IsChecked_userinfo)
                    {
                        await RemoveUserFromDeviceAsync(pin, personInfo.id, IsChecked_fingerprint, IsChecked_face, strError);

                        if (await ADMSapi.DeletePerson(pin))
                            ShowCurrentUpdateStatus("人员删除", clsFuncs.PopulateMultilangual("人员 {0} 已成功删除。").Replace("{0}", pin), false, strError);
                        else
                        {
                            deleteFailCount += 1;
                            ShowCurrentUpdateStatus("人员删除", clsFuncs.PopulateMultilangual("人员 {0} 删除失败。\n系统将继续删除剩余的人员资料。").Replace("{0}", pin), false, strError);
                        }

                        continue;
                    }
                    else if (IsChecked_card)
                    {
                        // Card removal resends the person with an empty cardNo through AddPerson,
                        // and a non-blank result counts as success. This branch runs only when
                        // user info is unticked.
                        AdmsPerson CardInfo = new AdmsPerson()
                        {
                            companyId = ADMSapi.CompanyId,
                            pin = pin,
                            cardNo = string.Empty,
                        };

                        string result = await ADMSapi.AddPerson(CardInfo);
                        if (!string.IsNullOrWhiteSpace(result))
                            ShowCurrentUpdateStatus("人员资料卡片更新", clsFuncs.PopulateMultilangual("人员 {0} 资料卡片已成功删除。").Replace("{0}", pin), false, strError);
                        else
                        {
                            // Example: a person whose card update fails and whose photo delete
                            // fails adds 2 to deleteFailCount, and the access and template steps
                            // still run in between.
                            deleteFailCount += 1;
                            ShowCurrentUpdateStatus("人员资料卡片更新", clsFuncs.PopulateMultilangual("人员 {0} 资料卡片删除失败。\n系统将继续删除剩余的人员资料。").Replace("{0}", pin), false, strError);
                        }
                        CardInfo = null;
                        result = null;
                    }

                    if (IsChecked_access)
                    {
                        var accessResult = false;
                        // A blank accLevelIds counts as success without a call, so a person with
                        // no access levels never adds a failure here.
                        if (string.IsNullOrWhiteSpace(personInfo.accLevelIds))
                            accessResult = true;
                        else
                            accessResult = await ADMSapi.DeletePersonAccLevel(personInfo.id, personInfo.accLevelIds);

                        if (accessResult)
                            ShowCurrentUpdateStatus("权限删除", clsFuncs.PopulateMultilangual("人员 {0} 权限已成功删除。").Replace("{0}", pin), false, strError);
                        else
                        {
                            deleteFailCount += 1;
                            ShowCurrentUpdateStatus("权限删除", clsFuncs.PopulateMultilangual("人员 {0} 权限删除失败。\n系统将继续删除剩余的人员资料。").Replace("{0}", pin), false, strError);
                        }

                    }

                    // Templates are removed here only when the fingerprint or face option was chosen.
                    if (IsChecked_fingerprint || IsChecked_face)
                        await RemoveUserFromDeviceAsync(pin, personInfo.id, IsChecked_fingerprint, IsChecked_face, strError);

                    if (IsChecked_face)
                    {
                        // Both the photo and the cropped face photo must be deleted for success.
                        // Both calls always run, and either one failing adds a single failure.
                        var isPhotoRemoved = await ADMSapi.DeletePersonPhoto(pin);
                        var isCropPhotoRemoved = await ADMSapi.DeletePersonCropFacePhoto(pin);

                        if (isPhotoRemoved && isCropPhotoRemoved)
                            ShowCurrentUpdateStatus("照片删除", clsFuncs.PopulateMultilangual("人员 {0} 照片已成功删除。").Replace("{0}", pin), false, strError);
                        else
                        {
                            deleteFailCount += 1;
                            ShowCurrentUpdateStatus("照片删除", clsFuncs.PopulateMultilangual("人员 {0} 照片删除失败。\n系统将继续删除剩余的人员资料。").Replace("{0}", pin), false, strError);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UserInfoRemoveFromDevice", "尝试从ADMS中删除装置上人员时发生问题，请重试！", ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the bio templates for one person, using the ADMS id and the pin, and reports
        /// success or counts a failure. Exceptions are logged and give false, and the callers in
        /// this file do not use the result.
        /// </summary>
        private async Task<bool> RemoveUserFromDeviceAsync(string sUserID, string sPersonId, bool IsChecked_fingerprint, bool IsChecked_face, StringBuilder strError = null)
        {
            try
            {
                if (await ADMSapi.DeletePersonBioTemplate(sPersonId, sUserID))
                    ShowCurrentUpdateStatus("生物模板删除", clsFuncs.PopulateMultilangual("人员 {0} 生物模板已成功删除。").Replace("{0}", sUserID), false, strError);
                else
                {
                    deleteFailCount += 1;
                    ShowCurrentUpdateStatus("生物模板删除", clsFuncs.PopulateMultilangual("人员 {0} 生物模板删除失败。\n系统将继续删除剩余的人员资料。").Replace("{0}", sUserID), false, strError);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "RemoveUserFromDeviceAsync", "尝试从ADMS中删除装置上人员时发生问题，请重试！", ex.Message);
                return false;
            }
            return true;
        }
    }
}
