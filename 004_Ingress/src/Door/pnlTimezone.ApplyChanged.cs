/*
 * Loads stored day schedules into the timezone panel, validates and saves the panel, and routes
 * its per-day checkbox and time-edit events. LoadFridayTimes and LoadSaturdayTimes copy one
 * TimeController into two parallel control sets (the day-named fields and the Tab6/Tab7 fields)
 * plus that day's slider, then refresh the timeline. ApplyChanged checks the name, gathers IDs and
 * save strings, and writes through two update calls in order. The Checked/Unchecked handlers pass
 * a day index (1 = Sun through 7 = Sat) and a range number to chkTime. The EditValueChanged
 * handlers record the edited day in editedDay and forward the new text to SetDoneTimeZoneValue.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using System;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using Ingress.Helpers;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Door
{
    public partial class pnlTimezone : UserControl
    {
        /// <summary>
        /// Each chained assignment writes the same value into the Fri* control and its Tab6_* twin,
        /// so both views of Friday start out identical.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFridayTimes(TimeController timeController, int dayIndex)
        {
            FriStartTime1.Text = (Tab6_StartTime1.Text = timeController.StartTime_1);
            FriEndTime1.Text = (Tab6_EndTime1.Text = timeController.EndTime_1);
            FriStartTime2.Text = (Tab6_StartTime2.Text = timeController.StartTime_2);
            FriEndTime2.Text = (Tab6_EndTime2.Text = timeController.EndTime_2);
            FriStartTime3.Text = (Tab6_StartTime3.Text = timeController.StartTime_3);
            FriEndTime3.Text = (Tab6_EndTime3.Text = timeController.EndTime_3);
            // Ranges 2 and 3 follow the enabled flags stored in the controller, not the checkbox
            // state set below.
            FriStartTime2.IsEnabled = (Tab6_StartTime2.IsEnabled = timeController.Range_2_Enabled);
            FriEndTime2.IsEnabled = (Tab6_EndTime2.IsEnabled = timeController.Range_2_Enabled);
            FriStartTime3.IsEnabled = (Tab6_StartTime3.IsEnabled = timeController.Range_3_Enabled);
            FriEndTime3.IsEnabled = (Tab6_EndTime3.IsEnabled = timeController.Range_3_Enabled);
            chkFriTime2.IsChecked = (bool?)(Tab6_chk2.IsChecked = timeController.Range_2_Checked);
            chkFriTime3.IsChecked = (bool?)(Tab6_chk3.IsChecked = timeController.Range_3_Checked);
            // Both thumbs are made visible first, so only the no-access branch below ends up
            // hiding them.
            sixThumbSlider6._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider6._SecondSlider.Visibility = Visibility.Visible;
            // A first range whose start converts to 1439 and whose end converts to 0 is read as
            // the no-access marker. Such a day is shown with the no-access box ticked, hidden
            // thumbs and locked range 2/3 checkboxes.
            if (clsFuncs.Convert_ProperMinute(timeController.StartTime_1) == 1439 && clsFuncs.Convert_ProperMinute(timeController.EndTime_1) == 0)
            {
                chkTab6_NoAccess.IsChecked = true;
                sixThumbSlider6._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider6._SecondSlider.Visibility = Visibility.Hidden;
                // The slider still receives the marker values, so its position matches the stored
                // data even while its thumbs are hidden.
                sixThumbSlider6.FirstValue = clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider6.SecondValue = clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                // Extra ranges cannot be switched on for a day with no access, in either control
                // set.
                chkFriTime3.IsEnabled = (chkFriTime2.IsEnabled = false);
                Tab6_chk3.IsEnabled = (Tab6_chk2.IsEnabled = false);
            }
            else
            {
                // Any other first range clears no-access and re-enables the range 2/3 checkboxes,
                // undoing a previous no-access load on the same controls.
                chkTab6_NoAccess.IsChecked = false;
                sixThumbSlider6.FirstValue = clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider6.SecondValue = clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkFriTime3.IsEnabled = (chkFriTime2.IsEnabled = true);
                Tab6_chk3.IsEnabled = (Tab6_chk2.IsEnabled = true);
            }
            // Runs only after every Friday control and the slider hold the new values.
            UpdateDayTimeline(dayIndex);
        }

        /// <summary>
        /// Same steps as LoadFridayTimes, applied to the Sat* fields, the Tab7_* fields,
        /// chkTab7_NoAccess and sixThumbSlider7.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSaturdayTimes(TimeController timeController, int dayIndex)
        {
            SatStartTime1.Text = (Tab7_StartTime1.Text = timeController.StartTime_1);
            SatEndTime1.Text = (Tab7_EndTime1.Text = timeController.EndTime_1);
            SatStartTime2.Text = (Tab7_StartTime2.Text = timeController.StartTime_2);
            SatEndTime2.Text = (Tab7_EndTime2.Text = timeController.EndTime_2);
            SatStartTime3.Text = (Tab7_StartTime3.Text = timeController.StartTime_3);
            SatEndTime3.Text = (Tab7_EndTime3.Text = timeController.EndTime_3);
            SatStartTime2.IsEnabled = (Tab7_StartTime2.IsEnabled = timeController.Range_2_Enabled);
            SatEndTime2.IsEnabled = (Tab7_EndTime2.IsEnabled = timeController.Range_2_Enabled);
            SatStartTime3.IsEnabled = (Tab7_StartTime3.IsEnabled = timeController.Range_3_Enabled);
            SatEndTime3.IsEnabled = (Tab7_EndTime3.IsEnabled = timeController.Range_3_Enabled);
            chkSatTime2.IsChecked = (bool?)(Tab7_chk2.IsChecked = timeController.Range_2_Checked);
            chkSatTime3.IsChecked = (bool?)(Tab7_chk3.IsChecked = timeController.Range_3_Checked);
            sixThumbSlider7._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider7._SecondSlider.Visibility = Visibility.Visible;
            // Start 1439 with end 0 marks a no-access Saturday, as in the Friday loader.
            if (clsFuncs.Convert_ProperMinute(timeController.StartTime_1) == 1439 && clsFuncs.Convert_ProperMinute(timeController.EndTime_1) == 0)
            {
                chkTab7_NoAccess.IsChecked = true;
                sixThumbSlider7._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider7._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider7.FirstValue = clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider7.SecondValue = clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkSatTime3.IsEnabled = (chkSatTime2.IsEnabled = false);
                Tab7_chk3.IsEnabled = (Tab7_chk2.IsEnabled = false);
            }
            else
            {
                chkTab7_NoAccess.IsChecked = false;
                sixThumbSlider7.FirstValue = clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider7.SecondValue = clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkSatTime3.IsEnabled = (chkSatTime2.IsEnabled = true);
                Tab7_chk3.IsEnabled = (Tab7_chk2.IsEnabled = true);
            }
            UpdateDayTimeline(dayIndex);
        }

        /// <summary>
        /// Returns true only when both update calls succeed. Every failure shows a message and
        /// returns false; an exception is logged before that message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ApplyChanged()
        {
            bool result;
            try
            {
                // A name made only of spaces counts as blank, because the check uses the trimmed
                // text.
                if (txtName.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(clsLanguage.TreeNode_BlankName, MessageBoxImage.Exclamation);
                    txtName.Focus();
                    return false;
                }
                // The trimmed name is compared against the selected tree node's siblings through
                // ControlHelper; a clash stops the save before any data is gathered.
                if (ControlHelper.IsDuplicateName(MainWindow.selectedNode, txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsLanguage.TreeNode_DuplicateName, MessageBoxImage.Exclamation);
                    txtName.Focus();
                    return false;
                }
                string InAccessLevelID = string.Empty;
                string TimeZoneID = string.Empty;
                string objname = string.Empty;
                // GetTimeZone fills the three ref strings. When it returns false, ApplyChanged
                // returns false without showing a message here.
                if (!GetTimeZone(ref InAccessLevelID, ref TimeZoneID, ref objname))
                {
                    return false;
                }
                string InSavedHolidayGroupData = string.Empty;
                string InGroupMTimeZone = string.Empty;
                // Both save strings are built before the wait cursor appears, so a failure in
                // BuildSaveData goes straight to the catch block.
                InSavedHolidayGroupData = BuildSaveData(2);
                InGroupMTimeZone = BuildSaveData(3);
                ShowWaitCursor();
                // The && short-circuits, so UpdateTimezone runs only after UpdateTimezoneInfo has
                // returned true.
                if (UpdateTimezoneInfo() && UpdateTimezone(InAccessLevelID, TimeZoneID, objname, InSavedHolidayGroupData, InGroupMTimeZone))
                {
                    // The arrow cursor is restored on both outcomes and in the catch block, so the
                    // wait cursor never outlives this call.
                    ShowArrowCursor();
                    result = true;
                }
                else
                {
                    ShowArrowCursor();
                    MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
                    result = false;
                }
            }
            catch (Exception ex)
            {
                // The catch can also be reached before ShowWaitCursor ran; setting the arrow
                // cursor then is harmless.
                ShowArrowCursor();
                clsFuncs.WriteErrorLog("pnlTimezone.cs", "ApplyChanged()", "while process", ex.Message);
                MainWindow.ShowMessageBox(clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
                return false;
            }
            return result;
        }

        /// <summary>
        /// Returns false after showing a message on the first rule a day breaks. time1, time2 and
        /// time3 are per-range values where ±1439 marks an empty or no-access range; the start and
        /// end arguments are minute values for ranges 2 and 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckTimeRanges(int time1, int time2, int time3, int start2, int end2, int start3, int end3, DevExpress.Xpf.Editors.CheckEdit chkRange2, DevExpress.Xpf.Editors.CheckEdit chkRange3, string dayName)
        {
            // When the first range holds the ±1439 marker, the day may not use ranges 2 or 3 at
            // all. With both boxes unchecked it passes at once, and the remaining checks are
            // skipped.
            if (time1 == -1439 || time1 == 1439)
            {
                if (chkRange2.IsChecked.GetValueOrDefault() || chkRange3.IsChecked.GetValueOrDefault())
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please configure [week] Time Range 2 and Time Range 3.").Replace("[week]", clsFuncs.PopulateMultilangual(dayName)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                return true;
            }
            // A ticked range whose value is -1439 has no real times, so it is rejected.
            if (chkRange2.IsChecked.GetValueOrDefault() && time2 == -1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please configure [week] Time Range 2 properly.").Replace("[week]", clsFuncs.PopulateMultilangual(dayName)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            if (chkRange3.IsChecked.GetValueOrDefault() && time3 == -1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please configure [week] Time Range 3 properly.").Replace("[week]", clsFuncs.PopulateMultilangual(dayName)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // Example: start2 = 600 and end2 = 540 give end2 < start2, so the day is rejected.
            // Equal start and end pass.
            if (chkRange2.IsChecked.GetValueOrDefault())
            {
                if (end2 < start2)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Second End Time is earlier than Second Start Time.").Replace("[week]", clsFuncs.PopulateMultilangual(dayName)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                // Range 3 must end no earlier than range 2 starts and no earlier than its own
                // start. Example: start2 = 600, start3 = 480, end3 = 500 fails because 500 < 600.
                if (chkRange3.IsChecked.GetValueOrDefault() && (end3 < start2 || end3 < start3))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Third End Time is earlier than Third Start Time.").Replace("[week]", clsFuncs.PopulateMultilangual(dayName)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else if (chkRange3.IsChecked.GetValueOrDefault() && (end3 < start2 || end3 < start3))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Third End Time is earlier than Third Start Time.").Replace("[week]", clsFuncs.PopulateMultilangual(dayName)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each Checked handler turns on one extra range. The first argument is the day (1 = Sun …
        /// 7 = Sat), the second the range (2 or 3), and true means enable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSunTime2_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(1, 2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSunTime3_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(1, 3, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkMonTime2_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(2, 2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkMonTime3_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(2, 3, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkTueTime2_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(3, 2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkTueTime3_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(3, 3, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkWedTime2_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(4, 2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkWedTime3_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(4, 3, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkThurTime2_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(5, 2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkThurTime3_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(5, 3, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkFriTime2_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(6, 2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkFriTime3_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(6, 3, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSatTime2_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(7, 2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSatTime3_Checked(object sender, RoutedEventArgs e)
        {
            chkTime(7, 3, true);
        }

        /// <summary>
        /// Unchecking range 2 also clears range 3 and disables it through chkTime, so range 3 never
        /// stays on without range 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSunTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(1, 2, false);
            if (chkSunTime3.IsChecked.GetValueOrDefault() == true)
            {
                chkSunTime3.IsChecked = false;
                chkTime(1, 3, false);
            }
        }

        /// <summary>
        /// Range 3 can be turned off alone; range 2 is left as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSunTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(1, 3, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkMonTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(2, 2, false);
            if (chkMonTime3.IsChecked.GetValueOrDefault() == true)
            {
                chkMonTime3.IsChecked = false;
                chkTime(2, 3, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkMonTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(2, 3, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkTueTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(3, 2, false);
            if (chkTueTime3.IsChecked.GetValueOrDefault() == true)
            {
                chkTueTime3.IsChecked = false;
                chkTime(3, 3, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkTueTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(3, 3, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkWedTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(4, 2, false);
            if (chkWedTime3.IsChecked.GetValueOrDefault() == true)
            {
                chkWedTime3.IsChecked = false;
                chkTime(4, 3, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkWedTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(4, 3, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkThurTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(5, 2, false);
            if (chkThurTime3.IsChecked.GetValueOrDefault() == true)
            {
                chkThurTime3.IsChecked = false;
                chkTime(5, 3, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkThurTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(5, 3, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkFriTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(6, 2, false);
            if (chkFriTime3.IsChecked.GetValueOrDefault() == true)
            {
                chkFriTime3.IsChecked = false;
                chkTime(6, 3, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkFriTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(6, 3, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSatTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(7, 2, false);
            if (chkSatTime3.IsChecked.GetValueOrDefault() == true)
            {
                chkSatTime3.IsChecked = false;
                chkTime(7, 3, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSatTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            chkTime(7, 3, false);
        }

        /// <summary>
        /// The first change event is ignored and only sets sundayStartLoaded. Every later edit
        /// marks Sunday as edited and passes the trimmed text to SetDoneTimeZoneValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SunStartTime1_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (!this.sundayStartLoaded)
            {
                this.sundayStartLoaded = true;
                return;
            }
            // editedDay is shared panel state, so it always holds the day of the most recent time
            // edit.
            this.editedDay = 1;
            TextEdit textEdit = sender as TextEdit;
            // Arguments are day 1, range 1 and true for a start time. The last flag is true when
            // the sender's name contains '_', which separates the Tab-prefixed controls from the
            // day-named fields.
            this.SetDoneTimeZoneValue(1, 1, textEdit.Text.Trim(), true, textEdit.Name.Contains('_'));
        }

        /// <summary>
        /// Unlike the Sunday start handler, this one has no first-event guard, so every change,
        /// including the first, is forwarded. false marks an end time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SunEndTime1_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.editedDay = 1;
            TextEdit textEdit = sender as TextEdit;
            this.SetDoneTimeZoneValue(1, 1, textEdit.Text.Trim(), false, textEdit.Name.Contains('_'));
        }

        /// <summary>
        /// Forwards the range 2 start edit for Sunday: day 1, range 2, start flag true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SunStartTime2_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.editedDay = 1;
            TextEdit textEdit = sender as TextEdit;
            this.SetDoneTimeZoneValue(1, 2, textEdit.Text.Trim(), true, textEdit.Name.Contains('_'));
        }
    }
}
