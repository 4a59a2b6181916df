/*
 * Loads one day's stored access times from a TimeController into the timezone panel, with one
 * method per day from Sunday (tab 1) to Thursday (tab 5). Each method writes the same values into
 * two parallel sets of controls: the day-named boxes and check boxes, and the TabN-prefixed ones.
 * Both sets therefore show identical times after a load. Range 1 is also pushed onto that day's
 * sixThumbSlider, and a start/end pair that converts to 1439 and 0 is treated as the no-access
 * case. Every method ends by calling UpdateDayTimeline with the dayIndex it was given.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Forms;
using DevExpress.Xpf;
using DevExpress.Xpf.Ribbon;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using AppLib.lib;
using VideoOS.Platform.SDK;
using System.ServiceModel;
using Newtonsoft.Json;
using AppLib.Data;
using System.Web;
using DevExpress.Xpf.Carousel;
using Ingressus;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.Data;
using Microsoft.VisualBasic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using DevExpress.Utils;
using DevExpress.Xpf.Charts;
using DevExpress.Mvvm;

namespace Ingress.Door
{
    public partial class pnlTimezone : System.Windows.Controls.UserControl, IComponentConnector
    {
        /// <summary>
        /// Copies Sunday's three time ranges, their enabled flags and their check states from
        /// timeController into the Sun* and Tab1_* controls and sixThumbSlider1. It then chooses
        /// between the no-access layout and the normal layout. The controller is only read here,
        /// and dayIndex is used only to be passed on to UpdateDayTimeline.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSundayTimes(TimeController timeController, int dayIndex)
        {
            string str;
            // An assignment expression evaluates to the value it stored, so one chained line gives
            // the Sun box and the Tab1 box the same string: whatever StartTime_1 holds ends up in
            // both SunStartTime1 and Tab1_StartTime1.
            SunStartTime1.Text = (Tab1_StartTime1.Text = (str = timeController.StartTime_1));
            SunEndTime1.Text = (Tab1_EndTime1.Text = (str = timeController.EndTime_1));
            SunStartTime2.Text = (Tab1_StartTime2.Text = (str = timeController.StartTime_2));
            SunEndTime2.Text = (Tab1_EndTime2.Text = (str = timeController.EndTime_2));
            SunStartTime3.Text = (Tab1_StartTime3.Text = (str = timeController.StartTime_3));
            SunEndTime3.Text = (Tab1_EndTime3.Text = (str = timeController.EndTime_3));
            // Only ranges 2 and 3 take their IsEnabled from the controller; the range 1 boxes are
            // left as they are. The start and end boxes of a range always share one flag.
            SunStartTime2.IsEnabled = (Tab1_StartTime2.IsEnabled = timeController.Range_2_Enabled);
            SunEndTime2.IsEnabled = (Tab1_EndTime2.IsEnabled = timeController.Range_2_Enabled);
            SunStartTime3.IsEnabled = (Tab1_StartTime3.IsEnabled = timeController.Range_3_Enabled);
            SunEndTime3.IsEnabled = (Tab1_EndTime3.IsEnabled = timeController.Range_3_Enabled);
            // IsChecked is a nullable bool, so the controller's plain flags are wrapped; a loaded
            // day therefore never leaves these check boxes in the indeterminate null state.
            chkSunTime2.IsChecked = (Tab1_chk2.IsChecked = new bool?(timeController.Range_2_Checked));
            chkSunTime3.IsChecked = (Tab1_chk3.IsChecked = new bool?(timeController.Range_3_Checked));
            // Both thumbs are made visible before the test below, because only the no-access
            // branch hides them. Without this reset, loading a normal day after a no-access one
            // would leave the thumbs hidden.
            sixThumbSlider1._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider1._SecondSlider.Visibility = Visibility.Visible;
            // No access is recognised from range 1 alone: this branch runs when
            // Convert_ProperMinute turns StartTime_1 into 1439 and EndTime_1 into 0. A start of
            // 1439 with an end of 30, or a start of 0 with an end of 0, goes to the else branch.
            // Ranges 2 and 3 play no part in the test.
            if (AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1) == 1439 && AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1) == 0)
            {
                chkTab1_NoAccess.IsChecked = new bool?(true);
                sixThumbSlider1._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1._SecondSlider.Visibility = Visibility.Hidden;
                // The slider still receives the range 1 minutes while its thumbs are hidden, so in
                // this case FirstValue ends at 1439 and SecondValue at 0.
                sixThumbSlider1.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider1.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                // Disabling the range 2 and 3 check boxes stops them being toggled on a no-access
                // day. Their IsChecked values, and the enabled state of the range text boxes set
                // above, are left untouched.
                chkSunTime2.IsEnabled = (chkSunTime3.IsEnabled = false);
                Tab1_chk2.IsEnabled = (Tab1_chk3.IsEnabled = false);
            }
            else
            {
                // Here the slider keeps its thumbs visible and gets the same two conversions as in
                // the no-access branch. The range 2 and 3 check boxes are re-enabled, undoing any
                // earlier no-access load on this tab.
                chkTab1_NoAccess.IsChecked = new bool?(false);
                sixThumbSlider1.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider1.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkSunTime2.IsEnabled = (chkSunTime3.IsEnabled = true);
                Tab1_chk2.IsEnabled = (Tab1_chk3.IsEnabled = true);
            }
            // Called last, once the day's text boxes, check boxes and slider hold the new values.
            UpdateDayTimeline(dayIndex);
        }
        /// <summary>
        /// Monday counterpart of LoadSundayTimes, writing to the Mon* and Tab2_* controls and
        /// sixThumbSlider2 with the same steps in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadMondayTimes(TimeController timeController, int dayIndex)
        {
            string str;
            // As on Sunday, the Mon box and the Tab2 box receive the identical string from the
            // controller.
            MonStartTime1.Text = (Tab2_StartTime1.Text = (str = timeController.StartTime_1));
            MonEndTime1.Text = (Tab2_EndTime1.Text = (str = timeController.EndTime_1));
            MonStartTime2.Text = (Tab2_StartTime2.Text = (str = timeController.StartTime_2));
            MonEndTime2.Text = (Tab2_EndTime2.Text = (str = timeController.EndTime_2));
            MonStartTime3.Text = (Tab2_StartTime3.Text = (str = timeController.StartTime_3));
            MonEndTime3.Text = (Tab2_EndTime3.Text = (str = timeController.EndTime_3));
            MonStartTime2.IsEnabled = (Tab2_StartTime2.IsEnabled = timeController.Range_2_Enabled);
            MonEndTime2.IsEnabled = (Tab2_EndTime2.IsEnabled = timeController.Range_2_Enabled);
            MonStartTime3.IsEnabled = (Tab2_StartTime3.IsEnabled = timeController.Range_3_Enabled);
            MonEndTime3.IsEnabled = (Tab2_EndTime3.IsEnabled = timeController.Range_3_Enabled);
            chkMonTime2.IsChecked = (Tab2_chk2.IsChecked = new bool?(timeController.Range_2_Checked));
            chkMonTime3.IsChecked = (Tab2_chk3.IsChecked = new bool?(timeController.Range_3_Checked));
            sixThumbSlider2._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider2._SecondSlider.Visibility = Visibility.Visible;
            // Same no-access test as Sunday: 1439 and 0 for range 1 check chkTab2_NoAccess and
            // hide sixThumbSlider2's thumbs.
            if (AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1) == 1439 && AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1) == 0)
            {
                chkTab2_NoAccess.IsChecked = new bool?(true);
                sixThumbSlider2._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider2._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider2.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider2.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkMonTime2.IsEnabled = (chkMonTime3.IsEnabled = false);
                Tab2_chk2.IsEnabled = (Tab2_chk3.IsEnabled = false);
            }
            else
            {
                chkTab2_NoAccess.IsChecked = new bool?(false);
                sixThumbSlider2.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider2.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkMonTime2.IsEnabled = (chkMonTime3.IsEnabled = true);
                Tab2_chk2.IsEnabled = (Tab2_chk3.IsEnabled = true);
            }
            // Passes dayIndex on unchanged and never checks it, so the caller must supply the
            // index that matches Monday for the right timeline to refresh.
            UpdateDayTimeline(dayIndex);
        }
        /// <summary>
        /// Tuesday counterpart, targeting the Tue* and Tab3_* controls and sixThumbSlider3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTuesdayTimes(TimeController timeController, int dayIndex)
        {
            string str;
            TueStartTime1.Text = (Tab3_StartTime1.Text = (str = timeController.StartTime_1));
            TueEndTime1.Text = (Tab3_EndTime1.Text = (str = timeController.EndTime_1));
            TueStartTime2.Text = (Tab3_StartTime2.Text = (str = timeController.StartTime_2));
            TueEndTime2.Text = (Tab3_EndTime2.Text = (str = timeController.EndTime_2));
            TueStartTime3.Text = (Tab3_StartTime3.Text = (str = timeController.StartTime_3));
            TueEndTime3.Text = (Tab3_EndTime3.Text = (str = timeController.EndTime_3));
            TueStartTime2.IsEnabled = (Tab3_StartTime2.IsEnabled = timeController.Range_2_Enabled);
            TueEndTime2.IsEnabled = (Tab3_EndTime2.IsEnabled = timeController.Range_2_Enabled);
            TueStartTime3.IsEnabled = (Tab3_StartTime3.IsEnabled = timeController.Range_3_Enabled);
            TueEndTime3.IsEnabled = (Tab3_EndTime3.IsEnabled = timeController.Range_3_Enabled);
            chkTueTime2.IsChecked = (Tab3_chk2.IsChecked = new bool?(timeController.Range_2_Checked));
            chkTueTime3.IsChecked = (Tab3_chk3.IsChecked = new bool?(timeController.Range_3_Checked));
            // Reset to visible first, so a previous no-access load on tab 3 does not leave the
            // thumbs hidden.
            sixThumbSlider3._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider3._SecondSlider.Visibility = Visibility.Visible;
            // Only the pair 1439 and 0 from range 1 selects the no-access layout for Tuesday.
            if (AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1) == 1439 && AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1) == 0)
            {
                chkTab3_NoAccess.IsChecked = new bool?(true);
                sixThumbSlider3._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider3._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider3.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider3.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkTueTime2.IsEnabled = (chkTueTime3.IsEnabled = false);
                Tab3_chk2.IsEnabled = (Tab3_chk3.IsEnabled = false);
            }
            else
            {
                chkTab3_NoAccess.IsChecked = new bool?(false);
                sixThumbSlider3.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider3.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkTueTime2.IsEnabled = (chkTueTime3.IsEnabled = true);
                Tab3_chk2.IsEnabled = (Tab3_chk3.IsEnabled = true);
            }
            UpdateDayTimeline(dayIndex);
        }
        /// <summary>
        /// Wednesday counterpart, targeting the Wed* and Tab4_* controls and sixThumbSlider4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadWednesdayTimes(TimeController timeController, int dayIndex)
        {
            string str;
            WedStartTime1.Text = (Tab4_StartTime1.Text = (str = timeController.StartTime_1));
            WedEndTime1.Text = (Tab4_EndTime1.Text = (str = timeController.EndTime_1));
            WedStartTime2.Text = (Tab4_StartTime2.Text = (str = timeController.StartTime_2));
            WedEndTime2.Text = (Tab4_EndTime2.Text = (str = timeController.EndTime_2));
            WedStartTime3.Text = (Tab4_StartTime3.Text = (str = timeController.StartTime_3));
            WedEndTime3.Text = (Tab4_EndTime3.Text = (str = timeController.EndTime_3));
            WedStartTime2.IsEnabled = (Tab4_StartTime2.IsEnabled = timeController.Range_2_Enabled);
            WedEndTime2.IsEnabled = (Tab4_EndTime2.IsEnabled = timeController.Range_2_Enabled);
            WedStartTime3.IsEnabled = (Tab4_StartTime3.IsEnabled = timeController.Range_3_Enabled);
            WedEndTime3.IsEnabled = (Tab4_EndTime3.IsEnabled = timeController.Range_3_Enabled);
            chkWedTime2.IsChecked = (Tab4_chk2.IsChecked = new bool?(timeController.Range_2_Checked));
            chkWedTime3.IsChecked = (Tab4_chk3.IsChecked = new bool?(timeController.Range_3_Checked));
            sixThumbSlider4._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider4._SecondSlider.Visibility = Visibility.Visible;
            // Same test as on the other days; any other pair of converted minutes takes the normal
            // branch.
            if (AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1) == 1439 && AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1) == 0)
            {
                chkTab4_NoAccess.IsChecked = new bool?(true);
                sixThumbSlider4._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider4._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider4.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider4.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                // On a no-access Wednesday only the two range check boxes are disabled; their
                // stored checked state is still shown.
                chkWedTime2.IsEnabled = (chkWedTime3.IsEnabled = false);
                Tab4_chk2.IsEnabled = (Tab4_chk3.IsEnabled = false);
            }
            else
            {
                chkTab4_NoAccess.IsChecked = new bool?(false);
                sixThumbSlider4.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider4.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkWedTime2.IsEnabled = (chkWedTime3.IsEnabled = true);
                Tab4_chk2.IsEnabled = (Tab4_chk3.IsEnabled = true);
            }
            UpdateDayTimeline(dayIndex);
        }
        /// <summary>
        /// Thursday counterpart, targeting the Thur* and Tab5_* controls and sixThumbSlider5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadThursdayTimes(TimeController timeController, int dayIndex)
        {
            string str;
            ThurStartTime1.Text = (Tab5_StartTime1.Text = (str = timeController.StartTime_1));
            ThurEndTime1.Text = (Tab5_EndTime1.Text = (str = timeController.EndTime_1));
            ThurStartTime2.Text = (Tab5_StartTime2.Text = (str = timeController.StartTime_2));
            ThurEndTime2.Text = (Tab5_EndTime2.Text = (str = timeController.EndTime_2));
            ThurStartTime3.Text = (Tab5_StartTime3.Text = (str = timeController.StartTime_3));
            ThurEndTime3.Text = (Tab5_EndTime3.Text = (str = timeController.EndTime_3));
            ThurStartTime2.IsEnabled = (Tab5_StartTime2.IsEnabled = timeController.Range_2_Enabled);
            ThurEndTime2.IsEnabled = (Tab5_EndTime2.IsEnabled = timeController.Range_2_Enabled);
            ThurStartTime3.IsEnabled = (Tab5_StartTime3.IsEnabled = timeController.Range_3_Enabled);
            ThurEndTime3.IsEnabled = (Tab5_EndTime3.IsEnabled = timeController.Range_3_Enabled);
            chkThurTime2.IsChecked = (Tab5_chk2.IsChecked = new bool?(timeController.Range_2_Checked));
            chkThurTime3.IsChecked = (Tab5_chk3.IsChecked = new bool?(timeController.Range_3_Checked));
            sixThumbSlider5._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider5._SecondSlider.Visibility = Visibility.Visible;
            // The no-access test for tab 5, identical in its values and effect to the other days.
            if (AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1) == 1439 && AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1) == 0)
            {
                chkTab5_NoAccess.IsChecked = new bool?(true);
                sixThumbSlider5._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider5._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider5.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider5.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkThurTime2.IsEnabled = (chkThurTime3.IsEnabled = false);
                Tab5_chk2.IsEnabled = (Tab5_chk3.IsEnabled = false);
            }
            else
            {
                chkTab5_NoAccess.IsChecked = new bool?(false);
                sixThumbSlider5.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.StartTime_1);
                sixThumbSlider5.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(timeController.EndTime_1);
                chkThurTime2.IsEnabled = (chkThurTime3.IsEnabled = true);
                Tab5_chk2.IsEnabled = (Tab5_chk3.IsEnabled = true);
            }
            // As in every Load*Times method, the timeline refresh comes after all of the day's
            // controls are set.
            UpdateDayTimeline(dayIndex);
        }
    }
}
