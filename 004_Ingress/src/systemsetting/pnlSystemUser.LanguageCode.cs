namespace Ingress.systemsetting
{
    public partial class pnlSystemUser
    {
        /// <summary>
        /// Stand-in for the hidden strings the system user list joins to its texts (the ID
        /// column's caption, the template numbers, the quotes around a name): each key by name,
        /// its placeholder the name; nothing decoded.
        /// </summary>
        private static class LanguageCode
        {
            public const string ys_IDDash = nameof(ys_IDDash);
            public const string ys_1 = nameof(ys_1);
            public const string ys_2 = nameof(ys_2);
            public const string years_quote = nameof(years_quote);
            public const string ys_quote_ = nameof(ys_quote_);
        }
    }
}
