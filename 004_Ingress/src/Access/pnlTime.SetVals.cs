/*
 * Loads one TimeController's daily schedule into the controls for a single weekday; SetVals0
 * through SetVals3 do this for Sunday, Monday, Tuesday and Wednesday with their Tab1 to Tab4 twins
 * and sixThumbSlider1 to 4. Every assignment is chained, so a day-named control and its TabN
 * counterpart always get the same value and the two views agree. Each method then chooses between
 * a no-access display, marked by a first range whose start converts to minute 1439 and end to
 * minute 0, and a normal display that puts up to three ranges on a six-thumb slider. Each ends by
 * passing its month argument to Tab_Header_Activate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using AppLib.lib;
using TimeController = Ingress.Door.TimeController;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for pnlTime.xaml
    /// </summary>
    public partial class pnlTime : UserControl
    {
        /// <summary>
        /// Fills the Sunday controls, the Tab1 controls and sixThumbSlider1 from T. In each chained
        /// line the value is assigned to the right-hand control first and then to the left-hand
        /// one.
        /// </summary>
        private void SetVals0(TimeController T, int month)
        {
            // The checked state of ranges 2 and 3 is copied whether or not the range is enabled;
            // the enabled flags are applied only to the text boxes further down.
            chkSunTime2.IsChecked = Tab1_chk2.IsChecked = T.Range_2_Checked;
            chkSunTime3.IsChecked = Tab1_chk3.IsChecked = T.Range_3_Checked;
            // Times go into the text boxes as the raw strings held by T. Only the slider values
            // below are converted to minutes.
            SunStartTime1.Text = Tab1_StartTime1.Text = T.StartTime_1;
            SunEndTime1.Text = Tab1_EndTime1.Text = T.EndTime_1;
            SunStartTime2.Text = Tab1_StartTime2.Text = T.StartTime_2;
            SunEndTime2.Text = Tab1_EndTime2.Text = T.EndTime_2;
            SunStartTime3.Text = Tab1_StartTime3.Text = T.StartTime_3;
            SunEndTime3.Text = Tab1_EndTime3.Text = T.EndTime_3;
            // The range 1 boxes are not enabled or disabled here; only ranges 2 and 3 follow
            // Range_2_Enabled and Range_3_Enabled.
            SunStartTime2.IsEnabled = Tab1_StartTime2.IsEnabled = T.Range_2_Enabled;
            SunEndTime2.IsEnabled = Tab1_EndTime2.IsEnabled = T.Range_2_Enabled;
            SunStartTime3.IsEnabled = Tab1_StartTime3.IsEnabled = T.Range_3_Enabled;
            SunEndTime3.IsEnabled = Tab1_EndTime3.IsEnabled = T.Range_3_Enabled;

            // The first two thumbs are made visible before the check. A slider that an earlier
            // load collapsed for no access therefore shows them again when a normal schedule
            // arrives.
            sixThumbSlider1._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider1._SecondSlider.Visibility = Visibility.Visible;
            // The pair start 1439 with end 0 is treated as no access for the whole day. In this
            // branch ranges 2 and 3 are not placed on the slider, even if their flags are set.
            if (T.StartTime_1.Convert_ProperMinute() == 1439 && T.EndTime_1.Convert_ProperMinute() == 0)
            {
                chkTab1_NoAccess.IsChecked = true;
                sixThumbSlider1._FirstSlider.Visibility = Visibility.Collapsed;
                sixThumbSlider1._SecondSlider.Visibility = Visibility.Collapsed;

                // The marker values are still written into the two hidden thumbs, so the slider
                // holds 1439 and 0 rather than values from a day loaded earlier.
                sixThumbSlider1.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider1.SecondValue = T.EndTime_1.Convert_ProperMinute();
                // Turns off the range 2 and 3 check boxes in both control sets, so no further
                // range can be switched on while the day is marked no access.
                chkSunTime2.IsEnabled = chkSunTime3.IsEnabled = Tab1_chk2.IsEnabled = Tab1_chk3.IsEnabled = false;
            }
            else
            {
                // This is the normal path: the no-access box is cleared and range 1 always fills
                // thumbs one and two.
                chkTab1_NoAccess.IsChecked = false;
                sixThumbSlider1.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider1.SecondValue = T.EndTime_1.Convert_ProperMinute();
                // Range 2 is placed on thumbs three and four only when it is enabled. Otherwise
                // those thumbs keep whatever value and visibility they already had, because this
                // method never sets them hidden.
                if (T.Range_2_Enabled)
                {
                    sixThumbSlider1.ThirdValue = T.StartTime_2.Convert_ProperMinute();
                    sixThumbSlider1.ForthValue = T.EndTime_2.Convert_ProperMinute();

                    sixThumbSlider1._ThirdSlider.Visibility = Visibility.Visible;
                    sixThumbSlider1._ForthSlider.Visibility = Visibility.Visible;
                }
                // Range 3 uses thumbs five and six on the same terms as range 2. It does not
                // depend on range 2 being enabled.
                if (T.Range_3_Enabled)
                {
                    sixThumbSlider1.FifthValue = T.StartTime_3.Convert_ProperMinute();
                    sixThumbSlider1.SixthValue = T.EndTime_3.Convert_ProperMinute();

                    sixThumbSlider1._FifthSlider.Visibility = Visibility.Visible;
                    sixThumbSlider1._SixthSlider.Visibility = Visibility.Visible;
                }
                // Turns the range 2 and 3 check boxes back on in both sets, undoing the disabling
                // done by an earlier no-access load.
                chkSunTime2.IsEnabled = chkSunTime3.IsEnabled = Tab1_chk2.IsEnabled = Tab1_chk3.IsEnabled = true;
            }
            // The month argument is used only here; it is passed on unchanged.
            Tab_Header_Activate(month);
        }
        /// <summary>
        /// Does the same as SetVals0 for the Monday controls, the Tab2 controls and
        /// sixThumbSlider2. A change to the rules in one of these four methods has to be repeated
        /// in the others for the days to behave alike.
        /// </summary>
        private void SetVals1(TimeController T, int month)
        {
            chkMonTime2.IsChecked = Tab2_chk2.IsChecked = T.Range_2_Checked;
            chkMonTime3.IsChecked = Tab2_chk3.IsChecked = T.Range_3_Checked;
            MonStartTime1.Text = Tab2_StartTime1.Text = T.StartTime_1;
            MonEndTime1.Text = Tab2_EndTime1.Text = T.EndTime_1;
            MonStartTime2.Text = Tab2_StartTime2.Text = T.StartTime_2;
            MonEndTime2.Text = Tab2_EndTime2.Text = T.EndTime_2;
            MonStartTime3.Text = Tab2_StartTime3.Text = T.StartTime_3;
            MonEndTime3.Text = Tab2_EndTime3.Text = T.EndTime_3;
            MonStartTime2.IsEnabled = Tab2_StartTime2.IsEnabled = T.Range_2_Enabled;
            MonEndTime2.IsEnabled = Tab2_EndTime2.IsEnabled = T.Range_2_Enabled;
            MonStartTime3.IsEnabled = Tab2_StartTime3.IsEnabled = T.Range_3_Enabled;
            MonEndTime3.IsEnabled = Tab2_EndTime3.IsEnabled = T.Range_3_Enabled;
            sixThumbSlider2._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider2._SecondSlider.Visibility = Visibility.Visible;
            // Same no-access test as for Sunday: start minute 1439 and end minute 0. A day whose
            // first range converts to, say, 480 and 1020 takes the else branch and shows the range
            // normally.
            if (T.StartTime_1.Convert_ProperMinute() == 1439 && T.EndTime_1.Convert_ProperMinute() == 0)
            {
                chkTab2_NoAccess.IsChecked = true;
                sixThumbSlider2._FirstSlider.Visibility = Visibility.Collapsed;
                sixThumbSlider2._SecondSlider.Visibility = Visibility.Collapsed;

                sixThumbSlider2.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider2.SecondValue = T.EndTime_1.Convert_ProperMinute();
                chkMonTime2.IsEnabled = chkMonTime3.IsEnabled = Tab2_chk2.IsEnabled = Tab2_chk3.IsEnabled = false;
            }
            else
            {
                chkTab2_NoAccess.IsChecked = false;
                sixThumbSlider2.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider2.SecondValue = T.EndTime_1.Convert_ProperMinute();
                // Thumbs three and four show range 2 only when Range_2_Enabled is true.
                if (T.Range_2_Enabled)
                {
                    sixThumbSlider2.ThirdValue = T.StartTime_2.Convert_ProperMinute();
                    sixThumbSlider2.ForthValue = T.EndTime_2.Convert_ProperMinute();

                    sixThumbSlider2._ThirdSlider.Visibility = Visibility.Visible;
                    sixThumbSlider2._ForthSlider.Visibility = Visibility.Visible;
                }
                if (T.Range_3_Enabled)
                {
                    sixThumbSlider2.FifthValue = T.StartTime_3.Convert_ProperMinute();
                    sixThumbSlider2.SixthValue = T.EndTime_3.Convert_ProperMinute();

                    sixThumbSlider2._FifthSlider.Visibility = Visibility.Visible;
                    sixThumbSlider2._SixthSlider.Visibility = Visibility.Visible;
                }
                // Re-enables the Monday and Tab2 range check boxes after any earlier no-access
                // state.
                chkMonTime2.IsEnabled = chkMonTime3.IsEnabled = Tab2_chk2.IsEnabled = Tab2_chk3.IsEnabled = true;
            }
            // The month is passed through to Tab_Header_Activate unchanged.
            Tab_Header_Activate(month);
        }
        /// <summary>
        /// Does the same as SetVals0 for the Tuesday controls, the Tab3 controls and
        /// sixThumbSlider3.
        /// </summary>
        private void SetVals2(TimeController T, int month)
        {
            chkTueTime2.IsChecked = Tab3_chk2.IsChecked = T.Range_2_Checked;
            chkTueTime3.IsChecked = Tab3_chk3.IsChecked = T.Range_3_Checked;
            TueStartTime1.Text = Tab3_StartTime1.Text = T.StartTime_1;
            TueEndTime1.Text = Tab3_EndTime1.Text = T.EndTime_1;
            TueStartTime2.Text = Tab3_StartTime2.Text = T.StartTime_2;
            TueEndTime2.Text = Tab3_EndTime2.Text = T.EndTime_2;
            TueStartTime3.Text = Tab3_StartTime3.Text = T.StartTime_3;
            TueEndTime3.Text = Tab3_EndTime3.Text = T.EndTime_3;
            TueStartTime2.IsEnabled = Tab3_StartTime2.IsEnabled = T.Range_2_Enabled;
            TueEndTime2.IsEnabled = Tab3_EndTime2.IsEnabled = T.Range_2_Enabled;
            TueStartTime3.IsEnabled = Tab3_StartTime3.IsEnabled = T.Range_3_Enabled;
            TueEndTime3.IsEnabled = Tab3_EndTime3.IsEnabled = T.Range_3_Enabled;
            sixThumbSlider3._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider3._SecondSlider.Visibility = Visibility.Visible;
            // Uses the same 1439 and 0 no-access marker on the Tuesday range 1.
            if (T.StartTime_1.Convert_ProperMinute() == 1439 && T.EndTime_1.Convert_ProperMinute() == 0)
            {
                chkTab3_NoAccess.IsChecked = true;
                sixThumbSlider3._FirstSlider.Visibility = Visibility.Collapsed;
                sixThumbSlider3._SecondSlider.Visibility = Visibility.Collapsed;

                sixThumbSlider3.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider3.SecondValue = T.EndTime_1.Convert_ProperMinute();
                chkTueTime2.IsEnabled = chkTueTime3.IsEnabled = Tab3_chk2.IsEnabled = Tab3_chk3.IsEnabled = false;
            }
            else
            {
                chkTab3_NoAccess.IsChecked = false;
                sixThumbSlider3.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider3.SecondValue = T.EndTime_1.Convert_ProperMinute();
                if (T.Range_2_Enabled)
                {
                    sixThumbSlider3.ThirdValue = T.StartTime_2.Convert_ProperMinute();
                    sixThumbSlider3.ForthValue = T.EndTime_2.Convert_ProperMinute();

                    sixThumbSlider3._ThirdSlider.Visibility = Visibility.Visible;
                    sixThumbSlider3._ForthSlider.Visibility = Visibility.Visible;
                }
                // Range 3 fills thumbs five and six only when it is enabled; a disabled range
                // leaves those thumbs as they were.
                if (T.Range_3_Enabled)
                {
                    sixThumbSlider3.FifthValue = T.StartTime_3.Convert_ProperMinute();
                    sixThumbSlider3.SixthValue = T.EndTime_3.Convert_ProperMinute();

                    sixThumbSlider3._FifthSlider.Visibility = Visibility.Visible;
                    sixThumbSlider3._SixthSlider.Visibility = Visibility.Visible;
                }
                chkTueTime2.IsEnabled = chkTueTime3.IsEnabled = Tab3_chk2.IsEnabled = Tab3_chk3.IsEnabled = true;
            }
            Tab_Header_Activate(month);
        }
        /// <summary>
        /// Does the same as SetVals0 for the Wednesday controls, the Tab4 controls and
        /// sixThumbSlider4.
        /// </summary>
        private void SetVals3(TimeController T, int month)
        {
            chkWedTime2.IsChecked = Tab4_chk2.IsChecked = T.Range_2_Checked;
            chkWedTime3.IsChecked = Tab4_chk3.IsChecked = T.Range_3_Checked;
            WedStartTime1.Text = Tab4_StartTime1.Text = T.StartTime_1;
            WedEndTime1.Text = Tab4_EndTime1.Text = T.EndTime_1;
            WedStartTime2.Text = Tab4_StartTime2.Text = T.StartTime_2;
            WedEndTime2.Text = Tab4_EndTime2.Text = T.EndTime_2;
            WedStartTime3.Text = Tab4_StartTime3.Text = T.StartTime_3;
            WedEndTime3.Text = Tab4_EndTime3.Text = T.EndTime_3;
            WedStartTime2.IsEnabled = Tab4_StartTime2.IsEnabled = T.Range_2_Enabled;
            WedEndTime2.IsEnabled = Tab4_EndTime2.IsEnabled = T.Range_2_Enabled;
            WedStartTime3.IsEnabled = Tab4_StartTime3.IsEnabled = T.Range_3_Enabled;
            WedEndTime3.IsEnabled = Tab4_EndTime3.IsEnabled = T.Range_3_Enabled;
            sixThumbSlider4._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider4._SecondSlider.Visibility = Visibility.Visible;
            // Uses the same no-access test on the Wednesday range 1 values.
            if (T.StartTime_1.Convert_ProperMinute() == 1439 && T.EndTime_1.Convert_ProperMinute() == 0)
            {
                chkTab4_NoAccess.IsChecked = true;
                sixThumbSlider4._FirstSlider.Visibility = Visibility.Collapsed;
                sixThumbSlider4._SecondSlider.Visibility = Visibility.Collapsed;

                sixThumbSlider4.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider4.SecondValue = T.EndTime_1.Convert_ProperMinute();
                // The Wednesday and Tab4 range check boxes are locked while the day is marked no
                // access.
                chkWedTime2.IsEnabled = chkWedTime3.IsEnabled = Tab4_chk2.IsEnabled = Tab4_chk3.IsEnabled = false;
            }
            else
            {
                chkTab4_NoAccess.IsChecked = false;
                sixThumbSlider4.FirstValue = T.StartTime_1.Convert_ProperMinute();
                sixThumbSlider4.SecondValue = T.EndTime_1.Convert_ProperMinute();
                if (T.Range_2_Enabled)
                {
                    sixThumbSlider4.ThirdValue = T.StartTime_2.Convert_ProperMinute();
                    sixThumbSlider4.ForthValue = T.EndTime_2.Convert_ProperMinute();

                    sixThumbSlider4._ThirdSlider.Visibility = Visibility.Visible;
                    sixThumbSlider4._ForthSlider.Visibility = Visibility.Visible;
                }
                // Range 3 values and thumbs five and six are set only for an enabled range.
                if (T.Range_3_Enabled)
                {
                    sixThumbSlider4.FifthValue = T.StartTime_3.Convert_ProperMinute();
                    sixThumbSlider4.SixthValue = T.EndTime_3.Convert_ProperMinute();

                    sixThumbSlider4._FifthSlider.Visibility = Visibility.Visible;
                    sixThumbSlider4._SixthSlider.Visibility = Visibility.Visible;
                }
                chkWedTime2.IsEnabled = chkWedTime3.IsEnabled = Tab4_chk2.IsEnabled = Tab4_chk3.IsEnabled = true;
            }
            // Ends with the same Tab_Header_Activate call on the month argument as the other three
            // methods.
            Tab_Header_Activate(month);
        }

    }
}
