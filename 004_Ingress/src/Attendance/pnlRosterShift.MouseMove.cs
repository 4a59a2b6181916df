/*
 * Fits the day-column headers of the shift roster grid to the month row under the mouse pointer.
 * The hovered row becomes a month offset from the start of the period for iYear_Now. Each of the
 * 31 day columns has three header bands (grc1_i, grc2_i, grc3_i), and each band gets a template.
 * Days the month lacks in the active calendar get a calendar-specific set of resources; the rest
 * get a Sunday set or a plain day set, chosen from the date's weekday. Every column is rewritten
 * on each successful pass, so nothing carries over from the previously hovered row. The code reads
 * and writes the shared field rowHandle, and any exception is logged and swallowed.
 */
using System;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Carousel;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Docking;
using System.Net.NetworkInformation;
using System.Media;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRosterShift.xaml
    /// </summary>
    public partial class pnlRosterShift : UserControl
    {
        /// <summary>
        /// Handles mouse movement over gridControl_Shift1 and runs again on every move, even inside
        /// the same row. Each pass is a fixed 31 iterations. Most days cost three FindResource
        /// lookups, and a day that closes a month can cost six or nine.
        /// </summary>
        void gridControl_Shift1_MouseMove(object sender, MouseEventArgs e)
        {
            // FirstDate is assigned at the top of every iteration before it is read, so it needs
            // no starting value.
            DateTime FirstDate;
            // dt1 and dt2 start at DateTime.Now only because C# requires a ref argument to be
            // definitely assigned before the call. Both values are replaced by
            // Get_CurrentYearStartEnd.
            DateTime dt2 = DateTime.Now;
            DateTime dt1 = DateTime.Now;
            // Starts false, and Get_CurrentYearStartEnd sets its real value. It is then read only
            // in the checks for row 11 (Persian and Hijri) and row 1 (other calendars).
            bool IsSpecDate = false;
            // Reset to true at the start of each day. The month-end checks set it false once they
            // have written that day's column themselves.
            bool IsMatchMonth = false;
            try
            {
                // rowHandle is not declared in this method, so the row found here is also left in
                // shared state for the rest of the partial class.
                rowHandle = gridControl_Shift1.View.GetRowHandleByMouseEventArgs(e);
                // A negative handle means the pointer is not over a data row. The method then
                // leaves every header as it was.
                if (rowHandle < 0)
                    return;
                // dt1 comes back as the start of the current period for iYear_Now. IsSpecDate is
                // also filled here and later decides how many days the final row keeps. dt2 is
                // filled but not read in this method.
                clsFuncs.Get_CurrentYearStartEnd(iYear_Now, ref dt1, ref dt2, ref IsSpecDate);
                // Moves the period start forward by rowHandle months using the system calendar's
                // month arithmetic. Row 0 keeps the period start, and row 11 lands eleven months
                // later. Rows are therefore zero-based month offsets, and every rule below is
                // written in those offsets.
                dt1 = clsFuncs.GetSystemCalendar().AddMonths(dt1, rowHandle);

                // Always walks all 31 columns, whatever the month's length. Columns the month does
                // not have are handled by the checks below instead of the weekday switch.
                for (int i = 1; i <= 31; i++)
                {
                    // Day i of the hovered month: i = 1 is dt1 itself and i = 31 is dt1 plus 30
                    // days. In a 30-day month, i = 31 would already be the next month's first day.
                    // That is why such columns must be diverted before the weekday switch.
                    FirstDate = dt1.AddDays(i - 1);
                    IsMatchMonth = true;
                    // Only days 29 to 31 can fall past a month's end, so days 1 to 28 skip this
                    // block and always reach the weekday switch.
                    if (i == 29 || i == 30 || i == 31)
                    {
                        // The culture's calendar type chooses the month-length rules and the
                        // family of resource keys used for missing days. Any type other than
                        // Persian or Hijri takes the default branch.
                        switch (FarsiLibrary.FX.Utils.CultureHelper.CalendarType)
                        {
                            // Net effect for Persian: rows 0 to 5 keep all 31 columns and rows 6
                            // to 10 keep 30. Row 11 keeps 30 when IsSpecDate is true and 29 when
                            // it is false.
                            case FarsiLibrary.FX.Utils.CalendarType.Persian:
                                // In the Persian branch, rows 6 to 10 lose only column 31.
                                // Day 30 on these rows still reaches the weekday switch.
                                if ((Convert.ToInt32(rowHandle).Equals(6) || Convert.ToInt32(rowHandle).Equals(7) || Convert.ToInt32(rowHandle).Equals(8) || Convert.ToInt32(rowHandle).Equals(9) || Convert.ToInt32(rowHandle).Equals(10)) && i > 30)
                                {
                                    // All three header bands of a column are switched together, so
                                    // the column stays consistent from top to bottom.
                                    grc1_31.HeaderTemplate = this.FindResource("DataFarsiIrdDayTemplateSmall") as DataTemplate;
                                    grc2_31.HeaderTemplate = this.FindResource("FarsiIrdDayTemplateSmall") as DataTemplate;
                                    grc3_31.HeaderTemplate = this.FindResource("FarsiIrdDateMTemplateSmall") as DataTemplate;
                                    IsMatchMonth = false;
                                }
                                else if ((Convert.ToInt32(rowHandle).Equals(11) && !IsSpecDate) && i > 29)
                                {
                                    // The last row of a common year loses columns 30 and 31
                                    // together. This block runs at i = 30 and again at i = 31, and
                                    // the repeat assigns the same templates.
                                    grc1_30.HeaderTemplate = this.FindResource("DataFarsiIrdDayTemplateSmall") as DataTemplate;
                                    grc2_30.HeaderTemplate = this.FindResource("FarsiIrdDayTemplateSmall") as DataTemplate;
                                    grc3_30.HeaderTemplate = this.FindResource("FarsiIrdDateMTemplateSmall") as DataTemplate;

                                    grc1_31.HeaderTemplate = this.FindResource("DataFarsiIrdDayTemplateSmall") as DataTemplate;
                                    grc2_31.HeaderTemplate = this.FindResource("FarsiIrdDayTemplateSmall") as DataTemplate;
                                    grc3_31.HeaderTemplate = this.FindResource("FarsiIrdDateMTemplateSmall") as DataTemplate;
                                    IsMatchMonth = false;
                                }
                                else if (Convert.ToInt32(rowHandle).Equals(11))
                                {
                                    // Row 11 reaches this test only when the branch above did not
                                    // take it, which covers IsSpecDate true and the i = 29 pass.
                                    // With IsSpecDate true, only column 31 is dropped and day 30
                                    // goes through the weekday switch.
                                    if (IsSpecDate && i > 30)
                                    {
                                        grc1_31.HeaderTemplate = this.FindResource("DataFarsiIrdDayTemplateSmall") as DataTemplate;
                                        grc2_31.HeaderTemplate = this.FindResource("FarsiIrdDayTemplateSmall") as DataTemplate;
                                        grc3_31.HeaderTemplate = this.FindResource("FarsiIrdDateMTemplateSmall") as DataTemplate;
                                        IsMatchMonth = false;
                                    }
                                    else if (!IsSpecDate && i > 29)
                                    {
                                        // With IsSpecDate false, this block needs i above 29, so
                                        // day 29 still gets its weekday template.
                                        grc1_30.HeaderTemplate = this.FindResource("DataFarsiIrdDayTemplateSmall") as DataTemplate;
                                        grc2_30.HeaderTemplate = this.FindResource("FarsiIrdDayTemplateSmall") as DataTemplate;
                                        grc3_30.HeaderTemplate = this.FindResource("FarsiIrdDateMTemplateSmall") as DataTemplate;

                                        grc1_31.HeaderTemplate = this.FindResource("DataFarsiIrdDayTemplateSmall") as DataTemplate;
                                        grc2_31.HeaderTemplate = this.FindResource("FarsiIrdDayTemplateSmall") as DataTemplate;
                                        grc3_31.HeaderTemplate = this.FindResource("FarsiIrdDateMTemplateSmall") as DataTemplate;
                                        IsMatchMonth = false;
                                    }
                                }
                                break;
                            // Hijri uses the same month shape as Persian, with its own resource
                            // keys. Rows 6 to 10 drop column 31, and row 11 drops column 31 when
                            // IsSpecDate is true and columns 30 and 31 when it is false.
                            case FarsiLibrary.FX.Utils.CalendarType.Hijri:
                                // Compares rowHandle directly rather than through Convert.ToInt32.
                                // For the same row the result matches the Persian test.
                                if ((rowHandle.Equals(6) || rowHandle.Equals(7) || rowHandle.Equals(8) || rowHandle.Equals(9) || rowHandle.Equals(10)) && i > 30)
                                {
                                    grc1_31.HeaderTemplate = this.FindResource("DateHijriEnDayTemplateSmall") as DataTemplate;
                                    grc2_31.HeaderTemplate = this.FindResource("HijriEnDayTemplateSmall") as DataTemplate;
                                    grc3_31.HeaderTemplate = this.FindResource("HijriEnDateMTemplateSmall") as DataTemplate;
                                    IsMatchMonth = false;
                                }
                                else if (rowHandle.Equals(11))
                                {
                                    // Row 11 with IsSpecDate true: at i = 29 and i = 30 neither
                                    // inner test matches, so those days reach the weekday switch,
                                    // and only i = 31 is diverted here.
                                    if (IsSpecDate && i > 30)
                                    {
                                        grc1_31.HeaderTemplate = this.FindResource("DateHijriEnDayTemplateSmall") as DataTemplate;
                                        grc2_31.HeaderTemplate = this.FindResource("HijriEnDayTemplateSmall") as DataTemplate;
                                        grc3_31.HeaderTemplate = this.FindResource("HijriEnDateMTemplateSmall") as DataTemplate;
                                        IsMatchMonth = false;
                                    }
                                    else if (!IsSpecDate && i > 29)
                                    {
                                        // Runs at i = 30 and again at i = 31, rewriting both
                                        // columns with the same Hijri keys each time. Day 29 fails
                                        // the i > 29 test and keeps its weekday template.
                                        grc1_30.HeaderTemplate = this.FindResource("DateHijriEnDayTemplateSmall") as DataTemplate;
                                        grc2_30.HeaderTemplate = this.FindResource("HijriEnDayTemplateSmall") as DataTemplate;
                                        grc3_30.HeaderTemplate = this.FindResource("HijriEnDateMTemplateSmall") as DataTemplate;

                                        grc1_31.HeaderTemplate = this.FindResource("DateHijriEnDayTemplateSmall") as DataTemplate;
                                        grc2_31.HeaderTemplate = this.FindResource("HijriEnDayTemplateSmall") as DataTemplate;
                                        grc3_31.HeaderTemplate = this.FindResource("HijriEnDateMTemplateSmall") as DataTemplate;
                                        IsMatchMonth = false;
                                    }
                                }
                                break;
                            // Net effect for other calendar types: rows 3, 5, 8 and 10 (the 4th,
                            // 6th, 9th and 11th months from dt1) drop column 31. Row 1 is handled
                            // separately below, and every other row keeps all 31 columns.
                            default:
                                // Only i = 31 can match, so on these rows day 30 and earlier still
                                // go through the weekday switch.
                                if ((rowHandle.Equals(3) || rowHandle.Equals(5) || rowHandle.Equals(8) || rowHandle.Equals(10)) && i > 30)
                                {
                                    grc1_31.HeaderTemplate = this.FindResource("DataDayTemplateSmall") as DataTemplate;
                                    grc2_31.HeaderTemplate = this.FindResource("DayTemplateSmall") as DataTemplate;
                                    grc3_31.HeaderTemplate = this.FindResource("DateMTemplateSmall") as DataTemplate;
                                    IsMatchMonth = false;
                                }
                                else if (Convert.ToInt32(rowHandle).Equals(1))
                                {
                                    // Traced for row 1: at i = 29 this test fails because i is not
                                    // above 29, so the else-if below runs in both IsSpecDate
                                    // states. With IsSpecDate true, i = 30 and i = 31 then come
                                    // here and rewrite columns 30 and 31. With IsSpecDate false, i
                                    // = 29, 30 and 31 all take the else-if.
                                    if (IsSpecDate && i > 29)
                                    {
                                        grc1_30.HeaderTemplate = this.FindResource("DataDayTemplateSmall") as DataTemplate;
                                        grc2_30.HeaderTemplate = this.FindResource("DayTemplateSmall") as DataTemplate;
                                        grc3_30.HeaderTemplate = this.FindResource("DateMTemplateSmall") as DataTemplate;

                                        grc1_31.HeaderTemplate = this.FindResource("DataDayTemplateSmall") as DataTemplate;
                                        grc2_31.HeaderTemplate = this.FindResource("DayTemplateSmall") as DataTemplate;
                                        grc3_31.HeaderTemplate = this.FindResource("DateMTemplateSmall") as DataTemplate;
                                        IsMatchMonth = false;
                                    }
                                    else if (i > 28)
                                    {
                                        // When taken at i = 29, this block sets columns 29, 30 and
                                        // 31 at once. Later iterations only rewrite the same
                                        // columns, so the row's headers end at column 28.
                                        grc1_29.HeaderTemplate = this.FindResource("DataDayTemplateSmall") as DataTemplate;
                                        grc2_29.HeaderTemplate = this.FindResource("DayTemplateSmall") as DataTemplate;
                                        grc3_29.HeaderTemplate = this.FindResource("DateMTemplateSmall") as DataTemplate;

                                        grc1_30.HeaderTemplate = this.FindResource("DataDayTemplateSmall") as DataTemplate;
                                        grc2_30.HeaderTemplate = this.FindResource("DayTemplateSmall") as DataTemplate;
                                        grc3_30.HeaderTemplate = this.FindResource("DateMTemplateSmall") as DataTemplate;

                                        grc1_31.HeaderTemplate = this.FindResource("DataDayTemplateSmall") as DataTemplate;
                                        grc2_31.HeaderTemplate = this.FindResource("DayTemplateSmall") as DataTemplate;
                                        grc3_31.HeaderTemplate = this.FindResource("DateMTemplateSmall") as DataTemplate;
                                        IsMatchMonth = false;
                                    }
                                }
                                // Leaving the calendar switch, IsMatchMonth says whether day i
                                // still needs its weekday template.
                                break;
                        }
                    }
                    // DateTime.DayOfWeek counts from Sunday = 0 to Saturday = 6, so k == 0 marks a
                    // Sunday. The value is reckoned on the DateTime itself, so it is the same
                    // under every calendar type chosen above.
                    int k = Convert.ToInt32(FirstDate.DayOfWeek);
                    // False means this iteration already gave column i its month-end template.
                    // Skipping the switch keeps that template from being overwritten.
                    if (IsMatchMonth)
                    {
                        // Maps the day number to its three separately named column fields. Every
                        // case has the same shape: a Sunday picks WeekTemplate,
                        // WeekDayTemplateSmall and IsHolidayTemplateSmall, and any other day picks
                        // DayTemplate, DayTemplateSmall and DateMTemplateSmall. A new day column
                        // would need its own case here.
                        switch (i)
                        {
                            case 1:
                                // Each conditional looks up only the key on the side it takes.
                                // FindResource throws when the key cannot be found, and the catch
                                // below logs that. The as cast yields null when the resource is
                                // not a DataTemplate.
                                grc1_1.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_1.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_1.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 2:
                                grc1_2.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_2.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_2.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 3:
                                grc1_3.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_3.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_3.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 4:
                                grc1_4.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_4.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_4.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 5:
                                // Example: if dt1 is a Wednesday (k = 3 at i = 1), then i = 5 is
                                // four days later, a Sunday with k = 0. Column 5 then takes the
                                // Sunday set of templates.
                                grc1_5.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_5.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_5.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 6:
                                grc1_6.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_6.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_6.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 7:
                                grc1_7.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_7.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_7.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 8:
                                grc1_8.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_8.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_8.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 9:
                                grc1_9.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_9.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_9.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 10:
                                grc1_10.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_10.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_10.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 11:
                                grc1_11.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_11.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_11.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 12:
                                grc1_12.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_12.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_12.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            // Day 13's weekday is reckoned from FirstDate (dt1 plus 12 days), so
                            // it shifts from row to row as each month starts on a different
                            // weekday.
                            case 13:
                                grc1_13.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_13.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_13.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 14:
                                grc1_14.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_14.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_14.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 15:
                                grc1_15.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_15.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_15.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 16:
                                grc1_16.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_16.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_16.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 17:
                                grc1_17.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_17.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_17.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 18:
                                grc1_18.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_18.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_18.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 19:
                                grc1_19.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_19.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_19.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 20:
                                grc1_20.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_20.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_20.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 21:
                                grc1_21.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_21.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_21.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 22:
                                grc1_22.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_22.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_22.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 23:
                                grc1_23.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_23.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_23.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 24:
                                grc1_24.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_24.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_24.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 25:
                                grc1_25.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_25.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_25.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 26:
                                grc1_26.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_26.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_26.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 27:
                                grc1_27.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_27.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_27.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            case 28:
                                grc1_28.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_28.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_28.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            // Columns 29 to 31 reach this switch only when the month-end checks
                            // above left IsMatchMonth true, meaning the hovered month has that day
                            // under the active rules.
                            case 29:
                                grc1_29.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_29.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_29.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            // Day 30 reaches this case in most rows. It is skipped for row 11 in
                            // Persian and Hijri when IsSpecDate is false, and for row 1 in other
                            // calendars.
                            case 30:
                                grc1_30.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_30.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_30.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                            // Day 31 reaches this case only in rows that no calendar rule above
                            // shortens. Examples are Persian and Hijri rows 0 to 5, and
                            // default-calendar rows 0, 2, 4, 6, 7, 9 and 11.
                            case 31:
                                grc1_31.HeaderTemplate = (k == 0) ? this.FindResource("WeekTemplate") as DataTemplate : this.FindResource("DayTemplate") as DataTemplate;
                                grc2_31.HeaderTemplate = (k == 0) ? this.FindResource("WeekDayTemplateSmall") as DataTemplate : this.FindResource("DayTemplateSmall") as DataTemplate;
                                grc3_31.HeaderTemplate = (k == 0) ? this.FindResource("IsHolidayTemplateSmall") as DataTemplate : this.FindResource("DateMTemplateSmall") as DataTemplate;
                                break;
                        }
                    }//if
                }//for
            }
            catch (Exception ex)
            {
                // Logs the exception under the label given here and does not rethrow, so mouse
                // handling goes on. Headers set before the failure stay as they are, so the grid
                // can show one part from this row and the rest from the previous one.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SecondTableView_FocusedRowChanged", "", ex.ToString());
            }

        }
    }
}
