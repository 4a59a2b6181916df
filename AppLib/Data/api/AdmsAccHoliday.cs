/*
 * A holiday record read by GetAllHoliday and sent by AddAccHoliday, which returns its new ID; the
 * times are text.
 */
namespace AppLib.Data.api
{
    public class AdmsAccHoliday
    {
        public string companyId { get; set; }
        public string createdate { get; set; }
        public string createuser { get; set; }
        public string endtime { get; set; }
        public string id { get; set; }
        public string starttime { get; set; }
    }
}
