namespace Ingress
{
    /// <summary>
    /// The door types pnlDoor switches on, each named by itself.
    /// </summary>
    public static class clsDoorType
    {
        public const string Type1 = "Type1";
        public const string Type2 = "Type2";
    }
}
