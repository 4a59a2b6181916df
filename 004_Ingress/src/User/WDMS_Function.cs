namespace Ingress.User
{
    /// <summary>Names that the WDMS server uses in its user and bio template records.</summary>
    internal static class WDMS_Function
    {
        public static class ColumnName
        {
            /// <summary>The server's own ID of an employee record.</summary>
            public const string userId = "id";
            public const string template = "template";
        }
    }
}
