namespace Ingress.reports
{
    // The user listing's sort keys, each its own name as text.
    internal static class WorkingPerson
    {
        public const string ACCESS_GROUP = "ACCESS_GROUP";
        public const string BADGE_NO = "BADGE_NO";
        public const string CARD_NUMBER = "CARD_NUMBER";
        public const string DEPARTMENT = "DEPARTMENT";
        public const string NATIONAL_ID = "NATIONAL_ID";
        public const string VALBELOR_ID = "VALBELOR_ID";
    }
}
