namespace Ingress.systemsetting
{
    /// <summary>The texts (language keys) of the backup options window.</summary>
    internal static class ResourcesString
    {
        public const string EventOption = "EventOption";
    }
}
