/*
 * Styles the roster grid's day headers to fit whichever month row the pointer is over. The handler
 * stores the row handle in the shared field iCurrentRowHandle. It asks Get_CurrentYearStartEnd for
 * the first day of iShownYear and its leap flag, and moves forward by the row index to that
 * month's first day. It then walks 31 day slots: a slot past the month's length under the active
 * calendar gets fixed end templates, and any other slot gets a Sunday or a non-Sunday template
 * from its weekday. Every template is looked up by resource key through FindResource, and any
 * exception ends the pass and goes to the error log.
 */
using AppLib;
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class pnlUserRoster : UserControl, IComponentConnector
    {
        /// <summary>
        /// Restyles each day column's header for the month row under the mouse. A row handle is
        /// read as a zero-based month index counted from the year's start, so row 0 is the first
        /// month and row 11 the last. Each day has three header columns (grc1_N, grc2_N, grc3_N),
        /// and all three are set together so they always match.
        /// </summary>
        private void gridControl1_MouseRightButtonUp(object sender, MouseEventArgs e)
        {
            // The row lookup and the year lookup are inside the try as well, so if either one
            // throws, the log entry is written before any header has changed.
            try
            {
                // The handle is stored in the field before the sign check, so a negative handle is
                // stored as well. Values below zero are not data rows, and nothing is restyled for
                // them.
                iCurrentRowHandle = this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
                // From here on the method reads only this local copy. The field is written once
                // per call, at the line above.
                int rowHandle = iCurrentRowHandle;
                // Handles above 11 pass this test. AddMonths then steps past the shown year, and
                // none of the calendar branches below names such a row, so every one of the 31
                // slots goes through the weekday switch.
                if (rowHandle < 0)
                    return;
                // These values only seed the ref arguments. Get_CurrentYearStartEnd overwrites st
                // and yearIsLeap for iShownYear.
                DateTime st = DateTime.Now;
                DateTime end = DateTime.Now;
                // presentDate is set again at the top of each loop pass before it is read, so this
                // starting value never reaches the weekday test.
                DateTime presentDate = DateTime.Now;
                bool yearIsLeap = false;
                // Besides the row index, yearIsLeap is the only input the month-length branches
                // take. It decides the last row under Hijri and Persian, and row 1 under any other
                // calendar type.
                AppLib.lib.clsFuncs.Get_CurrentYearStartEnd(iShownYear, ref st, ref end, ref yearIsLeap);
                // Moves from the year's first day to the first day of the clicked month. For
                // example, rowHandle 3 gives the start date plus three months.
                st = AppLib.lib.clsFuncs.GetSystemCalendar().AddMonths(st, rowHandle);
                // Walks all 31 possible day columns. Days past the month's length are caught by
                // the calendar checks below and never reach the weekday switch.
                for (int i = 1; i <= 31; i++)
                {
                    // The date of day i in the month. Day 1 is st itself and day 31 is st plus 30
                    // days. Its weekday decides the header style below.
                    presentDate = st.AddDays((i - 1));
                    // The calendar type is read from FarsiLibrary's culture setting. It decides
                    // which table of month lengths applies to the row index.
                    FarsiLibrary.FX.Utils.CalendarType cT = FarsiLibrary.FX.Utils.CultureHelper.CalendarType;
                    // Lunar Hijri months. Even rows (0 to 10) have 30 days, odd rows (1 to 9) have
                    // 29, and row 11 depends on yearIsLeap.
                    if (cT == FarsiLibrary.FX.Utils.CalendarType.Hijri)
                    {
                        // A 30-day month: only day 31 is past the end. Its three headers get the
                        // end-of-month templates, and the weekday switch is skipped for it.
                        if ((rowHandle == 0 || rowHandle == 2 || rowHandle == 4 || rowHandle == 6 || rowHandle == 8 || rowHandle == 10) && (i) > 30)
                        {
                            // The keys HeaderTemplate2, HeaderTemplate71 and HeaderTemplate47 are
                            // used for grc*_31 in every Hijri row except the last row of a common
                            // year. Day 31 therefore closes the same way in those months.
                            this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate2") as DataTemplate;
                            this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate71") as DataTemplate;
                            this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate47") as DataTemplate;
                            // continue leaves the column with the template set here. Falling
                            // through would let the switch overwrite it with a weekday style.
                            continue;
                        }
                        else if ((rowHandle == 1 || rowHandle == 3 || rowHandle == 5 || rowHandle == 7 || rowHandle == 9) && (i) > 29)
                        {
                            // On odd Hijri rows both day 30 and day 31 are past the end. At i = 30
                            // this block sets both column trios and continues. At i = 31 it runs
                            // again and writes the same values, so the result does not depend on
                            // which pass wrote last.
                            this.grc1_30.HeaderTemplate = this.FindResource("HeaderTemplate3") as DataTemplate;
                            this.grc2_30.HeaderTemplate = this.FindResource("HeaderTemplate4") as DataTemplate;
                            this.grc3_30.HeaderTemplate = this.FindResource("HeaderTemplate5") as DataTemplate;
                            // The day-31 trio gets the same keys as in the even-row block above,
                            // so a 29-day month and a 30-day month close their last slot alike.
                            this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate2") as DataTemplate;
                            this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate71") as DataTemplate;
                            this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate47") as DataTemplate;
                            continue;
                        }
                        else if (rowHandle == 11)
                        {
                            // The last Hijri row has 30 live days when yearIsLeap is true and 29
                            // when it is false. Days up to that length meet neither inner
                            // condition, so they drop out of the if chain and reach the weekday
                            // switch.
                            if (yearIsLeap && (i) > 30)
                            {
                                this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate2") as DataTemplate;
                                this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate71") as DataTemplate;
                                this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate47") as DataTemplate;
                                continue;
                            }
                            else if (!yearIsLeap && (i) > 29)
                            {
                                // In a common year the last Hijri row closes days 30 and 31 with
                                // keys unlike the ones the other Hijri rows use. This lets the
                                // year's final month carry its own closing style.
                                this.grc1_30.HeaderTemplate = this.FindResource("HeaderTemplate148") as DataTemplate;
                                this.grc2_30.HeaderTemplate = this.FindResource("HeaderTemplate32") as DataTemplate;
                                this.grc3_30.HeaderTemplate = this.FindResource("HeaderTemplate152") as DataTemplate;
                                // HeaderTemplate153 and HeaderTemplate154 also appear in the
                                // Persian last-row blocks and in cases 3 and 14. Editing one of
                                // those resources changes every slot that uses it.
                                this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate153") as DataTemplate;
                                this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate46") as DataTemplate;
                                this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate154") as DataTemplate;
                                continue;
                            }
                        }
                    }
                    else if (cT == FarsiLibrary.FX.Utils.CalendarType.Persian)
                    {
                        // Only day 31 is past the end for these rows. Its headers get the end
                        // templates and the weekday switch is skipped.
                        if ((rowHandle == 6 || rowHandle == 7 || rowHandle == 8 || rowHandle == 9 || rowHandle == 10) && (i) > 30)
                        {
                            // Rows 0 to 5 have no branch under Persian, so all 31 of their slots
                            // are live and day 31 reaches the switch. HeaderTemplate2 is used here
                            // for grc2_31, while under Hijri the same key styles grc1_31.
                            this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate155") as DataTemplate;
                            this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate2") as DataTemplate;
                            this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate156") as DataTemplate;
                            continue;
                        }
                        else if (rowHandle == 11)
                        {
                            // On the last Persian row, a leap year keeps day 30 live and closes
                            // only day 31. A common year closes both day 30 and day 31.
                            if (yearIsLeap && (i) > 30)
                            {
                                // The leap set for grc*_31 differs from the common-year set below.
                                // grc3_31 reuses HeaderTemplate47, which the Hijri ends also use.
                                this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate153") as DataTemplate;
                                this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate157") as DataTemplate;
                                this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate47") as DataTemplate;
                                continue;
                            }
                            else if (!yearIsLeap && (i) > 29)
                            {
                                // This block writes both column trios for i = 30 and again for i =
                                // 31, and continues both times. In a common Persian year the
                                // day-30 headers therefore never take a weekday style.
                                this.grc1_30.HeaderTemplate = this.FindResource("HeaderTemplate154") as DataTemplate;
                                this.grc2_30.HeaderTemplate = this.FindResource("HeaderTemplate76") as DataTemplate;
                                this.grc3_30.HeaderTemplate = this.FindResource("HeaderTemplate158") as DataTemplate;
                                // The day-31 keys here match none of the other Persian end sets. A
                                // common-year close and a leap-year close look different even in
                                // the slot that both of them close.
                                this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate159") as DataTemplate;
                                this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate160") as DataTemplate;
                                this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate161") as DataTemplate;
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // A 30-day month: only day 31 is past the end.
                        if ((rowHandle == 3 || rowHandle == 5 || rowHandle == 8 || rowHandle == 10) && (i) > 30)
                        {
                            // Any calendar type other than Hijri and Persian comes to this branch.
                            // If rows count Gregorian months from January at 0, rows 3, 5, 8 and
                            // 10 are April, June, September and November. Rows 0, 2, 4, 6, 7, 9
                            // and 11 match no test here, and all 31 of their slots reach the
                            // switch.
                            this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate162") as DataTemplate;
                            this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate163") as DataTemplate;
                            this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate164") as DataTemplate;
                            continue;
                        }
                        else if ((rowHandle == 1) &&
                            (i > 28))
                        {
                            // In a leap year, day 29 is a real day. The day-30 and day-31 headers
                            // are given end templates, and then only days past 29 are skipped. On
                            // i == 29 this block sets those columns and then falls through, so the
                            // switch still styles grc*_29 by weekday. The order matters: grc*_29
                            // is not touched here, so the switch's value is the one that stays.
                            if (yearIsLeap)
                            {
                                // A worked trace for row 1 in a leap year. At i = 28 the test
                                // above fails, so the pass goes straight to case 28. At i = 29 the
                                // day-30 and day-31 trios are set here, and then case 29 runs. At
                                // i = 30 and i = 31 the trios are set again and the pass
                                // continues.
                                this.grc1_30.HeaderTemplate = this.FindResource("HeaderTemplate165") as DataTemplate;
                                this.grc2_30.HeaderTemplate = this.FindResource("HeaderTemplate166") as DataTemplate;
                                this.grc3_30.HeaderTemplate = this.FindResource("HeaderTemplate167") as DataTemplate;
                                this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate168") as DataTemplate;
                                this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate169") as DataTemplate;
                                this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate170") as DataTemplate;
                                // Only days 30 and 31 stop here. Without this test they would fall
                                // into cases 30 and 31 and be styled as real days of the month.
                                if (i > 29)
                                    continue;
                            }
                            else
                            {
                                // In a common year day 29 is past the end as well, so grc*_29 also
                                // gets an end template here. Every pass from i = 29 to i = 31 then
                                // continues without reaching the switch.
                                this.grc1_29.HeaderTemplate = this.FindResource("HeaderTemplate171") as DataTemplate;
                                this.grc2_29.HeaderTemplate = this.FindResource("HeaderTemplate172") as DataTemplate;
                                this.grc3_29.HeaderTemplate = this.FindResource("HeaderTemplate173") as DataTemplate;
                                // The day-30 keys in this block (HeaderTemplate174 to 176) differ
                                // from those in the leap block (HeaderTemplate165 to 167). The
                                // closing columns of row 1 therefore look different in leap and
                                // common years.
                                this.grc1_30.HeaderTemplate = this.FindResource("HeaderTemplate174") as DataTemplate;
                                this.grc2_30.HeaderTemplate = this.FindResource("HeaderTemplate175") as DataTemplate;
                                this.grc3_30.HeaderTemplate = this.FindResource("HeaderTemplate176") as DataTemplate;
                                // Because this block sets all three closing columns on each of its
                                // three passes, the last pass, at i = 31, is the one whose values
                                // stay. They are the same values the earlier passes wrote.
                                this.grc1_31.HeaderTemplate = this.FindResource("HeaderTemplate177") as DataTemplate;
                                this.grc2_31.HeaderTemplate = this.FindResource("HeaderTemplate178") as DataTemplate;
                                this.grc3_31.HeaderTemplate = this.FindResource("HeaderTemplate179") as DataTemplate;
                                continue;
                            }
                        }
                    }
                    // DayOfWeek converts to 0 for Sunday through 6 for Saturday. Only 0 is tested
                    // below, so every column has two styles: Sunday and any other day. For
                    // example, if st falls on a Friday, day 3 is a Sunday.
                    int endDay = Convert.ToInt32(presentDate.DayOfWeek);
                    // One case per day column. A case sets only its own three headers. A column
                    // that was skipped by continue keeps whatever template it was last given,
                    // including one from an earlier click on another month.
                    switch (i)
                    {
                        // Worked example: if st is a Sunday, endDay is 0 here and grc*_1 take the
                        // first key of each ternary. Days 8, 15, 22 and 29 then fall on the Sunday
                        // side as well, because they are 7, 14, 21 and 28 days later.
                        case 1:
                            // Each ternary picks the Sunday template first and the weekday
                            // template second. Each column pair uses its own resource keys, and
                            // the keys are not laid out in any regular sequence. FindResource
                            // throws when a key does not exist. The catch below then ends the
                            // whole pass, and later columns keep their old headers.
                            this.grc1_1.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate146") as DataTemplate : this.FindResource("HeaderTemplate144") as DataTemplate;
                            // The as cast gives null, not an exception, when a resource is found
                            // but is not a DataTemplate, and that null is assigned as the header
                            // template.
                            this.grc2_1.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate145") as DataTemplate : this.FindResource("HeaderTemplate143") as DataTemplate;
                            // HeaderTemplate148, chosen here for weekdays, is also the grc1_30 key
                            // in the Hijri common-year end set and the grc2_26 weekday key.
                            // Changing that resource restyles all three places.
                            this.grc3_1.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate147") as DataTemplate : this.FindResource("HeaderTemplate148") as DataTemplate;
                            break;
                        // If st is a Saturday, endDay is 6 for day 1, so day 2 is the Sunday. Days
                        // 9, 16, 23 and 30 follow it.
                        case 2:
                            this.grc1_2.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate151") as DataTemplate : this.FindResource("HeaderTemplate149") as DataTemplate;
                            this.grc2_2.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate150") as DataTemplate : this.FindResource("HeaderTemplate32") as DataTemplate;
                            this.grc3_2.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate152") as DataTemplate : this.FindResource("HeaderTemplate73") as DataTemplate;
                            break;
                        case 3:
                            // grc1_3 and grc3_3 share HeaderTemplate155 on Sundays, so on a Sunday
                            // those two headers use one template. HeaderTemplate155 is also the
                            // Persian grc1_31 end key.
                            this.grc1_3.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate155") as DataTemplate : this.FindResource("HeaderTemplate153") as DataTemplate;
                            this.grc2_3.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate156") as DataTemplate : this.FindResource("HeaderTemplate76") as DataTemplate;
                            this.grc3_3.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate155") as DataTemplate : this.FindResource("HeaderTemplate154") as DataTemplate;
                            break;
                        // If st is a Thursday, day 4 is the first Sunday of the month, and days
                        // 11, 18 and 25 follow.
                        case 4:
                            this.grc1_4.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate158") as DataTemplate : this.FindResource("HeaderTemplate157") as DataTemplate;
                            this.grc2_4.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate79") as DataTemplate : this.FindResource("HeaderTemplate78") as DataTemplate;
                            this.grc3_4.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate159") as DataTemplate : this.FindResource("HeaderTemplate77") as DataTemplate;
                            break;
                        // If st is a Wednesday, days 5, 12, 19 and 26 are the month's Sundays.
                        case 5:
                            // HeaderTemplate161 is chosen for Sundays in both grc1_5 and grc3_5,
                            // and again for grc1_6 and grc3_8. It is also the grc3_31 key in the
                            // Persian common-year end set.
                            this.grc1_5.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate161") as DataTemplate : this.FindResource("HeaderTemplate160") as DataTemplate;
                            this.grc2_5.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate81") as DataTemplate : this.FindResource("HeaderTemplate80") as DataTemplate;
                            this.grc3_5.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate161") as DataTemplate : this.FindResource("HeaderTemplate162") as DataTemplate;
                            break;
                        // If st is a Tuesday, days 6, 13, 20 and 27 are Sundays, and the same
                        // ternary side is taken in each of those cases.
                        case 6:
                            this.grc1_6.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate161") as DataTemplate : this.FindResource("HeaderTemplate163") as DataTemplate;
                            this.grc2_6.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate84") as DataTemplate : this.FindResource("HeaderTemplate83") as DataTemplate;
                            this.grc3_6.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate158") as DataTemplate : this.FindResource("HeaderTemplate82") as DataTemplate;
                            break;
                        // If st is a Monday, endDay is 1 for day 1 and 0 for day 7. Days 14, 21
                        // and 28 are Sundays as well, so in that month cases 7, 14, 21 and 28 take
                        // the first key of each ternary.
                        case 7:
                            this.grc1_7.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate164") as DataTemplate : this.FindResource("HeaderTemplate165") as DataTemplate;
                            this.grc2_7.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate88") as DataTemplate : this.FindResource("HeaderTemplate87") as DataTemplate;
                            this.grc3_7.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate158") as DataTemplate : this.FindResource("HeaderTemplate86") as DataTemplate;
                            break;
                        case 8:
                            this.grc1_8.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate167") as DataTemplate : this.FindResource("HeaderTemplate166") as DataTemplate;
                            this.grc2_8.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate92") as DataTemplate : this.FindResource("HeaderTemplate91") as DataTemplate;
                            this.grc3_8.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate161") as DataTemplate : this.FindResource("HeaderTemplate90") as DataTemplate;
                            break;
                        case 9:
                            this.grc1_9.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate170") as DataTemplate : this.FindResource("HeaderTemplate168") as DataTemplate;
                            this.grc2_9.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate169") as DataTemplate : this.FindResource("HeaderTemplate95") as DataTemplate;
                            this.grc3_9.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate146") as DataTemplate : this.FindResource("HeaderTemplate94") as DataTemplate;
                            break;
                        // grc1_10 and grc3_10 share HeaderTemplate172 on Sundays. grc2_10 takes
                        // HeaderTemplate150 on Sundays, the same key as grc2_2 and grc2_26.
                        case 10:
                            this.grc1_10.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate172") as DataTemplate : this.FindResource("HeaderTemplate171") as DataTemplate;
                            this.grc2_10.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate150") as DataTemplate : this.FindResource("HeaderTemplate173") as DataTemplate;
                            this.grc3_10.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate172") as DataTemplate : this.FindResource("HeaderTemplate36") as DataTemplate;
                            break;
                        case 11:
                            this.grc1_11.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate175") as DataTemplate : this.FindResource("HeaderTemplate174") as DataTemplate;
                            this.grc2_11.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate177") as DataTemplate : this.FindResource("HeaderTemplate176") as DataTemplate;
                            this.grc3_11.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate178") as DataTemplate : this.FindResource("HeaderTemplate99") as DataTemplate;
                            break;
                        case 12:
                            this.grc1_12.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate178") as DataTemplate : this.FindResource("HeaderTemplate180") as DataTemplate;
                            this.grc2_12.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate39") as DataTemplate : this.FindResource("HeaderTemplate179") as DataTemplate;
                            this.grc3_12.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate174") as DataTemplate : this.FindResource("HeaderTemplate136") as DataTemplate;
                            break;
                        case 13:
                            this.grc1_13.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate180") as DataTemplate : this.FindResource("HeaderTemplate181") as DataTemplate;
                            this.grc2_13.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate40") as DataTemplate : this.FindResource("HeaderTemplate103") as DataTemplate;
                            this.grc3_13.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate170") as DataTemplate : this.FindResource("HeaderTemplate102") as DataTemplate;
                            break;
                        case 14:
                            this.grc1_14.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate183") as DataTemplate : this.FindResource("HeaderTemplate182") as DataTemplate;
                            this.grc2_14.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate106") as DataTemplate : this.FindResource("HeaderTemplate105") as DataTemplate;
                            this.grc3_14.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate184") as DataTemplate : this.FindResource("HeaderTemplate104") as DataTemplate;
                            break;
                        // grc1_15 and grc3_15 share HeaderTemplate185 on Sundays, so a Sunday
                        // gives those two headers one template.
                        case 15:
                            this.grc1_15.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate185") as DataTemplate : this.FindResource("HeaderTemplate186") as DataTemplate;
                            this.grc2_15.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate110") as DataTemplate : this.FindResource("HeaderTemplate187") as DataTemplate;
                            this.grc3_15.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate185") as DataTemplate : this.FindResource("HeaderTemplate188") as DataTemplate;
                            break;
                        case 16:
                            this.grc1_16.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate190") as DataTemplate : this.FindResource("HeaderTemplate189") as DataTemplate;
                            this.grc2_16.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate114") as DataTemplate : this.FindResource("HeaderTemplate113") as DataTemplate;
                            this.grc3_16.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate192") as DataTemplate : this.FindResource("HeaderTemplate112") as DataTemplate;
                            break;
                        case 17:
                            this.grc1_17.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate193") as DataTemplate : this.FindResource("HeaderTemplate194") as DataTemplate;
                            // HeaderTemplate195, the Sunday key for grc2_17, is also the weekday
                            // key for grc3_20. Editing it affects both slots.
                            this.grc2_17.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate195") as DataTemplate : this.FindResource("HeaderTemplate196") as DataTemplate;
                            this.grc3_17.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate197") as DataTemplate : this.FindResource("HeaderTemplate198") as DataTemplate;
                            break;
                        case 18:
                            this.grc1_18.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate200") as DataTemplate : this.FindResource("HeaderTemplate199") as DataTemplate;
                            this.grc2_18.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate121") as DataTemplate : this.FindResource("HeaderTemplate120") as DataTemplate;
                            this.grc3_18.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate201") as DataTemplate : this.FindResource("HeaderTemplate119") as DataTemplate;
                            break;
                        case 19:
                            this.grc1_19.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate202") as DataTemplate : this.FindResource("HeaderTemplate203") as DataTemplate;
                            this.grc2_19.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate125") as DataTemplate : this.FindResource("HeaderTemplate124") as DataTemplate;
                            this.grc3_19.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate191") as DataTemplate : this.FindResource("HeaderTemplate123") as DataTemplate;
                            break;
                        case 20:
                            this.grc1_20.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate126") as DataTemplate : this.FindResource("HeaderTemplate127") as DataTemplate;
                            this.grc2_20.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate129") as DataTemplate : this.FindResource("HeaderTemplate128") as DataTemplate;
                            this.grc3_20.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate193") as DataTemplate : this.FindResource("HeaderTemplate195") as DataTemplate;
                            break;
                        case 21:
                            this.grc1_21.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate203") as DataTemplate : this.FindResource("HeaderTemplate200") as DataTemplate;
                            this.grc2_21.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate131") as DataTemplate : this.FindResource("HeaderTemplate133") as DataTemplate;
                            this.grc3_21.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate204") as DataTemplate : this.FindResource("HeaderTemplate130") as DataTemplate;
                            break;
                        // Here grc2_22 and grc3_22 share HeaderTemplate137 on Sundays, while
                        // grc1_22 takes HeaderTemplate205.
                        case 22:
                            this.grc1_22.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate205") as DataTemplate : this.FindResource("HeaderTemplate206") as DataTemplate;
                            this.grc2_22.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate137") as DataTemplate : this.FindResource("HeaderTemplate135") as DataTemplate;
                            this.grc3_22.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate137") as DataTemplate : this.FindResource("HeaderTemplate136") as DataTemplate;
                            break;
                        case 23:
                            this.grc1_23.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate206") as DataTemplate : this.FindResource("HeaderTemplate207") as DataTemplate;
                            this.grc2_23.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate208") as DataTemplate : this.FindResource("HeaderTemplate139") as DataTemplate;
                            this.grc3_23.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate207") as DataTemplate : this.FindResource("HeaderTemplate136") as DataTemplate;
                            break;
                        case 24:
                            this.grc1_24.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate208") as DataTemplate : this.FindResource("HeaderTemplate209") as DataTemplate;
                            this.grc2_24.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate143") as DataTemplate : this.FindResource("HeaderTemplate144") as DataTemplate;
                            this.grc3_24.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate210") as DataTemplate : this.FindResource("HeaderTemplate141") as DataTemplate;
                            break;
                        case 25:
                            this.grc1_25.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate211") as DataTemplate : this.FindResource("HeaderTemplate212") as DataTemplate;
                            this.grc2_25.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate146") as DataTemplate : this.FindResource("HeaderTemplate147") as DataTemplate;
                            this.grc3_25.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate213") as DataTemplate : this.FindResource("HeaderTemplate214") as DataTemplate;
                            break;
                        // grc1_26 and grc3_26 share HeaderTemplate215 on Sundays.
                        case 26:
                            this.grc1_26.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate215") as DataTemplate : this.FindResource("HeaderTemplate217") as DataTemplate;
                            this.grc2_26.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate150") as DataTemplate : this.FindResource("HeaderTemplate148") as DataTemplate;
                            this.grc3_26.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate215") as DataTemplate : this.FindResource("HeaderTemplate216") as DataTemplate;
                            break;
                        case 27:
                            this.grc1_27.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate219") as DataTemplate : this.FindResource("HeaderTemplate218") as DataTemplate;
                            this.grc2_27.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate154") as DataTemplate : this.FindResource("HeaderTemplate155") as DataTemplate;
                            this.grc3_27.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate220") as DataTemplate : this.FindResource("HeaderTemplate152") as DataTemplate;
                            break;
                        case 28:
                            this.grc1_28.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate216") as DataTemplate : this.FindResource("HeaderTemplate221") as DataTemplate;
                            this.grc2_28.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate158") as DataTemplate : this.FindResource("HeaderTemplate159") as DataTemplate;
                            this.grc3_28.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate223") as DataTemplate : this.FindResource("HeaderTemplate156") as DataTemplate;
                            break;
                        // Case 29 is skipped in only one situation: row 1 in a common year under
                        // the branch for other calendar types. Under Hijri and Persian, every row
                        // from 0 to 11 reaches it.
                        case 29:
                            this.grc1_29.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate224") as DataTemplate : this.FindResource("HeaderTemplate225") as DataTemplate;
                            this.grc2_29.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate161") as DataTemplate : this.FindResource("HeaderTemplate162") as DataTemplate;
                            this.grc3_29.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate225") as DataTemplate : this.FindResource("HeaderTemplate160") as DataTemplate;
                            break;
                        case 30:
                            // Day 30 is only reached here when no calendar branch above skipped it
                            // for this row.
                            this.grc1_30.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate224") as DataTemplate : this.FindResource("HeaderTemplate226") as DataTemplate;
                            // Case 30 is skipped for the odd Hijri rows, for the last Hijri or
                            // Persian row in a common year, and for row 1 under other calendar
                            // types in any year. All other rows from 0 to 11 reach it.
                            this.grc2_30.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate162") as DataTemplate : this.FindResource("HeaderTemplate164") as DataTemplate;
                            this.grc3_30.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate227") as DataTemplate : this.FindResource("HeaderTemplate228") as DataTemplate;
                            break;
                        case 31:
                            // Day 31 is only reached for months that have 31 days in the active
                            // calendar, such as Persian rows 0 to 5 or Gregorian January.
                            this.grc1_31.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate225") as DataTemplate : this.FindResource("HeaderTemplate229") as DataTemplate;
                            // Under Hijri no row from 0 to 11 reaches this case, because every
                            // Hijri branch above closes day 31. Under other calendar types, rows
                            // 0, 2, 4, 6, 7, 9 and 11 reach it.
                            this.grc2_31.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate163") as DataTemplate : this.FindResource("HeaderTemplate167") as DataTemplate;
                            this.grc3_31.HeaderTemplate = endDay == 0 ? this.FindResource("HeaderTemplate230") as DataTemplate : this.FindResource("HeaderTemplate231") as DataTemplate;
                            break;
                    }

                }

            }
            catch (Exception ex)
            {
                // Any failure is written to the error log and not rethrown. The headers set before
                // the failure stay in place, so a partly restyled header row is possible.
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "pnlUserRoster.gridControl1_MouseRightButtonUp", "Set Column header", ex.ToString());
            }
        }
    }
}
