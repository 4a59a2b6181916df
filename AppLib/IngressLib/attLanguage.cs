using AppLib.lib;

namespace AppLib.IngressLib
{
    /// <summary>Texts of the attendance screens in the system's language.</summary>
    public static class attLanguage
    {
        /// <summary>The label of a schedule code (by its number) in the system's language.</summary>
        public static string getLanguage_ScheduleCode(int code)
        {
            return clsFuncs.PopulateMultilangual("ScheduleCode_" + code);
        }
    }
}
