/*
 * Handles part of a day-by-day time-zone editor: slider drags, Save and Load buttons, an
 * equipment-connect step and cursor helpers. dXTabControl1.SelectedIndex chooses the day. Tabs 1
 * to 7 map to Sunday through Saturday by their control names, and tab 0 is treated separately.
 * Every path writes its result through SetDoneTimeZoneValue, passing a tab, a slot number, a value
 * string and two flags. Save stores each day's first start/end pair in a per-day range field
 * (sunTimeRange … satTimeRange), and Load reads that same field back. Both buttons do nothing
 * while suppressEvents is set.
 */
using AppLib;
using DevExpress.Xpf.Grid;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Door {
    public partial class pnlTimezone : UserControl {

		#region IntervalX

		/// <summary>
		/// Runs when the slider's fourth thumb moves. It converts the thumb position, in seconds,
		/// to an hh:mm:ss string and writes it to slot 2 of the selected day with the first flag
		/// false.
		/// </summary>
		private void sixThumbSlider1_ForthValueChanged(object sender, EventArgs e)
		{
            // Tab 0 has no day of its own, so slider moves there are ignored and no time-zone
            // value is written.
            if (dXTabControl1.SelectedIndex == 0) return;

            Ingress.Access.SixThumbSlider thumb = sender as Ingress.Access.SixThumbSlider;

            double Fvalue = thumb.ForthValue;

            // Finish Time
            string finishTime = TimeSpan.FromSeconds(Fvalue).ToString(@"hh\:mm\:ss");

            // The last argument is true only when the slider's Name contains an underscore. This
            // lets two sliders share this handler while setting a different flag.
            SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 2, finishTime, false, thumb.Name.Contains('_'));

        }

		/// <summary>
		/// Runs when the fifth thumb moves. It writes to slot 3 with the first flag true, while the
		/// sixth thumb writes to the same slot with it false.
		/// </summary>
		private void sixThumbSlider1_FifthValueChanged(object sender, EventArgs e)
		{
            if (dXTabControl1.SelectedIndex == 0) return;

            Ingress.Access.SixThumbSlider thumb = sender as Ingress.Access.SixThumbSlider;

            double Fvalue = thumb.FifthValue;

            // Estimated Time
            string estimateTime = TimeSpan.FromSeconds(Fvalue).ToString(@"hh\:mm\:ss");

            // The same slot as the sixth-thumb handler; only the first flag differs between the
            // two.
            SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 3, estimateTime, true, thumb.Name.Contains('_'));
        }

        /// <summary>
        /// Runs when the sixth thumb moves. It is the false-flag partner of the fifth-thumb handler
        /// for slot 3.
        /// </summary>
        private void sixThumbSlider1_SixthValueChanged(object sender, EventArgs e)
        {
            if (dXTabControl1.SelectedIndex == 0) return;

            Ingress.Access.SixThumbSlider thumb = sender as Ingress.Access.SixThumbSlider;

            double Fvalue = thumb.SixthValue;

            // Estimated Time
            string estimateTime = TimeSpan.FromSeconds(Fvalue).ToString(@"hh\:mm\:ss");

            SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 3, estimateTime, false, thumb.Name.Contains('_'));
        }


        #endregion

        #region IWGHelper

        /// <summary>
        /// Clears the tab 1 message and, for tab 1 only, shows that message block and hides the
        /// helper. It then starts a background worker whose completion calls MposNetSetup_Done.
        /// </summary>
        private void ConnectEquipments(int idxTab)
        {
            tblMessage_Tab1.Text = "";
            // Only tab 1 changes the UI here. Tabs 2 to 7, and any other index, fall through
            // without action.
            switch (idxTab)
            {
                case 1: tblMessage_Tab1.Visibility = Visibility.Visible; IWGHelper_Hide(); break;
                case 2: break;
                case 3: break;
                case 4: break;
                case 5: break;
                case 6: break;
                case 7: break;
            }
            var bgWorker = new BackgroundWorker();
            // DoWork has an empty body, so the completion handler is the only effect of this
            // worker.
            bgWorker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
            };
            // BackgroundWorker raises RunWorkerCompleted through the UI context it was started
            // from. MposNetSetup_Done therefore runs after this method returns, not during it.
            bgWorker.RunWorkerCompleted += MposNetSetup_Done;
            bgWorker.RunWorkerAsync();

            // RunWorkerAsync returns at once, so this second hide runs before MposNetSetup_Done.
            IWGHelper_Hide();
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Nothing happens while suppressEvents is set. Load follows the same rule.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (suppressEvents) return;

            string tf1 = string.Empty;
            string tf2 = string.Empty;

            try
            {
                // Both patterns are "HHmm" under the 24-hour setting and "hh:mm tt" otherwise.
                // These pattern strings are what the two SetDoneTimeZoneValue calls below receive
                // as their value.
                tf1 = (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24) ? "HHmm" : "hh:mm tt";
                tf2 = (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24) ? "HHmm" : "hh:mm tt";

                // On tab 0, the day comes from editedDay, so Save still works from the overview
                // tab. Load has no such fallback and does nothing on tab 0.
                int comDev = dXTabControl1.SelectedIndex == 0 ? editedDay : dXTabControl1.SelectedIndex;

                // Any day outside 1 to 7 matches no case, so the click changes nothing.
                switch (comDev)
                {
                    case 1: 
                        // The second and third time slots for the day are unchecked and disabled
                        // before the range is built. If a later step throws, they stay disabled
                        // and the range field keeps its previous value.
                        this.Tab1_chk2.IsChecked = this.Tab1_chk3.IsChecked = false; 
                        this.Tab1_chk2.IsEnabled = this.Tab1_chk3.IsEnabled =
                        chkSunTime2.IsEnabled = chkSunTime3.IsEnabled = false; 
                        // Joins the converted start and end texts with no separator into one
                        // string. Load splits this string back into two 4-character halves, so it
                        // expects this layout.
                        sunTimeRange = $"{AppLib.lib.clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim())}{AppLib.lib.clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim())}";
                        // Sends the time pattern to slot 1 twice, first with the flag true and
                        // then false. This matches the start/end pairing used by the slider
                        // handlers.
                        SetDoneTimeZoneValue(1, 1, tf1, true, true);
                        SetDoneTimeZoneValue(1, 1, tf2, false, true);
                        break;

                    case 2: 
                        this.Tab2_chk2.IsChecked = this.Tab2_chk3.IsChecked = false; 
                        this.Tab2_chk2.IsEnabled = this.Tab2_chk3.IsEnabled =
                        chkMonTime2.IsEnabled = chkMonTime3.IsEnabled = false; 
                        monTimeRange = $"{AppLib.lib.clsFuncs.Convert_ProperTimezone(MonStartTime1.DisplayText.Trim())}{AppLib.lib.clsFuncs.Convert_ProperTimezone(MonEndTime1.DisplayText.Trim())}";
                        SetDoneTimeZoneValue(2, 1, tf1, true, true);
                        SetDoneTimeZoneValue(2, 1, tf2, false, true);
                        break;

                    case 3: 
                        this.Tab3_chk2.IsChecked = this.Tab3_chk3.IsChecked = false; 
                        this.Tab3_chk2.IsEnabled = this.Tab3_chk3.IsEnabled=
                        chkTueTime2.IsEnabled = chkTueTime3.IsEnabled = false; 
                        tueTimeRange = $"{AppLib.lib.clsFuncs.Convert_ProperTimezone(TueStartTime1.DisplayText.Trim())}{AppLib.lib.clsFuncs.Convert_ProperTimezone(TueEndTime1.DisplayText.Trim())}";
                        SetDoneTimeZoneValue(3, 1, tf1, true, true);
                        SetDoneTimeZoneValue(3, 1, tf2, false, true);
                        break;

                    case 4: 
                        this.Tab4_chk2.IsChecked = this.Tab4_chk3.IsChecked = false; 
                        this.Tab4_chk2.IsEnabled= this.Tab4_chk3.IsEnabled=
                        chkWedTime2.IsEnabled = chkWedTime3.IsEnabled = false; 
                        wedTimeRange = $"{AppLib.lib.clsFuncs.Convert_ProperTimezone(WedStartTime1.DisplayText.Trim())}{AppLib.lib.clsFuncs.Convert_ProperTimezone(WedEndTime1.DisplayText.Trim())}";
                        SetDoneTimeZoneValue(4, 1, tf1, true, true);
                        SetDoneTimeZoneValue(4, 1, tf2, false, true);
                        break;

                    case 5: 
                        this.Tab5_chk2.IsChecked = this.Tab5_chk3.IsChecked = false; 
                        this.Tab5_chk2.IsEnabled = this.Tab5_chk3.IsEnabled =
                        chkThurTime2.IsEnabled = chkThurTime3.IsEnabled = false; 
                        thuTimeRange = $"{AppLib.lib.clsFuncs.Convert_ProperTimezone(ThurStartTime1.DisplayText.Trim())}{AppLib.lib.clsFuncs.Convert_ProperTimezone(ThurEndTime1.DisplayText.Trim())}";
                        SetDoneTimeZoneValue(5, 1, tf1, true, true);
                        SetDoneTimeZoneValue(5, 1, tf2, false, true);
                        break;

                    case 6: 
                        this.Tab6_chk2.IsChecked = this.Tab6_chk3.IsChecked = false; 
                        this.Tab6_chk2.IsEnabled = this.Tab6_chk3.IsEnabled =
                        chkFriTime2.IsEnabled = chkFriTime3.IsEnabled = false; 
                        friTimeRange = $"{AppLib.lib.clsFuncs.Convert_ProperTimezone(FriStartTime1.DisplayText.Trim())}{AppLib.lib.clsFuncs.Convert_ProperTimezone(FriEndTime1.DisplayText.Trim())}";
                        SetDoneTimeZoneValue(6, 1, tf1, true, true);
                        SetDoneTimeZoneValue(6, 1, tf2, false, true);
                        break;

                    case 7: 
                        this.Tab7_chk2.IsChecked = this.Tab7_chk3.IsChecked = false; 
                        this.Tab7_chk2.IsEnabled = this.Tab7_chk3.IsEnabled =
                        chkSatTime2.IsEnabled = chkSatTime3.IsEnabled = false; 
                        satTimeRange = $"{AppLib.lib.clsFuncs.Convert_ProperTimezone(SatStartTime1.DisplayText.Trim())}{AppLib.lib.clsFuncs.Convert_ProperTimezone(SatEndTime1.DisplayText.Trim())}";
                        SetDoneTimeZoneValue(7, 1, tf1, true, true);
                        SetDoneTimeZoneValue(7, 1, tf2, false, true);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Restores the selected day's first time range from its stored range string and re-enables
        /// that day's second and third time slots. This reverses what Save disabled.
        /// </summary>
        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            if (suppressEvents) return;

            string sDate1 = "";
            string sDate2 = "";
            try
            {
                // Unlike Save, this uses the tab index directly, so on tab 0 nothing is loaded.
                switch (dXTabControl1.SelectedIndex)
                {
                    case 1:
                        // Characters 0–3 are the start and 4–7 the end; for example, "08001730"
                        // splits into "0800" and "1730". A null string or one shorter than 8
                        // characters throws here. The empty catch then swallows the error, so
                        // nothing is re-enabled.
                        sDate1 = sunTimeRange.Substring(0, 4);
                        sDate2 = sunTimeRange.Substring(4, 4);
                        // The slots are re-enabled only after both halves are cut successfully, so
                        // a bad range string leaves the day's UI as Save left it.
                        this.Tab1_chk2.IsEnabled = this.Tab1_chk3.IsEnabled = 
                            chkSunTime2.IsEnabled = chkSunTime3.IsEnabled =  true; 
                        // Each half goes through Convert_ProperTimeDisplay before being written to
                        // slot 1. The start half uses the flag true and the end half false.
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate1), true, true);
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate2), false, true);
                        break;

                    case 2:
                        sDate1 = monTimeRange.Substring(0, 4);
                        sDate2 = monTimeRange.Substring(4, 4);
                        this.Tab2_chk2.IsEnabled = this.Tab2_chk3.IsEnabled =
                            chkMonTime2.IsEnabled = chkMonTime3.IsEnabled =  true; 
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate1), true, true);
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate2), false, true);
                        break;

                    case 3:
                        sDate1 = tueTimeRange.Substring(0, 4);
                        sDate2 = tueTimeRange.Substring(4, 4);
                        this.Tab3_chk2.IsEnabled = this.Tab3_chk3.IsEnabled =
                            chkTueTime2.IsEnabled = chkTueTime3.IsEnabled =  true; 
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate1), true, true);
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate2), false, true);
                        break;

                    case 4:
                        sDate1 = wedTimeRange.Substring(0, 4);
                        sDate2 = wedTimeRange.Substring(4, 4);
                        this.Tab4_chk2.IsEnabled = this.Tab4_chk3.IsEnabled = 
                            chkWedTime2.IsEnabled = chkWedTime3.IsEnabled =  true; 
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate1), true, true);
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate2), false, true);
                        break;

                    case 5:
                        sDate1 = thuTimeRange.Substring(0, 4);
                        sDate2 = thuTimeRange.Substring(4, 4);
                        this.Tab5_chk2.IsEnabled = this.Tab5_chk3.IsEnabled =
                            chkThurTime2.IsEnabled = chkThurTime3.IsEnabled =  true; 
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate1), true, true);
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate2), false, true);
                        break;

                    case 6:
                        sDate1 = friTimeRange.Substring(0, 4);
                        sDate2 = friTimeRange.Substring(4, 4);
                        this.Tab6_chk2.IsEnabled = this.Tab6_chk3.IsEnabled =
                            chkFriTime2.IsEnabled = chkFriTime3.IsEnabled =  true; 
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate1), true, true);
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate2), false, true);
                        break;

                    case 7:
                        sDate1 = satTimeRange.Substring(0, 4);
                        sDate2 = satTimeRange.Substring(4, 4);
                        this.Tab7_chk2.IsEnabled = this.Tab7_chk3.IsEnabled =
                            chkSatTime2.IsEnabled = chkSatTime3.IsEnabled =  true; 
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate1), true, true);
                        SetDoneTimeZoneValue(dXTabControl1.SelectedIndex, 1, AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(sDate2), false, true);
                        break;
                }
            }
            catch
            {
            }
        }

        #endregion



        /// <summary>
        /// Resets this control's cursor to the arrow, then calls MainWindow.DoEvents.
        /// </summary>
        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            MainWindow.DoEvents();
        }

        /// <summary>
        /// Sets this control's cursor to the wait cursor, then calls MainWindow.DoEvents.
        /// </summary>
        protected void ShowWaitCursor()
        {
            Cursor = Cursors.Wait;
            MainWindow.DoEvents();
        }

    }
}
