using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Stores one fingerprint template row; sql is the INSERT that the enrolment window builds.</summary>
        public static bool winOfis_user_template_Create(string sql)
        {
            return clsCommon.SQLUpdateCommand(sql);
        }

        /// <summary>Stores one fingerprint template row of the second template format; sql is the window's INSERT.</summary>
        public static bool winOfis_user_template_Create_fp10(string sql)
        {
            return clsCommon.SQLUpdateCommand(sql);
        }
    }
}
