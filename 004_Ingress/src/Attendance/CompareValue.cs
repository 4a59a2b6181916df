namespace Ingress.Attendance
{
    /// <summary>Sorts grid values by their number.</summary>
    internal static class CompareValue
    {
        /// <summary>Compares two texts as whole numbers (text that is no number counts as 0).</summary>
        public static int ToInt32(string a, string b)
        {
            int.TryParse(a, out int x);
            int.TryParse(b, out int y);
            return x.CompareTo(y);
        }
    }
}
