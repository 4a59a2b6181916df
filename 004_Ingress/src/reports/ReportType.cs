namespace Ingress.reports
{
    // The user listing's report key, under which its options are saved.
    internal static class ReportType
    {
        public const string ReportUserListing = "ReportUserListing";
    }
}
