/*
 * A time segment read as a list by GetAllAccTimeSeg and sent by AddAccTimeSeg, which returns the
 * new ID. Every value is text, times and dates included, so callers format and parse them
 * themselves.
 */
namespace AppLib.Data.api
{
    public class AdmsAccTimeSeg
    {
        public string approveuser { get; set; }
        public string checkuserid { get; set; }
        public string companyId { get; set; }
        public string createdate { get; set; }
        public string createuser { get; set; }
        public string endtime { get; set; }
        /// <summary>
        /// Three holiday types, each with one start value and one end value, numbered by the middle
        /// digit.
        /// </summary>
        public string holidayType1End1 { get; set; }
        public string holidayType1Start1 { get; set; }
        public string holidayType2End1 { get; set; }
        public string holidayType2Start1 { get; set; }
        public string holidayType3End1 { get; set; }
        public string holidayType3Start1 { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string starttime { get; set; }
        public string useridlist { get; set; }
    }
}
