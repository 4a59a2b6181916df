/*
 * Pushes one user's record, card number and fingerprint and face templates to external user
 * services and devices, as part of the winChangeUserID window. SetDeviceUser works against the
 * WDMS API in a fixed order. It reads the device's site, updates or creates the remote user with
 * that site in its area list, then adds fingerprint and face templates only when the server
 * reports none for the user. Task_GetUserInfo sends the same kinds of data through the ADMS API,
 * but only after both the login and the user create succeed, and each batch upload is also gated
 * on the ADMS expiry date. ChangeUserID_Thread2 picks a per-device path from ControllerFlag and
 * CommunicationMode, and UploadUserToController sends fingerprints to a controller found by serial
 * number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using DevExpress.Xpf.Core;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.Data.api;
using AppLib.Data;
using AppLib.Data.model;

namespace Ingress.User
{
    public partial class winChangeUserID : DXWindow
    {
        /// <summary>
        /// hikvision 에 사용자 등록과 지문 등록
        /// </summary>
        public async Task SetDeviceUser(ObjUserInfo obj, DataTable dtFP10, DataTable dtFace, string sSerialno)
        {
            // A null table counts as empty, so the fingerprint and face sections below are skipped
            // rather than failing when their table is null or has no rows.
            bool blnUpdateCnoFace = dtFace != null && dtFace.Rows.Count > 0;
            bool blnUpdateCnoFp = dtFP10 != null && dtFP10.Rows.Count > 0;
            bool blnUpdateCno = false;

            int iFpUpdateCnt = 0;
            int iFpAddCnt = 0;
            int iFpFailCnt = 0;

            string loginID = String.Empty;
            string loginPassword = String.Empty;
            string pin = String.Empty;
            bool resultLogin = false;

            iFpAddCnt = clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(obj.sUserID, ConfigSet.clsConfig.USER_ID));
            // The converted name is written back into obj.sUsername, and the create branch later
            // uses it as emp_name.
            obj.sUsername = AppLib.Data.Function.ToDeviceUsername(obj.sUsername);

            string sSite = String.Empty;

            // Only the first device row's site column is read. If the lookup returns null or no
            // rows, sSite stays empty, and the existing-user branch below then sends no update at
            // all.
            DataTable dtDevice = await WDMSapi.GetDevice(sSerialno);

            try
            {
                if (dtDevice != null && dtDevice.Rows.Count > 0)
                {
                    sSite = dtDevice.Rows[0]["site"].ToString();
                }
            }
            finally { dtDevice?.Dispose(); dtDevice = null; }

            // users 등록 부분

            List<WDMS_User_Info_Model> lstUsers = await WDMSapi.GetUserInfoAsync_list(obj.sUserID, 100);

            // A non-empty list means the user already exists on the server. Only its first entry
            // is used, and the update keeps that entry's password, verify mode and privilege
            // instead of the local values.
            if (lstUsers.Count > 0)
            {
                WDMS_User_Update_Model objUser = new WDMS_User_Update_Model();

                // The card falls back to the user ID plus "R" when the local card is NONE_CARD or
                // empty; for example, user "1001" with card "" is sent as "1001R".
                objUser.card = obj.sCardNo != ConfigSet.clsConfig.NONE_CARD && obj.sCardNo != "" ? obj.sCardNo : obj.sUserID + "R";
                objUser.emp_name = (lstUsers[0].emp_name == String.Empty) ? obj.sUserID : lstUsers[0].emp_name;
                objUser.password = lstUsers[0].password;
                objUser.verify = lstUsers[0].verify;
                objUser.privilege = lstUsers[0].privilege;

                int sDevSite = clsCommon.ToInt(sSite);

                // The remote update is sent only when the device has a site. For example, site "3"
                // with an existing area of [1,2] sends [1,2,3], while an area of [1,3] is sent
                // unchanged.
                if (!sSite.Equals(string.Empty))
                {
                    if (lstUsers[0].area.Contains(sDevSite))
                    {
                        objUser.area = lstUsers[0].area;
                    }
                    else
                    {
                        // list_area is the fetched user's own list, not a copy, so Add also
                        // changes lstUsers[0].area.
                        List<int> list_area = lstUsers[0].area;
                        list_area.Add(sDevSite);
                        objUser.area = list_area;
                    }

                    // The server record is addressed by the id of the fetched entry, not by the
                    // local user ID.
                    bool isSuccess = await WDMSapi.SetUserInfo(lstUsers[0].id.ToString(), objUser);

                } // 유저 사이트 정보가 있는경우

                objUser = null;
            }
            else
            {
                // model만든다.
                WDMS_User_Create_Model objCreate = new WDMS_User_Create_Model();

                // For a new user the local values are used: pin is the user ID, password,
                // privilege and verify type come from obj, department is fixed to "-" and an empty
                // name falls back to the user ID.
                objCreate.pin = obj.sUserID;
                objCreate.card = obj.sCardNo != ConfigSet.clsConfig.NONE_CARD && obj.sCardNo != "" ? obj.sCardNo : obj.sUserID + "R";
                objCreate.password = obj.sPassword;
                objCreate.emp_name = (obj.sUsername == String.Empty) ? obj.sUserID : obj.sUsername;
                objCreate.department = "-";
                objCreate.privilege = obj.iPrivilege.ToString();
                objCreate.verify = obj.UserVerifyType.ToString();

                // object params area = 지문이나 얼글기를 등록할때와 같은 곳에 등록한다.
                List<int> list_area = new List<int>();
                list_area.Add(clsCommon.ToInt(sSite));
                objCreate.area = list_area;

                bool isCreatedUser = await WDMSapi.AddUser(objCreate);

                objCreate = null;
                list_area = null;
            }

            // Rows are walked by index, but the templates are read from obj.objFP10[i], so
            // obj.objFP10 must have at least as many entries as dtFP10 has rows or the indexing
            // throws.
            if (blnUpdateCnoFp)
            {
                string sEmployee = "n_";

                // 데이터 테이블의 row 갯수만큼 넣어준다.
                for (int i = 0; i < dtFP10.Rows.Count; i++)
                {
                    // The employee key is looked up again on every pass. If nothing is found, the
                    // previous value, or the initial "n_", is kept and sent.
                    DataTable dtFpUser = await WDMSapi.GetUserInfoAsync(obj.sUserID, 100);

                    try
                    {
                        if (dtFpUser != null && dtFpUser.Rows.Count > 0)
                        {
                            sEmployee = dtFpUser.Rows[0]["employee"].ToString();
                        }
                    }
                    finally { dtFpUser?.Dispose(); dtFpUser = null; }

                    bool blnFpExist = false;
                    // The check is by user ID with no finger index. Once any template exists for
                    // the user, every later row takes the else branch and nothing more is added
                    // for that user.
                    DataTable dtFPCheck = await WDMSapi.GetFpTemplateAsync(obj.sUserID, 100);
                    try { blnFpExist = dtFPCheck != null && dtFPCheck.Rows.Count > 0 ? true : false; }
                    finally { dtFPCheck?.Dispose(); dtFPCheck = null; }

                    if (blnFpExist == false)
                    {
                        // model을 만든다.
                        WDMS_User_FP_Create_Model objFP = new WDMS_User_FP_Create_Model();

                        objFP.template = obj.objFP10[i].sTmpData;                        
                        objFP.template_id = obj.objFP10[i].idwFingerIndex.ToString();
                        // template_id is the finger index stored on the object. size is computed
                        // from the template string by GetOriginalLengthInBytes, not taken from the
                        // table.
                        objFP.size = GetOriginalLengthInBytes(obj.objFP10[i].sTmpData).ToString();
                        objFP.employee = sEmployee;
                        objFP.valid = "1";

                        bool isInsertedUserPW = await WDMSapi.AddUserFp(objFP);

                        // resultLogin is overwritten on each pass, so it only reflects the last
                        // row processed.
                        resultLogin = isInsertedUserPW;

                        objFP = null;
                    }
                    else
                    {
                        resultLogin = true;
                    }
                }
            }

            // 얼굴 인식 넣기
            if (blnUpdateCnoFace)
            {
                string sEmployee = "n_";

                // This runs once per dtFace row, but each pass uploads obj.objFace[0], the first
                // face on the object; drFace itself is never read.
                foreach (DataRow drFace in dtFace.Rows)
                {
                    DataTable dtFaceUser = await WDMSapi.GetUserInfoAsync(obj.sUserID, 100);

                    try
                    {
                        if (dtFaceUser != null && dtFaceUser.Rows.Count > 0)
                        {
                            sEmployee = dtFaceUser.Rows[0]["employee"].ToString();
                        }
                    }
                    finally { dtFaceUser?.Dispose(); dtFaceUser = null; }

                    bool blnFaceExist = false;
                    // Unlike the fingerprint check, the face check is keyed by the employee value
                    // resolved just above, not by the user ID.
                    DataTable dtFaceCheck = await WDMSapi.GetFaceTemplateAsync(sEmployee, 100);

                    try { blnFaceExist = dtFaceCheck != null && dtFaceCheck.Rows.Count > 0 ? true : false; }
                    finally { dtFaceCheck?.Dispose(); dtFaceCheck = null; }

                    if (blnFaceExist == false)
                    {
                        ObjFace objFace = obj.objFace[0];
                        // WDMSFaceList splits the single stored face string into several template
                        // models, each with its own id, data and length, and each one is posted in
                        // its own call.
                        List<User_WDMS_Face_Model> lst_face_models = AppLib.Data.Function.WDMSFaceList(objFace.sTmpData);

                        int intCreateSuccessCount = 0;

                        for (int i = 0; i < lst_face_models.Count; i++)
                        {
                            WDMS_User_Face_Create_Model objFace_Model = new WDMS_User_Face_Create_Model();

                            objFace_Model.template = lst_face_models[i].sTemplateData;
                            // The template id arrives as a string and is converted with ToInt,
                            // while size is taken as the integer length carried by the model.
                            objFace_Model.template_id = clsCommon.ToInt(lst_face_models[i].sTemplateId); 
                            objFace_Model.size = lst_face_models[i].iTmpLength;
                            objFace_Model.employee = sEmployee;
                            objFace_Model.valid = 1;
                            bool isInserted = await WDMSapi.AddUserFace(objFace_Model);

                            // resultLogin ends up holding the outcome of the last face posted, and
                            // intCreateSuccessCount tallies the posts that returned true.
                            resultLogin = isInserted;

                            if(isInserted)
                            {
                                intCreateSuccessCount++;
                            }

                            objFace_Model = null;
                        }

                        objFace = null;
                        lst_face_models = null;
                    }
                }
            }
            
        }

        /// <summary>
        /// Registers the user on the ADMS server and then pushes the card settings, access group,
        /// FP9, FP10 and face data for device sSerialno. Nothing after the login is sent unless
        /// LoginAsync and CreateUser both return true. Any exception, including a null dtFP9,
        /// dtFP10 or dtFace reaching .Rows, is caught and written to the error log, so the caller
        /// never sees it.
        /// </summary>
        private async Task Task_GetUserInfo(ObjUserInfo obj, DataTable dtFP9, DataTable dtFP10, DataTable dtFace, string sSerialno)
        {

            bool bLoggedIn = false;
            bool bFazPass = false;
            bool bFazPassNotRegistered = false;

            // These fixed defaults fill the new ADMS user record; none of them is read from obj.
            int DONOTSYNC = 0;
            string sOwnerPass = string.Empty;
            string sInstitutionId = string.Empty;
            int AuthorityShareID = 0;
            string sEmployeeID = string.Empty;
            int GrpNameID = 0;
            string GrpName = string.Empty;
            int BioCondition = 0;
            int WarningType = 0;

            try
            {
                // With a domain PC set and an MSSQL database the sync is refused. The splash
                // screen is closed first so the message box is visible, then the method returns
                // without logging in.
                if (AppLib.IngressLib.SystemSettings.DomainPc.Length > 1 && AppLib.IngressLib.SystemSettings.Database == DatabaseType.MSSQLServer)
                {
                    DevExpress.Xpf.Core.ThemedWindow.CloseSplashScreenWindow();
                    System.Windows.MessageBox.Show("Please switch to Mysql Database before Sync WDMS.");
                    return;
                }
                bLoggedIn = await AppLib.Data.api.ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword,MainWindow.gAdmsDomainUrl);
                if (bLoggedIn == true)
                {
                    var objUserList = new List<WDMS_User_Info_Model>{
                        new WDMS_User_Info_Model{
                            // ObjectType 2 is sent as "4"; every other value is sent as its own
                            // string.
                            ObjectType = (obj.ObjectType.ToString() == "2" ? "4" : obj.ObjectType.ToString()),
                            UserId = obj.UserId,
                            Password = clsCommon.RemoveNonEngChar(clsCommon.ReverseHexOrder(Ingress.Crypto.Encrypt(obj.Password))),
                            Password1 = obj.Card,
                            DisplayName = clsCommon.RemoveNonEngChar(obj.Name),
                            Gender_Id = obj.Gender,
                            DONOTSYNC = DONOTSYNC,
                            UserGroup = obj.UserGroup.ToString(),
                            OwnerPass = sOwnerPass,
                            Institution_Id = sInstitutionId,
                            AuthorityShareID = AuthorityShareID,
                            UserCode = obj.UserID,
                            EmpIdentityCode = obj.EmployeeID,
                            GrpNameID = GrpNameID,
                            GrpName = GrpName,
                            Memo_Info = obj.Memo,
                            BioCondition = BioCondition,
                            WarningType = WarningType
                        }
                    };

                    // The password is encrypted, its hex order is reversed, and non-English
                    // characters are stripped. The same chain is repeated for the device update
                    // below, so both records carry the same value.
                    var objCreateMultiUser = await AppLib.Data.api.ADMSapi.CreateUser(objUserList);
                    
                    
                    // Inside this block objCreateMultiUser is always true, so every later ternary
                    // on it picks obj.UserId and never ADMSapi.Wdms_UserId.
                    if (objCreateMultiUser)
                    {                        
                        #region sync Card

                        // lstCardID stays empty in this method, so CreateMultiAccLevel receives an
                        // empty list.
                        var lstCardID = new List<int>();
                        // VerificationMethod examples: Finger 2 gives "2"; Finger 0 with card
                        // "12345" gives "3"; Finger 0 with an empty card gives "22". IsDeleted is
                        // 1 only when Enabled is 0. CardNo is sent empty here, while the card
                        // travels as Password1 on the user record above.
                        var objUserUpdate = new WDMS_User_Update_Model
                        {
                            Devices_Sn = sSerialno,
                            UserId = Convert.ToInt32(obj.UserId.ToString()),
                            CardNo = string.Empty,                            
                            Password = clsCommon.RemoveNonEngChar(clsCommon.ReverseHexOrder(Ingress.Crypto.Encrypt(obj.Password))),
                            VerificationMethod = obj.Finger > 0 ? "2" : (obj.Finger == 0 && obj.Card != string.Empty) ? "3" : "22",
                            TimeZoneInfo = obj.TimeZone,
                            IsActivated = 0,
                            IsDeleted = (obj.Enabled == 0 ? 1 : 0),
                            ObjectCategory = obj.ObjectType.ToString() == "2" ? "ETCOM" : "ATT"
                        };

                        var objCreateMultiDevice = await ADMSapi.UpdateDeviceUser(objUserUpdate);
                        // bLoggedIn is already true at this point, so the effective gate is the
                        // expiry date. After gAdmsExpiryDate passes, this call and each batch
                        // upload below are skipped without any message.
                        if (bLoggedIn == true)
                        {
                            if (DateTime.Now <= MainWindow.gAdmsExpiryDate)
                            {
                                var bloguserdevice = await ADMSapi.CreateMultiAccLevel(lstCardID);
                            }
                        }

                        //Access Group Links

                        if (obj.AccessGroup != 0)
                        {
                            var objAccessGroup = new List<WDMS_User_AccessGroup_Model>{
                                new WDMS_User_AccessGroup_Model{
                                    AccessGroup_Id = obj.AccessGroup.ToString(),
                                    UserId = (objCreateMultiUser == true ? obj.UserId : AppLib.Data.api.ADMSapi.Wdms_UserId)
                                }
                            };
                            if (bLoggedIn == true)
                            {
                                if (DateTime.Now <= MainWindow.gAdmsExpiryDate)
                                {
                                    var bAccessGroup = await ADMSapi.CreateMultiAccessGroup(objAccessGroup);
                                }
                            }
                        }

                        #endregion

                        #region sync FP9

                        // FP9 rows with an empty FpStr are skipped. Convert.ToInt32 on FingerID
                        // throws on a non-numeric value, which abandons the rest of the sync
                        // through the catch below.
                        if (dtFP9.Rows.Count > 0)
                        {
                            string sFPTemp = string.Empty;
                            string sFPTemp9 = string.Empty;

                            var objFPList = new List<WDMS_User_FP_Create_Model>();

                            foreach (DataRow dr in dtFP9.Rows)
                            {
                                if (!string.IsNullOrEmpty(dr["FpStr"].ToString()))
                                {
                                    sFPTemp = dr["FpStr"].ToString();

                                    // Both forms are computed for every row. The byte-reversed
                                    // string is sent only when DevMacID is neither 60 nor 50; for
                                    // example, DevMacID 60 sends FpStr unchanged.
                                    sFPTemp9 = clsCommon.ReverseByteStr(sFPTemp);

                                    var objFP = new WDMS_User_FP_Create_Model
                                    {
                                        UserId = (objCreateMultiUser == true ? obj.UserId : AppLib.Data.api.ADMSapi.Wdms_UserId),
                                        FingerId = Convert.ToInt32(dr["FingerID"].ToString()),
                                        Valid = 1,
                                        Duress = 0,
                                        FpTmp =
                                            AppLib.lib.clsCommon.ToInt(dr["DevMacID"].ToString()) == 60 ? sFPTemp : (AppLib.lib.clsCommon.ToInt(dr["DevMacID"].ToString()) == 50
                                                ? sFPTemp : sFPTemp9)
                                    };

                                    objFPList.Add(objFP);
                                }

                            }
                            // All valid rows go in one CreateMultiFP9 call, and nothing is sent
                            // when every FpStr was empty.
                            if (objFPList.Any())
                            {
                                if (bLoggedIn == true)
                                {
                                    if (DateTime.Now <= MainWindow.gAdmsExpiryDate)
                                    {
                                        var objFP_Success = await AppLib.Data.api.ADMSapi.CreateMultiFP9(objFPList);
                                    }
                                }
                            }
                        }

                        #endregion

                        #region sync FP10

                        // FP10 follows the same rule as FP9, written out as nested ifs: DevMacID
                        // 60 or 50 sends the raw FpStr, and any other value sends the
                        // byte-reversed one.
                        if (dtFP10.Rows.Count > 0)
                        {
                            string sFPTemp = string.Empty;

                            string rFPTemp10 = string.Empty;

                            var objFPList = new List<WDMS_User_FP_Create_Model>();

                            foreach (DataRow dr in dtFP10.Rows)
                            {
                                if (!string.IsNullOrEmpty(dr["FpStr"].ToString()))
                                {
                                    sFPTemp = dr["FpStr"].ToString();

                                    rFPTemp10 = clsCommon.ReverseByteStr(sFPTemp);

                                    #region include MB Device 50, 60

                                    var objFP = new WDMS_User_FP_Create_Model();

                                    if (clsCommon.ToInt(dr["DevMacID"].ToString()) == 60)
                                    {
                                        objFP = new WDMS_User_FP_Create_Model
                                        {
                                            UserId = (objCreateMultiUser == true ? obj.UserId : AppLib.Data.api.ADMSapi.Wdms_UserId),
                                            FingerId = Convert.ToInt32(dr["FingerID"].ToString()),
                                            Valid = 1,
                                            Duress = 0,
                                            FpTmp = sFPTemp
                                        };

                                    }
                                    else
                                    {
                                        if (clsCommon.ToInt(dr["DevMacID"].ToString()) == 50)
                                        {
                                            objFP = new WDMS_User_FP_Create_Model
                                            {
                                                UserId = (objCreateMultiUser == true ? obj.UserId : AppLib.Data.api.ADMSapi.Wdms_UserId),
                                                FingerId = Convert.ToInt32(dr["FingerID"].ToString()),
                                                Valid = 1,
                                                Duress = 0,
                                                FpTmp = sFPTemp
                                            };

                                        }
                                        else
                                        {
                                            objFP = new WDMS_User_FP_Create_Model
                                            {
                                                UserId = (objCreateMultiUser == true ? obj.UserId : AppLib.Data.api.ADMSapi.Wdms_UserId),
                                                FingerId = Convert.ToInt32(dr["FingerID"].ToString()),
                                                Valid = 1,
                                                Duress = 0,
                                                FpTmp = rFPTemp10
                                            };

                                        }
                                    }

                                    objFPList.Add(objFP);

                                    #endregion
                                }

                            }
                            if (objFPList.Any())
                            {
                                if (bLoggedIn == true)
                                {
                                    if (DateTime.Now <= MainWindow.gAdmsExpiryDate)
                                    {
                                        // The FP10 batch is sent as a single call, under the same
                                        // login and expiry gates as FP9.
                                        var objFP_Success = await AppLib.Data.api.ADMSapi.CreateMultiFP10(objFPList);
                                    }
                                }
                            }
                        }
                        #endregion

                        #region sync Face

                        if (dtFace.Rows.Count > 0)
                        {
                            byte[] imageBytes;
                            string sTemplate;

                            for (int iFace = 0; iFace <= dtFace.Rows.Count - 1; ++iFace)
                            {
                                sTemplate = dtFace.Rows[iFace]["Face"].ToString();
                                // ResizeFacePhoto resizes the stored photo as a .jpg under the
                                // Uploads folder, and its result replaces the raw column value
                                // read on the line above.
                                sTemplate = await AppLib.Data.Function.ResizeFacePhoto(SystemSettings.StartupPath + "\\Uploads", dtFace.Rows[iFace]["Face"].ToString(), ".jpg");

                                // A result longer than 30000 characters, for example 45000, is
                                // redone: the raw column is decoded from base64 and resized
                                // through ResizeImage under a file named after the user ID. A
                                // value that is not valid base64 throws FormatException and ends
                                // the sync.
                                if (sTemplate.Length > 30000)
                                {
                                    imageBytes = Convert.FromBase64String(dtFace.Rows[iFace]["Face"].ToString());
                                    sTemplate = AppLib.Data.Function.ResizeImage(SystemSettings.StartupPath + "\\Uploads", imageBytes, obj.UserId + ".jpg");
                                    imageBytes = null;
                                }
                                
                                // Each face row is sent in its own one-element list with FID 50,
                                // SIZE 0 and VALID 0, so three face rows make three
                                // CreateMultiFace calls.
                                var objFaceList = new List<AppLib.Data.model.User_WDMS_Face_Model> {
                                    new AppLib.Data.model.User_WDMS_Face_Model {
                                        PIN = (objCreateMultiUser == true ? obj.UserId.ToString() : AppLib.Data.api.ADMSapi.Wdms_UserId.ToString()),
                                        FID = 50,
                                        SIZE = 0,
                                        VALID = 0,
                                        TMP = sTemplate
                                    }
                                };
                                if (bLoggedIn == true)
                                {
                                    if (DateTime.Now <= MainWindow.gAdmsExpiryDate)
                                    {
                                        var objFace_Success = await AppLib.Data.api.ADMSapi.CreateMultiFace(objFaceList);
                                    }
                                }
                            }

                        }

                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // The logged location is the class name, a dot and the method name, with the entry
                // assembly version appended directly and no separator.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().FullName + "." + MethodBase.GetCurrentMethod().Name + Assembly.GetEntryAssembly().GetName().Version.ToString(), MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Applies the user-ID change to one device and returns the audit text collected along the
        /// way. The builder is returned even after an invalid device or an exception, in which case
        /// it may be empty. Which path runs is decided first by ControllerFlag and then by
        /// CommunicationMode.
        /// </summary>
        private async Task<StringBuilder> ChangeUserID_Thread2(DeviceInfo objDevice, ObjUserInfo obj, DataTable dtUserTemplateFP9, DataTable dtUserTemplateFP10, DataTable dtUserFace, bool isDownloadAttnPhoto)
        {
            StringBuilder contextAudit = new StringBuilder();
            // The locale is set before any device work, so any text produced below uses it.
            clsCommon.SetLocale();
            try
            {
                if (!clsFuncs.IsValidDevice(objDevice.DeviceID)) return contextAudit;

                // Flag "4" marks an ADMS device. It is handled entirely by these three calls in
                // order and returns before CommunicationMode is examined.
                if (objDevice.ControllerFlag == "4")
                {
                    ChangeUserID_ThreadADMSDataIP(objDevice, contextAudit);
                    ChangeUserID_DownloadUserID_ADMS(objDevice.DeviceID);
                    // The record written here and in the SAC and SDK paths is the
                    // UserInfo_Existing member, not the obj parameter.
                    UpdateInDB_ADMS(UserInfo_Existing, objDevice.DeviceID);
                    return contextAudit;
                }

                bool IsConnected = false;

                // CommunicationMode 10 selects a SAC controller. The connection is made and the
                // audit entry written before the user and template tables are transferred.
                if (objDevice.CommunicationMode == 10)
                {
                    #region --- For SAC Controller ---

                    #region --- Connect to SAC Controller ---
                    await ChangeUserID_ConnectSAC(objDevice, contextAudit);
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), "ChangeUserID_SAC", auditUser, "", "", "", objDevice.SerialNo, "Comminication In Progress");
                    #endregion

                    #region --- Transfer User ---
                    await UpdateUserIDInSAC(UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, objDevice.SerialNo);
                    #endregion

                    #endregion
                }
                else if (objDevice.CommunicationMode != 12)
                {
                    CZKEMClass axCZKEM1 = new CZKEMClass();
                    IsConnected = clsFuncs.ConnectDevice(axCZKEM1, objDevice);
                    if (IsConnected)
                    {
                        string serialnumber = "";
                        axCZKEM1.GetSerialNumber(objDevice.MachineNo, out serialnumber);
                        // The activation check uses the serial number read back from the connected
                        // device. On failure the device is disconnected while still enabled, and
                        // nothing is changed.
                        if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, serialnumber)) { axCZKEM1.Disconnect(); return contextAudit; }
                        // The terminal is disabled while its user data changes. RefreshData runs
                        // before it is enabled again so the changes take effect, and the device is
                        // disconnected last.
                        axCZKEM1.EnableDevice(objDevice.MachineNo, false);
                        ChangeUserID_ThreadZKTecoDataIP(objDevice, axCZKEM1, contextAudit);
                        ChangeUserID_DownloadUserID(axCZKEM1, objDevice.MachineNo);
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.AuditTrail.ToString(), "ChangeUserID_", auditUser, "", "", "", objDevice.SerialNo, "Comminication In Progress");
                        UpdateInDevice(UserInfo_Existing, dtUserTemplateFP9, dtUserTemplateFP10, dtUserFace, objDevice.DeviceID, axCZKEM1, objDevice.MachineNo);
                        axCZKEM1.RefreshData(objDevice.MachineNo);
                        axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                        axCZKEM1.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry uses fixed names rather than the reflected method name used in
                // Task_GetUserInfo.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winChange1", "ChangeUserIDInProgress", ex.ToString());
            }
            return contextAudit;
        }

        /// <summary>
        /// Fingerprints are uploaded only when a controller is registered under sSerialno. Only
        /// dt10 is used here; obj's fingerprint field travels by ref into the upload.
        /// </summary>
        private async Task UploadUserToController(ObjUserInfo obj, DataTable dt9, DataTable dt10, DataTable dtFace, string sSerialno)
        {
            #region Controller
            if (clsSQL.Controller_GetControllerBySerialNo(sSerialno) > 0)
            {
                await UploadFingerprintToController(obj, dt10);
            }
            #endregion
        }

        private async Task UploadFingerprintToController(ObjUserInfo obj, DataTable dt10)
        {
            #region Fingerprint

            // The call is made ten times per row with identical arguments, because the loop
            // counter i is not passed. obj.sFingerPrint is passed by ref, so the call can replace
            // it between passes, and Finger_GetDataViaDrv.AC selects how the data is taken.
            // Nothing here is awaited, so the method completes synchronously.
            foreach (DataRow drrd in dt10.Rows)
            {
                for (int i = 0; i < 10; i++)
                {
                    DataAccess2021.Controller.Device_AddFingerprint(obj.sUserID, drrd["FingerID"].ToString(), ref obj.sFingerPrint, Client.Finger_GetDataViaDrv.AC, drrd["Template"].ToString());
                }
            }

            #endregion
        }
    }
}
