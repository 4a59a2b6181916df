using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using AppLib.Data.api;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    /// <summary>
    /// The users' templates and the ADMS/WDMS server's copies of them, as the upload to and the
    /// import from the terminals use them. Bio templates (bio_type 8 palm, 9 visible-light face,
    /// ...) are rows of userbiotemplate, keyed by the user (workcode).
    /// </summary>
    public static partial class Function
    {
        private const int BioTypePalm = 8;

        /// <summary>The bio templates of the listed users (workcode, bio_type, bio_index, indexno, template, majorver, minorver, ...).</summary>
        public static DataTable User_GetBioTemplateByUserID(string userIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT * FROM userbiotemplate WHERE workcode IN (" + clsSQL.InList(userIDs, p, "u") + ") ORDER BY workcode, bio_type, bio_index", p);
        }

        /// <summary>The listed users with the name of their access group (AccGroupName) and their verify type as the user's save keeps it (UserVerifyType).</summary>
        public static DataTable User_GetUserInfo_UserList(string userIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT u.*, COALESCE(MIN(g.Name), '') AS AccGroupName, COALESCE(MIN(i.VerifyType), '') AS UserVerifyType FROM users u " +
                "LEFT JOIN accessgroup_user au ON au.UserID = u.UserID LEFT JOIN accessgroup g ON g.AccessGroupID = au.AccessGroupID LEFT JOIN userinfo i ON i.UserID = u.UserID " +
                "WHERE u.UserID IN (" + clsSQL.InList(userIDs, p, "u") + ") GROUP BY u.UserID ORDER BY u.UserID", p);
        }

        /// <summary>The first template of a stored template text that holds several ('|'-separated).</summary>
        public static string User_GetSingleBioTemplate(string template)
        {
            if (string.IsNullOrEmpty(template)) return string.Empty;
            return template.Split('|')[0].Trim();
        }

        /// <summary>Removes the user records whose ID is empty (what an interrupted terminal read can leave).</summary>
        public static bool ClearCorruptedUserID()
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM users WHERE TRIM(UserID) = ''");
        }

        /// <summary>The tooltip of a terminal in a list: its serial port (isSerialComm "1") or its network port.</summary>
        public static System.Windows.Controls.Grid GetConnectionString(string isSerialComm, string comPortNo, string commPort, string imagePath)
        {
            System.Windows.Controls.Grid grid = new System.Windows.Controls.Grid();
            grid.Children.Add(new System.Windows.Controls.TextBlock { Text = isSerialComm == "1" ? "COM" + comPortNo : commPort });
            return grid;
        }

        /// <summary>The ADMS server (signed in) as an entry of a terminal list, with the ID 0; null when it is not set up.</summary>
        public static DeviceInfo GetAnvizWDMSDevice()
        {
            DataTable login = GetADMSLogin();
            if (login == null || login.Rows.Count == 0) return null;
            string server = login.Rows[0]["sServer"].ToString();
            return new DeviceInfo { DeviceName = "AWDMS", IdDevice = 0, IPaddress = server, IPAddress = server };
        }

        #region The ADMS server's users (AWDMS)

        /// <summary>The company of the ADMS server sign-in, whose default access level the uploads use.</summary>
        public static string GetDefaultAccessLevel_AwdmsDB()
        {
            if (!string.IsNullOrEmpty(ADMSapi.CompanyId)) return ADMSapi.CompanyId;
            DataTable login = GetADMSLogin();
            return login != null && login.Rows.Count > 0 ? login.Rows[0]["CompanyName"].ToString() : string.Empty;
        }

        /// <summary>The number of users that are registered on the ADMS server (an ADMS ID is stored).</summary>
        public static int GetUserCount_AwdmsDB()
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE IdAdms <> ''").ToInt();
        }

        /// <summary>True when the user is registered on the ADMS server.</summary>
        public static bool CheckUserExist_AwdmsDB(string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE UserID = @userid AND IdAdms <> ''", P("@userid", userID)).ToInt() > 0;
        }

        /// <summary>The ADMS server's default access level.</summary>
        public static Task<string> User_GetAWDMSAccessLevelIds()
        {
            return ADMSapi.GetDefaultLevel();
        }

        /// <summary>The ADMS access level of an access group (the ADMS ID of its time set), else the default level.</summary>
        public static string User_GetAWDMSAccessLevelIdByAccessID(string accessGroup, string defaultLevelIds)
        {
            if (string.IsNullOrWhiteSpace(accessGroup)) return defaultLevelIds;
            string id = clsCommon.SQLGetSingleRecord("SELECT t.AdmsID FROM accessgroup g INNER JOIN timeset t ON t.TimeSetID = g.TimeSetID WHERE g.Name = @name",
                P("@name", accessGroup));
            return string.IsNullOrWhiteSpace(id) ? defaultLevelIds : id;
        }

        /// <summary>Sets the face photo sync state (the fourth ';'-separated field of the ADMS login's URL) that the upload polls.</summary>
        public static bool UpdateFacePhotoUploadStatus(int status)
        {
            DataTable login = GetADMSLogin();
            string url = login != null && login.Rows.Count > 0 ? login.Rows[0]["URL"].ToString() : string.Empty;
            List<string> fields = new List<string>(url.Split(';'));
            while (fields.Count < 4) fields.Add(string.Empty);
            fields[3] = status.ToString();
            return UpdateCloudLoginField("ADMS", "URL", string.Join(";", fields));
        }

        /// <summary>
        /// The user's fingerprint templates as the ADMS upload sends them (FilePath, IsFinger,
        /// IsSupervisor, Finger, Finger_Custom, FingerTemplate, AlgVer, MajorVer, MinorVer,
        /// PackageFlag), from template number <paramref name="fromFinger"/> on; version
        /// <paramref name="version"/> (0: any).
        /// </summary>
        public static DataTable TempPersonnel_GetUserInfo(ObjUserInfo user, int fromFinger, int version)
        {
            return clsCommon.SQLDataTable("SELECT '' AS FilePath, 'True' AS IsFinger, 'False' AS IsSupervisor, FingerIndex AS Finger, " +
                "CAST(FingerIndex AS CHAR) AS Finger_Custom, Template AS FingerTemplate, Version AS AlgVer, Version AS MajorVer, 0 AS MinorVer, 0 AS PackageFlag " +
                "FROM usertemplate WHERE UserID = @userid AND FingerIndex >= @from AND (@version = 0 OR Version = @version) ORDER BY FingerIndex",
                P("@userid", user.sUserID, "@from", fromFinger, "@version", version));
        }

        #endregion

        #region Templates read from the terminals

        /// <summary>True when the template is already stored (a fingerprint, or with <paramref name="isFace"/> a face template).</summary>
        public static bool CheckFP_Existed(string template, string format, bool isFace)
        {
            string table = isFace ? "userface" : "usertemplate";
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM " + table + " WHERE Template = @template", P("@template", template)).ToInt() > 0;
        }

        /// <summary>True when version-10 fingerprint templates of the user are stored.</summary>
        public static bool User_TemplateFp10_Check_FP(string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM usertemplate WHERE UserID = @userid AND Version = 10", P("@userid", userID)).ToInt() > 0;
        }

        /// <summary>Stores a fingerprint template that the ADMS server holds (its version's major number; 10 when it has none).</summary>
        public static bool User_AWDMSBioTemplate_InsertFp(string userID, AdmsTemplateInfo template)
        {
            int version = clsCommon.ToInt((template.version ?? string.Empty).Split('.')[0]);
            clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid AND FingerIndex = @finger AND Version = @version",
                P("@userid", userID, "@finger", template.templateNo, "@version", version == 0 ? 10 : version));
            return clsCommon.SQLUpdateCommand("INSERT INTO usertemplate (UserID, FingerIndex, Template, Version) VALUES (@userid, @finger, @template, @version)",
                P("@userid", userID, "@finger", template.templateNo, "@template", template.template ?? string.Empty, "@version", version == 0 ? 10 : version));
        }

        /// <summary>Stores the face photo of a user (base64).</summary>
        public static bool User_AWDMSBioTemplate_InsertFacePhoto(string userID, string photo)
        {
            return clsSQL.User_UpdatePhoto(userID, photo);
        }

        /// <summary>Stores (replaces) one bio template of a user read from a terminal.</summary>
        public static bool User_BioTemplate_Insert(string userID, string template, string bioType, int index, int flag, int type)
        {
            clsCommon.SQLUpdateCommand("DELETE FROM userbiotemplate WHERE workcode = @userid AND bio_type = @type AND bio_index = @index",
                P("@userid", userID, "@type", clsCommon.ToInt(bioType), "@index", index));
            return clsCommon.SQLUpdateCommand("INSERT INTO userbiotemplate (workcode, bio_type, bio_index, indexno, template, valid, duress) " +
                "VALUES (@userid, @type, @index, @index, @template, 1, @duress)",
                P("@userid", userID, "@type", clsCommon.ToInt(bioType), "@index", index, "@template", template ?? string.Empty, "@duress", flag == 3 ? 1 : 0));
        }

        #endregion

        #region Palm templates (bio type 8)

        /// <summary>True when palm templates of the user are stored.</summary>
        public static bool User_Palm_Check(string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userbiotemplate WHERE workcode = @userid AND bio_type = @type",
                P("@userid", userID, "@type", BioTypePalm)).ToInt() > 0;
        }

        /// <summary>
        /// The palm templates of a user, or of the users of a list written "#a##b#": Id, workcode,
        /// bio_index, template, majorver, minorver, and the same as the USB export names them
        /// (PalmUserPIN, BioNumber, BioData, BioTypeNo, Major_Ver, Minor_Ver, BioFormat, BioTemp_Format, BioQuality, BioTempSize).
        /// </summary>
        public static DataTable User_GetPalm(string userIDs)
        {
            Dictionary<string, object> p = P("@type", BioTypePalm);
            string list = clsSQL.InList(userIDs, p, "u");
            return clsCommon.SQLDataTable("SELECT id AS Id, workcode, bio_index, template, majorver, minorver, workcode AS PalmUserPIN, bio_index AS BioNumber, " +
                "template AS BioData, bio_type AS BioTypeNo, majorver AS Major_Ver, minorver AS Minor_Ver, bio_format AS BioFormat, bio_format AS BioTemp_Format, " +
                "valid AS BioQuality, LENGTH(template) AS BioTempSize FROM userbiotemplate WHERE bio_type = @type AND workcode IN (" + list + ") ORDER BY workcode, bio_index", p);
        }

        /// <summary>Stores one palm template of a user.</summary>
        public static bool User_Palm_Add(string userID, string template, int index)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO userbiotemplate (workcode, bio_type, bio_index, indexno, template, valid) VALUES (@userid, @type, @index, @index, @template, 1)",
                P("@userid", userID, "@type", BioTypePalm, "@index", index, "@template", template ?? string.Empty));
        }

        /// <summary>Stores palm templates; with <paramref name="replace"/> the users' stored palms are removed first.</summary>
        public static bool User_Palm_Add(List<ObjBioTemplate> templates, bool replace)
        {
            bool ok = true;
            if (replace)
                foreach (ObjBioTemplate t in templates)
                    User_Palm_Remove(t.userId);
            foreach (ObjBioTemplate t in templates)
                ok &= clsCommon.SQLUpdateCommand("INSERT INTO userbiotemplate (workcode, bio_type, bio_index, indexno, bio_no, bio_format, template, majorver, minorver, valid, duress) " +
                    "VALUES (@userid, @type, @index, @index, @no, @format, @template, @major, @minor, @valid, @duress)",
                    P("@userid", t.userId, "@type", BioTypePalm, "@index", t.bio_index, "@no", t.bio_no, "@format", t.bio_format, "@template", t.template ?? string.Empty,
                      "@major", t.majorver ?? string.Empty, "@minor", t.minorver ?? string.Empty, "@valid", t.valid, "@duress", t.duress));
            return ok;
        }

        /// <summary>Removes the user's palm templates.</summary>
        public static bool User_Palm_Remove(string userID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM userbiotemplate WHERE workcode = @userid AND bio_type = @type", P("@userid", userID, "@type", BioTypePalm));
        }

        /// <summary>Removes palm templates by their IDs (a comma-separated list).</summary>
        public static bool User_Palm_Remove_byId(string ids)
        {
            Dictionary<string, object> p = P("@type", BioTypePalm);
            return clsCommon.SQLUpdateCommand("DELETE FROM userbiotemplate WHERE bio_type = @type AND id IN (" + clsSQL.InList(ids, p, "i") + ")", p);
        }

        #endregion
    }
}
