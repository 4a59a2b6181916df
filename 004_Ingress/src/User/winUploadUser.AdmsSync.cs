/*
 * Sends a user's stored fingerprint templates to the ADMS service and removes selected person data
 * from it. DownloadBioTempToAdms reads template rows from the local database, filters them through
 * listAdmsTemplateAdd, posts them and then flags the user as downloaded. DataSynchronization walks
 * a list of users and, depending on its flags, deletes bio templates, the whole person, the card
 * number, photos or access levels. Both methods log exceptions rather than rethrowing them.
 * DeviceSysInfo is a plain holder of device capability flags.
 */
using System;
using System.Data;
using System.Windows;
using System.Collections.Generic;
using System.Threading.Tasks;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.model;
using DevExpress.Xpf.Core;
using AppLib.Data.api;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DXWindow
    {
#pragma warning disable
        private delegate void SetValueDelegate(DependencyProperty dp, object value);
        private delegate void ShowMessageDelegate(string sMessage);
#pragma warning restore

        /// <summary>
        /// Returns true when nothing is left to send, the API's answer when something was sent, and
        /// false on any exception. For example, if the query returns two rows but
        /// listAdmsTemplateAdd keeps none, no API call is made and the result is true.
        /// </summary>
        private async Task<bool> DownloadBioTempToAdms(ObjUserInfo objUser, string sIdAdms, bool is_Fp)
        {
            try
            {
                string sFinger = string.Empty;
                string sFaceData = string.Empty;

                List<AdmsTemplateInfo> ListTempInfo = new List<AdmsTemplateInfo>();

                List<AdmsTemplateInfo> lstFingerPrint = new List<AdmsTemplateInfo>();

                // Single quotes in the id are doubled so that the value stays a string literal.
                // Only rows for finger ids 0 and 2 are read, and each row's finger id fills both
                // templateNo and templateNoIndex.
                using (DataTable dt = clsCommon.SQLDataTable_Awdms("SELECT ft_data, ft_finger_id, person_id, ft_dur_flag, ft_template_version " +
                        $"FROM T_FINGER_TEMPLATE WHERE person_id = '{sIdAdms?.Replace("'", "''")}' AND ft_finger_id IN (0,2)"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ListTempInfo.Add(new AdmsTemplateInfo
                        {
                            id = dr["person_id"].ToString(),
                            template = dr["ft_data"].ToString(),
                            templateNo = clsCommon.ToInt(dr["ft_finger_id"]),
                            templateNoIndex = clsCommon.ToInt(dr["ft_finger_id"]),
                            version = dr["ft_template_version"].ToString(),
                            duress = clsCommon.ToBoolean(dr["ft_dur_flag"])
                        });
                    }
                }

                // The filtered list, not the raw rows, decides whether an upload happens at all.
                lstFingerPrint = listAdmsTemplateAdd(ListTempInfo, objUser, is_Fp);

                if (lstFingerPrint.Count > 0)
                {
                    AdmsBioTemplate admsBio = new AdmsBioTemplate
                    {
                        personId = sIdAdms,
                        fpList = lstFingerPrint
                    };

                    bool isUpdate = await ADMSapi.AddPersonBioTemplate(admsBio);

                    if (isUpdate)
                    {
                        // The flag is written only after the service reports success, so a failed
                        // upload leaves DOWNLOAD_USER_TO_DEVICE as it was.
                        clsCommon.SQLUpdateCommand_Awdms("UPDATE BASE_USER SET DOWNLOAD_USER_TO_DEVICE = 1 WHERE PERSON_ID = '" + sIdAdms?.Replace("'", "''") + "'");
                    }

                    return isUpdate;
                }
                else return true;
            }
            catch (Exception _ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DownloadBioTempToAdms", System.Reflection.MethodBase.GetCurrentMethod().Name, _ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A single try surrounds the whole loop, so an exception for one user stops processing of
        /// every later user in the list and is only logged.
        /// </summary>
        private async Task DataSynchronization(List<AppLib.model.ObjUserInfo> _user,
            bool is_UserInfo, bool is_Card, bool is_Photo, bool is_Access, bool is_Fp, bool is_Face)
        {
            try
            {
                foreach (ObjUserInfo objUser in _user)
                {
                    var sUserId = objUser.sUserID;
                    var sIdAdms = objUser.sIdAdms;

                    if (is_Fp)
                    {
                        // Bio records are looked up by the ADMS id, while the person calls below
                        // use sUserId.
                        using (DataTable dtBio = clsCommon.SQLDataTable_Awdms("SELECT bio_id FROM T_ADMS_BIO_TEMPLATE "
                                + "WHERE RESOURCE_ID = '" + sIdAdms?.Replace("'", "''") + "'"))
                        {
                            foreach (DataRow dr in dtBio.Rows)
                            {
                                await ADMSapi.DeletePersonBioTemplate(dr["bio_id"].ToString());
                            }
                        }
                    }

                    // When is_UserInfo is set, the person is deleted outright and the card, face
                    // and access flags are not applied to that user.
                    if (is_UserInfo) await ADMSapi.DeletePerson(sUserId);
                    else
                    {
                        AdmsPerson admsPerson = await ADMSapi.GetPerson(sUserId);

                        // The card is cleared by re-adding the fetched person with an empty cardNo
                        // rather than by a separate delete call.
                        if (is_Card)
                        {
                            admsPerson.cardNo = "";
                            await ADMSapi.AddPerson(admsPerson);
                        }

                        if (is_Face)
                        {
                            await ADMSapi.DeletePersonPhoto(sUserId);
                            await ADMSapi.DeletePersonCropFacePhoto(sUserId);
                        }

                        if (is_Access)
                        {
                            // Access levels are removed only when the fetched person has a
                            // non-blank accLevelIds value, which is passed on unchanged.
                            if (!string.IsNullOrWhiteSpace(admsPerson.accLevelIds))
                                await ADMSapi.DeletePersonAccLevel(sIdAdms, admsPerson.accLevelIds);
                        }
                    }
                }
            }
            catch (Exception _ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DataSynchronization", System.Reflection.MethodBase.GetCurrentMethod().Name, _ex.Message);
            }
        }
    }

    /// <summary>
    /// Each capability flag starts as false until a caller sets it.
    /// </summary>
    public class DeviceSysInfo
    {
        public bool isColorScreen { get; set; } = false;
        public bool isFMMDevice { get; set; } = false;
        public bool isSupportFace { get; set; } = false;
        public bool isSupportCard { get; set; } = false;
        public bool isCardOnly { get; set; } = false;
        public bool isSupportAG99 { get; set; } = false;
        public bool isFPVer10 { get; set; } = false;
    }
}
