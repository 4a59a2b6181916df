using System;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace Ingress.Door
{
    /// <summary>
    /// The day ranges of pnlTimezone: each day (1 Sunday to 7 Saturday) has up to three ranges,
    /// shown twice (the week overview's SunStartTime1... and the day tab's Tab1_StartTime1...) and
    /// on the day tab's slider (thumbs 1-6: range 1 start/end, range 2 start/end, range 3 start/end).
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        private static readonly string[] arrDayPrefix = { "Sun", "Mon", "Tue", "Wed", "Thur", "Fri", "Sat" };

        /// <summary>The start or end box of a day's range, in the day tab or in the week overview.</summary>
        private TextEdit GetRangeBox(int day, int range, bool isStart, bool inDayTab)
        {
            if (day < 1 || day > 7)
                return null;
            string sPart = (isStart ? "StartTime" : "EndTime") + range;
            return FindName(inDayTab ? "Tab" + day + "_" + sPart : arrDayPrefix[day - 1] + sPart) as TextEdit;
        }

        /// <summary>Enables or disables a day's range in both views.</summary>
        private void SetRangeEnabled(int day, int range, bool enabled)
        {
            foreach (bool inDayTab in new[] { false, true })
            {
                foreach (bool isStart in new[] { true, false })
                {
                    TextEdit box = GetRangeBox(day, range, isStart, inDayTab);
                    if (box != null)
                        box.IsEnabled = enabled;
                }
            }
        }

        /// <summary>
        /// A range time changed in one place (a box of the day tab, whose names hold '_', or of the
        /// week overview, or the slider): the day tab's or overview's other box takes the text, and
        /// the day's slider thumb follows a box.
        /// </summary>
        private void ApplyControlChanges(int day, int range, string text, bool isStart, bool fromDayTab)
        {
            TextEdit box = GetRangeBox(day, range, isStart, !fromDayTab);
            if (box != null && box.Text != text)
                box.Text = text;
            TimeSpan time;
            if (!(FindName("sixThumbSlider" + day) is Access.SixThumbSlider slider) || !TimeSpan.TryParse(text, out time))
                return;
            bool wasSuppressed = mp81fAgJAIR;
            mp81fAgJAIR = true;
            switch ((range - 1) * 2 + (isStart ? 1 : 2))
            {
                case 1: slider.FirstValue = time.TotalSeconds; break;
                case 2: slider.SecondValue = time.TotalSeconds; break;
                case 3: slider.ThirdValue = time.TotalSeconds; break;
                case 4: slider.ForthValue = time.TotalSeconds; break;
                case 5: slider.FifthValue = time.TotalSeconds; break;
                case 6: slider.SixthValue = time.TotalSeconds; break;
            }
            mp81fAgJAIR = wasSuppressed;
        }

        /// <summary>The slider's later thumbs (range 2 end, range 3) set their range as the first ones do.</summary>
        private void SetIntervalValue(int day, int range, string text, bool isStart, bool fromDayTab)
        {
            ApplyControlChanges(day, range, text, isStart, fromDayTab);
        }

        /// <summary>Copies the source day's ranges onto the target day (both numbered 1 Sunday to 7 Saturday).</summary>
        private void CheckDaysFromSunday(int sourceDay, int targetDay)
        {
            CopyRanges(targetDay, sourceDay);
        }

        // The copy targets: Copy_0 to Copy_5 are Monday to Saturday, Copy_6 is Sunday.
        private void Copy_0(TimeController time, int sourceDay) { CopyRangesTo(2, time); }
        private void Copy_1(TimeController time, int sourceDay) { CopyRangesTo(3, time); }
        private void Copy_2(TimeController time, int sourceDay) { CopyRangesTo(4, time); }
        private void Copy_3(TimeController time, int sourceDay) { CopyRangesTo(5, time); }
        private void Copy_4(TimeController time, int sourceDay) { CopyRangesTo(6, time); }
        private void Copy_5(TimeController time, int sourceDay) { CopyRangesTo(7, time); }
        private void Copy_6(TimeController time, int sourceDay) { CopyRangesTo(1, time); }

        /// <summary>A day takes a snapshot of another day's ranges: times, and ranges 2 and 3 enabled and ticked.</summary>
        private void CopyRangesTo(int day, TimeController time)
        {
            string[] arrStart = { time.StartTime_1, time.StartTime_2, time.StartTime_3 };
            string[] arrEnd = { time.EndTime_1, time.EndTime_2, time.EndTime_3 };
            for (int range = 1; range <= 3; range++)
            {
                foreach (bool inDayTab in new[] { false, true })
                {
                    TextEdit box = GetRangeBox(day, range, true, inDayTab);
                    if (box != null) box.Text = arrStart[range - 1];
                    box = GetRangeBox(day, range, false, inDayTab);
                    if (box != null) box.Text = arrEnd[range - 1];
                }
            }
            SetRangeEnabled(day, 2, time.Range_2_Enabled);
            SetRangeEnabled(day, 3, time.Range_3_Enabled);
            if (FindName("chk" + arrDayPrefix[day - 1] + "Time2") is CheckEdit chk2) chk2.IsChecked = time.Range_2_Checked;
            if (FindName("chk" + arrDayPrefix[day - 1] + "Time3") is CheckEdit chk3) chk3.IsChecked = time.Range_3_Checked;
        }
    }
}
