namespace Ingress.Attendance
{
    /// <summary>
    /// Helpers of the schedule panels: captions, and the tags of tree nodes.
    /// </summary>
    internal static class ScheduleExtensions
    {
        /// <summary>The value as the type it holds (a tree node's tag as its object[]).</summary>
        public static T CastTo<T>(this object value)
        {
            return (T)value;
        }

        /// <summary>An underscore in a caption is shown as it is, not taken as the access key.</summary>
        public static string FixAccessKey(this string text)
        {
            return (text ?? string.Empty).Replace("_", "__");
        }

        /// <summary>A tab caption with each word on its own line, so narrow tabs show it whole.</summary>
        public static string AddNewLines(this string text)
        {
            return (text ?? string.Empty).Trim().Replace(" ", "\n");
        }
    }
}
