namespace Resources.Ingress
{
    /// <summary>The resource keys of a window's labels, each its own name (translated by PopulateMultilangual).</summary>
    public static class Resource_WinLiveMonitor
    {
        public const string TxtBlockName_Subtitle = "TxtBlockName_Subtitle";
        public const string TxtBlockName_Text = "TxtBlockName_Text";
    }
}
