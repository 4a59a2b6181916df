namespace Ingress.Attendance
{
    /// <summary>Keys of the styles that the template window's markup holds.</summary>
    internal static class LibProperties
    {
        public const string TreeViewItemContainerStyle = "TreeViewItemContainerStyle";
    }
}
