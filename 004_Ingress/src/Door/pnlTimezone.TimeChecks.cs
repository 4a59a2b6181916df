/*
 * Turns one optional extra time interval of one of seven schedule rows on or off and keeps every
 * control tied to that interval consistent. tabnum picks the interval: 2 for the second interval,
 * 3 for the third. index_ from 1 to 7 picks the row, meaning one sixThumbSlider plus its
 * day-prefixed and Tab-prefixed time editors and checkboxes. For that interval the code enables or
 * disables both sets of start/end editors, shows or hides the two slider thumbs and their progress
 * border, and syncs both checkboxes with the slider's interval flag. It then pulls the new
 * interval's thumbs forward so they never start before the previous interval ends. The shared
 * field thirdIntervalAvailable decides whether turning on the second interval also makes the third
 * interval's checkboxes clickable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Any tabnum other than 2 or 3, or any index_ outside 1 to 7, falls through every switch
        /// and changes nothing. Checked is the new on/off state and is copied into enabled flags,
        /// visibility, checkbox state and the slider's interval flag. It can also be false, and the
        /// same steps then run with false.
        /// </summary>
        private void chkTime(int index_, int tabnum, bool Checked)
        {
            // The outer switch picks which interval's controls change. The inner switch repeats
            // one pattern for each of the seven rows, so a change to that pattern has to be made
            // seven times to keep the rows alike.
            switch (tabnum)
            {
                // Second interval: this uses the slider's third and fourth thumbs, progressBorder3
                // and the SecondInterval flag, and it checks the second thumb against the third.
                case 2:
                    switch (index_)
                    {
                        // Row 1 uses sixThumbSlider1 together with the Sun* and Tab1_* controls.
                        case 1:
                            // Each interval is edited in two places, the day-prefixed and the
                            // Tab-prefixed start/end editors. Both are switched together so
                            // neither copy stays editable while the other is locked.
                            Tab1_StartTime2.IsEnabled = SunStartTime2.IsEnabled = Checked;
                            Tab1_EndTime2.IsEnabled = SunEndTime2.IsEnabled = Checked;
                            // The third interval's checkboxes can be clicked only when
                            // thirdIntervalAvailable is true and the second interval is being
                            // turned on. Turning the second interval off makes them unclickable,
                            // but their checked state is left as it is.
                            chkSunTime3.IsHitTestVisible = Tab1_chk3.IsHitTestVisible = ((thirdIntervalAvailable) ? Checked : false);
                            // Visibility.Hidden keeps the thumb's layout space, so the other
                            // thumbs and borders do not move when it appears or disappears.
                            // Collapsed would give that space back and could shift them.
                            sixThumbSlider1._ThirdSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider1._ForthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            // progressBorder3 is the band for this interval. It is hidden and
                            // shown together with its two thumbs so the slider never draws a band
                            // without its handles.
                            sixThumbSlider1.progressBorder3.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            // A chained assignment is evaluated right to left. Checked goes first
                            // into SecondInterval and then into both IsChecked properties, which
                            // are nullable bools and never receive null here. So the slider flag
                            // and both checkboxes always end up with the same value.
                            chkSunTime2.IsChecked = Tab1_chk2.IsChecked = sixThumbSlider1.SecondInterval = Checked;
                            // Keeps the intervals in order. Example: if the second thumb is at 600
                            // and the third at 480, both the third and fourth thumbs move to 600,
                            // so the new interval starts as a zero-length span at the end of the
                            // second interval. If the third thumb is already at or past the
                            // second, nothing moves. This check runs whether Checked is true or
                            // false.
                            if (sixThumbSlider1.SecondValue > sixThumbSlider1.ThirdValue)
                            {
                                // Both the start and end thumbs are set to the second thumb's
                                // value, not only the start thumb. This keeps the fourth thumb
                                // from being left below the third.
                                sixThumbSlider1.ThirdValue = sixThumbSlider1.SecondValue;
                                sixThumbSlider1.ForthValue = sixThumbSlider1.SecondValue;
                                // The slider value goes through System.Convert.ToInt32 and then
                                // clsFuncs.Convert_ProperHourMinute. Both start and end editors
                                // get the same text, so they match the collapsed thumbs. The
                                // Tab-prefixed editors are not written here.
                                SunStartTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider1.SecondValue));
                                SunEndTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider1.SecondValue));
                            }
                            break;
                        // Row 2 is the same as row 1, using sixThumbSlider2 and the Mon* and
                        // Tab2_* controls.
                        case 2:
                            Tab2_StartTime2.IsEnabled = MonStartTime2.IsEnabled = Checked;
                            Tab2_EndTime2.IsEnabled = MonEndTime2.IsEnabled = Checked;
                            // If thirdIntervalAvailable is false, the third interval's checkboxes
                            // stay unclickable even after the second interval is turned on.
                            chkMonTime3.IsHitTestVisible = Tab2_chk3.IsHitTestVisible = ((thirdIntervalAvailable) ? Checked : false);
                            sixThumbSlider2._ThirdSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider2._ForthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider2.progressBorder3.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkMonTime2.IsChecked = Tab2_chk2.IsChecked = sixThumbSlider2.SecondInterval = Checked;
                            // The same clamp as row 1: a third thumb below the second thumb is
                            // pulled up to it, along with the fourth.
                            if (sixThumbSlider2.SecondValue > sixThumbSlider2.ThirdValue)
                            {
                                sixThumbSlider2.ThirdValue = sixThumbSlider2.SecondValue;
                                sixThumbSlider2.ForthValue = sixThumbSlider2.SecondValue;
                                MonStartTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider2.SecondValue));
                                MonEndTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider2.SecondValue));
                            }
                            break;
                        // Row 3 uses sixThumbSlider3 and the Tue* and Tab3_* controls.
                        case 3:
                            Tab3_StartTime2.IsEnabled = TueStartTime2.IsEnabled = Checked;
                            Tab3_EndTime2.IsEnabled = TueEndTime2.IsEnabled = Checked;
                            chkTueTime3.IsHitTestVisible = Tab3_chk3.IsHitTestVisible = ((thirdIntervalAvailable) ? Checked : false);
                            sixThumbSlider3._ThirdSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider3._ForthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider3.progressBorder3.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            // The checkboxes are set from code, so this method can be called
                            // without a click, and the two checkboxes follow along.
                            chkTueTime2.IsChecked = Tab3_chk2.IsChecked = sixThumbSlider3.SecondInterval = Checked;
                            if (sixThumbSlider3.SecondValue > sixThumbSlider3.ThirdValue)
                            {
                                sixThumbSlider3.ThirdValue = sixThumbSlider3.SecondValue;
                                sixThumbSlider3.ForthValue = sixThumbSlider3.SecondValue;
                                // Only the day-prefixed editors get the clamped time text.
                                // Tab3_StartTime2 and Tab3_EndTime2 keep whatever text they had.
                                TueStartTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider3.SecondValue));
                                TueEndTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider3.SecondValue));
                            }
                            break;
                        // Row 4 uses sixThumbSlider4 and the Wed* and Tab4_* controls.
                        case 4:
                            Tab4_StartTime2.IsEnabled = WedStartTime2.IsEnabled = Checked;
                            Tab4_EndTime2.IsEnabled = WedEndTime2.IsEnabled = Checked;
                            chkWedTime3.IsHitTestVisible = Tab4_chk3.IsHitTestVisible = ((thirdIntervalAvailable) ? Checked : false);
                            sixThumbSlider4._ThirdSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider4._ForthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider4.progressBorder3.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkWedTime2.IsChecked = Tab4_chk2.IsChecked = sixThumbSlider4.SecondInterval = Checked;
                            // Values are compared with >, so equal values, for example both at
                            // 720, are treated as already ordered and left as they are.
                            if (sixThumbSlider4.SecondValue > sixThumbSlider4.ThirdValue)
                            {
                                sixThumbSlider4.ThirdValue = sixThumbSlider4.SecondValue;
                                sixThumbSlider4.ForthValue = sixThumbSlider4.SecondValue;
                                WedStartTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider4.SecondValue));
                                WedEndTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider4.SecondValue));
                            }
                            break;
                        // Row 5 uses sixThumbSlider5 and the Thur* and Tab5_* controls.
                        case 5:
                            Tab5_StartTime2.IsEnabled = ThurStartTime2.IsEnabled = Checked;
                            Tab5_EndTime2.IsEnabled = ThurEndTime2.IsEnabled = Checked;
                            chkThurTime3.IsHitTestVisible = Tab5_chk3.IsHitTestVisible = ((thirdIntervalAvailable) ? Checked : false);
                            sixThumbSlider5._ThirdSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider5._ForthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider5.progressBorder3.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkThurTime2.IsChecked = Tab5_chk2.IsChecked = sixThumbSlider5.SecondInterval = Checked;
                            if (sixThumbSlider5.SecondValue > sixThumbSlider5.ThirdValue)
                            {
                                sixThumbSlider5.ThirdValue = sixThumbSlider5.SecondValue;
                                sixThumbSlider5.ForthValue = sixThumbSlider5.SecondValue;
                                ThurStartTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider5.SecondValue));
                                ThurEndTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider5.SecondValue));
                            }
                            break;
                        // Row 6 uses sixThumbSlider6 and the Fri* and Tab6_* controls.
                        case 6:
                            Tab6_StartTime2.IsEnabled = FriStartTime2.IsEnabled = Checked;
                            Tab6_EndTime2.IsEnabled = FriEndTime2.IsEnabled = Checked;
                            chkFriTime3.IsHitTestVisible = Tab6_chk3.IsHitTestVisible = ((thirdIntervalAvailable) ? Checked : false);
                            sixThumbSlider6._ThirdSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider6._ForthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider6.progressBorder3.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkFriTime2.IsChecked = Tab6_chk2.IsChecked = sixThumbSlider6.SecondInterval = Checked;
                            if (sixThumbSlider6.SecondValue > sixThumbSlider6.ThirdValue)
                            {
                                sixThumbSlider6.ThirdValue = sixThumbSlider6.SecondValue;
                                sixThumbSlider6.ForthValue = sixThumbSlider6.SecondValue;
                                FriStartTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider6.SecondValue));
                                FriEndTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider6.SecondValue));
                            }
                            break;
                        // Row 7 uses sixThumbSlider7 and the Sat* and Tab7_* controls. It is the
                        // last row this switch handles.
                        case 7:
                            Tab7_StartTime2.IsEnabled = SatStartTime2.IsEnabled = Checked;
                            Tab7_EndTime2.IsEnabled = SatEndTime2.IsEnabled = Checked;
                            chkSatTime3.IsHitTestVisible = Tab7_chk3.IsHitTestVisible = ((thirdIntervalAvailable) ? Checked : false);
                            sixThumbSlider7._ThirdSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider7._ForthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider7.progressBorder3.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkSatTime2.IsChecked = Tab7_chk2.IsChecked = sixThumbSlider7.SecondInterval = Checked;
                            if (sixThumbSlider7.SecondValue > sixThumbSlider7.ThirdValue)
                            {
                                sixThumbSlider7.ThirdValue = sixThumbSlider7.SecondValue;
                                sixThumbSlider7.ForthValue = sixThumbSlider7.SecondValue;
                                SatStartTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider7.SecondValue));
                                SatEndTime2.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider7.SecondValue));
                            }
                            break;

                    }
                    // Without this break the switch would not compile. It also marks that the
                    // second-interval changes never touch the third interval's thumbs or flag,
                    // apart from the clickability set above.
                    break;

                // Third interval: this uses the fifth and sixth thumbs, progressBorder4 and the
                // ThirdInterval flag, and it checks the fourth thumb (the second interval's end)
                // against the fifth. Here thirdIntervalAvailable is not checked, so a caller can
                // turn the third interval on even when its checkboxes cannot be clicked.
                case 3:
                    switch (index_)
                    {
                        // Row 1 of the third interval, again using sixThumbSlider1 and the Sun*
                        // and Tab1_* controls.
                        case 1:
                            Tab1_StartTime3.IsEnabled = SunStartTime3.IsEnabled = Checked;
                            Tab1_EndTime3.IsEnabled = SunEndTime3.IsEnabled = Checked;
                            // The fifth and sixth thumbs are hidden or shown the same way as the
                            // third and fourth thumbs in the second-interval branch.
                            sixThumbSlider1._FifthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider1._SixthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider1.progressBorder4.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            // Right-to-left chained assignment again: ThirdInterval is set first,
                            // then both third-interval checkboxes, all to Checked.
                            chkSunTime3.IsChecked = Tab1_chk3.IsChecked = sixThumbSlider1.ThirdInterval = Checked;
                            // Keeps the third interval after the second one. Example: if the
                            // fourth thumb is at 900 and the fifth at 840, both the fifth and
                            // sixth thumbs move to 900, and both third-interval editors show 900
                            // formatted. If the fifth thumb is at 960, nothing changes.
                            if (sixThumbSlider1.ForthValue > sixThumbSlider1.FifthValue)
                            {
                                sixThumbSlider1.FifthValue = sixThumbSlider1.ForthValue;
                                sixThumbSlider1.SixthValue = sixThumbSlider1.ForthValue;
                                // The text is built from ForthValue, which at this point equals
                                // the values just given to the fifth and sixth thumbs.
                                SunStartTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider1.ForthValue));
                                SunEndTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider1.ForthValue));
                            }
                            break;
                        // Row 2 is the same as row 1, using sixThumbSlider2 and the Mon* controls.
                        case 2:
                            Tab2_StartTime3.IsEnabled = MonStartTime3.IsEnabled = Checked;
                            Tab2_EndTime3.IsEnabled = MonEndTime3.IsEnabled = Checked;
                            sixThumbSlider2._FifthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider2._SixthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider2.progressBorder4.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkMonTime3.IsChecked = Tab2_chk3.IsChecked = sixThumbSlider2.ThirdInterval = Checked;
                            // This compares only the fourth and fifth thumbs. It does not look at
                            // whether the second interval is on, so a turned-off second interval's
                            // fourth thumb can still push the third interval forward.
                            if (sixThumbSlider2.ForthValue > sixThumbSlider2.FifthValue)
                            {
                                sixThumbSlider2.FifthValue = sixThumbSlider2.ForthValue;
                                sixThumbSlider2.SixthValue = sixThumbSlider2.ForthValue;
                                MonStartTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider2.ForthValue));
                                MonEndTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider2.ForthValue));
                            }
                            break;
                        // Row 3 uses sixThumbSlider3 and the Tue* controls.
                        case 3:
                            Tab3_StartTime3.IsEnabled = TueStartTime3.IsEnabled = Checked;
                            Tab3_EndTime3.IsEnabled = TueEndTime3.IsEnabled = Checked;
                            sixThumbSlider3._FifthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider3._SixthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider3.progressBorder4.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkTueTime3.IsChecked = Tab3_chk3.IsChecked = sixThumbSlider3.ThirdInterval = Checked;
                            if (sixThumbSlider3.ForthValue > sixThumbSlider3.FifthValue)
                            {
                                sixThumbSlider3.FifthValue = sixThumbSlider3.ForthValue;
                                sixThumbSlider3.SixthValue = sixThumbSlider3.ForthValue;
                                TueStartTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider3.ForthValue));
                                TueEndTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider3.ForthValue));
                            }
                            break;
                        // Row 4 uses sixThumbSlider4 and the Wed* controls.
                        case 4:
                            Tab4_StartTime3.IsEnabled = WedStartTime3.IsEnabled = Checked;
                            Tab4_EndTime3.IsEnabled = WedEndTime3.IsEnabled = Checked;
                            sixThumbSlider4._FifthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider4._SixthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider4.progressBorder4.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkWedTime3.IsChecked = Tab4_chk3.IsChecked = sixThumbSlider4.ThirdInterval = Checked;
                            if (sixThumbSlider4.ForthValue > sixThumbSlider4.FifthValue)
                            {
                                sixThumbSlider4.FifthValue = sixThumbSlider4.ForthValue;
                                sixThumbSlider4.SixthValue = sixThumbSlider4.ForthValue;
                                WedStartTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider4.ForthValue));
                                WedEndTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider4.ForthValue));
                            }
                            break;
                        // Row 5 uses sixThumbSlider5 and the Thur* controls.
                        case 5:
                            Tab5_StartTime3.IsEnabled = ThurStartTime3.IsEnabled = Checked;
                            Tab5_EndTime3.IsEnabled = ThurEndTime3.IsEnabled = Checked;
                            sixThumbSlider5._FifthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider5._SixthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider5.progressBorder4.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkThurTime3.IsChecked = Tab5_chk3.IsChecked = sixThumbSlider5.ThirdInterval = Checked;
                            if (sixThumbSlider5.ForthValue > sixThumbSlider5.FifthValue)
                            {
                                sixThumbSlider5.FifthValue = sixThumbSlider5.ForthValue;
                                sixThumbSlider5.SixthValue = sixThumbSlider5.ForthValue;
                                ThurStartTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider5.ForthValue));
                                ThurEndTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider5.ForthValue));
                            }
                            break;
                        // Row 6 uses sixThumbSlider6 and the Fri* controls.
                        case 6:
                            Tab6_StartTime3.IsEnabled = FriStartTime3.IsEnabled = Checked;
                            Tab6_EndTime3.IsEnabled = FriEndTime3.IsEnabled = Checked;
                            sixThumbSlider6._FifthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider6._SixthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider6.progressBorder4.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkFriTime3.IsChecked = Tab6_chk3.IsChecked = sixThumbSlider6.ThirdInterval = Checked;
                            if (sixThumbSlider6.ForthValue > sixThumbSlider6.FifthValue)
                            {
                                sixThumbSlider6.FifthValue = sixThumbSlider6.ForthValue;
                                sixThumbSlider6.SixthValue = sixThumbSlider6.ForthValue;
                                FriStartTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider6.ForthValue));
                                FriEndTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider6.ForthValue));
                            }
                            break;
                        // Row 7 uses sixThumbSlider7 and the Sat* controls. The Tab7_* editors are
                        // enabled or disabled but, like every Tab-prefixed editor, they get no
                        // text here.
                        case 7:
                            Tab7_StartTime3.IsEnabled = SatStartTime3.IsEnabled = Checked;
                            Tab7_EndTime3.IsEnabled = SatEndTime3.IsEnabled = Checked;
                            sixThumbSlider7._FifthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider7._SixthSlider.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            sixThumbSlider7.progressBorder4.Visibility = ((Checked) ? Visibility.Visible : Visibility.Hidden);
                            chkSatTime3.IsChecked = Tab7_chk3.IsChecked = sixThumbSlider7.ThirdInterval = Checked;
                            if (sixThumbSlider7.ForthValue > sixThumbSlider7.FifthValue)
                            {
                                sixThumbSlider7.FifthValue = sixThumbSlider7.ForthValue;
                                sixThumbSlider7.SixthValue = sixThumbSlider7.ForthValue;
                                // The clamped start and end text are identical, so the third
                                // interval shows a zero-length span until a thumb or editor
                                // changes it.
                                SatStartTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider7.ForthValue));
                                SatEndTime3.Text = clsFuncs.Convert_ProperHourMinute(System.Convert.ToInt32(sixThumbSlider7.ForthValue));
                            }
                            break;
                    }
                    // Ends the third-interval branch. No other tabnum value is handled, so calls
                    // with other values do nothing.
                    break;
            }


        }
    }
}
