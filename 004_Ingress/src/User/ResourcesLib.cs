/*
 * Groups the keys in a nested Resources class, reached as ResourcesLib.Resources.STR_ALL and so
 * on; each constant's value matches its own name exactly.
 */
namespace Ingress.User
{
    /// <summary>The resource keys of the batch-update window's labels, each its own name (translated by PopulateMultilangual).</summary>
    public static class ResourcesLib
    {
        public static class Resources
        {
            public const string STR_ALL = "STR_ALL";
            public const string STR_ALL_CARDS = "STR_ALL_CARDS";
            public const string STR_AND = "STR_AND";
            /// <summary>
            /// Listed alphabetically, so STR_AND and STR_OR sit among the card, fingerprint, face
            /// and PIN code names.
            /// </summary>
            public const string STR_BYPASS_CARDS = "STR_BYPASS_CARDS";
            public const string STR_CARDS = "STR_CARDS";
            public const string STR_FACE = "STR_FACE";
            public const string STR_FINGERPRINT = "STR_FINGERPRINT";
            public const string STR_HR_CARDS = "STR_HR_CARDS";
            public const string STR_OR = "STR_OR";
            public const string STR_PINCODE = "STR_PINCODE";
        }
    }
}
