/*
 * Drives the per-day time-range editors of pnlTime, where day tabs numbered 1 to 7 each have a
 * SixThumbSlider whose three thumb pairs mark up to three ranges, plus two sets of start/end text
 * edits and checkboxes that show the same values. SetTimeRangeEnabled turns the second or third
 * range of one day on or off across its edits, checkboxes and slider thumbs. The Show...TimeRange
 * methods cut four-character start and end fields out of a time string, show them in both edit
 * pairs and move the matching thumbs. The first of them also sets chkDay, and the later two read
 * the SecondValue it leaves behind. The click handlers either select a day tab or, once formLoaded
 * is true, copy one fixed day's times onto the selected tab through CopyDayTimes.
 */
using System.Windows;

using System.Windows.Controls;












using AppLib.lib;

using Ingress.lib;


using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;



namespace Ingress.Access

{
    /// <summary>
    /// Interaction logic for pnlTime.xaml

    /// </summary>



    public partial class pnlTime : UserControl

    {

        /// <summary>
        /// Turns the second (state 2) or third (state 3) range of one day on or off. SelectedTab 1
        /// to 7 picks the Sun to Sat controls and the TabN_ controls with the same number. Any
        /// other state or tab value matches no case and changes nothing. For the chosen range it
        /// enables or disables both start/end edit pairs, sets both checkboxes to the flag, and
        /// shows or hides the thumbs and progress border that draw the range. For example,
        /// SelectedTab 3 with state 2 and false greys out the Tue...2 and Tab3_...2 edits, unchecks
        /// chkTueTime2 and Tab3_chk2, and hides the third and fourth thumbs of sixThumbSlider3.
        /// </summary>
        void SetTimeRangeEnabled(int SelectedTab, int state, bool EnableOrDisable)

        {

            // state picks the range. 2 uses _ThirdSlider, _ForthSlider and progressBorder3; 3 uses
            // _FifthSlider, _SixthSlider and progressBorder4. The first thumb pair is not touched
            // by this method.
            switch (state)

            {

                case 2:

                    // Maps the day tab to its controls: 1 is the Sun set with Tab1_ and
                    // sixThumbSlider1, and so on up to 7, the Sat set with Tab7_ and
                    // sixThumbSlider7. Both edit sets of a day get the same values.
                    switch (SelectedTab)

                    {

                        case 1:

                            // The day-named editors and the Tab1_ editors below show the same
                            // range, so they are enabled or disabled together.
                            SunStartTime2.IsEnabled = EnableOrDisable;

                            SunEndTime2.IsEnabled = EnableOrDisable;

                            // The checkbox follows the flag, so disabling a range also unchecks
                            // it, and enabling it checks it.
                            chkSunTime2.IsChecked = EnableOrDisable;



                            Tab1_StartTime2.IsEnabled = EnableOrDisable;

                            Tab1_EndTime2.IsEnabled = EnableOrDisable;

                            Tab1_chk2.IsChecked = EnableOrDisable;



                            // Hidden, unlike Collapsed, leaves the elements' layout space
                            // reserved; it only stops them from being drawn.
                            if (EnableOrDisable == true)

                            {

                                // The third and fourth thumbs bound the second range, and
                                // progressBorder3 is the bar drawn for it, so all three are shown
                                // together.
                                this.sixThumbSlider1._ThirdSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider1._ForthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider1.progressBorder3.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                // Only visibility changes here. ThirdValue and ForthValue are not
                                // reset, so they keep whatever ShowSecondTimeRange or the user
                                // last set.
                                this.sixThumbSlider1._ThirdSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider1._ForthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider1.progressBorder3.Visibility = System.Windows.Visibility.Hidden;

                            }



                            break;

                        // Monday: the same steps on the Mon...2 controls, Tab2_ and
                        // sixThumbSlider2.
                        case 2:



                            MonStartTime2.IsEnabled = EnableOrDisable;

                            MonEndTime2.IsEnabled = EnableOrDisable;

                            chkMonTime2.IsChecked = EnableOrDisable;



                            Tab2_StartTime2.IsEnabled = EnableOrDisable;

                            Tab2_EndTime2.IsEnabled = EnableOrDisable;

                            Tab2_chk2.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider2._ThirdSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider2._ForthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider2.progressBorder3.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider2._ThirdSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider2._ForthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider2.progressBorder3.Visibility = System.Windows.Visibility.Hidden;

                            }



                            break;

                        // Tuesday: the Tue...2 controls, Tab3_ and sixThumbSlider3.
                        case 3:



                            TueStartTime2.IsEnabled = EnableOrDisable;

                            TueEndTime2.IsEnabled = EnableOrDisable;

                            chkTueTime2.IsChecked = EnableOrDisable;

                            

                            Tab3_StartTime2.IsEnabled = EnableOrDisable;

                            Tab3_EndTime2.IsEnabled = EnableOrDisable;

                            Tab3_chk2.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider3._ThirdSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider3._ForthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider3.progressBorder3.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider3._ThirdSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider3._ForthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider3.progressBorder3.Visibility = System.Windows.Visibility.Hidden;

                            }

                            break;

                        // Wednesday: the Wed...2 controls, Tab4_ and sixThumbSlider4.
                        case 4:

                            WedStartTime2.IsEnabled = EnableOrDisable;

                            WedEndTime2.IsEnabled = EnableOrDisable;

                            chkWedTime2.IsChecked = EnableOrDisable;



                            Tab4_StartTime2.IsEnabled = EnableOrDisable;

                            Tab4_EndTime2.IsEnabled = EnableOrDisable;

                            Tab4_chk2.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider4._ThirdSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider4._ForthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider4.progressBorder3.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider4._ThirdSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider4._ForthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider4.progressBorder3.Visibility = System.Windows.Visibility.Hidden;

                            }

                            break;

                        // Thursday uses the Thur prefix with Tab5_ and sixThumbSlider5.
                        case 5:

                            ThurStartTime2.IsEnabled = EnableOrDisable;

                            ThurEndTime2.IsEnabled = EnableOrDisable;

                            chkThurTime2.IsChecked = EnableOrDisable;



                            Tab5_StartTime2.IsEnabled = EnableOrDisable;

                            Tab5_EndTime2.IsEnabled = EnableOrDisable;

                            Tab5_chk2.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider5._ThirdSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider5._ForthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider5.progressBorder3.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider5._ThirdSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider5._ForthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider5.progressBorder3.Visibility = System.Windows.Visibility.Hidden;

                            }

                            break;

                        // Friday: the Fri...2 controls, Tab6_ and sixThumbSlider6.
                        case 6:

                            FriStartTime2.IsEnabled = EnableOrDisable;

                            FriEndTime2.IsEnabled = EnableOrDisable;

                            chkFriTime2.IsChecked = EnableOrDisable;



                            Tab6_StartTime2.IsEnabled = EnableOrDisable;

                            Tab6_EndTime2.IsEnabled = EnableOrDisable;

                            Tab6_chk2.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider6._ThirdSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider6._ForthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider6.progressBorder3.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider6._ThirdSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider6._ForthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider6.progressBorder3.Visibility = System.Windows.Visibility.Hidden;

                            }

                            break;

                        // Saturday: the Sat...2 controls, Tab7_ and sixThumbSlider7, the last day
                        // tab.
                        case 7:

                            SatStartTime2.IsEnabled = EnableOrDisable;

                            SatEndTime2.IsEnabled = EnableOrDisable;

                            chkSatTime2.IsChecked = EnableOrDisable;

                            

                            Tab7_StartTime2.IsEnabled = EnableOrDisable;

                            Tab7_EndTime2.IsEnabled = EnableOrDisable;

                            Tab7_chk2.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider7._ThirdSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider7._ForthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider7.progressBorder3.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider7._ThirdSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider7._ForthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider7.progressBorder3.Visibility = System.Windows.Visibility.Hidden;

                            }

                            break;

                    }



                    break;

                // Third range: the same layout as state 2, but the controls end in 3 and the
                // slider parts are the fifth and sixth thumbs with progressBorder4.
                case 3:



                    switch (SelectedTab)

                    {

                        case 1:



                            // Sunday's third-range editors, together with the Tab1_ ones below.
                            SunStartTime3.IsEnabled = EnableOrDisable;

                            SunEndTime3.IsEnabled = EnableOrDisable;

                            chkSunTime3.IsChecked = EnableOrDisable;

                            

                            Tab1_StartTime3.IsEnabled = EnableOrDisable;

                            Tab1_EndTime3.IsEnabled = EnableOrDisable;

                            Tab1_chk3.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                // The fifth and sixth thumbs and progressBorder4 show the third
                                // range, which sits after the second range's thumbs on the same
                                // slider.
                                this.sixThumbSlider1._FifthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider1._SixthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider1.progressBorder4.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                // As with state 2, FifthValue and SixthValue are left unchanged
                                // while they are hidden.
                                this.sixThumbSlider1._FifthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider1._SixthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider1.progressBorder4.Visibility = System.Windows.Visibility.Hidden;

                            }



                            break;

                        // Monday, third range, on sixThumbSlider2.
                        case 2:



                            MonStartTime3.IsEnabled = EnableOrDisable;

                            MonEndTime3.IsEnabled = EnableOrDisable;

                            chkMonTime3.IsChecked = EnableOrDisable;



                            Tab2_StartTime3.IsEnabled = EnableOrDisable;

                            Tab2_EndTime3.IsEnabled = EnableOrDisable;

                            Tab2_chk3.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider2._FifthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider2._SixthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider2.progressBorder4.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider2._FifthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider2._SixthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider2.progressBorder4.Visibility = System.Windows.Visibility.Hidden;

                            }



                            break;

                        // Tuesday, third range, on sixThumbSlider3.
                        case 3:



                            TueStartTime3.IsEnabled = EnableOrDisable;

                            TueEndTime3.IsEnabled = EnableOrDisable;

                            chkTueTime3.IsChecked = EnableOrDisable;



                            Tab3_StartTime3.IsEnabled = EnableOrDisable;

                            Tab3_EndTime3.IsEnabled = EnableOrDisable;

                            Tab3_chk3.IsChecked = EnableOrDisable;

                            

                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider3._FifthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider3._SixthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider3.progressBorder4.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider3._FifthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider3._SixthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider3.progressBorder4.Visibility = System.Windows.Visibility.Hidden;

                            }



                            break;

                        // Wednesday, third range, on sixThumbSlider4.
                        case 4:

                            WedStartTime3.IsEnabled = EnableOrDisable;

                            WedEndTime3.IsEnabled = EnableOrDisable;

                            chkWedTime3.IsChecked = EnableOrDisable;

                            

                            Tab4_StartTime3.IsEnabled = EnableOrDisable;

                            Tab4_EndTime3.IsEnabled = EnableOrDisable;

                            Tab4_chk3.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider4._FifthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider4._SixthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider4.progressBorder4.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider4._FifthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider4._SixthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider4.progressBorder4.Visibility = System.Windows.Visibility.Hidden;

                            }



                            break;

                        // Thursday, third range, on sixThumbSlider5.
                        case 5:

                            ThurStartTime3.IsEnabled = EnableOrDisable;

                            ThurEndTime3.IsEnabled = EnableOrDisable;

                            chkThurTime3.IsChecked = EnableOrDisable;



                            Tab5_StartTime3.IsEnabled = EnableOrDisable;

                            Tab5_EndTime3.IsEnabled = EnableOrDisable;

                            Tab5_chk3.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider5._FifthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider5._SixthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider5.progressBorder4.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider5._FifthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider5._SixthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider5.progressBorder4.Visibility = System.Windows.Visibility.Hidden;

                            }

                            break;

                        // Friday, third range, on sixThumbSlider6.
                        case 6:

                            FriStartTime3.IsEnabled = EnableOrDisable;

                            FriEndTime3.IsEnabled = EnableOrDisable;

                            chkFriTime3.IsChecked = EnableOrDisable;



                            Tab6_StartTime3.IsEnabled = EnableOrDisable;

                            Tab6_EndTime3.IsEnabled = EnableOrDisable;

                            Tab6_chk3.IsChecked = EnableOrDisable;

                            

                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider6._FifthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider6._SixthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider6.progressBorder4.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider6._FifthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider6._SixthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider6.progressBorder4.Visibility = System.Windows.Visibility.Hidden;

                            }



                            break;

                        // Saturday, third range, on sixThumbSlider7.
                        case 7:

                            SatStartTime3.IsEnabled = EnableOrDisable;

                            SatEndTime3.IsEnabled = EnableOrDisable;

                            chkSatTime3.IsChecked = EnableOrDisable;



                            Tab7_StartTime3.IsEnabled = EnableOrDisable;

                            Tab7_EndTime3.IsEnabled = EnableOrDisable;

                            Tab7_chk3.IsChecked = EnableOrDisable;



                            if (EnableOrDisable == true)

                            {

                                this.sixThumbSlider7._FifthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider7._SixthSlider.Visibility = System.Windows.Visibility.Visible;

                                this.sixThumbSlider7.progressBorder4.Visibility = System.Windows.Visibility.Visible;

                            }

                            else

                            {

                                this.sixThumbSlider7._FifthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider7._SixthSlider.Visibility = System.Windows.Visibility.Hidden;

                                this.sixThumbSlider7.progressBorder4.Visibility = System.Windows.Visibility.Hidden;

                            }

                            break;

                    }

                    break;

            }



        }

        /// <summary>
        /// Loads a day's first range from tabItemTime. The four characters at StartTime and the
        /// four at EndTime are passed through Convert_ProperTimeDisplay, and the results go to both
        /// edit pairs. For example, with StartTime 0 and EndTime 4, a string beginning "08001700"
        /// gives the raw pieces "0800" and "1700". Substring throws ArgumentOutOfRangeException if
        /// either index plus four runs past the end of the string. The raw pieces then choose one
        /// of two slider setups.
        /// </summary>
        void ShowFirstTimeRange(string tabItemTime, int StartTime, int EndTime, TextEdit ShowStartTime1, TextEdit ShowEndTime1, TextEdit ShowStartTime2, TextEdit ShowEndTime2, CheckEdit chk1, CheckEdit chk2, CheckEdit chk3, CheckEdit chk4, SixThumbSlider SliderRange, CheckEdit chkDay)

        {



            // Exactly four characters are read at each index. The check below compares the raw
            // slices, not the display text.
            string StartTimeEdit1 = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(tabItemTime.Substring(StartTime, 4));

            string EndTimeEdit1 = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(tabItemTime.Substring(EndTime, 4));



            // Both edit pairs get identical text, so the two views of the day agree.
            ShowStartTime1.Text = StartTimeEdit1;

            ShowEndTime1.Text = EndTimeEdit1;

            ShowStartTime2.Text = StartTimeEdit1;

            ShowEndTime2.Text = EndTimeEdit1;



            // The raw start and end slices are joined and compared as one string with the value
            // returned by z4YfmDYFPOC(1874780). A match selects the chkDay setup; anything else is
            // treated as an ordinary first range.
            if (tabItemTime.Substring(StartTime, 4) + tabItemTime.Substring(EndTime, 4) == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1874780))

            {

                // In the matched case chkDay is checked, and the first pair of thumbs is hidden
                // rather than set to a visible range.
                chkDay.IsChecked = true;

                SliderRange._FirstSlider.Visibility = System.Windows.Visibility.Hidden;

                SliderRange._SecondSlider.Visibility = System.Windows.Visibility.Hidden;



                // Both thumbs take the end time's minute value, so the first range has zero width.
                // SecondValue becomes the end time, and ShowSecondTimeRange and ShowThirdTimeRange
                // compare against it.
                SliderRange.FirstValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(EndTimeEdit1);

                SliderRange.SecondValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(EndTimeEdit1);



                // chk1 to chk4 are disabled in this branch and enabled in the other, so after this
                // method their state always matches the outcome of the comparison.
                chk1.IsEnabled = chk2.IsEnabled = chk3.IsEnabled = chk4.IsEnabled = false;

            }

            else

            {

                // Ordinary case: chkDay is cleared, and the first and second thumbs take the start
                // and end minute values.
                chkDay.IsChecked = false;

                // The first thumb pair's visibility is not set in this branch; only the values
                // change.
                SliderRange.FirstValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(StartTimeEdit1);

                SliderRange.SecondValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(EndTimeEdit1);



                // Re-enables the four checkboxes that the matched case disables.
                chk1.IsEnabled = chk2.IsEnabled = chk3.IsEnabled = chk4.IsEnabled = true;

            }

        }

        /// <summary>
        /// Loads the second range the same way as ShowFirstTimeRange: it slices, formats and shows
        /// the text in both edit pairs. It has no chkDay test. It moves ThirdValue and ForthValue,
        /// each only if the new value is not before SecondValue. Because ShowFirstTimeRange sets
        /// SecondValue, calling it first makes the guard compare against the same day's first-range
        /// end.
        /// </summary>
        void ShowSecondTimeRange(string tabItemTime, int StartTime, int EndTime, TextEdit ShowStartTime1, TextEdit ShowEndTime1, TextEdit ShowStartTime2, TextEdit ShowEndTime2, SixThumbSlider SliderRange)

        {

            string StartTimeEdit1 = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(tabItemTime.Substring(StartTime, 4));

            string EndTimeEdit1 = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(tabItemTime.Substring(EndTime, 4));



            ShowStartTime1.Text = StartTimeEdit1;

            ShowEndTime1.Text = EndTimeEdit1;

            ShowStartTime2.Text = StartTimeEdit1;

            ShowEndTime2.Text = EndTimeEdit1;



            // The local names differ from the properties they feed: ForthValue holds the start and
            // goes to ThirdValue, and SixthValue holds the end and goes to ForthValue.
            int ForthValue, SixthValue;



            // Minutes come from the formatted text, not the raw slice, so Convert_ProperMinute
            // receives what Convert_ProperTimeDisplay produced.
            ForthValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(StartTimeEdit1);

            SixthValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(EndTimeEdit1);



            // Each thumb is checked on its own. Example: with SecondValue 600, a start of 540
            // fails, so ThirdValue keeps its old value, while an end of 720 passes and ForthValue
            // becomes 720. A value equal to 600 also passes because the test is <=.
            if (SliderRange.SecondValue <= ForthValue) { SliderRange.ThirdValue = (int)ForthValue; }

            if (SliderRange.SecondValue <= SixthValue) { SliderRange.ForthValue = (int)SixthValue; }

        }

        /// <summary>
        /// The third-range counterpart of ShowSecondTimeRange: the same slicing and text display,
        /// writing FifthValue and SixthValue under the same kind of guard.
        /// </summary>
        void ShowThirdTimeRange(string tabItemTime, int StartTime, int EndTime, TextEdit ShowStartTime1, TextEdit ShowEndTime1, TextEdit ShowStartTime2, TextEdit ShowEndTime2, SixThumbSlider SliderRange)

        {

            string StartTimeEdit1 = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(tabItemTime.Substring(StartTime, 4));

            string EndTimeEdit1 = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(tabItemTime.Substring(EndTime, 4));



            ShowStartTime1.Text = StartTimeEdit1;

            ShowEndTime1.Text = EndTimeEdit1;

            ShowStartTime2.Text = StartTimeEdit1;

            ShowEndTime2.Text = EndTimeEdit1;



            int FifthValue, SixthValue;



            // Minute values are cast to int for the slider properties, as in the other two
            // loaders.
            FifthValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(StartTimeEdit1);

            SixthValue = (int)AppLib.lib.clsFuncs.Convert_ProperMinute(EndTimeEdit1);



            // The guard compares with SecondValue, the first range's end, not with ForthValue. A
            // value below SecondValue leaves that thumb where it was. Example: SecondValue 600 and
            // a start of 660 gives FifthValue 660.
            if (SliderRange.SecondValue <= FifthValue) { SliderRange.FifthValue = (int)FifthValue; }

            if (SliderRange.SecondValue <= SixthValue) { SliderRange.SixthValue = (int)SixthValue; }

        }

        /// <summary>
        /// Each SelectTabN_Click sets dXTabControl1 to index N. This matches the day numbers 1 to 7
        /// used by SetTimeRangeEnabled and by the copy handlers, which read SelectedIndex as the
        /// target day.
        /// </summary>
        void SelectTab1_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 1;
        }

        /// <summary>
        /// Index 2 is the Monday tab, with Tab2_ and sixThumbSlider2.
        /// </summary>
        void SelectTab2_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 2;
        }

        /// <summary>
        /// Index 3 is the Tuesday tab, with Tab3_ and sixThumbSlider3.
        /// </summary>
        void SelectTab3_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 3;
        }

        /// <summary>
        /// Index 4 is the Wednesday tab, with Tab4_ and sixThumbSlider4.
        /// </summary>
        void SelectTab4_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 4;
        }

        /// <summary>
        /// Index 5 is the Thursday tab, with Tab5_ and sixThumbSlider5.
        /// </summary>
        void SelectTab5_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 5;
        }

        /// <summary>
        /// Index 6 is the Friday tab, with Tab6_ and sixThumbSlider6.
        /// </summary>
        void SelectTab6_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 6;
        }

        /// <summary>
        /// Index 7 is the Saturday tab, with Tab7_ and sixThumbSlider7.
        /// </summary>
        void SelectTab7_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 7;
        }

        /// <summary>
        /// Copies day 1's times onto whichever day tab is selected. SelectedIndex 1 (the source
        /// itself) and any index outside 2 to 7 match no case, so nothing is copied.
        /// </summary>
        void CopyFromTab1_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is copied until formLoaded is true, so clicks before then have no effect.
            if (formLoaded == false)
            {
                return;
            }

            // The selected tab is the target. The first argument to CopyDayTimes is always this
            // handler's own day number and the second is the selected index, e.g. tab 4 selected
            // gives CopyDayTimes(1, 4).
            switch (dXTabControl1.SelectedIndex)
            {
                case 2:
                    CopyDayTimes(1, 2);

                    break;
                case 3:
                    CopyDayTimes(1, 3);

                    break;
                case 4:
                    CopyDayTimes(1, 4);

                    break;
                case 5:
                    CopyDayTimes(1, 5);

                    break;
                case 6:
                    CopyDayTimes(1, 6);

                    break;
                case 7:
                    CopyDayTimes(1, 7);

                    break;
            }

        }

        /// <summary>
        /// Copies day 2 onto the selected tab. Selecting tab 2 itself, or an index outside 1 to 7,
        /// does nothing.
        /// </summary>
        void CopyFromTab2_Click(object sender, RoutedEventArgs e)
        {
            // The same formLoaded check as in the other copy handlers.
            if (formLoaded == false)
            {
                return;
            }

            // Target cases are 1 and 3 to 7; for example, index 1 gives CopyDayTimes(2, 1).
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    CopyDayTimes(2, 1);

                    break;
                case 3:
                    CopyDayTimes(2, 3);

                    break;
                case 4:
                    CopyDayTimes(2, 4);

                    break;
                case 5:
                    CopyDayTimes(2, 5);

                    break;
                case 6:
                    CopyDayTimes(2, 6);

                    break;
                case 7:
                    CopyDayTimes(2, 7);

                    break;
            }

        }

        /// <summary>
        /// Copies day 3 onto the selected tab. Index 3 is skipped, because it would copy the day
        /// onto itself.
        /// </summary>
        void CopyFromTab3_Click(object sender, RoutedEventArgs e)
        {
            if (formLoaded == false)
            {
                return;
            }

            // Target cases are 1, 2 and 4 to 7, each passing 3 as the source.
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    CopyDayTimes(3, 1);

                    break;
                case 2:
                    CopyDayTimes(3, 2);

                    break;
                case 4:
                    CopyDayTimes(3, 4);

                    break;
                case 5:
                    CopyDayTimes(3, 5);

                    break;
                case 6:
                    CopyDayTimes(3, 6);

                    break;
                case 7:
                    CopyDayTimes(3, 7);

                    break;
            }

        }

        /// <summary>
        /// Copies day 4 onto the selected tab. Index 4 and indexes outside 1 to 7 do nothing.
        /// </summary>
        void CopyFromTab4_Click(object sender, RoutedEventArgs e)
        {
            if (formLoaded == false)
            {
                return;
            }

            // Target cases are 1 to 3 and 5 to 7, each passing 4 as the source.
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    CopyDayTimes(4, 1);

                    break;
                case 2:
                    CopyDayTimes(4, 2);

                    break;
                case 3:
                    CopyDayTimes(4, 3);

                    break;
                case 5:
                    CopyDayTimes(4, 5);

                    break;
                case 6:
                    CopyDayTimes(4, 6);

                    break;
                case 7:
                    CopyDayTimes(4, 7);

                    break;
            }

        }

        /// <summary>
        /// Copies day 5 onto the selected tab. Index 5 is skipped as its own source.
        /// </summary>
        void CopyFromTab5_Click(object sender, RoutedEventArgs e)
        {
            if (formLoaded == false)
            {
                return;
            }

            // Target cases are 1 to 4, 6 and 7; for example, index 7 gives CopyDayTimes(5, 7).
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    CopyDayTimes(5, 1);

                    break;
                case 2:
                    CopyDayTimes(5, 2);

                    break;
                case 3:
                    CopyDayTimes(5, 3);

                    break;
                case 4:
                    CopyDayTimes(5, 4);

                    break;
                case 6:
                    CopyDayTimes(5, 6);

                    break;
                case 7:
                    CopyDayTimes(5, 7);

                    break;
            }

        }

        /// <summary>
        /// Copies day 6 onto the selected tab, after the same formLoaded check. Index 6 itself
        /// matches no case.
        /// </summary>
        void CopyFromTab6_Click(object sender, RoutedEventArgs e)
        {
            if (formLoaded == false)
            {
                return;
            }

            // Target cases are 1 to 5 and 7, each passing 6 as the source.
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    CopyDayTimes(6, 1);

                    break;
                case 2:
                    CopyDayTimes(6, 2);

                    break;
                case 3:
                    CopyDayTimes(6, 3);

                    break;
                case 4:
                    CopyDayTimes(6, 4);

                    break;
                case 5:
                    CopyDayTimes(6, 5);

                    break;
                // Index 7, the Saturday tab, receives day 6's times.
                case 7:
                    CopyDayTimes(6, 7);

                    break;
            }

        }
    }

}
