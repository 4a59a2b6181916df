/*
 * Shows or hides the second or third time interval of one day's access schedule and keeps that
 * day's controls in step: the paired start and end time editors, the interval checkboxes, and the
 * extra thumbs and progress border on that day's six-thumb slider. A single method picks the
 * interval with one argument and the day with another, then applies the same steps to that day's
 * own set of controls. After the visual state is set, it pushes the new interval's thumbs forward
 * if they sit before the end of the interval just before it, and writes the moved value into that
 * day's text boxes.
 */
using AppLib;
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl
    {
        /// <summary>
        /// The tabnumber argument picks the interval: 2 drives the second interval and 3 drives the
        /// third. The selectedTab argument picks the day: 1 through 7 map to the Sun, Mon, Tue,
        /// Wed, Thur, Fri and Sat controls, each with its own Tab-numbered twins and slider. cValue
        /// turns the interval on or off. Any other tabnumber or selectedTab value matches no
        /// branch, so the call changes nothing. The thumb clamp near the end of each case runs
        /// whether cValue is true or false.
        /// </summary>
        private void AccessTimes_CB(int selectedTab, int tabnumber, bool cValue)
        {
            // Second-interval branch. It uses the third and fourth slider thumbs, progressBorder3
            // and the SecondInterval flag.
            if (tabnumber == 2)
            {
                // Every case from 1 to 7 runs the same five steps, each against its own day's
                // controls and slider: enable the editors, gate the third-interval checkboxes,
                // show the thumbs, set the checkboxes and flag, then clamp.
                switch (selectedTab)
                {
                    case 1:
                        // Chained assignment runs from right to left, so the Tab1 and Sun start
                        // and end editors for the second interval all take cValue together. A
                        // disabled editor keeps its text, which is why the clamp below can still
                        // write into it.
                        Tab1_StartTime2.IsEnabled = SunStartTime2.IsEnabled = Tab1_EndTime2.IsEnabled = SunEndTime2.IsEnabled = cValue;
                        // Both third-interval checkboxes for this day accept clicks only while
                        // is24H is true and the second interval is on. The non-short-circuit & of
                        // two bools gives the same result as &&. When the second interval is
                        // turned off, the third can no longer be ticked from here.
                        Tab1_chk3.IsHitTestVisible = chkSunTime3.IsHitTestVisible = (is24H & cValue);
                        // Hidden keeps the thumb's layout space, so the remaining thumbs and
                        // borders do not shift when the interval is toggled.
                        sixThumbSlider1._ThirdSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider1._ForthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider1.progressBorder3.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        // The two second-interval checkboxes and the slider's SecondInterval flag
                        // get the same value in one chained assignment. Each checkbox's nullable
                        // IsChecked therefore ends up true or false and never indeterminate.
                        Tab1_chk2.IsChecked = chkSunTime2.IsChecked = sixThumbSlider1.SecondInterval = cValue;
                        // The second interval's start thumb must not sit before the end of the
                        // first interval. For example, with SecondValue 600 and ThirdValue 480,
                        // both ThirdValue and ForthValue become 600. That leaves a zero-length
                        // interval beginning where the first one ends. If SecondValue is less than
                        // or equal to ThirdValue, nothing moves.
                        if (sixThumbSlider1.SecondValue > sixThumbSlider1.ThirdValue)
                        {
                            // ThirdValue is raised first and ForthValue second, so after both
                            // writes the interval's end equals its start.
                            sixThumbSlider1.ThirdValue = sixThumbSlider1.SecondValue;
                            sixThumbSlider1.ForthValue = sixThumbSlider1.SecondValue;
                            // Only the Sun editors are rewritten here, not their Tab1 twins. The
                            // slider value goes through Convert.ToInt32, which rounds a fractional
                            // value to the nearest integer, with ties to even, before clsFuncs
                            // formats it. Start and end get the same text because both thumbs now
                            // share SecondValue.
                            SunStartTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider1.SecondValue));
                            SunEndTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider1.SecondValue));
                        }
                        break;
                    case 2:
                        // Same steps as case 1, on the Tab2 and Mon controls and sixThumbSlider2.
                        Tab2_StartTime2.IsEnabled = MonStartTime2.IsEnabled = Tab2_EndTime2.IsEnabled = MonEndTime2.IsEnabled = cValue;
                        Tab2_chk3.IsHitTestVisible = chkMonTime3.IsHitTestVisible = (is24H & cValue);
                        sixThumbSlider2._ThirdSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider2._ForthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider2.progressBorder3.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab2_chk2.IsChecked = chkMonTime2.IsChecked = sixThumbSlider2.SecondInterval = cValue;
                        // Clamp for the Mon slider: the third and fourth thumbs move up to
                        // SecondValue only when they sit before it.
                        if (sixThumbSlider2.SecondValue > sixThumbSlider2.ThirdValue)
                        {
                            sixThumbSlider2.ThirdValue = sixThumbSlider2.SecondValue;
                            sixThumbSlider2.ForthValue = sixThumbSlider2.SecondValue;
                            MonStartTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider2.SecondValue));
                            MonEndTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider2.SecondValue));
                        }
                        break;
                    case 3:
                        // Same steps as case 1, on the Tab3 and Tue controls and sixThumbSlider3.
                        Tab3_StartTime2.IsEnabled = TueStartTime2.IsEnabled = Tab3_EndTime2.IsEnabled = TueEndTime2.IsEnabled = cValue;
                        Tab3_chk3.IsHitTestVisible = chkTueTime3.IsHitTestVisible = (is24H & cValue);
                        sixThumbSlider3._ThirdSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider3._ForthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider3.progressBorder3.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab3_chk2.IsChecked = chkTueTime2.IsChecked = sixThumbSlider3.SecondInterval = cValue;
                        // Clamp for the Tue slider, with the same rule and the same text update as
                        // the other days.
                        if (sixThumbSlider3.SecondValue > sixThumbSlider3.ThirdValue)
                        {
                            sixThumbSlider3.ThirdValue = sixThumbSlider3.SecondValue;
                            sixThumbSlider3.ForthValue = sixThumbSlider3.SecondValue;
                            TueStartTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider3.SecondValue));
                            TueEndTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider3.SecondValue));
                        }
                        break;
                    case 4:
                        // Same steps as case 1, on the Tab4 and Wed controls and sixThumbSlider4.
                        Tab4_StartTime2.IsEnabled = WedStartTime2.IsEnabled = Tab4_EndTime2.IsEnabled = WedEndTime2.IsEnabled = cValue;
                        Tab4_chk3.IsHitTestVisible = chkWedTime3.IsHitTestVisible = (is24H & cValue);
                        sixThumbSlider4._ThirdSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider4._ForthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider4.progressBorder3.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab4_chk2.IsChecked = chkWedTime2.IsChecked = sixThumbSlider4.SecondInterval = cValue;
                        // Clamp for the Wed slider: the third and fourth thumbs are raised to
                        // SecondValue when they sit before it.
                        if (sixThumbSlider4.SecondValue > sixThumbSlider4.ThirdValue)
                        {
                            sixThumbSlider4.ThirdValue = sixThumbSlider4.SecondValue;
                            sixThumbSlider4.ForthValue = sixThumbSlider4.SecondValue;
                            WedStartTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider4.SecondValue));
                            WedEndTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider4.SecondValue));
                        }
                        break;
                    case 5:
                        // Same steps as case 1, on the Tab5 and Thur controls and sixThumbSlider5.
                        Tab5_StartTime2.IsEnabled = ThurStartTime2.IsEnabled = Tab5_EndTime2.IsEnabled = ThurEndTime2.IsEnabled = cValue;
                        Tab5_chk3.IsHitTestVisible = chkThurTime3.IsHitTestVisible = (is24H & cValue);
                        sixThumbSlider5._ThirdSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider5._ForthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider5.progressBorder3.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab5_chk2.IsChecked = chkThurTime2.IsChecked = sixThumbSlider5.SecondInterval = cValue;
                        // Clamp for the Thur slider, following the same rule as case 1.
                        if (sixThumbSlider5.SecondValue > sixThumbSlider5.ThirdValue)
                        {
                            sixThumbSlider5.ThirdValue = sixThumbSlider5.SecondValue;
                            sixThumbSlider5.ForthValue = sixThumbSlider5.SecondValue;
                            ThurStartTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider5.SecondValue));
                            ThurEndTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider5.SecondValue));
                        }
                        break;
                    case 6:
                        // Same steps as case 1, on the Tab6 and Fri controls and sixThumbSlider6.
                        Tab6_StartTime2.IsEnabled = FriStartTime2.IsEnabled = Tab6_EndTime2.IsEnabled = FriEndTime2.IsEnabled = cValue;
                        Tab6_chk3.IsHitTestVisible = chkFriTime3.IsHitTestVisible = (is24H & cValue);
                        sixThumbSlider6._ThirdSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider6._ForthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider6.progressBorder3.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab6_chk2.IsChecked = chkFriTime2.IsChecked = sixThumbSlider6.SecondInterval = cValue;
                        // Clamp for the Fri slider: only the Fri editors receive the formatted
                        // value.
                        if (sixThumbSlider6.SecondValue > sixThumbSlider6.ThirdValue)
                        {
                            sixThumbSlider6.ThirdValue = sixThumbSlider6.SecondValue;
                            sixThumbSlider6.ForthValue = sixThumbSlider6.SecondValue;
                            FriStartTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider6.SecondValue));
                            FriEndTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider6.SecondValue));
                        }
                        break;
                    case 7:
                        // Same steps as case 1, on the Tab7 and Sat controls and sixThumbSlider7.
                        Tab7_StartTime2.IsEnabled = SatStartTime2.IsEnabled = Tab7_EndTime2.IsEnabled = SatEndTime2.IsEnabled = cValue;
                        Tab7_chk3.IsHitTestVisible = chkSatTime3.IsHitTestVisible = (is24H & cValue);
                        sixThumbSlider7._ThirdSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider7._ForthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider7.progressBorder3.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab7_chk2.IsChecked = chkSatTime2.IsChecked = sixThumbSlider7.SecondInterval = cValue;
                        // Clamp for the Sat slider: when the thumbs are already at or after
                        // SecondValue, they stay put.
                        if (sixThumbSlider7.SecondValue > sixThumbSlider7.ThirdValue)
                        {
                            sixThumbSlider7.ThirdValue = sixThumbSlider7.SecondValue;
                            sixThumbSlider7.ForthValue = sixThumbSlider7.SecondValue;
                            SatStartTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider7.SecondValue));
                            SatEndTime2.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider7.SecondValue));
                        }
                        break;
                }
            }
            else if (tabnumber == 3)
            {
                // Third-interval branch. It mirrors the second-interval branch using the fifth and
                // sixth thumbs, progressBorder4 and the ThirdInterval flag. It changes no hit-test
                // setting, because no later interval depends on this one.
                switch (selectedTab)
                {
                    case 1:
                        // Enables or disables the third-interval start and end editors for Tab1
                        // and Sun together.
                        Tab1_StartTime3.IsEnabled = SunStartTime3.IsEnabled = Tab1_EndTime3.IsEnabled = SunEndTime3.IsEnabled = cValue;
                        // Shows the fifth and sixth thumbs only while the third interval is on.
                        // Hidden, rather than Collapsed, keeps the slider layout fixed.
                        sixThumbSlider1._FifthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider1._SixthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider1.progressBorder4.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        // These are the checkboxes whose clicks the second-interval branch gates.
                        // Setting them here keeps their checked state, and the slider's
                        // ThirdInterval flag, equal to cValue.
                        Tab1_chk3.IsChecked = chkSunTime3.IsChecked = sixThumbSlider1.ThirdInterval = cValue;
                        // The third interval's start thumb must not sit before the end of the
                        // second interval. For example, with ForthValue 900 and FifthValue 720,
                        // both FifthValue and SixthValue become 900. When FifthValue is already
                        // 900 or more, nothing changes.
                        if (sixThumbSlider1.ForthValue > sixThumbSlider1.FifthValue)
                        {
                            // FifthValue is set before SixthValue, so the interval ends up
                            // starting and ending at ForthValue.
                            sixThumbSlider1.FifthValue = sixThumbSlider1.ForthValue;
                            sixThumbSlider1.SixthValue = sixThumbSlider1.ForthValue;
                            // The Sun third-interval editors show the rounded ForthValue,
                            // formatted by clsFuncs, for both start and end.
                            SunStartTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider1.ForthValue));
                            SunEndTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider1.ForthValue));
                        }
                        break;
                    case 2:
                        // Same third-interval steps as case 1, on the Tab2 and Mon controls and
                        // sixThumbSlider2.
                        Tab2_StartTime3.IsEnabled = MonStartTime3.IsEnabled = Tab2_EndTime3.IsEnabled = MonEndTime3.IsEnabled = cValue;
                        sixThumbSlider2._FifthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider2._SixthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider2.progressBorder4.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab2_chk3.IsChecked = chkMonTime3.IsChecked = sixThumbSlider2.ThirdInterval = cValue;
                        // Clamp for the Mon slider: the fifth and sixth thumbs are raised to
                        // ForthValue if they lie before it.
                        if (sixThumbSlider2.ForthValue > sixThumbSlider2.FifthValue)
                        {
                            sixThumbSlider2.FifthValue = sixThumbSlider2.ForthValue;
                            sixThumbSlider2.SixthValue = sixThumbSlider2.ForthValue;
                            MonStartTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider2.ForthValue));
                            MonEndTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider2.ForthValue));
                        }
                        break;
                    case 3:
                        // Same third-interval steps as case 1, on the Tab3 and Tue controls and
                        // sixThumbSlider3.
                        Tab3_StartTime3.IsEnabled = TueStartTime3.IsEnabled = Tab3_EndTime3.IsEnabled = TueEndTime3.IsEnabled = cValue;
                        sixThumbSlider3._FifthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider3._SixthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider3.progressBorder4.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab3_chk3.IsChecked = chkTueTime3.IsChecked = sixThumbSlider3.ThirdInterval = cValue;
                        // Clamp for the Tue slider, with the same text update into the Tue editors
                        // only.
                        if (sixThumbSlider3.ForthValue > sixThumbSlider3.FifthValue)
                        {
                            sixThumbSlider3.FifthValue = sixThumbSlider3.ForthValue;
                            sixThumbSlider3.SixthValue = sixThumbSlider3.ForthValue;
                            TueStartTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider3.ForthValue));
                            TueEndTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider3.ForthValue));
                        }
                        break;
                    case 4:
                        // Same third-interval steps as case 1, on the Tab4 and Wed controls and
                        // sixThumbSlider4.
                        Tab4_StartTime3.IsEnabled = WedStartTime3.IsEnabled = Tab4_EndTime3.IsEnabled = WedEndTime3.IsEnabled = cValue;
                        sixThumbSlider4._FifthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider4._SixthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider4.progressBorder4.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab4_chk3.IsChecked = chkWedTime3.IsChecked = sixThumbSlider4.ThirdInterval = cValue;
                        // Clamp for the Wed slider, moving the fifth and sixth thumbs up to
                        // ForthValue when needed.
                        if (sixThumbSlider4.ForthValue > sixThumbSlider4.FifthValue)
                        {
                            sixThumbSlider4.FifthValue = sixThumbSlider4.ForthValue;
                            sixThumbSlider4.SixthValue = sixThumbSlider4.ForthValue;
                            WedStartTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider4.ForthValue));
                            WedEndTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider4.ForthValue));
                        }
                        break;
                    case 5:
                        // Same third-interval steps as case 1, on the Tab5 and Thur controls and
                        // sixThumbSlider5.
                        Tab5_StartTime3.IsEnabled = ThurStartTime3.IsEnabled = Tab5_EndTime3.IsEnabled = ThurEndTime3.IsEnabled = cValue;
                        sixThumbSlider5._FifthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider5._SixthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider5.progressBorder4.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab5_chk3.IsChecked = chkThurTime3.IsChecked = sixThumbSlider5.ThirdInterval = cValue;
                        // Clamp for the Thur slider, following the same rule as case 1.
                        if (sixThumbSlider5.ForthValue > sixThumbSlider5.FifthValue)
                        {
                            sixThumbSlider5.FifthValue = sixThumbSlider5.ForthValue;
                            sixThumbSlider5.SixthValue = sixThumbSlider5.ForthValue;
                            ThurStartTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider5.ForthValue));
                            ThurEndTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider5.ForthValue));
                        }
                        break;
                    case 6:
                        // Same third-interval steps as case 1, on the Tab6 and Fri controls and
                        // sixThumbSlider6.
                        Tab6_StartTime3.IsEnabled = FriStartTime3.IsEnabled = Tab6_EndTime3.IsEnabled = FriEndTime3.IsEnabled = cValue;
                        sixThumbSlider6._FifthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider6._SixthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider6.progressBorder4.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab6_chk3.IsChecked = chkFriTime3.IsChecked = sixThumbSlider6.ThirdInterval = cValue;
                        // Clamp for the Fri slider: the thumbs only move forward, never back.
                        if (sixThumbSlider6.ForthValue > sixThumbSlider6.FifthValue)
                        {
                            sixThumbSlider6.FifthValue = sixThumbSlider6.ForthValue;
                            sixThumbSlider6.SixthValue = sixThumbSlider6.ForthValue;
                            FriStartTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider6.ForthValue));
                            FriEndTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider6.ForthValue));
                        }
                        break;
                    case 7:
                        // Same third-interval steps as case 1, on the Tab7 and Sat controls and
                        // sixThumbSlider7.
                        Tab7_StartTime3.IsEnabled = SatStartTime3.IsEnabled = Tab7_EndTime3.IsEnabled = SatEndTime3.IsEnabled = cValue;
                        sixThumbSlider7._FifthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider7._SixthSlider.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        sixThumbSlider7.progressBorder4.Visibility = (cValue) ? Visibility.Visible : Visibility.Hidden;
                        Tab7_chk3.IsChecked = chkSatTime3.IsChecked = sixThumbSlider7.ThirdInterval = cValue;
                        // Clamp for the Sat slider: when FifthValue is at or after ForthValue, the
                        // thumbs and the Sat editors are left unchanged.
                        if (sixThumbSlider7.ForthValue > sixThumbSlider7.FifthValue)
                        {
                            sixThumbSlider7.FifthValue = sixThumbSlider7.ForthValue;
                            sixThumbSlider7.SixthValue = sixThumbSlider7.ForthValue;
                            SatStartTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider7.ForthValue));
                            SatEndTime3.Text = AppLib.lib.clsFuncs.Convert_ProperHourMinute(Convert.ToInt32(sixThumbSlider7.ForthValue));
                        }
                        break;
                }
            }
        }
    }
}
