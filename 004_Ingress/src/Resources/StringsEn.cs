// The English column captions of the user and duty tables (a resource class of 004 that exists nowhere);
// each value is its own name.
namespace Ingress.Resources
{
    public static class StringsEn
    {
        public static string resDef_DayworkScheduleName { get { return "resDef_DayworkScheduleName"; } }
        public static string resDef_dayplanWC { get { return "resDef_dayplanWC"; } }
        public static string resDef_shiftName { get { return "resDef_shiftName"; } }
        public static string resUsers_LGroup { get { return "resUsers_LGroup"; } }
        public static string resUsers_Name { get { return "resUsers_Name"; } }
        public static string resUsers_UserID { get { return "resUsers_UserID"; } }
        public static string resUsers_position { get { return "resUsers_position"; } }
        public static string resUsers_started_Date { get { return "resUsers_started_Date"; } }
        public static string resUsers_surName { get { return "resUsers_surName"; } }
        public static string resUsers_tax { get { return "resUsers_tax"; } }
        public static string resUsers_unit { get { return "resUsers_unit"; } }
    }
}
