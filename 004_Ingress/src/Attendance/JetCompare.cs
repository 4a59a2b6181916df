using System;

namespace Ingress.Attendance
{
    /// <summary>Text comparison as the Jet (Access) engine sorts: case-insensitive, by the current culture.</summary>
    public static class JetCompare
    {
        public static int LikCompare(string value1, string value2)
        {
            return string.Compare(value1, value2, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
