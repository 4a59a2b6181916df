namespace Ingress.reports
{
    // The zone listing's report key, under which its options are saved.
    internal static class wZone_ReportType
    {
        public const string Zone_Listing = "Zone_Listing";
    }
}
