using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The value of a system setting; empty when it is not set.</summary>
        public static string SystemSettings_Get(string code)
        {
            return clsFuncs.GetSystemSettingsValue(code);
        }

        /// <summary>Stores a system setting.</summary>
        public static bool SystemSettings_Set(string code, string value)
        {
            return clsFuncs.UpdateSystemSettings(code, value);
        }

        /// <summary>The value of a company setting (kept with the system settings); empty when it is not set.</summary>
        public static string GetSystemSetting_CompanyByField(string field)
        {
            return clsFuncs.GetSystemSettingsValue(field);
        }

        /// <summary>Stores a company setting; <paramref name="field"/> is its name or the enum value that names it.</summary>
        public static bool UpdateSystemSetting_Company(object field, string value)
        {
            return clsFuncs.UpdateSystemSettings(field.ToString(), value);
        }

        /// <summary>A verify type as the database stores it (a number) shown as the user screens list it (two digits).</summary>
        public static string Convert_DBToUserVerifyType(string value)
        {
            return int.TryParse(value, out int n) && n >= 0 ? n.ToString("00") : value;
        }

        /// <summary>A verify type as the user screens list it ("05") in the form the database stores ("5").</summary>
        public static string Convert_UserVerifyTypeStoreDB(string value)
        {
            return int.TryParse(value, out int n) ? n.ToString() : value;
        }
    }
}
