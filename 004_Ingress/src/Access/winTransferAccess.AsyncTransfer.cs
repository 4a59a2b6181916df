/*
 * Pushes access-control data from local tables to the ADMS service through ADMSapi, in a fixed
 * order: time segments, then holidays, then persons with their fingerprint and face templates,
 * then access levels with their users and doors. Ids that ADMS returns are written back to the
 * local database through Function and clsSQL helpers. The person list fetched from ADMS is reused
 * in the access-level stage to skip people who already exist. `_options[1]` skips the time and
 * holiday stages, and `_options[0]` skips persons already in ADMS. Progress and error lines go to
 * ShowCurrentUpdateStatus, and the caller gets a failure count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Ingress.Properties;
using AppLib.lib;
using Ingress;
using Ingress.Access;

using AppLib.Data.api;
using System.Linq;
using AppLib.Data;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winTransferAccess.xaml
    /// </summary>
    public partial class winTransferAccess : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Returns 0 when every stage reports success. Returns 1 when any stage flag ends false or
        /// any exception is thrown, because the catch can only run before the flag check adds its
        /// count. `_options` must hold at least two entries.
        /// </summary>
        public async Task<int> asyncTransferAccess(DataTable dTableTS, DataTable dTableTZ, DataTable dTableHoliday, string sUserList, DataTable dTableAccess_User, DataTable dTableFP10, string sAccessList, bool[] _options)
        {    
            // `flag` tracks time segments and `flg_Holiday` tracks holidays. Both start true so
            // that skipping those stages with `_options[1]` does not count as a failure.
            bool flag=true,flg_Holiday=true;
            int failureCount = 0;
            // Any exception ends the whole transfer at once, and the stages after it do not run.
            try
            {
                // The time and holiday stages run only when `_options[1]` is false.
                if(!_options[1])
                {
                    ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual("Begin_collect") + " " + clsFuncs.PopulateMultilangual("Time_Segment"));
                    List<AdmsAccTimeSeg> lstAdmsTimeseg = Function.ADMS_GetTimeZoneFromDataTable(        // func to return a list from a database table
                         dTableTS, dTableTZ                  // arguments: from these tables
                         );
                    // Index `i` reads both the ADMS list and `dTableTS.Rows`, so the list must
                    // have one entry per row, in row order. A longer list throws and lands in the
                    // catch.
                    for (int i = 0; i < lstAdmsTimeseg.Count; i++)
                    {
                        lstAdmsTimeseg[i].companyId = ADMSapi.CompanyId; // fetch the ADMS company
                        string strResult = await ADMSapi.AddAccTimeSeg(lstAdmsTimeseg[i]); // store in the Result
                        // error result
                        if(string.IsNullOrEmpty(strResult))
                        {
                            // A failed segment only clears the flag, and the loop goes on with the
                            // remaining segments.
                            flag = false;
                        }
                        else if(dTableTS.Rows[i]["COMPANY_ADMS_ID"].ToString() != strResult)
                        {
                            // The local TS_ID row is updated only when ADMS returns an id
                            // different from the stored COMPANY_ADMS_ID.
                            Function.Access_UpdateTimeSet(dTableTS.Rows[i]["TS_ID"].ToString(), strResult);
                        }
                    }
                    if (flag)
                    {
                        // The success text has the completion phrase replaced by the translation
                        // of an empty key. The failure branch passes `true` as the extra argument.
                        ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Time_Segment_to_ADMS_Successfully).Replace(label.The_entire_process_has_been_Completed, clsFuncs.PopulateMultilangual("")));
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Time_Segment_to_ADMS) + " " + clsFuncs.PopulateMultilangual("Has_been_finished_with_some_error_transferring") + ".", true);
                    }

                    ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual("Begin_collect") + " " + clsFuncs.PopulateMultilangual("Holiday"));

                    // The holiday list already in ADMS is fetched first and handed to the builder
                    // together with the local table.
                    List<AdmsAccHoliday> lstAdmsAllHoliday = await ADMSapi.GetAllHoliday();
                    List<AdmsAccHoliday> lstAdmsHoliday = Function.ADMS_GetHolidayFromDataTable(dTableHoliday, lstAdmsAllHoliday);
                    for (int i = 0; i < lstAdmsHoliday.Count; i++)
                    {
                        lstAdmsHoliday[i].companyId = ADMSapi.CompanyId;
                        string StrHoliday = await ADMSapi.AddAccHoliday(lstAdmsHoliday[i]);
                        // Holiday results are not written back locally. An empty result only
                        // clears `flg_Holiday`.
                        if (string.IsNullOrEmpty(StrHoliday)) flg_Holiday = false;
                    }

                    if (flg_Holiday)
                    {
                        ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Holiday_to_ADMS_Successfully).Replace(label.The_entire_process_has_been_Completed, clsFuncs.PopulateMultilangual("")));
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Holiday_to_ADMS) + " " + clsFuncs.PopulateMultilangual("Has_been_finished_with_some_error_transferring") + ".", true);
                    }
                }
                //end of time condition.

                // data table for person
                ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual("Begin_collect") + " " + clsFuncs.PopulateMultilangual("Person"));

                bool flg_Person = true;

                // Fetched once and never refreshed. People added below are still absent from this
                // list when the access-level stage checks it.
                List<AdmsPerson> lstAdmsPerson = await ADMSapi.GetAllPerson();
                using (DataTable aRule_User = clsSQL.User_GetBioMetric_UserList(sUserList))
                {
                    // Each row of `dTableAccess_User` is one local user, and its AU_USER_ID is
                    // matched against the ADMS `pin`.
                    for (int j = 0; j < dTableAccess_User.Rows.Count; j++)
                    {
                        string userId = dTableAccess_User.Rows[j]["AU_USER_ID"].ToString();
                        string strPhoto = "";
                        string strCard = "";
                        string id = string.Empty;
                        bool isExisted01 = false;
                        // When several ADMS persons share the pin, the id of the last match is
                        // kept.
                        var linqData = lstAdmsPerson.Where(a => a.pin == userId);
                        foreach (var item in linqData)
                        {
                            id = item.id;
                            isExisted01 = true;
                        }
                        // A person is sent when `_options[0]` is off, so every user is pushed, or
                        // when the pin is not yet in ADMS. Skipped users leave `flg_Person`
                        // unchanged.
                        if (_options[0] == false || !isExisted01)
                        {
                            // The user id goes unquoted into the filter expression, so it is
                            // compared as a value of the USER_ID column. Only the first Photo row
                            // is used.
                            DataRow[] dData = aRule_User.Select("USER_ID=" + userId + " AND SCT_TYPE='Photo'");
                            if (dData.Length != 0)
                            {
                                strPhoto = dData[0]["SCT_SOURCE"].ToString();
                            }
                            // An empty card number or the value "0" leaves `strCard` empty, which
                            // becomes a null `cardNo` below.
                            if (!string.IsNullOrEmpty(dTableAccess_User.Rows[j]["AU_USER_CARD_NO"].ToString()))
                                if (dTableAccess_User.Rows[j]["AU_USER_CARD_NO"].ToString() != "0")
                                    strCard = dTableAccess_User.Rows[j]["AU_USER_CARD_NO"].ToString();
                            // An existing ADMS person keeps its ADMS id. A new one takes the local
                            // SUSER_IDEN value as its id.
                            id = string.IsNullOrEmpty(id) ? Convert.ToString(dTableAccess_User.Rows[j]["SUSER_IDEN"]) : id;

                            AdmsPerson oPerson = new AdmsPerson() {
                                        companyId=ADMSapi.CompanyId,
                                        id = id,
                                        pin = userId,
                                        name = dTableAccess_User.Rows[j]["AU_USER_NAME"].ToString(),
                                        lastName = null,
                                        mobilePhone = null,
                                        email = null,
                                        gender = null,
                                        birthday =null,
                                        cardNo = string.IsNullOrEmpty(strCard)?null: strCard,
                                        personPwd = dTableAccess_User.Rows[j]["AU_USER_PASSWORD"].ToString(),
                                        personPhoto  = strPhoto == null? "" : strPhoto != string.Empty? strPhoto:"",
                                        isSendMail=false,
                                        accLevelIds=null
                                    };

                            string strPerson = string.Empty;
                            // A non-empty result is the ADMS id of the saved person, and that id
                            // is used for the privilege, the templates and the SYNC_DATE update.
                            strPerson = await ADMSapi.AddPerson(oPerson);
                            if (!string.IsNullOrEmpty(strPerson))
                            {
                                // save result in the ADMS company field
                                if (dTableAccess_User.Rows[j]["ADMS_COMPANY_ID"].ToString() != strPerson)
                                    Function.Access_UpdateUser(userId, strPerson);
                                // The privilege comes from the local AU_USER_LEVEL column.
                                ADMSapi.SetPersonPrivilege(strPerson, dTableAccess_User.Rows[j]["AU_USER_LEVEL"].ToString());

                                List<AdmsTemplateInfo> Tlst = new List<AdmsTemplateInfo>();
                                // Every fingerprint row of the user becomes one template. It uses
                                // FINGER_NO as `templateNo`, a fixed version of "10" and index 0.
                                DataRow[] dRows = dTableFP10.Select("USER_ID=" + userId + "");
                                if (dRows.Length != 0)
                                {
                                    for (int i = 0; i < dRows.Length; i++)
                                    {
                                        AdmsTemplateInfo myAdmsTInfo = new AdmsTemplateInfo()
                                        {
                                            template = dRows[i]["FP_VC"].ToString(),
                                            templateNo = clsCommon.ToInt(dRows[i]["FINGER_NO"]),
                                            templateNoIndex = 0,
                                            version = "10",
                                            duress = false
                                        };
                                        Tlst.Add(myAdmsTInfo);
                                    }
                                }

                                // For example, fingerprint rows with fingers 3 and 6 and three
                                // Face rows give the faces templateNoIndex values 3, 6 and 0.
                                DataRow[] dRows2 = aRule_User.Select("USER_ID=" + userId + " AND SCT_TYPE='Face'");
                                if (dRows2.Length != 0)
                                {
                                    for (int i = 0; i < dRows2.Length; i++)
                                    {
                                        // Face templates put 0 in templateNo and take
                                        // templateNoIndex from the fingerprint row at the same
                                        // position, or 0 when there is no such row.
                                        AdmsTemplateInfo myAdmsFInfo = new AdmsTemplateInfo()
                                        {
                                            template = dRows2[i]["SCT_SOURCE"].ToString(),
                                            templateNo = 0,
                                            templateNoIndex = i < dRows.Length ? clsCommon.ToInt(dRows[i]["FINGER_NO"]) : 0,
                                            version = "10",
                                            duress = false
                                        };
                                        Tlst.Add(myAdmsFInfo);
                                    }
                                }
                                // Templates are uploaded only when the user has at least one
                                // fingerprint or face row.
                                if (Tlst.Count > 0)
                                {
                                    AdmsBioTemplate oBioTemp = new AdmsBioTemplate();
                                    oBioTemp.personId = strPerson;
                                    oBioTemp.fpList = Tlst;

                                    // A failed template upload skips the SYNC_DATE update but does
                                    // not clear `flg_Person`.
                                    bool btnBio = await ADMSapi.AddPersonBioTemplate(oBioTemp);
                                    if (btnBio)
                                    {
                                        // Marks the local AW_USER_INFO row as synced by its ADMS
                                        // id. Single quotes in the id are doubled for the SQL
                                        // literal.
                                        clsCommon.SQLUpdateCommand_Awdms("Update AW_USER_INFO SET SYNC_DATE = getdate() WHERE COMPANY_ADMS_ID='" + strPerson.Replace("'", "''") + "'");
                                    }
                                }
                            }
                            else
                            {
                                // Only a failed AddPerson counts as a person failure, and the loop
                                // continues with the next user.
                                flg_Person = false;
                            }
                        }
                    }
                }

                if (flg_Person)
                {
                    ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Person_to_ADMS_Successfully).Replace(label.The_entire_process_has_been_Completed, clsFuncs.PopulateMultilangual("")));
                }
                else
                {
                    ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Person_to_ADMS) + " " + clsFuncs.PopulateMultilangual("Has_been_finished_with_some_error_transferring") + ".", true);
                }

                ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual("Begin_collect") + " " + clsFuncs.PopulateMultilangual("Access_Level"));

                bool flg_AccessLevel = true;

                // Collects the name of every level built below, including failed ones, so that the
                // cleanup loop keeps those names.
                List<string> lstAdmsAccLevel = new List<string>();
                // This snapshot of ADMS levels is taken before any are created, and it is the only
                // list the cleanup loop checks.
                List<AdmsAccLevel> listAdmsAccessLevel = await ADMSapi.GetAllAccLevel(sAccessList);
                using (DataTable dTable10 = clsSQL.Access_GetAccess_Door(sAccessList, dTableTS))
                using (DataTable dTable = clsSQL.Access_GetAccess_User())
                {
                    for (int i = 0; i < dTable10.Rows.Count; i++)
                    {
                        // The level name joins the time-zone ADMS id and the door name. For
                        // example, DTIMZ_ADMS_ID 7 and door Lobby give "7|Lobby".
                        string admsAccList = String.Concat(dTable10.Rows[i]["DTIMZ_ADMS_ID"].ToString(), "|", dTable10.Rows[i]["DOOR_NAME"].ToString());
                        lstAdmsAccLevel.Add(admsAccList);
                        AdmsAccLevelCreate admsAcc = new AdmsAccLevelCreate
                        {
                            id = dTable10.Rows[i]["DOOR_ID"].ToString(),
                            companyId = ADMSapi.CompanyId,
                            timeSegId = dTable10.Rows[i]["DTIMZ_ADMS_ID"].ToString(),
                            name = admsAccList
                        };
                        string id = await ADMSapi.AddAccLevel(admsAcc);
                        if (!string.IsNullOrEmpty(id))
                        {
                            // The returned level id is saved against the local DOOR_ID only when
                            // it differs from the stored value.
                            if (dTable10.Rows[i]["ADMS_COMPANY_ID"].ToString() != id)
                                Function.Access_UpdateDoorLevel(dTable10.Rows[i]["DOOR_ID"].ToString(), id);
                            // Users assigned to the door are selected, excluding the name ADMIN
                            // while keeping null names.
                            DataRow[] admsMap = dTable.Select("DOOR_ID=" + dTable10.Rows[i]["DOOR_ID"].ToString() + " AND (AU_USER_NAME IS NULL OR AU_USER_NAME NOT IN ('ADMIN'))");

                            if (admsMap.Length != 0)
                            {
                                var userIdList = string.Empty;
                                var usersCount = 0;
                                for (int p = 0; p < admsMap.Length; p++)
                                {
                                    var exited = false;
                                    var persons = lstAdmsPerson.Where(x => x.pin == admsMap[p]["AU_USER_ID"].ToString());
                                    foreach (var person in persons)
                                    {
                                        exited = true;
                                    }
                                    // With `_options[0]` on, users already in the ADMS snapshot
                                    // are not added again.
                                    if (_options[0] && exited) continue;
                                    userIdList += admsMap[p]["AU_USER_ID"].ToString() + ",";
                                    // Ids are sent in comma-joined batches of 50, with the
                                    // trailing comma trimmed. For example, 120 users go out as 50,
                                    // 50 and then 20 in the call after the loop.
                                    if (++usersCount != 50) continue;
                                    userIdList = userIdList.Remove(userIdList.Length - 1, 1);
                                    await ADMSapi.AddPersonToAccLevelByPersonIds(id, userIdList);
                                    usersCount = 0;
                                    userIdList = "";
                                }
                                if (!string.IsNullOrEmpty(userIdList))
                                {
                                    userIdList = userIdList.Remove(userIdList.Length - 1, 1);
                                    await ADMSapi.AddPersonToAccLevelByPersonIds(id, userIdList);
                                }
                            }
                            // The door is linked to the level after its users have been added.
                            await ADMSapi.AddDoorToAccLevelByDoorIds(id, dTable10.Rows[i]["DOOR_ADMS_ID"].ToString());
                        }
                        else
                        {
                            // A level that fails to be created skips its users and door and marks
                            // the stage as failed.
                            flg_AccessLevel = false;
                        }
                    }
                    string accessId = string.Empty;
                    List<AdmsAccLevel> dataAccessLevels = await ADMSapi.GetAllAccLevel("");
                    // When more than one level is named ADMIN, the last one wins. When none is,
                    // `accessId` stays empty.
                    for (int i = 0; i < dataAccessLevels.Count; i++)
                    {
                        if (dataAccessLevels[i].name == "ADMIN")
                        {
                            accessId = dataAccessLevels[i].id;
                        }
                    }
                    // All persons are removed from the ADMIN level when clsSQL reports that
                    // access-user rows exist.
                    if (clsSQL.AccessUser_GetRowExisted())
                    {
                        await ADMSapi.DeleteAccLevelAllPerson(accessId);
                    }
                }
                // `isExisted02` starts true and turns false when the level name was built in this
                // run. Any pre-existing level in the selected list whose name was not rebuilt is
                // deleted from ADMS.
                foreach (var itemADAccess in listAdmsAccessLevel)
                {
                    bool isExisted02 = true;
                    foreach (var item in lstAdmsAccLevel)
                    {
                        if (itemADAccess.name == item)
                        {
                            isExisted02 = false;
                            break;
                        }
                    }
                    if (isExisted02)
                    {
                        await ADMSapi.DeleteAccLevel(itemADAccess.id);
                    }
                }

                if (flg_AccessLevel)
                {
                    ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Access_Level_to_ADMS_Successfully).Replace(label.The_entire_process_has_been_Completed, clsFuncs.PopulateMultilangual("")));
                }
                else
                {
                    ShowCurrentUpdateStatus("", label.Documents, clsFuncs.PopulateMultilangual(label.Transfer_Access_Level_to_ADMS) + " " + clsFuncs.PopulateMultilangual("Has_been_finished_with_some_error_transferring") + ".", true);
                }

                // The non-short-circuit `&` combines all four stage flags. Any false flag adds
                // exactly one failure.
                if (!(flg_AccessLevel & flg_Person & flag & flg_Holiday))
                    failureCount++;

                // These assignments drop the references to the large lists before the method
                // returns.
                lstAdmsPerson = null;
                lstAdmsAccLevel = null;
                listAdmsAccessLevel = null;

            }
            catch
            {
                // Exceptions are not rethrown or reported. They only raise the count the caller
                // receives.
                failureCount++;
            }
            return failureCount;
        }
    }
}
