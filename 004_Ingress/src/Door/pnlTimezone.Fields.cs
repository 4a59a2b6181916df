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
        private bool sundayStartLoaded, GSB1fqBMKuS, sAM1fu7c9QO, qwK1f5twM1d, xex1fltsqM1, yYL1fO0O94k, aOO1fIAp7K7;
        private bool L2k1fS274Zy, mp81fAgJAIR, isLoading, bIsLoading, thirdIntervalAvailable;
        private string W9r1fgVyHlI, S3H1fz1Mp3K, Dmi1fvd71MQ, aDj1fdy4Ci7, odB1F0sYm4A, rfl1fXnjo6y, rvu1fysCQFu, FOU1fPaFKHo;
        private string MSh1Fm6SyGy, vwJ1FaaCP1k, Try1FYyfPot;
        private string yv21fsWAn3i, status;
        private string TZAccString, TZVisitorString, TZTryString, TZHolidayAccess, TZHolidayVisit;
        private DayOfWeek Wrv1FFV0iTp;
        private int lstrTSID;
        private DataTable dtTimezoneDetails;
        private string txtDateTimeStart, txtDateTimeEnd, txtSelectedStartDate, txtSelectedEndDate, txtSelected_TimezoneID;
    }
}
