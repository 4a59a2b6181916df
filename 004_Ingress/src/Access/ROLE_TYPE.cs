namespace Framework
{
    /// <summary>The roles of the signed-in operator that the transfer screens tell apart.</summary>
    public static class ROLE_TYPE
    {
        public const string ACCESS_ADMIN = "ACCESS_ADMIN";
        public const string ACCESS_ADMIN_ALT = "ACCESS_ADMIN_ALT";
        public const string ACCESS_OPERATOR = "ACCESS_OPERATOR";
        public const string ACCESS_ADMIN_ADMS = "ACCESS_ADMIN_ADMS";
    }
}
