/*
 * Keeps a week of time ranges in step across text fields and per-day six-thumb sliders, and copies
 * one day's ranges onto another day. SetDoneTimeZoneValue turns an entered time into the app's
 * time format and routes it by range and weekday. Process_0 and Process_1 handle range 1, and
 * Process_2 and Process_3 handle ranges 2 and 3; each writes the chosen field and moves the
 * matching thumb. CopyRanges reads one day's editors into a TimeController and passes it to the
 * Load method for the target day. Both halves share bIsLoading: while CopyRanges holds it raised,
 * SetDoneTimeZoneValue ignores every incoming value.
 */
using System;
using System.Collections.Concurrent;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.IO.Compression;
using Newtonsoft.Json;
using Ingress.Properties;
using Ingress.Access;
using AppLib.lib;
using AppLib.Data;
using NAudio.Wave;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using VideoOS.Platform.Messaging;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
#pragma warning disable CS4014

        #region Local Methods
        /// <summary>
        /// Handles one entered time. p_IsStart picks a start or end field, and pIsRange1 picks the
        /// day field over its tab counterpart. The method returns nothing; its effects are field
        /// text, thumb values, thumb visibility and the no-access box. Nothing here catches
        /// exceptions. A parse failure in Convert.ToDateTime, or any failure inside Process_2 or
        /// Process_3, reaches the caller, while Process_0 and Process_1 swallow their own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDoneTimeZoneValue(int pTimeZone, int pTab, string p_data, bool p_IsStart, bool pIsRange1)
        {
            // bIsLoading is raised by CopyRanges while it writes another day's fields, so edits
            // made during a copy never reach the fields or sliders here.
            if (bIsLoading)
            {
                // Returning before any conversion means a malformed value sent during a copy
                // raises no error either.
                return;
            }
            // An empty value is ignored and leaves the current range untouched. Any other value
            // that Convert.ToDateTime cannot parse throws from this method.
            if (p_data == string.Empty)
            {
                // Only the exact empty string is skipped. A string of spaces still goes on to
                // Convert_MA and the conversion below.
                return;
            }

            // The text goes through clsPublic.Convert_MA and is then reformatted with the app's
            // time format. The equality checks in Process_0 to Process_3 compare this formatted
            // text against the field's Text, so any other format would never count as unchanged.
            p_data = clsPublic.Convert_MA(p_data);
            // The text is rebuilt from the parsed DateTime, so two spellings of one time become
            // the same string. A retyped time in another spelling therefore counts as unchanged in
            // the Process methods. Convert.ToDateTime with a single string argument parses with
            // the current culture.
            p_data = Convert.ToDateTime(p_data).ToString(clsFuncs.GetToStringTimeFormat());
            // pTab picks the range number (1, 2 or 3) and pTimeZone picks the weekday (1 = Sunday
            // through 7 = Saturday). Any value outside these cases falls through and does nothing.
            switch (pTab)
            {
                // Range 1 makes the day's first two slider thumbs visible before processing.
                // Process_1 may hide them again when the range marks the day as no access.
                case 1:
                    // The seven branches below share one shape and differ only in the slider,
                    // field pairs and no-access box they pass. A change to one day's handling has
                    // to be repeated in all seven.
                    switch (pTimeZone)
                    {
                        // Each day passes its own Start/End field pair twice, once as the day
                        // field and once as the tab field. pIsRange1 chooses which one is written
                        // and compared, while the slider and the no-access box always follow the
                        // first pair.
                        case 1:
                            // Sunday
                            sixThumbSlider1._FirstSlider.Visibility = Visibility.Visible;
                            sixThumbSlider1._SecondSlider.Visibility = Visibility.Visible;
                            // Visibility is set before this branch and before the unchanged check
                            // inside Process_0 and Process_1. So the first two thumbs end up
                            // visible even when the value equals the field text and nothing else
                            // is updated.
                            if (p_IsStart)
                            {
                                // Argument order matters. For both start and end, the day field
                                // comes before its tab counterpart, which is how Process_0
                                // receives them as first_ and second_.
                                Process_0(sixThumbSlider1, p_data, pIsRange1, SunStartTime1, Tab1_StartTime1, SunEndTime1, Tab1_EndTime1, chkTab1_NoAccess);
                            }
                            else
                            {
                                // For an end value, Process_1 reads the day's start from
                                // SunStartTime1 whatever pIsRange1 says when it tests for the
                                // no-access pattern.
                                Process_1(sixThumbSlider1, p_data, pIsRange1, SunStartTime1, Tab1_StartTime1, SunEndTime1, Tab1_EndTime1, chkTab1_NoAccess);
                            }
                            break;
                        case 2:
                            // Monday
                            sixThumbSlider2._FirstSlider.Visibility = Visibility.Visible;
                            sixThumbSlider2._SecondSlider.Visibility = Visibility.Visible;
                            if (p_IsStart)
                            {
                                Process_0(sixThumbSlider2, p_data, pIsRange1, MonStartTime1, Tab2_StartTime1, MonEndTime1, Tab2_EndTime1, chkTab2_NoAccess);
                            }
                            else
                            {
                                Process_1(sixThumbSlider2, p_data, pIsRange1, MonStartTime1, Tab2_StartTime1, MonEndTime1, Tab2_EndTime1, chkTab2_NoAccess);
                            }
                            break;
                        case 3:
                            // Tuesday
                            sixThumbSlider3._FirstSlider.Visibility = Visibility.Visible;
                            sixThumbSlider3._SecondSlider.Visibility = Visibility.Visible;
                            if (p_IsStart)
                            {
                                Process_0(sixThumbSlider3, p_data, pIsRange1, TueStartTime1, Tab3_StartTime1, TueEndTime1, Tab3_EndTime1, chkTab3_NoAccess);
                            }
                            else
                            {
                                Process_1(sixThumbSlider3, p_data, pIsRange1, TueStartTime1, Tab3_StartTime1, TueEndTime1, Tab3_EndTime1, chkTab3_NoAccess);
                            }
                            break;
                        case 4:
                            // Wednesday
                            sixThumbSlider4._FirstSlider.Visibility = Visibility.Visible;
                            sixThumbSlider4._SecondSlider.Visibility = Visibility.Visible;
                            if (p_IsStart)
                            {
                                Process_0(sixThumbSlider4, p_data, pIsRange1, WedStartTime1, Tab4_StartTime1, WedEndTime1, Tab4_EndTime1, chkTab4_NoAccess);
                            }
                            else
                            {
                                Process_1(sixThumbSlider4, p_data, pIsRange1, WedStartTime1, Tab4_StartTime1, WedEndTime1, Tab4_EndTime1, chkTab4_NoAccess);
                            }
                            break;
                        case 5:
                            // Thursday
                            sixThumbSlider5._FirstSlider.Visibility = Visibility.Visible;
                            sixThumbSlider5._SecondSlider.Visibility = Visibility.Visible;
                            if (p_IsStart)
                            {
                                Process_0(sixThumbSlider5, p_data, pIsRange1, ThurStartTime1, Tab5_StartTime1, ThurEndTime1, Tab5_EndTime1, chkTab5_NoAccess);
                            }
                            else
                            {
                                Process_1(sixThumbSlider5, p_data, pIsRange1, ThurStartTime1, Tab5_StartTime1, ThurEndTime1, Tab5_EndTime1, chkTab5_NoAccess);
                            }
                            break;
                        case 6:
                            // Friday
                            sixThumbSlider6._FirstSlider.Visibility = Visibility.Visible;
                            sixThumbSlider6._SecondSlider.Visibility = Visibility.Visible;
                            if (p_IsStart)
                            {
                                Process_0(sixThumbSlider6, p_data, pIsRange1, FriStartTime1, Tab6_StartTime1, FriEndTime1, Tab6_EndTime1, chkTab6_NoAccess);
                            }
                            else
                            {
                                Process_1(sixThumbSlider6, p_data, pIsRange1, FriStartTime1, Tab6_StartTime1, FriEndTime1, Tab6_EndTime1, chkTab6_NoAccess);
                            }
                            break;
                        case 7:
                            // Saturday
                            sixThumbSlider7._FirstSlider.Visibility = Visibility.Visible;
                            sixThumbSlider7._SecondSlider.Visibility = Visibility.Visible;
                            if (p_IsStart)
                            {
                                Process_0(sixThumbSlider7, p_data, pIsRange1, SatStartTime1, Tab7_StartTime1, SatEndTime1, Tab7_EndTime1, chkTab7_NoAccess);
                            }
                            else
                            {
                                Process_1(sixThumbSlider7, p_data, pIsRange1, SatStartTime1, Tab7_StartTime1, SatEndTime1, Tab7_EndTime1, chkTab7_NoAccess);
                            }
                            break;
                    }
                    // Ends range 1. The thumbs made visible above stay visible unless Process_1
                    // found the no-access pattern.
                    break;
                // Ranges 2 and 3 share Process_2 and Process_3. The flag pTab == 2 makes range 2
                // drive the third and fourth thumbs, and range 3 drive the fifth and sixth.
                case 2:
                    // Uses the same weekday dispatch as range 1, but with the second field pairs,
                    // such as SunStartTime2 with Tab1_StartTime2. Start and end go to separate
                    // methods because each moves only one thumb.
                    switch (pTimeZone)
                    {
                        // Ranges 2 and 3 never change thumb visibility or the no-access box. Only
                        // range 1 does.
                        case 1:
                            // Sunday
                            if (p_IsStart)
                            {
                                // An exception inside Process_2 is not caught here or in this
                                // method, so it travels up to whoever called SetDoneTimeZoneValue.
                                Process_2(sixThumbSlider1, p_data, pIsRange1, SunStartTime2, Tab1_StartTime2, pTab == 2);
                            }
                            else
                            {
                                // Range 2 end values land on the fourth thumb. Nothing compares
                                // the end with the start, so an end earlier than the start is
                                // written as given.
                                Process_3(sixThumbSlider1, p_data, pIsRange1, SunEndTime2, Tab1_EndTime2, pTab == 2);
                            }
                            break;
                        case 2:
                            // Monday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider2, p_data, pIsRange1, MonStartTime2, Tab2_StartTime2, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider2, p_data, pIsRange1, MonEndTime2, Tab2_EndTime2, pTab == 2);
                            }
                            break;
                        case 3:
                            // Tuesday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider3, p_data, pIsRange1, TueStartTime2, Tab3_StartTime2, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider3, p_data, pIsRange1, TueEndTime2, Tab3_EndTime2, pTab == 2);
                            }
                            break;
                        case 4:
                            // Wednesday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider4, p_data, pIsRange1, WedStartTime2, Tab4_StartTime2, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider4, p_data, pIsRange1, WedEndTime2, Tab4_EndTime2, pTab == 2);
                            }
                            break;
                        case 5:
                            // Thursday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider5, p_data, pIsRange1, ThurStartTime2, Tab5_StartTime2, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider5, p_data, pIsRange1, ThurEndTime2, Tab5_EndTime2, pTab == 2);
                            }
                            break;
                        case 6:
                            // Friday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider6, p_data, pIsRange1, FriStartTime2, Tab6_StartTime2, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider6, p_data, pIsRange1, FriEndTime2, Tab6_EndTime2, pTab == 2);
                            }
                            break;
                        case 7:
                            // Saturday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider7, p_data, pIsRange1, SatStartTime2, Tab7_StartTime2, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider7, p_data, pIsRange1, SatEndTime2, Tab7_EndTime2, pTab == 2);
                            }
                            break;
                    }
                    break;
                // Here pTab == 2 is always false, so every call below writes FifthValue or
                // SixthValue.
                case 3:
                    // Range 3 reuses the range 2 methods with the third field pairs, such as
                    // SunStartTime3 with Tab1_StartTime3.
                    switch (pTimeZone)
                    {
                        case 1:
                            // Sunday
                            if (p_IsStart)
                            {
                                // Passing pTab == 2 instead of a literal keeps this branch in the
                                // same form as range 2. The expression evaluates to false in every
                                // call of this block.
                                Process_2(sixThumbSlider1, p_data, pIsRange1, SunStartTime3, Tab1_StartTime3, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider1, p_data, pIsRange1, SunEndTime3, Tab1_EndTime3, pTab == 2);
                            }
                            break;
                        case 2:
                            // Monday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider2, p_data, pIsRange1, MonStartTime3, Tab2_StartTime3, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider2, p_data, pIsRange1, MonEndTime3, Tab2_EndTime3, pTab == 2);
                            }
                            break;
                        case 3:
                            // Tuesday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider3, p_data, pIsRange1, TueStartTime3, Tab3_StartTime3, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider3, p_data, pIsRange1, TueEndTime3, Tab3_EndTime3, pTab == 2);
                            }
                            break;
                        case 4:
                            // Wednesday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider4, p_data, pIsRange1, WedStartTime3, Tab4_StartTime3, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider4, p_data, pIsRange1, WedEndTime3, Tab4_EndTime3, pTab == 2);
                            }
                            break;
                        case 5:
                            // Thursday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider5, p_data, pIsRange1, ThurStartTime3, Tab5_StartTime3, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider5, p_data, pIsRange1, ThurEndTime3, Tab5_EndTime3, pTab == 2);
                            }
                            break;
                        case 6:
                            // Friday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider6, p_data, pIsRange1, FriStartTime3, Tab6_StartTime3, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider6, p_data, pIsRange1, FriEndTime3, Tab6_EndTime3, pTab == 2);
                            }
                            break;
                        case 7:
                            // Saturday
                            if (p_IsStart)
                            {
                                Process_2(sixThumbSlider7, p_data, pIsRange1, SatStartTime3, Tab7_StartTime3, pTab == 2);
                            }
                            else
                            {
                                Process_3(sixThumbSlider7, p_data, pIsRange1, SatEndTime3, Tab7_EndTime3, pTab == 2);
                            }
                            break;
                    }
                    // An unknown range number ends here with no effect. p_data was already parsed
                    // by then, so an unparsable time still throws even for a range that has no
                    // case.
                    break;
            }
        }
        /// <summary>
        /// Applies a new start time for range 1. The method returns early if the chosen field
        /// already holds p_data, so the slider is only moved on a real change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Process_0(SixThumbSlider first_sixThumbSlider, string p_data, bool pIsRange1, TextEdit first_start, TextEdit second_start, TextEdit first_end, TextEdit second_end, CheckEdit first_chk)
        {
            // Every exception from the conversions or the editors is swallowed here. If
            // Convert_ProperMinute throws after the text was written, the field shows the new time
            // while the thumbs keep their old position.
            try
            {
                // Only the field selected by pIsRange1 is compared and written. The other field of
                // the pair keeps its old text.
                if (pIsRange1)
                {
                    // Returning here skips the thumb move, the end seeding and the box reset.
                    // Sending the current start again therefore leaves a checked no-access box
                    // checked.
                    if (first_start.Text == p_data)
                    {
                        return;
                    }
                    first_start.Text = p_data;
                }
                else
                {
                    if (second_start.Text == p_data)
                    {
                        return;
                    }
                    // When the tab field is written, the thumb below still moves to the new start,
                    // so the slider can then differ from the day field's text.
                    second_start.Text = p_data;
                }
                // Moves the first thumb to the new start.
                first_sixThumbSlider.FirstValue = clsFuncs.Convert_ProperMinute(p_data);
                // If the day's end still converts to 0, the end is seeded with the start in both
                // end fields and on the second thumb. For example, with start 08:00 and end 0, the
                // range becomes 08:00 to 08:00 instead of ending before it starts.
                if (clsFuncs.Convert_ProperMinute(first_end.Text) == 0)
                {
                    // The seeding test reads first_end, the day's end field, even when pIsRange1
                    // chose the tab field. The chained assignment then writes the same string into
                    // both end fields.
                    first_end.Text = second_end.Text = p_data;
                    // Both thumbs now sit on the same position, which gives a zero-length range
                    // until an end is entered.
                    first_sixThumbSlider.SecondValue = clsFuncs.Convert_ProperMinute(p_data);
                }
                // Setting any start clears no access for the day.
                first_chk.IsChecked = false;
            }
            catch
            {
                // The empty statement makes this catch do nothing, so callers get no sign that the
                // update stopped partway.
                ;
            }
        }
        /// <summary>
        /// Applies a new end time for range 1, with the same early return as Process_0 when the
        /// value is unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Process_1(SixThumbSlider first_sixThumbSlider, string p_data, bool pIsRange1, TextEdit first_start, TextEdit second_start, TextEdit first_end, TextEdit second_end, CheckEdit first_chk)
        {
            // Uses the same catch-all handling as Process_0. A failure after the text write leaves
            // the end field updated and the thumb where it was.
            try
            {
                // An unchanged end returns early, so the no-access test and the box are not
                // evaluated again for a value the field already holds.
                if (pIsRange1)
                {
                    if (first_end.Text == p_data)
                    {
                        return;
                    }
                    // The day's end field is replaced here. The tab end field keeps its old text.
                    first_end.Text = p_data;
                }
                else
                {
                    if (second_end.Text == p_data)
                    {
                        return;
                    }
                    second_end.Text = p_data;
                }
                // A start that converts to 1439 paired with an end that converts to 0 is treated
                // as the no-access pattern. The first two thumbs are hidden and the box is
                // checked, and the second thumb is not moved.
                if (clsFuncs.Convert_ProperMinute(first_start.Text) == 1439 && clsFuncs.Convert_ProperMinute(p_data) == 0)
                {
                    // Hidden, unlike Collapsed in WPF, keeps the thumbs' layout space in the
                    // slider, so the slider does not reflow when no access is set.
                    first_sixThumbSlider._FirstSlider.Visibility = Visibility.Hidden;
                    first_sixThumbSlider._SecondSlider.Visibility = Visibility.Hidden;
                    first_chk.IsChecked = true;
                }
                else
                {
                    // Only SecondValue moves. FirstValue keeps whatever Process_0 last set, so the
                    // end thumb can sit before the start thumb if the end time is earlier.
                    first_sixThumbSlider.SecondValue = clsFuncs.Convert_ProperMinute(p_data);
                    // Any end other than the no-access pattern unchecks the box, even when the
                    // start still converts to 1439.
                    first_chk.IsChecked = false;
                }
            }
            catch
            {
                // Like Process_0, failures end silently here.
                ;
            }
        }
        /// <summary>
        /// Applies a start time for range 2 or 3. isRange2 picks the third thumb for range 2 and
        /// the fifth for range 3. This method has no try/catch, so conversion errors reach the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Process_2(SixThumbSlider first_sixThumbSlider, string p_data, bool pIsRange1, TextEdit first_range, TextEdit second_range, bool isRange2)
        {
            // The same field choice and unchanged check as Process_0, but with no end seeding, no
            // box and no visibility change.
            if (pIsRange1)
            {
                if (first_range.Text == p_data)
                {
                    return;
                }
                // The day field is written, and the tab field of the pair keeps its text.
                first_range.Text = p_data;
            }
            else
            {
                if (second_range.Text == p_data)
                {
                    return;
                }
                second_range.Text = p_data;
            }
            // Range 2 calls pass true and move the third thumb. Range 3 calls pass false and move
            // the fifth.
            if (isRange2)
            {
                first_sixThumbSlider.ThirdValue = clsFuncs.Convert_ProperMinute(p_data);
            }
            else
            {
                // Every call with isRange2 false lands here, so a range 2 caller must pass true or
                // it would move range 3's thumb.
                first_sixThumbSlider.FifthValue = clsFuncs.Convert_ProperMinute(p_data);
            }
        }
        /// <summary>
        /// Applies an end time for range 2 or 3 on the fourth or sixth thumb, mirroring Process_2.
        /// Errors here also reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Process_3(SixThumbSlider first_sixThumbSlider, string p_data, bool pIsRange1, TextEdit first_range, TextEdit second_range, bool isRange2)
        {
            // The same comparison and write as Process_2, applied to the end field pair.
            if (pIsRange1)
            {
                if (first_range.Text == p_data)
                {
                    return;
                }
                first_range.Text = p_data;
            }
            else
            {
                if (second_range.Text == p_data)
                {
                    return;
                }
                second_range.Text = p_data;
            }
            // The flag is chosen the same way as in Process_2, so a start and end call for one
            // range always move a matching pair of thumbs.
            if (isRange2)
            {
                // ForthValue pairs with the ThirdValue set in Process_2, and the two make up range
                // 2 on the slider.
                first_sixThumbSlider.ForthValue = clsFuncs.Convert_ProperMinute(p_data);
            }
            else
            {
                // Range 3's end goes to SixthValue and pairs with the FifthValue set in Process_2.
                first_sixThumbSlider.SixthValue = clsFuncs.Convert_ProperMinute(p_data);
            }
        }

        /// <summary>
        /// Copies the source day's three ranges, their enabled state and their check state to one
        /// target day. Here pTab is the source day and pTimeZone is the target day, both numbered 1
        /// = Sunday to 7 = Saturday.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyRanges(int pTimeZone, int pTab)
        {
            // This flag must be set before any Copy_ call, because the target fields it changes
            // would otherwise run SetDoneTimeZoneValue for every field. bIsLoading is only reset
            // at the end of the method, so an exception in a Copy_ call leaves it set.
            bIsLoading = true;
            // _time is created fresh inside each source case, so nothing carries over between
            // calls. An unknown source leaves it unassigned and unused.
            TimeController _time;
            // Each source case follows the same steps. It reads six time texts, two enabled flags
            // and two check states, then dispatches on the target day.
            switch (pTab)
            {
                case 1:
                    // The snapshot uses DisplayText with spaces trimmed, which means it copies
                    // what the editor shows rather than its edit value.
                    _time = new TimeController();
                    // Range 1 carries only its two texts. The snapshot holds no enabled or checked
                    // value for it.
                    _time.StartTime_1 = SunStartTime1.DisplayText.Trim();
                    _time.EndTime_1 = SunEndTime1.DisplayText.Trim();

                    // Range 2 and 3 texts are captured whatever their enabled state, which is
                    // recorded separately below.
                    _time.StartTime_2 = SunStartTime2.DisplayText.Trim();
                    _time.EndTime_2 = SunEndTime2.DisplayText.Trim();

                    _time.StartTime_3 = SunStartTime3.DisplayText.Trim();
                    _time.EndTime_3 = SunEndTime3.DisplayText.Trim();

                    // A range counts as enabled only when both its start and end editors are
                    // enabled.
                    _time.Range_2_Enabled = SunStartTime2.IsEnabled && SunEndTime2.IsEnabled;
                    _time.Range_3_Enabled = SunStartTime3.IsEnabled && SunEndTime3.IsEnabled;

                    // A null checkbox state is treated as unchecked.
                    _time.Range_2_Checked = chkSunTime2.IsChecked == true;
                    _time.Range_3_Checked = chkSunTime3.IsChecked == true;

                    // The target number maps to Copy_6 for Sunday, then Copy_0 to Copy_5 for
                    // Monday to Saturday. The source day has no case, so copying a day onto itself
                    // does nothing, and an unknown target does nothing as well.
                    switch (pTimeZone)
                    {
                        // pTab, the source day, is passed to the Load method as its second
                        // argument alongside the snapshot.
                        case 2:
                            // Monday
                            LoadMondayTimes(_time, pTab);
                            break;
                        case 3:
                            // Tuesday
                            LoadTuesdayTimes(_time, pTab);
                            break;
                        case 4:
                            // Wednesday
                            LoadWednesdayTimes(_time, pTab);
                            break;
                        case 5:
                            // Thursday
                            LoadThursdayTimes(_time, pTab);
                            break;
                        case 6:
                            // Friday
                            LoadFridayTimes(_time, pTab);
                            break;
                        case 7:
                            // Saturday
                            LoadSaturdayTimes(_time, pTab);
                            break;
                    }
                    // Ends the Sunday source. The cases below repeat the same steps for Monday to
                    // Saturday sources with that day's editors and check boxes.
                    break;
                // Monday source. Its inner switch lists every weekday except Monday.
                case 2:
                    _time = new TimeController();
                    _time.StartTime_1 = MonStartTime1.DisplayText.Trim();
                    _time.EndTime_1 = MonEndTime1.DisplayText.Trim();

                    _time.StartTime_2 = MonStartTime2.DisplayText.Trim();
                    _time.EndTime_2 = MonEndTime2.DisplayText.Trim();

                    _time.StartTime_3 = MonStartTime3.DisplayText.Trim();
                    _time.EndTime_3 = MonEndTime3.DisplayText.Trim();

                    _time.Range_2_Enabled = MonStartTime2.IsEnabled && MonEndTime2.IsEnabled;
                    _time.Range_3_Enabled = MonStartTime3.IsEnabled && MonEndTime3.IsEnabled;

                    _time.Range_2_Checked = chkMonTime2.IsChecked == true;
                    _time.Range_3_Checked = chkMonTime3.IsChecked == true;

                    // A target of 2 has no case here, so Monday onto Monday changes nothing.
                    switch (pTimeZone)
                    {
                        case 1:
                            // Sunday
                            LoadSundayTimes(_time, pTab);
                            break;
                        case 3:
                            // Tuesday
                            LoadTuesdayTimes(_time, pTab);
                            break;
                        case 4:
                            // Wednesday
                            LoadWednesdayTimes(_time, pTab);
                            break;
                        case 5:
                            // Thursday
                            LoadThursdayTimes(_time, pTab);
                            break;
                        case 6:
                            // Friday
                            LoadFridayTimes(_time, pTab);
                            break;
                        case 7:
                            // Saturday
                            LoadSaturdayTimes(_time, pTab);
                            break;
                    }
                    break;
                // Tuesday source. Its editors are read in the same order as the cases above.
                case 3:
                    _time = new TimeController();
                    _time.StartTime_1 = TueStartTime1.DisplayText.Trim();
                    _time.EndTime_1 = TueEndTime1.DisplayText.Trim();

                    _time.StartTime_2 = TueStartTime2.DisplayText.Trim();
                    _time.EndTime_2 = TueEndTime2.DisplayText.Trim();

                    _time.StartTime_3 = TueStartTime3.DisplayText.Trim();
                    _time.EndTime_3 = TueEndTime3.DisplayText.Trim();

                    _time.Range_2_Enabled = TueStartTime2.IsEnabled && TueEndTime2.IsEnabled;
                    _time.Range_3_Enabled = TueStartTime3.IsEnabled && TueEndTime3.IsEnabled;

                    _time.Range_2_Checked = chkTueTime2.IsChecked == true;
                    _time.Range_3_Checked = chkTueTime3.IsChecked == true;

                    // A target of 3, the source itself, falls through and leaves Tuesday as it is.
                    switch (pTimeZone)
                    {
                        case 1:
                            // Sunday
                            LoadSundayTimes(_time, pTab);
                            break;
                        case 2:
                            // Monday
                            LoadMondayTimes(_time, pTab);
                            break;
                        case 4:
                            // Wednesday
                            LoadWednesdayTimes(_time, pTab);
                            break;
                        case 5:
                            // Thursday
                            LoadThursdayTimes(_time, pTab);
                            break;
                        case 6:
                            // Friday
                            LoadFridayTimes(_time, pTab);
                            break;
                        case 7:
                            // Saturday
                            LoadSaturdayTimes(_time, pTab);
                            break;
                    }
                    break;
                // Wednesday source. The inner switch skips 4.
                case 4:
                    _time = new TimeController();
                    _time.StartTime_1 = WedStartTime1.DisplayText.Trim();
                    _time.EndTime_1 = WedEndTime1.DisplayText.Trim();

                    _time.StartTime_2 = WedStartTime2.DisplayText.Trim();
                    _time.EndTime_2 = WedEndTime2.DisplayText.Trim();

                    _time.StartTime_3 = WedStartTime3.DisplayText.Trim();
                    _time.EndTime_3 = WedEndTime3.DisplayText.Trim();

                    _time.Range_2_Enabled = WedStartTime2.IsEnabled && WedEndTime2.IsEnabled;
                    _time.Range_3_Enabled = WedStartTime3.IsEnabled && WedEndTime3.IsEnabled;

                    _time.Range_2_Checked = chkWedTime2.IsChecked == true;
                    _time.Range_3_Checked = chkWedTime3.IsChecked == true;

                    switch (pTimeZone)
                    {
                        case 1:
                            // Sunday
                            LoadSundayTimes(_time, pTab);
                            break;
                        case 2:
                            // Monday
                            LoadMondayTimes(_time, pTab);
                            break;
                        case 3:
                            // Tuesday
                            LoadTuesdayTimes(_time, pTab);
                            break;
                        case 5:
                            // Thursday
                            LoadThursdayTimes(_time, pTab);
                            break;
                        case 6:
                            // Friday
                            LoadFridayTimes(_time, pTab);
                            break;
                        case 7:
                            // Saturday
                            LoadSaturdayTimes(_time, pTab);
                            break;
                    }
                    break;
                // Thursday source. The inner switch skips 5.
                case 5:
                    _time = new TimeController();
                    _time.StartTime_1 = ThurStartTime1.DisplayText.Trim();
                    _time.EndTime_1 = ThurEndTime1.DisplayText.Trim();

                    _time.StartTime_2 = ThurStartTime2.DisplayText.Trim();
                    _time.EndTime_2 = ThurEndTime2.DisplayText.Trim();

                    _time.StartTime_3 = ThurStartTime3.DisplayText.Trim();
                    _time.EndTime_3 = ThurEndTime3.DisplayText.Trim();

                    _time.Range_2_Enabled = ThurStartTime2.IsEnabled && ThurEndTime2.IsEnabled;
                    _time.Range_3_Enabled = ThurStartTime3.IsEnabled && ThurEndTime3.IsEnabled;

                    _time.Range_2_Checked = chkThurTime2.IsChecked == true;
                    _time.Range_3_Checked = chkThurTime3.IsChecked == true;

                    switch (pTimeZone)
                    {
                        case 1:
                            // Sunday
                            LoadSundayTimes(_time, pTab);
                            break;
                        case 2:
                            // Monday
                            LoadMondayTimes(_time, pTab);
                            break;
                        case 3:
                            // Tuesday
                            LoadTuesdayTimes(_time, pTab);
                            break;
                        case 4:
                            // Wednesday
                            LoadWednesdayTimes(_time, pTab);
                            break;
                        case 6:
                            // Friday
                            LoadFridayTimes(_time, pTab);
                            break;
                        case 7:
                            // Saturday
                            LoadSaturdayTimes(_time, pTab);
                            break;
                    }
                    break;
                // Friday source. The inner switch skips 6.
                case 6:
                    _time = new TimeController();
                    _time.StartTime_1 = FriStartTime1.DisplayText.Trim();
                    _time.EndTime_1 = FriEndTime1.DisplayText.Trim();

                    _time.StartTime_2 = FriStartTime2.DisplayText.Trim();
                    _time.EndTime_2 = FriEndTime2.DisplayText.Trim();

                    _time.StartTime_3 = FriStartTime3.DisplayText.Trim();
                    _time.EndTime_3 = FriEndTime3.DisplayText.Trim();

                    _time.Range_2_Enabled = FriStartTime2.IsEnabled && FriEndTime2.IsEnabled;
                    _time.Range_3_Enabled = FriStartTime3.IsEnabled && FriEndTime3.IsEnabled;

                    _time.Range_2_Checked = chkFriTime2.IsChecked == true;
                    _time.Range_3_Checked = chkFriTime3.IsChecked == true;

                    switch (pTimeZone)
                    {
                        case 1:
                            // Sunday
                            LoadSundayTimes(_time, pTab);
                            break;
                        case 2:
                            // Monday
                            LoadMondayTimes(_time, pTab);
                            break;
                        case 3:
                            // Tuesday
                            LoadTuesdayTimes(_time, pTab);
                            break;
                        case 4:
                            // Wednesday
                            LoadWednesdayTimes(_time, pTab);
                            break;
                        case 5:
                            // Thursday
                            LoadThursdayTimes(_time, pTab);
                            break;
                        case 7:
                            // Saturday
                            LoadSaturdayTimes(_time, pTab);
                            break;
                    }
                    break;
                // Saturday source, read from the Sat editors and chkSatTime2 and chkSatTime3.
                case 7:
                    _time = new TimeController();
                    _time.StartTime_1 = SatStartTime1.DisplayText.Trim();
                    _time.EndTime_1 = SatEndTime1.DisplayText.Trim();

                    _time.StartTime_2 = SatStartTime2.DisplayText.Trim();
                    _time.EndTime_2 = SatEndTime2.DisplayText.Trim();

                    _time.StartTime_3 = SatStartTime3.DisplayText.Trim();
                    _time.EndTime_3 = SatEndTime3.DisplayText.Trim();

                    _time.Range_2_Enabled = SatStartTime2.IsEnabled && SatEndTime2.IsEnabled;
                    _time.Range_3_Enabled = SatStartTime3.IsEnabled && SatEndTime3.IsEnabled;

                    _time.Range_2_Checked = chkSatTime2.IsChecked == true;
                    _time.Range_3_Checked = chkSatTime3.IsChecked == true;

                    // This switch covers Sunday to Friday. A target of 7 falls through.
                    switch (pTimeZone)
                    {
                        case 1:
                            // Sunday
                            LoadSundayTimes(_time, pTab);
                            break;
                        case 2:
                            // Monday
                            LoadMondayTimes(_time, pTab);
                            break;
                        case 3:
                            // Tuesday
                            LoadTuesdayTimes(_time, pTab);
                            break;
                        case 4:
                            // Wednesday
                            LoadWednesdayTimes(_time, pTab);
                            break;
                        case 5:
                            // Thursday
                            LoadThursdayTimes(_time, pTab);
                            break;
                        case 6:
                            // Friday
                            LoadFridayTimes(_time, pTab);
                            break;
                    }
                    // Ends the Saturday source. Control then reaches the flag reset, which also
                    // runs directly when pTab matches no case.
                    break;
            }
            // Edits are processed again only after every target field has been written.
            bIsLoading = false;
        }
        #endregion
    }
}
