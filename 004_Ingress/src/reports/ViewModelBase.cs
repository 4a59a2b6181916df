namespace Ingress.reports
{
    /// <summary>What the report screens ask about the signed-in system user's rights.</summary>
    internal static class ViewModelBase
    {
        public static ReportNavigationService NavigationService { get; } = new ReportNavigationService();
    }
}
