/*
 * Routes edits from the panel's text editors and its six-thumb slider into SetDoneTimeZoneValue.
 * Each text-editor handler hard-codes a day number from 1 to 7 and a slot number from 1 to 3. It
 * records the day in editedDay and forwards the trimmed text, a true/false flag, and whether the
 * sender's Name contains an underscore. The slider handlers instead take the day from the selected
 * tab index, ignore tab 0, and turn a seconds value into an hh:mm:ss string. For days 2 to 7, the
 * slot-1 handler with the true flag discards its first event through a per-day loaded flag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        #region Events
        /// <summary>
        /// Day 1, slot 2, true variant. Day 1 has only three handlers in this group: slot 2 true,
        /// slot 3 true and slot 3 false.
        /// </summary>
        private void txtHourStart1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // editedDay is written before SetDoneTimeZoneValue runs, so the field already names
            // this day while the call is in progress.
            editedDay = 1;
            // The handler must only be wired to a DevExpress TextEdit. Any other sender makes b
            // null, and the b.Text access below throws a NullReferenceException.
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            // Trim removes leading and trailing whitespace, so " 08 " reaches SetDoneTimeZoneValue
            // as "08". The last argument is true only when the editor's Name contains an
            // underscore character.
            SetDoneTimeZoneValue(1, 2, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 1, slot 3, true variant. It pairs with the false variant below, which forwards the
        /// same day and slot.
        /// </summary>
        private void txtMinStart1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 1;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(1, 3, b.Text.Trim(), true, b.Name.Contains('_'));

        }
        /// <summary>
        /// Day 1, slot 3, false variant. It differs from the previous handler only in the fourth
        /// argument.
        /// </summary>
        private void txtMinStar1t_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 1;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(1, 3, b.Text.Trim(), false, b.Name.Contains('_'));
        }



        /// <summary>
        /// Day 2, slot 1, true variant. Unlike the other day-2 handlers, it is gated by
        /// mondayStartLoaded.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // While mondayStartLoaded is false, the event is swallowed. Nothing is forwarded and
            // editedDay is left unchanged.
            if (!mondayStartLoaded)
            {
                // Negating false sets the flag to true. So exactly the first event is skipped, and
                // every later event is forwarded while the flag stays true.
                mondayStartLoaded = !mondayStartLoaded;
                return;
            }
            // Reached only after the first event has been discarded. From here on, the body
            // matches the ungated handlers for day 2.
            editedDay = 2;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(2, 1, b.Text.Trim(), true, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 2, slot 1, false variant. It has no loaded-flag guard, so even its first event is
        /// forwarded.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_D(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 2;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(2, 1, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 2, slot 2, true variant.
        /// </summary>
        private void txtHourStart1_EditValueChanged_D(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 2;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(2, 2, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        /// <summary>
        /// Day 2, slot 2, false variant.
        /// </summary>
        private void txtMinStart1_EditValueChanged_D(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 2;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(2, 2, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 2, slot 3, true variant.
        /// </summary>
        private void txtMinStar1t_EditValueChanged_D(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 2;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(2, 3, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        /// <summary>
        /// Day 2, slot 3, false variant. This is the last of the six day-2 handlers: slots 1 to 3,
        /// each with a true and a false variant.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_C(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 2;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(2, 3, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 3, slot 1, true variant. It is gated by tuesdayStartLoaded in the same one-shot way
        /// as the day-2 handler.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_B(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The first event reaching this handler only flips tuesdayStartLoaded to true and
            // returns. Later events set editedDay to 3 and forward.
            if (!tuesdayStartLoaded)
            {
                tuesdayStartLoaded = !tuesdayStartLoaded;
                return;
            }
            editedDay = 3;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(3, 1, b.Text.Trim(), true, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 3, slot 1, false variant, with no first-event guard.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_A(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 3;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(3, 1, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 3, slot 2, true variant. The day is fixed in code, so a handler attached to the
        /// wrong editor writes into the wrong day.
        /// </summary>
        private void txtHourStart1_EditValueChanged_A(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 3;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(3, 2, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtMinStart1_EditValueChanged_A(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 3;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(3, 2, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 3, slot 3, true variant. Its false counterpart follows.
        /// </summary>
        private void txtMinStar1t_EditValueChanged_A(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 3;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(3, 3, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtChangeDayShift_EditValueChanged_A_C(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 3;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(3, 3, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 4, slot 1, true variant. It is gated by wednesdayStartLoaded.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_K(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The first event only sets wednesdayStartLoaded. No value for day 4 is forwarded on
            // that call.
            if (!wednesdayStartLoaded)
            {
                wednesdayStartLoaded = !wednesdayStartLoaded;
                return;
            }
            editedDay = 4;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(4, 1, b.Text.Trim(), true, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 4, slot 1, false variant, always forwarded.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_W(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 4;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(4, 1, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        private void txtHourStart1_EditValueChanged_W(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 4;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(4, 2, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtMinStart1_EditValueChanged_W(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 4;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(4, 2, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 4, slot 3, true variant. Its false counterpart follows and completes the day-4
        /// group.
        /// </summary>
        private void txtMinStar1t_EditValueChanged_W(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 4;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(4, 3, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtChangeDayShift_EditValueChanged_D_E(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 4;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(4, 3, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 5, slot 1, true variant. It is gated by thursdayStartLoaded.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_S(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // As with the other gated handlers, the first event flips the flag and returns without
            // touching editedDay.
            if (!thursdayStartLoaded)
            {
                thursdayStartLoaded = !thursdayStartLoaded;
                return;
            }
            editedDay = 5;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(5, 1, b.Text.Trim(), true, b.Name.Contains('_'));
        }

        private void txtChangeDayShift_EditValueChanged_F(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 5;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(5, 1, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 5, slot 2, true variant.
        /// </summary>
        private void txtHourStart1_EditValueChanged_V(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 5;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(5, 2, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtMinStart1_EditValueChanged_D_F_G(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 5;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(5, 2, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        private void txtMinStar1t_EditValueChanged_D_F_S(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 5;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(5, 3, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        /// <summary>
        /// Day 5, slot 3, false variant, the last handler for day 5.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_D_E_F(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 5;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(5, 3, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 6, slot 1, true variant. It is gated by fridayStartLoaded.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_D_D(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The first event only sets fridayStartLoaded to true. Subsequent edits forward day 6,
            // slot 1.
            if (!fridayStartLoaded)
            {
                fridayStartLoaded = !fridayStartLoaded;
                return;
            }
            editedDay = 6;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(6, 1, b.Text.Trim(), true, b.Name.Contains('_'));
        }

        private void txtChangeDayShift_EditValueChanged_D_X(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 6;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(6, 1, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 6, slot 2, true variant.
        /// </summary>
        private void txtHourStart1_EditValueChanged_D_S(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 6;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(6, 2, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtMinStart1_EditValueChanged_D_Q(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 6;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(6, 2, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        private void txtMinStar1t_EditValueChanged_D_F_D(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 6;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(6, 3, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtChangeDayShift_EditValueChanged_D_D_F(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 6;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(6, 3, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 7, slot 1, true variant. It is gated by saturdayStartLoaded, the last of the six
        /// per-day flags, covering days 2 to 7.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_Q(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The first event flips saturdayStartLoaded and returns. Later events set editedDay to
            // 7 and forward.
            if (!saturdayStartLoaded)
            {
                saturdayStartLoaded = !saturdayStartLoaded;
                return;
            }
            editedDay = 7;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(7, 1, b.Text.Trim(), true, b.Name.Contains('_'));
        }

        private void txtChangeDayShift_EditValueChanged_C_Q(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 7;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(7, 1, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Day 7, slot 2, true variant.
        /// </summary>
        private void txtHourStart1_EditValueChanged_OL(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 7;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(7, 2, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        private void txtMinStart1_EditValueChanged_F_D(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 7;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(7, 2, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        private void txtMinStar1t_EditValueChanged_D_L(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 7;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(7, 3, b.Text.Trim(), true, b.Name.Contains('_'));
        }
        /// <summary>
        /// Day 7, slot 3, false variant. This is the final text-editor handler; 7 is the highest
        /// day number passed.
        /// </summary>
        private void txtChangeDayShift_EditValueChanged_S_O(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            editedDay = 7;
            DevExpress.Xpf.Editors.TextEdit b = sender as DevExpress.Xpf.Editors.TextEdit;
            SetDoneTimeZoneValue(7, 3, b.Text.Trim(), false, b.Name.Contains('_'));
        }

        /// <summary>
        /// Forwards the slider's first thumb as slot 1, true variant, for the day given by the
        /// selected tab. It does not update editedDay.
        /// </summary>
        private void sixThumbSlider1_FirstValueChanged(object sender, EventArgs e)
        {
            // While suppressEvents is set, thumb movements are dropped before any value is read.
            if (suppressEvents)
                return;
            // Tab index 0 is never forwarded. Tabs 1 to 7 become the day number directly, so tab 3
            // writes day 3.
            if (dXTabControl1.SelectedIndex == 0)
                return;

            // The sender must be an Access.SixThumbSlider. Otherwise a is null and reading
            // FirstValue throws.
            Access.SixThumbSlider a = sender as Access.SixThumbSlider;
            var v = a.FirstValue;
            // The value is read as seconds. For example, 30600 becomes TimeSpan 08:30:00 and is
            // formatted as "08:30:00". The hh specifier prints only the hours component, so 86400
            // seconds (one whole day) formats as "00:00:00".
            SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, TimeSpan.FromSeconds(v).ToString("hh\\:mm\\:ss"), true, a.Name.Contains('_'));
        }
        /// <summary>
        /// Second thumb: same day and slot 1 as the first thumb, but with the false variant of the
        /// flag.
        /// </summary>
        private void sixThumbSlider1_SecondValueChanged(object sender, EventArgs e)
        {
            if (suppressEvents)
                return;
            if (dXTabControl1.SelectedIndex == 0)
                return;

            // The cast has the same precondition as in the first-thumb handler.
            Access.SixThumbSlider a = sender as Access.SixThumbSlider;
            var v = a.SecondValue;
            // Example: 63000 seconds formats as "17:30:00" and is forwarded as slot 1, false
            // variant.
            SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, TimeSpan.FromSeconds(v).ToString("hh\\:mm\\:ss"), false, a.Name.Contains('_'));
        }
        /// <summary>
        /// Third thumb: forwarded as slot 2, true variant. This handler has no suppressEvents
        /// check, so it forwards whenever a tab other than 0 is selected.
        /// </summary>
        private void sixThumbSlider1_ThirdValueChanged(object sender, EventArgs e)
        {
            // Tab 0 again means nothing is forwarded.
            if (dXTabControl1.SelectedIndex == 0)
                return;

            Access.SixThumbSlider a = sender as Access.SixThumbSlider;
            var v = a.ThirdValue;
            // The seconds value is formatted the same way as for the other thumbs. For example,
            // 45000 becomes "12:30:00".
            SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 2, TimeSpan.FromSeconds(v).ToString("hh\\:mm\\:ss"), true, a.Name.Contains('_'));
        }
        #endregion
    }
}
