using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private const string SettingsTimeStampFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>Every system setting as rows of name (column 0, fdSettingName) and value (column 1, fdSettingValue); the name also as module, which the ADMS page selects by.</summary>
        public static DataTable GetAllSystemSettings()
        {
            return clsCommon.SQLDataTable("SELECT Code AS fdSettingName, Value AS fdSettingValue, Code AS module FROM systemsettings");
        }

        /// <summary>
        /// The value (column 1) of the row whose name (column 0) is the given one, in any table
        /// of name and value rows; empty when there is no such row.
        /// </summary>
        public static string GetDataTableValue_Settings(DataTable dt, string sSettingName)
        {
            if (dt == null || dt.Columns.Count < 2)
                return string.Empty;
            foreach (DataRow dr in dt.Rows)
            {
                if (string.Equals(dr[0].ToString(), sSettingName, StringComparison.OrdinalIgnoreCase))
                    return dr[1].ToString();
            }
            return string.Empty;
        }

        /// <summary>The value of one system setting; empty when it is not set.</summary>
        public static string GetSystemSettingsValue(string sSettingName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Value FROM systemsettings WHERE Code = @code",
                new Dictionary<string, object> { { "@code", sSettingName } });
        }

        /// <summary>Stores the value of one system setting, adding the setting when it is not there yet.</summary>
        public static bool UpdateSystemSettings(string sSettingName, string sValue)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object> { { "@code", sSettingName }, { "@value", sValue ?? string.Empty } };
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM systemsettings WHERE Code = @code", dictParams) == "0")
                return clsCommon.SQLUpdateCommand("INSERT INTO systemsettings (Code, Value) VALUES (@code, @value)", dictParams);
            return clsCommon.SQLUpdateCommand("UPDATE systemsettings SET Value = @value WHERE Code = @code", dictParams);
        }

        /// <summary>
        /// Records now as the time the system was last updated (setting "AppLastUpdatedTime");
        /// SystemSettings.AppLastUpdatedTime keeps the time read before. Returns true when the
        /// time cannot be written (the database does not take the program's writes).
        /// </summary>
        public static bool WriteSystemLastUpdatedTime()
        {
            return !UpdateSystemSettings("AppLastUpdatedTime", DateTime.Now.ToString(SettingsTimeStampFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>The time format that the setting text names: "12 Hours" (or "12") is the 12-hour clock, else 24 hours.</summary>
        public static DateTimeFormat_TimeFormat GetEnum_TimeFormat(string sValue)
        {
            string sText = (sValue ?? string.Empty).Trim();
            if (sText.StartsWith("12"))
                return DateTimeFormat_TimeFormat.Hour12;
            return DateTimeFormat_TimeFormat.Hour24;
        }

        /// <summary>The first day of the week that the setting holds (its number, 0 = Sunday, or its name); Sunday when unreadable.</summary>
        public static DayOfWeek GetEnum_DayOfWeek(string sValue)
        {
            DayOfWeek day;
            if (System.Enum.TryParse((sValue ?? string.Empty).Trim(), true, out day) && System.Enum.IsDefined(typeof(DayOfWeek), day))
                return day;
            return DayOfWeek.Sunday;
        }

        /// <summary>The payroll cycle that the setting holds: its place in the list counted from 1, or its name; monthly when unreadable.</summary>
        public static PayrollCycle GetEnum_PayrollCycle(string sValue)
        {
            string sText = (sValue ?? string.Empty).Trim();
            int iValue;
            PayrollCycle cycle;
            if (int.TryParse(sText, out iValue))
                return System.Enum.IsDefined(typeof(PayrollCycle), iValue - 1) ? (PayrollCycle)(iValue - 1) : PayrollCycle.Monthly;
            if (System.Enum.TryParse(sText, true, out cycle))
                return cycle;
            return PayrollCycle.Monthly;
        }
        /// <summary>The hour format that the setting holds as its display text: "DECIMAL" is hours with decimals, else hours and minutes ("ACTUAL").</summary>
        public static DateTimeFormat_HourFormat GetEnum_HourFormat(string sValue)
        {
            return string.Equals((sValue ?? string.Empty).Trim(), "DECIMAL", StringComparison.OrdinalIgnoreCase) ? DateTimeFormat_HourFormat.Decimal : DateTimeFormat_HourFormat.HourMinute;
        }

        /// <summary>The display text of an hour format, as the setting stores it: "DECIMAL" or "ACTUAL".</summary>
        public static string GetEnumValue_HourFormat(DateTimeFormat_HourFormat hourFormat)
        {
            return hourFormat == DateTimeFormat_HourFormat.Decimal ? "DECIMAL" : "ACTUAL";
        }
        /// <summary>The default export format that the setting holds, as its name or number; XLSX when unreadable.</summary>
        public static ExportFormat GetEnum_ExporFormat(string sValue)
        {
            string sText = (sValue ?? string.Empty).Trim();
            ExportFormat format;
            if (int.TryParse(sText, out int iValue))
                return System.Enum.IsDefined(typeof(ExportFormat), iValue) && iValue != 0 ? (ExportFormat)iValue : ExportFormat.XLSX;
            return System.Enum.TryParse(sText, true, out format) && format != ExportFormat.NONE ? format : ExportFormat.XLSX;
        }
    }
}
