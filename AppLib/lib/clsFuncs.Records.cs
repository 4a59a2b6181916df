using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Column names that callers pass: letters, digits and '_' only, so they can stand in the SQL.</summary>
        private static bool IsPlainColumnName(string sColumnName)
        {
            return Regex.IsMatch(sColumnName ?? string.Empty, "^[A-Za-z_][A-Za-z0-9_]*$");
        }

        /// <summary>Stores the value in the named column of the row whose key column holds the key; false for a name that is not a plain column name.</summary>
        private static bool UpdateColumnByKey(string sTable, string sKeyColumn, object objKey, string sColumnName, object objValue)
        {
            if (!IsPlainColumnName(sColumnName))
                return false;
            return clsCommon.SQLUpdateCommand("UPDATE " + sTable + " SET " + SQLEscape(sColumnName) + " = @value WHERE " + sKeyColumn + " = @key",
                new Dictionary<string, object> { { "@value", objValue ?? string.Empty }, { "@key", objKey } });
        }

        /// <summary>The company's details: one row, a column a field.</summary>
        public static DataTable GetAllCompanyInfo()
        {
            return clsCommon.SQLDataTable("SELECT * FROM companyinfo WHERE CompanyInfoID = 1");
        }

        /// <summary>Stores one field of the company's details (the row is added the first time).</summary>
        public static bool UpdateSystemCompanyInfo(string sFieldName, string sValue)
        {
            if (!IsPlainColumnName(sFieldName))
                return false;
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM companyinfo WHERE CompanyInfoID = 1") == "0")
                clsCommon.SQLUpdateCommand("INSERT INTO companyinfo (CompanyInfoID) VALUES (1)");
            return UpdateColumnByKey("companyinfo", "CompanyInfoID", 1, sFieldName, sValue);
        }

        /// <summary>The settings of the IP cameras, as name and value rows (they are system settings).</summary>
        public static DataTable GetAllIPCameraSettings()
        {
            return GetAllSystemSettings();
        }

        /// <summary>Stores one setting of the IP cameras (a system setting).</summary>
        public static bool UpdateCameraInfo(string sSettingName, string sValue)
        {
            return UpdateSystemSettings(sSettingName, sValue);
        }

        /// <summary>Stores one field of a system user.</summary>
        public static bool UpdateSystemUser(string sSystemUserID, string sFieldName, object objValue)
        {
            return UpdateColumnByKey("systemuser", "SystemUserID", clsCommon.ToInt(sSystemUserID), sFieldName, objValue);
        }

        /// <summary>Stores one field of a system role.</summary>
        public static bool UpdateSystemUserRolesDetails(string sSystemRoleID, string sFieldName, string sValue)
        {
            // The role editor names the fields Name, Department and DoorGroup.
            string sColumn = sFieldName == "Name" ? "RoleName" : sFieldName == "Department" || sFieldName == "DoorGroup" ? sFieldName + "s" : sFieldName;
            return UpdateColumnByKey("systemrole", "SystemRoleID", clsCommon.ToInt(sSystemRoleID), sColumn, sValue);
        }

        /// <summary>
        /// Stores one field of a day type (the settings page's SingleDayType_* name is its
        /// DayTypeID). A wage rate or the include flag comes as the day type's own setting in the
        /// first place and the day type in the second ("SetRestdayOTHour", SingleDayType_Restday):
        /// its WorkHour, OTHour, DiffOTHour or IsCalculate.
        /// </summary>
        public static bool UpdateSystemDayType(string sDayTypeName, string sFieldName, string sValue)
        {
            Match wage = Regex.Match(sDayTypeName ?? string.Empty, "^(?:Set|Attendance)(?:Work|Rest|Off|Holi)day(WorkHour|OTHour|DiffOTHour|IncludeInTotalWorkingDays)$", RegexOptions.IgnoreCase);
            if (wage.Success)
                return UpdateColumnByKey("daytype", "DayTypeID", clsCommon.ToInt(sFieldName), wage.Groups[1].Value == "IncludeInTotalWorkingDays" ? "IsCalculate" : wage.Groups[1].Value, sValue);
            return UpdateColumnByKey("daytype", "DayTypeID", clsCommon.ToInt(sDayTypeName), sFieldName, sValue);
        }

        /// <summary>Stores one setting of a door (its column of that name).</summary>
        public static bool UpdateDoorSettingsByID(string sDoorID, string sFieldName, object objValue)
        {
            return UpdateColumnByKey("door", "DoorID", clsCommon.ToInt(sDoorID), sFieldName, objValue);
        }
        /// <summary>
        /// The access screens' names (table/key column/value column) of the fields they store, and
        /// the schema's: a time set's name and description (pnlTime), a holiday time zone's name
        /// and remarks (AccessManagement, pnlTimeZone), a verify type's name, an access group's and a
        /// time set's name (AccessManagement).
        /// </summary>
        private static readonly Dictionary<string, string[]> AccessInformationNames = new Dictionary<string, string[]>
        {
            ["TimeSet/UpdateName/Update"] = new[] { "timeset", "TimeSetID", "Name" },
            ["TimeSet/UpdateDescription/Update"] = new[] { "timeset", "TimeSetID", "Description" },
            ["HolidayTimeZone/intZone_ID/strZone_Description"] = new[] { "timezone", "TimeZoneID", "Name" },
            ["Holiday/intZone_ID/strZone_Description"] = new[] { "timezone", "TimeZoneID", "Name" },
            ["TimeZoneAccessInformation/TimeZoneID/Description"] = new[] { "timezone", "TimeZoneID", "Name" },
            ["TimeZoneAccessInformation/TimeZoneID/Remarks"] = new[] { "timezone", "TimeZoneID", "Description" },
            ["Verify/intType_ID/strType_Name"] = new[] { "verify", "VerifyID", "Name" },
            ["AccessGroup/intGRP_ID/strGRP_Description"] = new[] { "accessgroup", "AccessGroupID", "Name" },
            ["TimeSet/intTS_ID/strTS_Description"] = new[] { "timeset", "TimeSetID", "Name" },
        };

        /// <summary>
        /// Renames an access control item (stores the new text in the value column of its row in
        /// the table) and records the change in the client access log.
        /// </summary>
        public static bool Update_AccessInformation(string sNewValue, string sOldValue, string sTable, string sIDColumn, string sValueColumn, object objID, string sLogTitle, string sAction, string sLogCategory)
        {
            string[] arrNames;
            if (AccessInformationNames.TryGetValue(sTable + "/" + sIDColumn + "/" + sValueColumn, out arrNames))
            {
                sTable = arrNames[0];
                sIDColumn = arrNames[1];
                sValueColumn = arrNames[2];
            }
            if (!IsPlainColumnName(sTable) || !IsPlainColumnName(sIDColumn))
                return false;
            if (!UpdateColumnByKey(sTable, sIDColumn, objID, sValueColumn, sNewValue))
                return false;
            WriteClientAccessLog(sAction, sLogTitle, sLogCategory, sValueColumn, sOldValue, sNewValue);
            return true;
        }
        private static string GetCompanyInfoField(string sFieldName)
        {
            using (DataTable dt = GetAllCompanyInfo())
                return dt.Rows.Count > 0 && dt.Columns.Contains(sFieldName) ? dt.Rows[0][sFieldName].ToString() : string.Empty;
        }

        /// <summary>The company's name.</summary>
        public static string GetCompanyName()
        {
            return GetCompanyInfoField("Company");
        }

        /// <summary>The company's country (stored in capitals, as the country list gives it) in the form the screens compare it: winTemplate "Malaysia", "Singapore", wExportOptions "Australia"; the others ignore case.</summary>
        public static string GetCountryName()
        {
            return System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(GetCompanyInfoField("country_name").ToLowerInvariant());
        }

        /// <summary>The company's time zone.</summary>
        public static string GetCompanyTimezone()
        {
            return GetCompanyInfoField("TimeZone");
        }
        /// <summary>The user settings that the TCMS import stores (wTCMSMigrationWizard.UpdateUserInfo) that are the user's own columns, as the user screen reads them: valid from, valid to, birth date (dates as text), photo (Base64).</summary>
        private static readonly Dictionary<string, string> UserSettingColumns = new Dictionary<string, string>
        {
            { "USE_START_DATE", "IssueDate" }, { "USE_END_DATE", "ExpiryDate" }, { "DATE_OF_BIRTH", "DOB" }, { "USER_IMAGE", "Photo" }
        };

        /// <summary>Stores one setting of a user (employee), adding it the first time; one that is a column of the user, in that column.</summary>
        public static bool UpdateUserSettings(string sUserID, object objSettingName, string sValue)
        {
            string sColumn;
            if (UserSettingColumns.TryGetValue(System.Convert.ToString(objSettingName), out sColumn))
                return UpdateColumnByKey("users", "UserID", (sUserID ?? string.Empty).Trim(), sColumn, sColumn == "Photo" ? (object)sValue : clsCommon.ToDateTime(sValue));
            Dictionary<string, object> dictParams = new Dictionary<string, object>
            {
                { "@userid", (sUserID ?? string.Empty).Trim() }, { "@name", System.Convert.ToString(objSettingName) }, { "@value", sValue ?? string.Empty }
            };
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM usersetting WHERE UserID = @userid AND SettingName = @name", dictParams) == "0")
                return clsCommon.SQLUpdateCommand("INSERT INTO usersetting (UserID, SettingName, Value) VALUES (@userid, @name, @value)", dictParams);
            return clsCommon.SQLUpdateCommand("UPDATE usersetting SET Value = @value WHERE UserID = @userid AND SettingName = @name", dictParams);
        }

        /// <summary>Stores one field (sound, loop count, colour, push notification) of an event priority, adding the priority the first time.</summary>
        public static bool UpdateSystemEventPriority(string sPriority, string sFieldName, object objValue)
        {
            int iPriority = clsCommon.ToInt(sPriority);
            Dictionary<string, object> dictParams = new Dictionary<string, object> { { "@priority", iPriority } };
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM systemeventpriority WHERE Priority = @priority", dictParams) == "0")
                clsCommon.SQLUpdateCommand("INSERT INTO systemeventpriority (Priority) VALUES (@priority)", dictParams);
            return UpdateColumnByKey("systemeventpriority", "Priority", iPriority, sFieldName, objValue);
        }
    }
}
