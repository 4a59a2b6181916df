/*
 * Turns stored schedule strings into the state of a timezone editor: text boxes, check boxes and
 * one six-thumb slider per row, for seven rows. LoadTZSchedule splits the schedule string into
 * access, visitor and try-again blocks, fills missing parts from Constant defaults, and stores
 * them in class members before anything is drawn. It then calls Set_TZValue for every row first,
 * because Set_TZValue2 and Set_TZValue3 compare their values against the SecondValue that
 * Set_TZValue puts on each slider. Last, it reads one character per row from each holiday block
 * and passes it to SetUIHolidaySwitch, which turns the second or third time column of that row on
 * or off. The click handlers at the end only change the selected tab of dXTabControl1.
 */
using System.Windows;
using System.Windows.Controls;
using Ingress.Access;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;
using AppLib;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Core;
using static AppLib.lib.clsFuncs;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : System.Windows.Controls.UserControl
    {
        #region Method
        /// <summary>
        /// schString holds either one block of up to 56 characters or three 56-character blocks in
        /// a row, and HolString holds two 7-character holiday blocks. The TZ members are assigned
        /// first because every Set_TZValue call below reads from them, and each row reads from the
        /// same offsets in all three blocks.
        /// </summary>
        private void LoadTZSchedule(string schString, string HolString)
        {
            // A string of 1 to 56 characters becomes the access block, with the rest taken from
            // Constant.stringDefaultTZ starting at the same position. For example, 40 characters
            // are followed by the default from index 40 onward. An empty string skips this step,
            // so TZAccString keeps whatever value it already had.
            if ((schString.Length > 0) && (schString.Length <= 56))
                TZAccString = schString + Constant.stringDefaultTZ.Substring(schString.Length);

            // Any longer string is read as three back-to-back 56-character blocks at offsets 0, 56
            // and 112. It must therefore be at least 168 characters long, and HolString at least
            // 14, or Substring throws ArgumentOutOfRangeException. Characters past 168 are
            // ignored.
            if (schString.Length > 56)
            {
                TZAccString = schString.Substring(0, 56);
                TZVisitorString = schString.Substring(56, 56);
                TZTryString = schString.Substring(112, 56);

                // HolString is only read in this branch. Its first seven characters drive column 2
                // and the next seven drive column 3 in the loops at the end of the method.
                TZHolidayAccess = HolString.Substring(0, 7);
                TZHolidayVisit = HolString.Substring(7, 7);
            }
            else
            {
                // With a single block or empty input, the visitor, try-again and both holiday
                // strings are reset to the defaults, so values from an earlier load do not carry
                // over into this one.
                TZVisitorString = Constant.stringDefaultTZ;
                TZTryString = Constant.stringDefaultTZ;
                TZHolidayAccess = Constant.stringDefaultTZHo;
                TZHolidayVisit = Constant.stringDefaultTZHo;
            }

            // The offsets come in pairs: element 2k is the start field and element 2k+1 the end
            // field of row k+1, in an order chosen from the configured first day of week. Each
            // Set_TZValue call reads two 4-character fields, and seven rows of two such fields
            // account for the 56 characters of a block.
            int[] intArray = TimeZone_GetTimeZoneDayOfWeek(IngressLib.SystemSettings.FirstDayOfWeek);
            // Access
            Set_TZValue(TZAccString, intArray[0], intArray[1], SunStartTime1, SunEndTime1, Tab1_StartTime1, Tab1_EndTime1, chkSunTime2, chkSunTime3, Tab1_chk2, Tab1_chk3, sixThumbSlider1, chkTab1_NoAccess);
            // The access pass runs for all seven rows before the visitor and try-again passes. It
            // sets FirstValue and SecondValue on each slider, and the later passes use SecondValue
            // as their lower bound, so moving these calls below them would change which thumbs get
            // moved.
            Set_TZValue(TZAccString, intArray[2], intArray[3], MonStartTime1, MonEndTime1, Tab2_StartTime1, Tab2_EndTime1, chkMonTime2, chkMonTime3, Tab2_chk2, Tab2_chk3, sixThumbSlider2, chkTab2_NoAccess);
            Set_TZValue(TZAccString, intArray[4], intArray[5], TueStartTime1, TueEndTime1, Tab3_StartTime1, Tab3_EndTime1, chkTueTime2, chkTueTime3, Tab3_chk2, Tab3_chk3, sixThumbSlider3, chkTab3_NoAccess);
            Set_TZValue(TZAccString, intArray[6], intArray[7], WedStartTime1, WedEndTime1, Tab4_StartTime1, Tab4_EndTime1, chkWedTime2, chkWedTime3, Tab4_chk2, Tab4_chk3, sixThumbSlider4, chkTab4_NoAccess);
            Set_TZValue(TZAccString, intArray[8], intArray[9], ThurStartTime1, ThurEndTime1, Tab5_StartTime1, Tab5_EndTime1, chkThurTime2, chkThurTime3, Tab5_chk2, Tab5_chk3, sixThumbSlider5, chkTab5_NoAccess);
            Set_TZValue(TZAccString, intArray[10], intArray[11], FriStartTime1, FriEndTime1, Tab6_StartTime1, Tab6_EndTime1, chkFriTime2, chkFriTime3, Tab6_chk2, Tab6_chk3, sixThumbSlider6, chkTab6_NoAccess);
            Set_TZValue(TZAccString, intArray[12], intArray[13], SatStartTime1, SatEndTime1, Tab7_StartTime1, Tab7_EndTime1, chkSatTime2, chkSatTime3, Tab7_chk2, Tab7_chk3, sixThumbSlider7, chkTab7_NoAccess);

            // Visitor
            Set_TZValue2(TZVisitorString, intArray[0], intArray[1], SunStartTime2, SunEndTime2, Tab1_StartTime2, Tab1_EndTime2, sixThumbSlider1);
            // Each visitor call writes the row's column-2 times and may move thumbs three and four
            // of the same slider that the access call above has just positioned.
            Set_TZValue2(TZVisitorString, intArray[2], intArray[3], MonStartTime2, MonEndTime2, Tab2_StartTime2, Tab2_EndTime2, sixThumbSlider2);
            Set_TZValue2(TZVisitorString, intArray[4], intArray[5], TueStartTime2, TueEndTime2, Tab3_StartTime2, Tab3_EndTime2, sixThumbSlider3);
            Set_TZValue2(TZVisitorString, intArray[6], intArray[7], WedStartTime2, WedEndTime2, Tab4_StartTime2, Tab4_EndTime2, sixThumbSlider4);
            Set_TZValue2(TZVisitorString, intArray[8], intArray[9], ThurStartTime2, ThurEndTime2, Tab5_StartTime2, Tab5_EndTime2, sixThumbSlider5);
            Set_TZValue2(TZVisitorString, intArray[10], intArray[11], FriStartTime2, FriEndTime2, Tab6_StartTime2, Tab6_EndTime2, sixThumbSlider6);
            Set_TZValue2(TZVisitorString, intArray[12], intArray[13], SatStartTime2, SatEndTime2, Tab7_StartTime2, Tab7_EndTime2, sixThumbSlider7);
            
            // Try Again
            Set_TZValue3(TZTryString, intArray[0], intArray[1], SunStartTime3, SunEndTime3, Tab1_StartTime3, Tab1_EndTime3, sixThumbSlider1);
            // Each try-again call writes the row's column-3 times and may move thumbs five and six
            // of that row's slider, using the same start and end offsets as the other two passes.
            Set_TZValue3(TZTryString, intArray[2], intArray[3], MonStartTime3, MonEndTime3, Tab2_StartTime3, Tab2_EndTime3, sixThumbSlider2);
            Set_TZValue3(TZTryString, intArray[4], intArray[5], TueStartTime3, TueEndTime3, Tab3_StartTime3, Tab3_EndTime3, sixThumbSlider3);
            Set_TZValue3(TZTryString, intArray[6], intArray[7], WedStartTime3, WedEndTime3, Tab4_StartTime3, Tab4_EndTime3, sixThumbSlider4);
            Set_TZValue3(TZTryString, intArray[8], intArray[9], ThurStartTime3, ThurEndTime3, Tab5_StartTime3, Tab5_EndTime3, sixThumbSlider5);
            Set_TZValue3(TZTryString, intArray[10], intArray[11], FriStartTime3, FriEndTime3, Tab6_StartTime3, Tab6_EndTime3, sixThumbSlider6);
            Set_TZValue3(TZTryString, intArray[12], intArray[13], SatStartTime3, SatEndTime3, Tab7_StartTime3, Tab7_EndTime3, sixThumbSlider7);

            // intArraytb holds 1-based positions into the holiday strings, hence the -1 before
            // Substring. Row i reads the character at position intArraytb[i-1]-1, so the order of
            // days follows the configured first day of week, just as it does for the schedule
            // offsets.
            int[] intArraytb = TimeZone_GetValueDayOfWeek(IngressLib.SystemSettings.FirstDayOfWeek);
            // These loops run after every Set_TZValue call. They set IsChecked on the same column
            // check boxes whose IsEnabled state Set_TZValue chose, and they set the visibility of
            // thumbs three to six.
            for (int i = 1; i <= 7; i++)
            {
                // Only the character "1" turns column 2 on; any other character turns it off. For
                // example, if intArraytb[0] is 3, row 1 uses the third character of
                // TZHolidayAccess.
                string strMybit = TZHolidayAccess.Substring(intArraytb[i - 1] - 1, 1);
                SetUIHolidaySwitch(i, 2, strMybit == "1");
            }

            for (int i = 1; i <= 7; i++)
            {
                // The second holiday string is read the same way and drives column 3 of each row.
                string strHol = TZHolidayVisit.Substring(intArraytb[i - 1] - 1, 1);
                SetUIHolidaySwitch(i, 3, strHol == "1");
            }
        }

        /// <summary>
        /// Switches one time column of one row: index 1 to 7 picks the row and col 2 or 3 picks the
        /// column; any other index or col leaves every control unchanged. The row's two editor
        /// pairs (day-named and Tab-named) are enabled together and both check boxes get the same
        /// state, so the two views of the row stay in step.
        /// </summary>
        private void SetUIHolidaySwitch(int index, int col, bool switched)
        {
            // Column 2 belongs to thumbs three and four and progressBorder3 of the row's slider.
            if (col == 2)
            {
                switch (index)
                {
                    case 1:
                        SunStartTime2.IsEnabled = switched;
                        SunEndTime2.IsEnabled = switched;
                        chkSunTime2.IsChecked = switched;
                        Tab1_StartTime2.IsEnabled = switched;
                        Tab1_EndTime2.IsEnabled = switched;
                        Tab1_chk2.IsChecked = switched;

                        // Visibility.Hidden keeps the thumbs' layout space, so the slider's layout
                        // does not shift when a column is turned off.
                        if (switched == true)
                        {
                            sixThumbSlider1._ThirdSlider.Visibility = Visibility.Visible;
                            sixThumbSlider1._ForthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider1.progressBorder3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider1._ThirdSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider1._ForthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider1.progressBorder3.Visibility = Visibility.Hidden;
                        }
                        break;

                    case 2:
                        MonStartTime2.IsEnabled = switched;
                        MonEndTime2.IsEnabled = switched;
                        chkMonTime2.IsChecked = switched;
                        Tab2_StartTime2.IsEnabled = switched;
                        Tab2_EndTime2.IsEnabled = switched;
                        Tab2_chk2.IsChecked = switched;
                                               
                        if (switched == true)
                        {
                            sixThumbSlider2._ThirdSlider.Visibility = Visibility.Visible;
                            sixThumbSlider2._ForthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider2.progressBorder3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider2._ThirdSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider2._ForthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider2.progressBorder3.Visibility = Visibility.Hidden;
                        }
                        break;
                    // Rows 3 to 7 follow the same pattern, each with its own editors, check boxes
                    // and slider.
                    case 3:
                        TueStartTime2.IsEnabled = switched;
                        TueEndTime2.IsEnabled = switched;
                        chkTueTime2.IsChecked = switched;
                        Tab3_StartTime2.IsEnabled = switched;
                        Tab3_EndTime2.IsEnabled = switched;
                        Tab3_chk2.IsChecked = switched;
                        
                        if (switched == true)
                        {
                            sixThumbSlider3._ThirdSlider.Visibility = Visibility.Visible;
                            sixThumbSlider3._ForthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider3.progressBorder3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider3._ThirdSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider3._ForthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider3.progressBorder3.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 4:
                        WedStartTime2.IsEnabled = switched;
                        WedEndTime2.IsEnabled = switched;
                        chkWedTime2.IsChecked = switched;
                        Tab4_StartTime2.IsEnabled = switched;
                        Tab4_EndTime2.IsEnabled = switched;
                        Tab4_chk2.IsChecked = switched;
                        
                        if (switched == true)
                        {
                            sixThumbSlider4._ThirdSlider.Visibility = Visibility.Visible;
                            sixThumbSlider4._ForthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider4.progressBorder3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider4._ThirdSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider4._ForthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider4.progressBorder3.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 5:
                        ThurStartTime2.IsEnabled = switched;
                        ThurEndTime2.IsEnabled = switched;
                        chkThurTime2.IsChecked = switched;
                        Tab5_StartTime2.IsEnabled = switched;
                        Tab5_EndTime2.IsEnabled = switched;
                        Tab5_chk2.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider5._ThirdSlider.Visibility = Visibility.Visible;
                            sixThumbSlider5._ForthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider5.progressBorder3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider5._ThirdSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider5._ForthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider5.progressBorder3.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 6:
                        FriStartTime2.IsEnabled = switched;
                        FriEndTime2.IsEnabled = switched;
                        chkFriTime2.IsChecked = switched;
                        Tab6_StartTime2.IsEnabled = switched;
                        Tab6_EndTime2.IsEnabled = switched;
                        Tab6_chk2.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider6._ThirdSlider.Visibility = Visibility.Visible;
                            sixThumbSlider6._ForthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider6.progressBorder3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider6._ThirdSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider6._ForthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider6.progressBorder3.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 7:
                        SatStartTime2.IsEnabled = switched;
                        SatEndTime2.IsEnabled = switched;
                        chkSatTime2.IsChecked = switched;
                        Tab7_StartTime2.IsEnabled = switched;
                        Tab7_EndTime2.IsEnabled = switched;
                        Tab7_chk2.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider7._ThirdSlider.Visibility = Visibility.Visible;
                            sixThumbSlider7._ForthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider7.progressBorder3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider7._ThirdSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider7._ForthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider7.progressBorder3.Visibility = Visibility.Hidden;
                        }
                        break;
                }
            }
            else if (col == 3)
            {
                // Column 3 uses thumbs five and six and progressBorder4 in the same way that
                // column 2 uses thumbs three and four and progressBorder3.
                switch (index)
                {
                    case 1:
                        SunStartTime3.IsEnabled = switched;
                        SunEndTime3.IsEnabled = switched;
                        chkSunTime3.IsChecked = switched;
                        Tab1_StartTime3.IsEnabled = switched;
                        Tab1_EndTime3.IsEnabled = switched;
                        Tab1_chk3.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider1._FifthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider1._SixthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider1.progressBorder4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider1._FifthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider1._SixthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider1.progressBorder4.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 2:
                        MonStartTime3.IsEnabled = switched;
                        MonEndTime3.IsEnabled = switched;
                        chkMonTime3.IsChecked = switched;
                        Tab2_StartTime3.IsEnabled = switched;
                        Tab2_EndTime3.IsEnabled = switched;
                        Tab2_chk3.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider2._FifthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider2._SixthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider2.progressBorder4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider2._FifthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider2._SixthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider2.progressBorder4.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 3:
                        TueStartTime3.IsEnabled = switched;
                        TueEndTime3.IsEnabled = switched;
                        chkTueTime3.IsChecked = switched;
                        Tab3_StartTime3.IsEnabled = switched;
                        Tab3_EndTime3.IsEnabled = switched;
                        Tab3_chk3.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider3._FifthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider3._SixthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider3.progressBorder4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider3._FifthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider3._SixthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider3.progressBorder4.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 4:
                        WedStartTime3.IsEnabled = switched;
                        WedEndTime3.IsEnabled = switched;
                        chkWedTime3.IsChecked = switched;
                        Tab4_StartTime3.IsEnabled = switched;
                        Tab4_EndTime3.IsEnabled = switched;
                        Tab4_chk3.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider4._FifthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider4._SixthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider4.progressBorder4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider4._FifthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider4._SixthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider4.progressBorder4.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 5:
                        ThurStartTime3.IsEnabled = switched;
                        ThurEndTime3.IsEnabled = switched;
                        chkThurTime3.IsChecked = switched;
                        Tab5_StartTime3.IsEnabled = switched;
                        Tab5_EndTime3.IsEnabled = switched;
                        Tab5_chk3.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider5._FifthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider5._SixthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider5.progressBorder4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider5._FifthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider5._SixthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider5.progressBorder4.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 6:
                        FriStartTime3.IsEnabled = switched;
                        FriEndTime3.IsEnabled = switched;
                        chkFriTime3.IsChecked = switched;
                        Tab6_StartTime3.IsEnabled = switched;
                        Tab6_EndTime3.IsEnabled = switched;
                        Tab6_chk3.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider6._FifthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider6._SixthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider6.progressBorder4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider6._FifthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider6._SixthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider6.progressBorder4.Visibility = Visibility.Hidden;
                        }
                        break;
                    case 7:
                        SatStartTime3.IsEnabled = switched;
                        SatEndTime3.IsEnabled = switched;
                        chkSatTime3.IsChecked = switched;
                        Tab7_StartTime3.IsEnabled = switched;
                        Tab7_EndTime3.IsEnabled = switched;
                        Tab7_chk3.IsChecked = switched;

                        if (switched == true)
                        {
                            sixThumbSlider7._FifthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider7._SixthSlider.Visibility = Visibility.Visible;
                            sixThumbSlider7.progressBorder4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            sixThumbSlider7._FifthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider7._SixthSlider.Visibility = Visibility.Hidden;
                            sixThumbSlider7.progressBorder4.Visibility = Visibility.Hidden;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Fills one row of the access column. The 4-character fields at startDayIndex and
        /// startTimeIndex become the start and end text, are copied to both editor pairs, and set
        /// the first two slider thumbs. LoadTZSchedule passes the row's column-2 and column-3 check
        /// boxes as Visitor and Try, and passes Tab1_chk2 and Tab1_chk3 as the matching Tab-view
        /// boxes.
        /// </summary>
        private void Set_TZValue(string stringTZ, int startDayIndex, int startTimeIndex, TextEdit Start1, TextEdit End1, TextEdit Start2, TextEdit End2, CheckEdit Visitor, CheckEdit Try, CheckEdit Tab1_chk2, CheckEdit Tab1_chk3, SixThumbSlider sixThumbSlider1, CheckEdit Tab1_NoAccess)
        {
            // stringTZ must extend at least four characters past each offset, or Substring throws.
            string sTemp = Convert_ProperTimeDisplay(stringTZ.Substring(startDayIndex, 4));
            string eTemp = Convert_ProperTimeDisplay(stringTZ.Substring(startTimeIndex, 4));

            Start1.Text = sTemp;
            End1.Text = eTemp;
            Start2.Text = sTemp;
            End2.Text = eTemp;

            // The test compares the raw 8 characters, not the converted display text, with
            // Constant.stringDefaultTZInTZString. A match marks the row as No Access.
            if((stringTZ.Substring(startDayIndex, 4) + stringTZ.Substring(startTimeIndex, 4)) == Constant.stringDefaultTZInTZString)
            {
                Tab1_NoAccess.IsChecked = true;

                // For No Access, thumbs one and two are hidden and both are placed at the end
                // value, so the access range has zero width. The column-2 and column-3 check boxes
                // are disabled, so the user cannot turn on those columns for this row.
                sixThumbSlider1._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1.FirstValue = Convert_ProperMinute(eTemp);
                sixThumbSlider1.SecondValue = Convert_ProperMinute(eTemp);
                // In a chained assignment, Try.IsEnabled is set to false and that value is then
                // assigned to Visitor.IsEnabled.
                Visitor.IsEnabled = Try.IsEnabled = false;
                Tab1_chk2.IsEnabled = Tab1_chk3.IsEnabled = false;
            }
            else
            {
                Tab1_NoAccess.IsChecked = false;
                // Otherwise the first two thumbs take the start and end values and the check boxes
                // are enabled again; thumb visibility is not changed in this branch.
                sixThumbSlider1.FirstValue = Convert_ProperMinute(sTemp);
                sixThumbSlider1.SecondValue = Convert_ProperMinute(eTemp);
                Visitor.IsEnabled = Try.IsEnabled = true;
                Tab1_chk2.IsEnabled = Tab1_chk3.IsEnabled = true;
            }
        }

        /// <summary>
        /// Fills a row's column-2 editors from the visitor block the same way Set_TZValue does,
        /// then moves thumbs three and four. It reads SecondValue, so it has to run after
        /// Set_TZValue for the same slider.
        /// </summary>
        private void Set_TZValue2(string stringTZ, int startDayIndex, int startTimeIndex, TextEdit Start1, TextEdit End1, TextEdit Start2, TextEdit End2, SixThumbSlider sixThumbSlider1)
        {
            string sTemp = Convert_ProperTimeDisplay(stringTZ.Substring(startDayIndex, 4));
            string eTemp = Convert_ProperTimeDisplay(stringTZ.Substring(startTimeIndex, 4));

            Start1.Text = sTemp;
            End1.Text = eTemp;
            Start2.Text = sTemp;
            End2.Text = eTemp;

            int sVal = Convert_ProperMinute(sTemp);
            int eVal = Convert_ProperMinute(eTemp);
            
            // A value below the access end thumb is not written, and that thumb keeps its earlier
            // position; a value equal to SecondValue is accepted. For example, with SecondValue
            // 720, a start that converts to 600 leaves ThirdValue unchanged, while an end that
            // converts to 900 sets ForthValue to 900.
            if (sixThumbSlider1.SecondValue <= sVal)
                sixThumbSlider1.ThirdValue = sVal;
            if (sixThumbSlider1.SecondValue <= eVal)
                sixThumbSlider1.ForthValue = eVal;
        }

        /// <summary>
        /// Same steps as Set_TZValue2, but for the try-again block, writing the column-3 editors
        /// and thumbs five and six.
        /// </summary>
        private void Set_TZValue3(string stringTZ, int startDayIndex, int startTimeIndex, TextEdit Start1, TextEdit End1, TextEdit Start2, TextEdit End2, SixThumbSlider sixThumbSlider1)
        {
            string sTemp = Convert_ProperTimeDisplay(stringTZ.Substring(startDayIndex, 4));
            string eTemp = Convert_ProperTimeDisplay(stringTZ.Substring(startTimeIndex, 4));

            Start1.Text = sTemp;
            End1.Text = eTemp;
            Start2.Text = sTemp;
            End2.Text = eTemp;

            int sVal = Convert_ProperMinute(sTemp);
            int eVal = Convert_ProperMinute(eTemp);

            // The lower bound is still SecondValue, not ForthValue, so the try-again thumbs are
            // compared only with the access end thumb.
            if (sixThumbSlider1.SecondValue <= sVal)
                sixThumbSlider1.FifthValue = sVal;
            if (sixThumbSlider1.SecondValue <= eVal)
                sixThumbSlider1.SixthValue = eVal;
        }

        /// <summary>
        /// Tab indices are zero-based, so 1 selects the second tab of dXTabControl1. Each of these
        /// handlers only changes the selected tab; none reads or saves schedule data.
        /// </summary>
        private void ThirdPageButton_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 1;
        }

        /// <summary>
        /// Index 2 selects the third tab.
        /// </summary>
        private void BackButton_Click_1(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 2;
        }

        /// <summary>
        /// Index 3 selects the fourth tab.
        /// </summary>
        private void AssignAccessButton_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 3;
        }

        /// <summary>
        /// Index 4 selects the fifth tab.
        /// </summary>
        private void SecondPageButton_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 4;
        }

        /// <summary>
        /// Index 5 selects the sixth tab, so dXTabControl1 needs at least six tabs for this handler
        /// to select one.
        /// </summary>
        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            dXTabControl1.SelectedIndex = 5;
        }
        #endregion
    }
}
