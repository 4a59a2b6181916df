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
        public const string const_UserGroup_AllUsers = "const_UserGroup_AllUsers";

        /// <summary>The nearest element of type T that holds the element (the element itself or an ancestor); null when there is none.</summary>
        public static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            while (current != null && !(current is T))
                current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
            return current as T;
        }

        /// <summary>The user ID mode that the setting holds, as its number or its name; the user ID when unreadable.</summary>
        public static SystemUserIDMode GetEnum_SystemUserIDMode(string sValue)
        {
            string sText = (sValue ?? string.Empty).Trim();
            SystemUserIDMode mode;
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

        /// <summary>All leave types.</summary>
        public static DataTable GetAllLeaveType()
        {
            return clsCommon.SQLDataTable("SELECT * FROM leavetype ORDER BY Name");
        }

        /// <summary>All departments.</summary>
        public static DataTable GetTable_Department()
        {
            return clsCommon.SQLDataTable("SELECT * FROM department ORDER BY DepartmentName");
        }

        /// <summary>All door groups.</summary>
        public static DataTable GetTable_DoorGroup()
        {
            return clsCommon.SQLDataTable("SELECT * FROM doorgroup ORDER BY Name");
        }

        /// <summary>The IDs of all users (employees).</summary>
        public static DataTable GetAllUserID()
        {
            return clsCommon.SQLDataTable("SELECT UserID FROM users ORDER BY UserID");
        }
    }
}
