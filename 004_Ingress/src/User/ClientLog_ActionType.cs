namespace Ingress.User
{
    /// <summary>The kind of change written to the client log for a scheduler task.</summary>
    public enum ClientLog_ActionType
    {
        INSERT,
        UPDATE
    }
}
