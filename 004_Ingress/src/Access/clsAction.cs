namespace Ingress.Access
{
    /// <summary>The actions the access screens write to the client access log.</summary>
    public static class clsAction
    {
        public const string ADD = "Add";
        public const string EDIT = "Edit";
        public const string DELETE = "Delete";
    }
}
