/*
 * Keeps the day-by-day access-time editor of pnlTime consistent: Depenedencies takes a time
 * string, decrypts it, re-prints it in the app's time format, and routes it by day (1 to 7) and
 * time range (1 to 3) to a helper that writes one text box and moves one thumb of that day's
 * SixThumbSlider. The range-1 helpers also drive the day's no-access check box, which is set when
 * the start reads as minute 1439 and the end as minute 0. The range-2 and range-3 helpers only
 * write text and move thumbs 3 to 6. Depenedency_Copy takes a TimeController snapshot of one day's
 * boxes and flags and hands it to an overload picked by the target day. The Is_Blocked field links
 * the two paths: Copy raises it for the whole copy, and Depenedencies returns at once while it is
 * up.
 */
using System;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using AppLib.lib;
using TimeController = Ingress.Door.TimeController;

namespace Ingress.Access
{

    public partial class pnlTime : UserControl
    {
        #region Shared Methods

        /// <summary>
        /// Routes one decrypted time to the controls of a single day. Depencies picks the day (1 to
        /// 7, matching sixThumbSlider1..7 and the Sun..Sat boxes) and range picks the time range (1
        /// to 3). Any other value of either falls through every switch and changes nothing.
        /// </summary>
        void Depenedencies(int Depencies, int range, string newValue, bool isStart, bool isChecked)
        {
            // While Depenedency_Copy is writing a whole day, incoming edits are ignored, so the
            // copied values are not fed back through here half-way through.
            if (Is_Blocked)
                return;

            // An empty value is dropped before decryption, so clearing a box never reaches the
            // decrypt or date parse.
            if (newValue == string.Empty)
                return;

            // The order matters: the value is decrypted first, then parsed as a date and
            // re-printed in the app's time format. Later comparisons with the box texts only match
            // when both sides use that same format.
            newValue = clsCrypto.Calrera_Decrypt(newValue);

            // Convert.ToDateTime throws if the decrypted text is not a date. Nothing here catches
            // that, so the exception leaves this method.
            newValue = Convert.ToDateTime(newValue).ToString(clsFuncs.GetToStringTimeFormat());

            // Each range case below holds the same seven-day switch; only the slider, the boxes
            // and, for range 1, the check box change from day to day. Decryption and parsing run
            // before this switch. A range outside 1 to 3 or a day outside 1 to 7 therefore still
            // goes through both steps and can still throw, but writes nothing.
            switch (range)
            {
                // Range 1 is the only range that can carry the "no access" state. Each day
                // therefore passes its no-access check box, plus both start and end boxes, so the
                // start and end can see each other.
                case 1:

                    // Day 1 uses sixThumbSlider1 with the Sun boxes and the Tab1 boxes. Each later
                    // day moves all of these to its own number, so no two days share a slider, a
                    // box or a no-access check box.
                    switch (Depencies)
                    {
                        // Day 1, range 1: the Sun boxes are the first pair, which is written when
                        // isChecked is true. The Tab1 boxes are the second pair, which is written
                        // otherwise. Both pairs are handed over so that the helper can choose.
                        case 1:
                            // Both range-1 thumbs are shown again on every range-1 edit. This
                            // undoes the Hidden state set when the day was marked as no access.
                            sixThumbSlider1._FirstSlider.Visibility = System.Windows.Visibility.Visible;
                            // Both thumbs are made visible before the helper runs. This therefore
                            // happens even when the helper returns early because the chosen box
                            // already holds newValue.
                            sixThumbSlider1._SecondSlider.Visibility = System.Windows.Visibility.Visible;

                            // isStart picks the helper. Both helpers get the same four boxes in
                            // the same order, start pair first and end pair second. This lets the
                            // start helper read the end, for its zero-end rule, and lets the end
                            // helper read the start, for its no-access rule.
                            if (isStart)
                            {
                                // The argument order is slider, value, pair flag, first start box,
                                // second start box, first end box, second end box, no-access box.
                                // The helper binds these by position, so swapping two of the boxes
                                // here would make it write the wrong control.
                                Depenedency_Range1(
                                       sixThumbSlider1,
                                       newValue,
                                       isChecked,
                                       SunStartTime1,
                                       Tab1_StartTime1,
                                       SunEndTime1,
                                       Tab1_EndTime1,
                                        chkTab1_NoAccess);
                            }
                            else
                            {
                                // The arguments match the start call exactly; only the helper is
                                // different. An end edit can turn the day into no access, while a
                                // start edit can only clear that state.
                                Depenedency_Range1_End(
                                       sixThumbSlider1,
                                       newValue,
                                       isChecked,
                                       SunStartTime1,
                                       Tab1_StartTime1,
                                       SunEndTime1,
                                       Tab1_EndTime1,
                                        chkTab1_NoAccess);
                            }
                            break;

                        // Day 2 repeats day 1 with sixThumbSlider2, the Mon boxes as the first
                        // pair, the Tab2 boxes as the second pair, and chkTab2_NoAccess.
                        case 2:
                            sixThumbSlider2._FirstSlider.Visibility = System.Windows.Visibility.Visible;
                            sixThumbSlider2._SecondSlider.Visibility = System.Windows.Visibility.Visible;

                            // As for day 1, a start goes to Depenedency_Range1 and an end to
                            // Depenedency_Range1_End, with the same boxes in the same order.
                            if (isStart)
                            {
                                Depenedency_Range1(
                                       sixThumbSlider2,
                                       newValue,
                                       isChecked,
                                       MonStartTime1,
                                       Tab2_StartTime1,
                                       MonEndTime1,
                                       Tab2_EndTime1,
                                        chkTab2_NoAccess);
                            }
                            else
                            {
                                Depenedency_Range1_End(
                                       sixThumbSlider2,
                                       newValue,
                                       isChecked,
                                       MonStartTime1,
                                       Tab2_StartTime1,
                                       MonEndTime1,
                                       Tab2_EndTime1,
                                        chkTab2_NoAccess);
                            }
                            break;

                        // Day 3 uses sixThumbSlider3, the Tue boxes, the Tab3 boxes and
                        // chkTab3_NoAccess. Otherwise it is the same as day 1.
                        case 3:
                            sixThumbSlider3._FirstSlider.Visibility = System.Windows.Visibility.Visible;
                            sixThumbSlider3._SecondSlider.Visibility = System.Windows.Visibility.Visible;

                            if (isStart)
                            {
                                Depenedency_Range1(
                                      sixThumbSlider3,
                                      newValue,
                                      isChecked,
                                      TueStartTime1,
                                      Tab3_StartTime1,
                                      TueEndTime1,
                                      Tab3_EndTime1,
                                       chkTab3_NoAccess);
                            }
                            else
                            {
                                Depenedency_Range1_End(
                                       sixThumbSlider3,
                                       newValue,
                                       isChecked,
                                       TueStartTime1,
                                       Tab3_StartTime1,
                                       TueEndTime1,
                                       Tab3_EndTime1,
                                        chkTab3_NoAccess);
                            }
                            break;

                        // Day 4 uses sixThumbSlider4, the Wed boxes, the Tab4 boxes and
                        // chkTab4_NoAccess, with the same visibility reset and the same start and
                        // end split.
                        case 4:
                            sixThumbSlider4._FirstSlider.Visibility = System.Windows.Visibility.Visible;
                            sixThumbSlider4._SecondSlider.Visibility = System.Windows.Visibility.Visible;

                            if (isStart)
                            {
                                Depenedency_Range1(
                                    sixThumbSlider4,
                                    newValue,
                                    isChecked,
                                    WedStartTime1,
                                    Tab4_StartTime1,
                                    WedEndTime1,
                                    Tab4_EndTime1,
                                     chkTab4_NoAccess);
                            }
                            else
                            {
                                Depenedency_Range1_End(
                                       sixThumbSlider4,
                                       newValue,
                                       isChecked,
                                       WedStartTime1,
                                       Tab4_StartTime1,
                                       WedEndTime1,
                                       Tab4_EndTime1,
                                        chkTab4_NoAccess);
                            }
                            break;

                        // Day 5 uses sixThumbSlider5, the boxes prefixed Thur, the Tab5 boxes and
                        // chkTab5_NoAccess.
                        case 5:
                            sixThumbSlider5._FirstSlider.Visibility = System.Windows.Visibility.Visible;
                            sixThumbSlider5._SecondSlider.Visibility = System.Windows.Visibility.Visible;

                            if (isStart)
                            {
                                Depenedency_Range1(
                                       sixThumbSlider5,
                                       newValue,
                                       isChecked,
                                       ThurStartTime1,
                                       Tab5_StartTime1,
                                       ThurEndTime1,
                                       Tab5_EndTime1,
                                        chkTab5_NoAccess);
                            }
                            else
                            {
                                Depenedency_Range1_End(
                                       sixThumbSlider5,
                                       newValue,
                                       isChecked,
                                       ThurStartTime1,
                                       Tab5_StartTime1,
                                       ThurEndTime1,
                                       Tab5_EndTime1,
                                        chkTab5_NoAccess);
                            }
                            break;

                        // Day 6 uses sixThumbSlider6, the Fri boxes, the Tab6 boxes and
                        // chkTab6_NoAccess.
                        case 6:
                            sixThumbSlider6._FirstSlider.Visibility = System.Windows.Visibility.Visible;
                            sixThumbSlider6._SecondSlider.Visibility = System.Windows.Visibility.Visible;

                            if (isStart)
                            {
                                Depenedency_Range1(
                                     sixThumbSlider6,
                                     newValue,
                                     isChecked,
                                     FriStartTime1,
                                     Tab6_StartTime1,
                                     FriEndTime1,
                                     Tab6_EndTime1,
                                      chkTab6_NoAccess);
                            }
                            else
                            {
                                Depenedency_Range1_End(
                                       sixThumbSlider6,
                                       newValue,
                                       isChecked,
                                       FriStartTime1,
                                       Tab6_StartTime1,
                                       FriEndTime1,
                                       Tab6_EndTime1,
                                        chkTab6_NoAccess);
                            }
                            break;

                        // Day 7 uses sixThumbSlider7, the Sat boxes, the Tab7 boxes and
                        // chkTab7_NoAccess, which closes the seven-day mapping for range 1.
                        case 7:
                            sixThumbSlider7._FirstSlider.Visibility = System.Windows.Visibility.Visible;
                            sixThumbSlider7._SecondSlider.Visibility = System.Windows.Visibility.Visible;

                            if (isStart)
                            {
                                Depenedency_Range1(
                                      sixThumbSlider7,
                                      newValue,
                                      isChecked,
                                      SatStartTime1,
                                      Tab7_StartTime1,
                                      SatEndTime1,
                                      Tab7_EndTime1,
                                       chkTab7_NoAccess);
                            }
                            else
                            {
                                Depenedency_Range1_End(
                                       sixThumbSlider7,
                                       newValue,
                                       isChecked,
                                       SatStartTime1,
                                       Tab7_StartTime1,
                                       SatEndTime1,
                                       Tab7_EndTime1,
                                        chkTab7_NoAccess);
                            }
                            break;
                    }
                    // Ends range 1. A day number outside 1 to 7 reaches this point without any
                    // visibility change or helper call.
                    break;

                // Ranges 2 and 3 share the same two helpers. The last argument, range == 2,
                // chooses the slider pair: true gives thumbs 3/4, false gives thumbs 5/6.
                case 2:

                    // Range 2 uses each day's Time2 boxes. Unlike range 1, the start helper gets
                    // only the start pair and the end helper only the end pair, so neither can
                    // read the other end of the range.
                    switch (Depencies)
                    {
                        case 1:
                            // Range 2 never changes thumb visibility or the no-access check box. A
                            // day whose range-1 thumbs were hidden stays that way after a range-2
                            // edit.
                            if (isStart)
                            {
                                // Here range == 2 is true, so the start helper moves thumb 3
                                // through ThirdValue. The SunStartTime2 box is the first pair and
                                // the Tab1_StartTime2 box the second.
                                Depenedency_Range2(
                                    sixThumbSlider1,
                                    newValue,
                                    isChecked,
                                     SunStartTime2,
                                     Tab1_StartTime2,
                                     range == 2);
                            }
                            else
                            {
                                // Depenedency_Range3 is the end helper for both ranges 2 and 3;
                                // its name does not stand for range 3. With the flag true it moves
                                // thumb 4 through ForthValue.
                                Depenedency_Range3(
                                       sixThumbSlider1,
                                       newValue,
                                       isChecked,
                                       SunEndTime2,
                                       Tab1_EndTime2,
                                       range == 2);
                            }
                            break;

                        // Day 2, range 2: sixThumbSlider2 with MonStartTime2 and Tab2_StartTime2
                        // for a start, or MonEndTime2 and Tab2_EndTime2 for an end.
                        case 2:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                      sixThumbSlider2,
                                      newValue,
                                      isChecked,
                                       MonStartTime2,
                                       Tab2_StartTime2,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider2,
                                       newValue,
                                       isChecked,
                                       MonEndTime2,
                                       Tab2_EndTime2,
                                       range == 2);
                            }

                            break;

                        // Day 3, range 2: sixThumbSlider3 with the Tue and Tab3 Time2 boxes.
                        case 3:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                       sixThumbSlider3,
                                       newValue,
                                       isChecked,
                                       TueStartTime2,
                                       Tab3_StartTime2,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider3,
                                       newValue,
                                       isChecked,
                                       TueEndTime2,
                                       Tab3_EndTime2,
                                       range == 2);
                            }
                            break;

                        // Day 4, range 2: sixThumbSlider4 with the Wed and Tab4 Time2 boxes.
                        case 4:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                    sixThumbSlider4,
                                    newValue,
                                    isChecked,
                                     WedStartTime2,
                                     Tab4_StartTime2,
                                     range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider4,
                                       newValue,
                                       isChecked,
                                       WedEndTime2,
                                       Tab4_EndTime2,
                                       range == 2);
                            }

                            break;

                        // Day 5, range 2: sixThumbSlider5 with the Thur and Tab5 Time2 boxes.
                        case 5:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                       sixThumbSlider5,
                                       newValue,
                                       isChecked,
                                       ThurStartTime2,
                                       Tab5_StartTime2,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider5,
                                       newValue,
                                       isChecked,
                                       ThurEndTime2,
                                       Tab5_EndTime2,
                                       range == 2);
                            }
                            break;

                        // Day 6, range 2: sixThumbSlider6 with the Fri and Tab6 Time2 boxes.
                        case 6:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                       sixThumbSlider6,
                                       newValue,
                                       isChecked,
                                       FriStartTime2,
                                       Tab6_StartTime2,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider6,
                                       newValue,
                                       isChecked,
                                       FriEndTime2,
                                       Tab6_EndTime2,
                                       range == 2);
                            }
                            break;

                        // Day 7, range 2: sixThumbSlider7 with the Sat and Tab7 Time2 boxes.
                        case 7:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                      sixThumbSlider7,
                                      newValue,
                                      isChecked,
                                       SatStartTime2,
                                       Tab7_StartTime2,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider7,
                                       newValue,
                                       isChecked,
                                       SatEndTime2,
                                       Tab7_EndTime2,
                                       range == 2);
                            }
                            break;
                    }
                    // Ends range 2. As in range 1, an unknown day number reaches this point with
                    // nothing written.
                    break;

                // Here range == 2 is always false, so range-3 edits go to FifthValue and
                // SixthValue.
                case 3:

                    // Range 3 has the same call shapes as range 2, using each day's Time3 boxes.
                    // Only the boxes differ, and the last argument now evaluates to false.
                    switch (Depencies)
                    {
                        case 1:
                            if (isStart)
                            {
                                // A range-3 start on day 1 writes SunStartTime3 or Tab1_StartTime3
                                // and moves thumb 5 of sixThumbSlider1. The thumb goes to whatever
                                // Convert_ProperMinute returns for the new text.
                                Depenedency_Range2(
                                    sixThumbSlider1,
                                    newValue,
                                    isChecked,
                                     SunStartTime3,
                                     Tab1_StartTime3,
                                     range == 2);
                            }
                            else
                            {
                                // A range-3 end on day 1 writes SunEndTime3 or Tab1_EndTime3 and
                                // moves thumb 6 through SixthValue.
                                Depenedency_Range3(
                                       sixThumbSlider1,
                                       newValue,
                                       isChecked,
                                       SunEndTime3,
                                       Tab1_EndTime3,
                                       range == 2);
                            }
                            break;

                        // Day 2, range 3: sixThumbSlider2 with the Mon and Tab2 Time3 boxes.
                        case 2:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                      sixThumbSlider2,
                                      newValue,
                                      isChecked,
                                       MonStartTime3,
                                       Tab2_StartTime3,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider2,
                                       newValue,
                                       isChecked,
                                       MonEndTime3,
                                       Tab2_EndTime3,
                                       range == 2);
                            }

                            break;

                        // Day 3, range 3: sixThumbSlider3 with the Tue and Tab3 Time3 boxes.
                        case 3:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                       sixThumbSlider3,
                                       newValue,
                                       isChecked,
                                       TueStartTime3,
                                       Tab3_StartTime3,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider3,
                                       newValue,
                                       isChecked,
                                       TueEndTime3,
                                       Tab3_EndTime3,
                                       range == 2);
                            }
                            break;

                        // Day 4, range 3: sixThumbSlider4 with the Wed and Tab4 Time3 boxes.
                        case 4:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                    sixThumbSlider4,
                                    newValue,
                                    isChecked,
                                     WedStartTime3,
                                     Tab4_StartTime3,
                                     range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider4,
                                       newValue,
                                       isChecked,
                                       WedEndTime3,
                                       Tab4_EndTime3,
                                       range == 2);
                            }

                            break;

                        // Day 5, range 3: sixThumbSlider5 with the Thur and Tab5 Time3 boxes.
                        case 5:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                       sixThumbSlider5,
                                       newValue,
                                       isChecked,
                                       ThurStartTime3,
                                       Tab5_StartTime3,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider5,
                                       newValue,
                                       isChecked,
                                       ThurEndTime3,
                                       Tab5_EndTime3,
                                       range == 2);
                            }
                            break;

                        // Day 6, range 3: sixThumbSlider6 with the Fri and Tab6 Time3 boxes.
                        case 6:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                      sixThumbSlider6,
                                      newValue,
                                      isChecked,
                                       FriStartTime3,
                                       Tab6_StartTime3,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                       sixThumbSlider6,
                                       newValue,
                                       isChecked,
                                       FriEndTime3,
                                       Tab6_EndTime3,
                                       range == 2);
                            }
                            break;

                        // Day 7, range 3: sixThumbSlider7 with the Sat and Tab7 Time3 boxes.
                        case 7:
                            if (isStart)
                            {
                                Depenedency_Range2(
                                       sixThumbSlider7,
                                       newValue,
                                       isChecked,
                                       SatStartTime3,
                                       Tab7_StartTime3,
                                       range == 2);
                            }
                            else
                            {
                                Depenedency_Range3(
                                      sixThumbSlider7,
                                      newValue,
                                      isChecked,
                                      SatEndTime3,
                                      Tab7_EndTime3,
                                      range == 2);
                            }
                            break;
                    }
                    // Ends range 3. The outer switch has no default, so a range outside 1 to 3
                    // leaves here with no control changed.
                    break;
            }
        }

        /// <summary>
        /// Applies a range-1 start time. It writes only the box chosen by isChecked, moves thumb 1,
        /// and clears the no-access state. Any exception is swallowed, so a bad value leaves the
        /// controls as far as they got.
        /// </summary>
        void Depenedency_Range1(
            SixThumbSlider myUisltder,
            string newValue,
            bool isChecked,
            TextEdit tabOne_StartTime,
            TextEdit tabTwo_StartTime,
            TextEdit tabOne_EndTime,
            TextEdit tabTwo_EndTime,
             CheckEdit chkAccess)
        {
            // The write to Text comes before any Convert_ProperMinute call. If a conversion
            // throws, the new text stays in the box, while thumb 1 keeps its old position and
            // chkAccess is not cleared.
            try
            {
                // isChecked picks the pair. True writes the first start box, a day box such as
                // SunStartTime1; false writes the second, a TabN box such as Tab1_StartTime1. Only
                // the chosen box is compared and written, and the other keeps its old text.
                if (isChecked)
                {
                    // Returning when the box already shows this value ends the chain when writing
                    // Text leads back here with the same value. It also skips the slider update
                    // for unchanged input.
                    if (tabOne_StartTime.Text == newValue)
                        return;

                    tabOne_StartTime.Text = newValue;
                }
                else
                {
                    // This is the same guard for the second start box. A value already present in
                    // the first box does not stop a write to the second.
                    if (tabTwo_StartTime.Text == newValue)
                        return;

                    tabTwo_StartTime.Text = newValue;
                }

                // Once a guard has passed, thumb 1 is always set from the new start. The end is
                // only looked at for the zero case below, and never for its order relative to the
                // start.
                myUisltder.FirstValue = clsFuncs.Convert_ProperMinute(newValue);

                // An end of minute 0 counts as "not set yet". The end is pulled up to the new
                // start so the range starts with zero length instead of ending before it begins.
                // For example, with start 08:00 and end 00:00, both become 08:00 and thumbs 1 and
                // 2 meet.
                if (clsFuncs.Convert_ProperMinute(tabOne_EndTime.Text) == 0)
                {
                    // Both end boxes get the value here, even though only one start box was
                    // written above.
                    tabOne_EndTime.Text
                         =
                         tabTwo_EndTime.Text
                         =
                         newValue;

                    // Thumb 2 is moved to the same minute as thumb 1, so the slider shows an empty
                    // range until a real end is entered.
                    myUisltder.SecondValue = clsFuncs.Convert_ProperMinute(newValue);
                }

                // Setting any start time means the day has access again.
                chkAccess.IsChecked = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a range-1 end time. A start at minute 1439 paired with an end at minute 0 is the
        /// encoding for "no access". That case hides the range-1 thumbs and ticks the check box
        /// instead of moving thumb 2.
        /// </summary>
        void Depenedency_Range1_End(
            SixThumbSlider myUisltder,
            string newValue,
            bool isChecked,
            TextEdit tabOne_StartTime,
            TextEdit tabTwo_StartTime,
            TextEdit tabOne_EndTime,
            TextEdit tabTwo_EndTime,
             CheckEdit chkAccess)
        {
            // As in the start helper, the Text write happens before any conversion. A failing
            // conversion is swallowed after the end box has already changed.
            try
            {
                // isChecked chooses between the first end box, the day box, and the second, the
                // TabN box. Only that one box is guarded and written.
                if (isChecked)
                {
                    if (tabOne_EndTime.Text == newValue)
                        return;

                    tabOne_EndTime.Text = newValue;
                }
                else
                {
                    if (tabTwo_EndTime.Text == newValue)
                        return;

                    tabTwo_EndTime.Text = newValue;
                }

                // The start is always read from tabOne_StartTime, whichever box isChecked chose
                // for the end.
                if (clsFuncs.Convert_ProperMinute(tabOne_StartTime.Text) == 1439 && clsFuncs.Convert_ProperMinute(newValue) == 0)
                {
                    // Hidden rather than Collapsed, so the thumbs keep their layout space.
                    // Dependencies shows them again on the next range-1 edit.
                    myUisltder._FirstSlider.Visibility = System.Windows.Visibility.Hidden;
                    // Only the two range-1 thumbs are hidden. Thumbs 3 to 6 of ranges 2 and 3 keep
                    // their current visibility.
                    myUisltder._SecondSlider.Visibility = System.Windows.Visibility.Hidden;

                    // For example, if tabOne_StartTime converts to 1439 and the new end converts
                    // to 0, the thumbs are hidden and the box is ticked, and thumb 2 is not moved
                    // to 0.
                    chkAccess.IsChecked = true;
                }
                else
                {
                    // Every other end time moves thumb 2 and clears no-access. The end is not
                    // checked against the start here.
                    myUisltder.SecondValue = clsFuncs.Convert_ProperMinute(newValue);

                    // Any other end clears the no-access box. This includes an end of 0 when the
                    // start is not 1439, which moves thumb 2 to 0 and does not hide the day.
                    chkAccess.IsChecked = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a start time of range 2 or 3. It has no try/catch, so a parse failure in
        /// Convert_ProperMinute leaves this method. It does not touch the no-access state.
        /// </summary>
        void Depenedency_Range2(
          SixThumbSlider myUisltder,
          string newValue,
          bool isChecked,
          TextEdit tabOne_Time,
          TextEdit tabTwo_Time,
          bool isDependend_2nd_Slider)
        {
            // The pair choice works as in the range-1 helpers. True writes tabOne_Time, false
            // writes tabTwo_Time, and each is guarded by its own equality check.
            if (isChecked)
            {
                if (tabOne_Time.Text == newValue)
                    return;

                tabOne_Time.Text = newValue;
            }
            else
            {
                if (tabTwo_Time.Text == newValue)
                    return;

                tabTwo_Time.Text = newValue;
            }

            // true means range 2, so thumb 3; false means range 3, so thumb 5.
            if (isDependend_2nd_Slider)
                myUisltder.ThirdValue = clsFuncs.Convert_ProperMinute(newValue);
            else
                myUisltder.FifthValue = clsFuncs.Convert_ProperMinute(newValue);
        }

        /// <summary>
        /// Same as Depenedency_Range2 but for end times. Range 2 goes to thumb 4 and range 3 to
        /// thumb 6.
        /// </summary>
        void Depenedency_Range3(
            SixThumbSlider myUisltder,
            string newValue,
            bool isChecked,
            TextEdit tabOne_Time,
            TextEdit tabTwo_Time,
            bool isDependend_2nd_Slider)
        {
            // This helper has the same pair choice and early return as Depenedency_Range2; only
            // the thumbs it moves are different.
            if (isChecked)
            {
                if (tabOne_Time.Text == newValue)
                    return;

                tabOne_Time.Text = newValue;
            }
            else
            {
                if (tabTwo_Time.Text == newValue)
                    return;

                tabTwo_Time.Text = newValue;
            }

            // True, for range 2, moves thumb 4 through ForthValue; false, for range 3, moves thumb
            // 6 through SixthValue. Neither helper compares a start with its end.
            if (isDependend_2nd_Slider)
                myUisltder.ForthValue = clsFuncs.Convert_ProperMinute(newValue);
            else
                myUisltder.SixthValue = clsFuncs.Convert_ProperMinute(newValue);
        }

        /// <summary>
        /// Copies the six times and the range 2/3 flags of sourceDay onto targetDay. Days are
        /// numbered 1 (Sun) to 7 (Sat), as in Dependencies. When target equals source, the inner
        /// switch has no case for it, so nothing is copied.
        /// </summary>
        void Depenedency_Copy(int targetDay, int sourceDay)
        {
            // This must be set before any target box is written. Otherwise each write would go
            // back through Dependencies and try to decrypt and parse plain display text.
            Is_Blocked = true;

            // tcTmp is assigned a new snapshot in each source case. With a sourceDay outside 1 to
            // 7, no case runs, and the flag is simply raised and then lowered.
            TimeController tcTmp;

            // The outer switch picks the source day and reads its boxes. The inner switch picks
            // the target day and calls the matching overload. In those calls the number in the
            // method name is the target day, not a time range: for example,
            // Depenedency_Range4(tcTmp, 1) copies day 1 onto day 4.
            switch (sourceDay)
            {
                case 1:
                    // The values are taken as DisplayText (formatted, trimmed) rather than Text,
                    // so the target gets what the user sees.
                    tcTmp = new TimeController();
                    {
                        // Only the Sun day boxes are read; the Tab1 boxes are ignored. The braces
                        // around these assignments form a plain block that runs every time.
                        tcTmp.StartTime_1 = SunStartTime1.DisplayText.Trim();
                        tcTmp.EndTime_1 = SunEndTime1.DisplayText.Trim();

                        // The range 2 and 3 times are copied even when their boxes are disabled.
                        // The enabled flags below travel in the same snapshot.
                        tcTmp.StartTime_2 = SunStartTime2.DisplayText.Trim();
                        tcTmp.EndTime_2 = SunEndTime2.DisplayText.Trim();

                        tcTmp.StartTime_3 = SunStartTime3.DisplayText.Trim();
                        tcTmp.EndTime_3 = SunEndTime3.DisplayText.Trim();

                        // A range counts as enabled only when both its start and end boxes are
                        // enabled.
                        tcTmp.Range_2_Enabled = SunStartTime2.IsEnabled && SunEndTime2.IsEnabled;
                        // For example, if SunStartTime3 is enabled but SunEndTime3 is disabled,
                        // Range_3_Enabled is false even though both times were copied.
                        tcTmp.Range_3_Enabled = SunStartTime3.IsEnabled && SunEndTime3.IsEnabled;

                        // IsChecked is a bool?, so comparing with true turns null (indeterminate)
                        // into false.
                        tcTmp.Range_2_Checked = chkSunTime2.IsChecked == true;
                        // Only chkSunTime2 and chkSunTime3 go into the snapshot. chkTab1_NoAccess
                        // is not read here.
                        tcTmp.Range_3_Checked = chkSunTime3.IsChecked == true;
                    }

                    // There is no case 1 because copying day 1 onto itself is skipped. The second
                    // argument, 1, is the source day number handed to the target's overload.
                    switch (targetDay)
                    {
                        case 2:
                            // The overload of Depenedency_RangeN is chosen by the TimeController
                            // argument. The second argument passes the source day number on.
                            Depenedency_Range2(tcTmp, 1);
                            break;

                        case 3:
                            Depenedency_Range3(tcTmp, 1);
                            break;

                        case 4:
                            Depenedency_Range4(tcTmp, 1);
                            break;

                        case 5:
                            Depenedency_Range5(tcTmp, 1);
                            break;

                        case 6:
                            Depenedency_Range6(tcTmp, 1);
                            break;

                        case 7:
                            Depenedency_Range7(tcTmp, 1);
                            break;
                    }
                    break;

                // Source day 2 builds the same snapshot from the Mon boxes, chkMonTime2 and
                // chkMonTime3.
                case 2:
                    tcTmp = new TimeController();
                    {
                        tcTmp.StartTime_1 = MonStartTime1.DisplayText.Trim();
                        tcTmp.EndTime_1 = MonEndTime1.DisplayText.Trim();

                        tcTmp.StartTime_2 = MonStartTime2.DisplayText.Trim();
                        tcTmp.EndTime_2 = MonEndTime2.DisplayText.Trim();

                        tcTmp.StartTime_3 = MonStartTime3.DisplayText.Trim();
                        tcTmp.EndTime_3 = MonEndTime3.DisplayText.Trim();

                        tcTmp.Range_2_Enabled = MonStartTime2.IsEnabled && MonEndTime2.IsEnabled;
                        tcTmp.Range_3_Enabled = MonStartTime3.IsEnabled && MonEndTime3.IsEnabled;

                        tcTmp.Range_2_Checked = chkMonTime2.IsChecked == true;
                        tcTmp.Range_3_Checked = chkMonTime3.IsChecked == true;
                    }

                    // Target 2 is left out, matching the source. Every other day gets
                    // Depenedency_RangeN(tcTmp, 2), where N is the target day.
                    switch (targetDay)
                    {
                        case 1:
                            Depenedency_Range1(tcTmp, 2);
                            break;

                        case 3:
                            Depenedency_Range3(tcTmp, 2);
                            break;

                        case 4:
                            Depenedency_Range4(tcTmp, 2);
                            break;

                        case 5:
                            Depenedency_Range5(tcTmp, 2);
                            break;

                        case 6:
                            Depenedency_Range6(tcTmp, 2);
                            break;

                        case 7:
                            Depenedency_Range7(tcTmp, 2);
                            break;
                    }
                    break;

                // Source day 3 reads the Tue boxes, chkTueTime2 and chkTueTime3 into a fresh
                // snapshot.
                case 3:
                    tcTmp = new TimeController();
                    {
                        tcTmp.StartTime_1 = TueStartTime1.DisplayText.Trim();
                        tcTmp.EndTime_1 = TueEndTime1.DisplayText.Trim();

                        tcTmp.StartTime_2 = TueStartTime2.DisplayText.Trim();
                        tcTmp.EndTime_2 = TueEndTime2.DisplayText.Trim();

                        tcTmp.StartTime_3 = TueStartTime3.DisplayText.Trim();
                        tcTmp.EndTime_3 = TueEndTime3.DisplayText.Trim();

                        tcTmp.Range_2_Enabled = TueStartTime2.IsEnabled && TueEndTime2.IsEnabled;
                        tcTmp.Range_3_Enabled = TueStartTime3.IsEnabled && TueEndTime3.IsEnabled;

                        tcTmp.Range_2_Checked = chkTueTime2.IsChecked == true;
                        tcTmp.Range_3_Checked = chkTueTime3.IsChecked == true;
                    }

                    // Targets 1, 2 and 4 to 7 are accepted here, and a target of 3 falls through
                    // with nothing done.
                    switch (targetDay)
                    {
                        case 1:
                            Depenedency_Range1(tcTmp, 3);
                            break;
                        case 2:
                            Depenedency_Range2(tcTmp, 3);
                            break;

                        case 4:
                            Depenedency_Range4(tcTmp, 3);
                            break;

                        case 5:
                            Depenedency_Range5(tcTmp, 3);
                            break;

                        case 6:
                            Depenedency_Range6(tcTmp, 3);
                            break;

                        case 7:
                            Depenedency_Range7(tcTmp, 3);
                            break;
                    }
                    break;

                // Source day 4 reads the Wed boxes, chkWedTime2 and chkWedTime3.
                case 4:
                    tcTmp = new TimeController();
                    {
                        tcTmp.StartTime_1 = WedStartTime1.DisplayText.Trim();
                        tcTmp.EndTime_1 = WedEndTime1.DisplayText.Trim();

                        tcTmp.StartTime_2 = WedStartTime2.DisplayText.Trim();
                        tcTmp.EndTime_2 = WedEndTime2.DisplayText.Trim();

                        tcTmp.StartTime_3 = WedStartTime3.DisplayText.Trim();
                        tcTmp.EndTime_3 = WedEndTime3.DisplayText.Trim();

                        tcTmp.Range_2_Enabled = WedStartTime2.IsEnabled && WedEndTime2.IsEnabled;
                        tcTmp.Range_3_Enabled = WedStartTime3.IsEnabled && WedEndTime3.IsEnabled;

                        tcTmp.Range_2_Checked = chkWedTime2.IsChecked == true;
                        tcTmp.Range_3_Checked = chkWedTime3.IsChecked == true;
                    }

                    // Day 4 as the target is the one missing case, so a copy of Wednesday onto
                    // itself writes nothing.
                    switch (targetDay)
                    {
                        case 1:
                            Depenedency_Range1(tcTmp, 4);
                            break;
                        case 2:
                            Depenedency_Range2(tcTmp, 4);
                            break;
                        case 3:
                            Depenedency_Range3(tcTmp, 4);
                            break;

                        case 5:
                            Depenedency_Range5(tcTmp, 4);
                            break;

                        case 6:
                            Depenedency_Range6(tcTmp, 4);
                            break;

                        case 7:
                            Depenedency_Range7(tcTmp, 4);
                            break;
                    }
                    break;

                // Source day 5 reads the Thur boxes, chkThurTime2 and chkThurTime3.
                case 5:
                    tcTmp = new TimeController();
                    {
                        tcTmp.StartTime_1 = ThurStartTime1.DisplayText.Trim();
                        tcTmp.EndTime_1 = ThurEndTime1.DisplayText.Trim();

                        tcTmp.StartTime_2 = ThurStartTime2.DisplayText.Trim();
                        tcTmp.EndTime_2 = ThurEndTime2.DisplayText.Trim();

                        tcTmp.StartTime_3 = ThurStartTime3.DisplayText.Trim();
                        tcTmp.EndTime_3 = ThurEndTime3.DisplayText.Trim();

                        tcTmp.Range_2_Enabled = ThurStartTime2.IsEnabled && ThurEndTime2.IsEnabled;
                        tcTmp.Range_3_Enabled = ThurStartTime3.IsEnabled && ThurEndTime3.IsEnabled;

                        tcTmp.Range_2_Checked = chkThurTime2.IsChecked == true;
                        tcTmp.Range_3_Checked = chkThurTime3.IsChecked == true;
                    }

                    // Every target except 5 gets the snapshot, tagged with source day 5.
                    switch (targetDay)
                    {
                        case 1:
                            Depenedency_Range1(tcTmp, 5);
                            break;
                        case 2:
                            Depenedency_Range2(tcTmp, 5);
                            break;
                        case 3:
                            Depenedency_Range3(tcTmp, 5);
                            break;
                        case 4:
                            Depenedency_Range4(tcTmp, 5);
                            break;

                        case 6:
                            Depenedency_Range6(tcTmp, 5);
                            break;

                        case 7:
                            Depenedency_Range7(tcTmp, 5);
                            break;
                    }
                    break;

                // Source day 6 reads the Fri boxes, chkFriTime2 and chkFriTime3.
                case 6:
                    tcTmp = new TimeController();
                    {
                        tcTmp.StartTime_1 = FriStartTime1.DisplayText.Trim();
                        tcTmp.EndTime_1 = FriEndTime1.DisplayText.Trim();

                        tcTmp.StartTime_2 = FriStartTime2.DisplayText.Trim();
                        tcTmp.EndTime_2 = FriEndTime2.DisplayText.Trim();

                        tcTmp.StartTime_3 = FriStartTime3.DisplayText.Trim();
                        tcTmp.EndTime_3 = FriEndTime3.DisplayText.Trim();

                        tcTmp.Range_2_Enabled = FriStartTime2.IsEnabled && FriEndTime2.IsEnabled;
                        tcTmp.Range_3_Enabled = FriStartTime3.IsEnabled && FriEndTime3.IsEnabled;

                        tcTmp.Range_2_Checked = chkFriTime2.IsChecked == true;
                        tcTmp.Range_3_Checked = chkFriTime3.IsChecked == true;
                    }

                    // Every target except 6 gets the snapshot, tagged with source day 6.
                    switch (targetDay)
                    {
                        case 1:
                            Depenedency_Range1(tcTmp, 6);
                            break;
                        case 2:
                            Depenedency_Range2(tcTmp, 6);
                            break;
                        case 3:
                            Depenedency_Range3(tcTmp, 6);
                            break;
                        case 4:
                            Depenedency_Range4(tcTmp, 6);
                            break;
                        case 5:
                            Depenedency_Range5(tcTmp, 6);
                            break;

                        case 7:
                            Depenedency_Range7(tcTmp, 6);
                            break;
                    }
                    break;

                // Source day 7 reads the Sat boxes, chkSatTime2 and chkSatTime3.
                case 7:
                    tcTmp = new TimeController();
                    {
                        tcTmp.StartTime_1 = SatStartTime1.DisplayText.Trim();
                        tcTmp.EndTime_1 = SatEndTime1.DisplayText.Trim();

                        tcTmp.StartTime_2 = SatStartTime2.DisplayText.Trim();
                        tcTmp.EndTime_2 = SatEndTime2.DisplayText.Trim();

                        tcTmp.StartTime_3 = SatStartTime3.DisplayText.Trim();
                        tcTmp.EndTime_3 = SatEndTime3.DisplayText.Trim();

                        tcTmp.Range_2_Enabled = SatStartTime2.IsEnabled && SatEndTime2.IsEnabled;
                        tcTmp.Range_3_Enabled = SatStartTime3.IsEnabled && SatEndTime3.IsEnabled;

                        tcTmp.Range_2_Checked = chkSatTime2.IsChecked == true;
                        tcTmp.Range_3_Checked = chkSatTime3.IsChecked == true;
                    }

                    // Targets 1 to 6 are handled here. A target of 7 or any out-of-range number
                    // leaves the switch having written nothing.
                    switch (targetDay)
                    {
                        case 1:
                            Depenedency_Range1(tcTmp, 7);
                            break;
                        case 2:
                            Depenedency_Range2(tcTmp, 7);
                            break;
                        case 3:
                            Depenedency_Range3(tcTmp, 7);
                            break;
                        case 4:
                            Depenedency_Range4(tcTmp, 7);
                            break;
                        case 5:
                            Depenedency_Range5(tcTmp, 7);
                            break;
                        case 6:
                            Depenedency_Range6(tcTmp, 7);
                            break;
                    }
                    // Each source case ends here. Control then falls to the flag reset, which runs
                    // whether or not a target case matched.
                    break;
            }

            // Resetting the flag here lets normal edits through Dependencies again. It is only
            // reached if the copy above finished without an exception.
            Is_Blocked = false;
        }

        #endregion
    }
}
