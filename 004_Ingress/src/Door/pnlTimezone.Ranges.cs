using System;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.Door
{
    /// <summary>
    /// pnlTimezone's day tabs (1 Sunday to 7 Saturday): copying a day's ranges onto another, the
    /// no-access box, the week overview's copy buttons, and the edit mode of the panel's controls.
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        private static readonly string[] arrDayPrefix = { "Sun", "Mon", "Tue", "Wed", "Thur", "Fri", "Sat" };

        /// <summary>Copies the source day's ranges onto the target day (both numbered 1 Sunday to 7 Saturday).</summary>
        private void CheckDaysFromSunday(int sourceDay, int targetDay)
        {
            CopyRanges(targetDay, sourceDay);
        }

        // A day tab's "copy from" buttons, in the order Sun (btnTab2_1), Mon (btnTab1_1) ... Sat (btnTab1_6): the open day takes that day's ranges.
        private void btnTab2_1_Click(object sender, RoutedEventArgs e) { CopyOntoOpenDay(1); }
        private void btnTab1_1_Click(object sender, RoutedEventArgs e) { CopyOntoOpenDay(2); }
        private void btnTab1_2_Click(object sender, RoutedEventArgs e) { CopyOntoOpenDay(3); }
        private void btnTab1_3_Click(object sender, RoutedEventArgs e) { CopyOntoOpenDay(4); }
        private void btnTab1_4_Click(object sender, RoutedEventArgs e) { CopyOntoOpenDay(5); }
        private void btnTab1_5_Click(object sender, RoutedEventArgs e) { CopyOntoOpenDay(6); }
        private void btnTab1_6_Click(object sender, RoutedEventArgs e) { CopyOntoOpenDay(7); }

        private void CopyOntoOpenDay(int sourceDay)
        {
            int targetDay = dXTabControl1.SelectedIndex;
            if (targetDay >= 1 && targetDay <= 7 && targetDay != sourceDay)
                CopyRanges(targetDay, sourceDay);
        }

        // The week overview's copy button of each day: every other day takes that day's ranges.
        private void btnCSun_Click(object sender, RoutedEventArgs e) { CopyOntoOtherDays(1); }
        private void btnCMon_Click(object sender, RoutedEventArgs e) { CopyOntoOtherDays(2); }
        private void btnCTue_Click(object sender, RoutedEventArgs e) { CopyOntoOtherDays(3); }
        private void btnCWed_Click(object sender, RoutedEventArgs e) { CopyOntoOtherDays(4); }
        private void btnCThur_Click(object sender, RoutedEventArgs e) { CopyOntoOtherDays(5); }
        private void btnCFri_Click(object sender, RoutedEventArgs e) { CopyOntoOtherDays(6); }
        private void btnCSat_Click(object sender, RoutedEventArgs e) { CopyOntoOtherDays(7); }

        private void CopyOntoOtherDays(int sourceDay)
        {
            for (int targetDay = 1; targetDay <= 7; targetDay++)
            {
                if (targetDay != sourceDay)
                    CopyRanges(targetDay, sourceDay);
            }
        }

        /// <summary>
        /// The open day's no-access box: ticked, the day's first range becomes the no-access pattern
        /// (23:59 to 00:00, as Process_1 recognises it) with its thumbs hidden and ranges 2 and 3
        /// off; unticked (also when a start is typed), the thumbs show again.
        /// </summary>
        private void chkTab1_NoAccess_Checked(object sender, RoutedEventArgs e) { SetOpenDayNoAccess(true); }
        private void chkTab1_NoAccess_Unchecked(object sender, RoutedEventArgs e) { SetOpenDayNoAccess(false); }

        private void SetOpenDayNoAccess(bool noAccess)
        {
            int day = dXTabControl1.SelectedIndex;
            if (bIsLoading || day < 1 || day > 7)
                return;
            if (FindName("sixThumbSlider" + day) is Access.SixThumbSlider slider)
                slider._FirstSlider.Visibility = slider._SecondSlider.Visibility = noAccess ? Visibility.Hidden : Visibility.Visible;
            if (!noAccess)
                return;
            string sStart = Convert.ToDateTime("23:59").ToString(clsFuncs.GetToStringTimeFormat());
            string sEnd = Convert.ToDateTime("00:00").ToString(clsFuncs.GetToStringTimeFormat());
            bIsLoading = true;
            foreach (string sName in new[] { arrDayPrefix[day - 1], "Tab" + day + "_" })
            {
                if (FindName(sName + "StartTime1") is TextEdit start) start.Text = sStart;
                if (FindName(sName + "EndTime1") is TextEdit end) end.Text = sEnd;
            }
            bIsLoading = false;
            chkTime(day, 2, false);
            chkTime(day, 3, false);
        }

        /// <summary>The edit mode: the name, the force open/close choice, the day tabs' contents and the apply and cancel buttons.</summary>
        private void EnableAllControls(bool enabled)
        {
            gbBasicInformation.IsEnabled = gridRadioBtn.IsEnabled = enabled;
            foreach (object item in dXTabControl1.Items)
            {
                if (item is ContentControl tab && tab.Content is UIElement content)
                    content.IsEnabled = enabled;
            }
            btnApply.IsEnabled = btnCancel.IsEnabled = enabled;
        }

        /// <summary>Leaves the edit mode and shows the time zone as stored.</summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (isEditing)
                EditTS_Click(sender, e);
        }
        /// <summary>Brings the day's slider (its time line) up to date with the values just set.</summary>
        private void UpdateDayTimeline(int day)
        {
            if (FindName("sixThumbSlider" + day) is Access.SixThumbSlider slider)
                slider.UpdateLayout();
        }
    }
}
