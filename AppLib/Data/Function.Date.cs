/*
 * Turns a date preset into a from/to pair of midnight dates, written back through the caller's ref
 * variables. Each range it sets is inclusive, so dateTo is the last day covered and not the day
 * after. The week presets get their start from StartOfWeek, which uses the first day of the week
 * set in SystemSettings. GetDateSelection_kw simply forwards to GetDateSelection.
 */
using System;
using System.Globalization;
using AppLib.IngressLib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// Fills <paramref name="dateFrom"/> and <paramref name="dateTo"/> with the range of a
        /// date preset (dates at midnight), weeks starting on the configured first day.
        /// A preset this cannot work out leaves both dates as they are.
        /// </summary>
        public static void GetDateSelection(DateSelection selection, ref DateTime dateFrom, ref DateTime dateTo)
        {
            // Read once, so every date in a preset comes from the same day even if midnight passes
            // during the call.
            DateTime today = DateTime.Today;
            switch (selection)
            {
                case DateSelection.Today:
                    dateFrom = today; dateTo = today;
                    break;
                case DateSelection.Yesterday:
                    dateFrom = today.AddDays(-1); dateTo = dateFrom;
                    break;
                case DateSelection.ThisWeek:
                    dateFrom = StartOfWeek(today); dateTo = dateFrom.AddDays(6);
                    break;
                case DateSelection.LastWeek:
                    dateFrom = StartOfWeek(today).AddDays(-7); dateTo = dateFrom.AddDays(6);
                    break;
                case DateSelection.ThisMonth:
                    // Adding a month and stepping back a day finds the last day for any month
                    // length, e.g. February 2024 gives March 1 minus one day, February 29.
                    dateFrom = new DateTime(today.Year, today.Month, 1); dateTo = dateFrom.AddMonths(1).AddDays(-1);
                    break;
                case DateSelection.LastMonth:
                    // Stepping back from the first of the current month keeps January valid:
                    // January 1 minus one month is December 1 of the previous year.
                    dateFrom = new DateTime(today.Year, today.Month, 1).AddMonths(-1); dateTo = dateFrom.AddMonths(1).AddDays(-1);
                    break;
                case DateSelection.NextMonth:
                    dateFrom = new DateTime(today.Year, today.Month, 1).AddMonths(1); dateTo = dateFrom.AddMonths(1).AddDays(-1);
                    break;
                case DateSelection.ThisQuarter:
                    // Integer division maps a month to its quarter's first month, e.g. August (8)
                    // gives (7 / 3) * 3 + 1 = 7, July, and the quarter ends September 30.
                    dateFrom = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1); dateTo = dateFrom.AddMonths(3).AddDays(-1);
                    break;
                case DateSelection.LastQuarter:
                    dateFrom = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1).AddMonths(-3); dateTo = dateFrom.AddMonths(3).AddDays(-1);
                    break;
                case DateSelection.ThisYear:
                    dateFrom = new DateTime(today.Year, 1, 1); dateTo = new DateTime(today.Year, 12, 31);
                    break;
                case DateSelection.LastYear:
                    dateFrom = new DateTime(today.Year - 1, 1, 1); dateTo = new DateTime(today.Year - 1, 12, 31);
                    break;
                case DateSelection.Last3day:
                    // The range covers four calendar days, e.g. on the 10th it runs from the 7th
                    // to the 10th. The other "Last N day" presets likewise cover N + 1 days.
                    dateFrom = today.AddDays(-3); dateTo = today;
                    break;
                case DateSelection.Last7day:
                    dateFrom = today.AddDays(-7); dateTo = today;
                    break;
                case DateSelection.Last30day:
                    dateFrom = today.AddDays(-30); dateTo = today;
                    break;
                case DateSelection.Last90day:
                    dateFrom = today.AddDays(-90); dateTo = today;
                    break;
                case DateSelection.Everything:
                    dateFrom = new DateTime(1900, 1, 1); dateTo = today;
                    break;
                case DateSelection.EverythingButToday:
                    dateFrom = new DateTime(1900, 1, 1); dateTo = today.AddDays(-1);
                    break;
                case DateSelection.PreviousFinancialYear:
                    {
                        // The financial year of the Persian calendar: 1 Farvardin to the year's last day.
                        PersianCalendar pc = new PersianCalendar();
                        // The previous Persian year, counted from the Persian year that today
                        // falls in.
                        int year = pc.GetYear(today) - 1;
                        dateFrom = pc.ToDateTime(year, 1, 1, 0, 0, 0, 0);
                        // The day before the next year's 1 Farvardin is the year's last day,
                        // whether its final month has 29 or 30 days.
                        dateTo = pc.ToDateTime(year + 1, 1, 1, 0, 0, 0, 0).AddDays(-1);
                        break;
                    }
            }
        }

        /// <summary>Same presets as <see cref="GetDateSelection"/>, for the calendar-period combo boxes.</summary>
        public static void GetDateSelection_kw(DateSelection selection, ref DateTime dateFrom, ref DateTime dateTo)
        {
            GetDateSelection(selection, ref dateFrom, ref dateTo);
        }

        /// <summary>The first day of the week that holds <paramref name="date"/>.</summary>
        private static DateTime StartOfWeek(DateTime date)
        {
            // Adding 7 keeps the value non-negative before the modulo, e.g. a Sunday (0) with
            // Monday (1) as the first day gives (0 - 1 + 7) % 7 = 6 days back.
            int diff = ((int)date.DayOfWeek - (int)SystemSettings.FirstDayOfWeek + 7) % 7;
            return date.Date.AddDays(-diff);
        }
    }
}
