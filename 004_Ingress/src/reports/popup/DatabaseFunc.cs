namespace Ingress.reports.popup
{
    // The display of a user's name that the pickers show (a column expression over the users' columns).
    internal static class DatabaseFunc
    {
        /// <summary>The name as the lists show it: the user's Name column.</summary>
        public static string PreferenceDisplay
        {
            get { return "Name"; }
        }
    }
}
