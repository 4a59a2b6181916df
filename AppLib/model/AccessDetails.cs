namespace AppLib.model
{
    public class AccessDetails
    {
        public int AccessID { get; set; }
        public string AccessName { get; set; }
        public int HolidayFlag { get; set; }
        public string TimeSet { get; set; }
        public string TimeZone { get; set; }
        public int UserGroup { get; set; }
        public int VerifyType { get; set; }
    }
}
