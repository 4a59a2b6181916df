/*
 * Re-registers a person on the ADMS server under the pin held in UserID_New, taking the old pin
 * from obj.sUserID. When the server returns the old person with an id, its fingerprint templates
 * and area memberships are read and the person is deleted. It is then recreated under the new pin
 * with the same details, templates and areas. When the returned person has no id, a new server
 * person is built from local user, photo and fingerprint records instead. Either way the local
 * database is updated with the server-assigned id. When the server returns no person at all,
 * nothing is changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using AppLib.model;
using DevExpress.Xpf.Editors;
using System.Windows.Forms;
using AppLib.Data.api;
using System.Web.Script.Serialization;
using System.Threading.Tasks;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winChangeUserID.xaml
    /// </summary>
    public partial class winChangeUserID : DevExpress.Xpf.Core.DXWindow
    {
        private delegate void SetDependencyValueDelegate(System.Windows.DependencyProperty dp, object value);

        /// <summary>
        /// Moves a person from obj.sUserID to the pin in UserID_New. When the server already holds
        /// the old person, it is deleted and recreated under the new pin. Otherwise a new person is
        /// built from local records. dtFP10 supplies the fingerprints for the new-person branch
        /// only.
        /// </summary>
        private async Task UpdateAdmsUserIdAsync(ObjUserInfo obj, DataTable dtFP10)
        {
            AdmsPerson admsPerson = new AdmsPerson();
            string sId = string.Empty;

            // Device rows supplying the AreaCode column that is queried and the TerminalCode
            // column that is recorded for each match.
            DataTable dt = AppLib.Data.Function.GetAllAwdms_DeviceAtt();

            // A null result ends the method without any server or local change.
            AdmsPerson admsPersonold = await ADMSapi.GetPerson(obj.sUserID);
            if (admsPersonold != null)
            {
                if (admsPersonold.id != null)
                {

                    List<string> areaCodes = new List<string>();
                    // Each device row costs one server call. For example, with rows A and B where
                    // only A's area lists the old pin, areaCodes ends up holding only A's
                    // TerminalCode.
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        AdmsAreaPersonPins admsAreaPersonPins = await ADMSapi.GetAreaPersonPinsByCode(dt.Rows[i]["AreaCode"].ToString());
                        int ip = Array.IndexOf<string>(admsAreaPersonPins.pins, obj.sUserID);
                        if (ip > -1)
                        {
                            areaCodes.Add(dt.Rows[i]["TerminalCode"].ToString());
                        }
                        admsAreaPersonPins = null;
                    }


                    // Templates are read before the person is deleted, so that the same fpList can
                    // be sent again under the new person id further down.
                    AdmsBioTemplate admsBioTemplateTemp = await ADMSapi.GetPersonBioTemplate(admsPersonold.id);
                    if (admsBioTemplateTemp != null)
                    {
                        //Delete Fingerprint
                        foreach (AdmsTemplateInfo templateInfo in admsBioTemplateTemp.fpList)
                        {
                            // Each template is removed by its own id before the person itself is
                            // deleted.
                            await ADMSapi.DeletePersonBioTemplate(templateInfo.id);
                        }
                    }

                    // Deletion is by the old pin. From here on the old person exists only in
                    // admsPersonold and the collected lists.
                    await ADMSapi.DeletePerson(obj.sUserID);

                    // Null strings from the old record become empty strings. The companyId is
                    // carried over unchanged.
                    admsPerson = new AdmsPerson()
                    {
                        pin = UserID_New,
                        companyId = admsPersonold.companyId,                                                 
                        name = (admsPersonold.name ?? String.Empty).ToString(),
                        cardNo = (admsPersonold.cardNo ?? String.Empty).ToString(),
                        personPhoto = (admsPersonold.personPhoto ?? String.Empty).ToString(),
                        personPwd = (admsPersonold.personPwd ?? String.Empty).ToString(),
                        accLevelIds = (admsPersonold.accLevelIds ?? String.Empty).ToString()
                    };

                    // AddPerson returns the new server id. An empty result skips the local id
                    // update and the privilege call, but the later template and area steps still
                    // run with that empty id.
                    sId = await ADMSapi.AddPerson(admsPerson);
                    if (sId != String.Empty)
                    {
                        AppLib.Data.Function.User_UpdateIdAdms(UserID_New, admsPerson.name, sId, "");

                        // A privilege of 0 sends nothing. Any other value is sent as its string
                        // form.
                        if (obj.iPrivilege != 0)
                        {
                            ADMSapi.SetPersonPrivilege(sId, obj.iPrivilege.ToString());
                        }
                    }
                    // Local template rows are re-keyed from the old pin to the new pin whatever
                    // AddPerson returned.
                    AppLib.Data.Function.User_UpdateBioTemplateUserID(UserID_New, obj.sUserID);
                    // The templates read before deletion are re-attached, unchanged, to the newly
                    // created person.
                    if (admsBioTemplateTemp != null && admsBioTemplateTemp.fpList.Count > 0)
                    {
                        AdmsBioTemplate admsBioTemplate = new AdmsBioTemplate()
                        {
                            personId = sId,
                            fpList = admsBioTemplateTemp.fpList
                        };
                        await ADMSapi.AddPersonBioTemplate(admsBioTemplate);

                    }
                    // The new pin is added to every terminal code where the old pin was found,
                    // restoring the old area memberships.
                    foreach (string item in areaCodes)
                    {
                        AdmsAreaPersonSet adap = new AdmsAreaPersonSet() { code = item, pins = new List<string> { UserID_New } };
                        await ADMSapi.SetAreaPersonByPins(adap);
                    }
                }
                else
                {
                    // Reached when the server returned a person without an id. If several local
                    // rows match, the last one's values win. If none match, obj keeps its current
                    // card, group and password.
                    using (DataTable dtUser = AppLib.Data.Function.User_GetUserInfo_UserList(UserID_New))
                    {
                        foreach (DataRow dr in dtUser.Rows)
                        {
                            obj.sCardNo = dr["CardNumber"].ToString();
                            obj.sAccGroup = dr["AccGrpsID"].ToString();
                            obj.sPassword = dr["Password"].ToString();
                        }
                    }
                    string accessLevelIds = await AppLib.Data.Function.User_GetAWDMSAccessLevelIds();
                    // Maps the local access group onto one ADMS access level id chosen from the
                    // full list fetched just before.
                    string accessLevelId = AppLib.Data.Function.User_GetAWDMSAccessLevelIdByAccessID(obj.sAccGroup, accessLevelIds);

                    using (DataTable dtFP = AppLib.Data.Function.User_GetBioTemplate(UserID_New))
                    {
                        string photo = string.Empty;
                        // A row with BiometricTypeID 3 carries the photo. The first match is used,
                        // and the photo stays empty when there is none.
                        DataRow[] foundPhoto = dtFP.Select("BiometricTypeID = 3 AND EndUserID =" + UserID_New + "");
                        if (foundPhoto.Any()) photo = foundPhoto[0]["PhotoImageASCII"].ToString();

                        admsPerson = new AdmsPerson()
                        {
                            pin = UserID_New,
                            companyId = ADMSapi.CompanyId,
                            name = obj.sUsername,
                            cardNo = obj.sCardNo,
                            personPhoto = photo,
                            personPwd = obj.sPassword,
                            accLevelIds = accessLevelId
                        };

                        // Unlike the other branch, the returned id is stored locally without
                        // checking for an empty result.
                        sId = await ADMSapi.AddPerson(admsPerson);
                        AppLib.Data.Function.User_UpdateIdAdms(UserID_New, admsPerson.name, sId, "");


                        List<AdmsTemplateInfo> fpList = new List<AdmsTemplateInfo>();

                        // Templates from dtFP10 keep their FPID10Index as templateNo, with
                        // templateNoIndex fixed at 0.
                        foreach (DataRow dr in dtFP10.Rows)
                        {
                            AdmsTemplateInfo templateInfo = new AdmsTemplateInfo()
                            {
                                template = dr["FPTemplateData_30"].ToString(),
                                templateNo = AppLib.lib.clsCommon.ToInt(dr["FPID10Index"]),
                                templateNoIndex = 0,
                                version = "UNKNOWN",
                                duress = false
                            };

                            fpList.Add(templateInfo);

                        }


                        //FP11-20
                        DataRow[] foundFP1 = dtFP.Select("(FPSensorID =11 OR  FPSensorID =12 OR  FPSensorID =13 OR  FPSensorID =14 OR  FPSensorID =15 OR  FPSensorID =16 OR  FPSensorID =17 OR  FPSensorID =18 OR  FPSensorID =19 OR  FPSensorID =20)  AND EndUserID =" + UserID_New + "");
                        // Rows for sensors 11 to 20 are numbered the other way round: templateNo
                        // is 0 and templateNoIndex is the sensor id. For example, sensor 14 gives
                        // templateNoIndex 14.
                        if (foundFP1.Length > 0)
                        {
                            for (int i = 0; i < foundFP1.Length; i++)
                            {
                                AdmsTemplateInfo templateInfo1 = new AdmsTemplateInfo()
                                {
                                    template = foundFP1[i]["FPTemplateData_30"].ToString(),
                                    templateNo = 0,
                                    templateNoIndex = AppLib.lib.clsCommon.ToInt(foundFP1[i]["FPSensorID"]),
                                    version = "UNKNOWN",
                                    duress = false
                                };

                                fpList.Add(templateInfo1);

                            }
                        }

                        // The upload is skipped when neither source yielded a template.
                        if (fpList.Count > 0)
                        {
                            AdmsBioTemplate admsBioTemplate = new AdmsBioTemplate()
                            {
                                personId = sId,
                                fpList = fpList
                            };


                            bool r = await ADMSapi.AddPersonBioTemplate(admsBioTemplate);
                            // Only a successful upload marks the users as sent to the device and
                            // stores the server id. Quotes in the id are doubled before it goes
                            // into the SQL text.
                            if (r == true)
                            {
                                AppLib.lib.clsCommon.SQLUpdateCommand_Awdms("UPDATE  T_User SET Awdms_FlagSentToDevice=1,Awdms_UserID='" + (sId ?? string.Empty).Replace("'", "''") + "' " +
                                                                                "WHERE Ingress2017_EndUsers.ActivationFlag>=0");
                            }
                        }
                    }
                }
            }
        }
    }
}
