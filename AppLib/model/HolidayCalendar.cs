namespace AppLib.model
{
    public class HolidayCalendar
    {
        public string EndDate { get; set; }
        public string holidayname { get; set; }
        public string id { get; set; }
        public string StartDate { get; set; }
    }
}
