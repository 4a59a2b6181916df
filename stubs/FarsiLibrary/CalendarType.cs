// Stand-in for FarsiLibrary.FX.Utils.CalendarType: the calendar that FarsiLibrary's dates and
// controls use.
namespace FarsiLibrary.FX.Utils
{
    public enum CalendarType
    {
        Gregorian,
        Persian,
        Hijri
    }
}
