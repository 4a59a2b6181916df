/*
 * Holds one roster day: a date string, day type, three schedule numbers, and leave type and hours
 * as strings.
 */
namespace AppLib.model
{
    public class RosterCalendar
    {
        public int iSche1 { get; set; }
        public int iSche2 { get; set; }
        public int iSche3 { get; set; }
        public string sDate { get; set; }
        public string sDayType { get; set; }
        public string sLeaveHour { get; set; }
        public string sLeaveType { get; set; }
    }
}
