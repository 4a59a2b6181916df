/*
 * Routes edits from the Friday and Saturday time boxes, the six-thumb slider and the panel's load
 * event into Depenedencies, passing a day index, a slot number from 1 to 3, a time text and two
 * flags. Day indices run from 1 to 7, and OnLoaded maps 1 to the Sunday controls and 7 to the
 * Saturday ones; the tab index uses the same numbering, and tab 0 is not handled as a day. The
 * text-box handlers record the day they touched in lastDayIndex. OnLoaded reads that value back
 * when tab 0 is selected. suppressEvents stops OnLoaded and the first two slider thumbs, and
 * skipInitialChange swallows exactly one Saturday start event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Microsoft.Win32;
using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for pnlTime.xaml
    /// </summary>
    public partial class pnlTime : UserControl
    {
        /// <summary>
        /// Each text-box handler follows the same pattern: store the day in lastDayIndex, then
        /// forward the trimmed text. The slot is 1 for start, 2 for end and 3 for option. The last
        /// argument is true when the sender's Name has an underscore.
        /// </summary>
        private void FridayStartChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Recording the day here means OnLoaded can still find the right day's controls when
            // the tab control sits on index 0.
            lastDayIndex = 6;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(6, 1, tb.Text.Trim(), false, tb.Name.Contains('_'));
        }

        /// <summary>
        /// The WithReset variants differ from their plain twins only in passing true as the fourth
        /// argument. Which one runs for a given box depends on how the markup wires it.
        /// </summary>
        private void FridayEndChangedWithReset(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 6;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(6, 2, tb.Text.Trim(), true, tb.Name.Contains('_'));
        }

        private void FridayEndChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 6;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(6, 2, tb.Text.Trim(), false, tb.Name.Contains('_'));
        }

        private void FridayOptionChangedWithReset(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 6;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(6, 3, tb.Text.Trim(), true, tb.Name.Contains('_'));
        }

        private void FridayOptionChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 6;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(6, 3, tb.Text.Trim(), false, tb.Name.Contains('_'));
        }
        /// <summary>
        /// This handler drops the first change it sees after skipInitialChange becomes false. Later
        /// Saturday start edits go through with the fourth argument set to true, unlike
        /// SaturdayStartChanged, which passes false.
        /// </summary>
        private void SaturdayStartChangedSkipInitial(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The flag is set before returning, so only one event is swallowed. Some other code
            // must reset it to false before another event can be skipped.
            if (skipInitialChange== false)
            { skipInitialChange = true; return; }

            lastDayIndex = 7;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(7, 1, tb.Text.Trim(), true, tb.Name.Contains('_'));
        }

        private void SaturdayStartChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 7;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(7, 1, tb.Text.Trim(), false, tb.Name.Contains('_'));
        }

        private void SaturdayEndChangedWithReset(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 7;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(7, 2, tb.Text.Trim(), true, tb.Name.Contains('_'));
        }

        private void SaturdayEndChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 7;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(7, 2, tb.Text.Trim(), false, tb.Name.Contains('_'));
        }

        private void SaturdayOptionChangedWithReset(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 7;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(7, 3, tb.Text.Trim(), true, tb.Name.Contains('_'));
        }
        private void SaturdayOptionChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lastDayIndex = 7;
            DevExpress.Xpf.Editors.TextEdit tb = sender as DevExpress.Xpf.Editors.TextEdit;
            Depenedencies(7, 3, tb.Text.Trim(), false, tb.Name.Contains('_'));
        }

        /// <summary>
        /// The thumbs pair up by slot: First and Second feed slot 1, Third and Fourth feed slot 2,
        /// and Fifth and Sixth feed slot 3. The odd-numbered thumb of each pair passes true as the
        /// fourth argument and the even-numbered one passes false, the same split OnLoaded uses for
        /// start and end.
        /// </summary>
        private void sixThumbSlider1_FirstValueChanged(object sender, EventArgs e)
        {
            // Ignored while suppressEvents is true. Only the first two thumbs check this flag.
            if (suppressEvents == true)
                return;

            // Tab 0 has no day index, so slider moves there are dropped instead of being sent as
            // day 0. Every thumb handler repeats this check.
            if (dXTabControl1.SelectedIndex == 0)
                return;

            // The day comes from the selected tab rather than from lastDayIndex, so one slider
            // serves whichever day tab is showing.
            Ingress.Access.SixThumbSlider sixThumb = sender as Ingress.Access.SixThumbSlider;
            var val = sixThumb.FirstValue;
            // The slider value is in minutes and is sent on as hh:mm:ss text, so 510 gives
            // "08:30:00". The hh part is the hour within a day, so 1440 gives "00:00:00".
            Depenedencies(dXTabControl1.SelectedIndex, 1, TimeSpan.FromMinutes(val).ToString(@"hh\:mm\:ss"), true, sixThumb.Name.Contains('_'));
        }

        /// <summary>
        /// The start and end thumbs of slot 1 share the suppressEvents guard, so both stay quiet
        /// together while values are being set in code.
        /// </summary>
        private void sixThumbSlider1_SecondValueChanged(object sender, EventArgs e)
        {
            if (suppressEvents == true)
                return;

            if (dXTabControl1.SelectedIndex == 0)
                return;

            Ingress.Access.SixThumbSlider sixThumb = sender as Ingress.Access.SixThumbSlider;
            var val = sixThumb.SecondValue;
            Depenedencies(dXTabControl1.SelectedIndex, 1, TimeSpan.FromMinutes(val).ToString(@"hh\:mm\:ss"), false, sixThumb.Name.Contains('_'));
        }
       
        /// <summary>
        /// From here on, changes go through even while suppressEvents is true. The only gate left
        /// is the tab-0 check.
        /// </summary>
        private void sixThumbSlider1_ThirdValueChanged(object sender, EventArgs e)
        {
            if (dXTabControl1.SelectedIndex == 0)
                return;

            Ingress.Access.SixThumbSlider sixThumb = sender as Ingress.Access.SixThumbSlider;
            var val = sixThumb.ThirdValue;
            Depenedencies(dXTabControl1.SelectedIndex, 2, TimeSpan.FromMinutes(val).ToString(@"hh\:mm\:ss"), true, sixThumb.Name.Contains('_'));
        }

        private void sixThumbSlider1_ForthValueChanged(object sender, EventArgs e)
        {
            if (dXTabControl1.SelectedIndex == 0)
                return;

            Ingress.Access.SixThumbSlider sixThumb = sender as Ingress.Access.SixThumbSlider;
            var val = sixThumb.ForthValue;
            Depenedencies(dXTabControl1.SelectedIndex, 2, TimeSpan.FromMinutes(val).ToString(@"hh\:mm\:ss"), false, sixThumb.Name.Contains('_'));
        }

        private void sixThumbSlider1_FifthValueChanged(object sender, EventArgs e)
        {
            if (dXTabControl1.SelectedIndex == 0)
                return;

            Ingress.Access.SixThumbSlider sixThumb = sender as Ingress.Access.SixThumbSlider;
            var val = sixThumb.FifthValue;
            Depenedencies(dXTabControl1.SelectedIndex, 3, TimeSpan.FromMinutes(val).ToString(@"hh\:mm\:ss"), true, sixThumb.Name.Contains('_'));
        }


        private void sixThumbSlider1_SixthValueChanged(object sender, EventArgs e)
        {
            if (dXTabControl1.SelectedIndex == 0)
                return;

            Ingress.Access.SixThumbSlider sixThumb = sender as Ingress.Access.SixThumbSlider;
            var val = sixThumb.SixthValue;
            Depenedencies(dXTabControl1.SelectedIndex, 3, TimeSpan.FromMinutes(val).ToString(@"hh\:mm\:ss"), false, sixThumb.Name.Contains('_'));
        }
                 
        /// <summary>
        /// Shows the message block for the given day tab, 1 to 7, and forces layout. Any other
        /// value skips the visibility change, but the layout calls still run.
        /// </summary>
        void ShowDayMessage(int iDayOfWeek)
        {
            switch (iDayOfWeek)
            {
                case 1:
                    tblMessage_Tab1.Visibility = Visibility.Visible;
                    this.UpdateLayout();
                    break;
                case 2:
                    tblMessage_Tab2.Visibility = Visibility.Visible;
                    this.UpdateLayout();
                    break;
                case 3:
                    tblMessage_Tab3.Visibility = Visibility.Visible;
                    this.UpdateLayout();
                    break;
                case 4:
                    tblMessage_Tab4.Visibility = Visibility.Visible;
                    this.UpdateLayout();
                    break;
                case 5:
                    tblMessage_Tab5.Visibility = Visibility.Visible;
                    this.UpdateLayout();
                    break;
                case 6:
                    tblMessage_Tab6.Visibility = Visibility.Visible;
                    this.UpdateLayout();
                    break;
                case 7:
                    tblMessage_Tab7.Visibility = Visibility.Visible;
                    this.UpdateLayout();
                    break;
            }

            // The worker's DoWork is empty. Its completion handler runs after this method returns,
            // on the context that was current when RunWorkerAsync was called. When that is the UI
            // thread, this adds a further UpdateLayout pass on top of the immediate calls.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(delegate
            {
                
            });
            bw.RunWorkerCompleted += delegate
            {                
                this.UpdateLayout();
            };
            bw.RunWorkerAsync();
            this.UpdateLayout();
        }

        /// <summary>
        /// Resets the current day to a single time range. It unchecks and disables the second and
        /// third range controls, saves the first range's text and pushes default start and end
        /// texts into slot 1.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (suppressEvents == true)
                return;

            string startTime = string.Empty;
            string endTime = string.Empty;
            int tab = 0;
            // Any exception inside this block ends the handler quietly. Assignments made before
            // the failing step stay in place.
            try
            {
                // Which resource string is used depends only on whether the system time format
                // equals its enum default. The start and end texts each take a different resource
                // pair.
                startTime = AppLib.IngressLib.SystemSettings.TimeFormat == default(AppLib.DateTimeFormat_TimeFormat) ? StringResources.StringResources.GetString2(1878234) : StringResources.StringResources.GetString2(1878220);
                endTime = AppLib.IngressLib.SystemSettings.TimeFormat == default(AppLib.DateTimeFormat_TimeFormat) ? StringResources.StringResources.GetString2(1878268) : StringResources.StringResources.GetString2(1878254);
                // On tab 0 the last day edited through a text box is reused. If that value is
                // outside 1 to 7, the switch matches no case and nothing changes.
                tab = (dXTabControl1.SelectedIndex == 0) ? lastDayIndex : dXTabControl1.SelectedIndex;

                switch (tab)
                {
                    case 1:
                        // Each case has the same shape: clear and disable that day's slot 2 and 3
                        // checkboxes, disable its Time2 and Time3 checks, and then fill the slots.
                        Tab1_chk2.IsChecked = Tab1_chk3.IsChecked = false;
                        Tab1_chk2.IsEnabled = Tab1_chk3.IsEnabled = false;
                        chkSunTime2.IsEnabled = chkSunTime3.IsEnabled = false;
                        // The stored range is the converted start display text followed directly
                        // by the converted end display text, with no separator. It is read before
                        // Depenedencies rewrites slot 1.
                        sunTimeRange = AppLib.lib.clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim());
                        // Start goes first with the fourth argument true and end second with
                        // false, matching the thumb pairing. The last argument is fixed to true,
                        // as if the sender's name had an underscore.
                        Depenedencies(1, 1, startTime, true, true);
                        Depenedencies(1, 1, endTime, false, true);
                        break;
                    case 2:
                        Tab2_chk2.IsChecked = Tab2_chk3.IsChecked = false;
                        Tab2_chk2.IsEnabled = Tab2_chk3.IsEnabled = false;
                        chkMonTime2.IsEnabled = chkMonTime3.IsEnabled = false;
                        monTimeRange = AppLib.lib.clsFuncs.Convert_ProperTimezone(MonStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(MonEndTime1.DisplayText.Trim());
                        Depenedencies(2, 1, startTime, true, true);
                        Depenedencies(2, 1, endTime, false, true);
                        break;
                    case 3:
                        Tab3_chk2.IsChecked = Tab3_chk3.IsChecked = false;
                        Tab3_chk2.IsEnabled = Tab3_chk3.IsEnabled = false;
                        chkTueTime2.IsEnabled = chkTueTime3.IsEnabled = false;
                        tueTimeRange = AppLib.lib.clsFuncs.Convert_ProperTimezone(TueStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(TueEndTime1.DisplayText.Trim());
                        Depenedencies(3, 1, startTime, true, true);
                        Depenedencies(3, 1, endTime, false, true);
                        break;
                    case 4:
                        Tab4_chk2.IsChecked = Tab4_chk3.IsChecked = false;
                        Tab4_chk2.IsEnabled = Tab4_chk3.IsEnabled = false;
                        chkWedTime2.IsEnabled = chkWedTime3.IsEnabled = false;
                        wedTimeRange = AppLib.lib.clsFuncs.Convert_ProperTimezone(WedStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(WedEndTime1.DisplayText.Trim());
                        Depenedencies(4, 1, startTime, true, true);
                        Depenedencies(4, 1, endTime, false, true);
                        break;
                    case 5:
                        Tab5_chk2.IsChecked = Tab5_chk3.IsChecked = false;
                        Tab5_chk2.IsEnabled = Tab5_chk3.IsEnabled = false;
                        chkThurTime2.IsEnabled = chkThurTime3.IsEnabled = false;
                        thuTimeRange = AppLib.lib.clsFuncs.Convert_ProperTimezone(ThurStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(ThurEndTime1.DisplayText.Trim());
                        Depenedencies(5, 1, startTime, true, true);
                        Depenedencies(5, 1, endTime, false, true);
                        break;
                    case 6:
                        Tab6_chk2.IsChecked = Tab6_chk3.IsChecked = false;
                        Tab6_chk2.IsEnabled = Tab6_chk3.IsEnabled = false;
                        chkFriTime2.IsEnabled = chkFriTime3.IsEnabled = false;
                        friTimeRange = AppLib.lib.clsFuncs.Convert_ProperTimezone(FriStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(FriEndTime1.DisplayText.Trim());
                        Depenedencies(6, 1, startTime, true, true);
                        Depenedencies(6, 1, endTime, false, true);
                        break;
                    case 7:
                        Tab7_chk2.IsChecked = Tab7_chk3.IsChecked = false;
                        Tab7_chk2.IsEnabled = Tab7_chk3.IsEnabled = false;
                        chkSatTime2.IsEnabled = chkSatTime3.IsEnabled = false;
                        satTimeRange = AppLib.lib.clsFuncs.Convert_ProperTimezone(SatStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(SatEndTime1.DisplayText.Trim());
                        Depenedencies(7, 1, startTime, true, true);
                        Depenedencies(7, 1, endTime, false, true);
                        break;
                }
            }
            catch
            {
            }
        }
    }
}
