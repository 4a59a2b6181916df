namespace Ingress.reports
{
    // The terminal employee listing's report key, under which its options are saved.
    internal static class clsReport
    {
        public const string TerminalEmpListing = "TerminalEmpListing";
    }
}
