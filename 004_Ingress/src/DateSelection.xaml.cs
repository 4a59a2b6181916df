/*
 * Keeps a start/end date pair and a preset-range combo box in step, so a report screen can read
 * its date range from one control. Picking a preset in cboDate computes that preset's range and
 * pushes it into datStart and datEnd while _selection_change is set. Editing either date runs
 * LoadSelectedDateComboBox, which re-selects the preset matching the new range (or index 0) and,
 * for the listed ReportType values, moves the other date to keep the range within twelve months
 * (six for two of them) and in order. The _selection_change flag is the shared state that keeps
 * these two paths from feeding into each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Editors;
using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data.model;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for DateSelection.xaml
    /// </summary>
    public partial class DateSelection : UserControl
    {
        /// <summary>
        /// Preset index recorded when the combo's edit value changes; written only in
        /// cboDate_EditValueChanged and returned by GetCboDateSelectedIndex.
        /// </summary>
        private int _index;
        /// <summary>
        /// True only while cboDate_EditValueChanged is writing a preset range into the date
        /// editors; LoadSelectedDateComboBox returns at once while it is set.
        /// </summary>
        private bool _selection_change;

        /// <summary>
        /// Text forms of the two dates, taken from the editors' DisplayDateTime.
        /// </summary>
        public string StartDate_String { get { return this.datStart.DisplayDateTime; } }

        public string EndDate_String { get { return this.datEnd.DisplayDateTime; } }

        /// <summary>
        /// Date values of the two editors, read live on each access.
        /// </summary>
        public DateTime DateFrom_DateTime
        {
            get
            {
                return this.datStart.DateTime;
            }
        }
        public DateTime DateTo_DateTime
        {
            get
            {
                return this.datEnd.DateTime;
            }
        }

        /// <summary>
        /// Gives the last preset index the user chose in the combo, starting at 0 after
        /// construction.
        /// </summary>
        public int GetCboDateSelectedIndex()
        {
            return this._index;
        }

        /// <summary>
        /// Names the report this control serves; LoadSelectedDateComboBox compares it by exact,
        /// case-sensitive string to pick a range limit, and any other value gets no limit.
        /// </summary>
        private string _reportType;

        public string ReportType
        {
            get
            {
                return this._reportType;
            }
            set
            {
                this._reportType = value;
            }
        }

        /// <summary>
        /// Order matters: labels are filled before the language code is stored, both editors are
        /// set to today and the combo is loaded before the two EditValueChanged handlers are
        /// attached, so setup does not run LoadSelectedDateComboBox through these handlers.
        /// </summary>
        public DateSelection()
        {
            this._index = 0;
            this._selection_change = false;
            // Empty until the labels are first populated, so the stored code always matches the
            // language the labels were built in.
            this._language = "";

            InitializeComponent();
            PopulateMultilingual();
            this._language = SystemSettings.LanguageCode;

            this.datStart.DisplayDate_Today();
            this.datEnd.DisplayDate_Today();
            LoadDateComboBox();
            // Set to an empty string rather than left null, because LoadSelectedDateComboBox calls
            // Equals on it and a null value would throw there.
            this.ReportType = "";

            // Both handlers hang off the inner textEdit1 of each editor, so any edit of either
            // date reaches LoadSelectedDateComboBox with the editor's name.
            this.datStart.textEdit1.EditValueChanged += new EditValueChangedEventHandler(this.datStart_Changed);
            this.datEnd.textEdit1.EditValueChanged += new EditValueChangedEventHandler(this.datEnd_Changed);
        }
        /// <summary>
        /// Language code the labels and combo items were last built for.
        /// </summary>
        private string _language;

        /// <summary>
        /// Rebuilds the labels and combo items only when SystemSettings.LanguageCode differs from
        /// the code stored at the last build; calling it again with the same language does nothing.
        /// </summary>
        public void init()
        {
            if (this._language != SystemSettings.LanguageCode)
            {
                PopulateMultilingual();
                LoadDateComboBox();
                this._language = SystemSettings.LanguageCode;
            }
        }

        /// <summary>
        /// Fills the range group header and the two date captions from
        /// clsFuncs.PopulateMultilangual using fixed resource keys.
        /// </summary>
        protected void PopulateMultilingual()
        {
            this.tblDateRange.Header = clsFuncs.PopulateMultilangual("pnlDateRange");
            this.tblStartDate.Content = clsFuncs.PopulateMultilangual("tblStartDate");
            this.tblEndDate.Content = clsFuncs.PopulateMultilangual("tblEndDate");
        }

        /// <summary>
        /// Runs after a user edit of one date (name is "datStart" or "datEnd"): it matches the new
        /// range against every preset to choose the combo index, then applies the report's range
        /// limit by moving the other date.
        /// </summary>
        protected void LoadSelectedDateComboBox(string name)
        {
            // Skips all work while a preset is being applied, so the preset's own writes to the
            // editors do not re-select the combo or re-clamp the range.
            if (this._selection_change)
                return;

            DateTime toDay = DateTime.Now;
            {
                DateTime date0 = toDay;
                DateTime date1 = toDay;
                DateTime date2 = toDay;
                DateTime date3 = toDay;
                DateTime date4 = toDay;
                DateTime date5 = toDay;
                DateTime date6 = toDay;
                DateTime date8 = toDay;
                DateTime date9 = toDay;
                DateTime date10 = toDay;
                DateTime date11 = toDay;
                DateTime date12 = toDay;
                DateTime date14 = toDay;
                DateTime date15 = toDay;
                DateTime date16 = toDay;
                DateTime date17 = toDay;

                // date0 and date1 form the "today" range, both at midnight of the current day; the
                // other pairs are filled by Function.GetDateSelection_kw as start/end of each
                // preset.
                date0 = DateTime.Today;
                date1 = DateTime.Today;
                // Each call writes one preset's bounds into its ref pair, replacing the
                // DateTime.Now values the variables held.
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisWeek, ref date2, ref date8);
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastWeek, ref date3, ref date9);
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisMonth, ref date4, ref date10);
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastMonth, ref date5, ref date11);
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisYear, ref date6, ref date12);
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.EverythingButToday, ref date14, ref date15);
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.Everything, ref date16, ref date17);

                DateTime selectionStart;
                DateTime selectionEnd;

                selectionStart = default(DateTime);
                selectionEnd = default(DateTime);

                // The comparisons below use exact DateTime equality, so a range only counts as a
                // preset when both editor values equal that preset's bounds to the tick.
                selectionStart = this.datStart.DateTime;
                selectionEnd = this.datEnd.DateTime;
                // Preset pairs map to indexes as: today 1, ThisWeek 2, ThisMonth 3, LastMonth 4,
                // LastWeek 5, ThisYear 6, EverythingButToday 7, Everything 8; any other range
                // selects 0.
                if (selectionStart == date0 && selectionEnd == date1)
                    this.cboDate.SelectedIndex = 1;
                else if (selectionStart == date2 && selectionEnd == date8)
                    this.cboDate.SelectedIndex = 2;
                else if (selectionStart == date4 && selectionEnd == date10)
                    this.cboDate.SelectedIndex = 3;
                else if (selectionStart == date5 && selectionEnd == date11)
                    this.cboDate.SelectedIndex = 4;
                else if (selectionStart == date3 && selectionEnd == date9)
                    this.cboDate.SelectedIndex = 5;
                else if (selectionStart == date6 && selectionEnd == date12)
                    this.cboDate.SelectedIndex = 6;
                else if (selectionStart == date14 && selectionEnd == date15)
                    this.cboDate.SelectedIndex = 7;
                else if (selectionStart == date16 && selectionEnd == date17)
                    this.cboDate.SelectedIndex = 8;
                else
                    this.cboDate.SelectedIndex = 0;


                // Limits derived from the current range: start_target is start plus 12 months less
                // a day, start_target2 is start plus 6 months less a day, start_target1 and
                // start_target3 are end minus 12 or 6 months plus a day.
                DateTime start_target = default(DateTime);
                DateTime start_target1 = default(DateTime);
                DateTime start_target2 = default(DateTime);
                DateTime start_target3 = default(DateTime);

                // Worked example: a start on the 15th of a month gives start_target on the 14th of
                // that month one year later, so start through start_target spans exactly twelve
                // months.
                start_target = selectionStart.AddMonths(12);
                start_target = start_target.AddDays(-1);
                start_target2 = selectionStart.AddMonths(6);
                start_target2 = start_target2.AddDays(-1);
                // The end-based limits are set only for the two known editor names; for any other
                // name they stay default(DateTime), which also makes the StudentsLateReport check
                // below fail.
                if (name.Equals("datStart") || name.Equals("datEnd"))
                {
                    // Worked example: an end on the 10th of a month gives start_target1 on the
                    // 11th of that month one year earlier.
                    start_target1 = selectionEnd.AddMonths(-12);
                    start_target1 = start_target1.AddDays(1);
                    start_target3 = selectionEnd.AddMonths(-6);
                    start_target3 = start_target3.AddDays(1);
                }

                // Each report branch below applies the same pattern with either the 12-month or
                // the 6-month limits: an edit that stretches the range past the limit moves the
                // other date to the limit, and an edit that puts start after end moves the other
                // date to match.
                if (ReportType.Equals("JobFunctionTimeReport"))
                {
                    switch (name)
                    {
                        // Start moved earlier than twelve months before the end: the end is pulled
                        // back to twelve months after the new start; otherwise a start past the
                        // end drags the end up to it.
                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        // End moved past twelve months after the start: the start is pushed to
                        // twelve months before the new end; otherwise an end before the start
                        // drags the start down to it.
                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);
                            break;
                    }
                }
                else if (ReportType.Equals("GroupAttendanceReport"))
                {
                    switch (name)
                    {
                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);
                            break;
                    }
                }
                else if (ReportType.Equals("activityReport"))
                {
                    switch (name)
                    {

                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);

                            break;
                    }
                }
                else if (ReportType.Equals("eventsInPeriodRport"))
                {
                    switch (name)
                    {

                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);

                            break;
                    }
                }
                else if (ReportType.Equals("presenceReport"))
                {
                    switch (name)
                    {

                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);

                            break;
                    }
                }
                else if (ReportType.Equals("absenceReport"))
                {
                    switch (name)
                    {

                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);

                            break;
                    }
                }
                else if (ReportType.Equals("attendeeReport"))
                {
                    // attendeeReport uses the 6-month limits start_target2 and start_target3 in
                    // place of the 12-month ones.
                    switch (name)
                    {

                        case "datStart":
                            if (this.datStart.DateTime < start_target3)
                                this.datEnd.DisplayDate(start_target2);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target2)
                                this.datStart.DisplayDate(start_target3);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);

                            break;
                    }
                }
                else if (ReportType.Equals("RoleChangeReport"))
                {
                    switch (name)
                    {

                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);

                            break;
                    }
                }
                else if (ReportType.Equals("CollegeEvaluationReport"))
                {
                    switch (name)
                    {

                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);

                            break;
                    }
                }
                else if (ReportType.Equals("generalDailyAndMonthReport"))
                {
                    // generalDailyAndMonthReport also uses the 6-month limits.
                    switch (name)
                    {
                        case "datStart":

                            if (this.datStart.DateTime < start_target3)
                                this.datEnd.DisplayDate(start_target2);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":

                            if (this.datEnd.DateTime > start_target2)
                                this.datStart.DisplayDate(start_target3);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);
                            break;
                    }

                }
                else if (ReportType.Equals("reportContEventDailyAttendees"))
                {
                    switch (name)
                    {
                        case "datStart":
                            if (this.datStart.DateTime < start_target1)
                                this.datEnd.DisplayDate(start_target);
                            else if (this.datStart.DateTime > this.datEnd.DateTime)
                                this.datEnd.DisplayDate(this.datStart.DateTime);
                            break;

                        case "datEnd":
                            if (this.datEnd.DateTime > start_target)
                                this.datStart.DisplayDate(start_target1);
                            else if (this.datEnd.DateTime < this.datStart.DateTime)
                                this.datStart.DisplayDate(this.datEnd.DateTime);
                            break;
                    }
                }
                else if (ReportType.Equals("StudentsLateReport"))
                {
                    // Unlike the other branches, this one compares the start and end captured
                    // before any adjustment rather than re-reading the editors.
                    switch (name)
                    {
                        case "datStart":
                            {
                                if (selectionStart < start_target1)
                                    this.datEnd.DisplayDate(start_target);
                                else if (start_target1 != default(DateTime))
                                {
                                    // Reached only when start_target1 was computed, that is for
                                    // the "datStart" name; a start past the end then sets the end
                                    // to the start.
                                    if (selectionStart > selectionEnd)
                                        this.datEnd.DisplayDate(selectionStart);
                                }
                            }
                            break;

                        case "datEnd":
                            {
                                // Same 12-month rule for an end edit, using the captured end and
                                // start values.
                                if (selectionEnd > start_target)
                                    this.datStart.DisplayDate(start_target1);
                                else if (selectionEnd < selectionStart)
                                    this.datStart.DisplayDate(selectionEnd);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hands a new empty list and cboDate to Function.ComboBoxEdit_Selection_Date; it runs at
        /// construction and again from init when the language changes.
        /// </summary>
        protected void LoadDateComboBox()
        {
            List<SelectionDateClass> all_selection = new List<SelectionDateClass>();
            Function.ComboBoxEdit_Selection_Date(all_selection, this.cboDate);
        }

        /// <summary>
        /// Turns the combo's chosen label into a start/end pair and shows it in both editors; index
        /// 0 leaves the current dates untouched.
        /// </summary>
        private void cboDate_SelectedIndexChanged()
        {
            DateTime start = DateTime.Now;
            DateTime end = DateTime.Now;
            // Read from SystemSettings but not used in the range calculation below.
            DayOfWeek day_of_week = SystemSettings.FirstDayOfWeek;

            if (this.cboDate.SelectedIndex != 0)
            {
                // Matches on the displayed label, each preset accepting its English text or its
                // paired Persian text, so the labels produced for either language must equal these
                // strings exactly.
                switch (this.cboDate.EditValue.ToString())
                {
                    // "None", "Today" and any unmatched label all set both dates to the current
                    // moment.
                    case "None":
                    case "هیچکدام":
                        start = DateTime.Now;
                        end = DateTime.Now;
                        break;
                    case "Today":
                    case "امروز":
                        start = DateTime.Now;
                        end = DateTime.Now;
                        break;
                    case "This week":
                    case "هفته جاری":
                        Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisWeek, ref start, ref end);
                        break;
                    case "Last Week":
                    case "هفته گذشته":
                        Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastWeek, ref start, ref end);
                        break;
                    case "This month":
                    case "ماه جاری":
                        Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisMonth, ref start, ref end);
                        break;
                    // "Last 30 days" is computed with the LastMonth selection and "Last 365 days"
                    // with ThisYear.
                    case "Last 30 days":
                    case "۳۰ روز گذشته":
                        Function.GetDateSelection_kw(AppLib.Data.DateSelection.LastMonth, ref start, ref end);
                        break;
                    case "Last 365 days":
                    case "سال گذشته":
                        Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisYear, ref start, ref end);
                        break;
                    case "Everything but today":
                    case "همه به جز امروز":
                        Function.GetDateSelection_kw(AppLib.Data.DateSelection.EverythingButToday, ref start, ref end);
                        break;
                    case "Everything":
                    case "همه":
                        Function.GetDateSelection_kw(AppLib.Data.DateSelection.Everything, ref start, ref end);
                        break;
                    default:
                        start = DateTime.Now;
                        end = DateTime.Now;
                        break;
                }

                // Both editors are written here while _selection_change is true, so their change
                // handlers return without re-selecting the combo.
                this.datStart.DisplayDate(start);
                this.datEnd.DisplayDate(end);
            }
        }

        /// <summary>
        /// Records the chosen index, then raises _selection_change around the range update so the
        /// editor handlers ignore the writes it causes; the flag is cleared afterwards so later
        /// user edits are handled again.
        /// </summary>
        private void cboDate_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            this._index = this.cboDate.SelectedIndex;
            this._selection_change = true;
            cboDate_SelectedIndexChanged();
            this._selection_change = false;
        }

        /// <summary>
        /// Tags the edit with the editor's name so LoadSelectedDateComboBox knows which date the
        /// user moved and which one to adjust.
        /// </summary>
        private void datStart_Changed(object sender, EditValueChangedEventArgs e)
        {
            string name = "datStart";
            LoadSelectedDateComboBox(name);
        }

        /// <summary>
        /// Same for the end editor, passing "datEnd".
        /// </summary>
        private void datEnd_Changed(object sender, EditValueChangedEventArgs e)
        {
            string name = "datEnd";
            LoadSelectedDateComboBox(name);
        }
    }
}
