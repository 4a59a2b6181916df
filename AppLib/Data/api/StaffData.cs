/*
 * Carries a staff member's session, identity, contact and photo values as plain string properties,
 * with no validation, conversion or defaults beyond null.
 */
namespace AppLib.Data.api
{
    /// <summary>A staff member as the visitor-management cloud takes it.</summary>
    public class StaffData
    {
        public string Session { get; set; }
        public string UserId { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Gender { get; set; }
        public string Position { get; set; }
        public string Mobile { get; set; }
        public string Mobile2 { get; set; }
        public string Photo { get; set; }
    }
}
