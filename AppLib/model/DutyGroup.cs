namespace AppLib.model
{
    /// <summary>A roster (duty group) as the roster combo boxes list it.</summary>
    public class DutyGroup
    {
        public string RosterID { get; set; }
        public string RosterName { get; set; }
    }
}
