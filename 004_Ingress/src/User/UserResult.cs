namespace Ingress.User
{
    /// <summary>The result texts' keys of a user scheduler task.</summary>
    public static class UserResult
    {
        public const string Success = "Success";
        public const string Fail = "Fail";
    }
}
