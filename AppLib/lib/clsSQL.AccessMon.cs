using System.Data;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        #region Verify types: the time zone slots of a week day

        private static bool IsSlotColumn(string column)
        {
            return !string.IsNullOrEmpty(column) && Regex.IsMatch(column, "^[A-Za-z_][A-Za-z0-9_]*$");
        }

        /// <summary>One column of a verify type's week day; empty when there is none.</summary>
        public static string Access_VerifyTypeTZ_GetSingleRecord(string verifyID, string weekday, string column)
        {
            if (!IsSlotColumn(column))
                return string.Empty;
            return clsCommon.SQLGetSingleRecord("SELECT " + column + " FROM verifyday WHERE VerifyID = @id AND Weekday = @day",
                P("@id", verifyID.ToInt(), "@day", weekday.ToInt()));
        }

        /// <summary>Empties one time zone slot of a verify type's week day and stores the day's verify modes.</summary>
        public static bool Access_RemoveVerifyType_Verify(string verifyID, string weekday, string slotColumn, string verifyMode)
        {
            if (!IsSlotColumn(slotColumn))
                return false;
            return clsCommon.SQLUpdateCommand("UPDATE verifyday SET " + slotColumn + " = '00000000', VerifyMode = @mode WHERE VerifyID = @id AND Weekday = @day",
                P("@id", verifyID.ToInt(), "@day", weekday.ToInt(), "@mode", verifyMode));
        }

        #endregion

        #region Time sets: a window's days

        /// <summary>Sets the times of a time set's second time zone with the number of days it applies to.</summary>
        public static bool Access_TimeSet_UpdateTimeZone_2(string timeSetID, string timeZone, int dayCount)
        {
            return Access_TimeSet_UpdateTimeZone_2(timeSetID, timeZone) &&
                clsCommon.SQLUpdateCommand("UPDATE timeset SET Zone2Days = @days WHERE TimeSetID = @id", P("@days", dayCount, "@id", timeSetID.ToInt()));
        }

        /// <summary>Sets the times of a time set's third time zone with the number of days it applies to.</summary>
        public static bool Access_TimeSet_UpdateTimeZone_3(string timeSetID, string timeZone, int dayCount)
        {
            return Access_TimeSet_UpdateTimeZone_3(timeSetID, timeZone) &&
                clsCommon.SQLUpdateCommand("UPDATE timeset SET Zone3Days = @days WHERE TimeSetID = @id", P("@days", dayCount, "@id", timeSetID.ToInt()));
        }

        #endregion

        /// <summary>
        /// Sets up the time zone of a new holiday time set: no time spans yet (every day closed)
        /// and its number among the holiday time zones (those there were before it, plus one).
        /// </summary>
        public static bool Access_CreateHolidayTimeZone(string timeZoneID, int holidayTZCount)
        {
            return clsCommon.SQLUpdateCommand("UPDATE timezone SET TimeSpans = @spans, Description = @number WHERE TimeZoneID = @id AND IsHoliday = 1",
                P("@spans", AppLib.Constants.TIMEZONE.NULL_TIMEZONE, "@number", (holidayTZCount + 1).ToString(), "@id", timeZoneID.ToInt()));
        }
    }
}
