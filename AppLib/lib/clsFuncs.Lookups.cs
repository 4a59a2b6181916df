using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Media;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Columns of the department tree rows, and the kinds of tree items and user groups.</summary>
        public const string const_ChildRows_DepartmentName = "DepartmentName";
        public const string const_ChildRows_Level = "Level";
        public const string const_ChildRows_Memo0 = "Memo0";
        public const string const_ChildRows_ParentLevel = "ParentLevel";
        public const string const_Object_Department = "Department";
        public const string const_UserGroup_AllUsers = "0";

        /// <summary>The nearest element of type T that holds the element (the element itself or an ancestor); null when there is none.</summary>
        public static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            while (current != null && !(current is T))
                current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
            return current as T;
        }

        /// <summary>The user ID mode that the setting holds: "Y" (the settings page's employee ID selection) is the employee ID, else its number or its name; the user ID when unreadable.</summary>
        public static SystemUserIDMode GetEnum_SystemUserIDMode(string sValue)
        {
            string sText = (sValue ?? string.Empty).Trim();
            SystemUserIDMode mode;
            if (sText == "Y")
                return SystemUserIDMode.EmployeeID;
            if (int.TryParse(sText, out int iValue))
                return System.Enum.IsDefined(typeof(SystemUserIDMode), iValue) ? (SystemUserIDMode)iValue : SystemUserIDMode.UserID;
            return System.Enum.TryParse(sText, true, out mode) ? mode : SystemUserIDMode.UserID;
        }

        /// <summary>1 when the device is turned on for the programs, else 0 (also when there is no such device).</summary>
        public static int GetDeviceEnabledFlagByIdDevice(string sDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT Enabled FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID))) == 1 ? 1 : 0;
        }

        /// <summary>The ID of the device at the IP address; 0 when there is none.</summary>
        public static int GetDeviceIDByIpAddress(string sIPAddress)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE IPAddress = @ip",
                new Dictionary<string, object> { { "@ip", (sIPAddress ?? string.Empty).Trim() } }));
        }

        /// <summary>The name of the device; empty when there is no such device.</summary>
        public static string GetDeviceNameByDeviceID(int iDeviceID)
        {
            return GetDeviceNameByIIDDevice(iDeviceID);
        }

        /// <summary>The name of the door; empty when there is no such door.</summary>
        public static string GetDoorNameByDoorId(string sDoorID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DoorName FROM door WHERE DoorID = @doorid",
                new Dictionary<string, object> { { "@doorid", clsCommon.ToInt(sDoorID) } });
        }

        /// <summary>All leave types, the ID also as ID (which wOnLeaveLeaveType's list takes in and picks by).</summary>
        public static DataTable GetAllLeaveType()
        {
            return clsCommon.SQLDataTable("SELECT *, LeaveTypeID AS ID FROM leavetype ORDER BY Name");
        }

        /// <summary>
        /// The departments the signed-in role may see (SystemSettings.UserRoleDepartment: all for
        /// "0", else the IDs it lists), each also under Level (its ID), on which the user tree's
        /// branch for a role limited to some departments selects, and as the report user picker
        /// (wUser) selects them: a top department (a company) under COMPCODE with no DEPTCODE, the others under DEPTCODE.
        /// </summary>
        public static DataTable GetTable_Department()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT *, DepartmentID AS Level, CASE WHEN ParentID = 0 THEN NULL ELSE DepartmentID END AS DEPTCODE, " +
                "CASE WHEN ParentID = 0 THEN DepartmentID END AS COMPCODE FROM department ORDER BY DepartmentName");
            foreach (DataRow dr in dt.Select())
                if (!clsSQL.Department_CheckUserRight(clsCommon.ToInt(dr["DepartmentID"]), IngressLib.SystemSettings.UserRoleDepartment))
                    dr.Delete();
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>All door groups (each also under its key in the reports' door picker, Door_Group_LEVEL_ID, and as
        /// the camera picker's permission row of that group, role_id: 'Access_Door_Group' when the signed-in role
        /// may see it, all when its door groups are "0").</summary>
        public static DataTable GetTable_DoorGroup()
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object>();
            string sRole = (IngressLib.SystemSettings.UserRoleDoorGroup ?? string.Empty).Trim();
            string sIn = sRole == "0" || sRole == string.Empty ? null : InListOfIDs(sRole, dictParams);
            return clsCommon.SQLDataTable("SELECT *, CAST(DoorGroupID AS CHAR) AS Door_Group_LEVEL_ID, " + (sIn == null ? "'Access_Door_Group'" : "CASE WHEN DoorGroupID " + sIn + " THEN 'Access_Door_Group' ELSE '' END") +
                " AS permission, CAST(DoorGroupID AS CHAR) AS role_id FROM doorgroup ORDER BY Name", dictParams);
        }

        /// <summary>The IDs of all users (employees).</summary>
        public static DataTable GetAllUserID()
        {
            return clsCommon.SQLDataTable("SELECT UserID FROM users ORDER BY UserID");
        }
        /// <summary>Names of the user tree's relation and columns, and of its root item.</summary>
        public const string const_UserChildRows = "UserChildRows";
        public const string const_Memo0 = "Memo0";
        public const string const_DepartmentName = "DepartmentName";
        public const string const_ImageNameDepartment = "Department";
        public const string const_Object_Root = "Root";
        public const string const_TxtIndex0 = "const_TxtIndex0";
        public const string const_TxtIndex0Value_UserSchedular = "const_TxtIndex0Value_UserSchedular";

        /// <summary>The status text of a device whose settings have been sent to it.</summary>
        public const string DEVICESTATUS_SYNC = "DEVICESTATUS_SYNC";

        /// <summary>The name of the department; empty when there is no such department.</summary>
        public static string GetDepartmentNameByID(string sDepartmentID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DepartmentName FROM department WHERE DepartmentID = @id",
                new Dictionary<string, object> { { "@id", clsCommon.ToInt(sDepartmentID) } });
        }

        /// <summary>The name of the door group; empty when there is no such group.</summary>
        public static string GetDoorGroupNameByID(string sDoorGroupID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Name FROM doorgroup WHERE DoorGroupID = @id",
                new Dictionary<string, object> { { "@id", clsCommon.ToInt(sDoorGroupID) } });
        }

        /// <summary>All departments.</summary>
        public static DataTable GetAllDepartment()
        {
            return clsCommon.SQLDataTable("SELECT * FROM department ORDER BY DepartmentName");
        }

        /// <summary>All remarks as the TCMS migration reads them: the work code as RemarkID, the remark's own ID as AutoNumberGenerated, its text as RemarkDesc.</summary>
        public static DataTable GetAllRemark()
        {
            return clsCommon.SQLDataTable("SELECT RemarkID AS AutoNumberGenerated, WorkCode AS RemarkID, Remark AS RemarkDesc, Description FROM remark ORDER BY Remark");
        }

        /// <summary>All pay rates of the remarks, each with its remark's work code as AssoRemarkID (as the TCMS migration reads them).</summary>
        public static DataTable GetAllRemarkRate()
        {
            return clsCommon.SQLDataTable("SELECT r.*, m.WorkCode AS AssoRemarkID FROM remarkrate r JOIN remark m ON m.RemarkID = r.RemarkID ORDER BY r.RemarkID, r.RateName");
        }

        /// <summary>Renames the leave type.</summary>
        public static bool UpdateLeaveTypeName(string sLeaveTypeID, string sName)
        {
            return clsCommon.SQLUpdateCommand("UPDATE leavetype SET Name = @name WHERE LeaveTypeID = @id",
                new Dictionary<string, object> { { "@name", (sName ?? string.Empty).Trim() }, { "@id", clsCommon.ToInt(sLeaveTypeID) } });
        }
        /// <summary>Whether the schedule exists.</summary>
        public static bool IsScheduleExist(string sScheduleID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM schedule WHERE ScheduleID = @id",
                new Dictionary<string, object> { { "@id", (sScheduleID ?? string.Empty).Trim() } })) > 0;
        }
    }
}
