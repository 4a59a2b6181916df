/*
 * Keeps in one place the names under which schedule settings are saved, compared and read back, so
 * all three use the same text. The constant names and the stored names differ in places, and only
 * the values must match what is stored.
 */
namespace Ingress.Attendance
{
    /// <summary>
    /// Settings of a schedule that the flexible schedule panel saves and compares under the names its load
    /// (pnlScheduleFlexi.LoadSettings) reads them by.
    /// </summary>
    internal static class clsDBConstants
    {
        public const string Fld_Schedule_Settings_Double = "DoublePunch";
        public const string Fld_Schedule_Settings_FILO = "isFILO";
        public const string Fld_Schedule_Settings_First_Round = "FirstRound";
        public const string Fld_Schedule_Settings_First_Round_From = "FirstRoundFrom";
        public const string Fld_Schedule_Settings_First_Round_To = "FirstRoundTo";
        public const string Fld_Schedule_Settings_InOut = "DefineInOut";
        public const string Fld_Schedule_Settings_LastOut = "LastOut";
        public const string Fld_Schedule_Settings_Last_Round = "LastRound";
        public const string Fld_Schedule_Settings_Last_Round_From = "LastRoundFrom";
        public const string Fld_Schedule_Settings_Last_Round_To = "LastRoundTo";
        public const string Fld_Schedule_Settings_Max_Work_Hours = "MaxWorkHours";
        public const string Fld_Schedule_Settings_Round_Overtime = "RoundOvertime";
        /// <summary>
        /// The three rounding _From constants hold names ending in _By_PayClass, unlike
        /// FirstRoundFrom and LastRoundFrom.
        /// </summary>
        public const string Fld_Schedule_Settings_Round_Overtime_From = "RoundOvertime_By_PayClass";
        public const string Fld_Schedule_Settings_Round_Short = "RoundShort";
        public const string Fld_Schedule_Settings_Round_Short_From = "RoundShort_By_PayClass";
        public const string Fld_Schedule_Settings_Round_Work = "RoundWork";
        public const string Fld_Schedule_Settings_Round_Work_From = "RoundWork_By_PayClass";
        public const string Fld_Schedule_Settings_Separation_Hours = "SeparationHours";
        /// <summary>
        /// WPID is stored as PairID and Double as DoublePunch, so search by value when tracing a
        /// stored name back to its constant.
        /// </summary>
        public const string Fld_Schedule_Settings_WPID = "PairID";
        public const string Fld_Schedule_Settings_WorkCode = "isWorkCode";
    }
}
