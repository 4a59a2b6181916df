using AppLib.model;

namespace AppLib.core
{
    public static partial class AttendanceAlgorithm
    {
        /// <summary>
        /// Rounds a punch (<paramref name="minute"/>, minutes from midnight). A punch inside the
        /// schedule's first-rounding window (first_rounding_from to first_rounding_to) becomes
        /// first_rounding, one inside the last-rounding window becomes last_rounding (a value of
        /// -1 leaves a window unset). Otherwise <paramref name="roundMethod"/> rounds it to a
        /// multiple of <paramref name="roundMinute"/>: 1 up, 2 down, 3 to the nearest; 0 (or no
        /// step) keeps the minute. Gives the minute and its 24-hour text ("HH:mm"); a punch that
        /// could not be read (negative) keeps its text <paramref name="time"/>.
        /// </summary>
        public static void Get_Rounding_Audit(ObjSche sche, int roundMethod, int roundMinute, int minute, string time, ref int newMinute, ref string newTime)
        {
            if (minute < 0)
            {
                newMinute = minute;
                newTime = time;
                return;
            }
            int result = minute;
            if (sche != null && InWindow(minute, sche.first_rounding, sche.first_rounding_from, sche.first_rounding_to))
                result = sche.first_rounding;
            else if (sche != null && InWindow(minute, sche.last_rounding, sche.last_rounding_from, sche.last_rounding_to))
                result = sche.last_rounding;
            else if (roundMinute > 0)
            {
                int rest = minute % roundMinute;
                if (rest != 0)
                {
                    if (roundMethod == 1) result = minute - rest + roundMinute;
                    else if (roundMethod == 2) result = minute - rest;
                    else if (roundMethod == 3) result = rest * 2 >= roundMinute ? minute - rest + roundMinute : minute - rest;
                }
            }
            newMinute = result;
            int dayMinute = ((result % 1440) + 1440) % 1440;
            newTime = (dayMinute / 60).ToString("00") + ":" + (dayMinute % 60).ToString("00");
        }

        private static bool InWindow(int minute, int value, int from, int to)
        {
            return value != -1 && from != -1 && to != -1 && minute >= from && minute <= to;
        }
    }
}
