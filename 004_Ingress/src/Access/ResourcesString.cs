/*
 * Language keys for the access removal messages, held as constants whose values repeat their
 * names, so callers refer to each key by identifier.
 */
namespace Ingress.Access
{
    /// <summary>The texts (language keys) of the access removal's messages.</summary>
    internal static class ResourcesString
    {
        public const string _3261 = "_3261";
        public const string _3267 = "_3267";
        public const string _3269 = "_3269";
        public const string _3270 = "_3270";
        public const string _3322 = "_3322";
        public const string _3323 = "_3323";
        public const string _3324 = "_3324";
        public const string _3330 = "_3330";
        public const string _3331 = "_3331";
        public const string _3344 = "_3344";
    }
}
