namespace Ingress.User
{
    /// <summary>The user delete screen's names: its log and its menu entry (each its own name as text).</summary>
    internal static class ModContext
    {
        public const string LogID = "DeleteFromDevice2";

        public static class VideoOSModuleID
        {
            public const string MenuGroupID = "MenuGroupID";
            public const string MenuItemID = "MenuItemID";
        }
    }
}
