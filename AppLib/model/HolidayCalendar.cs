/*
 * Describes a named holiday by id, StartDate and EndDate; nothing checks that EndDate follows
 * StartDate.
 */
namespace AppLib.model
{
    public class HolidayCalendar
    {
        public System.DateTime EndDate { get; set; }
        public string holidayname { get; set; }
        public string id { get; set; }
        public System.DateTime StartDate { get; set; }
    }
}
