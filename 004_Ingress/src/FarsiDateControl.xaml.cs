/*
 * A WPF user control that pairs a DevExpress text box (textEdit1), which holds the date as text,
 * with a drop-down date picker (fXDatePicker1). Reads go through GetTextBoxYearMonthDay, which
 * splits the text on '/' in the order given by SystemSettings.DateFormat and builds a DateTime in
 * CultureHelper.CurrentCalendar. Writes go through ShowDate and ShowTextEditValue to
 * SetTextBoxYearMonthDay, which formats the fields back in the same order. In Gregorian mode the
 * box holds a DateTime value and is parsed with clsCommon.ToDateTime. Clicking the image positions
 * the picker from the box, and closing the picker copies its selection back into the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FarsiLibrary.FX.Utils;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress
{
    public partial class FarsiDateControl : UserControl
    {
        public FarsiDateControl()
        {
            InitializeComponent();
        }

        /// <summary>Raised when the date in the box changes (the box's own EditValueChanged).</summary>
        public event DevExpress.Xpf.Editors.EditValueChangedEventHandler EditValueChanged
        {
            // Handlers are attached to the inner editor itself, so this control keeps no list of
            // its own.
            add { textEdit1.EditValueChanged += value; }
            remove { textEdit1.EditValueChanged -= value; }
        }

        public DateTime DateTime
        {
            get
            {
                DateTime dtResult = default(DateTime);
                try
                {
                    // An empty box yields DateTime.Now, not DateTime.MinValue.
                    string sDate = (textEdit1.EditValue ?? string.Empty).ToString();
                    if (String.IsNullOrWhiteSpace(sDate))
                        return DateTime.Now;

                    dtResult = DateTime.MinValue;

                    if (CultureHelper.CalendarType == CalendarType.Gregorian)
                    {
                        dtResult = clsCommon.ToDateTime(sDate);
                        // Rebuilding from year, month and day drops the time of day and reads
                        // those numbers as fields of CurrentCalendar.
                        dtResult = new DateTime(dtResult.Year, dtResult.Month, dtResult.Day, CultureHelper.CurrentCalendar);
                    }
                    else
                    {
                        int iYear = 0;
                        int iMonth = 0;
                        int iDay = 0;
                        // If the text has fewer than three '/'-separated parts, the indexing
                        // inside throws and the catch below returns Now.
                        GetTextBoxYearMonthDay(ref iYear, ref iMonth, ref iDay);

                        int iIntsance = 1;
                        int iDaysInMonth = CultureHelper.CurrentCalendar.GetDaysInMonth(iYear, iMonth);
                        // Reading this getter can rewrite the box. For example, a typed day of 31
                        // in a month where GetDaysInMonth returns 29 becomes day 29 in both the
                        // box and the result.
                        if (iDay > iDaysInMonth)
                        {
                            SetTextBoxYearMonthDay(iYear, iMonth, iDaysInMonth);
                            dtResult = new DateTime(iYear, iMonth, iDaysInMonth, CultureHelper.CurrentCalendar);
                        }
                        else if (iDay < iIntsance)
                        {
                            SetTextBoxYearMonthDay(iYear, iMonth, iIntsance);
                            dtResult = new DateTime(iYear, iMonth, iIntsance, CultureHelper.CurrentCalendar);
                        }
                        else
                        {
                            dtResult = new DateTime(iYear, iMonth, iDay, CultureHelper.CurrentCalendar);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as a month outside 1–12, is logged and turns into today's
                    // date, so callers cannot tell bad input from today.
                    clsFuncs.WriteErrorLog("FarsiDateControl", "DateTime", "ShowMessageAndWriteLog", ex.Message);
                    return DateTime.Now;
                }
                return dtResult;
            }
        }

        public String DateTime_String
        {
            get
            {
                // Unlike DateTime, this getter neither clamps the day nor catches errors, so an
                // out-of-range day throws to the caller.
                string sDate = (textEdit1.EditValue ?? string.Empty).ToString();
                if (String.IsNullOrWhiteSpace(sDate))
                    return DateTime.Now.ToString("yyyy/MM/dd");
                DateTime dtResult = DateTime.MinValue;

                if (CultureHelper.CalendarType == CalendarType.Gregorian)
                {
                    dtResult = clsCommon.ToDateTime(sDate);
                    dtResult = new DateTime(dtResult.Year, dtResult.Month, dtResult.Day, CultureHelper.CurrentCalendar);
                }
                else
                {
                    int iYear = 0;
                    int iMonth = 0;
                    int iDay = 0;
                    GetTextBoxYearMonthDay(ref iYear, ref iMonth, ref iDay);

                    dtResult = new DateTime(iYear, iMonth, iDay, CultureHelper.CurrentCalendar);
                }
                // DateTime.ToString uses the current thread culture, so that culture's calendar
                // decides the numbers printed and its date separator replaces '/'.
                return dtResult.ToString("yyyy/MM/dd");
            }
        }

        public string DisplayDateTime
        {
            get
            {
                // Returns the raw box text without parsing or validating it.
                return (textEdit1.EditValue == null) ? String.Empty : textEdit1.EditValue.ToString();
            }
        }
       

        public DevExpress.Xpf.Editors.TextEdit TextBox
        {
            get { return this.textEdit1; }            
        }

        public Boolean IgnoreBlank
        {
            // This flag also enables the clear-on-delete behaviour in textEdit1_KeyUp.
            get { return this.textEdit1.MaskIgnoreBlank; }
            set { textEdit1.MaskIgnoreBlank = value; }
        }

        public Boolean IsTabStop
        {
            get { return textEdit1.IsTabStop; }
            set { textEdit1.IsTabStop = value; }
        }

        public void DisplayDate_Today()
        {
            ShowDate(DateTime.Now);
        }

        public void DisplayDate_FirstDayOfMonth()
        {
            // clsCommon works out the month boundaries for the active calendar type.
            ShowDate(clsCommon.GetFirstDayOfMonthByCalendarType(DateTime.Now));
        }

        public void DisplayDate_LastDayOfMonth()
        {
            ShowDate(clsCommon.GetLastDayOfMonthByCalendarType(DateTime.Now));
        }

        public void DisplayDate(DateTime dtDate)
        {
            ShowDate(dtDate);
        }

        public void DisplayDate(String sDate)
        {
            DateTime dtDate = clsCommon.ToDateTime(sDate);
            if (CultureHelper.CalendarType == CalendarType.Gregorian)
            {
                ShowDate(dtDate);
            }
            else
            {
                // Splitting into CurrentCalendar fields and rebuilding from them in that same
                // calendar keeps the day but drops the time of day.
                Int32 iYear = CultureHelper.CurrentCalendar.GetYear(dtDate);
                Int32 iMonth = CultureHelper.CurrentCalendar.GetMonth(dtDate);
                Int32 iDay = CultureHelper.CurrentCalendar.GetDayOfMonth(dtDate);
                ShowDate(new DateTime(iYear, iMonth, iDay, CultureHelper.CurrentCalendar));
            }
        }

        public void DisplayDate_Empty()
        {
            // Both must be cleared, or the picker would reopen on the old selection.
            fXDatePicker1.SelectedDateTime = null;
            textEdit1.EditValue = null;
        }

        protected void ShowDate(DateTime dtDate)
        {
            try
            {
                // The picker is set before the box. If writing the box then fails, the picker
                // keeps the new date and only a log entry records the failure.
                fXDatePicker1.SelectedDateTime = dtDate;
                ShowTextEditValue(dtDate);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("FarsiDateControl", "ShowDate", "ShowMessageAndWriteLog", ex.Message);
            }
        }

        protected void ShowTextEditValue(DateTime dtDate)
        {
            if (CultureHelper.CalendarType == CalendarType.Gregorian)
            {
                // In Gregorian mode the box receives the DateTime object itself, and readers strip
                // any time part after the first space.
                textEdit1.EditValue = dtDate;
            }
            else
            {
                try
                {
                    SetTextBoxYearMonthDay(CultureHelper.CurrentCalendar.GetYear(dtDate), CultureHelper.CurrentCalendar.GetMonth(dtDate), CultureHelper.CurrentCalendar.GetDayOfMonth(dtDate));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // If CurrentCalendar cannot map dtDate, its Gregorian year, month and day are
                    // taken as CurrentCalendar fields instead. Those same numbers then appear in
                    // the box, and any exception from this step propagates to the caller.
                    DateTime dt = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, dtDate.Hour, dtDate.Minute, dtDate.Second, dtDate.Millisecond, CultureHelper.CurrentCalendar, dtDate.Kind);
                    SetTextBoxYearMonthDay(CultureHelper.CurrentCalendar.GetYear(dt), CultureHelper.CurrentCalendar.GetMonth(dt), CultureHelper.CurrentCalendar.GetDayOfMonth(dt));
                }
            }
        }


        public void fXDatePicker1_DropDownClosed(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no selection, nothing is copied and DropDownClosed is not raised.
                if (!fXDatePicker1.SelectedDateTime.HasValue)
                    return;

                ShowTextEditValue(fXDatePicker1.SelectedDateTime.Value);

                // Subscribers are notified only after the box already shows the picked date.
                if (DropDownClosed != null)
                    DropDownClosed(sender, e);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("FarsiDateControl", "fXDatePicker1_DropDownClosed", "ShowMessageAndWriteLog", ex.Message);
            }
        }

        public event RoutedEventHandler DropDownClosed;

        public void fXDatePicker1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the routed event handled stops the picker's selection change from bubbling
            // to selector handlers in ancestor elements.
            e.Handled = true;
        }

        #region Events

        private void image1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.textEdit1.Focus();
                // The Today button's content is taken from the main window's Today value.
                fXDatePicker1.MonthView.ShowTodayButtonContent = MainWindow.objMainWindow.Today;

                string sDate = (textEdit1.EditValue ?? string.Empty).ToString();
                if (string.IsNullOrWhiteSpace(sDate))
                {
                    // An empty box opens the picker without positioning its view or selection.
                    fXDatePicker1.IsDropDownOpen = true;
                    return;
                }

                int year = 0;
                int month = 0;
                DateTime objDate = DateTime.MinValue;

                if (CultureHelper.CalendarType == CalendarType.Gregorian)
                {
                    objDate = clsCommon.ToDateTime(sDate);
                    objDate = new DateTime(objDate.Year, objDate.Month, objDate.Day, CultureHelper.CurrentCalendar);

                    month = objDate.Month;
                    year = objDate.Year;
                }
                else
                {
                    // flag is cleared only when the typed day is 31, which disables the month
                    // advance below.
                    bool flag = true;

                    int iYear = 0;
                    int iMonth = 0;
                    int iDay = 0;
                    GetTextBoxYearMonthDay(ref iYear, ref iMonth, ref iDay);

                    if (iDay == 31)
                        flag = false;

                    objDate = new DateTime(iYear, iMonth, iDay, CultureHelper.CurrentCalendar);
                    // objDate.Month and objDate.Year are Gregorian values, even though the date
                    // was built from CurrentCalendar fields.
                    month = objDate.Month;

                    if (CultureHelper.CalendarType == CalendarType.Persian)
                    {
                        year = objDate.Year;
                        // For Persian, the view moves one Gregorian month ahead when the Gregorian
                        // day falls between 21 and 24. For example, Gregorian month 5, day 22
                        // shows month 6, and month 12 rolls over to January of the next year.
                        if (flag && (objDate.Day >= 21) && (objDate.Day <= 24))
                        {
                            month++;
                        }
                        if (month > 12)
                        {
                            year++;
                            month = 1;
                        }
                    }
                    else
                    {
                        // Other non-Gregorian calendars use the Gregorian month and year of the
                        // last day of the typed month.
                        DateTime objDate2 = new DateTime(iYear, iMonth, CultureHelper.CurrentCalendar.GetDaysInMonth(iYear, iMonth), CultureHelper.CurrentCalendar);
                        month = objDate2.Month;
                        year = objDate2.Year;
                    }
                }
                // The view is set to day 1 of the chosen Gregorian month, or to day 2 when the
                // current view is already on day 1, so the assigned value never equals the current
                // one.
                fXDatePicker1.MonthView.ViewDateTime = ((fXDatePicker1.MonthView.ViewDateTime.Day != 1) ? new DateTime(year, month, 1) : new DateTime(year, month, 2));
                // The selection is assigned after the view has been positioned, and then the
                // drop-down opens.
                fXDatePicker1.SelectedDateTime = objDate;
                fXDatePicker1.IsDropDownOpen = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("FarsiDateControl", "image1_MouseLeftButtonDown", "ShowMessageAndWriteLog", ex.Message);
            }
        }

        private void image1_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Cursor changes are best-effort and any error is ignored.
                this.Cursor = Cursors.Hand;
            }
            catch { }
        }

        private void image1_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Arrow;
            }
            catch { }
        }

        private void textEdit1_KeyUp(object sender, KeyEventArgs e)
        {
            // When blanks are ignored, Delete or Backspace over a selection of at least two
            // characters clears the whole box.
            if ((e.Key == Key.Delete || e.Key == Key.Back) && textEdit1.MaskIgnoreBlank && textEdit1.SelectionLength >= 2)
            {
                textEdit1.Text = null;
                return;
            }

            if (CultureHelper.CalendarType != CalendarType.Gregorian)
            {
                // Only top-row digit keys and V trigger the day check. The Ctrl modifier is not
                // checked, so a plain V press triggers it too.
                if ((e.Key == Key.D0 || e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4 || e.Key == Key.D5 || e.Key == Key.D6 || e.Key == Key.D7 || e.Key == Key.D8 || e.Key == Key.D9) || e.Key == Key.V)
                {
                    try
                    {
                        int iYear = 0;
                        int iMonth = 0;
                        int iDay = 0;

                        GetTextBoxYearMonthDay(ref iYear, ref iMonth, ref iDay);

                        // Only a day above the month length is clamped, and parse errors from
                        // partial input are silently ignored.
                        int iDaysInMonth = CultureHelper.CurrentCalendar.GetDaysInMonth(iYear, iMonth);

                        if (iDay > iDaysInMonth)
                            SetTextBoxYearMonthDay(iYear, iMonth, iDaysInMonth);
                    }
                    catch { }
                }
            }
        }

        protected void GetTextBoxYearMonthDay(ref int iYear, ref int iMonth, ref int iDay)
        {
            // Empty text leaves the ref arguments as passed, and callers start them at 0.
            string sDate = (textEdit1.EditValue ?? string.Empty).ToString();
            if (string.IsNullOrWhiteSpace(sDate))
                return;

            if (sDate.Contains(" "))
                sDate = sDate.Split(' ')[0]; // 1390 10 10 01:00:00 => 1390 10 10

            // Fewer than three parts makes the indexing below throw IndexOutOfRangeException,
            // which callers catch.
            string[] arrDateChar = sDate.Split('/');
            // This switch must match the one in SetTextBoxYearMonthDay so that text written there
            // reads back into the same fields.
            switch (SystemSettings.DateFormat.ToUpper())
            {
                case "DD/MM/YYYY":
                    iYear = clsCommon.ToInt(arrDateChar[2]);
                    iMonth = clsCommon.ToInt(arrDateChar[1]);
                    iDay = clsCommon.ToInt(arrDateChar[0]);
                    break;

                case "MM/DD/YYYY":
                    iYear = clsCommon.ToInt(arrDateChar[2]);
                    iMonth = clsCommon.ToInt(arrDateChar[0]);
                    iDay = clsCommon.ToInt(arrDateChar[1]);
                    break;

                default: // YYYY/MM/dd
                    iYear = clsCommon.ToInt(arrDateChar[0]); // 1389
                    iMonth = clsCommon.ToInt(arrDateChar[1]); // 10
                    iDay = clsCommon.ToInt(arrDateChar[2]); // 10
                    break;
            }
        }

        protected void SetTextBoxYearMonthDay(int iYear, int iMonth, int iDay)
        {
            // The year is not padded, while month and day get two digits. For example, (1390, 1,
            // 5) becomes "1390/01/05" in the default order and "05/01/1390" under DD/MM/YYYY.
            string sYear = iYear.ToString();
            string sMonth = iMonth.ToString().PadLeft(2, '0');
            string sDay = iDay.ToString().PadLeft(2, '0');

            switch (SystemSettings.DateFormat.ToUpper())
            {
                case "DD/MM/YYYY":                    
                    textEdit1.EditValue = sDay + "/" + sMonth + "/" + sYear;
                    break;
                case "MM/DD/YYYY":                  
                    textEdit1.EditValue = sMonth + "/" + sDay + "/" + sYear;
                    break;
                default: // YYYY/MM/dd
                    textEdit1.EditValue = sYear + "/" + sMonth + "/" + sDay;
                    break;
            }
        }

        #endregion Events
    }
}
