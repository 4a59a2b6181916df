/*
 * Carries two string properties, fDayType and sDayType, with no logic linking them.
 */
namespace AppLib.model
{
    public class DayType
    {
        public string fDayType { get; set; }
        public string sDayType { get; set; }
    }
}
