/*
 * Plain settable properties: every string starts empty rather than null, and each int starts at
 * zero.
 */
namespace Ingress.User
{
    /// <summary>The terminal and access details of a user read from an import file.</summary>
    public class ReadUserAccess
    {
        public string UserID { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string CardNumber { get; set; } = string.Empty;
        public string EmployeeID { get; set; } = string.Empty;
        public int Privilege { get; set; }
        /// <summary>
        /// Starts true, so a read user stays enabled unless the import sets it false.
        /// </summary>
        public bool Enabled { get; set; } = true;
        public int AccessGroup { get; set; }
        public int GroupRoster { get; set; }
        public int PayClass { get; set; }
        public int UserVerifyType { get; set; }
    }
}
