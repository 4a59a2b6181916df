using System;
using System.Data;
using System.Windows.Controls;

namespace Ingress.Door
{
    /// <summary>
    /// The state pnlTimezone's pieces use and declare nowhere: the day last edited by hand, the
    /// flags that swallow each day's first change while the form loads, the edit and loading
    /// flags, the day ranges as text, the time zone's values as loaded, the language and first
    /// day of the week the texts were built for, the selected time zone and its details.
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        private int editedDay;
        private bool sundayStartLoaded, mondayStartLoaded, tuesdayStartLoaded, wednesdayStartLoaded, fridayStartLoaded, saturdayStartLoaded, thursdayStartLoaded;
        private bool isEditing, suppressEvents, isLoading, bIsLoading, thirdIntervalAvailable;
        private string tueTimeRange, friTimeRange, thuTimeRange, sunTimeRange, satTimeRange, wedTimeRange, monTimeRange, timeSetKey;
        private string oldtimezone1, oldtimezone2, oldtimezone3;
        private string previousLanguageCode, status;
        private string TZAccString, TZVisitorString, TZTryString, TZHolidayAccess, TZHolidayVisit;
        private DayOfWeek previousFirstDayOfWeek;
        private int lstrTSID;
        private DataTable dtTimezoneDetails;
        private string txtDateTimeStart, txtDateTimeEnd, txtSelectedStartDate, txtSelectedEndDate, txtSelected_TimezoneID;
    }
}
