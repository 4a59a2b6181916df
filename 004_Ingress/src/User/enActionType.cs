namespace Ingress.User
{
    /// <summary>What a user scheduler task does (its iAction): upload the users to the terminals, or delete them.</summary>
    internal enum enActionType
    {
        Upload = 0,
        Delete = 1
    }
}
