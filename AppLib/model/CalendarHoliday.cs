/*
 * Pairs an integer value with a string value; neither property is validated.
 */
namespace AppLib.model
{
    public class CalendarHoliday
    {
        public int iValue { get; set; }
        public string sValue { get; set; }
    }
}
