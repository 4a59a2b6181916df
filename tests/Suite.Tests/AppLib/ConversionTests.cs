/*
 * Checks clsCommon's conversion and formatting helpers: integer and boolean parsing with
 * fallbacks, trimming the last character, IP literal checks, and date formatting in the chosen
 * calendar. The calendar setting is global and is restored in a finally block.
 */
using System;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    [Collection("SystemSettings")]
    public class ConversionTests
    {
        [Fact]
        public void ToIntReadsNumbersAndGivesZeroForTheRest()
        {
            // Surrounding spaces are ignored and "3.7" is cut to 3. Text that is not a number and
            // DBNull both give 0.
            Assert.Equal(42, clsCommon.ToInt(" 42 "));
            Assert.Equal(3, clsCommon.ToInt("3.7"));
            Assert.Equal(0, clsCommon.ToInt("abc"));
            Assert.Equal(0, clsCommon.ToInt(DBNull.Value));
        }

        [Fact]
        public void ToBooleanAcceptsTheStoredFlagSpellings()
        {
            // Both "True" and "1" read as true, and null reads as false.
            Assert.True(clsCommon.ToBoolean("True"));
            Assert.True(clsCommon.ToBoolean("1"));
            Assert.False(clsCommon.ToBoolean(null));
        }

        [Fact]
        public void RemoveLastCharDropsTheTrailingSeparator()
        {
            // Drops the given count of characters from the end, so "," alone becomes an empty
            // string.
            Assert.Equal("1,2", clsCommon.RemoveLastChar("1,2,", 1));
            Assert.Equal(string.Empty, clsCommon.RemoveLastChar(",", 1));
        }

        [Fact]
        public void IsIPAcceptsOnlyLiteralAddresses()
        {
            // Only dotted numeric addresses pass; "localhost" and an octet above 255 fail. An IP
            // literal passed as a URL comes back unchanged.
            Assert.True(clsCommon.IsIP("127.0.0.1"));
            Assert.False(clsCommon.IsIP("localhost"));
            Assert.False(clsCommon.IsIP("256.1.1.1"));
            Assert.Equal("127.0.0.1", clsCommon.GetIpAddressByURL("127.0.0.1"));
        }

        [Fact]
        public void DatesFollowTheChosenCalendar()
        {
            var date = new DateTime(2024, 9, 11, 8, 5, 0);
            try
            {
                // The same instant and format string give different dates depending on
                // SystemSettings.Calendar.
                SystemSettings.Calendar = CalendarType.Gregorian;
                Assert.Equal("11/09/2024 08:05", clsCommon.ToDateTimeFormatByCalendarType(date, "dd'/'MM'/'yyyy HH:mm"));
                // 11 September 2024 is 1 Meskerem 2017 in the Ethiopian calendar.
                SystemSettings.Calendar = CalendarType.Ethiopian;
                Assert.Equal("01/01/2017 08:05", clsCommon.ToDateTimeFormatByCalendarType(date, "dd'/'MM'/'yyyy HH:mm"));
            }
            finally { SystemSettings.Calendar = CalendarType.Gregorian; }
        }
    }
}
