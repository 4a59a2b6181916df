using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AppLib.Data.api;
using AppLib.lib;
using AppLib.model;
using Newtonsoft.Json;

namespace Ingress.User
{
    /// <summary>Members that winUploadUser's pieces call and that none of them holds.</summary>
    public partial class winUploadUser
    {
        /// <summary>Enables or disables the window's buttons and the export panel while an upload runs.</summary>
        private void LockUnlockForm(bool isEnabled)
        {
            btnUpload.IsEnabled = isEnabled;
            btnAddToScheduler.IsEnabled = isEnabled;
            btnCancel.IsEnabled = isEnabled;
            exportToDevice.IsEnabled = isEnabled;
        }

        /// <summary>Shows that an upload runs: the wait cursor over the window.</summary>
        private void BeginProgressBar()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>Ends the upload's wait cursor; with <paramref name="isUnlockForm"/> the window takes input again.</summary>
        private void CloseProgressBar(bool isUnlockForm)
        {
            Mouse.OverrideCursor = null;
            if (isUnlockForm) LockUnlockForm(true);
        }

        /// <summary>
        /// Removes from the ADMS server, for each user it knows, the kinds of data that are about to
        /// be sent again (photo, access levels, fingerprint and face templates).
        /// </summary>
        private async Task PushClearUserinfo(List<ObjUserInfo> _user, bool is_UserInfo, bool is_Card, bool is_Photo, bool is_Access, bool is_Fp, bool is_Face)
        {
            foreach (ObjUserInfo user in _user)
            {
                AdmsPerson person = await ADMSapi.GetPerson(user.sUserID);
                if (person == null) continue;
                if (is_Photo) await ADMSapi.DeletePersonPhoto(user.sUserID);
                if (is_Access && !string.IsNullOrEmpty(person.accLevelIds)) await ADMSapi.DeletePersonAccLevel(person.id, person.accLevelIds);
                if (is_Fp || is_Face) await ADMSapi.DeletePersonBioTemplate(person.id, user.sUserID);
            }
        }

        /// <summary>
        /// Sends the users to the ADMS server (UploadUserToAdms) and fills the per-kind counters that
        /// DistributeUserInfo reports: records sent (succeeded and failed) and records accepted.
        /// </summary>
        private async Task AdmsUser(List<ObjUserInfo> _user, bool isKeep, bool is_UserInfo, bool is_Card, bool is_Photo, bool is_Access, bool is_Fp, bool is_Face)
        {
            tgUsers = tgCard = tgPhotos = tgFingers = tgFaces = tgAccess = 0;
            tsAccess = tsgCard = tsgPhotos = tsFingers = tsFaces = tuUsers = 0;
            await UploadUserToAdms(_user, isKeep, is_UserInfo, is_Card, is_Photo, is_Access, is_Fp, is_Face);
            iSuccessUser = tuUsers + tgUsers; iSuccessUserFpSucceed = tuUsers;
            iSuccessCard = tsgCard + tgCard; iSuccessCardSucceed = tsgCard;
            iSuccessPhoto = tsgPhotos + tgPhotos; iSuccessPhotoSucceed = tsgPhotos;
            iSuccessAccess = tsAccess + tgAccess; iSuccessAccessSucceed = tsAccess;
            iSuccessFp = tsFingers + tgFingers; iSuccessFpSucceed = tsFingers;
            iSuccessFace = tsFaces + tgFaces; iSuccessFaceSucceed = tsFaces;
        }

        /// <summary>
        /// Sends one batch of users as JSON to the terminal's web service (its address, the ADMS
        /// port): their details, cards and fingerprint templates as chosen; a failure is logged.
        /// </summary>
        private void ExportJson(List<ObjUserInfo> _user, DeviceInfo objDevice, bool is_keepData, bool is_UserInfo, bool is_Card, bool is_FP)
        {
            var users = _user.Select(u => new
            {
                pin = u.sUserID,
                name = is_UserInfo ? u.sUsername : null,
                password = is_UserInfo ? u.sPassword : null,
                privilege = is_UserInfo ? (int?)u.iPrivilege : null,
                card = is_Card ? u.sCardNo : null,
                fingerprints = is_FP && u.FP != null ? u.FP.Select(t => t.sTemplate_base64).ToList() : null,
                keep = is_keepData
            }).ToList();
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    string url = "http://" + objDevice.IP + ":" + AppLib.IngressLib.SystemSettings.ADMS_PORT + "/api/user";
                    HttpResponseMessage response = client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(users), Encoding.UTF8, "application/json")).GetAwaiter().GetResult();
                    response.EnsureSuccessStatusCode();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, GetType().Name, "ExportJson", ex.ToString());
            }
        }
    }
}
