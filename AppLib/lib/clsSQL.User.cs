using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The users' columns under the names that the user screens (pnlUser, winAddNew) and the pay class's user list (pnlPayClass) write them, and the monitor (pnlMonitor) reads the valid-to date.</summary>
        private static readonly Dictionary<string, string> UserFieldColumns = new Dictionary<string, string>
        {
            { "E-MailAddr", "Email" }, { "EmpCode", "EmployeeID" }, { "Remarks", "Remark" }, { "sUsername", "Name" },
            { "sNationality", "Nationality" }, { "iMaritalStatus", "MaritalStatus" }, { "iReligion", "Religion" }, { "sRace", "Race" },
            { "sIssueDate", "IssueDate" }, { "cValidFrom", "IssueDate" }, { "sExpiryDate", "ExpiryDate" }, { "cValidTo", "ExpiryDate" }, { "ValidDate", "ExpiryDate" },
            { "cDOB", "DOB" }, { "emergency_name", "EmergencyName" }, { "emergency_contact", "EmergencyContact" }, { "emergency_relation", "EmergencyRelation" },
            { "sPassword", "Password" }, { "iPrivilege", "Privilege" }, { "iUserVerifyType", "VerifyType" }, { "RosterID", "DutyGroup" },
            { "IDCard", "CardNo" }, { "iDepartment", "DepartmentID" }, { "Dep_Code", "DepartmentID" }, { "Department", "DepartmentID" }, { "UserDepartmentID", "DepartmentID" },
            { "SchedulePair_ID", "PayClassID" }, { "PayClass", "PayClassID" }, { "WAGES_CLASS", "PayClassID" }
        };

        /// <summary>The date formats that the user screens write dates in (pnlUser, winAddNew).</summary>
        private static readonly string[] UserDateFormats = { "yyyy-MM-dd", "dd MMMM yyyy", "dd/MM/yyyy" };

        private static string UserField(string name)
        {
            return UserFieldColumns.TryGetValue(name ?? string.Empty, out string column) ? column : name;
        }

        /// <summary>Sets one column of a user; the text "NULL" clears it, an empty department is none (0); a date column takes the screens' date text. True when it ran.</summary>
        public static bool User_UpdateSingleRecord(string userID, string column, string caption, string value, DbType dbType)
        {
            column = UserField(column);
            object v = value == "NULL" ? null : column == "DepartmentID" && value == string.Empty ? (object)0 : value;
            if ((column == "IssueDate" || column == "ExpiryDate" || column == "DOB") && DateTime.TryParseExact(value, UserDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date))
                v = date;
            return clsCommon.SQLUpdateCommand("UPDATE users SET " + Col(column) + " = @value WHERE UserID = @userid",
                P("@value", v, "@userid", userID));
        }

        /// <summary>
        /// Sets one column of a user's details, adding the details row when it is missing; the
        /// password, privilege, roster and card, which the terminals and rosters take from the
        /// user's record, are set there. True when it ran.
        /// </summary>
        public static bool UserInfo_UpdateSingleRecord(string userID, string column, string caption, string value, DbType dbType)
        {
            object v = value == "NULL" ? null : value;
            column = UserField(column);
            if (column == "Password" || column == "Privilege" || column == "DutyGroup" || column == "CardNo")
                return User_UpdateSingleRecord(userID, column, caption, value, dbType);
            int n = clsCommon.SQLExecute("UPDATE userinfo SET " + Col(column) + " = @value WHERE UserID = @userid", P("@value", v, "@userid", userID));
            if (n == 0)
                n = clsCommon.SQLExecute("INSERT INTO userinfo (UserID, " + Col(column) + ") VALUES (@userid, @value)", P("@value", v, "@userid", userID));
            return n >= 0;
        }

        /// <summary>1 when the user's access group on the device keeps holidays (a holiday time zone in its time set), else 0.</summary>
        public static int Access_GetHolidayFlag(string deviceID, string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM accessgroup_user au INNER JOIN accessgroup g ON g.AccessGroupID = au.AccessGroupID " +
                "INNER JOIN accessgroup_door ad ON ad.AccessGroupID = g.AccessGroupID INNER JOIN door d ON d.DoorID = ad.DoorID " +
                "INNER JOIN timeset ts ON ts.TimeSetID = g.TimeSetID INNER JOIN timezone tz ON tz.TimeZoneID IN (ts.Zone1, ts.Zone2, ts.Zone3) " +
                "WHERE d.DeviceID = @device AND au.UserID = @userid AND tz.IsHoliday = 1", P("@device", deviceID.ToInt(), "@userid", userID)).ToInt() > 0 ? 1 : 0;
        }

        /// <summary>
        /// One column of a user's details, under the names the screens give it (Access: the user's access group, as the user's save
        /// keeps it); for a user with no details row yet, the column's default.
        /// Empty when there is none.
        /// </summary>
        public static string UserInfo_GetSingleRecord(string userID, string column)
        {
            if (column == "Access")
                return clsCommon.SQLGetSingleRecord("SELECT MIN(AccessGroupID) FROM accessgroup_user WHERE UserID = @userid", P("@userid", userID));
            column = UserField(column);
            return clsCommon.SQLGetSingleRecord("SELECT COALESCE((SELECT " + Col(column) + " FROM userinfo WHERE UserID = @userid), (SELECT NULLIF(COLUMN_DEFAULT, 'NULL') FROM information_schema.columns " +
                "WHERE table_schema = DATABASE() AND table_name = 'userinfo' AND column_name = @column))", P("@userid", userID, "@column", column));
        }

        /// <summary>One column of a user (under the names the user screens give it); empty when there is none.</summary>
        public static string User_GetSingleRecord(string userID, string column)
        {
            return clsCommon.SQLGetSingleRecord("SELECT " + Col(UserField(column)) + " FROM users WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>True when a user of this ID exists.</summary>
        public static bool User_CheckUserExisted(string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE UserID = @userid", P("@userid", userID)).ToInt() > 0;
        }

        /// <summary>The number of users.</summary>
        public static int User_GetTotalCount()
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users").ToInt();
        }

        /// <summary>True when another user holds the card; <paramref name="ownerID"/> is then that user.</summary>
        public static bool User_CheckCardNoExisted(string userID, string cardNo, ref string ownerID)
        {
            if (string.IsNullOrEmpty(cardNo)) return false;
            string owner = clsCommon.SQLGetSingleRecord("SELECT UserID FROM users WHERE CardNo = @cardno AND UserID <> @userid",
                P("@cardno", cardNo, "@userid", userID));
            if (owner == string.Empty) return false;
            ownerID = owner;
            return true;
        }

        /// <summary>True when the card is listed as lost or stolen.</summary>
        public static bool User_CheckCardLossStolen(string cardNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM cardloss WHERE CardNo = @cardno", P("@cardno", cardNo)).ToInt() > 0;
        }

        /// <summary>Gives the user the card.</summary>
        public static bool User_UpdateCardNo(string userID, string cardNo)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET CardNo = @cardno WHERE UserID = @userid", P("@cardno", cardNo, "@userid", userID));
        }

        /// <summary>Takes the user's card away.</summary>
        public static bool User_RemoveCardNo(string userID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET CardNo = '' WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>Sets the user's photo (Base64).</summary>
        public static bool User_UpdatePhoto(string userID, string photo)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET Photo = @photo WHERE UserID = @userid", P("@photo", photo, "@userid", userID));
        }

        /// <summary>Removes the user's photo.</summary>
        public static bool User_RemovePhoto(string userID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET Photo = NULL WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>Suspends the user from the date, or lifts the suspension (lifted: pnlUser passes true when its box is cleared).</summary>
        public static bool User_UpdateSuspendedDate(string userID, bool lifted, object date)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET IsSuspended = @suspended, IsTerminated = @suspended, SuspendedDate = @date WHERE UserID = @userid",
                P("@suspended", lifted ? 0 : 1, "@date", lifted ? null : (object)clsCommon.ToDateTime(date), "@userid", userID));
        }

        /// <summary>Takes the user out of every access group.</summary>
        public static bool User_RemoveAccessGroup(string userID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>
        /// ID and full name of every user, under the names the user import and delete screens
        /// read too: the ID as PIN, User_ID and f_userid; the name as FULL_NAME, DT_Full_Name and Visible_FullName;
        /// Users_First_Name, Users_Last_Name, IDNumber (IC), and the department as
        /// Ingress_Department / COL4 (name) and Ingress_OfficialDeptNO (its ID).
        /// </summary>
        public static DataTable User_GetFullName()
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name AS FullName, u.UserID AS PIN, u.UserID AS User_ID, u.UserID AS f_userid, u.Name AS FULL_NAME, u.Name AS DT_Full_Name, u.Name AS Visible_FullName, " +
                "u.FirstName AS Users_First_Name, u.LastName AS Users_Last_Name, u.IC AS IDNumber, COALESCE(d.DepartmentName, '') AS Ingress_Department, " +
                "COALESCE(d.DepartmentName, '') AS COL4, u.DepartmentID AS Ingress_OfficialDeptNO FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID ORDER BY u.UserID");
        }

        /// <summary>Every user; ID and name also as user_code and user_name (the USB log download), last name as SurName (the export popup).</summary>
        public static DataTable User_GetUser()
        {
            return clsCommon.SQLDataTable("SELECT u.*, u.UserID AS user_code, u.Name AS user_name, u.LastName AS SurName FROM users u ORDER BY u.UserID");
        }

        /// <summary>Every user with the details.</summary>
        public static DataTable User_GetUserInfo()
        {
            return clsCommon.SQLDataTable("SELECT u.*, i.* FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID ORDER BY u.UserID");
        }

        /// <summary>One user with the details.</summary>
        public static DataTable User_GetUserInfo(string userID)
        {
            return clsCommon.SQLDataTable("SELECT u.*, i.* FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID WHERE u.UserID = @userid",
                P("@userid", userID));
        }

        /// <summary>Adds a user (name, password, device privilege, enabled, department, duty group). True when added.</summary>
        public static bool User_InsertUserInfo(string userID, string name, string password, int privilege, bool enabled, string departmentID, string dutyGroup)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, Password, Privilege, Enabled, DepartmentID, DutyGroup) " +
                "VALUES (@userid, @name, @password, @privilege, @enabled, @department, @dutygroup)",
                P("@userid", userID, "@name", name, "@password", password, "@privilege", privilege, "@enabled", enabled ? 1 : 0,
                  "@department", departmentID.ToInt(), "@dutygroup", dutyGroup));
        }

        /// <summary>The fingerprint templates of every user, of the version-10 or the older format.</summary>
        public static DataTable User_GetFPTemplate(bool isVersion10)
        {
            return clsCommon.SQLDataTable("SELECT * FROM usertemplate WHERE Version = @version ORDER BY UserID, FingerIndex", P("@version", isVersion10 ? 10 : 9));
        }

        /// <summary>The fingerprint templates of one user, version 10.</summary>
        public static DataTable User_GetFPTemplate(string userID)
        {
            return User_GetFPTemplate(userID, true);
        }

        /// <summary>
        /// The fingerprint templates of one user, of the version-10 or the older format; the finger
        /// and template also stand under the names the export (FP_Index, FP_Template) and the ADMS
        /// move (FPID10Index, FPTemplateData_30) read them by.
        /// </summary>
        public static DataTable User_GetFPTemplate(string userID, bool isVersion10)
        {
            return clsCommon.SQLDataTable("SELECT *, FingerIndex AS FP_Index, Template AS FP_Template, FingerIndex AS FPID10Index, Template AS FPTemplateData_30" +
                " FROM usertemplate WHERE UserID = @userid AND Version = @version ORDER BY FingerIndex",
                P("@userid", userID, "@version", isVersion10 ? 10 : 9));
        }

        /// <summary>Removes the user's fingerprint templates of the version-10 or the older format.</summary>
        public static bool User_RemoveFPTemplate(string userID, bool isVersion10)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid AND Version = @version",
                P("@userid", userID, "@version", isVersion10 ? 10 : 9));
        }

        /// <summary>Removes the user's template of one finger, of the version-10 or the older format.</summary>
        public static bool User_RemoveFPTemplate(string userID, bool isVersion10, int fingerIndex)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid AND Version = @version AND FingerIndex = @finger",
                P("@userid", userID, "@version", isVersion10 ? 10 : 9, "@finger", fingerIndex));
        }

        /// <summary>True when the user has a template of this finger in the version-10 or the older format.</summary>
        public static bool User_CheckFPFingerIndexExisted(string userID, int fingerIndex, bool isVersion10)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM usertemplate WHERE UserID = @userid AND FingerIndex = @finger AND Version = @version",
                P("@userid", userID, "@finger", fingerIndex, "@version", isVersion10 ? 10 : 9)).ToInt() > 0;
        }

        /// <summary>Adds one face template of the user.</summary>
        public static bool User_InsertFaceTemplate(string userID, string template, int faceIndex, int length)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO userface (UserID, FaceIndex, Template, Length) VALUES (@userid, @index, @template, @length)",
                P("@userid", userID, "@index", faceIndex, "@template", template, "@length", length));
        }

        /// <summary>Removes the user's face templates.</summary>
        public static bool User_RemoveFaceTemplate(string userID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM userface WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>The user's face templates (the template also as Face_Template).</summary>
        public static DataTable User_GetFaceTemplate(string userID)
        {
            return clsCommon.SQLDataTable("SELECT *, Template AS Face_Template FROM userface WHERE UserID = @userid ORDER BY FaceIndex", P("@userid", userID));
        }

        /// <summary>True when the user has a face template.</summary>
        public static bool User_CheckFaceTemplateExisted(string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userface WHERE UserID = @userid", P("@userid", userID)).ToInt() > 0;
        }
    }
}
