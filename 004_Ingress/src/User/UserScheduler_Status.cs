namespace Ingress.User
{
    /// <summary>The state of a user scheduler task, in the order the status colours are listed.</summary>
    public enum UserScheduler_Status
    {
        OnHold,
        Pending,
        Overdue,
        Failed,
        Complete
    }
}
