namespace Ingress.User
{
    /// <summary>What a user scheduler task does with the users on the devices.</summary>
    public enum UserSchedulerAction
    {
        Upload,
        Download
    }
}
