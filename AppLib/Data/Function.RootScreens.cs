using System;
using System.Collections.Generic;
using System.Data;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>The reads and changes of the program's own popups and settings screens.</summary>
    public static partial class Function
    {
        /// <summary>
        /// The devices the device popup offers, under the names its grid shows: without those
        /// with no serial number, without door controllers, only those serving doors of the
        /// system user's door groups, without the devices that sync through the cloud server
        /// (communication mode 10), as asked.
        /// </summary>
        public static DataTable GetDeviceFilterWindow(bool hideNullSerialNo, bool hideController, bool onlyUserRoleDoorGroup, bool hideAWDMSDevice)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string sql = "SELECT d.DeviceName AS `Device Name`, d.SerialNo AS `Serial No.`, d.IPAddress AS `IP Address`, d.Port, d.Model AS `Device Type` FROM device d WHERE 1 = 1";
            if (hideNullSerialNo) sql += " AND d.SerialNo <> ''";
            if (hideController) sql += " AND d.ControllerFlag <> '1'";
            if (hideAWDMSDevice) sql += " AND d.CommMode <> 10";
            if (onlyUserRoleDoorGroup && !string.IsNullOrWhiteSpace(SystemSettings.UserRoleDoorGroup) && SystemSettings.UserRoleDoorGroup.Trim() != "0")
                sql += " AND EXISTS (SELECT 1 FROM door r WHERE r.DeviceID = d.DeviceID" + InList("r.DoorGroupID", SystemSettings.UserRoleDoorGroup, parameters, "grp") + ")";
            return clsCommon.SQLDataTable(sql + " ORDER BY d.DeviceName", parameters);
        }

        /// <summary>The emergency doors (door type "2"), with the columns of clsFuncs.GetAllDoor (and of its wDoor ones) and their TYPE.</summary>
        public static DataTable GetAllEmergencyDoor()
        {
            return clsCommon.SQLDataTable("SELECT d.DoorID AS id, d.DoorID AS doorid, d.DoorName AS name, d.DoorName AS description, d.DoorGroupID AS parentgroup, " +
                "d.DoorType AS doortype, d.DoorType AS waccess, d.DoorType AS TYPE, d.DoorID AS ioaddress, COALESCE(s.StatusCode, 255) AS status, COALESCE(s.Status, '') AS doorstatus, " +
                "CASE WHEN EXISTS (SELECT 1 FROM camera c WHERE c.DoorID = d.DoorID) THEN 'True' ELSE 'False' END AS hascamera, " + clsFuncs.WDoorColumns +
                "FROM door d LEFT JOIN doorstate s ON s.DoorID = d.DoorID WHERE d.DoorType = '2' ORDER BY d.DoorName");
        }

        /// <summary>Whether the report reads the attendance records: the attendance log (2) and the daily attendance summary (12).</summary>
        public static bool IsReportAttendanceRelated(int reportType)
        {
            return reportType == 2 || reportType == 12;
        }

        /// <summary>The Malaysian payroll is the default only for Malaysia: for any other country the default goes back to none.</summary>
        public static void UpdateDefaultPayroll()
        {
            if (SystemSettings.CountryName.Equals("Malaysia", StringComparison.InvariantCultureIgnoreCase) || SystemSettings.DefaultPayroll != 1)
                return;
            if (clsFuncs.UpdateSystemSettings("DefaultPayroll", "0"))
                SystemSettings.DefaultPayroll = 0;
        }
    
        /// <summary>
        /// Stores the date and time settings of the setup wizard in the form the settings page saves:
        /// the date pattern of its letter ("d" dd/MM/yyyy, "M" MM/dd/yyyy, "y" yyyy/MM/dd) with " 24"
        /// after it, that pattern with the time's ("HH" 24 hours), the time format ("24 Hours" or
        /// "12 Hours"), the hour format, the calendar type and the first working day (their indices).
        /// </summary>
        public static bool UpdateSystemDateTimeFormat(string dateFormat, string timeFormat, string hourFormat, string hourType, string calendarType, string dayStartWork)
        {
            string datePattern = dateFormat == "M" ? "MM/dd/yyyy" : dateFormat == "y" ? "yyyy/MM/dd" : "dd/MM/yyyy";
            return clsFuncs.UpdateSystemSettings(clsFuncs.SysKeyName.DateFormat, datePattern + " 24")
                && clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.HourDateFormat, datePattern + (hourFormat == "HH" ? " HH:mm:ss" : " hh:mm:ss"))
                && clsFuncs.UpdateSystemSettings(clsConst.SystemSettingKey.TimeFormat, hourFormat == "HH" ? "24 Hours" : "12 Hours")
                && clsFuncs.UpdateSystemSettings(clsFuncs.SysKeyName.HourFormat, hourType)
                && clsFuncs.UpdateSystemSettings(clsFuncs.SysKeyName.CalendarTypeBetweenDate, calendarType)
                && clsFuncs.UpdateSystemSettings(clsFuncs.SysKeyName.DayStartWork, dayStartWork);
        }

        /// <summary>Stores the company's and its dealer's details the setup wizard asks for.</summary>
        public static bool UpdateCompanyInfo_FirstStartup(string company, string add1, string add2, string city, string zip, string state, string contact, string country,
            string email, string phone, string fax, string timeZone, string dealerName, string dealerAdd, string dealerCity, string dealerState)
        {
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM companyinfo WHERE CompanyInfoID = 1") == "0")
                clsCommon.SQLUpdateCommand("INSERT INTO companyinfo (CompanyInfoID) VALUES (1)");
            return clsCommon.SQLUpdateCommand("UPDATE companyinfo SET Company = @company, Add1 = @add1, Add2 = @add2, City = @city, Zip = @zip, State = @state, Contact = @contact, " +
                "Country = @country, Email = @email, Phone = @phone, Fax = @fax, TimeZone = @tz, D_name = @dname, D_add = @dadd, D_city = @dcity, D_state = @dstate WHERE CompanyInfoID = 1",
                P("@company", company, "@add1", add1, "@add2", add2, "@city", city, "@zip", zip, "@state", state, "@contact", contact, "@country", country,
                  "@email", email, "@phone", phone, "@fax", fax, "@tz", timeZone, "@dname", dealerName, "@dadd", dealerAdd, "@dcity", dealerCity, "@dstate", dealerState));
        }
    
        /// <summary>The report a scheduled report sends (its ReportName); empty when there is no such schedule.</summary>
        public static string GetReportNameByReportID(int reportSchedulerID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT ReportName FROM reportscheduler WHERE id = @id", P("@id", reportSchedulerID)) ?? string.Empty;
        }
    
        /// <summary>The users (not terminated) with their department, for the department step of the setup wizard.</summary>
        public static DataTable User_GetUserGroup()
        {
            return clsCommon.SQLDataTable("SELECT UserID, Name AS UserName, DepartmentID AS DepartmentId FROM users WHERE IsTerminated = '0' ORDER BY UserID");
        }
    
        /// <summary>The ID of the newest event of a kind (its source); 0 when there is none.</summary>
        public static long GetEventLogMaxID(string source)
        {
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(id) FROM eventlog WHERE source = @source", P("@source", source ?? string.Empty)));
        }
    
        /// <summary>Whether the system user is shown what is new at start (setting NewRelease: 2 not shown, 1 shown; 0 never set).</summary>
        public static int IsNewRelease(string systemUserID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT Value FROM usersetting WHERE UserID = @user AND SettingName = 'NewRelease'", P("@user", systemUserID ?? string.Empty)));
        }

        /// <summary>Stores whether the system user is shown what is new at start (see IsNewRelease).</summary>
        public static bool UpdateNewRelease(string systemUserID, int value)
        {
            return clsCommon.SQLUpdateCommand("REPLACE INTO usersetting (UserID, SettingName, Value) VALUES (@user, 'NewRelease', @value)", P("@user", systemUserID ?? string.Empty, "@value", value.ToString()));
        }
    
        /// <summary>
        /// The users' templates against what the licence allows: the active users, those with a
        /// fingerprint or face, the fingerprint and face templates they hold, and the templates
        /// available (the licence's; none without a valid licence, which this program never has).
        /// </summary>
        public static DataTable GetUserFpFaceCount()
        {
            return clsCommon.SQLDataTable("SELECT COUNT(*) AS TotalUsers, SUM(CASE WHEN FPCount > 0 OR FaceCount > 0 THEN 1 ELSE 0 END) AS TotalUsersUsingFpFace, " +
                "COALESCE(SUM(FPCount), 0) AS FpUsedTemplate, 0 AS FpAvailableTemplate, 0 AS FpOvertimerate, COALESCE(SUM(FaceCount), 0) AS FaceUsedTemplate, 0 AS FaceAvailableTemplate " +
                "FROM users WHERE IsTerminated = '0'");
        }
    }
}
