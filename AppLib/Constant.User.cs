namespace AppLib
{
    /// <summary>Columns of the table of users read back from a terminal before an upload.</summary>
    public static partial class Constant
    {
        public const string COL_USERNAME = "Name";
        public const string COL_PASSWORD = "Password";
        public const string COL_PRIVILEGE = "Privilege";
        public const string COL_ENABLE = "Enabled";
        public const string COL_CARDNO = "CardNo";
    }
}
