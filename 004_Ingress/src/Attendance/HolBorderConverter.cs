/*
 * Turns three bound values, read as day, month and year, into a cell border: a 2-unit Thickness on
 * every side when they match today's date in the calendar chosen by SystemSettings.Calendar, and
 * zero otherwise. Hijri dates are checked against UmAlQuraCalendar by year, month and day, and
 * Persian dates by month and day only. Any other setting builds a Gregorian DateTime and compares
 * formatted strings. Missing, unset or failing input gives no border.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using Jqjn5mRAshI2bvUF4lw;

namespace Ingress.Attendance
{
    public class HolBorderConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A null array or a null day, month or year means there is nothing to compare, so no
            // border is drawn.
            if (values is null || values.Length == 0 || values[0] == null || values[1] == null || values[2] == null)
            {
                return new Thickness(0d, 0d, 0d, 0d);
            }
            try
            {
                // UnsetValue arrives while a binding is still unresolved; such input falls through
                // to the zero Thickness.
                if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue
                    && values[2] != DependencyProperty.UnsetValue)
                {
                    // A day equal to the looked-up string, or an empty day, marks a cell with no
                    // date, so it gets no border.
                    if (values[0].ToString() == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1484930) || values[0].ToString() == "")
                        return new Thickness(0d, 0d, 0d, 0d);
                    string strYear = string.Empty;
                    string strMonth = string.Empty;
                    string strDay = string.Empty;
                    if (SystemSettings.Calendar == CalendarType.Hijri)
                    {
                        System.Globalization.UmAlQuraCalendar ToDayallenderhir = new System.Globalization.UmAlQuraCalendar();
                        strYear = ToDayallenderhir.GetYear(DateTime.Now).ToString();
                        strMonth = ToDayallenderhir.GetMonth(DateTime.Now).ToString();
                        strDay = ToDayallenderhir.GetDayOfMonth(DateTime.Now).ToString();
                        
                        // The comparison is between strings, so bound values must format like
                        // int.ToString, for example "5" and not "05".
                        if (strYear == values[2].ToString() && strMonth == values[1].ToString() && strDay == values[0].ToString())
                        {
                            return new Thickness(2d, 2d, 2d, 2d);
                        }
                    }
                    else if (SystemSettings.Calendar == CalendarType.Persian)
                    {
                        System.Globalization.PersianCalendar ToDayallenderPersian = new System.Globalization.PersianCalendar();
                        strYear = ToDayallenderPersian.GetYear(DateTime.Now).ToString();
                        strMonth = ToDayallenderPersian.GetMonth(DateTime.Now).ToString();
                        strDay = ToDayallenderPersian.GetDayOfMonth(DateTime.Now).ToString();

                        // The year is not compared, so the same Persian month and day in any year
                        // gets the border.
                        if (strMonth == values[1].ToString() && strDay == values[0].ToString())
                        {
                            return new Thickness(2d, 2d, 2d, 2d);
                        }
                    }
                    else
                    {
                        // An impossible date such as day 30 of month 2 makes the DateTime
                        // constructor throw, and the catch returns zero.
                        if (DateTime.Now.ToString(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1484936)) ==
                            new DateTime(clsCommon.ToInt(values[2]), clsCommon.ToInt(values[1]),
                                clsCommon.ToInt(values[0])).ToString(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1484960)))
                        {
                            return new Thickness(2d, 2d, 2d, 2d);
                        }
                    }
                }
                return new Thickness(0d, 0d, 0d, 0d);
            }
            catch
            {
                return new Thickness(0d, 0d, 0d, 0d);
            }
        }


        /// <summary>
        /// Converting back is not supported, so bindings using this converter must be one-way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
