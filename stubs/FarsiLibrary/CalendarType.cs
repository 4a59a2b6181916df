// Stand-in for FarsiLibrary.FX.Utils.CalendarType: the calendar that FarsiLibrary's dates and
// controls use.
namespace FarsiLibrary.FX.Utils
{
    public enum CalendarType
    {
        Gregorian,
        Persian,
        Hijri,

        // The other names the files use for the same two calendars.
        Shamsi = Persian,
        ShamsiCalendar = Persian,
        Hijri_Shamsi = Persian,
        Arabic = Hijri,
        Islamic = Hijri,
        QamariCalendar = Hijri,
        Hijri_Ghamari = Hijri
    }
}
