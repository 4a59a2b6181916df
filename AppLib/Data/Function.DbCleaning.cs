namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The entry of the database panel's keep-for list (blank, then 6 months and 1 to 5
        /// years) that a stored cleaning duration (the months kept) names; 0, the blank entry,
        /// for any other value.
        /// </summary>
        public static int DBCleanDropDown(string duration)
        {
            switch ((duration ?? string.Empty).Trim())
            {
                case "6": return 1;
                case "12": return 2;
                case "24": return 3;
                case "36": return 4;
                case "48": return 5;
                case "60": return 6;
                default: return 0;
            }
        }

        /// <summary>
        /// The entry of the roster calendar's list (blank, then the annual roster, shift and
        /// timetable) that a stored cleaning choice names; 0, the blank entry, for any other value.
        /// </summary>
        public static int DBCleanDropDown_Roster(string duration)
        {
            switch ((duration ?? string.Empty).Trim())
            {
                case "AnnualRoster": return 1;
                case "AnnualShift": return 2;
                case "AnnualTimetable": return 3;
                default: return 0;
            }
        }
    }
}
