using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        #region Departments

        /// <summary>Every department; also as the user picker's department tree reads it (DEPTCODE, PARENTDEPT: none at the top,
        /// NAMEORIENT, IsCompany: a top department).</summary>
        public static DataTable Department_Get()
        {
            return clsCommon.SQLDataTable("SELECT DepartmentID, DepartmentID AS ID, DepartmentName, ParentID, Description, Color, DepartmentID AS DEPTCODE, " +
                "NULLIF(ParentID, 0) AS PARENTDEPT, DepartmentName AS NAMEORIENT, CASE WHEN ParentID = 0 THEN 1 ELSE 0 END AS IsCompany FROM department ORDER BY DepartmentName");
        }

        /// <summary>The departments under a parent.</summary>
        public static DataTable Department_Get(string parentID)
        {
            return clsCommon.SQLDataTable("SELECT DepartmentID, DepartmentID AS ID, DepartmentName, ParentID, Description, Color FROM department WHERE ParentID = @parent ORDER BY DepartmentName",
                P("@parent", parentID.ToInt()));
        }

        /// <summary>Adds a department under a parent; its new ID, 0 when it was not added.</summary>
        public static int Department_Create(string name, string parentID, string description)
        {
            Dictionary<string, object> p = P("@name", name, "@parent", parentID.ToInt(), "@description", description);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentName, ParentID, Description) VALUES (@name, @parent, @description)", p))
                return 0;
            return clsCommon.SQLGetSingleRecord("SELECT MAX(DepartmentID) FROM department WHERE DepartmentName = @name AND ParentID = @parent", p).ToInt();
        }

        /// <summary>Renames a department; a given hierarchy is stored as its path (Description, as Department_Create stores it).</summary>
        public static bool Department_Update(string departmentID, string name, string oldName, string hierarchy = "")
        {
            return clsCommon.SQLUpdateCommand("UPDATE department SET DepartmentName = @name, Description = CASE WHEN @path = '' THEN Description ELSE @path END WHERE DepartmentID = @id",
                P("@name", name, "@id", departmentID.ToInt(), "@path", hierarchy ?? string.Empty));
        }

        /// <summary>Moves a department under a parent ("0": the top) with the path it takes there.</summary>
        public static bool Department_Update(string departmentID, string parentID, string hierarchy)
        {
            return clsCommon.SQLUpdateCommand("UPDATE department SET ParentID = @parent, Description = @path WHERE DepartmentID = @id",
                P("@parent", parentID.ToInt(), "@path", hierarchy, "@id", departmentID.ToInt()));
        }

        /// <summary>Sets one column of a department (the screens name its key column as they call it: DepartmentNumber, Memo0, Memo2).</summary>
        public static bool Department_UpdateSingleRecord(string departmentID, string keyColumn, string column, string value, DbType dbType)
        {
            string old = null;
            return UpdateColumn("department", "DepartmentID", departmentID, column, value, ref old);
        }

        /// <summary>One column of a department.</summary>
        public static string Department_GetSingleRecord(string departmentID, string column)
        {
            return GetColumn("department", "DepartmentID", departmentID, column);
        }

        /// <summary>Removes the departments of a comma-separated list of IDs.</summary>
        public static bool Department_Remove(string departmentIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (" + InList(departmentIDs, p, "id") + ")", p);
        }

        /// <summary>True when another department at the level of this one (under its parent) has this name (UserManagement's rename passes the renamed department).</summary>
        public static bool Department_CheckDepartmentExisted_SameLevel(string name, string departmentID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM department WHERE DepartmentName = @name AND DepartmentID <> @id AND ParentID = (SELECT ParentID FROM department WHERE DepartmentID = @id)",
                P("@name", name, "@id", departmentID.ToInt())).ToInt() > 0;
        }

        /// <summary>True when a department of this name exists.</summary>
        public static bool Department_CheckDepartmentExisted(string name)
        {
            return Department_GetDeptID(name) > 0;
        }

        /// <summary>The ID of the department of this name; 0 when there is none.</summary>
        public static int Department_GetDeptID(string name)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MIN(DepartmentID) FROM department WHERE DepartmentName = @name", P("@name", name)).ToInt();
        }

        /// <summary>
        /// True when the role's departments (SystemSettings.UserRoleDepartment: "0", "A" or "*" for
        /// all, else a comma-separated list of IDs) hold the department.
        /// </summary>
        public static bool Department_CheckUserRight(int departmentID, string roleDepartments)
        {
            string r = (roleDepartments ?? string.Empty).Trim();
            if (r == "0" || r == "A" || r == "*" || r == string.Empty) return true;
            foreach (string id in r.Split(','))
                if (id.Trim() == departmentID.ToString()) return true;
            return false;
        }

        /// <summary>The departments of the users of a comma-separated list of IDs.</summary>
        public static DataTable Department_GetSelected(string userIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT DISTINCT d.DepartmentID, d.DepartmentName, d.ParentID FROM department d INNER JOIN users u ON u.DepartmentID = d.DepartmentID " +
                "WHERE u.UserID IN (" + InList(userIDs, p, "u") + ")", p);
        }

        #endregion

        #region Leave types, remarks (work codes), pay classes, day types

        /// <summary>
        /// Every leave type, its ID and name also under the names its screens read them by (the name
        /// is its code; LeaveTypeName for the TCMS migration, the sheet and the Unipay template, whose
        /// LeaveTypeHashed key is the ID; LeaveType_Name for the duty change list; RosterID and LeaveType for the leave import's preview).
        /// </summary>
        public static DataTable LeaveType_Get()
        {
            return clsCommon.SQLDataTable("SELECT LeaveTypeID, Name, Description, LeaveTypeID AS iID, Name AS sName, LeaveTypeID AS Id, LeaveTypeID AS LeaveId, LeaveTypeID AS LeaveType_ID, " +
                "Name AS LeaveName, Name AS Leave_Name, Description AS Leave_Description, Name AS SymbolCode, Name AS code, Name AS LeaveTypeName, Name AS LeaveType_Name, LeaveTypeID AS LeaveTypeHashed, LeaveTypeID AS RosterID, Name AS LeaveType FROM leavetype ORDER BY LeaveTypeID");
        }

        /// <summary>Adds a leave type; its new ID, 0 when it was not added.</summary>
        public static long LeaveType_Create(string name, string description)
        {
            Dictionary<string, object> p = P("@name", name, "@description", description);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO leavetype (Name, Description) VALUES (@name, @description)", p)) return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(LeaveTypeID) FROM leavetype WHERE Name = @name", p));
        }

        /// <summary>Sets one column of a leave type; the old value goes to <paramref name="oldValue"/>.</summary>
        public static bool LeaveType_UpdateSingleRecord(string id, string column, string value, ref string oldValue)
        {
            return UpdateColumn("leavetype", "LeaveTypeID", id, column, value, ref oldValue);
        }

        /// <summary>One column of a leave type.</summary>
        public static string LeaveType_GetSingleRecord(string id, string column)
        {
            return GetColumn("leavetype", "LeaveTypeID", id, column);
        }

        /// <summary>The number of leave types.</summary>
        public static int LeaveType_GetTotalCount()
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM leavetype").ToInt();
        }

        /// <summary>Removes a leave type.</summary>
        public static bool LeaveType_Remove(string id)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM leavetype WHERE LeaveTypeID = @id", P("@id", id));
        }

        /// <summary>Every remark (work code), also as iID and sRemark.</summary>
        public static DataTable Remark_Get()
        {
            return clsCommon.SQLDataTable("SELECT RemarkID, Remark, WorkCode, Description, RemarkID AS iID, Remark AS sRemark FROM remark ORDER BY RemarkID");
        }

        /// <summary>Adds a remark with its work code; its new ID, 0 when it was not added.</summary>
        public static int Remark_Create(string remark, string workCode, string description)
        {
            Dictionary<string, object> p = P("@remark", remark, "@workcode", workCode, "@description", description);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO remark (Remark, WorkCode, Description) VALUES (@remark, @workcode, @description)", p)) return 0;
            return clsCommon.SQLGetSingleRecord("SELECT MAX(RemarkID) FROM remark WHERE WorkCode = @workcode", p).ToInt();
        }

        /// <summary>Sets one column of a remark; the old value goes to <paramref name="oldValue"/>.</summary>
        public static bool Remark_UpdateSingleRecord(string id, string column, string value, ref string oldValue)
        {
            return UpdateColumn("remark", "RemarkID", id, column, value, ref oldValue);
        }

        /// <summary>One column of the remark of a work code.</summary>
        public static string Remark_GetSingleRecord_ByWorkCode(string workCode, string column)
        {
            return GetColumn("remark", "WorkCode", workCode, column);
        }

        /// <summary>The number of remarks.</summary>
        public static int Remark_GetTotalCount()
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM remark").ToInt();
        }

        /// <summary>Removes a remark and its rates.</summary>
        public static bool Remark_Remove(string id)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM remarkrate WHERE RemarkID = @id", P("@id", id))
                && clsCommon.SQLUpdateCommand("DELETE FROM remark WHERE RemarkID = @id", P("@id", id));
        }

        /// <summary>Adds a rate of the remark of a work code (the TCMS migration names its remarks by their work code).</summary>
        public static bool Remark_Rate_Create(string remarkID, string rateName, string rateValue)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO remarkrate (RemarkID, RateName, RateValue) SELECT MAX(RemarkID), @name, @value FROM remark WHERE WorkCode = @id HAVING COUNT(*) > 0",
                P("@id", remarkID, "@name", rateName, "@value", rateValue));
        }

        /// <summary>
        /// Every pay class (a schedule of type 3, as the tree's Add PayClass makes it), also as the pay class list numbers it (Serial),
        /// the attendance tree reads its nodes (f_Index/f_sID its ID, f_Name; f_ExpiryDate, which nothing stores: empty) and the user roster's
        /// combo its entries (iRecNo : sDescription, value iCode).
        /// </summary>
        public static DataTable PayClass_Get()
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID AS PayClassID, ScheduleName AS Name, Long_Description AS Description, ROW_NUMBER() OVER (ORDER BY ScheduleName) AS Serial, "
                + "ScheduleID AS f_Index, ScheduleName AS f_Name, ScheduleID AS f_sID, NULL AS f_ExpiryDate, ROW_NUMBER() OVER (ORDER BY ScheduleName) AS iRecNo, "
                + "ScheduleName AS sDescription, ScheduleID AS iCode FROM schedule WHERE ScheduleType = 3 ORDER BY ScheduleName");
        }

        /// <summary>
        /// The users with their pay classes, also as the pay class user list reads them: rowNumber, EmployeeID,
        /// Department (its name), UserName, UserLatinName (the last name) and GroupDutyRoster (the roster's name).
        /// </summary>
        public static DataTable PayClass_GetUser()
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name, i.PayClassID, ROW_NUMBER() OVER (ORDER BY u.UserID) AS rowNumber, u.EmployeeID, "
                + "COALESCE(d.DepartmentName, '') AS Department, u.Name AS UserName, u.LastName AS UserLatinName, COALESCE(r.RosterName, '') AS GroupDutyRoster "
                + "FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID LEFT JOIN department d ON d.DepartmentID = u.DepartmentID "
                + "LEFT JOIN roster r ON r.RosterID = u.DutyGroup ORDER BY u.UserID");
        }

        /// <summary>Takes the user out of its pay class.</summary>
        public static bool PayClass_RemoveUser(string userID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE userinfo SET PayClassID = NULL WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>Removes a pay class (its schedule, with its settings and week days).</summary>
        public static bool PayClass_Remove(string id)
        {
            return Schedule_Remove(id);
        }

        /// <summary>True when a pay class of this name exists.</summary>
        public static bool PayClass_CheckNameExisted(string name)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM schedule WHERE ScheduleType = 3 AND ScheduleName = @name", P("@name", name)).ToInt() > 0;
        }

        /// <summary>True when a user is in the pay class.</summary>
        public static bool PayClass_CheckInUsed(string id)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userinfo WHERE PayClassID = @id", P("@id", id)).ToInt() > 0;
        }

        /// <summary>Every day type; IsCalculate also as X, the flag the sheet's payslip reads of the four.</summary>
        public static DataTable DayType_Get()
        {
            return clsCommon.SQLDataTable("SELECT DayTypeID, Name, Color, IsCalculate, IsCalculate AS X FROM daytype ORDER BY DayTypeID");
        }

        #endregion
    }
}
