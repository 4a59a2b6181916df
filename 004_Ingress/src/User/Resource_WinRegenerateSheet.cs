namespace Resources.Ingress
{
    /// <summary>The resource keys of a window's labels, each its own name (translated by PopulateMultilangual).</summary>
    public static class Resource_WinRegenerateSheet
    {
        public const string BtnCancel_Content = "BtnCancel_Content";
        public const string BtnOk_Content = "BtnOk_Content";
        public const string GroupBox_Header = "GroupBox_Header";
        public const string TblDateRange_Text = "TblDateRange_Text";
        public const string TblDateSelection_Text = "TblDateSelection_Text";
        public const string TblKeep_Text = "TblKeep_Text";
        public const string Title = "Title";
    }
}
