/*
 * Switches the timezone panel between a locked view mode and an edit mode, driven by a single
 * boolean. ChangeStatus(true) unlocks the Sun to Sat buttons, the seven sliders, the no-access
 * checkboxes, the time-slot checkboxes and the start/end time editors, both in the day rows and in
 * the Tab1 to Tab7 copies. It also unlocks the name, description and force-open/force-close
 * options, and ChangeStatus(false) locks all of them again. A day's third slot is unlocked only
 * when that day's second-slot checkbox is checked, so that checkbox must hold its final value
 * before this is called. At the end the Edit button is swapped with Apply and Cancel.
 */
using DevExpress.Xpf.Carousel;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        /// <summary>
        /// Applies edit mode when e is true and view mode when e is false. It touches every control
        /// on each call and keeps no state of its own, so calling it twice with the same value
        /// gives the same result.
        /// </summary>
        private void ChangeStatus(bool e)
        {
            // The seven day buttons use IsEnabled, so in view mode they are greyed out as well as
            // ignoring clicks.
            btnCSun.IsEnabled = e;
            btnCMon.IsEnabled = e;
            btnCTue.IsEnabled = e;
            btnCWed.IsEnabled = e;
            btnCThur.IsEnabled = e;
            btnCFri.IsEnabled = e;
            btnCSat.IsEnabled = e;

            // The sliders are blocked through IsHitTestVisible rather than IsEnabled. With it
            // false they stop receiving mouse input but keep their normal, non-greyed look, so the
            // schedule stays readable in view mode.
            sixThumbSlider1.IsHitTestVisible = e;
            sixThumbSlider2.IsHitTestVisible = e;
            sixThumbSlider3.IsHitTestVisible = e;
            sixThumbSlider4.IsHitTestVisible = e;
            sixThumbSlider5.IsHitTestVisible = e;
            sixThumbSlider6.IsHitTestVisible = e;
            sixThumbSlider7.IsHitTestVisible = e;

            // Like the day buttons, the no-access checkboxes are fully disabled and shown greyed
            // rather than only made unclickable.
            chkTab1_NoAccess.IsEnabled = e;
            chkTab2_NoAccess.IsEnabled = e;
            chkTab3_NoAccess.IsEnabled = e;
            chkTab4_NoAccess.IsEnabled = e;
            chkTab5_NoAccess.IsEnabled = e;
            chkTab6_NoAccess.IsEnabled = e;
            chkTab7_NoAccess.IsEnabled = e;

            // In the chained assignment, IsHitTestVisible is set to e and the same value is then
            // copied into IsTabStop. Together they block both mouse clicks and Tab-key focus while
            // leaving the checkbox's appearance unchanged.
            chkSunTime2.IsTabStop = chkSunTime2.IsHitTestVisible = e;
            chkMonTime2.IsTabStop = chkMonTime2.IsHitTestVisible = e;
            chkTueTime2.IsTabStop = chkTueTime2.IsHitTestVisible = e;
            chkWedTime2.IsTabStop = chkWedTime2.IsHitTestVisible = e;
            chkThurTime2.IsTabStop = chkThurTime2.IsHitTestVisible = e;
            chkFriTime2.IsTabStop = chkFriTime2.IsHitTestVisible = e;
            chkSatTime2.IsTabStop = chkSatTime2.IsHitTestVisible = e;

            // These are the second-slot checkboxes on the seven tab pages, locked and unlocked in
            // step with the day-row ones above.
            Tab1_chk2.IsTabStop = Tab1_chk2.IsHitTestVisible = e;
            Tab2_chk2.IsTabStop = Tab2_chk2.IsHitTestVisible = e;
            Tab3_chk2.IsTabStop = Tab3_chk2.IsHitTestVisible = e;
            Tab4_chk2.IsTabStop = Tab4_chk2.IsHitTestVisible = e;
            Tab5_chk2.IsTabStop = Tab5_chk2.IsHitTestVisible = e;
            Tab6_chk2.IsTabStop = Tab6_chk2.IsHitTestVisible = e;
            Tab7_chk2.IsTabStop = Tab7_chk2.IsHitTestVisible = e;

            // The third slot follows the second. IsChecked is a bool?, so only an explicit true
            // counts, and null or false keeps the third slot locked even in edit mode. For
            // example, with e true and chkSunTime2 unchecked, both chkSunTime3 and Tab1_chk3 stay
            // locked. Only the day-row checkbox is consulted here; Tab1_chk2 plays no part in this
            // decision.
            if (chkSunTime2.IsChecked == true)
            {
                chkSunTime3.IsTabStop = chkSunTime3.IsHitTestVisible = e;
                Tab1_chk3.IsTabStop = Tab1_chk3.IsHitTestVisible = e;
            }
            else
            {
                // The third slot is forced locked here whatever e is, so view mode and an
                // unchecked second slot give the same result.
                chkSunTime3.IsTabStop = chkSunTime3.IsHitTestVisible = false;
                Tab1_chk3.IsTabStop = Tab1_chk3.IsHitTestVisible = false;
            }

            // The same rule applies to Mon, with chkMonTime2 gating both chkMonTime3 and
            // Tab2_chk3.
            if (chkMonTime2.IsChecked == true)
            {
                chkMonTime3.IsTabStop = chkMonTime3.IsHitTestVisible = e;
                Tab2_chk3.IsTabStop = Tab2_chk3.IsHitTestVisible = e;
            }
            else
            {
                chkMonTime3.IsTabStop = chkMonTime3.IsHitTestVisible = false;
                Tab2_chk3.IsTabStop = Tab2_chk3.IsHitTestVisible = false;
            }

            if (chkTueTime2.IsChecked == true)
            {
                chkTueTime3.IsTabStop = chkTueTime3.IsHitTestVisible = e;
                Tab3_chk3.IsTabStop = Tab3_chk3.IsHitTestVisible = e;
            }
            else
            {
                chkTueTime3.IsTabStop = chkTueTime3.IsHitTestVisible = false;
                Tab3_chk3.IsTabStop = Tab3_chk3.IsHitTestVisible = false;
            }

            if (chkWedTime2.IsChecked == true)
            {
                chkWedTime3.IsTabStop = chkWedTime3.IsHitTestVisible = e;
                Tab4_chk3.IsTabStop = Tab4_chk3.IsHitTestVisible = e;
            }
            else
            {
                chkWedTime3.IsTabStop = chkWedTime3.IsHitTestVisible = false;
                Tab4_chk3.IsTabStop = Tab4_chk3.IsHitTestVisible = false;
            }

            // Thur gates chkThurTime3 and Tab5_chk3 in the same way.
            if (chkThurTime2.IsChecked == true)
            {
                chkThurTime3.IsTabStop = chkThurTime3.IsHitTestVisible = e;
                Tab5_chk3.IsTabStop = Tab5_chk3.IsHitTestVisible = e;
            }
            else
            {
                chkThurTime3.IsTabStop = chkThurTime3.IsHitTestVisible = false;
                Tab5_chk3.IsTabStop = Tab5_chk3.IsHitTestVisible = false;
            }

            if (chkFriTime2.IsChecked == true)
            {
                chkFriTime3.IsTabStop = chkFriTime3.IsHitTestVisible = e;
                Tab6_chk3.IsTabStop = Tab6_chk3.IsHitTestVisible = e;
            }
            else
            {
                chkFriTime3.IsTabStop = chkFriTime3.IsHitTestVisible = false;
                Tab6_chk3.IsTabStop = Tab6_chk3.IsHitTestVisible = false;
            }

            // Sat is the last pair, with chkSatTime2 gating chkSatTime3 and Tab7_chk3.
            if (chkSatTime2.IsChecked == true)
            {
                chkSatTime3.IsTabStop = chkSatTime3.IsHitTestVisible = e;
                Tab7_chk3.IsTabStop = Tab7_chk3.IsHitTestVisible = e;
            }
            else
            {
                chkSatTime3.IsTabStop = chkSatTime3.IsHitTestVisible = false;
                Tab7_chk3.IsTabStop = Tab7_chk3.IsHitTestVisible = false;
            }


            // All three start/end editor pairs of each day follow e directly and ignore the slot
            // checkboxes. With e true, the third-slot time editors take input even while their
            // third-slot checkbox is locked.
            SunStartTime1.IsTabStop = SunStartTime1.IsHitTestVisible = e;
            SunEndTime1.IsTabStop = SunEndTime1.IsHitTestVisible = e;
            SunStartTime2.IsTabStop = SunStartTime2.IsHitTestVisible = e;
            SunEndTime2.IsTabStop = SunEndTime2.IsHitTestVisible = e;
            SunStartTime3.IsTabStop = SunStartTime3.IsHitTestVisible = e;
            SunEndTime3.IsTabStop = SunEndTime3.IsHitTestVisible = e;
            MonStartTime1.IsTabStop = MonStartTime1.IsHitTestVisible = e;
            MonEndTime1.IsTabStop = MonEndTime1.IsHitTestVisible = e;
            MonStartTime2.IsTabStop = MonStartTime2.IsHitTestVisible = e;
            MonEndTime2.IsTabStop = MonEndTime2.IsHitTestVisible = e;
            MonStartTime3.IsTabStop = MonStartTime3.IsHitTestVisible = e;
            MonEndTime3.IsTabStop = MonEndTime3.IsHitTestVisible = e;
            TueStartTime1.IsTabStop = TueStartTime1.IsHitTestVisible = e;
            TueEndTime1.IsTabStop = TueEndTime1.IsHitTestVisible = e;
            TueStartTime2.IsTabStop = TueStartTime2.IsHitTestVisible = e;
            TueEndTime2.IsTabStop = TueEndTime2.IsHitTestVisible = e;
            TueStartTime3.IsTabStop = TueStartTime3.IsHitTestVisible = e;
            TueEndTime3.IsTabStop = TueEndTime3.IsHitTestVisible = e;
            WedStartTime1.IsTabStop = WedStartTime1.IsHitTestVisible = e;
            WedEndTime1.IsTabStop = WedEndTime1.IsHitTestVisible = e;
            WedStartTime2.IsTabStop = WedStartTime2.IsHitTestVisible = e;
            WedEndTime2.IsTabStop = WedEndTime2.IsHitTestVisible = e;
            WedStartTime3.IsTabStop = WedStartTime3.IsHitTestVisible = e;
            WedEndTime3.IsTabStop = WedEndTime3.IsHitTestVisible = e;
            ThurStartTime1.IsTabStop = ThurStartTime1.IsHitTestVisible = e;
            ThurEndTime1.IsTabStop = ThurEndTime1.IsHitTestVisible = e;
            ThurStartTime2.IsTabStop = ThurStartTime2.IsHitTestVisible = e;
            ThurEndTime2.IsTabStop = ThurEndTime2.IsHitTestVisible = e;
            ThurStartTime3.IsTabStop = ThurStartTime3.IsHitTestVisible = e;
            ThurEndTime3.IsTabStop = ThurEndTime3.IsHitTestVisible = e;
            FriStartTime1.IsTabStop = FriStartTime1.IsHitTestVisible = e;
            FriEndTime1.IsTabStop = FriEndTime1.IsHitTestVisible = e;
            FriStartTime2.IsTabStop = FriStartTime2.IsHitTestVisible = e;
            FriEndTime2.IsTabStop = FriEndTime2.IsHitTestVisible = e;
            FriStartTime3.IsTabStop = FriStartTime3.IsHitTestVisible = e;
            FriEndTime3.IsTabStop = FriEndTime3.IsHitTestVisible = e;
            SatStartTime1.IsTabStop = SatStartTime1.IsHitTestVisible = e;
            SatEndTime1.IsTabStop = SatEndTime1.IsHitTestVisible = e;
            SatStartTime2.IsTabStop = SatStartTime2.IsHitTestVisible = e;
            SatEndTime2.IsTabStop = SatEndTime2.IsHitTestVisible = e;
            SatStartTime3.IsTabStop = SatStartTime3.IsHitTestVisible = e;
            SatEndTime3.IsTabStop = SatEndTime3.IsHitTestVisible = e;

            // The tab-page time editors follow the same unconditional rule as the day-row editors
            // above.
            Tab1_StartTime1.IsTabStop = Tab1_StartTime1.IsHitTestVisible = e;
            Tab1_EndTime1.IsTabStop = Tab1_EndTime1.IsHitTestVisible = e;
            Tab1_StartTime2.IsTabStop = Tab1_StartTime2.IsHitTestVisible = e;
            Tab1_EndTime2.IsTabStop = Tab1_EndTime2.IsHitTestVisible = e;
            Tab1_StartTime3.IsTabStop = Tab1_StartTime3.IsHitTestVisible = e;
            Tab1_EndTime3.IsTabStop = Tab1_EndTime3.IsHitTestVisible = e;
            Tab2_StartTime1.IsTabStop = Tab2_StartTime1.IsHitTestVisible = e;
            Tab2_EndTime1.IsTabStop = Tab2_EndTime1.IsHitTestVisible = e;
            Tab2_StartTime2.IsTabStop = Tab2_StartTime2.IsHitTestVisible = e;
            Tab2_EndTime2.IsTabStop = Tab2_EndTime2.IsHitTestVisible = e;
            Tab2_StartTime3.IsTabStop = Tab2_StartTime3.IsHitTestVisible = e;
            Tab2_EndTime3.IsTabStop = Tab2_EndTime3.IsHitTestVisible = e;
            Tab3_StartTime1.IsTabStop = Tab3_StartTime1.IsHitTestVisible = e;
            Tab3_EndTime1.IsTabStop = Tab3_EndTime1.IsHitTestVisible = e;
            Tab3_StartTime2.IsTabStop = Tab3_StartTime2.IsHitTestVisible = e;
            Tab3_EndTime2.IsTabStop = Tab3_EndTime2.IsHitTestVisible = e;
            Tab3_StartTime3.IsTabStop = Tab3_StartTime3.IsHitTestVisible = e;
            Tab3_EndTime3.IsTabStop = Tab3_EndTime3.IsHitTestVisible = e;
            Tab4_StartTime1.IsTabStop = Tab4_StartTime1.IsHitTestVisible = e;
            Tab4_EndTime1.IsTabStop = Tab4_EndTime1.IsHitTestVisible = e;
            Tab4_StartTime2.IsTabStop = Tab4_StartTime2.IsHitTestVisible = e;
            Tab4_EndTime2.IsTabStop = Tab4_EndTime2.IsHitTestVisible = e;
            Tab4_StartTime3.IsTabStop = Tab4_StartTime3.IsHitTestVisible = e;
            Tab4_EndTime3.IsTabStop = Tab4_EndTime3.IsHitTestVisible = e;
            Tab5_StartTime1.IsTabStop = Tab5_StartTime1.IsHitTestVisible = e;
            Tab5_EndTime1.IsTabStop = Tab5_EndTime1.IsHitTestVisible = e;
            Tab5_StartTime2.IsTabStop = Tab5_StartTime2.IsHitTestVisible = e;
            Tab5_EndTime2.IsTabStop = Tab5_EndTime2.IsHitTestVisible = e;
            Tab5_StartTime3.IsTabStop = Tab5_StartTime3.IsHitTestVisible = e;
            Tab5_EndTime3.IsTabStop = Tab5_EndTime3.IsHitTestVisible = e;
            Tab6_StartTime1.IsTabStop = Tab6_StartTime1.IsHitTestVisible = e;
            Tab6_EndTime1.IsTabStop = Tab6_EndTime1.IsHitTestVisible = e;
            Tab6_StartTime2.IsTabStop = Tab6_StartTime2.IsHitTestVisible = e;
            Tab6_EndTime2.IsTabStop = Tab6_EndTime2.IsHitTestVisible = e;
            Tab6_StartTime3.IsTabStop = Tab6_StartTime3.IsHitTestVisible = e;
            Tab6_EndTime3.IsTabStop = Tab6_EndTime3.IsHitTestVisible = e;
            Tab7_StartTime1.IsTabStop = Tab7_StartTime1.IsHitTestVisible = e;
            Tab7_EndTime1.IsTabStop = Tab7_EndTime1.IsHitTestVisible = e;
            Tab7_StartTime2.IsTabStop = Tab7_StartTime2.IsHitTestVisible = e;
            Tab7_EndTime2.IsTabStop = Tab7_EndTime2.IsHitTestVisible = e;
            Tab7_StartTime3.IsTabStop = Tab7_StartTime3.IsHitTestVisible = e;
            Tab7_EndTime3.IsTabStop = Tab7_EndTime3.IsHitTestVisible = e;

            // Each tab page has six buttons, 42 in total, and all of them are fully disabled in
            // view mode.
            btnTab1_1.IsEnabled = e;
            btnTab1_2.IsEnabled = e;
            btnTab1_3.IsEnabled = e;
            btnTab1_4.IsEnabled = e;
            btnTab1_5.IsEnabled = e;
            btnTab1_6.IsEnabled = e;
            btnTab2_1.IsEnabled = e;
            btnTab2_2.IsEnabled = e;
            btnTab2_3.IsEnabled = e;
            btnTab2_4.IsEnabled = e;
            btnTab2_5.IsEnabled = e;
            btnTab2_6.IsEnabled = e;
            btnTab3_1.IsEnabled = e;
            btnTab3_2.IsEnabled = e;
            btnTab3_3.IsEnabled = e;
            btnTab3_4.IsEnabled = e;
            btnTab3_5.IsEnabled = e;
            btnTab3_6.IsEnabled = e;
            btnTab4_1.IsEnabled = e;
            btnTab4_2.IsEnabled = e;
            btnTab4_3.IsEnabled = e;
            btnTab4_4.IsEnabled = e;
            btnTab4_5.IsEnabled = e;
            btnTab4_6.IsEnabled = e;
            btnTab5_1.IsEnabled = e;
            btnTab5_2.IsEnabled = e;
            btnTab5_3.IsEnabled = e;
            btnTab5_4.IsEnabled = e;
            btnTab5_5.IsEnabled = e;
            btnTab5_6.IsEnabled = e;
            btnTab6_1.IsEnabled = e;
            btnTab6_2.IsEnabled = e;
            btnTab6_3.IsEnabled = e;
            btnTab6_4.IsEnabled = e;
            btnTab6_5.IsEnabled = e;
            btnTab6_6.IsEnabled = e;
            btnTab7_1.IsEnabled = e;
            btnTab7_2.IsEnabled = e;
            btnTab7_3.IsEnabled = e;
            btnTab7_4.IsEnabled = e;
            btnTab7_5.IsEnabled = e;
            btnTab7_6.IsEnabled = e;

            // The name and description fields use IsEnabled, so in view mode they appear greyed
            // out and reject input.
            txtName.IsEnabled = e;
            txtDesc.IsEnabled = e;

            // The force-close and force-open options are locked together with the schedule
            // controls.
            rForceClose.IsEnabled = e;
            rForceOpen.IsEnabled = e;

            // Visibility.Hidden keeps each button's layout space, unlike Collapsed, so swapping
            // Edit for Apply and Cancel does not shift the surrounding layout.
            if (e)
            {
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                // In view mode only Edit is visible; Apply and Cancel are hidden so they cannot be
                // clicked until edit mode is entered again.
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }
    }
}
