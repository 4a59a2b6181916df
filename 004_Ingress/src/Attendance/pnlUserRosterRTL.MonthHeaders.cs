/*
 * Restyles the day-column headers of the roster grid as the pointer moves, so they match the month
 * of the row under it. Each move turns the row handle into a month of _Year through
 * clsFuncs.Get_CurrentYearStartEnd and the system calendar's AddMonths, then walks days 1 to 31.
 * For days 29 to 31, a fixed length rule chosen by CultureHelper.CalendarType, the row and the
 * leap flag marks missing days with the NotExists templates. Every day that exists gets Holiday or
 * WeekDays by its weekday. The outcome is kept in the header templates and in the
 * selectedRowHandle field, and any exception is logged, which ends that move's pass.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using FarsiLibrary.FX.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Attendance
{
    public partial class pnlUserRosterRTL : UserControl
    {
        /// <summary>
        /// Runs on every pointer move over the grid. It restyles the 31 day column headers to match
        /// the month in the row under the pointer: days past that month's length get the NotExists
        /// templates, and the rest get Holiday or WeekDays by weekday. Each day number has three
        /// header columns (grc1_, grc2_, grc3_), and every branch below updates all three together,
        /// so they must stay in step.
        /// </summary>
        private void grdTemplate_MouseMove(object sender, MouseEventArgs e)
        {
            // Assigned on every loop pass before use. It is read only when the day exists.
            DateTime dayDate;
            // After the year lookup and AddMonths, yearStart holds the first day of the hovered
            // month rather than of the year, and every dayDate is counted from it.
            DateTime yearStart = DateTime.Now;
            DateTime yearEnd = DateTime.Now;

            bool isLeapYear = false;
            // Set afresh for each day inside the loop. The initial value here is never read.
            bool dayExists = false;

            // The try also covers the row-handle lookup and the year lookup, so a throw from
            // either leaves every header exactly as it was.
            try
            {
                // selectedRowHandle is a field and is written before the negative check, so after
                // the pointer leaves the rows it holds the negative handle, even though the
                // headers still show the last hovered month.
                selectedRowHandle = gridControl1.View.GetRowHandleByMouseEventArgs(e);

                // A negative handle means the pointer is not over a data row, for example over a
                // header or empty space. In that case the headers are left exactly as the last
                // valid hover set them.
                if (selectedRowHandle < 0)
                    return;

                // This call fills yearStart, yearEnd and isLeapYear for _Year. The
                // DateTime.Now values given at declaration only satisfy the ref parameters and are
                // overwritten. isLeapYear drives the last month of both Hijri calendars and month
                // row 1 in the Gregorian branch.
                clsFuncs.Get_CurrentYearStartEnd(_Year, ref yearStart, ref yearEnd, ref isLeapYear);

                // The row handle is used directly as a zero-based month offset from the start of
                // the year. Row 0 is the first month, and row 11 is the last. Every length rule
                // below depends on this row-to-month mapping.
                yearStart = clsFuncs.GetSystemCalendar().AddMonths(yearStart, selectedRowHandle);

                // Worked counts: a 31-day month costs 31 × 3 = 93 FindResource lookups per move. A
                // Gregorian row 1 in a common year costs 28 × 3 = 84 weekday lookups plus 9
                // NotExists lookups at each of i = 29, 30 and 31, which is 111 in all.
                for (int i = 1; i <= 31; i++)
                {
                    // The date of day i in the hovered month, counted in whole days from the
                    // month's start. For example, i = 1 is yearStart itself and i = 31 is
                    // yearStart plus 30 days. It is also computed for days that turn out not to
                    // exist, but it is only used when dayExists is true.
                    dayDate = ((DateTime)yearStart).AddDays(i - 1);

                    // Reset for each day, so an earlier "missing" day does not carry over to a
                    // later iteration.
                    dayExists = true;
                    // Only days 29 to 31 can be missing in any of the three calendars, so the
                    // length rules apply to them alone. Days 1 to 28 always exist and go straight
                    // to the weekday styling.
                    if (i == 29 || i == 30 || i == 31)
                    {
                        // The three branches fix month lengths by row number instead of asking
                        // clsFuncs.GetSystemCalendar, so any change to which month sits in which
                        // row needs matching edits in each branch. A handle above 11 matches none
                        // of the row tests and keeps all 31 columns.
                        switch (CultureHelper.CalendarType)
                        {
                            // Lunar Hijri lengths by row: even rows 0 to 10 have 30 days, odd rows
                            // 1 to 9 have 29, and row 11 has 30 in a leap year, otherwise 29. For
                            // example, row 3 at i = 30 hides columns 30 and 31, while at i = 29 it
                            // falls through with dayExists still true.
                            case FarsiLibrary.FX.Utils.CalendarType.Hijri:

                                // For example, row 0 at i = 29 and i = 30 matches none of the
                                // three tests and keeps dayExists true, and at i = 31 only column
                                // 31 is hidden.
                                if ((selectedRowHandle == 0 ||
                                     selectedRowHandle == 2 ||
                                     selectedRowHandle == 4 ||
                                     selectedRowHandle == 6 ||
                                     selectedRowHandle == 8 ||
                                     selectedRowHandle == 10) && i > 30)
                                {
                                    // Marking the 31st as nonexistent only needs the 31 column,
                                    // because at i = 30 this month still had a real day 30 that
                                    // was restyled normally.
                                    grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                    grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                    grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                    // For even rows this is reached only at i = 31, the last pass
                                    // of the loop, so nothing later in this move can restyle
                                    // column 31.
                                    dayExists = false;
                                }
                                else if (
                                         (selectedRowHandle == 1 ||
                                          selectedRowHandle == 3 ||
                                          selectedRowHandle == 5 ||
                                          selectedRowHandle == 7 ||
                                          selectedRowHandle == 9)
                                         && i > 29
                                        )
                                {
                                    // Both trailing columns are marked at once. This happens first
                                    // at i = 30 and again at i = 31, and the repeat sets the same
                                    // templates, so the result is unchanged.
                                    grc1_30.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                    // This is where column 30 loses the Holiday or WeekDays
                                    // template that an earlier hover over a 30-day month left on
                                    // it.
                                    grc2_30.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                    grc3_30.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                    grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                    grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                    grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                    // Odd rows reach this at both i = 30 and i = 31, so neither
                                    // day gets to the weekday switch.
                                    dayExists = false;
                                }
                                else if (selectedRowHandle == 11)
                                {
                                    // The last lunar month's length depends on the leap flag from
                                    // the year lookup. A leap year gives 30 days and hides only
                                    // column 31. Otherwise it gives 29 days and hides 30 and 31.
                                    if (isLeapYear && i > 30)
                                    {
                                        // In a leap year, i = 29 and i = 30 fail both inner tests,
                                        // leave dayExists true and are restyled. Only i = 31 lands
                                        // here.
                                        grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        dayExists = false;
                                    }
                                    else if (!isLeapYear && i > 29)
                                    {
                                        // In a common year, i = 29 still fails this test, so day
                                        // 29 is restyled by weekday and only i = 30 and i = 31
                                        // land here.
                                        grc1_30.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_30.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_30.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        dayExists = false;
                                    }
                                }

                                // After leaving the switch, each iteration goes on to the weekday
                                // guard with whatever dayExists value the branch left.
                                break;

                            // Solar Hijri lengths by row: rows 0 to 5 match no branch here, so
                            // they keep all 31 columns. Rows 6 to 10 have 30 days, and row 11 has
                            // 30 in a leap year, otherwise 29.
                            case FarsiLibrary.FX.Utils.CalendarType.Persian:

                                // For example, row 7 at i = 29 and i = 30 passes with dayExists
                                // true, and at i = 31 it hides column 31, so 30 headers end up
                                // styled by weekday.
                                if ((selectedRowHandle == 6 ||
                                     selectedRowHandle == 7 ||
                                     selectedRowHandle == 8 ||
                                     selectedRowHandle == 9 ||
                                     selectedRowHandle == 10) && i > 30)
                                {
                                    grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                    grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                    grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                    dayExists = false;
                                }
                                else if (selectedRowHandle == 11)
                                {
                                    // Same leap rule as in the lunar branch: 30 days in a leap
                                    // year, otherwise 29.
                                    if (isLeapYear && i > 30)
                                    {
                                        grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        dayExists = false;
                                    }
                                    else if (!isLeapYear && i > 29)
                                    {
                                        // With isLeapYear false, the first hit is i = 30. Day 29
                                        // was already restyled by weekday one pass earlier.
                                        grc1_30.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_30.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_30.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        dayExists = false;
                                    }
                                }

                                break;

                            // Any calendar type other than the two Hijri ones takes Gregorian
                            // lengths. Rows 3, 5, 8 and 10 have 30 days, and row 1 has 29 in a
                            // leap year, otherwise 28. All other rows keep 31.
                            default:

                                // Rows 3, 5, 8 and 10 are the 30-day Gregorian months, counted
                                // from row 0.
                                if ((selectedRowHandle == 3 ||
                                     selectedRowHandle == 5 ||
                                     selectedRowHandle == 8 ||
                                     selectedRowHandle == 10) && i > 30)
                                {
                                    // For example, row 3 keeps dayExists true through i = 30 and
                                    // hides only column 31 on the final pass.
                                    grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                    grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                    grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                    dayExists = false;
                                }
                                else if (selectedRowHandle == 1)
                                {
                                    // Unlike the other branches, this one is entered for i = 29,
                                    // 30 and 31 alike, so dayExists is computed rather than set to
                                    // false. At i = 29 the day is real and is restyled below. At i
                                    // = 30 and 31 it is hidden.
                                    if (isLeapYear)
                                    {
                                        grc1_30.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_30.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_30.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        // Columns 30 and 31 are already marked NotExists while i
                                        // is still 29. Column 29 is then restyled normally because
                                        // dayExists stays true.
                                        dayExists = i <= 29;
                                    }
                                    else if (i > 28)
                                    {
                                        // All three trailing columns are hidden. This first
                                        // happens at i = 29, and the i = 30 and 31 iterations
                                        // repeat the same assignments.
                                        grc1_29.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_29.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_29.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        grc1_30.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_30.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_30.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        grc1_31.HeaderTemplate = FindResource("grc1_NotExists") as DataTemplate;
                                        grc2_31.HeaderTemplate = FindResource("grc2_NotExists") as DataTemplate;
                                        grc3_31.HeaderTemplate = FindResource("grc3_NotExists") as DataTemplate;

                                        // Because i is at least 29 inside this block, the i > 28
                                        // test always holds here, so row 1 in a common year always
                                        // shows 28 days.
                                        dayExists = false;
                                    }
                                }

                                break;
                        }
                    }


                    // DayOfWeek converts to 0 for Sunday through 6 for Saturday. The comparisons
                    // below treat only 0 as a holiday, so every other weekday gets the WeekDays
                    // templates.
                    int weekDay = Convert.ToInt32(dayDate.DayOfWeek);

                    // The NotExists marking above depends on this guard. Without it, the weekday
                    // switch would overwrite a hidden column's header with Holiday or WeekDays.
                    // The same switch also resets columns that a previously hovered, shorter month
                    // had marked NotExists. This reset works only because every existing day from
                    // 1 to 31 is visited on each move.
                    if (dayExists)
                        switch (i)
                        {
                            // One case per day column. Each case is identical except for the
                            // column it targets, so adding or renaming a column means keeping the
                            // key pattern grcN_Holiday / grcN_WeekDays.
                            case 1:

                                // FindResource looks the key up through this control's resource
                                // chain. A missing key throws, which lands in the catch below and
                                // leaves the remaining headers unchanged for this move.
                                grc1_1.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;

                                // Each of the three header sets has its own key pair, so a missing
                                // grc2_ or grc3_ key throws even when the grc1_ keys are present.
                                grc2_1.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;

                                grc3_1.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // Days seven apart share a weekday. When yearStart is a Sunday, days
                            // 1, 8, 15, 22 and 29 get Holiday headers and every other day gets
                            // WeekDays.
                            case 2:

                                // Day 2's dayDate is yearStart plus one day, so its weekday is one
                                // step after day 1's. It wraps from Saturday (6) to Sunday (0),
                                // which turns the header to Holiday.
                                grc1_2.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;

                                grc2_2.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;

                                grc3_2.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;

                                break;

                            // When day 1 is a Friday (5), day 3 is a Sunday and takes Holiday.
                            // Days 10, 17 and 24 follow, and so does 31 when that day exists.
                            case 3:

                                grc1_3.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_3.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_3.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 4:

                                // If a key resolves to something other than a DataTemplate, the as
                                // cast yields null and the header gets a null template instead of
                                // an exception.
                                grc1_4.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_4.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_4.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 5:

                                grc1_5.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_5.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_5.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 6:

                                grc1_6.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_6.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_6.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // With day 1 on a Monday (1), day 7 is yearStart plus six days, which
                            // is a Sunday, so its three columns get Holiday.
                            case 7:

                                grc1_7.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_7.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_7.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 8:

                                grc1_8.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_8.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_8.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 9:

                                grc1_9.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                         FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_9.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                         FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_9.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                         FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 10:

                                grc1_10.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_10.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_10.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 11:

                                grc1_11.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_11.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_11.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 12:

                                grc1_12.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_12.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_12.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 13:

                                grc1_13.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_13.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_13.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // Day 14 always shares its weekday with days 7, 21 and 28, so those
                            // four columns switch to Holiday together.
                            case 14:

                                grc1_14.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_14.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_14.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // Days 1 to 28 never go through the length rules, so these columns
                            // only toggle between the Holiday and WeekDays templates as the
                            // hovered month changes.
                            case 15:

                                grc1_15.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_15.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_15.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 16:

                                grc1_16.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_16.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_16.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 17:

                                grc1_17.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_17.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_17.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 18:

                                grc1_18.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_18.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_18.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 19:

                                grc1_19.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_19.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_19.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 20:

                                grc1_20.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_20.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_20.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // With day 1 on a Monday, days 7, 14, 21 and 28 are the Sundays of the
                            // month, so this column gets Holiday.
                            case 21:

                                grc1_21.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_21.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_21.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 22:

                                grc1_22.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_22.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_22.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 23:

                                grc1_23.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_23.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_23.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 24:

                                grc1_24.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_24.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_24.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 25:

                                grc1_25.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_25.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_25.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 26:

                                grc1_26.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_26.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_26.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            case 27:

                                grc1_27.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_27.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_27.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // Day 28 is the last column that no length rule ever touches, so it is
                            // restyled on every move over a data row.
                            case 28:

                                grc1_28.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_28.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_28.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // Day 29 reaches this case for every row except the default branch's
                            // row 1 in a common year. That row marks the column NotExists at i =
                            // 29 and leaves it that way.
                            case 29:

                                grc1_29.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_29.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_29.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // Day 30 reaches this case for the even lunar rows, Persian rows 0 to
                            // 10, row 11 of either Hijri calendar in a leap year, and every
                            // default-branch row except row 1.
                            case 30:

                                grc1_30.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_30.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_30.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;

                            // In the lunar branch no row from 0 to 11 gets here. In the Persian
                            // branch only rows 0 to 5 do. In the default branch only rows 0, 2, 4,
                            // 6, 7, 9 and 11 do.
                            case 31:

                                grc1_31.HeaderTemplate = (weekDay == 0) ? FindResource("grc1_Holiday") as DataTemplate :
                                                                          FindResource("grc1_WeekDays") as DataTemplate;
                                grc2_31.HeaderTemplate = (weekDay == 0) ? FindResource("grc2_Holiday") as DataTemplate :
                                                                          FindResource("grc2_WeekDays") as DataTemplate;
                                grc3_31.HeaderTemplate = (weekDay == 0) ? FindResource("grc3_Holiday") as DataTemplate :
                                                                          FindResource("grc3_WeekDays") as DataTemplate;
                                break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any failure during a move is logged and swallowed so that pointer movement never
                // raises to the user. The headers may then show a mix of the previous and the
                // current month's styling until the next successful move.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "grdTemplate_MouseMove", "تابع تشخیص موقعیت ریز رویداد ماوس با شماره ردیف برای تقویم نیروها", ex.ToString());
            }
        }
    }
}
