namespace Ingress.User
{
    /// <summary>The privileges the user screens check before they run (each the privilege's key).</summary>
    public enum LogFunction
    {
        UserImport
    }
}
