/*
 * Switches the weekly access-time editor of the pnlTime panel between an editable state and a
 * read-only state with one private method. The flag drives three kinds of settings: IsEnabled on
 * buttons, check boxes and text boxes; IsHitTestVisible on the seven sliders; and IsTabStop
 * together with IsHitTestVisible on the day check boxes and time fields. The third check box of
 * each day is the one place where the result also depends on state: it opens only when the flag is
 * true and that day's second check box is checked. Last, the flag picks which pair of command
 * buttons is visible, Edit and Transfer or Apply and Cancel.
 */
using System.Windows.Controls;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl
    {
        /// <summary>
        /// Despite the name, passing true makes the controls usable and false locks them. The
        /// method sets every property outright, so calling it twice with the same flag changes
        /// nothing, and a true call after a false one fully reopens the controls.
        /// </summary>
        private void DisableTimes(bool Enable)
        {
            // The seven day buttons use IsEnabled, so they both refuse input and draw in their
            // disabled style when the flag is false.
            btnCSun.IsEnabled = Enable;
            btnCMon.IsEnabled = Enable;
            btnCTue.IsEnabled = Enable;
            btnCWed.IsEnabled = Enable;
            btnCThur.IsEnabled = Enable;
            btnCFri.IsEnabled = Enable;
            btnCSat.IsEnabled = Enable;
            // SliderAccess
            sixThumbSlider1.IsHitTestVisible = Enable;
            // Like sixThumbSlider1 just above, each slider is only removed from mouse hit-testing
            // and keeps its enabled look. IsTabStop and IsEnabled are not changed here, so this
            // method does not take the sliders out of the Tab order.
            sixThumbSlider2.IsHitTestVisible = Enable;
            sixThumbSlider3.IsHitTestVisible = Enable;
            sixThumbSlider4.IsHitTestVisible = Enable;
            sixThumbSlider5.IsHitTestVisible = Enable;
            sixThumbSlider6.IsHitTestVisible = Enable;
            sixThumbSlider7.IsHitTestVisible = Enable;
            // Tabs NoAccess
            chkTab1_NoAccess.IsEnabled = Enable;
            // The seven NoAccess check boxes use IsEnabled, like the day buttons, rather than the
            // hit-test and tab-stop pair used further down.
            chkTab2_NoAccess.IsEnabled = Enable;
            chkTab3_NoAccess.IsEnabled = Enable;
            chkTab4_NoAccess.IsEnabled = Enable;
            chkTab5_NoAccess.IsEnabled = Enable;
            chkTab6_NoAccess.IsEnabled = Enable;
            chkTab7_NoAccess.IsEnabled = Enable;

            // In a chained assignment C# assigns from right to left, so IsHitTestVisible gets
            // Enable first and IsTabStop then gets that same value. With false, the box ignores
            // mouse clicks and is skipped by Tab but still draws as enabled.
            chkSunTime2.IsTabStop = chkSunTime2.IsHitTestVisible = Enable;
            chkMonTime2.IsTabStop = chkMonTime2.IsHitTestVisible = Enable;
            chkTueTime2.IsTabStop = chkTueTime2.IsHitTestVisible = Enable;
            chkWedTime2.IsTabStop = chkWedTime2.IsHitTestVisible = Enable;
            chkThurTime2.IsTabStop = chkThurTime2.IsHitTestVisible = Enable;
            chkFriTime2.IsTabStop = chkFriTime2.IsHitTestVisible = Enable;
            chkSatTime2.IsTabStop = chkSatTime2.IsHitTestVisible = Enable;

            // Tab1 to Tab7 are paired with Sunday to Saturday in the blocks below, so Tab1_chk2
            // goes with chkSunTime2. Both sets are unlocked together.
            Tab1_chk2.IsTabStop = Tab1_chk2.IsHitTestVisible = Enable;
            Tab2_chk2.IsTabStop = Tab2_chk2.IsHitTestVisible = Enable;
            Tab3_chk2.IsTabStop = Tab3_chk2.IsHitTestVisible = Enable;
            Tab4_chk2.IsTabStop = Tab4_chk2.IsHitTestVisible = Enable;
            Tab5_chk2.IsTabStop = Tab5_chk2.IsHitTestVisible = Enable;
            Tab6_chk2.IsTabStop = Tab6_chk2.IsHitTestVisible = Enable;
            Tab7_chk2.IsTabStop = Tab7_chk2.IsHitTestVisible = Enable;

            // The third check box for a day opens only when the flag is true and that day's second
            // box is checked. IsChecked is a nullable bool, so an unset value counts as unchecked.
            // For example, with Enable = true and chkSunTime2 unchecked, chkSunTime3 and Tab1_chk3
            // stay locked. With Enable = false they lock whatever the second box shows.
            if (chkSunTime2.IsChecked == true)
            {
                chkSunTime3.IsTabStop = chkSunTime3.IsHitTestVisible = Enable;
                Tab1_chk3.IsTabStop = Tab1_chk3.IsHitTestVisible = Enable;
            }
            else
            {
                // This branch sets false outright instead of using Enable, so an unchecked second
                // box keeps the third locked even while the editor is unlocked.
                chkSunTime3.IsTabStop = chkSunTime3.IsHitTestVisible = false;
                Tab1_chk3.IsTabStop = Tab1_chk3.IsHitTestVisible = false;
            }
            // The same gate repeats for Monday to Saturday, each day's Time3 box paired with the
            // matching TabN_chk3, Tab2 through Tab7 in order.
            if (chkMonTime2.IsChecked == true)
            {
                chkMonTime3.IsTabStop = chkMonTime3.IsHitTestVisible = Enable;
                Tab2_chk3.IsTabStop = Tab2_chk3.IsHitTestVisible = Enable;
            }
            else
            {
                chkMonTime3.IsTabStop = chkMonTime3.IsHitTestVisible = false;
                Tab2_chk3.IsTabStop = Tab2_chk3.IsHitTestVisible = false;
            }
            if (chkTueTime2.IsChecked == true)
            {
                chkTueTime3.IsTabStop = chkTueTime3.IsHitTestVisible = Enable;
                Tab3_chk3.IsTabStop = Tab3_chk3.IsHitTestVisible = Enable;
            }
            else
            {
                chkTueTime3.IsTabStop = chkTueTime3.IsHitTestVisible = false;
                Tab3_chk3.IsTabStop = Tab3_chk3.IsHitTestVisible = false;
            }
            if (chkWedTime2.IsChecked == true)
            {
                chkWedTime3.IsTabStop = chkWedTime3.IsHitTestVisible = Enable;
                Tab4_chk3.IsTabStop = Tab4_chk3.IsHitTestVisible = Enable;
            }
            else
            {
                chkWedTime3.IsTabStop = chkWedTime3.IsHitTestVisible = false;
                Tab4_chk3.IsTabStop = Tab4_chk3.IsHitTestVisible = false;
            }
            if (chkThurTime2.IsChecked == true)
            {
                chkThurTime3.IsTabStop = chkThurTime3.IsHitTestVisible = Enable;
                Tab5_chk3.IsTabStop = Tab5_chk3.IsHitTestVisible = Enable;
            }
            else
            {
                chkThurTime3.IsTabStop = chkThurTime3.IsHitTestVisible = false;
                Tab5_chk3.IsTabStop = Tab5_chk3.IsHitTestVisible = false;
            }
            if (chkFriTime2.IsChecked == true)
            {
                chkFriTime3.IsTabStop = chkFriTime3.IsHitTestVisible = Enable;
                Tab6_chk3.IsTabStop = Tab6_chk3.IsHitTestVisible = Enable;
            }
            else
            {
                chkFriTime3.IsTabStop = chkFriTime3.IsHitTestVisible = false;
                Tab6_chk3.IsTabStop = Tab6_chk3.IsHitTestVisible = false;
            }
            if (chkSatTime2.IsChecked == true)
            {
                chkSatTime3.IsTabStop = chkSatTime3.IsHitTestVisible = Enable;
                Tab7_chk3.IsTabStop = Tab7_chk3.IsHitTestVisible = Enable;
            }
            else
            {
                chkSatTime3.IsTabStop = chkSatTime3.IsHitTestVisible = false;
                Tab7_chk3.IsTabStop = Tab7_chk3.IsHitTestVisible = false;
            }

            // All six start and end fields of every day, slots 1 to 3, follow the flag directly.
            // They do not use the check-box gate above, so slot 3 fields become clickable even
            // when that day's third check box stays locked.
            SunStartTime1.IsTabStop = SunStartTime1.IsHitTestVisible = Enable;
            SunEndTime1.IsTabStop = SunEndTime1.IsHitTestVisible = Enable;
            SunStartTime2.IsTabStop = SunStartTime2.IsHitTestVisible = Enable;
            SunEndTime2.IsTabStop = SunEndTime2.IsHitTestVisible = Enable;
            SunStartTime3.IsTabStop = SunStartTime3.IsHitTestVisible = Enable;
            SunEndTime3.IsTabStop = SunEndTime3.IsHitTestVisible = Enable;

            MonStartTime1.IsTabStop = MonStartTime1.IsHitTestVisible = Enable;
            MonEndTime1.IsTabStop = MonEndTime1.IsHitTestVisible = Enable;
            MonStartTime2.IsTabStop = MonStartTime2.IsHitTestVisible = Enable;
            MonEndTime2.IsTabStop = MonEndTime2.IsHitTestVisible = Enable;
            MonStartTime3.IsTabStop = MonStartTime3.IsHitTestVisible = Enable;
            MonEndTime3.IsTabStop = MonEndTime3.IsHitTestVisible = Enable;

            TueStartTime1.IsTabStop = TueStartTime1.IsHitTestVisible = Enable;
            TueEndTime1.IsTabStop = TueEndTime1.IsHitTestVisible = Enable;
            TueStartTime2.IsTabStop = TueStartTime2.IsHitTestVisible = Enable;
            TueEndTime2.IsTabStop = TueEndTime2.IsHitTestVisible = Enable;
            TueStartTime3.IsTabStop = TueStartTime3.IsHitTestVisible = Enable;
            TueEndTime3.IsTabStop = TueEndTime3.IsHitTestVisible = Enable;

            WedStartTime1.IsTabStop = WedStartTime1.IsHitTestVisible = Enable;
            WedEndTime1.IsTabStop = WedEndTime1.IsHitTestVisible = Enable;
            WedStartTime2.IsTabStop = WedStartTime2.IsHitTestVisible = Enable;
            WedEndTime2.IsTabStop = WedEndTime2.IsHitTestVisible = Enable;
            WedStartTime3.IsTabStop = WedStartTime3.IsHitTestVisible = Enable;
            WedEndTime3.IsTabStop = WedEndTime3.IsHitTestVisible = Enable;

            ThurStartTime1.IsTabStop = ThurStartTime1.IsHitTestVisible = Enable;
            ThurEndTime1.IsTabStop = ThurEndTime1.IsHitTestVisible = Enable;
            ThurStartTime2.IsTabStop = ThurStartTime2.IsHitTestVisible = Enable;
            ThurEndTime2.IsTabStop = ThurEndTime2.IsHitTestVisible = Enable;
            ThurStartTime3.IsTabStop = ThurStartTime3.IsHitTestVisible = Enable;
            ThurEndTime3.IsTabStop = ThurEndTime3.IsHitTestVisible = Enable;

            FriStartTime1.IsTabStop = FriStartTime1.IsHitTestVisible = Enable;
            FriEndTime1.IsTabStop = FriEndTime1.IsHitTestVisible = Enable;
            FriStartTime2.IsTabStop = FriStartTime2.IsHitTestVisible = Enable;
            FriEndTime2.IsTabStop = FriEndTime2.IsHitTestVisible = Enable;
            FriStartTime3.IsTabStop = FriStartTime3.IsHitTestVisible = Enable;
            FriEndTime3.IsTabStop = FriEndTime3.IsHitTestVisible = Enable;

            SatStartTime1.IsTabStop = SatStartTime1.IsHitTestVisible = Enable;
            SatEndTime1.IsTabStop = SatEndTime1.IsHitTestVisible = Enable;
            SatStartTime2.IsTabStop = SatStartTime2.IsHitTestVisible = Enable;
            SatEndTime2.IsTabStop = SatEndTime2.IsHitTestVisible = Enable;
            SatStartTime3.IsTabStop = SatStartTime3.IsHitTestVisible = Enable;
            SatEndTime3.IsTabStop = SatEndTime3.IsHitTestVisible = Enable;

            // The TabN fields mirror the day fields one to one. Tab1 is Sunday and Tab7 is
            // Saturday, each with three start and end pairs set from the flag.
            Tab1_StartTime1.IsTabStop = Tab1_StartTime1.IsHitTestVisible = Enable;
            Tab1_EndTime1.IsTabStop = Tab1_EndTime1.IsHitTestVisible = Enable;
            Tab1_StartTime2.IsTabStop = Tab1_StartTime2.IsHitTestVisible = Enable;
            Tab1_EndTime2.IsTabStop = Tab1_EndTime2.IsHitTestVisible = Enable;
            Tab1_StartTime3.IsTabStop = Tab1_StartTime3.IsHitTestVisible = Enable;
            Tab1_EndTime3.IsTabStop = Tab1_EndTime3.IsHitTestVisible = Enable;

            Tab2_StartTime1.IsTabStop = Tab2_StartTime1.IsHitTestVisible = Enable;
            Tab2_EndTime1.IsTabStop = Tab2_EndTime1.IsHitTestVisible = Enable;
            Tab2_StartTime2.IsTabStop = Tab2_StartTime2.IsHitTestVisible = Enable;
            Tab2_EndTime2.IsTabStop = Tab2_EndTime2.IsHitTestVisible = Enable;
            Tab2_StartTime3.IsTabStop = Tab2_StartTime3.IsHitTestVisible = Enable;
            Tab2_EndTime3.IsTabStop = Tab2_EndTime3.IsHitTestVisible = Enable;

            Tab3_StartTime1.IsTabStop = Tab3_StartTime1.IsHitTestVisible = Enable;
            Tab3_EndTime1.IsTabStop = Tab3_EndTime1.IsHitTestVisible = Enable;
            Tab3_StartTime2.IsTabStop = Tab3_StartTime2.IsHitTestVisible = Enable;
            Tab3_EndTime2.IsTabStop = Tab3_EndTime2.IsHitTestVisible = Enable;
            Tab3_StartTime3.IsTabStop = Tab3_StartTime3.IsHitTestVisible = Enable;
            Tab3_EndTime3.IsTabStop = Tab3_EndTime3.IsHitTestVisible = Enable;

            Tab4_StartTime1.IsTabStop = Tab4_StartTime1.IsHitTestVisible = Enable;
            Tab4_EndTime1.IsTabStop = Tab4_EndTime1.IsHitTestVisible = Enable;
            Tab4_StartTime2.IsTabStop = Tab4_StartTime2.IsHitTestVisible = Enable;
            Tab4_EndTime2.IsTabStop = Tab4_EndTime2.IsHitTestVisible = Enable;
            Tab4_StartTime3.IsTabStop = Tab4_StartTime3.IsHitTestVisible = Enable;
            Tab4_EndTime3.IsTabStop = Tab4_EndTime3.IsHitTestVisible = Enable;

            Tab5_StartTime1.IsTabStop = Tab5_StartTime1.IsHitTestVisible = Enable;
            Tab5_EndTime1.IsTabStop = Tab5_EndTime1.IsHitTestVisible = Enable;
            Tab5_StartTime2.IsTabStop = Tab5_StartTime2.IsHitTestVisible = Enable;
            Tab5_EndTime2.IsTabStop = Tab5_EndTime2.IsHitTestVisible = Enable;
            Tab5_StartTime3.IsTabStop = Tab5_StartTime3.IsHitTestVisible = Enable;
            Tab5_EndTime3.IsTabStop = Tab5_EndTime3.IsHitTestVisible = Enable;

            Tab6_StartTime1.IsTabStop = Tab6_StartTime1.IsHitTestVisible = Enable;
            Tab6_EndTime1.IsTabStop = Tab6_EndTime1.IsHitTestVisible = Enable;
            Tab6_StartTime2.IsTabStop = Tab6_StartTime2.IsHitTestVisible = Enable;
            Tab6_EndTime2.IsTabStop = Tab6_EndTime2.IsHitTestVisible = Enable;
            Tab6_StartTime3.IsTabStop = Tab6_StartTime3.IsHitTestVisible = Enable;
            Tab6_EndTime3.IsTabStop = Tab6_EndTime3.IsHitTestVisible = Enable;

            Tab7_StartTime1.IsTabStop = Tab7_StartTime1.IsHitTestVisible = Enable;
            Tab7_EndTime1.IsTabStop = Tab7_EndTime1.IsHitTestVisible = Enable;
            Tab7_StartTime2.IsTabStop = Tab7_StartTime2.IsHitTestVisible = Enable;
            Tab7_EndTime2.IsTabStop = Tab7_EndTime2.IsHitTestVisible = Enable;
            Tab7_StartTime3.IsTabStop = Tab7_StartTime3.IsHitTestVisible = Enable;
            Tab7_EndTime3.IsTabStop = Tab7_EndTime3.IsHitTestVisible = Enable;

            // The name and description boxes use IsEnabled, so they gray out and reject typing and
            // focus while the editor is locked.
            txtName.IsEnabled = Enable;
            txtDesc.IsEnabled = Enable;

            // The two button pairs are always set opposite to each other, so exactly one pair
            // shows at a time: Apply and Cancel while editing, Edit and Transfer while locked.
            if (Enable)
            {
                // Visibility.Hidden, unlike Collapsed, keeps the button's layout space. Each pair
                // can therefore take the same spot without shifting the rest of the panel.
                btnTransfer.Visibility = System.Windows.Visibility.Hidden;
                btnEdit.Visibility = System.Windows.Visibility.Hidden;
                btnApply.Visibility = System.Windows.Visibility.Visible;
                btnCancel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // In the locked state Edit and Transfer become visible and Apply and Cancel are
                // hidden, the exact opposite of the branch above.
                btnTransfer.Visibility = System.Windows.Visibility.Visible;
                btnEdit.Visibility = System.Windows.Visibility.Visible;
                btnApply.Visibility = System.Windows.Visibility.Hidden;
                btnCancel.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
