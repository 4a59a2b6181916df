namespace AppLib.model
{
    /// <summary>An access group as a device takes it: its user group, time zones ("z1:z2:z3"), holiday flag and verify type.</summary>
    public class AccessDetails
    {
        public int AccessID { get; set; }
        public int UserGroup { get; set; }
        public string TimeZone { get; set; } = string.Empty;
        public string TimeSet { get; set; } = string.Empty;
        public int HolidayFlag { get; set; }
        public int VerifyType { get; set; }
    }
}
