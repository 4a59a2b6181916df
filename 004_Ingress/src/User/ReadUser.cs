namespace Ingress.User
{
    /// <summary>One user read from an import file: the user's record, its access details, and where it was read.</summary>
    public class ReadUser
    {
        public ReadUserRecord objUser { get; set; } = new ReadUserRecord();
        public ReadUserAccess objUserInfo { get; set; } = new ReadUserAccess();
        public int LineCount { get; set; }
        public string FullName { get; set; } = string.Empty;
        public string UserID { get; set; } = string.Empty;
    }
}
