/*
 * WPF binding converters for an attendance calendar grid: they turn a month number into a month
 * name, build day-cell tooltips from event-day and work-day tables, run a substring test, toggle a
 * grid-wide DevExpress setting, and give today's cell a border and border colour. The tooltip
 * converter reads the static tables clsLogon.EDayDT and clsLogon.WorkDayDT, and BorderConverter
 * reads SystemSettings.Calendar, so those must be filled before bindings are evaluated. Failures
 * mostly return an empty string, null or zero thickness, so a bad cell renders blank instead of
 * breaking the binding.
 */
using System;
using System.Windows;
using System.Windows.Data;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib;
using System.Windows.Markup;
using System.Globalization;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Windows.Media;
using System.Data;
using System.Collections.Generic;
using System.Linq;

namespace Ingress.Attendance
{
    #region Month Value Converter
    /// <summary>
    /// Because ProvideValue returns the instance itself, XAML can use this converter inline as a
    /// markup extension without declaring it as a resource.
    /// </summary>
    public class MonthValueConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                    return "";
                else
                {
                    // The bound value goes through clsCommon.ToInt before
                    // clsFuncs.ReturnStringMonth turns it into text.
                    return clsFuncs.ReturnStringMonth(clsCommon.ToInt(value));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under this converter's name with the tag "L1", and the
                // cell shows an empty string instead of failing the binding.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MonthValueConverter.Convert", "L1", ex.ToString());
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning null means the month text is never converted back into a number, so
            // bindings using this should be one-way.
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
    #endregion
    #region Value To Tooltip Converter
    /// <summary>
    /// Expected inputs are as follows: values[1] is "workDayId|state", values[2] and values[3] are
    /// the cell's from and to day numbers, values[4] is an attribute id, values[5] is an optional
    /// "en|la|ar" set of colour column names, and values[6] is an optional global-event marker.
    /// </summary>
    public class ValueToTooltipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return null;
            else
            {
                string Lang = "";
                // These three defaults act as a sentinel: if values[5] does not replace all three,
                // the work-day and event-day tooltip branch runs, otherwise the check-in/out
                // branch runs.
                string colEn = "Color_en";
                string colLa = "Color_la";
                string colAr = "Color_ar";
                // color is never reassigned, so the third branch below depends only on iWorkDayID
                // being non-zero.
                string color = string.Empty;
                string IFGlobalEvent = string.Empty;
                DataTable dtEDayTemp = new DataTable();
                try
                {
                    if (values.Length > 5)
                    {
                        if (values[5] != DependencyProperty.UnsetValue)
                        {
                            string tmp = values[5].ToString();
                            string[] FetchLang = tmp.Split(new char[] { '|' });
                            // Only a string with exactly three parts replaces the defaults; for
                            // example "A|B" leaves all three unchanged.
                            if (FetchLang.Length == 3)
                            {
                                colEn = FetchLang[0];
                                colLa = FetchLang[1];
                                colAr = FetchLang[2];
                            }
                        }
                    }
                    if (values.Length > 6)
                    {
                        if (values[6] != DependencyProperty.UnsetValue)
                            IFGlobalEvent = values[6].ToString();
                    }
                    // If any of values[2] to values[4] is unset, dtEDayTemp stays an empty table
                    // with no columns, so only the work-day part can produce a tooltip.
                    if ((values[2] != DependencyProperty.UnsetValue) && (values[3] != DependencyProperty.UnsetValue) && (values[4] != DependencyProperty.UnsetValue))
                    {
                        if (clsLogon.EDayDT.Rows.Count != 0)
                        {
                            // The DataTable filter is built as text, so values[4] must render as a
                            // value the expression syntax accepts, for example "AttributeId=5".
                            DataRow[] rows = clsLogon.EDayDT.Select("AttributeId=" + values[4].ToString() + "");
                            int IFrom = clsCommon.ToInt(values[2]);
                            int ITo = clsCommon.ToInt(values[3]);
                            // Clone copies only the schema, so ImportRow below adds rows with
                            // matching columns while the shared EDayDT table is left untouched.
                            dtEDayTemp = clsLogon.EDayDT.Clone();
                            foreach (DataRow drNew in rows)
                            {
                                // A row is kept only when both IFrom and ITo fall inside its
                                // inclusive range; with EDateFrom 5 and EDateTo 10, a cell
                                // spanning 6 to 9 matches, but one spanning 6 to 12 does not.
                                if (clsCommon.ToInt(drNew["EDateFrom"]) <= IFrom && IFrom <= clsCommon.ToInt(drNew["EDateTo"]))
                                {
                                    if (clsCommon.ToInt(drNew["EDateFrom"]) <= ITo && ITo <= clsCommon.ToInt(drNew["EDateTo"]))
                                    {
                                        dtEDayTemp.ImportRow(drNew);
                                    }
                                }
                            }
                        }
                    }
                    // A null values[1] throws here, and the catch at the end returns null, so no
                    // tooltip appears.
                    string[] args = values[1].ToString().Split(new char[] { '|' });
                    int iWorkDayID = clsCommon.ToInt(args[0]);

                    if (colEn == "Color_en" && colLa == "Color_la" && colAr == "Color_ar")
                    {
                        // With no matching event days and no work day there is nothing to show, so
                        // null suppresses the tooltip entirely.
                        if (dtEDayTemp.Rows.Count <= 0 && iWorkDayID == 0)
                            return null;

                        ToolTip tt = new ToolTip();
                        // Event days without a work day: without a global-event marker, the
                        // tooltip is a bold list of the English event names, one per line.
                        if (dtEDayTemp.Rows.Count > 0 && iWorkDayID == 0)
                        {
                            if (IFGlobalEvent == string.Empty)
                            {
                                string toolTipText = string.Empty;
                                foreach (DataRow dr in dtEDayTemp.Rows)
                                    toolTipText = toolTipText + dr["EDayName_en"].ToString() + "\n";

                                // This removes the trailing newline, so "A\nB\n" becomes "A\nB";
                                // the empty check avoids calling Remove on an empty string.
                                toolTipText = toolTipText != string.Empty ? toolTipText.Remove(toolTipText.Length - 1, 1) : toolTipText;
                                TextBlock txtbl = new TextBlock();
                                txtbl.FontWeight = FontWeights.Bold;
                                txtbl.Text = toolTipText;
                                tt.Content = txtbl;
                            }
                            else
                            {
                                tt.Content = clsLogon.ToolTipCnvrt(dtEDayTemp, IFGlobalEvent);
                            }
                        }
                        else if (dtEDayTemp.Rows.Count > 0 && iWorkDayID != 0)
                        {
                            DataRow[] row = clsLogon.WorkDayDT.Select("WorkDayID=" + iWorkDayID.ToString() + "");
                            // An id that is missing from WorkDayDT gives an empty code instead of
                            // an exception.
                            string WorkDayCode = row.Length != 0 ? row[0]["WorkDayCode"].ToString() : "";
                            string state = string.Empty;
                            // The state comes from the text after the first '|' in values[1];
                            // without one, it stays empty.
                            if (args.Length > 1)
                                state = args[1] as string;
                            tt.Content = clsLogon.ToolTipCnvrt(WorkDayCode, state, dtEDayTemp, IFGlobalEvent);
                        }
                        else if (color == string.Empty && iWorkDayID != 0)
                        {
                            DataRow[] row = clsLogon.WorkDayDT.Select("WorkDayID=" + iWorkDayID.ToString() + "");
                            string WorkDayCode = row.Length != 0 ? row[0]["WorkDayCode"].ToString() : "";
                            string state = string.Empty;
                            if (args.Length > 1)
                                state = args[1] as string;
                            tt.Content = clsLogon.ToolTipCnvrt(WorkDayCode, state, IFGlobalEvent);
                        }

                        return tt;

                    }
                    else
                    {
                        // When custom colour columns were supplied, the tooltip shows check-in/out
                        // content built from those columns and the matching event rows.
                        ToolTip tt = new ToolTip();
                        tt.Content = clsLogon.CheckInOutCnvrt(colEn, colLa, colAr, Lang, dtEDayTemp);
                        return tt;
                    }
                }
                catch
                {
                    // Any failure, such as an unparsable values[1], yields no tooltip instead of a
                    // binding error.
                    return null;
                }
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion

    #region Is Equal Or Greater Than Converter
    /// <summary>
    /// The check is a substring test, not a numeric comparison: value "123" with parameter "2"
    /// gives true, and value "1" with parameter "12" gives false. A null value or parameter throws
    /// inside the try, and the catch turns that into false.
    /// </summary>
    public class IsEqualOrGreaterThanConverter : IValueConverter
    {
        /// <summary>
        /// A shared instance lets XAML reference the converter through x:Static without creating a
        /// resource.
        /// </summary>
        public static readonly IValueConverter Instance = new IsEqualOrGreaterThanConverter();
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string priority = value.ToString();
                string count = parameter.ToString();
                return priority.Contains(count);
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion Is Equal Or Greater Than Converter

    #region is checked to grid disable Optimization mode
    public class OptimizationHelper
    {
        /// <summary>
        /// The default is the current static DataViewBase.DisableOptimizedModeVerification, and the
        /// change callback writes each new value back to that static. Setting the property on any
        /// element therefore changes it for every grid view in the process, but only when the new
        /// value differs from that element's current value.
        /// </summary>
        public static readonly DependencyProperty DisableOptimizedModeProperty =
                            DependencyProperty.RegisterAttached(
                                "DisableOptimizedMode",
                                typeof(bool),
                                typeof(OptimizationHelper),
                                new PropertyMetadata(DataViewBase.DisableOptimizedModeVerification, (d, e) => { DataViewBase.DisableOptimizedModeVerification = (bool)e.NewValue; })
                             );
        /// <summary>
        /// The Get and Set accessors follow the pattern XAML needs to recognise
        /// DisableOptimizedMode as an attached property.
        /// </summary>
        public static bool GetDisableOptimizedMode(DependencyObject obj)
        {
            return (bool)obj.GetValue(DisableOptimizedModeProperty);
        }

        public static void SetDisableOptimizedMode(DependencyObject obj, bool value)
        {
            obj.SetValue(DisableOptimizedModeProperty, value);
        }
    }
    #endregion is checked to grid disable Optimization mode

    public class BorderConverter : IMultiValueConverter
    {
        /// <summary>
        /// Inputs are a flag in values[0], then the month, day and year in values[1] to values[3].
        /// A 2-unit border marks the cell that is today in the configured calendar, and every other
        /// case gets zero thickness.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return new Thickness(0, 0, 0, 0);
            else
            {
                try
                {
                    // Fewer than four values throws an index exception here, which the catch turns
                    // into zero thickness.
                    if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && values[2] != DependencyProperty.UnsetValue && values[3] != DependencyProperty.UnsetValue)
                    {

                        // A flag whose text is "0" turns the border off before any date
                        // comparison.
                        if (values[0].ToString() == "0")
                            return new Thickness(0, 0, 0, 0);

                        string year = string.Empty;
                        string mon = string.Empty;
                        string day = string.Empty;
                        switch (SystemSettings.Calendar)
                        {
                            case AppLib.CalendarType.Hijri:
                                {
                                    UmAlQuraCalendar um = new System.Globalization.UmAlQuraCalendar();
                                    year = um.GetYear(System.DateTime.Now).ToString();
                                    mon = um.GetMonth(System.DateTime.Now).ToString();
                                    day = um.GetDayOfMonth(System.DateTime.Now).ToString();
                                    // Here the year, month and day are all Um al-Qura values.
                                    if (year == values[3].ToString() && mon == values[1].ToString() && day == values[2].ToString())
                                    {
                                        return new Thickness(2, 2, 2, 2);
                                    }
                                }
                                break;
                            case AppLib.CalendarType.Persian:
                                {
                                    PersianCalendar pc = new PersianCalendar();
                                    year = pc.GetYear(System.DateTime.Now).ToString();
                                    mon = pc.GetMonth(System.DateTime.Now).ToString();
                                    day = pc.GetDayOfMonth(System.DateTime.Now).ToString();
                                    // Only the month and day are compared, so a cell with the
                                    // current Persian month and day gets the border whatever its
                                    // year value.
                                    if (mon == values[1].ToString() && day == values[2].ToString())
                                    {
                                        return new Thickness(2, 2, 2, 2);
                                    }
                                }
                                break;
                            case AppLib.CalendarType.Gregorian:
                            default:
                                // The Gregorian case also covers any other calendar setting; an
                                // impossible date such as month 13 throws, and the catch returns
                                // zero thickness.
                                if (System.DateTime.Now.Date == new DateTime(clsCommon.ToInt(values[3]), clsCommon.ToInt(values[1]), clsCommon.ToInt(values[2])))
                                {
                                    return new Thickness(2, 2, 2, 2);
                                }
                                break;
                        }
                    }
                    return new Thickness(0, 0, 0, 0);
                }
                catch
                {
                    return new Thickness(0, 0, 0, 0);
                }
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class BorderColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// The layout here differs from BorderConverter: month, day and year are in values[0] to
        /// values[2], and values[3] must be non-empty text before any date check runs.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return null;
            else
            {
                if (values.Length > 3)
                {
                    if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && values[2] != DependencyProperty.UnsetValue && values[3] != DependencyProperty.UnsetValue)
                    {

                        if (values[3].ToString() != "")
                        {
                            try
                            {
                                // The comparison always uses the Gregorian calendar, whatever
                                // SystemSettings.Calendar says. Both sides are formatted as short
                                // dates in the current culture, so only the date part is compared
                                // and the time of day is ignored.
                                if (System.DateTime.Now.ToString("d") == new DateTime(clsCommon.ToInt(values[2]), clsCommon.ToInt(values[0]), clsCommon.ToInt(values[1])).ToString("d"))
                                {
                                    return Brushes.Black;
                                }
                            }
                            catch
                            {
                                // An impossible date means no brush rather than a binding failure.
                                return null;
                            }
                        }
                    }
                }
                // Returning null rather than a brush leaves the border colour unset for every cell
                // that is not today.
                return null;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
