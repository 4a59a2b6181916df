using System.Windows;

namespace Ingress.Attendance
{
    /// <summary>
    /// Text helpers of the schedule panels' captions.
    /// </summary>
    internal static class ScheduleTextExtensions
    {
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

        /// <summary>A grid column's header template showing the text.</summary>
        public static DataTemplate ToHeaderTemplate(this string text)
        {
            return TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(text);
        }
    }
}
