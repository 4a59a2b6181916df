using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>Tab headers of the payroll template panels.</summary>
    internal static class TabHeaderHelper
    {
        /// <summary>A header showing the text (underscores shown as they are, not as access keys).</summary>
        public static object CreateHeader(string sText)
        {
            return new TextBlock { Text = sText };
        }
    }
}
