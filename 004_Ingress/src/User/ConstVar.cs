namespace Ingress.User
{
    /// <summary>Column names of the tables that the WDMS server's answers become.</summary>
    internal static class ConstVar
    {
        public static class HardCodedColumnNames
        {
            public const string IP_Address = "ip_address";
        }
    }
}
