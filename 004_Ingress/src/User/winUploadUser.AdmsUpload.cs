using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using VideoOS.Platform;
using VideoOS.Platform.Data;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using System.Threading;
using AppLib.Data.api;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using System.Threading.Tasks;
using AppLib.model;
using AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DXWindow
    {
        /// <summary>
        /// Returns true once every user has been processed; it returns false only when an exception
        /// escapes, and by then earlier users are already uploaded and counted. Counters are only
        /// incremented here, never reset, so the caller must zero them beforehand for per-run
        /// totals.
        /// </summary>
        private async Task<bool> UploadUserToAdms(List<ObjUserInfo> _user, bool isKeep, bool is_UserInfo, bool is_Card, bool is_Photo, bool is_Access, bool is_Fp, bool is_Face)
        {
            try
            {
                string tempUsername = string.Empty, tempCard = string.Empty, tempPhoto = string.Empty, tempPwd = string.Empty, tempAccd = string.Empty;
                bool isFpUploaded = false;
                bool isAccessUserExisted = false;
                List<string> no_acc_level = new List<string>();

                // The value stored in companyId comes from the default-access-level lookup, and it
                // is used only to clear the access level of all persons when an access-user row
                // exists.
                string companyId = AppLib.Data.Function.GetDefaultAccessLevel_AwdmsDB();
                int userCount = AppLib.Data.Function.GetUserCount_AwdmsDB();
                // When no access-user row exists, the access level is not cleared, and each
                // successfully added person is queued in no_acc_level for the default level after
                // the loop.
                if (clsSQL.AccessUser_GetRowExisted())
                {
                    isAccessUserExisted = true;
                    await ADMSapi.DeleteAccLevelAllPerson(companyId);
                }
                else
                {
                    isAccessUserExisted = false;
                }
                string defAccIdAWDMS = await AppLib.Data.Function.User_GetAWDMSAccessLevelIds();

                foreach (var item in _user)
                {
                    // The remote values are reset for every user, so a user who is not found never
                    // inherits the previous user's name, card, photo, password or access levels.
                    tempUsername = string.Empty; tempCard = string.Empty; tempPhoto = string.Empty; tempPwd = string.Empty; tempAccd = string.Empty;
                    string user = string.Empty;
                    string card = string.Empty;
                    string tempIdMasukan = string.Empty;
                    string id = string.Empty;
                    // A zero count skips the remote lookup entirely; all temp values then stay
                    // empty and id stays empty as the fallback.
                    if (userCount != 0)
                    {
                        if (AppLib.Data.Function.CheckUserExist_AwdmsDB(item.sUserID))
                        {
                            var tempperson = await ADMSapi.GetPerson(item.sUserID);
                            if (tempperson != null)
                            {
                                // Null remote fields become empty strings, so the merge below can
                                // test them with IsNullOrWhiteSpace.
                                id = (tempperson.id ?? String.Empty).ToString();
                                tempUsername = (tempperson.name ?? String.Empty).ToString();
                                tempCard = (tempperson.cardNo ?? String.Empty).ToString();
                                tempPhoto = (tempperson.personPhoto ?? String.Empty).ToString();
                                tempPwd = (tempperson.personPwd ?? String.Empty).ToString();
                                tempAccd = (tempperson.accLevelIds ?? String.Empty).ToString();
                            }
                        }
                    }

                    string accLevelIds = AppLib.Data.Function.User_GetAWDMSAccessLevelIdByAccessID(item.sAccGroup, defAccIdAWDMS);
                    // This writes back into the caller's item, and only for an exact empty string,
                    // not whitespace. Example: sCardNo "" with remote card "123" becomes "123", so
                    // the card check further down counts a success.
                    item.sCardNo = item.sCardNo == "" ? tempCard : item.sCardNo;

                    // Each field takes the remote value when isKeep is set and the local one is
                    // blank; otherwise the part flag decides between local and remote. Example:
                    // isKeep false, is_Card false, sCardNo "9", tempCard "5" gives cardNo "5". The
                    // photo follows is_Face, not is_Photo, and the password ignores any flag.
                    AdmsPerson _adms = new AdmsPerson
                    {
                        companyId = ADMSapi.CompanyId,
                        pin = item.sUserID,
                        name = !string.IsNullOrEmpty(item.name) ? item.name : (isKeep && !string.IsNullOrWhiteSpace(tempUsername)) ? tempUsername : AppLib.Data.Function.ToDeviceUsername(item.sUsername),
                        lastName = !string.IsNullOrEmpty(item.lastName) ? item.lastName : null,
                        mobilePhone = null,
                        email = null,
                        gender = null,
                        birthday = null,
                        cardNo = (isKeep && string.IsNullOrWhiteSpace(item.sCardNo)) ? tempCard : is_Card ? item.sCardNo : tempCard,
                        personPhoto = (isKeep && string.IsNullOrWhiteSpace(item.sFacePhoto)) ? tempPhoto : is_Face ? item.sFacePhoto : tempPhoto,
                        personPwd = (isKeep && string.IsNullOrWhiteSpace(item.sPassword)) ? tempPwd : item.sPassword,
                        isSendMail = false,
                        accLevelIds = (isKeep && string.IsNullOrWhiteSpace(accLevelIds)) ? tempAccd : is_Access ? accLevelIds : tempAccd
                    };
                    // A blank returned id falls back to the id read from the existing remote
                    // person; if both are blank, the user is treated as failed below.
                    string _idAdms = await ADMSapi.AddPerson(_adms);
                    tempIdMasukan = _idAdms;
                    if (string.IsNullOrWhiteSpace(tempIdMasukan)) tempIdMasukan = id;
                    // The local record is updated even when the id is blank.
                    AppLib.Data.Function.User_UpdateIdAdms(item.sUserID, tempUsername, tempIdMasukan, item.sIdAdms);
                    ADMSapi.SetPersonPrivilege(tempIdMasukan, item.iPrivilege.ToString());

                    // The condition reduces to: access requested, an id is present, and either
                    // levels were resolved or isKeep is off. Example: isKeep true with no resolved
                    // levels counts an access failure.
                    if (is_Access && !string.IsNullOrWhiteSpace(tempIdMasukan) && (!string.IsNullOrWhiteSpace(accLevelIds) || (!isKeep && string.IsNullOrWhiteSpace(accLevelIds))))
                    {
                        // user collects labels of succeeded parts and card collects labels of
                        // failed parts; both end with "; ", which is trimmed before display.
                        user += is_Access ? clsFuncs.PopulateMultilangual("s_Access_Level") + "; " : String.Empty;
                        this.tsAccess = is_Access ? this.tsAccess + 1 : this.tsAccess;
                    }
                    else
                    {
                        card += is_Access ? clsFuncs.PopulateMultilangual("s_Access_Level") + "; " : String.Empty;
                        this.tgAccess = is_Access ? this.tgAccess + 1 : this.tgAccess;
                    }

                    // Without an id, every requested part except access (already counted) and
                    // fingerprint/face (counted later) is tallied as failed.
                    if (string.IsNullOrWhiteSpace(tempIdMasukan))
                    {
                        // Tidak berhasil
                        card += is_UserInfo ? clsFuncs.PopulateMultilangual("s_Personnel_Data") + "; " : String.Empty;
                        card += is_Card ? clsFuncs.PopulateMultilangual("s_Card_No") + "; " : String.Empty;
                        card += is_Photo ? clsFuncs.PopulateMultilangual("s_Facial_Photo") + "; " : String.Empty;

                        this.tgUsers = is_UserInfo ? this.tgUsers + 1 : this.tgUsers;
                        this.tgCard = is_Card ? this.tgCard + 1 : this.tgCard;
                        this.tgPhotos = is_Photo ? this.tgPhotos + 1 : this.tgPhotos;
                    }
                    else
                    {
                        // Berhasil

                        // UserInfo
                        if (is_UserInfo)
                        {
                            this.tuUsers = this.tuUsers + 1;
                            user += is_UserInfo ? clsFuncs.PopulateMultilangual("s_Personnel_Data") + "; " : String.Empty;
                        }

                        // Card
                        if (is_Card && (!string.IsNullOrWhiteSpace(item.sCardNo) || (!isKeep && string.IsNullOrWhiteSpace(item.sCardNo))))
                        {
                            // A card is counted as succeeded when it is non-blank or when isKeep
                            // is off, so with isKeep off a blank card still counts as uploaded.
                            this.tsgCard = this.tsgCard + 1;
                            user += clsFuncs.PopulateMultilangual("s_Card_No") + "; ";
                        }
                        else
                        {
                            this.tgCard = is_Card ? this.tgCard + 1 : this.tgCard;
                            card += is_Card ? clsFuncs.PopulateMultilangual("s_Card_No") + "; " : String.Empty;
                        }

                        // Photo
                        if (is_Photo && (!string.IsNullOrWhiteSpace(tempIdMasukan) && (!string.IsNullOrWhiteSpace(item.sFacePhoto) || (!isKeep && string.IsNullOrWhiteSpace(item.sFacePhoto)))))
                        {
                            // The photo uses the same rule as the card, applied to sFacePhoto; the
                            // id test is always true inside this branch.
                            this.tsgPhotos = this.tsgPhotos + 1;
                            user += clsFuncs.PopulateMultilangual("s_Facial_Photo") + "; ";
                        }
                        else
                        {
                            this.tgPhotos = is_Photo ? this.tgPhotos + 1 : this.tgPhotos;
                            card += is_Photo ? clsFuncs.PopulateMultilangual("s_Facial_Photo") + "; " : String.Empty;
                        }
                        // Only persons with an id are queued, since this branch requires one.
                        if(!isAccessUserExisted)
                            no_acc_level.Add(tempIdMasukan);
                    }

                    // This runs even with a blank id and regardless of is_Fp; the helper also
                    // returns true when the user has no stored template rows.
                    isFpUploaded = await UploadFingerprintToAdms(item, tempIdMasukan, is_Fp, is_Face);
                    if (isFpUploaded)
                    {
                        user += is_Fp ? clsFuncs.PopulateMultilangual("s_Fingerprint") + "(" + clsFuncs.PopulateMultilangual("s_Finger") + "); " : String.Empty;
                        // Whenever the fingerprint step returns true, the same person object is
                        // sent a second time, even when is_Fp is off.
                        await ADMSapi.AddPerson(_adms);
                        // Fingers are counted from objFP10, not from the rows actually sent, so a
                        // user with no stored rows still adds objFP10.Count to the success total.
                        if (is_Fp) this.tsFingers = this.tsFingers + item.objFP10.Count;
                    }
                    else
                    {
                        card += is_Fp ? clsFuncs.PopulateMultilangual("s_Fingerprint") + "(" + clsFuncs.PopulateMultilangual("s_Finger") + "); " : String.Empty;
                        if (is_Fp) this.tgFingers = this.tgFingers + item.objFP10.Count;
                    }


                    // Face
                    if (is_Face && (!string.IsNullOrWhiteSpace(tempIdMasukan) && (!string.IsNullOrWhiteSpace(item.sFacePhoto) || (!isKeep && string.IsNullOrWhiteSpace(item.sFacePhoto)))))
                    {
                        // Face success follows the photo rule but is gated by is_Face, so one user
                        // can be counted under both photo and face.
                        this.tsFaces = this.tsFaces + 1;
                        user += clsFuncs.PopulateMultilangual("s_Face") + "; ";
                    }
                    else
                    {
                        this.tgFaces = is_Face ? this.tgFaces + 1 : this.tgFaces;
                        card += is_Face ? clsFuncs.PopulateMultilangual("s_Face") + "; " : String.Empty;
                    }

                    // Hasil
                    if (!string.IsNullOrWhiteSpace(user))
                    {
                        // Removing two characters drops the final "; ". Example: "A; B; " becomes
                        // "A; B".
                        user = user.Remove(user.Length - 2, 2);
                        // Code "0" with false reports successes and code "1" with true reports
                        // failures; {0} is the user id and {1} is the label list.
                        this.exportToDevice.ShowCurrentUpdateStatus("0", clsFuncs.PopulateMultilangual("s_Upload_Result").Replace("{0}", item.sUserID).Replace("{1}", user), false, sbText);
                    }
                    if (!string.IsNullOrWhiteSpace(card))
                    {
                        card = card.Remove(card.Length - 2, 2);
                        this.exportToDevice.ShowCurrentUpdateStatus("1", clsFuncs.PopulateMultilangual("s_Upload_Result").Replace("{0}", item.sUserID).Replace("{1}", card), true, sbText);
                    }

                    user = null;
                    card = null;
                    tempIdMasukan = null;
                    id = null;
                    _idAdms = null;
                    accLevelIds = null;
                    _adms = null;
                }

                // Cek apakah perlu add no Access id.
                if (!isAccessUserExisted && no_acc_level.Count > 0)
                {
                    // Queued ids are sent in comma-separated batches of at most 50. Example: 120
                    // ids are sent as 50, 50 and 20.
                    string defAccId_add = await ADMSapi.GetDefaultLevel();
                    string ids = string.Empty;
                    int count = 0;
                    foreach (var val in no_acc_level)
                    {
                        ids = ids + val + ",";
                        count++;
                        // When the count reaches 50, the trailing comma is dropped, the batch is
                        // sent, and the buffer restarts empty.
                        if (count == 50)
                        {
                            // hapus x terakhir
                            ids = ids.Remove(ids.Length - 1, 1);
                            await ADMSapi.AddPersonToAccLevelByPersonIds(defAccId_add, ids);
                            count = 0;
                            ids = "";
                        }
                    }

                    // The remainder is sent only when the id count is not a multiple of 50;
                    // otherwise the buffer is already empty here.
                    if (ids != string.Empty)
                    {
                        // hapus x terakhir
                        ids = ids.Remove(ids.Length - 1, 1);
                        await ADMSapi.AddPersonToAccLevelByPersonIds(defAccId_add, ids);
                    }

                    defAccId_add = null;
                    ids = null;
                }

                if (is_Face)
                {
                    // Setting the upload status to 1 comes before polling, and the poll waits for
                    // the fourth ';'-separated part of the stored URL value to read "finished".
                    AppLib.Data.Function.UpdateFacePhotoUploadStatus(1);
                    var increment = 0;
                    while (true)
                    {
                        // The table is disposed each round and fetched again, so every check reads
                        // fresh data.
                        using (var data = AppLib.Data.Function.GetADMSLogin())
                        {
                            if (data != null && data.Rows.Count > 0)
                            {
                                // Fewer than four parts ends the wait at once with the 100 status.
                                // With four or more parts, any value other than "finished" keeps
                                // polling, and an empty table also keeps polling.
                                var item = data.Rows[0]["s_URL_Address"].ToString().Split(';');
                                if (item.Length > 3)
                                {
                                    if (item[3] == "finished")
                                    { this.exportToDevice.ShowCurrentUpdateStatus("100", "100", true, sbText); break; }
                                }
                                else
                                {
                                    this.exportToDevice.ShowCurrentUpdateStatus("100", "100", true, sbText);
                                    break;
                                }
                                item = null;
                            }
                        }
                        // The check runs with increment 0 through 21: that is 22 checks and 21
                        // waits of 2 seconds, about 42 seconds at most. A timeout exits without
                        // showing the 100 status.
                        if (increment > 20)
                            break;
                        else
                        {
                            // The delay is awaited, so the calling thread is not blocked during
                            // the wait.
                            await Task.Delay(2000);
                            increment++;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Only the message is logged, and any partial progress made before the exception
                // is kept.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, nameof(winUploadUser), nameof(UploadUserToAdms), ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Sends every stored template row of the user to ADMS and returns false on the first
        /// failed finger save or on any exception; with no rows it returns true without sending
        /// anything.
        /// </summary>
        private async Task<bool> UploadFingerprintToAdms(ObjUserInfo objUser, string sIdAdms, bool is_Fp, bool is_Face)
        {
            try
            {
                // This object carries the pin and ADMS id for every row; the non-finger branch
                // overwrites its other fields, so after the loop they hold the last such row's
                // values.
                AdmsBioTemplate add = new AdmsBioTemplate
                {
                    companyId = ADMSapi.CompanyId,
                    type = Constant.BiometricType.Fingerprint,
                    pin = objUser.sUserID,
                    templateNo = null,
                    templateValue = null,
                    majorVer = null,
                    minorVer = null,
                    duressFlag = null,
                    personIdAdms = sIdAdms
                };
                List<AdmsTemplateInfo> first = new List<AdmsTemplateInfo>();
                List<AdmsTemplateInfo> second = new List<AdmsTemplateInfo>();

                // Template rows are read from the temporary personnel store for this user.
                var dtTempPersonnel = AppLib.Data.Function.TempPersonnel_GetUserInfo(objUser, 0, 0);
                if (dtTempPersonnel != null && dtTempPersonnel.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtTempPersonnel.Rows)
                    {
                        string filepath = dr[Constant.TempPersonnel.Column.FilePath].ToString();
                        // Each column is converted from its string form, so an unparsable boolean
                        // or integer throws, is caught below and makes the whole call return
                        // false, including for the rows that follow.
                        bool is_finger = Convert.ToBoolean(dr[Constant.TempPersonnel.Column.IsFinger].ToString());

                        bool is_supervisor = Convert.ToBoolean(dr[Constant.TempPersonnel.Column.IsSupervisor].ToString());

                        int packageFlag = Convert.ToInt32(dr[Constant.TempPersonnel.Column.PackageFlag].ToString());
                        string templateNo = dr[Constant.TempPersonnel.Column.Finger_Custom].ToString();
                        int templateNo_no = Convert.ToInt32(dr[Constant.TempPersonnel.Column.Finger].ToString());
                        int majorVer = Convert.ToInt32(dr[Constant.TempPersonnel.Column.MajorVer].ToString());
                        int minorVer = Convert.ToInt32(dr[Constant.TempPersonnel.Column.MinorVer].ToString());
                        int algVer = Convert.ToInt32(dr[Constant.TempPersonnel.Column.AlgVer].ToString());


                        string welbetorTemplate = dr[Constant.TempPersonnel.Column.FingerTemplate].ToString();
                        // The supervisor flag becomes the duress flag, 1 or 0, for both the bio
                        // template and the finger save.
                        int duressFlag = is_supervisor ? 1 : 0;
                        int backup1 = 0;
                        int backup2 = 0;

                        // Every row is first added as a fingerprint bio template, whether or not
                        // it is marked as a finger; the call is awaited, so rows are sent one at a
                        // time in table order.
                        await Task.Run(async () =>
                        {
                            await ADMSapi.AddBioTemplate(new AdmsBioTemplate
                            {
                                companyId = ADMSapi.CompanyId,
                                type = Constant.BiometricType.Fingerprint,
                                pin = add.pin,
                                templateNo = templateNo,
                                templateValue = null,
                                majorVer = majorVer,
                                minorVer = minorVer,
                                duressFlag = is_supervisor ? 1 : 0,
                                personIdAdms = add.personIdAdms,
                                welbetorTemplate = welbetorTemplate,
                                backup1 = backup1,
                                backup2 = backup2
                            });
                        });

                        // Finger rows are also saved through SaveTemplateV2, keyed by the numeric
                        // finger column, while the custom finger column serves as the template
                        // number elsewhere.
                        if (is_finger)
                        {
                            #region Access

                            bool flag = false;
                            string template = String.Empty;
                            bool result = false;

                            // The finger number decides the flag, as with HasBackup below.
                            flag = (templateNo_no == 67) ? true : false;
                            template = dr[Constant.TempPersonnel.Column.FingerTemplate].ToString();

                            // This call passes this row's majorVer and minorVer; a false result
                            // ends the loop and returns false.
                            result = ADMSapi.SaveTemplateV2(
                                                            add.personIdAdms,
                                                            templateNo_no.ToString(),
                                                            add.templateValue,
                                                            majorVer,
                                                            minorVer,
                                                            duressFlag,
                                                            flag,
                                                            template,
                                                            backup1);
                            if (!result) return false;

                            #endregion

                        }
                        else
                        {
                            #region User Management  

                            // User Management
                            add.templateNo = templateNo;
                            // The duress, version, algorithm and backup fields are copied from
                            // this row into the shared object.
                            add.templateValue = null;
                            add.duressFlag = is_supervisor ? 1 : 0;
                            add.majorVer = majorVer;
                            add.minorVer = minorVer;
                            // The algorithm flag is true only when the stored algorithm version is
                            // exactly 9.
                            add.algVer = algVer == 9 ? true : false;
                            add.backup1 = backup1;
                            add.backup2 = backup2;

                            // The entry records the package flag, both finger identifiers and the
                            // backup flag, which is true only for finger number 67.
                            first.Add(new AdmsTemplateInfo
                            {
                                PackageFlag = packageFlag,
                                BiometricType = 1,
                                TemplateID = add.personIdAdms,
                                TemplateNo = templateNo,
                                TemplateValue = templateNo_no,
                                MajorVer = majorVer,
                                MinorVer = minorVer,
                                DurressFlag = is_supervisor ? 1 : 0,
                                AlgVer = algVer == 9 ? true : false,
                                HasBackup = templateNo_no == 67 ? true : false
                            });

                            #endregion
                        }
                    }
                }

                // Reaching this point means every finger row saved successfully and no conversion
                // or call threw.
                return true;
            }
            catch (Exception ex)
            {
                // The log entry holds the full exception text followed by its message, under the
                // declaring type's name.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MethodBase.GetCurrentMethod().DeclaringType.Name, string.Format("{0} - {1}", ex, ex.Message));
                return false;
            }
        }
    }
}
