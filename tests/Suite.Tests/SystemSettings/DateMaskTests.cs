using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The date editors' mask that the settings screen and the main window set after a change of date format or calendar.</summary>
    [Collection("SystemSettings")]
    public class DateMaskTests
    {
        [Fact]
        public void TheGregorianCalendarKeepsTheDateFormatAndAnotherTakesItsDigitPattern()
        {
            CalendarType calendar = SystemSettings.Calendar;
            string format = SystemSettings.DateFormat;
            try
            {
                // the date format as the settings page stores it (its date part, then " 24")
                SystemSettings.DateFormat = "dd/MM/yyyy 24";
                SystemSettings.Calendar = CalendarType.Gregorian;
                Assert.Equal("dd/MM/yyyy", clsFuncs.GetSystemDateFormat_Regex());
                Assert.Equal("14/12/2026", clsCommon.ToDateFormat(new System.DateTime(2026, 12, 14)));

                SystemSettings.Calendar = CalendarType.Persian;
                Assert.Equal(@"\d{2}/\d{2}/\d{4}", clsFuncs.GetSystemDateFormat_Regex());
            }
            finally
            {
                SystemSettings.Calendar = calendar;
                SystemSettings.DateFormat = format;
            }
        }
    }
}
