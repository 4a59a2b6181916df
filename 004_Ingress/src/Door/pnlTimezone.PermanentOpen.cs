/*
 * Fills the timezone panel with an all-day schedule for a permanently open door, then loads the
 * stored record for the node selected in MainWindow. LoadPermanentOpenTimezone writes a full-day
 * start and end into every time editor, in the wording that matches SystemSettings.TimeFormat. It
 * then shows both inner sliders of each of the seven six-thumb sliders and asks clsFuncs for the
 * node's details. When a row comes back, its name and description fill the text boxes and its
 * start and end strings go to GridDateRange; otherwise the panel's cached date and ID strings are
 * blanked. The shared isLoading flag stays true across all of these writes.
 */
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Carousel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Ingress.Door
{
    public partial class pnlTimezone : UserControl
    {
        /// <summary>
        /// Takes no input and returns nothing: it works only through the panel's controls and
        /// fields. The editor defaults are always written before the database lookup, so the time
        /// grid shows a full day whether or not a record is found.
        /// </summary>
        private void LoadPermanentOpenTimezone()
        {
            // Raised before the first editor is touched and lowered only on the last line, so
            // anything that reads isLoading sees every assignment below, including the
            // GridDateRange call, as part of one load.
            isLoading = true;

            // Only the Hour24 setting takes the first branch; any other value of the time format
            // falls to the 12-hour strings. Both branches describe the same range of midnight to
            // one minute before the next midnight, which is 1439 minutes, written as
            // "00:00"/"23:59" or "12:00 AM"/"11:59 PM".
            if (SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
            {
                // Each weekday from Sun through Sat has three start/end pairs, and all three are
                // set to the same whole-day span. That makes 7 days × 3 pairs × 2 editors = 42
                // assignments in this group.
                SunStartTime1.EditValue = "00:00";
                SunEndTime1.EditValue = "23:59";
                SunStartTime2.EditValue = "00:00";
                SunEndTime2.EditValue = "23:59";
                SunStartTime3.EditValue = "00:00";
                SunEndTime3.EditValue = "23:59";
                MonStartTime1.EditValue = "00:00";
                MonEndTime1.EditValue = "23:59";
                MonStartTime2.EditValue = "00:00";
                MonEndTime2.EditValue = "23:59";
                MonStartTime3.EditValue = "00:00";
                MonEndTime3.EditValue = "23:59";
                TueStartTime1.EditValue = "00:00";
                TueEndTime1.EditValue = "23:59";
                TueStartTime2.EditValue = "00:00";
                TueEndTime2.EditValue = "23:59";
                TueStartTime3.EditValue = "00:00";
                TueEndTime3.EditValue = "23:59";
                WedStartTime1.EditValue = "00:00";
                WedEndTime1.EditValue = "23:59";
                WedStartTime2.EditValue = "00:00";
                WedEndTime2.EditValue = "23:59";
                WedStartTime3.EditValue = "00:00";
                WedEndTime3.EditValue = "23:59";
                ThurStartTime1.EditValue = "00:00";
                ThurEndTime1.EditValue = "23:59";
                ThurStartTime2.EditValue = "00:00";
                ThurEndTime2.EditValue = "23:59";
                ThurStartTime3.EditValue = "00:00";
                ThurEndTime3.EditValue = "23:59";
                FriStartTime1.EditValue = "00:00";
                FriEndTime1.EditValue = "23:59";
                FriStartTime2.EditValue = "00:00";
                FriEndTime2.EditValue = "23:59";
                FriStartTime3.EditValue = "00:00";
                FriEndTime3.EditValue = "23:59";
                SatStartTime1.EditValue = "00:00";
                SatEndTime1.EditValue = "23:59";
                SatStartTime2.EditValue = "00:00";
                SatEndTime2.EditValue = "23:59";
                SatStartTime3.EditValue = "00:00";
                SatEndTime3.EditValue = "23:59";
                // The Tab1 to Tab7 editors repeat the same three-pair layout, 42 more assignments,
                // for 84 editors in this branch. Within each tab the three starts are written
                // before the three ends, while the day editors above alternate start and end.
                Tab1_StartTime1.EditValue = "00:00";
                Tab1_StartTime2.EditValue = "00:00";
                Tab1_StartTime3.EditValue = "00:00";
                Tab1_EndTime1.EditValue = "23:59";
                Tab1_EndTime2.EditValue = "23:59";
                Tab1_EndTime3.EditValue = "23:59";
                Tab2_StartTime1.EditValue = "00:00";
                Tab2_StartTime2.EditValue = "00:00";
                Tab2_StartTime3.EditValue = "00:00";
                Tab2_EndTime1.EditValue = "23:59";
                Tab2_EndTime2.EditValue = "23:59";
                Tab2_EndTime3.EditValue = "23:59";
                Tab3_StartTime1.EditValue = "00:00";
                Tab3_StartTime2.EditValue = "00:00";
                Tab3_StartTime3.EditValue = "00:00";
                Tab3_EndTime1.EditValue = "23:59";
                Tab3_EndTime2.EditValue = "23:59";
                Tab3_EndTime3.EditValue = "23:59";
                Tab4_StartTime1.EditValue = "00:00";
                Tab4_StartTime2.EditValue = "00:00";
                Tab4_StartTime3.EditValue = "00:00";
                Tab4_EndTime1.EditValue = "23:59";
                Tab4_EndTime2.EditValue = "23:59";
                Tab4_EndTime3.EditValue = "23:59";
                Tab5_StartTime1.EditValue = "00:00";
                Tab5_StartTime2.EditValue = "00:00";
                Tab5_StartTime3.EditValue = "00:00";
                Tab5_EndTime1.EditValue = "23:59";
                Tab5_EndTime2.EditValue = "23:59";
                Tab5_EndTime3.EditValue = "23:59";
                Tab6_StartTime1.EditValue = "00:00";
                Tab6_StartTime2.EditValue = "00:00";
                Tab6_StartTime3.EditValue = "00:00";
                Tab6_EndTime1.EditValue = "23:59";
                Tab6_EndTime2.EditValue = "23:59";
                Tab6_EndTime3.EditValue = "23:59";
                Tab7_StartTime1.EditValue = "00:00";
                Tab7_StartTime2.EditValue = "00:00";
                Tab7_StartTime3.EditValue = "00:00";
                Tab7_EndTime1.EditValue = "23:59";
                Tab7_EndTime2.EditValue = "23:59";
                Tab7_EndTime3.EditValue = "23:59";
            }
            else
            {
                // Same 84 editors as the 24-hour branch, in the same order. Here "12:00 AM" stands
                // for midnight and "11:59 PM" for 23:59, so the span is unchanged and only the
                // text format differs.
                SunStartTime1.EditValue = "12:00 AM";
                SunEndTime1.EditValue = "11:59 PM";
                SunStartTime2.EditValue = "12:00 AM";
                SunEndTime2.EditValue = "11:59 PM";
                SunStartTime3.EditValue = "12:00 AM";
                SunEndTime3.EditValue = "11:59 PM";
                MonStartTime1.EditValue = "12:00 AM";
                MonEndTime1.EditValue = "11:59 PM";
                MonStartTime2.EditValue = "12:00 AM";
                MonEndTime2.EditValue = "11:59 PM";
                MonStartTime3.EditValue = "12:00 AM";
                MonEndTime3.EditValue = "11:59 PM";
                TueStartTime1.EditValue = "12:00 AM";
                TueEndTime1.EditValue = "11:59 PM";
                TueStartTime2.EditValue = "12:00 AM";
                TueEndTime2.EditValue = "11:59 PM";
                TueStartTime3.EditValue = "12:00 AM";
                TueEndTime3.EditValue = "11:59 PM";
                WedStartTime1.EditValue = "12:00 AM";
                WedEndTime1.EditValue = "11:59 PM";
                WedStartTime2.EditValue = "12:00 AM";
                WedEndTime2.EditValue = "11:59 PM";
                WedStartTime3.EditValue = "12:00 AM";
                WedEndTime3.EditValue = "11:59 PM";
                ThurStartTime1.EditValue = "12:00 AM";
                ThurEndTime1.EditValue = "11:59 PM";
                ThurStartTime2.EditValue = "12:00 AM";
                ThurEndTime2.EditValue = "11:59 PM";
                ThurStartTime3.EditValue = "12:00 AM";
                ThurEndTime3.EditValue = "11:59 PM";
                FriStartTime1.EditValue = "12:00 AM";
                FriEndTime1.EditValue = "11:59 PM";
                FriStartTime2.EditValue = "12:00 AM";
                FriEndTime2.EditValue = "11:59 PM";
                FriStartTime3.EditValue = "12:00 AM";
                FriEndTime3.EditValue = "11:59 PM";
                SatStartTime1.EditValue = "12:00 AM";
                SatEndTime1.EditValue = "11:59 PM";
                SatStartTime2.EditValue = "12:00 AM";
                SatEndTime2.EditValue = "11:59 PM";
                SatStartTime3.EditValue = "12:00 AM";
                SatEndTime3.EditValue = "11:59 PM";
                Tab1_StartTime1.EditValue = "12:00 AM";
                Tab1_StartTime2.EditValue = "12:00 AM";
                Tab1_StartTime3.EditValue = "12:00 AM";
                Tab1_EndTime1.EditValue = "11:59 PM";
                Tab1_EndTime2.EditValue = "11:59 PM";
                Tab1_EndTime3.EditValue = "11:59 PM";
                Tab2_StartTime1.EditValue = "12:00 AM";
                Tab2_StartTime2.EditValue = "12:00 AM";
                Tab2_StartTime3.EditValue = "12:00 AM";
                Tab2_EndTime1.EditValue = "11:59 PM";
                Tab2_EndTime2.EditValue = "11:59 PM";
                Tab2_EndTime3.EditValue = "11:59 PM";
                Tab3_StartTime1.EditValue = "12:00 AM";
                Tab3_StartTime2.EditValue = "12:00 AM";
                Tab3_StartTime3.EditValue = "12:00 AM";
                Tab3_EndTime1.EditValue = "11:59 PM";
                Tab3_EndTime2.EditValue = "11:59 PM";
                Tab3_EndTime3.EditValue = "11:59 PM";
                Tab4_StartTime1.EditValue = "12:00 AM";
                Tab4_StartTime2.EditValue = "12:00 AM";
                Tab4_StartTime3.EditValue = "12:00 AM";
                Tab4_EndTime1.EditValue = "11:59 PM";
                Tab4_EndTime2.EditValue = "11:59 PM";
                Tab4_EndTime3.EditValue = "11:59 PM";
                Tab5_StartTime1.EditValue = "12:00 AM";
                Tab5_StartTime2.EditValue = "12:00 AM";
                Tab5_StartTime3.EditValue = "12:00 AM";
                Tab5_EndTime1.EditValue = "11:59 PM";
                Tab5_EndTime2.EditValue = "11:59 PM";
                Tab5_EndTime3.EditValue = "11:59 PM";
                Tab6_StartTime1.EditValue = "12:00 AM";
                Tab6_StartTime2.EditValue = "12:00 AM";
                Tab6_StartTime3.EditValue = "12:00 AM";
                Tab6_EndTime1.EditValue = "11:59 PM";
                Tab6_EndTime2.EditValue = "11:59 PM";
                Tab6_EndTime3.EditValue = "11:59 PM";
                Tab7_StartTime1.EditValue = "12:00 AM";
                Tab7_StartTime2.EditValue = "12:00 AM";
                Tab7_StartTime3.EditValue = "12:00 AM";
                Tab7_EndTime1.EditValue = "11:59 PM";
                Tab7_EndTime2.EditValue = "11:59 PM";
                Tab7_EndTime3.EditValue = "11:59 PM";
            }

            // Fourteen visibility writes, one for _FirstSlider and one for _SecondSlider on each
            // of sixThumbSlider1 to sixThumbSlider7. This happens unconditionally, before the
            // lookup, so the sliders are visible even when no record exists for the node.
            sixThumbSlider1._FirstSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider1._SecondSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider2._FirstSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider2._SecondSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider3._FirstSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider3._SecondSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider4._FirstSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider4._SecondSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider5._FirstSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider5._SecondSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider6._FirstSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider6._SecondSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider7._FirstSlider.Visibility = System.Windows.Visibility.Visible;
            sixThumbSlider7._SecondSlider.Visibility = System.Windows.Visibility.Visible;

            // The selected node ID is passed as a string, and the returned table is stored in the
            // dtTimezoneDetails field rather than a local. That keeps the table on the panel after
            // this method returns.
            dtTimezoneDetails = clsFuncs.GetPermenantDoorOpenTimezoneDetails(MainWindow.selectedNodeID.ToString());
            // Only the row count decides the branch. A table with several rows still uses just row
            // 0, and the rest are ignored here.
            if (dtTimezoneDetails.Rows.Count > 0)
            {
                // Both values go through ToString, so a DBNull column yields an empty string
                // rather than an exception. They are passed on as text without being parsed in
                // this method.
                string datetimestart = dtTimezoneDetails.Rows[0]["DateTimeStart"].ToString();
                string datetimeend = dtTimezoneDetails.Rows[0]["DateTimeEnd"].ToString();
                // Name and Description are shown as stored, with the same empty-string result for
                // a DBNull column.
                txtName.Text = dtTimezoneDetails.Rows[0]["Name"].ToString();
                txtDesc.Text = dtTimezoneDetails.Rows[0]["Description"].ToString();
                // The start and end strings from row 0 are handed to GridDateRange after the name
                // and description are set. In this branch the method does not assign the five
                // cached strings that the else branch clears.
                GridDateRange(datetimestart, datetimeend);
            }
            else
            {
                // With no row for the node, the cached start/end text, the selected start/end
                // dates and the selected timezone ID are all reset to empty strings. The name and
                // description text boxes are not cleared here, so they keep whatever they held
                // before.
                txtDateTimeStart = string.Empty;
                txtDateTimeEnd = string.Empty;
                txtSelectedStartDate = string.Empty;
                txtSelectedEndDate = string.Empty;
                txtSelected_TimezoneID = string.Empty;
            }
            // Lowered only after both the lookup branch and the editor writes have finished.
            isLoading = false;
        }
    }
}
