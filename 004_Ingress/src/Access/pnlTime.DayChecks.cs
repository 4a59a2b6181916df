/*
 * Handlers for a weekly access-time panel turn checkbox and text-edit events into calls on two
 * shared helpers. Day checkboxes and their Time3 checkboxes use day numbers 1 to 7, in the Sun to
 * Sat order of the handler names, and call AccessTimes_CB with a second argument of 2 or 3. The
 * third argument is true from a Time3 box and false from a day box. Text-edit handlers form
 * numbered groups 1 to 6 and pass Depenedencies a group, a column from 1 to 3, the trimmed text, a
 * first-or-second-field flag and an underscore-in-name flag. The first handler of each group uses
 * its own skippedGroupN field to drop its first event, and every processed edit records its group
 * in lastEditedGroup.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl
    {
        /// <summary>
        /// Each Time3 box maps its state to the second argument: checked sends 2 and unchecked
        /// sends 3. The third argument is true here, while the day-box handlers below pass false.
        /// </summary>
        private void chkSunTime3_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(1, 2, true);
        }
        /// <summary>
        /// Unchecking sends 3, not 2. Every Time3 handler keeps this checked-to-2, unchecked-to-3
        /// mapping, so changing it for one day alone would make that day behave unlike the other
        /// six.
        /// </summary>
        private void chkSunTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(1, 3, true);
        }

        /// <summary>
        /// Monday is day 2 and follows the same 2/3 mapping as Sunday.
        /// </summary>
        private void chkMonTime3_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(2, 2, true);
        }

        private void chkMonTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(2, 3, true);
        }

        /// <summary>
        /// Tuesday is day 3.
        /// </summary>
        private void chkTueTime3_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(3, 2, true);
        }
        private void chkTueTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(3, 3, true);
        }

        /// <summary>
        /// Wednesday is day 4.
        /// </summary>
        private void chkWedTime3_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(4, 2, true);
        }

        private void chkWedTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(4, 3, true);
        }

        /// <summary>
        /// Thursday is day 5.
        /// </summary>
        private void chkThurTime3_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(5, 2, true);
        }

        private void chkThurTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(5, 3, true);
        }
        /// <summary>
        /// Friday is day 6.
        /// </summary>
        private void chkFriTime3_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(6, 2, true);
        }

        private void chkFriTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(6, 3, true);
        }
        /// <summary>
        /// Saturday is day 7, the highest day number passed to AccessTimes_CB.
        /// </summary>
        private void chkSatTime3_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(7, 2, true);
        }

        private void chkSatTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(7, 3, true);
        }
        /// <summary>
        /// Ticking a day first applies the two-slot state. If the day's third slot was ticked, it
        /// is cleared and the three-slot call follows. Setting IsChecked to false raises Unchecked,
        /// so if chkSunTime3_Unchecked is wired, AccessTimes_CB(1, 3, true) runs before the
        /// explicit call below with false. Keep this order in mind if ChangeTimeTemp depends on the
        /// last call.
        /// </summary>
        private void chkSun_Checked(object sender, RoutedEventArgs e)
        {
            // The day's own call runs first, so AccessTimes_CB receives (1, 2, false) before any
            // Time3 clean-up for that day.
            AccessTimes_CB(1, 2, false);
            // IsChecked is a nullable bool, so an indeterminate (null) Time3 box counts as not
            // ticked and is left untouched.
            if (chkSunTime3.IsChecked == true)
            {
                chkSunTime3.IsChecked = false;
                AccessTimes_CB(1, 3, false);
            }
        }
        /// <summary>
        /// Unchecking a day always passes 3, whatever the Time3 box shows, and the Time3 box itself
        /// is not changed.
        /// </summary>
        private void chkSun_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(1, 3, false);
        }
        /// <summary>
        /// Day 2 follows the same sequence as chkSun_Checked. If chkMonTime3 was ticked, clearing
        /// it runs its Unchecked handler, when wired, with (2, 3, true) before the explicit (2, 3,
        /// false).
        /// </summary>
        private void chkMon_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(2, 2, false);
            if (chkMonTime3.IsChecked == true)
            {
                chkMonTime3.IsChecked = false;
                AccessTimes_CB(2, 3, false);
            }
        }
        private void chkMon_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(2, 3, false);
        }
        /// <summary>
        /// Day 3 follows the same sequence. Clearing chkTueTime3 can add a (3, 3, true) call ahead
        /// of the explicit one.
        /// </summary>
        private void chkTue_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(3, 2, false);
            if (chkTueTime3.IsChecked == true)
            {
                chkTueTime3.IsChecked = false;
                AccessTimes_CB(3, 3, false);
            }
        }
        private void chkTue_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(3, 3, false);
        }
        /// <summary>
        /// Day 4 follows the same sequence, with chkWedTime3 as the box that gets cleared.
        /// </summary>
        private void chkWed_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(4, 2, false);
            if (chkWedTime3.IsChecked == true)
            {
                chkWedTime3.IsChecked = false;
                AccessTimes_CB(4, 3, false);
            }
        }
        private void chkWed_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(4, 3, false);
        }
        /// <summary>
        /// Day 5 follows the same sequence, with chkThurTime3 as the box that gets cleared.
        /// </summary>
        private void chkThur_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(5, 2, false);
            if (chkThurTime3.IsChecked == true)
            {
                chkThurTime3.IsChecked = false;
                AccessTimes_CB(5, 3, false);
            }
        }
        private void chkThur_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(5, 3, false);
        }
        /// <summary>
        /// Day 6 follows the same sequence, with chkFriTime3 as the box that gets cleared.
        /// </summary>
        private void chkFri_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(6, 2, false);
            if (chkFriTime3.IsChecked == true)
            {
                chkFriTime3.IsChecked = false;
                AccessTimes_CB(6, 3, false);
            }
        }
        private void chkFri_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(6, 3, false);
        }
        /// <summary>
        /// Day 7 follows the same sequence, with chkSatTime3 as the box that gets cleared.
        /// </summary>
        private void chkSat_Checked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(7, 2, false);
            if (chkSatTime3.IsChecked == true)
            {
                chkSatTime3.IsChecked = false;
                AccessTimes_CB(7, 3, false);
            }
        }
        private void chkSat_Unchecked(object sender, RoutedEventArgs e)
        {
            AccessTimes_CB(7, 3, false);
        }
        /// <summary>
        /// The signature takes EditValueChangedEventArgs, so this handler fits an edit-value event
        /// despite its name. While skippedGroup1 is false, the first event only sets the flag and
        /// returns, so neither lastEditedGroup nor Depenedencies sees it. Every later event is
        /// processed.
        /// </summary>
        private void txtSunCol1_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Only this first handler in group 1 checks a skip flag. The other group-1 handlers
            // process every event.
            if (!skippedGroup1) { skippedGroup1 = true; return; }
            // The group is recorded before the call, so lastEditedGroup already holds 1 while
            // Depenedencies runs.
            lastEditedGroup = 1;
            // The as-cast gives null for a sender that is not a TextEdit, and the next line would
            // then throw, so this handler must be attached only to TextEdit controls.
            TextEdit txt = sender as TextEdit;
            // The arguments are group 1, column 1, the trimmed text (surrounding spaces dropped,
            // so a field of spaces passes as empty), true for the first field of the pair, and
            // whether the control's Name contains an underscore character.
            Depenedencies(1, 1, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }
        /// <summary>
        /// This handler pairs with txtSunCol1_Loaded: same group and column, but false as the
        /// fourth argument and no skip flag.
        /// </summary>
        private void txtMonCol1_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 1;
            TextEdit txt = sender as TextEdit;
            Depenedencies(1, 1, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }
        /// <summary>
        /// The first field of group 1, column 2.
        /// </summary>
        private void txtSunCol2_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 1;
            TextEdit txt = sender as TextEdit;
            Depenedencies(1, 2, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtMonCol2_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 1;
            TextEdit txt = sender as TextEdit;
            Depenedencies(1, 2, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The first field of group 1, column 3. Together with txtMonCol3_Loaded it completes group
        /// 1's three column pairs.
        /// </summary>
        private void txtSunCol3_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 1;
            TextEdit txt = sender as TextEdit;
            Depenedencies(1, 3, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtMonCol3_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 1;
            TextEdit txt = sender as TextEdit;
            Depenedencies(1, 3, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }
        /// <summary>
        /// Group 2 has its own skip flag, skippedGroup2, so its first dropped event is independent
        /// of group 1's.
        /// </summary>
        private void txtTueCol1_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!skippedGroup2) { skippedGroup2 = true; return; }
            lastEditedGroup = 2;
            TextEdit txt = sender as TextEdit;
            Depenedencies(2, 1, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtWedCol1_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 2;
            TextEdit txt = sender as TextEdit;
            Depenedencies(2, 1, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The first field of group 2, column 2.
        /// </summary>
        private void txtTueCol2_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 2;
            TextEdit txt = sender as TextEdit;
            Depenedencies(2, 2, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The pairing comes from the arguments, not the name: this passes column 2 with false, so
        /// it is the second field paired with txtTueCol2_Loaded.
        /// </summary>
        private void txtTueCol3_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 2;
            TextEdit txt = sender as TextEdit;
            Depenedencies(2, 2, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// This passes column 3 with true, so together with txtWedCol3_Loaded it forms group 2's
        /// third pair.
        /// </summary>
        private void txtWedCol2_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 2;
            TextEdit txt = sender as TextEdit;
            Depenedencies(2, 3, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtWedCol3_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 2;
            TextEdit txt = sender as TextEdit;
            Depenedencies(2, 3, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// Group 3 drops its own first event through skippedGroup3.
        /// </summary>
        private void txtThurCol1_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!skippedGroup3) { skippedGroup3 = true; return; }
            lastEditedGroup = 3;
            TextEdit txt = sender as TextEdit;
            Depenedencies(3, 1, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The second field of group 3, column 1, with no skip check.
        /// </summary>
        private void txtFriCol1_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 3;
            TextEdit txt = sender as TextEdit;
            Depenedencies(3, 1, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        private void txtThurCol2_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 3;
            TextEdit txt = sender as TextEdit;
            Depenedencies(3, 2, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtFriCol2_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 3;
            TextEdit txt = sender as TextEdit;
            Depenedencies(3, 2, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The first field of group 3, column 3.
        /// </summary>
        private void txtThurCol3_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 3;
            TextEdit txt = sender as TextEdit;
            Depenedencies(3, 3, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtFriCol3_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 3;
            TextEdit txt = sender as TextEdit;
            Depenedencies(3, 3, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// Group 4 drops its own first event through skippedGroup4.
        /// </summary>
        private void txtSatCol1_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!skippedGroup4) { skippedGroup4 = true; return; }
            lastEditedGroup = 4;
            TextEdit txt = sender as TextEdit;
            Depenedencies(4, 1, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        /// <summary>
        /// This handler belongs to group 4, column 1, second field, whatever day its name mentions.
        /// Depenedencies receives only the numbers passed here.
        /// </summary>
        private void txtSunCol1_Loaded_2(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 4;
            TextEdit txt = sender as TextEdit;
            Depenedencies(4, 1, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The first field of group 4, column 2.
        /// </summary>
        private void txtMonCol1_Loaded_1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 4;
            TextEdit txt = sender as TextEdit;
            Depenedencies(4, 2, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtTueCol1_Loaded_1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 4;
            TextEdit txt = sender as TextEdit;
            Depenedencies(4, 2, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The first field of group 4, column 3, paired with txtSatCol3_Loaded.
        /// </summary>
        private void txtSatCol2_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 4;
            TextEdit txt = sender as TextEdit;
            Depenedencies(4, 3, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtSatCol3_Loaded(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 4;
            TextEdit txt = sender as TextEdit;
            Depenedencies(4, 3, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }
        /// <summary>
        /// Group 5 drops its own first event through skippedGroup5.
        /// </summary>
        private void txtSunCol1_Loaded_1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!skippedGroup5) { skippedGroup5 = true; return; }
            lastEditedGroup = 5;
            TextEdit txt = sender as TextEdit;
            Depenedencies(5, 1, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The second field of group 5, column 1.
        /// </summary>
        private void txtSunCol2_Loaded_1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 5;
            TextEdit txt = sender as TextEdit;
            Depenedencies(5, 1, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        private void txtMonCol1_Loaded_2(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 5;
            TextEdit txt = sender as TextEdit;
            Depenedencies(5, 2, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtMonCol2_Loaded_1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 5;
            TextEdit txt = sender as TextEdit;
            Depenedencies(5, 2, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }

        /// <summary>
        /// The first field of group 5, column 3, paired with txtMonCol3_Loaded_1.
        /// </summary>
        private void txtSunCol3_Loaded_1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 5;
            TextEdit txt = sender as TextEdit;
            Depenedencies(5, 3, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }

        private void txtMonCol3_Loaded_1(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastEditedGroup = 5;
            TextEdit txt = sender as TextEdit;
            Depenedencies(5, 3, txt.Text.Trim(), false, txt.Name.Contains('_'));
        }
        /// <summary>
        /// Group 6 drops its own first event through skippedGroup6. After that, this handler passes
        /// group 6, column 1, first field.
        /// </summary>
        private void txtSunCol1_Loaded_3(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!skippedGroup6) { skippedGroup6 = true; return; }
            lastEditedGroup = 6;
            TextEdit txt = sender as TextEdit;
            Depenedencies(6, 1, txt.Text.Trim(), true, txt.Name.Contains('_'));
        }
    }
}
