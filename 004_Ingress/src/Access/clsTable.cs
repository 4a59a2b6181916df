namespace Ingress.Access
{
    /// <summary>The tables the access screens change (also the category of their log entries).</summary>
    public static class clsTable
    {
        public const string VERIFYTYPE = "verify";
        public const string VERIFYTIMEZONE = "verifyday";
        public const string VERIFYDOOR = "door";
    }
}
