using System;
using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        #region User lists

        /// <summary>
        /// The users of a comma-separated list of IDs (all users when the list is empty), numbered (No)
        /// and with their department's name (Department), as the upload list shows them; their ID,
        /// employee ID and names also under the names the payroll exports read (US, SA, HK, DE) and the
        /// attendance sheet's saved user selection (f_USN, f_UserName, f_Department) and the duplicated
        /// password list (Code, Accese_Code, Surname, Gp_Description).
        /// </summary>
        public static DataTable User_GetTransferList_New(string userIDs)
        {
            Dictionary<string, object> p = P();
            string where = string.IsNullOrWhiteSpace(userIDs) ? string.Empty : " WHERE u.UserID IN (" + InList(userIDs, p, "u") + ")";
            return clsCommon.SQLDataTable("SELECT u.*, ROW_NUMBER() OVER (ORDER BY u.UserID) AS No, d.DepartmentName AS Department, " +
                "u.UserID AS TransferID, u.EmployeeID AS IDCode, u.Name AS UserName, u.UserID AS fUserID, u.UserID AS fEnrollNumber, u.Name AS fName, " +
                "u.FirstName AS sFirstName, u.EmployeeID AS sEmployeeNo, u.EmployeeID AS EmployeeCode, u.UserID AS UserInfoID, u.UserID AS f_USN, u.Name AS f_UserName, " +
                "d.DepartmentName AS f_Department, u.UserID AS Code, u.UserID AS Accese_Code, u.LastName AS Surname, d.DepartmentName AS Gp_Description FROM users u " +
                "LEFT JOIN department d ON d.DepartmentID = u.DepartmentID" + where + " ORDER BY u.UserID", p);
        }

        /// <summary>One user.</summary>
        public static DataTable User_Get(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM users WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>ID and name of every user.</summary>
        public static DataTable User_GetUser_light()
        {
            return clsCommon.SQLDataTable("SELECT UserID, Name FROM users ORDER BY UserID");
        }

        /// <summary>
        /// A user's node of the user tree: ID, name (DepartmentName is the text shown), department
        /// (Level, Memo0; DEPTCODEORG, as the user picker's department tree counts it) and kind; the ID also as the ADMS import and delete read it (admissionID,
        /// HIDDEN_ID as a number).
        /// </summary>
        private const string TreeViewItemColumns = "u.UserID AS ID, u.Name AS DepartmentName, u.Name AS Memo1, u.DepartmentID AS Level, u.DepartmentID AS Memo0, 0 AS UserType, " +
            "u.UserID AS admissionID, CAST(u.UserID AS SIGNED) AS HIDDEN_ID, u.DepartmentID AS DEPTCODEORG, u.UserID AS UserIID ";

        /// <summary>The users with their departments, for the user tree.</summary>
        public static DataTable User_GetUser_TreeViewItem()
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name AS FullName, u.CardNo, u.DepartmentID, d.ParentID, " + TreeViewItemColumns +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID ORDER BY u.UserID");
        }

        /// <summary>The users of the departments of a comma-separated list of IDs, for the user tree.</summary>
        public static DataTable User_GetUser_TreeViewItem(string departmentIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name AS FullName, u.CardNo, u.DepartmentID, d.ParentID, " + TreeViewItemColumns +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE u.DepartmentID IN (" + InList(departmentIDs, p, "d") + ") ORDER BY u.UserID", p);
        }

        /// <summary>The users with their duty groups (rosters); all when the list of IDs is empty.</summary>
        public static DataTable User_GetUserInfo_RosterInfo(string userIDs = "")
        {
            Dictionary<string, object> p = P();
            string where = string.IsNullOrWhiteSpace(userIDs) ? string.Empty : " WHERE u.UserID IN (" + InList(userIDs, p, "u") + ")";
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name, u.DutyGroup, r.RosterName FROM users u LEFT JOIN roster r ON r.RosterID = u.DutyGroup" + where + " ORDER BY u.UserID", p);
        }

        /// <summary>
        /// The fields that the users' records define beyond the standard ones; for the user export
        /// also as its field list: Field "USR_n " (n from 34, as ExportToFile numbers them), Header,
        /// Type and ListOfValue; a pick list's options (';'-separated) also as FIELD_VALUE, as the
        /// user panel reads them.
        /// </summary>
        public static DataTable User_GetUserDefined()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT XTypeNo, XTitle, XType, Alias, Alias AS Header, XType AS Type, ListOfValue, ListOfValue AS FIELD_VALUE FROM userdefinedfield ORDER BY XTypeNo");
            dt.Columns.Add("Field", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
                dt.Rows[i]["Field"] = "USR_" + (34 + i) + " ";
            return dt;
        }

        /// <summary>The users' column that holds a user-defined field (a row of User_GetUserDefined), as pnlUser saves it: CustomText (text, pick list), CustomBoolean or CustomDate and the field's number.</summary>
        internal static string UserDefinedColumn(DataRow field)
        {
            string type = field["XType"].ToString();
            return "Custom" + (type == "2" ? "Boolean" : type == "3" ? "Date" : "Text") + field["XTypeNo"];
        }

        /// <summary>The listed users (all when the list is empty) with their numbers of fingerprints and faces.</summary>
        public static DataTable User_GetBioMetric_UserList(string userIDs)
        {
            Dictionary<string, object> p = P();
            string where = string.IsNullOrWhiteSpace(userIDs) ? string.Empty : " WHERE u.UserID IN (" + InList(userIDs, p, "u") + ")";
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name, (SELECT COUNT(*) FROM usertemplate t WHERE t.UserID = u.UserID) AS FingerCount, " +
                "(SELECT COUNT(*) FROM userface f WHERE f.UserID = u.UserID) AS FaceCount FROM users u" + where + " ORDER BY u.UserID", p);
        }

        #endregion

        #region User records

        /// <summary>
        /// Writes what was read from a card or ID document: the name always, and first name, last
        /// name, issue date, employee ID, duty group and department where their flags are set.
        /// </summary>
        public static bool User_UpdateUserRead(string userID, bool setFirstName, bool setLastName, bool setIssueDate, bool setEmployeeID,
            bool setGroup, bool setDepartment, string name, string firstName, string lastName, string employeeID, string issueDate,
            string dutyGroup, string departmentID)
        {
            List<string> sets = new List<string> { "Name = @name" };
            Dictionary<string, object> p = P("@userid", userID, "@name", name);
            if (setFirstName) { sets.Add("FirstName = @first"); p["@first"] = firstName; }
            if (setLastName) { sets.Add("LastName = @last"); p["@last"] = lastName; }
            if (setIssueDate) { sets.Add("IssueDate = @issue"); p["@issue"] = clsCommon.ToDateTime(issueDate) == DateTime.MinValue ? null : (object)clsCommon.ToDateTime(issueDate); }
            if (setEmployeeID) { sets.Add("EmployeeID = @employee"); p["@employee"] = employeeID; }
            if (setGroup) { sets.Add("DutyGroup = @group"); p["@group"] = dutyGroup; }
            if (setDepartment) { sets.Add("DepartmentID = @department"); p["@department"] = departmentID.ToInt(); }
            return clsCommon.SQLUpdateCommand("UPDATE users SET " + string.Join(", ", sets) + " WHERE UserID = @userid", p);
        }

        /// <summary>Enables or disables the user on the devices.</summary>
        public static bool User_UpdateEnabled(string userID, bool enabled)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET Enabled = @enabled WHERE UserID = @userid", P("@enabled", enabled ? 1 : 0, "@userid", userID));
        }

        /// <summary>Disables the user on the devices.</summary>
        public static bool User_DisableUser(string userID)
        {
            return User_UpdateEnabled(userID, false);
        }

        /// <summary>Puts the user in one access group (in place of the others); "(None)" of List_GetAllAccess (ID 0) in none.</summary>
        public static bool User_UpdateAccessGroup(string userID, string accessGroupID, string groupName)
        {
            return User_RemoveAccessGroup(userID) && (accessGroupID.ToInt() == 0 || Access_CreateAccessGroup_User(accessGroupID, groupName, userID));
        }

        /// <summary>Gives a user a new ID, with the records that name it (its attendance, jobs, work code rates, profile and zones' first-card and multi-card groups).</summary>
        public static bool User_UpdateUserID(string newID, string oldID)
        {
            Dictionary<string, object> p = P("@new", newID, "@old", oldID);
            bool ok = true;
            foreach (string table in new[] { "users", "userinfo", "usertemplate", "userface", "accessgroup_user", "ts_t_planner", "plannerfield", "attendancesheet", "attendancejob", "remarkuserrate",
                "usercertification", "usereducation", "userfamily", "userjob", "userlanguage", "userskill", "zonefirstcarduser", "zonemulticardusergroupuser" })
                ok &= clsCommon.SQLUpdateCommand("UPDATE " + table + " SET UserID = @new WHERE UserID = @old", p);
            return ok;
        }

        #endregion

        #region Templates

        /// <summary>The fingerprint templates of the listed users, of the version-10 or the older format (user also as workcode and AccessID, finger as fingerid and TemplateNo, template as FingerData).</summary>
        public static DataTable User_GetFPTemplate_UserList(string userIDs, bool isVersion10)
        {
            Dictionary<string, object> p = P("@version", isVersion10 ? 10 : 9);
            return clsCommon.SQLDataTable("SELECT *, UserID AS workcode, FingerIndex AS fingerid, UserID AS AccessID, FingerIndex AS TemplateNo, Template AS FingerData FROM usertemplate WHERE Version = @version AND UserID IN (" + InList(userIDs, p, "u") + ") ORDER BY UserID, FingerIndex", p);
        }

        /// <summary>The face templates of the listed users (user also as fid and AccessID, index as TemplateNo, template as FaceData, length as tmplength).</summary>
        public static DataTable User_GetFaceTemplate_UserList(string userIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT *, UserID AS fid, Length AS tmplength, UserID AS AccessID, FaceIndex AS TemplateNo, Template AS FaceData FROM userface WHERE UserID IN (" + InList(userIDs, p, "u") + ") ORDER BY UserID, FaceIndex", p);
        }

        /// <summary>The user's fingerprint templates of the version-10 or the older format, for display (with their DateCreate and no FP_VerTime detail).</summary>
        public static DataTable User_GetFPTemplateDisplay(string userID, bool isVersion10)
        {
            return clsCommon.SQLDataTable("SELECT id AS FP_ID, FingerIndex AS FP_Finger_ID, Template AS FP_Template, DateCreate, '' AS FP_VerTime FROM usertemplate WHERE UserID = @userid AND Version = @version ORDER BY FingerIndex",
                P("@userid", userID, "@version", isVersion10 ? 10 : 9));
        }

        /// <summary>The user's fingerprint templates of one version (9 or 10).</summary>
        public static DataTable UserTemplate_GetByUserID(string userID, int version)
        {
            return clsCommon.SQLDataTable("SELECT * FROM usertemplate WHERE UserID = @userid AND Version = @version ORDER BY FingerIndex",
                P("@userid", userID, "@version", version));
        }

        /// <summary>The user's face templates.</summary>
        public static DataTable UserFace_GetByUserID(string userID)
        {
            return User_GetFaceTemplate(userID);
        }

        /// <summary>The number of fingerprint templates of the listed users, of the version-10 or the older format.</summary>
        public static int User_GetFPTotalCount(string userIDs, bool isVersion10)
        {
            Dictionary<string, object> p = P("@version", isVersion10 ? 10 : 9);
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM usertemplate WHERE Version = @version AND UserID IN (" + InList(userIDs, p, "u") + ")", p).ToInt();
        }

        /// <summary>Adds a fingerprint template of the user (finger, template, size, flag, version 10 unless given as 9).</summary>
        public static bool User_InsertFPTemplate(string userID, object fingerIndex, string template, object size, object flag, object version)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO usertemplate (UserID, FingerIndex, Template, Version) VALUES (@userid, @finger, @template, @version)",
                P("@userid", userID, "@finger", fingerIndex.ToInt(), "@template", template, "@version", version.ToInt() == 9 ? 9 : 10));
        }

        /// <summary>Replaces the user's template of the finger (of the same version).</summary>
        public static bool User_UpdateFPTemplate(string userID, object fingerIndex, string template, object size, object flag, object version)
        {
            int v = version.ToInt() == 9 ? 9 : 10;
            return clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid AND FingerIndex = @finger AND Version = @version",
                       P("@userid", userID, "@finger", fingerIndex.ToInt(), "@version", v))
                && User_InsertFPTemplate(userID, fingerIndex, template, size, flag, v);
        }

        /// <summary>Removes all fingerprint templates of the user.</summary>
        public static bool User_RemoveAllFPTemplate(string userID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid", P("@userid", userID));
        }

        #endregion

        #region System users, rosters, visitors

        /// <summary>Sets one column of a system user.</summary>
        public static bool SystemUser_UpdateRecord(object systemUserID, string column, string value)
        {
            string old = null;
            return UpdateColumn("systemuser", "SystemUserID", systemUserID.ToString(), column, value, ref old);
        }

        /// <summary>
        /// Every roster, also as winHolidaySche and pnlNewSchedule read them: its ID as RosterCode and RosterPublicID,
        /// Status "Active" (every roster kept is in use) and ScheCode (none kept).
        /// </summary>
        public static DataTable Roster_Get()
        {
            return clsCommon.SQLDataTable("SELECT *, RosterID AS RosterCode, RosterID AS RosterPublicID, 'Active' AS Status, NULL AS ScheCode FROM roster ORDER BY RosterID");
        }

        /// <summary>
        /// The rosters that the role may see (its departments' users' rosters; all for "0", "A", "*"), also as
        /// the attendance tree reads its nodes (h_Index/h_sID its ID, h_Name; h_ExpiryDate, which nothing
        /// stores: empty) and the roster list its rows (Serial, Name, its type as Slip, OvertimeOnlyAfter;
        /// RosterOrderMethod, RosterPercentage, ByGroup and a UserID group, which nothing stores: empty, 0),
        /// and winRosterBatch its list (Id, UserNo its name, iMustRoster its type).
        /// </summary>
        public static DataTable Roster_Get(string roleDepartments)
        {
            string r = (roleDepartments ?? string.Empty).Trim();
            Dictionary<string, object> p = P();
            string where = r == "0" || r == "A" || r == "*" || r == string.Empty ? string.Empty
                : " WHERE r.RosterID IN (SELECT u.DutyGroup FROM users u WHERE u.DepartmentID IN (" + InList(r, p, "d") + "))";
            return clsCommon.SQLDataTable("SELECT r.*, r.RosterID AS h_Index, r.RosterName AS h_Name, r.RosterID AS h_sID, NULL AS h_ExpiryDate, "
                + "ROW_NUMBER() OVER (ORDER BY r.RosterID) AS Serial, r.RosterName AS Name, r.RosterType AS Slip, r.OTOnlyAfter AS OvertimeOnlyAfter, r.RosterID AS Id, r.RosterName AS UserNo, r.RosterType AS iMustRoster, "
                + "NULL AS RosterOrderMethod, NULL AS RosterPercentage, NULL AS ByGroup, 0 AS UserID FROM roster r" + where + " ORDER BY r.RosterID", p);
        }

        /// <summary>
        /// One roster with all its columns, the ones the roster panel saves also under the names its load reads;
        /// its shifts a day also as Days ("1"-"3", pnlUserRosterRTL) and RosterCode ("05"-"07", pnlUserRoster), and
        /// the five auto-schedule codes those panels hand AutoSchedule (Name_1-5, bg*), which nothing stores: empty.
        /// </summary>
        public static DataTable Roster_GetAllInfo(string rosterID)
        {
            return clsCommon.SQLDataTable("SELECT *, Description AS Descr, OpenSchedCode AS OpenBreakHour, OTOnlyAfterIf AS OTAfterStatus, DiffOTOnlyAfterIf AS DiffOTOnlyAfterStatus, " +
                "ShiftsDay AS Days, LPAD(ShiftsDay + 4, 2, '0') AS RosterCode, '' AS Name_1, '' AS Name_2, '' AS Name_3, '' AS Name_4, '' AS Name_5, " +
                "'' AS bgStart, '' AS bgThis, '' AS bgStartNext, '' AS bgDayBeforeRest, '' AS bgStartBeforeDay, " +
                "`7thDayOT` AS AutoCalSnDayOT, AutoSche_DayType AS AutoSchedule, AutoSche_Sche_1 AS AutoSchedule_Schedule_1, AutoSche_Sche_2 AS AutoSchedule_Schedule_2, " +
                "AutoSche_Sche_3 AS AutoSchedule_Schedule_3, AutoSche_Restday AS AutoSchedule_Rest FROM roster WHERE RosterID = @id", P("@id", rosterID));
        }

        /// <summary>Every visitor role.</summary>
        public static DataTable Visitor_Role_Get()
        {
            return clsCommon.SQLDataTable("SELECT ID, Name, " + DatabaseManagementQuoted("Desc") + " FROM visitorrole ORDER BY ID");
        }

        /// <summary>Adds a visitor role; its new ID, 0 when it was not added.</summary>
        public static int Visitor_Role_Create(string name, string description)
        {
            return VisitorCreate("visitorrole", name, description);
        }

        /// <summary>Sets one column of a visitor role.</summary>
        public static bool Visitor_Role_UpdateSingleRecord(string id, string column, string value)
        {
            string old = null;
            return UpdateColumn("visitorrole", "ID", id, column, value, ref old);
        }

        /// <summary>One column of a visitor role.</summary>
        public static string Visitor_Role_GetSingleRecord(string id, string column)
        {
            return GetColumn("visitorrole", "ID", id, column);
        }

        /// <summary>Removes a visitor role.</summary>
        public static bool Visitor_Role_Remove(string id)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM visitorrole WHERE ID = @id", P("@id", id.ToInt()));
        }

        /// <summary>Every visitor vehicle type.</summary>
        public static DataTable Visitor_Vehicle_Get()
        {
            return clsCommon.SQLDataTable("SELECT ID, Name, " + DatabaseManagementQuoted("Desc") + " FROM visitorvehicle ORDER BY ID");
        }

        /// <summary>Adds a visitor vehicle type; its new ID, 0 when it was not added.</summary>
        public static int Visitor_Vehicle_Create(string name, string description)
        {
            return VisitorCreate("visitorvehicle", name, description);
        }

        /// <summary>Sets one column of a visitor vehicle type.</summary>
        public static bool Visitor_Vehicle_UpdateSingleRecord(string id, string column, string value)
        {
            string old = null;
            return UpdateColumn("visitorvehicle", "ID", id, column, value, ref old);
        }

        /// <summary>One column of a visitor vehicle type.</summary>
        public static string Visitor_Vehicle_GetSingleRecord(string id, string column)
        {
            return GetColumn("visitorvehicle", "ID", id, column);
        }

        /// <summary>Removes a visitor vehicle type.</summary>
        public static bool Visitor_Vehicle_Remove(string id)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM visitorvehicle WHERE ID = @id", P("@id", id.ToInt()));
        }

        private static string DatabaseManagementQuoted(string name)
        {
            return core.DatabaseManagement.SQL_ReservedWord(name);
        }

        private static int VisitorCreate(string table, string name, string description)
        {
            Dictionary<string, object> p = P("@name", name, "@desc", description);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO " + table + " (Name, " + DatabaseManagementQuoted("Desc") + ") VALUES (@name, @desc)", p)) return 0;
            return clsCommon.SQLGetSingleRecord("SELECT MAX(ID) FROM " + table + " WHERE Name = @name", p).ToInt();
        }

        #endregion
    }
}
