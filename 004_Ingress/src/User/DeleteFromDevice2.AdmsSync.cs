/*
 * Loads people from the ADMS service into the form's deletion table, then removes the selected
 * people, or parts of their data, from ADMS. GetUserList fetches every person, optionally keeps
 * only those the current role may view, adds names from the local SQL user table, and fills the
 * shared dtUserDel field. SyncRemoveUserInfoToDevice walks the selected rows. For each PIN it
 * deletes the whole person, or only the card, access levels, templates and photos that the flags
 * ask for. Each step is reported through ShowCurrentUpdateStatus, and each failure adds to
 * iFailCount.
 */
using AppLib;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice2.xaml
    /// </summary>
    public partial class DeleteFromDevice2 : DXWindow
    {
        /// <summary>
        /// Always returns the dtUserDel field, which InitUserDelTable resets first. A null or empty
        /// person list therefore yields the table as reset. An exception yields whatever rows were
        /// added before it.
        /// </summary>
        private async Task<DataTable> GetUserList()
        {
            try
            {
                List<AdmsPerson> lPeople = new List<AdmsPerson>();
                DataTable dtUserRemove = new DataTable();

                InitUserDelTable();
                lPeople = await ADMSapi.GetAllPerson();
                if (lPeople != null)
                {
                    if (lPeople.Count > 0)
                    {
                        using (DataTable dtUserAll = clsSQL.User_GetFullName())
                        {
                            // The role filter applies only when the department role differs from
                            // its default while the door-group role keeps its default. In every
                            // other case dtUserRemove stays an empty table and is never consulted.
                            if (SystemSettings.UserRoleDepartment != DEF_ROLE_DEPARTMENT && SystemSettings.UserRoleDoorGroup == DEF_ROLE_DOORGROUP)
                            {
                                // Only display data that role has the right to view
                                dtUserRemove = clsSQL.User_GetUser_TreeViewItem();
                            }

                            string sPin = string.Empty;
                            int iIndexUser = 1;
                            foreach (AdmsPerson aPerson in lPeople)
                            {
                                sPin = aPerson.pin;
                                if (SystemSettings.UserRoleDepartment != DEF_ROLE_DEPARTMENT && SystemSettings.UserRoleDoorGroup == DEF_ROLE_DOORGROUP)
                                {
                                    // The PIN goes into the filter expression unquoted, so it is
                                    // read as a literal rather than a string. A person with no
                                    // matching visible row is skipped before iIndexUser advances.
                                    DataRow[] dtUserResult = dtUserRemove.Select("HIDDEN_ID=" + sPin + "");
                                    if (dtUserResult.Length == 0)
                                    {
                                        continue;
                                    }
                                }

                                // NewRow only takes the table's schema. The row becomes part of
                                // dtUserDel only through Rows.Add below, so rejected PINs never
                                // show.
                                DataRow newRow = dtUserDel.NewRow();
                                {
                                    newRow["IS_CHECK"] = false;
                                    newRow["NO"] = iIndexUser;
                                    newRow["HIDDEN_ID"] = sPin;
                                    newRow["HIDDEN_ID_ADMS"] = aPerson.id;
                                    newRow["ACCLEVEL_IDS"] = aPerson.accLevelIds;
                                    newRow["HIDDEN_DEV_STATUS"] = 0;
                                }

                                // The lookup column name comes from
                                // SystemSettings.UserIDNumber_Name, and here the PIN is quoted as
                                // a string. If no local user matches, NAME and COL4 are left blank
                                // rather than skipping the person.
                                DataRow[] drUser = dtUserAll.Select("" + SystemSettings.UserIDNumber_Name + "='" + sPin + "'");

                                if (drUser.Length > 0)
                                {
                                    newRow["NAME"] = drUser[0]["FULL_NAME"].ToString();
                                    newRow["COL4"] = drUser[0]["COL4"].ToString();
                                }
                                else
                                {
                                    newRow["NAME"] = string.Empty;
                                    newRow["COL4"] = string.Empty;
                                }

                                // Format 1 accepts any PIN. Any other format accepts only
                                // digit-only PINs and sets a warning flag for the rest. iIndexUser
                                // still advances for rejected PINs, so NO can have gaps. For
                                // example, PINs "12", "A3" and "15" give rows numbered 1 and 3.
                                if (SystemSettings.UserIDFormat == 1)
                                    dtUserDel.Rows.Add(newRow);
                                else
                                {
                                    if (clsCommon.String_IsDigitsOnly(sPin))
                                        dtUserDel.Rows.Add(newRow);
                                    else
                                        isWarningHasDateFormatiInvalid = true;
                                }

                                iIndexUser++;
                            }
                        }

                        // The loaded-successfully status appears only when ADMS returned at least
                        // one person, even if every one of them was then filtered out.
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("LNG_DELETE_FROM_DEVICE_V2_USER_LOADED_SUCCESSFUL"), false, sb);
                    }
                }
                return dtUserDel;
            }
            catch (Exception ex)
            {
                // The full exception text, stack included, is logged here, unlike the other two
                // methods, which log only the message.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, strErrLogUserList, "DeleteFromDevice2.GetUserList", ex.ToString());
                return dtUserDel;
            }
        }

        /// <summary>
        /// Only the HIDDEN_ID column of each row is read. The result is false only when an
        /// exception stops the loop, which also leaves the remaining rows unprocessed. Failures of
        /// individual steps just raise iFailCount, and the method still returns true.
        /// </summary>
        private async Task<bool> SyncRemoveUserInfoToDevice(DataTable dtUserRemove, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool IsChecked_access)
        {
            try
            {
                AdmsPerson admsPerson = new AdmsPerson();
                string personPIN = string.Empty;

                foreach (DataRow drItem in dtUserRemove.Rows)
                {
                    personPIN = drItem["HIDDEN_ID"].ToString();

                    admsPerson = await ADMSapi.GetPerson(personPIN);
                    // A PIN that ADMS no longer knows is skipped silently, with no status message
                    // and no failure counted.
                    if (admsPerson == null) continue;

                    //Remove user from push setting to devices
                    if (IsChecked_userinfo)
                    {
                        // Biometric templates are removed before the person is deleted. The result
                        // of that removal is not checked. The continue below skips the card,
                        // access and photo steps, which have no meaning once the person is gone.
                        await SyncRemoveUserInfoBioToDevice(personPIN, admsPerson.id, IsChecked_fingerprint, IsChecked_face);

                        //Then delete person
                        bool bPersonDeleted = await ADMSapi.DeletePerson(personPIN);
                        if (bPersonDeleted)
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_ID").Replace("[?msg]", personPIN), false, sb);
                        else
                        {
                            iFailCount++;
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_NOT_EXIST_ID").Replace("[?msg]", personPIN), false, sb);
                        }
                        continue;
                    }

                    // Clearing the card re-submits the person through AddPerson with an empty card
                    // number. Any non-blank string returned counts as success.
                    if (IsChecked_card)
                    {
                        //Remove card from push setting to devices
                        AdmsPerson admsPersonForRemove = new AdmsPerson()
                        {
                            companyId = ADMSapi.CompanyId,
                            pin = personPIN,
                            cardNo = string.Empty,
                        };

                        string strCardNo = await ADMSapi.AddPerson(admsPersonForRemove);
                        if (!string.IsNullOrWhiteSpace(strCardNo))
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_CARD_REMOVE_ID").Replace("[?msg]", personPIN), false, sb);
                        else
                        {
                            iFailCount++;
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_CARD_REMOVE_NOT_EXIST_ID").Replace("[?msg]", personPIN), false, sb);
                        }
                    }

                    if (IsChecked_access)
                    {
                        bool b = false;
                        // A person without access levels counts as already cleared, so no service
                        // call is made and no failure is counted.
                        if (string.IsNullOrWhiteSpace(admsPerson.accLevelIds))
                        {
                            b = true;
                        }
                        else
                        {
                            b = await ADMSapi.DeletePersonAccLevel(admsPerson.id, admsPerson.accLevelIds);
                        }

                        if (b)
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_ACCESS_REMOVE_ID").Replace("[?msg]", personPIN), false, sb);
                        else
                        {
                            iFailCount++;
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_ACCESS_REMOVE_NOT_EXIST_ID").Replace("[?msg]", personPIN), false, sb);
                        }
                    }

                    // This runs for every person who reaches this point, whichever flags are set.
                    // With neither fingerprint nor face checked, it fetches the templates but
                    // removes nothing.
                    await SyncRemoveUserInfoBioToDevice(personPIN, admsPerson.id, IsChecked_fingerprint, IsChecked_face);

                    if (IsChecked_face)
                    {
                        // Both deletions are always attempted. Only when both succeed is the
                        // success message shown; otherwise one failure is counted.
                        bool bRemovePersonPhoto = await ADMSapi.DeletePersonPhoto(personPIN); //Delete person photo
                        bool bRemoveCropPhoto = await ADMSapi.DeletePersonCropFacePhoto(personPIN); //Delete crop photo
                        if (bRemovePersonPhoto && bRemoveCropPhoto)
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_PHOTO_REMOVE_ID").Replace("[?msg]", personPIN), false, sb);
                        else
                        {
                            iFailCount++;
                            ShowCurrentUpdateStatus(strAdmsStatusTag, clsFuncs.PopulateMultilangual("LNG_PENGUATPERKAKASIINDAH_ADMS_PERSON_PHOTO_NOT_REMOVE_ID").Replace("[?msg]", personPIN), false, sb);
                        }
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, then false is returned for the whole
                // batch.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, strErrLogRemoveUser, "DeleteFromDevice2.SyncRemoveUserInfoToDevice", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Takes both the ADMS person id and the PIN, because the template calls need both. The
        /// result is true unless an exception occurs; the outcome of each single removal does not
        /// change it.
        /// </summary>
        private async Task<bool> SyncRemoveUserInfoBioToDevice(string sUserID, string sPersonId, bool IsChecked_fingerprint, bool IsChecked_face)
        {
            try
            {
                bool bFingerTemplateRemoved = false;
                bool bFaceTemplateRemoved = false;

                // A null template result means nothing is removed, and the method still returns
                // true.
                AdmsBioTemplate adminBio = await ADMSapi.GetBioTemplate(sPersonId, sUserID);
                if (adminBio != null)
                {
                    //Delete the user from Bio template
                    foreach (AdmsTemplateInfo item in adminBio.fpList)
                    {
                        //removed Fingerprint 
                        if (IsChecked_fingerprint && item.bio_type == "FINGERPRINT")
                            bFingerTemplateRemoved = await ADMSapi.RemoveBioFingerprint(int.Parse(item.bio_no), sPersonId, sUserID);

                        //removed face
                        if (IsChecked_face && item.bio_type == "FACE")
                            bFaceTemplateRemoved = await ADMSapi.RemoveBioFace(int.Parse(item.bio_no), sPersonId, sUserID);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, strErrLogRemoveBio, "DeleteFromDevice2.SyncRemoveUserInfoBioToDevice", ex.Message);
                return false;
            }
        }
    }
}
