/*
 * Drives a date-range picker made of two date pickers, a combo box of preset ranges and two time
 * boxes. Choosing a preset in cboDate fills both pickers through ApplyDateComboBoxSelection.
 * Editing either picker runs LoadSelectedDateComboBox, which selects the preset matching the new
 * range, or index 0. For certain ReportType values it then moves the other picker so the span
 * stays within 12 or 6 months. The Load_Interface_IsRunning flag is set only while a preset is
 * being applied, and it keeps these two paths from feeding back into each other. Callers read the
 * result through DateFrom_DateTime and DateTo_DateTime, which add the hour and minute typed in the
 * time boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Editors;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data.model;
using AppLib.Data;
using System.Globalization;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for DateTimeSelection.xaml
    /// </summary>
    public partial class DateTimeSelection : UserControl
    {
        /// <summary>
        /// Index recorded at the last change of cboDate. Only cboDate_SelectionChanged writes it,
        /// so the SelectedIndex values that LoadSelectedDateComboBox sets show up here only if that
        /// handler runs.
        /// </summary>
        int ComboBoxEditDate_SelectedIndex;
        /// <summary>
        /// True only while ApplyDateComboBoxSelection is writing preset dates. While it is set,
        /// LoadSelectedDateComboBox returns at once, so picker changes caused by a preset are
        /// neither matched back to the combo nor clamped.
        /// </summary>
        Boolean Load_Interface_IsRunning;

        string strReportType;
        /// <summary>
        /// Language code the captions and combo items were last built for. RefreshLocalization
        /// compares it with SystemSettings.LanguageCode to decide whether to rebuild them.
        /// </summary>
        string strLanguage = string.Empty;

        public DateTimeSelection()
        {
            ComboBoxEditDate_SelectedIndex = 0;
            Load_Interface_IsRunning = false;

            // Must run first, because every later step touches named XAML controls.
            InitializeComponent();
            PopulateMultilingual();
            // Captured after the captions are loaded, so the first RefreshLocalization call skips
            // the rebuild unless the language has changed since construction.
            strLanguage = SystemSettings.LanguageCode;

            datStart.DisplayDate_Today();
            datEnd.DisplayDate_Today();

            LoadDateComboBox();
            // An empty report type means LoadSelectedDateComboBox applies no span limit until a
            // caller assigns one.
            ReportType = string.Empty;

            // Subscribed last, so the DisplayDate_Today calls above do not reach
            // LoadSelectedDateComboBox. From here on, every edit of a picker's inner text editor
            // does.
            datStart.textEdit1.EditValueChanged += DatStart_DtControl_EditValueChanged;
            datEnd.textEdit1.EditValueChanged += DatEnd_DtControl_EditValueChanged;
        }
        /// <summary>
        /// Rebuilds the captions and preset items only when the language code differs from the one
        /// last used. The two time boxes are reset to a full-day span on every call, in 24-hour or
        /// 12-hour form according to SystemSettings.TimeFormat, so any time the user typed is
        /// replaced each time this runs.
        /// </summary>
        public void RefreshLocalization()
        {
            if (strLanguage != SystemSettings.LanguageCode)
            {
                PopulateMultilingual();
                LoadDateComboBox();
                strLanguage = SystemSettings.LanguageCode;
            }

            if (AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
            {
                txtDateTimeFrom.Text = "00:00";
                txtDateTimeTo.Text = "23:59";
            }
            else
            {
                txtDateTimeFrom.Text = "12:00 AM";
                txtDateTimeTo.Text = "11:59 PM";
            }

        }
        /// <summary>
        /// Fills the group header and the two picker labels with text looked up by numeric key
        /// through clsFuncs.PopulateMultilangual.
        /// </summary>
        protected void PopulateMultilingual()
        {
            tblDateRange.Header = AppLib.lib.clsFuncs.PopulateMultilangual(186);
            tblStartDate.Content = AppLib.lib.clsFuncs.PopulateMultilangual(187);
            tblEndDate.Content = AppLib.lib.clsFuncs.PopulateMultilangual(188);
        }
        /// <summary>
        /// Runs after either picker changes. name is "datStart" or "datEnd" and says which one was
        /// edited. It works out the from/to dates of each preset range, selects the combo entry
        /// whose range equals the pickers exactly, then enforces the report's maximum span by
        /// moving the other picker.
        /// </summary>
        protected void LoadSelectedDateComboBox(string name)
        {
            if (Load_Interface_IsRunning == true)
                return;

            DevExpress.Xpf.Editors.ComboBoxEdit obj = this.cboDate;

            DateTime dateFrom_ThisCal_Year, dateTo_ThisCal_Year, dateFrom_LastCalend_Qtr, dateTo_LastCalend_Qtr, dateFrom_ThisCalend_Qtr, dateTo_ThisCalend_Qtr, dateFrom_ThisWk, dateTo_ThisWk, dateFrom_LastWk, dateTo_LastWk;
            // Placeholders only. Each is overwritten below through the ref arguments of
            // GetDateSelection_kw.
            dateFrom_ThisCal_Year = dateTo_ThisCal_Year = dateFrom_LastCalend_Qtr = dateTo_LastCalend_Qtr = dateFrom_ThisCalend_Qtr = dateTo_ThisCalend_Qtr = dateFrom_ThisWk = dateTo_ThisWk = dateFrom_LastWk = dateTo_LastWk = DateTime.Now;


            DateTime dateFrom_Today, dateTo_Today, dateFrom_ThisMonth, dateTo_ThisMonth, dateFrom_LastMonth, dateTo_LastMonth;
            dateFrom_Today = dateTo_Today = dateFrom_ThisMonth = dateTo_ThisMonth = dateFrom_LastMonth = dateTo_LastMonth = DateTime.Now;

            // Today's range runs from midnight to midnight of the current date, so it only matches
            // when both pickers hold today with no time part.
            dateFrom_Today = DateTime.Today;
            dateTo_Today = DateTime.Today;

            // Each call writes the from/to pair for one preset through its ref arguments. These
            // pairs are used only for the matching below.
            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisWeek, ref dateFrom_ThisWk, ref dateTo_ThisWk);
            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisMonth, ref dateFrom_ThisMonth, ref dateTo_ThisMonth);
            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastMonth, ref dateFrom_LastMonth, ref dateTo_LastMonth);

            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisQuarter, ref dateFrom_ThisCalend_Qtr, ref dateTo_ThisCalend_Qtr);
            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastQuarter, ref dateFrom_LastCalend_Qtr, ref dateTo_LastCalend_Qtr);

            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisYear, ref dateFrom_ThisCal_Year, ref dateTo_ThisCal_Year);

            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastWeek, ref dateFrom_LastWk, ref dateTo_LastWk);

            // Get Current Selected Date
            DateTime dtStart = new DateTime();
            DateTime dtEnd = new DateTime();

            // Snapshots of both pickers taken once. The matching and the span limits are computed
            // from these, although most report cases read the pickers again.
            dtStart = datStart.DateTime;
            dtEnd = datEnd.DateTime;

            // Exact equality on both ends picks the entry. Tests run in this order and the first
            // match wins; a range matching no preset selects index 0, which
            // ApplyDateComboBoxSelection treats as no preset. The numbers 1 to 8 assume the combo
            // lists the presets in this order.
            if ((dateFrom_Today == dtStart && dateTo_Today == dtEnd)) 
                obj.SelectedIndex = 1;
            else if (dateFrom_ThisMonth == dtStart && dateTo_ThisMonth == dtEnd)
                obj.SelectedIndex = 2;
            else if (dateFrom_ThisWk == dtStart && dateTo_ThisWk == dtEnd)
                obj.SelectedIndex = 3;
            else if (dateFrom_LastWk == dtStart && dateTo_LastWk == dtEnd)
                obj.SelectedIndex = 4;
            else if (dateFrom_LastMonth == dtStart && dateTo_LastMonth == dtEnd)
                obj.SelectedIndex = 5;
            else if (dateFrom_ThisCalend_Qtr == dtStart && dateTo_ThisCalend_Qtr == dtEnd)
                obj.SelectedIndex = 6;
            else if (dateFrom_LastCalend_Qtr == dtStart && dateTo_LastCalend_Qtr == dtEnd)
                obj.SelectedIndex = 7;
            else if (dateFrom_ThisCal_Year == dtStart && dateTo_ThisCal_Year == dtEnd)
                obj.SelectedIndex = 8;
            else
                obj.SelectedIndex = 0;

            DateTime date1_12Months, date2_6Months, dateFrom_diff_12Months, dateFrom_diff_6Months;
            date1_12Months = date2_6Months = dateFrom_diff_12Months = dateFrom_diff_6Months = new DateTime();

            // Forward limits: the last day of a 12-month and a 6-month span starting at dtStart.
            // For example, a start of 15 March gives 14 March of the next year and 14 September.
            date1_12Months = dtStart.AddMonths(12);
            date1_12Months = date1_12Months.AddDays(-1);

            date2_6Months = dtStart.AddMonths(6);
            date2_6Months = date2_6Months.AddDays(-1);

            // Both picker paths fill the backward limits. For any other name they keep the
            // default DateTime value.
            if (name.Equals("datEnd") || name.Equals("datStart"))
            {
                // Backward limits: the first day of a 12-month and a 6-month span ending at dtEnd.
                // For example, an end of 15 June gives 16 June and 16 December, both of the
                // previous year.
                dateFrom_diff_12Months = dtEnd.AddMonths(-12);
                dateFrom_diff_12Months = dateFrom_diff_12Months.AddDays(1);

                dateFrom_diff_6Months = dtEnd.AddMonths(-6);
                dateFrom_diff_6Months = dateFrom_diff_6Months.AddDays(1);
            }


            // Check Report Type
            if (!ReportType.Equals(string.Empty))
            {
                // ACCESSLOGRPT and ALARMCASEREPORT are held to 6 months and the other listed types
                // to 12. A type not listed here gets no span check, only the preset matching
                // above.
                switch (ReportType)
                {
                    case "INCIDENTUSELOGRPT":
                        {
                            if (name.Equals("datStart"))
                            {
                                // When the start moves earlier than a year before the end, the end
                                // is pulled back instead of the start being refused. For example,
                                // with an end of 15 June and a new start of 1 March of the
                                // previous year, the start falls before 16 June of that year, so
                                // the end becomes the last day of February.
                                if (datStart.DateTime < dateFrom_diff_12Months)   // Year Range
                                    datEnd.DisplayDate(date1_12Months);
                                else
                                {
                                    // When the start is within the span but after the end, the end
                                    // is moved onto the start, giving a one-day range.
                                    if (datStart.DateTime > datEnd.DateTime)
                                        datEnd.DisplayDate(datStart.DateTime);
                                }

                            }

                            if (name.Equals("datEnd"))
                            {
                                // When the end moves past a year after the start, the start is
                                // pushed forward to the first day of the 12-month span ending at
                                // the new end. Otherwise, an end before the start pulls the start
                                // back onto it.
                                if (datEnd.DateTime > date1_12Months)
                                    datStart.DisplayDate(dateFrom_diff_12Months);
                                else if (datEnd.DateTime < datStart.DateTime)
                                    datStart.DisplayDate(datEnd.DateTime);
                            }
                            break;
                        }
                    // Same rule and 12-month limits as INCIDENTUSELOGRPT.
                    case "BROADCASTREPORT":
                        {
                            if (name.Equals("datStart"))
                            {
                                if (datStart.DateTime < dateFrom_diff_12Months)   // Year Range
                                    datEnd.DisplayDate(date1_12Months);
                                else
                                {
                                    if (datStart.DateTime > datEnd.DateTime)
                                        datEnd.DisplayDate(datStart.DateTime);
                                }

                            }

                            if (name.Equals("datEnd"))
                            {
                                if (datEnd.DateTime > date1_12Months)
                                    datStart.DisplayDate(dateFrom_diff_12Months);
                                else if (datEnd.DateTime < datStart.DateTime)
                                    datStart.DisplayDate(datEnd.DateTime);
                            }
                            break;
                        }

                    // Same rule and 12-month limits as INCIDENTUSELOGRPT.
                    case "SERVICELOGRPT":
                        {
                            if (name.Equals("datStart"))
                            {
                                if (datStart.DateTime < dateFrom_diff_12Months)   // Year Range
                                    datEnd.DisplayDate(date1_12Months);
                                else
                                {
                                    if (datStart.DateTime > datEnd.DateTime)
                                        datEnd.DisplayDate(datStart.DateTime);
                                }

                            }

                            if (name.Equals("datEnd"))
                            {
                                if (datEnd.DateTime > date1_12Months)
                                    datStart.DisplayDate(dateFrom_diff_12Months);
                                else if (datEnd.DateTime < datStart.DateTime)
                                    datStart.DisplayDate(datEnd.DateTime);
                            }
                            break;
                        }

                    // Same rule and 12-month limits as INCIDENTUSELOGRPT.
                    case "INCIDENTMULTILOGSRPT":
                        {

                            if (name.Equals("datStart"))
                            {
                                if (datStart.DateTime < dateFrom_diff_12Months)   // Year Range
                                    datEnd.DisplayDate(date1_12Months);
                                else
                                {
                                    if (datStart.DateTime > datEnd.DateTime)
                                        datEnd.DisplayDate(datStart.DateTime);
                                }

                            }

                            if (name.Equals("datEnd"))
                            {
                                if (datEnd.DateTime > date1_12Months)
                                    datStart.DisplayDate(dateFrom_diff_12Months);
                                else if (datEnd.DateTime < datStart.DateTime)
                                    datStart.DisplayDate(datEnd.DateTime);
                            }
                            break;
                        }

                    // Same shape as the 12-month cases, but using the 6-month limits. For example,
                    // with an end of 15 June, a start before 16 December of the previous year
                    // moves the end to 6 months after that start, less a day.
                    case "ACCESSLOGRPT":
                        {
                            if (name.Equals("datStart"))
                            {
                                if (datStart.DateTime < dateFrom_diff_6Months)
                                    datEnd.DisplayDate(date2_6Months);
                                else
                                {
                                    if (datStart.DateTime > datEnd.DateTime)
                                        datEnd.DisplayDate(datStart.DateTime);
                                }

                            }

                            if (name.Equals("datEnd"))
                            {
                                if (datEnd.DateTime > date2_6Months)
                                    datStart.DisplayDate(dateFrom_diff_6Months);
                                else if (datEnd.DateTime < datStart.DateTime)
                                    datStart.DisplayDate(datEnd.DateTime);
                            }
                            break;
                        }
                    // Same 6-month rule as ACCESSLOGRPT.
                    case "ALARMCASEREPORT":
                        {
                            if (name.Equals("datStart"))
                            {
                                if (datStart.DateTime < dateFrom_diff_6Months)
                                {
                                    datEnd.DisplayDate(date2_6Months);
                                }
                                else
                                {
                                    if (datStart.DateTime > datEnd.DateTime)
                                        datEnd.DisplayDate(datStart.DateTime);
                                }

                            }

                            if (name.Equals("datEnd"))
                            {
                                if (datEnd.DateTime > date2_6Months)
                                    datStart.DisplayDate(dateFrom_diff_6Months);
                                else if (datEnd.DateTime < datStart.DateTime)
                                    datStart.DisplayDate(datEnd.DateTime);
                            }
                            break;
                        }

                    // Same rule and 12-month limits as INCIDENTUSELOGRPT.
                    case "CASEFINALMENUSELENTRY":
                        {

                            if (name.Equals("datStart"))
                            {
                                if (datStart.DateTime < dateFrom_diff_12Months)   // Year Range
                                    datEnd.DisplayDate(date1_12Months);
                                else
                                {
                                    if (datStart.DateTime > datEnd.DateTime)
                                        datEnd.DisplayDate(datStart.DateTime);
                                }

                            }

                            if (name.Equals("datEnd"))
                            {
                                if (datEnd.DateTime > date1_12Months)
                                    datStart.DisplayDate(dateFrom_diff_12Months);
                                else if (datEnd.DateTime < datStart.DateTime)
                                    datStart.DisplayDate(datEnd.DateTime);
                            }
                            break;
                        }
                    // These two types keep the 12-month rule but compare the dtStart and dtEnd
                    // snapshots taken at entry instead of re-reading the pickers.
                    case "CASEFINALMSDETAILAGENTSALEPAYINAMT":
                    case "CASEFINALMSDETAILAGENTSALEPAYINFCOMMEXT":
                        {
                            if (name.Equals("datStart"))
                            {

                                if (dtStart < dateFrom_diff_12Months)   // Year Range
                                {
                                    datEnd.DisplayDate(date1_12Months);

                                }
                                else
                                {
                                    if (dateFrom_diff_12Months != new DateTime() && dtStart > dtEnd)
                                        datEnd.DisplayDate(dtStart);
                                }

                            }


                            if (name.Equals("datEnd"))
                            {
                                if (dtEnd > date1_12Months)
                                    datStart.DisplayDate(dateFrom_diff_12Months);
                                else if (dtEnd < dtStart)
                                    datStart.DisplayDate(dtEnd);
                            }

                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Rebuilds cboDate's preset items through Function.ComboBoxEdit_Selection_Date, handing it
        /// a new empty list each time.
        /// </summary>
        protected void LoadDateComboBox()
        {
            List<SelectionDateClass> sc = new List<SelectionDateClass>();
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(sc, cboDate);
        }
        /// <summary>
        /// Records the chosen index, then applies the preset with Load_Interface_IsRunning raised
        /// so the picker edits it causes skip LoadSelectedDateComboBox. The flag is cleared
        /// afterwards, so later picker edits are handled again.
        /// </summary>
        private void cboDate_SelectionChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            ComboBoxEditDate_SelectedIndex = this.cboDate.SelectedIndex;
            Load_Interface_IsRunning = true;
            ApplyDateComboBoxSelection();
            Load_Interface_IsRunning = false;
        }
        /// <summary>
        /// Index 0 leaves the pickers untouched. Otherwise the preset is chosen by the item's
        /// display text, not its index, and both pickers are set from the range that text yields.
        /// </summary>
        private void ApplyDateComboBoxSelection()
        {
            DevExpress.Xpf.Editors.ComboBoxEdit obj = this.cboDate;

            DateTime dateFrom = DateTime.Now;
            DateTime dateTo = DateTime.Now;

            DayOfWeek firstDayOfWeek = AppLib.IngressLib.SystemSettings.FirstDayOfWeek;

            if (obj.SelectedIndex != 0)
            {
                switch (obj.EditValue.ToString())
                {
                    case "Today":
                        {
                            // Passes DateTime.Now, with its time of day, rather than the midnight
                            // value that LoadSelectedDateComboBox compares against for its Today
                            // entry.
                            dateFrom = DateTime.Now;
                            dateTo = DateTime.Now;
                            break;
                        }
                    case "This Calendar Month":
                        {
                            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisMonth, ref dateFrom, ref dateTo);
                            break;
                        }

                    case "Last Calendar Month":
                        {
                            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastMonth, ref dateFrom, ref dateTo);
                            break;
                        }
                    case "This Calendar Quarter":
                        {
                            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisQuarter, ref dateFrom, ref dateTo);
                            break;
                        }
                    case "This Calendar Week":
                        {
                            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisWeek, ref dateFrom, ref dateTo);
                            break;
                        }
                    case "Last Calendar Week":
                        {
                            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastWeek, ref dateFrom, ref dateTo);
                            break;
                        }
                    case "Last Calendar Quarter":
                        {
                            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastQuarter, ref dateFrom, ref dateTo);
                            break;
                        }
                    case "This Calendar Year":
                        {
                            AppLib.Data.Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisYear, ref dateFrom, ref dateTo);
                            break;
                        }

                }

                // Text that matches no case leaves both values at DateTime.Now, so both pickers
                // are set to the current moment.
                datStart.DisplayDate(dateFrom);
                datEnd.DisplayDate(dateTo);

            }
        }
        private void DatStart_DtControl_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Tells LoadSelectedDateComboBox that the start was edited, which selects the branches
            // that may move the end picker.
            string str = "datStart";
            // Process
            LoadSelectedDateComboBox(str);
        }
        private void DatEnd_DtControl_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Tells LoadSelectedDateComboBox that the end was edited, which selects the branches
            // that may move the start picker.
            string str = "datEnd";

            // Process
            LoadSelectedDateComboBox(str);
        }
        /// <summary>
        /// Combines the start picker's date with the hour and minute from txtDateTimeFrom, with
        /// seconds set to 0. The text passes through clsFuncs.ProcessDateTimeFormat and is split on
        /// ':'. If that yields "08:30", a start of 5 March gives 08:30:00 on 5 March. An empty
        /// result returns the picker value unchanged. Any exception, such as a missing ':' leaving
        /// sHM[1] out of range, also falls back to the picker value.
        /// </summary>
        public DateTime DateFrom_DateTime
        {
            get
            {
                try
                {

                    DateTime dt = datStart.DateTime;
                    String s1 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(this.txtDateTimeFrom.Text.Trim(), true);
                    if (!String.IsNullOrEmpty(s1))
                    {
                        String[] sHM = s1.Split(':');
                        return new DateTime(dt.Year, dt.Month, dt.Day, AppLib.lib.clsCommon.ToInt(sHM[0]), AppLib.lib.clsCommon.ToInt(sHM[1]), 0);
                    }
                    else
                        return dt;
                }
                catch 
                {
                    return datStart.DateTime;
                }
            }
        }
        /// <summary>
        /// Mirror of DateFrom_DateTime for the end picker and txtDateTimeTo, but with seconds set
        /// to 59. An end time of "23:59" therefore covers the whole last minute of the day.
        /// </summary>
        public DateTime DateTo_DateTime
        {
            get
            {
                try
                {

                    DateTime dt = datEnd.DateTime;
                    String s1 = AppLib.lib.clsFuncs.ProcessDateTimeFormat(this.txtDateTimeTo.Text.Trim(), true);
                    if (!String.IsNullOrEmpty(s1))
                    {
                        String[] sHM = s1.Split(':');
                        return new DateTime(dt.Year, dt.Month, dt.Day, AppLib.lib.clsCommon.ToInt(sHM[0]), AppLib.lib.clsCommon.ToInt(sHM[1]), 59);
                    }
                    else
                        return dt;
                }
                catch 
                {
                    return datEnd.DateTime;
                }
            }
        }
        /// <summary>
        /// Returns the index stored by cboDate_SelectionChanged, not the combo's current
        /// SelectedIndex.
        /// </summary>
        public int GetCboDateSelectedIndex()
        {
            return ComboBoxEditDate_SelectedIndex;
        }
        /// <summary>
        /// Chooses the span rule in LoadSelectedDateComboBox, which matches it by exact,
        /// case-sensitive string and calls Equals on it, so it is expected to be non-null. An empty
        /// value turns the span check off.
        /// </summary>
        public string ReportType
        {
            get { return strReportType; }
            set { strReportType = value; }
        }
    }
}
