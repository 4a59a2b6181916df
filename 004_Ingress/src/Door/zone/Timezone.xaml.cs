/*
 * Edits a weekly schedule: one start and one end time for each day from Sunday to Saturday, plus
 * an all-day flag for each day. The constructor unpacks two strings into the check boxes and
 * masked time editors: a packed time string of fourteen 4-character pieces and a comma list of
 * seven flags. On OK, each day's times are converted back and checked so that the end does not
 * fall before the start. They are then repacked in the same day order into the two fields, which
 * the caller reads through Timezone and AllDay. Cancel closes with a false dialog result and
 * leaves both fields as they were passed in.
 */
using System;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;
using VideoOS.Platform;

namespace Ingress.Door.zone
{
    /// <summary>
    /// Interaction logic for wBurglarTimezone.xaml
    /// </summary>
    public partial class wBurglarTimezone : DXWindow
    {
        /// <summary>
        /// Packed schedule: Sunday start, Sunday end, Monday start and so on, 4 characters each and
        /// 56 in all. Only a successful OK replaces it.
        /// </summary>
        string _Timezone = string.Empty;
        /// <summary>
        /// Seven comma-separated flags with Sunday first, where "1" means all day. OK rebuilds it
        /// as 0 or 1 per day.
        /// </summary>
        string _AllDay = string.Empty;
		
        /// <summary>
        /// The order matters because the controls must exist after InitializeComponent before
        /// captions and data are set. Any exception along the way is swallowed, so malformed input
        /// leaves the later steps undone while the window is still created.
        /// </summary>
        public wBurglarTimezone(string timezone, string allDay)
        {
            try
            {
                InitializeComponent();

                clsLanguage.ChangeLanguageModule(this);

                _AllDay = allDay;
                _Timezone = timezone;

                LoadMultilangual();

                // Both arguments equal the fields just stored, so PopulateData sees the same
                // values the properties return.
                PopulateData(_Timezone, allDay);
            }
            catch { }
        }

        #region PopulateData
        /// <summary>
        /// Requires _allDay to split into at least seven parts and _this to be at least 56
        /// characters long. Shorter input throws here, and the constructor's catch stops population
        /// midway. Only the exact text "1" checks a box, so "0", "true" or a blank leaves it
        /// unchecked.
        /// </summary>
        private void PopulateData(string _this, string _allDay)
        {
            string[] _arrAllDay = _allDay.Split(new Char[] { ',' }); 

            chkSun.IsChecked = (_arrAllDay[0] == "1" ? true : false);
            chkMon.IsChecked = (_arrAllDay[1] == "1" ? true : false);
            chkTue.IsChecked = (_arrAllDay[2] == "1" ? true : false);
            chkWed.IsChecked = (_arrAllDay[3] == "1" ? true : false);
            chkThu.IsChecked = (_arrAllDay[4] == "1" ? true : false);
            chkFri.IsChecked = (_arrAllDay[5] == "1" ? true : false);
            chkSat.IsChecked = (_arrAllDay[6] == "1" ? true : false);

            // Both editors of every day get the same mask, chosen from the system-wide setting.
            // "HH:mm" gives 24-hour input such as 17:30, and "hh:mm tt" gives 12-hour input with
            // an AM/PM designator such as 05:30 PM.
            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
            {
                SetTimeMask(SunStartTime1, "HH:mm");
                SetTimeMask(SunEndTime1, "HH:mm");
                SetTimeMask(MonStartTime1, "HH:mm");
                SetTimeMask(MonEndTime1, "HH:mm");
                SetTimeMask(TueStartTime1, "HH:mm");
                SetTimeMask(TueEndTime1, "HH:mm");
                SetTimeMask(WedStartTime1, "HH:mm");
                SetTimeMask(WedEndTime1, "HH:mm");
                SetTimeMask(ThurStartTime1, "HH:mm");
                SetTimeMask(ThurEndTime1, "HH:mm");
                SetTimeMask(FriStartTime1, "HH:mm");
                SetTimeMask(FriEndTime1, "HH:mm");
                SetTimeMask(SatStartTime1, "HH:mm");
                SetTimeMask(SatEndTime1, "HH:mm");
            }                
            else
            {
                SetTimeMask(SunStartTime1, "hh:mm tt");
                SetTimeMask(SunEndTime1, "hh:mm tt");
                SetTimeMask(MonStartTime1, "hh:mm tt");
                SetTimeMask(MonEndTime1, "hh:mm tt");
                SetTimeMask(TueStartTime1, "hh:mm tt");
                SetTimeMask(TueEndTime1, "hh:mm tt");
                SetTimeMask(WedStartTime1, "hh:mm tt");
                SetTimeMask(WedEndTime1, "hh:mm tt");
                SetTimeMask(ThurStartTime1, "hh:mm tt");
                SetTimeMask(ThurEndTime1, "hh:mm tt");
                SetTimeMask(FriStartTime1, "hh:mm tt");
                SetTimeMask(FriEndTime1, "hh:mm tt");
                SetTimeMask(SatStartTime1, "hh:mm tt");
                SetTimeMask(SatEndTime1, "hh:mm tt");
            }

            // Day d (Sunday = 0) has its start time at offset 8*d and its end time at 8*d+4. For
            // example, Thursday (d = 4) reads offsets 32 and 36. These offsets must match the
            // concatenation order in btnOK_Click.
            SunStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(0, 4));
            SunEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(4, 4));
            MonStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(8, 4));
            MonEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(12, 4));
            TueStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(16, 4));
            TueEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(20, 4));
            WedStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(24, 4));
            WedEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(28, 4));
            ThurStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(32, 4));
            ThurEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(36, 4));
            FriStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(40, 4));
            FriEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(44, 4));
            SatStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(48, 4));
            SatEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(_this.Substring(52, 4));
        }
        #endregion

        #region SetTimeMask
        /// <summary>
        /// One format serves as both the input mask and the display format, so DisplayText, which
        /// btnOK_Click parses, has the same shape the user typed.
        /// </summary>
        void SetTimeMask(TextEdit _this, string _format)
        {
            _this.MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret;
            _this.Mask = _format;
            _this.DisplayFormatString = _format;
        }
        #endregion

        #region LoadMultilangual
        /// <summary>
        /// Captions are looked up by their English key, while OK and Cancel take ready-made labels
        /// from clsLanguage.
        /// </summary>
        private void LoadMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("Timezone");
            gbDetails.Header = clsFuncs.PopulateMultilangual("Card Timezone");
            lblStart1.Content = clsFuncs.PopulateMultilangual("Start");
            lblEnd1.Content = clsFuncs.PopulateMultilangual("End");
            lblSun.Text = clsFuncs.PopulateMultilangual("Sun");
            lblMon.Text = clsFuncs.PopulateMultilangual("Mon");
            lblTue.Text = clsFuncs.PopulateMultilangual("Tue");
            lblWed.Text = clsFuncs.PopulateMultilangual("Wed");
            lblThu.Text = clsFuncs.PopulateMultilangual("Thu");
            lblFri.Text = clsFuncs.PopulateMultilangual("Fri");
            lblSat.Text = clsFuncs.PopulateMultilangual("Sat");
            lblAllDayTurnOn.Text = clsFuncs.PopulateMultilangual("All day");

            btnOK.Content = clsLanguage.Label_OK;
            btnCancel.Content = clsLanguage.Label_Cancel;
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Days are validated from Sunday to Saturday. The first failing day shows a warning and
        /// returns, so the window stays open and neither field changes. Times are read from
        /// DisplayText, so they follow the mask chosen in PopulateData. Editors disabled by an
        /// all-day box are still read, validated and saved.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string _SunStart = clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim());
                string _SunEnd = clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim());
                int _SunStartInt = clsFuncs.Convert_ProperMinute(SunStartTime1.DisplayText.Trim());
                int _SunEndInt = clsFuncs.Convert_ProperMinute(SunEndTime1.DisplayText.Trim());
                // A negative difference is rejected unless it is exactly -1439. With start 600 and
                // end 540 the difference is -60, so Sunday is refused, while equal times give 0
                // and pass. The same rule repeats for every day below.
                int _SunDiff = _SunEndInt - _SunStartInt;
                if (_SunDiff < 0) { if (_SunDiff != -1439) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Sunday: Invalid timezone."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning); return; } }

                string _MonStart = clsFuncs.Convert_ProperTimezone(MonStartTime1.DisplayText.Trim());
                string _MonEnd = clsFuncs.Convert_ProperTimezone(MonEndTime1.DisplayText.Trim());
                int _MonStartInt = clsFuncs.Convert_ProperMinute(MonStartTime1.DisplayText.Trim());
                int _MonEndInt = clsFuncs.Convert_ProperMinute(MonEndTime1.DisplayText.Trim());
                int _MonDiff = _MonEndInt - _MonStartInt;
                if (_MonDiff < 0) { if (_MonDiff != -1439) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Monday: Invalid timezone."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning); return; } }

                string _TueStart = clsFuncs.Convert_ProperTimezone(TueStartTime1.DisplayText.Trim());
                string _TueEnd = clsFuncs.Convert_ProperTimezone(TueEndTime1.DisplayText.Trim());
                int _TueStartInt = clsFuncs.Convert_ProperMinute(TueStartTime1.DisplayText.Trim());
                int _TueEndInt = clsFuncs.Convert_ProperMinute(TueEndTime1.DisplayText.Trim());
                int _TueDiff = _TueEndInt - _TueStartInt;
                if (_TueDiff < 0) { if (_TueDiff != -1439) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Tuesday: Invalid timezone."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning); return; } }

                string _WedStart = clsFuncs.Convert_ProperTimezone(WedStartTime1.DisplayText.Trim());
                string _WedEnd = clsFuncs.Convert_ProperTimezone(WedEndTime1.DisplayText.Trim());
                int _WedStartInt = clsFuncs.Convert_ProperMinute(WedStartTime1.DisplayText.Trim());
                int _WedEndInt = clsFuncs.Convert_ProperMinute(WedEndTime1.DisplayText.Trim());
                int _WedDiff = _WedEndInt - _WedStartInt;
                if (_WedDiff < 0) { if (_WedDiff != -1439) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Wednesday: Invalid timezone."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning); return; } }

                string _ThurStart = clsFuncs.Convert_ProperTimezone(ThurStartTime1.DisplayText.Trim());
                string _ThurEnd = clsFuncs.Convert_ProperTimezone(ThurEndTime1.DisplayText.Trim());
                int _ThurStartInt = clsFuncs.Convert_ProperMinute(ThurStartTime1.DisplayText.Trim());
                int _ThurEndInt = clsFuncs.Convert_ProperMinute(ThurEndTime1.DisplayText.Trim());
                int _ThurDiff = _ThurEndInt - _ThurStartInt;
                if (_ThurDiff < 0) { if (_ThurDiff != -1439) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Thursday: Invalid timezone."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning); return; } }

                string _FriStart = clsFuncs.Convert_ProperTimezone(FriStartTime1.DisplayText.Trim());
                string _FriEnd = clsFuncs.Convert_ProperTimezone(FriEndTime1.DisplayText.Trim());
                int _FriStartInt = clsFuncs.Convert_ProperMinute(FriStartTime1.DisplayText.Trim());
                int _FriEndInt = clsFuncs.Convert_ProperMinute(FriEndTime1.DisplayText.Trim());
                int _FriDiff = _FriEndInt - _FriStartInt;
                if (_FriDiff < 0) { if (_FriDiff != -1439) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Friday: Invalid timezone."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning); return; } }

                string _SatStart = clsFuncs.Convert_ProperTimezone(SatStartTime1.DisplayText.Trim());
                string _SatEnd = clsFuncs.Convert_ProperTimezone(SatEndTime1.DisplayText.Trim());
                int _SatStartInt = clsFuncs.Convert_ProperMinute(SatStartTime1.DisplayText.Trim());
                int _SatEndInt = clsFuncs.Convert_ProperMinute(SatEndTime1.DisplayText.Trim());
                int _SatDiff = _SatEndInt - _SatStartInt;
                if (_SatDiff < 0) { if (_SatDiff != -1439) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Saturday: Invalid timezone."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning); return; } }

                // The pieces are concatenated in the same Sunday-start, Sunday-end order that
                // PopulateData slices, so the result can be reopened in this dialog.
                _Timezone = _SunStart + _SunEnd + _MonStart + _MonEnd + _TueStart + _TueEnd + _WedStart + _WedEnd + _ThurStart + _ThurEnd + _FriStart + _FriEnd + _SatStart + _SatEnd;
                // Convert.ToInt32 on a boxed bool? gives 1 for true, and 0 for false or an unset
                // box. For example, Sunday and Saturday checked gives "1,0,0,0,0,0,1". Any input
                // flag other than "1" read earlier therefore comes back as 0.
                _AllDay = Convert.ToInt32(chkSun.IsChecked).ToString() + "," +
                    Convert.ToInt32(chkMon.IsChecked).ToString() + "," +
                    Convert.ToInt32(chkTue.IsChecked).ToString() + "," +
                    Convert.ToInt32(chkWed.IsChecked).ToString() + "," +
                    Convert.ToInt32(chkThu.IsChecked).ToString() + "," +
                    Convert.ToInt32(chkFri.IsChecked).ToString() + "," +
                    Convert.ToInt32(chkSat.IsChecked).ToString();

               // Both fields are assigned before the dialog result is set, so a caller that reads
               // Timezone and AllDay after a true result gets the new values.
               this.DialogResult = true;
               this.Close();                
            }
            catch { this.DialogResult = false; }
        }

        /// <summary>
        /// Leaves both fields at the values passed to the constructor.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
		}

        /// <summary>
        /// Read these after the dialog closes: they hold the constructor inputs unless OK
        /// succeeded, and the rebuilt strings if it did.
        /// </summary>
        public string Timezone { get { return _Timezone; } }
        public string AllDay { get { return _AllDay; } }

        #endregion Button Events

        #region Checked/Unchecked Events
        /// <summary>
        /// Checking a day's all-day box disables that day's two time editors, and unchecking
        /// re-enables them. Each day follows the same pattern, with the Thursday box driving the
        /// Thur-named editors.
        /// </summary>
        private void chkSun_Checked(object sender, RoutedEventArgs e)
        {
            try { SunStartTime1.IsEnabled = false; SunEndTime1.IsEnabled = false; }
            catch { }
        }

        private void chkSun_Unchecked(object sender, RoutedEventArgs e)
        {
            try { SunStartTime1.IsEnabled = true; SunEndTime1.IsEnabled = true; }
            catch { }
        }

        private void chkMon_Checked(object sender, RoutedEventArgs e)
        {
            try { MonStartTime1.IsEnabled = false; MonEndTime1.IsEnabled = false; }
            catch { }
        }

        private void chkMon_Unchecked(object sender, RoutedEventArgs e)
        {
            try { MonStartTime1.IsEnabled = true; MonEndTime1.IsEnabled = true; }
            catch { }
        }

        private void chkTue_Checked(object sender, RoutedEventArgs e)
        {
            try { TueStartTime1.IsEnabled = false; TueEndTime1.IsEnabled = false; }
            catch { }
        }

        private void chkTue_Unchecked(object sender, RoutedEventArgs e)
        {
            try { TueStartTime1.IsEnabled = true; TueEndTime1.IsEnabled = true; }
            catch { }
        }

        private void chkWed_Checked(object sender, RoutedEventArgs e)
        {
            try { WedStartTime1.IsEnabled = false; WedEndTime1.IsEnabled = false; }
            catch { }
        }

        private void chkWed_Unchecked(object sender, RoutedEventArgs e)
        {
            try { WedStartTime1.IsEnabled = true; WedEndTime1.IsEnabled = true; }
            catch { }
        }

        private void chkThu_Checked(object sender, RoutedEventArgs e)
        {
            try { ThurStartTime1.IsEnabled = false; ThurEndTime1.IsEnabled = false; }
            catch { }
        }

        private void chkThu_Unchecked(object sender, RoutedEventArgs e)
        {
            try { ThurStartTime1.IsEnabled = true; ThurEndTime1.IsEnabled = true; }
            catch { }
        }

        private void chkFri_Checked(object sender, RoutedEventArgs e)
        {
            try { FriStartTime1.IsEnabled = false; FriEndTime1.IsEnabled = false; }
            catch { }
        }

        private void chkFri_Unchecked(object sender, RoutedEventArgs e)
        {
            try { FriStartTime1.IsEnabled = true; FriEndTime1.IsEnabled = true; }
            catch { }
        }

        private void chkSat_Checked(object sender, RoutedEventArgs e)
        {
            try { SatStartTime1.IsEnabled = false; SatEndTime1.IsEnabled = false; }
            catch { }
        }

        private void chkSat_Unchecked(object sender, RoutedEventArgs e)
        {
            try { SatStartTime1.IsEnabled = true; SatEndTime1.IsEnabled = true; }
            catch { }
        }
        #endregion
    }
}
