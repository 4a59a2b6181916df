/*
 * Pushes local access-control data to the remote ADMS service and reports each stage's progress on
 * the window passed in as ctlSync. The door rows are read first, and if there are none the method
 * returns 0 without uploading anything. Otherwise it optionally uploads time segments and
 * holidays, then users with their card, photo and fingerprint data. It then creates one access
 * level per door row, attaches that door's valid users to the level in batches of 50, and attaches
 * the door itself. Where the server returns an ID that differs from the locally stored one, the
 * local record is rewritten with the server ID so later syncs reuse it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace Ingress.Access
{
    public partial class winRemoveAccessUser : DXWindow
    {
        /// <summary>
        /// Returns 0 when the door lookup is empty or every user and level call succeeded. It
        /// returns 1 when any user or level upload failed or an exception escaped. The value never
        /// exceeds 1, because the increment at the end of the try is its last statement, so the
        /// catch only runs when that increment was not reached.
        /// </summary>
        private async Task<int> SyncAccLevel_Publish(DataTable dTableTS, string sUserList, string sDoorList, winRemoveAccessUser ctlSync, bool isUploadNew, bool isUploadTSHol)
        {
            int iErr = 0;

            try
            {
                DataTable dTableDoor = clsSQL.Access_GetAccess_SelectByDoor(MainWindow.currentMonitorView, sDoorList, dTableTS);
                // Returning here also skips the time zone, holiday and user uploads, even when
                // sUserList is non-empty.
                if (dTableDoor.Rows.Count == 0) return iErr;

                // Time segments and holidays are only sent when the caller asks for them; the user
                // and level stages below always run.
                if (isUploadTSHol)
                {
                    // 修改时区
                    ctlSync.ShowCurrentUpdateStatus("1", clsFuncs.PopulateMultilangual("設置") + " " + clsFuncs.PopulateMultilangual("時區"), false); // Setting Time Zone
                    bool time_Success = true;
                    using (DataTable dTableTZ = clsSQL.Access_GetTimeZone())
                    {
                        // The loop below pairs the i-th returned segment with the i-th row of
                        // dTableTS, so the helper must return segments in the same order and count
                        // as those rows.
                        List<AdmsAccTimeSeg> lists = Function.ADMS_GetTimeZoneFromDataTable(dTableTS, dTableTZ);
                        for (int i = 0; i < lists.Count; i++)
                        {
                            lists[i].companyId = ADMSapi.CompanyId;
                            // An empty ID from the service marks this segment as failed. The loop
                            // keeps going, so the remaining segments are still attempted.
                            string timeId = await ADMSapi.AddAccTimeSeg(lists[i]);
                            if (!string.IsNullOrEmpty(timeId))
                            {
                                // When the server assigns an ID that differs from the stored 時区
                                // value, the local time-set record keyed by 時区ID is updated to the
                                // server ID.
                                if (dTableTS.Rows[i]["時区"].ToString() != timeId)
                                {
                                    Function.Access_UpdateTimeSet(dTableTS.Rows[i]["時区ID"].ToString(), timeId);
                                }
                            }
                            else
                            {
                                time_Success = false;
                            }
                        }
                        if (time_Success)
                        {
                            // Status codes "1" to "12" identify the steps in order; the boolean
                            // argument is true only on the failure messages.
                            ctlSync.ShowCurrentUpdateStatus("2", clsFuncs.PopulateMultilangual("{0}完成!").Replace("{0}", clsFuncs.PopulateMultilangual("時區")), false); // Finished!
                        }
                        else
                        {
                            ctlSync.ShowCurrentUpdateStatus("3", clsFuncs.PopulateMultilangual("未完成") + "...(" + clsFuncs.PopulateMultilangual("網絡問題") + ")", true); // Not Finished...(Network Problem)
                        }
                    }

                    // 修改假期
                    ctlSync.ShowCurrentUpdateStatus("4", clsFuncs.PopulateMultilangual("設置") + " " + clsFuncs.PopulateMultilangual("假期"), false); // Setting Holiday
                    using (DataTable dTableTmp = clsFuncs.Holiday_GetGlobalization())
                    {
                        // The current server holidays are fetched first so the helper can work
                        // out, from the local holiday table, which entries to send.
                        List<AdmsAccHoliday> dHoliday = await ADMSapi.GetAllHoliday();
                        List<AdmsAccHoliday> dRowsHolDelete = Function.ADMS_GetHolidayFromDataTable(dTableTmp, dHoliday);
                        bool bolSuccess = true;
                        for (int i = 0; i < dRowsHolDelete.Count; i++)
                        {
                            dRowsHolDelete[i].companyId = ADMSapi.CompanyId;
                            // Each returned entry is posted with the company ID stamped on it. Any
                            // empty reply marks the holiday step as not finished, but does not
                            // stop the loop.
                            string dHolId = await ADMSapi.AddAccHoliday(dRowsHolDelete[i]);
                            if (string.IsNullOrEmpty(dHolId))
                            {
                                bolSuccess = false;
                            }
                        }
                        if (bolSuccess)
                        {
                            ctlSync.ShowCurrentUpdateStatus("5", clsFuncs.PopulateMultilangual("{0}完成!").Replace("{0}", clsFuncs.PopulateMultilangual("假期")), false); // Finished!
                        }
                        else
                        {
                            ctlSync.ShowCurrentUpdateStatus("6", clsFuncs.PopulateMultilangual("未完成") + "...(" + clsFuncs.PopulateMultilangual("網絡問題") + ")", true); // Not Finished...(Network Problem)
                        }
                    }
                }

                ctlSync.ShowCurrentUpdateStatus("7", clsFuncs.PopulateMultilangual("上傳") + " " + clsFuncs.PopulateMultilangual("用戶"), false); // Uploading User
                bool userOK = true;
                // The server's person list is fetched once, before any user is added. Both the
                // user loop and the level loop use it, so people created during this run count as
                // not existing when the level loop checks for isUploadNew.
                List<AdmsPerson> dPersonList = await ADMSapi.GetAllPerson();

                #region 增加新用戶
                //  增加新用戶
                using (DataTable dUser = clsSQL.Access_GetAccess_SelectByUser(sUserList))
                using (DataTable dFP = clsSQL.User_GetFPTemplate_UserList(sUserList, true))
                using (DataTable dBI = clsSQL.User_GetBioMetric_UserList(sUserList))
                {
                    for (int iu = 0; iu < dUser.Rows.Count; iu++)
                    {
                        string sUserId = dUser.Rows[iu]["用户ID"].ToString();
                        string sPhotoBase = "";
                        string sCardNo = "";
                        string personId = string.Empty;
                        bool personExist = false;
                        // If several server persons share this pin, the last one's ID is kept.
                        foreach (AdmsPerson person in dPersonList.Where(x => x.pin == sUserId))
                        {
                            personId = person.id;
                            personExist = true;
                        }
                        // In new-only mode, users already on the server are skipped entirely,
                        // including their templates and privilege.
                        if (isUploadNew && personExist)
                        {
                            continue;
                        }

                        // A biometric row whose 指纹编号 is 999 is treated as the photo, and its 指纹
                        // text becomes personPhoto.
                        DataRow[] dRows = dBI.Select($"用户ID = {sUserId} AND 指纹编号 = 999");
                        if (dRows.Length > 0)
                        {
                            sPhotoBase = dRows[0]["指纹"].ToString();
                        }

                        // A blank card number or "0" both leave sCardNo empty, which is then sent
                        // as null rather than as a card.
                        if (!string.IsNullOrEmpty(dUser.Rows[iu]["卡号"].ToString()))
                        {
                            if (dUser.Rows[iu]["卡号"].ToString() != "0")
                            {
                                sCardNo = dUser.Rows[iu]["卡号"].ToString();
                            }
                        }

                        // A server ID found by pin takes priority; otherwise the local ID column
                        // is offered to the server.
                        personId = string.IsNullOrEmpty(personId) ? dUser.Rows[iu]["ID"].ToString() : personId;

                        AdmsPerson dRow = new AdmsPerson()
                        {
                            companyId = ADMSapi.CompanyId,
                            id = personId,
                            pin = sUserId,
                            name = dUser.Rows[iu]["姓名"].ToString(),
                            lastName = null,
                            mobilePhone = null,
                            email = null,
                            gender = null,
                            birthday = null,
                            cardNo = string.IsNullOrEmpty(sCardNo) ? null : sCardNo,
                            personPwd = dUser.Rows[iu]["密碼"].ToString(),
                            personPhoto = sPhotoBase ?? "",
                            isSendMail = false,
                            accLevelIds = null
                        };

                        // AddPerson returns the server-side person ID. An empty reply fails the
                        // user stage and skips this user's privilege and template upload.
                        string SRet = await ADMSapi.AddPerson(dRow);
                        if (string.IsNullOrEmpty(SRet))
                        {
                            userOK = false;
                            continue;
                        }

                        // Keeps the local user record's ID in step with the ID the server actually
                        // used.
                        if (dUser.Rows[iu]["ID"].ToString() != SRet)
                        {
                            Function.Access_UpdateUser(sUserId, SRet);
                        }
                        // The privilege value comes straight from the local 权限 column for this
                        // user.
                        ADMSapi.SetPersonPrivilege(SRet, dUser.Rows[iu]["权限"].ToString());

                        // 增加指纹
                        List<AdmsTemplateInfo> fpInfo = new List<AdmsTemplateInfo>();

                        // Only fingerprint rows numbered 0 are picked, so templateNo is always 0
                        // for these entries.
                        DataRow[] dRowsFP = dFP.Select($"用户ID = {sUserId} AND 指纹编号 = 0");
                        if (dRowsFP.Length > 0)
                        {
                            for (int i = 0; i < dRowsFP.Length; i++)
                            {
                                AdmsTemplateInfo dRowsFPone = new AdmsTemplateInfo()
                                {
                                    template = dRowsFP[i]["指纹"].ToString(),
                                    templateNo = clsCommon.ToInt(dRowsFP[i]["指纹编号"]),
                                    templateNoIndex = 0,
                                    version = "advanced",
                                    duress = false,
                                };
                                fpInfo.Add(dRowsFPone);
                            }
                        }

                        // Biometric rows are also filtered on 指纹编号 = 0, so templateNoIndex here is
                        // always 0 as well. Both kinds of row go into the same list.
                        DataRow[] dRowsBI = dBI.Select($"用户ID = {sUserId} AND 指纹编号 = 0");
                        if (dRowsBI.Length > 0)
                        {
                            for (int i = 0; i < dRowsBI.Length; i++)
                            {
                                AdmsTemplateInfo dRowsFPone = new AdmsTemplateInfo()
                                {
                                    template = dRowsBI[i]["指纹"].ToString(),
                                    templateNo = 0,
                                    templateNoIndex = clsCommon.ToInt(dRowsBI[i]["指纹编号"]),
                                    version = "advanced",
                                    duress = false,
                                };
                                fpInfo.Add(dRowsFPone);
                            }
                        }

                        // The template call is made only when at least one fingerprint or
                        // biometric row was found.
                        if (fpInfo.Count > 0)
                        {
                            AdmsBioTemplate adBio = new AdmsBioTemplate()
                            {
                                personId = SRet,
                                fpList = fpInfo
                            };
                            bool bRet = await ADMSapi.AddPersonBioTemplate(adBio);

                            // 如果成功则更新
                            if (bRet)
                            {
                                // On success the matching row is marked SUCCESS. Single quotes in
                                // the ID are doubled so the literal stays valid SQL.
                                clsCommon.SQLUpdateCommand_Awdms($"Update [AccBIO_ZKT_People] SET [開始上傳] = 'SUCCESS' WHERE [ID] = '{SRet.Replace("'", "''")}'");
                            }
                        }
                    }
                }
                #endregion

                if (userOK)
                {
                    // If any AddPerson reply was empty, the user stage is reported as unfinished,
                    // but the level stage still runs.
                    ctlSync.ShowCurrentUpdateStatus("8", clsFuncs.PopulateMultilangual("{0}完成!").Replace("{0}", clsFuncs.PopulateMultilangual("用戶")), false);
                }
                else
                {
                    ctlSync.ShowCurrentUpdateStatus("9", clsFuncs.PopulateMultilangual("未完成") + "...(" + clsFuncs.PopulateMultilangual("網絡問題") + ")", true);
                }

                ctlSync.ShowCurrentUpdateStatus("10", clsFuncs.PopulateMultilangual("上傳") + " " + clsFuncs.PopulateMultilangual("通道"), false); // Uploading Access Level
                bool doorOK = true;

                // The same per-user access query as the user stage is used here. It is filtered
                // per door below to find who belongs in each level.
                using (DataTable dAccState = clsSQL.Access_GetAccess_SelectByUser(sUserList))
                {
                    #region 增加新通道
                    for (int i = 0; i < dTableDoor.Rows.Count; i++)
                    {
                        // 增加群組
                        string SDoorGroup = dTableDoor.Rows[i]["時区"].ToString() + "-" + dTableDoor.Rows[i]["门编号"].ToString();
                        AdmsAccLevelCreate dRow = new AdmsAccLevelCreate()
                        {
                            id = dTableDoor.Rows[i]["群組ID"].ToString(),
                            companyId = ADMSapi.CompanyId,
                            timeSegId = dTableDoor.Rows[i]["时区ID"].ToString(),
                            name = SDoorGroup,
                        };

                        // 修改群組
                        string SRet = await ADMSapi.AddAccLevel(dRow);
                        // An empty reply fails the level stage, and no persons or door are
                        // attached for this row.
                        if (!string.IsNullOrEmpty(SRet))
                        {
                            // When the server's level ID differs from 群組ID, the local door record
                            // keyed by 门ID is updated to the new level ID.
                            if (dTableDoor.Rows[i]["群組ID"].ToString() != SRet)
                            {
                                Function.Access_UpdateDoorLevel(dTableDoor.Rows[i]["门ID"].ToString(), SRet);
                            }

                            // 增加人與群組關係
                            DataRow[] dRowsUserLevel = dAccState.Select($"设备ID = '{dTableDoor.Rows[i]["门ID"].ToString()}' AND 有效 <> '0'");
                            if (dRowsUserLevel.Length > 0)
                            {
                                string personIdList = string.Empty;
                                int index = 0;
                                for (int j = 0; j < dRowsUserLevel.Length; j++)
                                {
                                    // check person if already exist, won't upload person to database
                                    bool personExist = false;
                                    foreach (AdmsPerson person in dPersonList.Where(x => x.pin == dRowsUserLevel[j]["用户ID"].ToString()))
                                    {
                                        personExist = true;
                                    }
                                    // Users already on the server are left out of the level in
                                    // new-only mode, in the same way as in the user stage.
                                    if (isUploadNew && personExist)
                                    {
                                        continue;
                                    }

                                    // personId separate per 50 pieces, call the function and empty the string again.
                                    personIdList += $"{dRowsUserLevel[j]["用户UID"].ToString()},";
                                    index++;
                                    if (index == 50)
                                    {
                                        personIdList = personIdList.Remove(personIdList.Length - 1, 1);
                                        await ADMSapi.AddPersonToAccLevelByPersonIds(SRet, personIdList);
                                        index = 0;
                                        personIdList = "";
                                    }
                                }

                                // send the remaining person id to database
                                if (!string.IsNullOrEmpty(personIdList))
                                {
                                    personIdList = personIdList.Remove(personIdList.Length - 1, 1);
                                    await ADMSapi.AddPersonToAccLevelByPersonIds(SRet, personIdList);
                                }
                            }

                            // 增加通道與群組關係 - 不處理結果
                            await ADMSapi.AddDoorToAccLevelByDoorIds(SRet, dTableDoor.Rows[i]["门编号"].ToString());
                        }
                        else
                        {
                            doorOK = false;
                        }
                    }
                    string sNewUserLevelId = string.Empty;

                    #endregion

                    #region 查找等级，并删除等级人员
                    // All server levels are scanned for the one named 平台默认权限组. If several match,
                    // the last one wins; if none match, the ID stays empty.
                    List<AdmsAccLevel> dRet = await ADMSapi.GetAllAccLevel("");
                    for (int i = 0; i < dRet.Count; i++)
                    {
                        if (dRet[i].name == "平台默认权限组")
                        {
                            sNewUserLevelId = dRet[i].id;
                        }
                    }

                    // Clearing that level's persons happens only when the local access-user query
                    // reports an existing row.
                    if (clsSQL.AccessUser_GetRowExisted())
                    {
                        // 刪除平台初始權限置顶人員
                        await ADMSapi.DeleteAccLevelAllPerson(sNewUserLevelId);
                    }
                    #endregion
                }

                if (doorOK)
                {
                    ctlSync.ShowCurrentUpdateStatus("11", clsFuncs.PopulateMultilangual("{0}完成!").Replace("{0}", clsFuncs.PopulateMultilangual("通道")), false);
                }
                else
                {
                    ctlSync.ShowCurrentUpdateStatus("12", clsFuncs.PopulateMultilangual("未完成") + "...(" + clsFuncs.PopulateMultilangual("網絡問題") + ")", true);
                }

                // One combined error is counted whether the user stage, the level stage or both
                // failed. Time zone and holiday failures do not count toward it.
                if (!(userOK && doorOK))
                {
                    iErr++;
                }
            }
            catch
            {
                // Any exception, from a database call or an API call, abandons the remaining
                // stages. The method then returns 1 without posting a further status message.
                iErr++;
            }

            return iErr;
        }
    }
}
