using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Editors;
using AppLib.lib;
using TimeController = Ingress.Door.TimeController;

namespace Ingress.Access
{
    /// <summary>
    /// Members of pnlTime whose pieces are lost: its constructor, its state, and the helpers that
    /// load a time set's windows into the day boxes, copy one day to another and count the days.
    /// </summary>
    public partial class pnlTime
    {
        static readonly string[] DayNames = { "Sun", "Mon", "Tue", "Wed", "Thur", "Fri", "Sat" };

        int lstrTSID;
        bool isEditing;
        int lastDayIndex;
        int lastEditedGroup;
        bool formLoaded, suppressEvents, Is_Blocked, isLoading, skipInitialChange;
        bool skippedGroup1, skippedGroup6, skippedGroup3, skippedGroup5, skippedGroup2, skippedGroup4;
        string status = string.Empty;
        string strMethodName = "InsertTimeZoneIntoTimeSet";
        string sName_old = string.Empty, sDesc_old = string.Empty, sTimeSetName = string.Empty;
        string clsLanguage, clsFirstDayOfWeek;
        string oldtimezone1 = string.Empty, oldtimezone2 = string.Empty, oldtimezone3 = string.Empty;
        int oldflag1, oldflag2, oldflag3;
        string sunTimeRange = string.Empty, monTimeRange = string.Empty, tueTimeRange = string.Empty, wedTimeRange = string.Empty,
            thuTimeRange = string.Empty, friTimeRange = string.Empty, satTimeRange = string.Empty;
        string sLogAction = "TimeSet";
        List<string> verifyTypes = new List<string>();
        readonly SelectNextList selectNextList = new SelectNextList();

        /// <summary>True when times are shown on the 24-hour clock.</summary>
        bool is24H => AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24;

        public pnlTime()
        {
            InitializeComponent();
            Loaded += (s, e) => formLoaded = true;
        }

        T Part<T>(string name) where T : class
        {
            return FindName(name) as T;
        }

        /// <summary>Switches the panel between editing (true) and reading (false).</summary>
        void ReadOnlyContainer(bool isEditable)
        {
            DisableTimes(isEditable);
            txtName.IsReadOnly = txtDesc.IsReadOnly = !isEditable;
            btnApply.Visibility = btnCancel.Visibility = isEditable ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>The time set buttons follow the user's rights.</summary>
        void UpdateAccessLevel()
        {
            btnApply.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.EditTimeset;
        }

        /// <summary>Makes the tab of a day (1 to 7; 0 is the week) usable.</summary>
        void Tab_Header_Activate(int tab)
        {
            if (tab >= 0 && tab < dXTabControl1.Items.Count && dXTabControl1.Items[tab] is UIElement item)
                item.IsEnabled = true;
        }

        /// <summary>Copies one day's windows (1 to 7) to another.</summary>
        void CopyDayTimes(int sourceDay, int targetDay)
        {
            Depenedency_Copy(targetDay, sourceDay);
        }

        /// <summary>How many days have the given window (2 or 3) ticked.</summary>
        int GetCheckedCount(int window)
        {
            int count = 0;
            foreach (string day in DayNames)
            {
                if (Part<CheckEdit>("chk" + day + "Time" + window)?.IsChecked == true)
                    count++;
            }
            return count;
        }

        /// <summary>How many days a stored flags string marks as ticked (as GetCheckedCount counts them on screen).</summary>
        static int CountCheckedFlags(string flags)
        {
            int count = 0;
            string ticked = StringTable.Get(1874774);
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags.Substring(i, 1) == ticked)
                    count++;
            }
            return count;
        }

        /// <summary>Ticks (or clears) window 2 or 3 of a day (1 to 7) in both sets of boxes.</summary>
        void SetDayTimeZoneChecked(int day, int window, bool isChecked)
        {
            if (day < 1 || day > 7 || window < 2 || window > 3)
                return;
            CheckEdit dayBox = Part<CheckEdit>("chk" + DayNames[day - 1] + "Time" + window);
            CheckEdit tabBox = Part<CheckEdit>("Tab" + day + "_chk" + window);
            if (dayBox != null) dayBox.IsChecked = isChecked;
            if (tabBox != null) tabBox.IsChecked = isChecked;
        }

        static string Slot(string timeZone, int offset)
        {
            return timeZone != null && timeZone.Length >= offset + 4 ? timeZone.Substring(offset, 4) : "0000";
        }

        /// <summary>
        /// Loads a day's first window from a time zone string (HHmm at the start and end offsets)
        /// into its boxes and slider; start 23:59 with end 00:00 is a day without access.
        /// </summary>
        void LoadFirstTimeZone(string timeZone, int startOffset, int endOffset, TextEdit start, TextEdit end, TextEdit tabStart, TextEdit tabEnd,
            CheckEdit chk2, CheckEdit chk3, CheckEdit tabChk2, CheckEdit tabChk3, SixThumbSlider slider, CheckEdit chkNoAccess)
        {
            string from = Slot(timeZone, startOffset), to = Slot(timeZone, endOffset);
            start.Text = tabStart.Text = clsFuncs.Convert_ProperTimeDisplay(from);
            end.Text = tabEnd.Text = clsFuncs.Convert_ProperTimeDisplay(to);
            slider.FirstValue = start.Text.Convert_ProperMinute();
            slider.SecondValue = end.Text.Convert_ProperMinute();
            bool noAccess = from == "2359" && to == "0000";
            chkNoAccess.IsChecked = noAccess;
            chk2.IsEnabled = chk3.IsEnabled = tabChk2.IsEnabled = tabChk3.IsEnabled = !noAccess;
        }

        /// <summary>Loads a day's second window into its boxes and the slider's third and fourth thumbs.</summary>
        void LoadSecondTimeZone(string timeZone, int startOffset, int endOffset, TextEdit start, TextEdit end, TextEdit tabStart, TextEdit tabEnd, SixThumbSlider slider)
        {
            start.Text = tabStart.Text = clsFuncs.Convert_ProperTimeDisplay(Slot(timeZone, startOffset));
            end.Text = tabEnd.Text = clsFuncs.Convert_ProperTimeDisplay(Slot(timeZone, endOffset));
            slider.ThirdValue = start.Text.Convert_ProperMinute();
            slider.ForthValue = end.Text.Convert_ProperMinute();
        }

        /// <summary>Loads a day's third window into its boxes and the slider's fifth and sixth thumbs.</summary>
        void LoadThirdTimeZone(string timeZone, int startOffset, int endOffset, TextEdit start, TextEdit end, TextEdit tabStart, TextEdit tabEnd, SixThumbSlider slider)
        {
            start.Text = tabStart.Text = clsFuncs.Convert_ProperTimeDisplay(Slot(timeZone, startOffset));
            end.Text = tabEnd.Text = clsFuncs.Convert_ProperTimeDisplay(Slot(timeZone, endOffset));
            slider.FifthValue = start.Text.Convert_ProperMinute();
            slider.SixthValue = end.Text.Convert_ProperMinute();
        }

        /// <summary>Writes a copied day's windows (Depenedency_Copy) into a target day (1 to 7): both sets of boxes, its ticks and its slider.</summary>
        void WriteDay(int day, TimeController tc)
        {
            string name = DayNames[day - 1];
            string[] starts = { tc.StartTime_1, tc.StartTime_2, tc.StartTime_3 };
            string[] ends = { tc.EndTime_1, tc.EndTime_2, tc.EndTime_3 };
            for (int window = 1; window <= 3; window++)
            {
                foreach (string box in new[] { name + "StartTime" + window, "Tab" + day + "_StartTime" + window })
                    if (Part<TextEdit>(box) is TextEdit edit) edit.Text = starts[window - 1];
                foreach (string box in new[] { name + "EndTime" + window, "Tab" + day + "_EndTime" + window })
                    if (Part<TextEdit>(box) is TextEdit edit) edit.Text = ends[window - 1];
            }
            SetDayTimeZoneChecked(day, 2, tc.Range_2_Checked);
            SetDayTimeZoneChecked(day, 3, tc.Range_3_Checked);
            foreach (string box in new[] { name + "StartTime2", name + "EndTime2", "Tab" + day + "_StartTime2", "Tab" + day + "_EndTime2" })
                if (Part<TextEdit>(box) is TextEdit edit) edit.IsEnabled = tc.Range_2_Enabled;
            foreach (string box in new[] { name + "StartTime3", name + "EndTime3", "Tab" + day + "_StartTime3", "Tab" + day + "_EndTime3" })
                if (Part<TextEdit>(box) is TextEdit edit) edit.IsEnabled = tc.Range_3_Enabled;
            if (Part<SixThumbSlider>("sixThumbSlider" + day) is SixThumbSlider slider)
            {
                slider.FirstValue = (tc.StartTime_1 ?? string.Empty).Convert_ProperMinute();
                slider.SecondValue = (tc.EndTime_1 ?? string.Empty).Convert_ProperMinute();
                slider.ThirdValue = (tc.StartTime_2 ?? string.Empty).Convert_ProperMinute();
                slider.ForthValue = (tc.EndTime_2 ?? string.Empty).Convert_ProperMinute();
                slider.FifthValue = (tc.StartTime_3 ?? string.Empty).Convert_ProperMinute();
                slider.SixthValue = (tc.EndTime_3 ?? string.Empty).Convert_ProperMinute();
            }
        }

        void Depenedency_Range1(TimeController tc, int sourceDay) { WriteDay(1, tc); }
        void Depenedency_Range2(TimeController tc, int sourceDay) { WriteDay(2, tc); }
        void Depenedency_Range3(TimeController tc, int sourceDay) { WriteDay(3, tc); }
        void Depenedency_Range4(TimeController tc, int sourceDay) { WriteDay(4, tc); }
        void Depenedency_Range5(TimeController tc, int sourceDay) { WriteDay(5, tc); }
        void Depenedency_Range6(TimeController tc, int sourceDay) { WriteDay(6, tc); }
        void Depenedency_Range7(TimeController tc, int sourceDay) { WriteDay(7, tc); }
    }
}
