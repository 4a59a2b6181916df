namespace Ingress.User
{
    /// <summary>The label that NullColorConverter shows for a value with no text.</summary>
    public static class ClientStatus
    {
        public const string UnknownTagName = "Unknown";
    }
}
