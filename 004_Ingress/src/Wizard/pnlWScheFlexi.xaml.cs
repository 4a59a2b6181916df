/*
 * Drives one step of a setup wizard that builds a flexible work schedule from form input and saves
 * it with a matching weekly roster. The constructor translates the captions, loads the break-count
 * combo and resets every field to its defaults. Radio and text handlers then show or hide rows and
 * keep paired rounding boxes mutually exclusive. The Add click reads the form, writes a schedule
 * row, seven weekly rows and one flexi row, and then a roster under the same id. A progress bar
 * advances through steps 0 to 7 while the Add and Reset buttons are hidden.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using Ingress.Wizard;
using static AppLib.lib.clsFuncs;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Wizard
{
    public partial class pnlWScheFlexi : UserControl
    {
        #region Variable
        /// <summary>
        /// Stays false until the constructor has reset the form, so Checked handlers raised by that
        /// first reset leave the row heights and the clock-out mask as they are.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Re-entrancy guard shared by the six rounding handlers: while one handler clears its
        /// partner box, the partner's own EditValueChanged handler sees true and returns instead of
        /// clearing the box the user just typed into.
        /// </summary>
        private bool fixedTime = false;
        #endregion Variable

        #region Constructor
        public pnlWScheFlexi()
        {
            InitializeComponent();

            // Runs before the explicit text assignments below, so any caption set in
            // wSetupWizardSchedule_TranslateInfo wins over the generic translation.
            clsFuncs.ApplyTranslation(this);
            wSetupWizardSchedule_TranslateInfo();
            // The combo must have its items before the reset, because
            // wSetupWizardSchedule_ResetForm selects index 0 of it.
            wSetupWizardSchedule_LoadCbo();
            // Setting IsChecked here raises the radio Checked handlers, but isInitialized is still
            // false, so they return without resizing rows.
            wSetupWizardSchedule_ResetForm();
            // From here on, radio changes resize the grid rows and swap the clock-out mask.
            isInitialized = true;

            // Only for the FlexiTime software type, every listed caption, checkbox and radio gets
            // white text and every listed border a white brush, through one chained assignment.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.FlexiTime)
            {
                tblScheDesc.Foreground =
                tblStep1.Foreground =
                tblStep2.Foreground =
                tblStep3.Foreground =
                tblStep4.Foreground =
                tblStep5.Foreground =
                tblStep6.Foreground =
                tblNameSchedule.Foreground =
                tblSpecifyRestday.Foreground =
                chkSun.Foreground =
                chkMon.Foreground =
                chkTue.Foreground =
                chkWed.Foreground =
                chkThur.Foreground =
                chkFri.Foreground =
                chkSat.Foreground =
                tblSpecifyDoublePunch.Foreground =
                tblMinutes.Foreground =
                tblLatePunch.Foreground =
                rdbLatePunchYes.Foreground =
                rdbPossibleClockOutYes.Foreground =
                rdbCaptureBreakYes.Foreground =
                rdbOTMinYes.Foreground =
                rdbOTMaxYes.Foreground =
                rdbLatePunchNo.Foreground =
                rdbPossibleClockOutNo.Foreground =
                rdbCaptureBreakNo.Foreground =
                rdbOTMinNo.Foreground =
                rdbOTMaxNo.Foreground =
                tblPossibleClockOut.Foreground =
                tblSpecifyClockOut.Foreground =
                tblCaptureBreak.Foreground =
                tblBreakAllowed.Foreground =
                tblTimeDuration.Foreground =
                tblBreakMinutes_1.Foreground =
                tblBreakMinutes_2.Foreground =
                tblRoundDesc.Foreground =
                tblExample.Foreground =
                tblSpecifyRounding.Foreground =
                tblWorkTime_1.Foreground =
                tblWorkTime_2.Foreground =
                tblOvertime.Foreground =
                tblRoundNearest.Foreground =
                tblRoundUp.Foreground =
                tblRoundDown.Foreground =
                tblWorkRoundUp.Foreground =
                tblWorkRoundDown.Foreground =
                tblWorkRoundUpMin.Foreground =
                tblWorkRoundDownMin.Foreground =
                tblOTRoundUpMin.Foreground =
                tblOTRoundDownMin.Foreground =
                tblSampleWork.Foreground =
                tblSampleUp.Foreground =
                tblSampleDown.Foreground =
                tblSampleRoundToNearestMinute.Foreground =
                tblOTRoundUp.Foreground =
                tblOTRoundDown.Foreground =
                tblWorkExceedsDesc.Foreground =
                tblOTStart.Foreground =
                tblOTStartHr.Foreground =
                tblOTStartMin.Foreground =
                rdbWorkExceedsYes.Foreground =
                rdbWorkExceedsNo.Foreground =
                tblOTDesc.Foreground =
                tblMinOTDesc.Foreground =
                tblOTDesc_2.Foreground =
                tblMaxOTDesc.Foreground =
                rdbOTMinYes.Foreground =
                rdbOTMinNo.Foreground =
                tblMinutes.Foreground =
                rdbOTMaxYes.Foreground =
                rdbOTMaxNo.Foreground =
                tblMaxOTHr.Foreground =
                tblMaxOTMin.Foreground =
                bd1.BorderBrush =
                bd2.BorderBrush =
                bd3.BorderBrush =
                bd4.BorderBrush =
                bd5.BorderBrush =
                bd6.BorderBrush =
                bd7.BorderBrush =
                bd8.BorderBrush =
                bd9.BorderBrush =
                bd10.BorderBrush =
                bd11.BorderBrush =
                bd12.BorderBrush =
                bd13.BorderBrush =
                bd14.BorderBrush =
                Brushes.White;
            }
        }
        #endregion Constructor

        #region User Defined Function
        /// <summary>
        /// Fills each caption from PopulateMultilangual by key. Where several controls share one
        /// wording, a single lookup is assigned to all of them in a chain.
        /// </summary>
        private void wSetupWizardSchedule_TranslateInfo()
        {
            tblScheDesc.Text = PopulateMultilangual("3644");

            tblStep1.Text = PopulateMultilangual("3646");
            tblStep2.Text = PopulateMultilangual("3647");
            tblStep3.Text = PopulateMultilangual("3648");
            tblStep4.Text = PopulateMultilangual("3649");
            // Step 5 and step 6 are each two translated lines joined with CRLF, and the key used
            // for step 5's second line is reused as step 6's first line.
            tblStep5.Text = PopulateMultilangual("3650") + "\r\n" + PopulateMultilangual("3651");
            tblStep6.Text = PopulateMultilangual("3651") + "\r\n" + PopulateMultilangual("3652");

            tblNameSchedule.Text = PopulateMultilangual("3656");
            tblSpecifyRestday.Text = PopulateMultilangual("3660");
            chkSun.Content = PopulateMultilangual("3661");
            chkMon.Content = PopulateMultilangual("3662");
            chkTue.Content = PopulateMultilangual("3663");
            chkWed.Content = PopulateMultilangual("3664");
            chkThur.Content = PopulateMultilangual("3665");
            chkFri.Content = PopulateMultilangual("3666");
            chkSat.Content = PopulateMultilangual("3667");

            tblSpecifyDoublePunch.Text = PopulateMultilangual("3668");
            // Several of these controls are assigned again further down: tblMinutes gets the same
            // key at 201, and the OT min and max radios get the same keys at 198 to 204, so the
            // later assignments leave the result unchanged.
            tblMinutes.Text = tblBreakMinutes_1.Text = tblBreakMinutes_2.Text = PopulateMultilangual("3059");
            tblLatePunch.Text = PopulateMultilangual("3672");
            rdbLatePunchYes.Content = rdbPossibleClockOutYes.Content = rdbCaptureBreakYes.Content = rdbOTMinYes.Content = rdbOTMaxYes.Content = PopulateMultilangual("3674");
            rdbLatePunchNo.Content = rdbPossibleClockOutNo.Content = rdbCaptureBreakNo.Content = rdbOTMinNo.Content = rdbOTMaxNo.Content = PopulateMultilangual("3162");
            tblPossibleClockOut.Text = PopulateMultilangual("3678");
            tblSpecifyClockOut.Text = PopulateMultilangual("3682");

            tblCaptureBreak.Text = PopulateMultilangual("3685");
            tblBreakAllowed.Text = PopulateMultilangual("3719");

            tblTimeDuration.Text = PopulateMultilangual("2331");

            tblRoundDesc.Text = PopulateMultilangual("3689");
            tblExample.Text = PopulateMultilangual("3129");
            tblSpecifyRounding.Text = PopulateMultilangual("3690");
            tblWorkTime_1.Text = tblWorkTime_2.Text = PopulateMultilangual("2692");
            tblOvertime.Text = PopulateMultilangual("3694");
            tblShort.Text = PopulateMultilangual("3695");
            tblRoundNearest.Text = PopulateMultilangual("3696");
            tblRoundUp.Text = PopulateMultilangual("2294");
            tblRoundDown.Text = PopulateMultilangual("2298");
            // The trailing CRLF drops whatever follows in the same text block onto a new line.
            tblWorkRoundUp.Text = tblOTRoundUp.Text = PopulateMultilangual("2294") + "\r\n";
            tblWorkRoundDown.Text = tblOTRoundDown.Text = PopulateMultilangual("2298") + "\r\n";
            tblWorkRoundUpMin.Text = tblWorkRoundDownMin.Text = tblOTRoundUpMin.Text = tblOTRoundDownMin.Text = PopulateMultilangual("2311");
            // Sample ranges are built from literal digits plus one translated unit string. With a
            // unit text u, the three results are "0u - 5u", "0u - 7u" and "8u - 14u".
            tblSampleWork.Text = "0" + PopulateMultilangual("2311") + " - 5" + PopulateMultilangual("2311");
            tblSampleUp.Text = "0" + PopulateMultilangual("2311") + " - 7" + PopulateMultilangual("2311");
            tblSampleDown.Text = "8" + PopulateMultilangual("2311") + " - 14" + PopulateMultilangual("2311");

            tblWorkExceedsDesc.Text = PopulateMultilangual("3700");
            rdbWorkExceedsYes.Content = PopulateMultilangual("2329");
            rdbWorkExceedsNo.Content = PopulateMultilangual("2330");
            tblOTStart.Text = PopulateMultilangual("3020");

            tblOTStartHr.Text = PopulateMultilangual("2181");
            tblOTStartMin.Text = PopulateMultilangual("2189");

            tblOTDesc.Text = PopulateMultilangual("3709");
            tblMinOTDesc.Text = PopulateMultilangual("1926");
            tblOTDesc_2.Text = PopulateMultilangual("1926");
            tblMaxOTDesc.Text = PopulateMultilangual("3185");
            rdbOTMinYes.Content = PopulateMultilangual("3674");
            rdbOTMinNo.Content = PopulateMultilangual("3162");

            tblMinutes.Text = PopulateMultilangual("3059");
            tblMinutes_2.Text = PopulateMultilangual("3010");
            rdbOTMaxYes.Content = PopulateMultilangual("3674");
            rdbOTMaxNo.Content = PopulateMultilangual("3162");

            tblMaxOTHr.Text = PopulateMultilangual("2181");
            tblMaxOTMin.Text = PopulateMultilangual("2189");

            btnContinue.Content = PopulateMultilangual("3023");
            btnAdd.Content = PopulateMultilangual("1640");
            btnReset.Content = PopulateMultilangual("3158");
        }

        private void wSetupWizardSchedule_LoadCbo()
        {
            List<ItemsSource> List = new List<ItemsSource>();
            // Display members are translated from their keys; values 1 and 2 are the break counts
            // used in the switch on EditValue.
            List.Add(new ItemsSource { DisplayMember = PopulateMultilangual("2437"), ValueMember = 1 });
            List.Add(new ItemsSource { DisplayMember = PopulateMultilangual("3673"), ValueMember = 2 });
            // The combo binds to the ItemsSource properties by name, so DisplayMember and
            // ValueMember must stay spelled as the property names.
            cboBreakAllowed.ItemsSource = List;
            cboBreakAllowed.DisplayMember = "DisplayMember";
            cboBreakAllowed.ValueMember = "ValueMember";
            // Index 0 selects value 1. The reset selects the same index again.
            cboBreakAllowed.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts every field back to its starting values. It is used by the constructor, by the
        /// Reset button and after a successful save.
        /// </summary>
        private void wSetupWizardSchedule_ResetForm()
        {
            // The default schedule name is the translated text passed through
            // clsFuncs.Sche_CheckExistedName.
            txtNameSchedule.Text = clsFuncs.Sche_CheckExistedName(PopulateMultilangual("3704"));
            // Sunday and Saturday start checked and the weekdays unchecked. These flags become the
            // seven weekly rows on save.
            chkSun.IsChecked = chkSat.IsChecked = true;
            chkMon.IsChecked = chkTue.IsChecked = chkWed.IsChecked = chkThur.IsChecked = chkFri.IsChecked = false;
            txtDoublePunch.Text = "60";
            rdbLatePunchYes.IsChecked = rdbPossibleClockOutYes.IsChecked = true;
            // The default clock-out follows the system time format, for example "11:59:59 PM" for
            // Hour12 and "23:59:59" otherwise.
            txtClockOut.Text = (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ? "11:59:59 PM" : "23:59:59";
            rdbCaptureBreakYes.IsChecked = true;
            cboBreakAllowed.SelectedIndex = 0;
            txtBreakDuration_1.Text = "30";
            // Clearing the rounding boxes raises their EditValueChanged handlers. Each one only
            // empties its partner, which is already being emptied, so all six end up blank.
            txtBreakDuration_2.Text = txtWorkRoundUp.Text = txtWorkRoundDown.Text = txtOTRoundUp.Text = txtOTRoundDown.Text = txtShortRoundUp.Text = txtShortRoundDown.Text = string.Empty;
            rdbWorkExceedsYes.IsChecked = rdbOTMinYes.IsChecked = rdbOTMaxYes.IsChecked = true;
            txtMinOT.Text = "30";
            txtMaxOTHr.Text = "5";
            txtMaxOTMin.Text = "00";
            txtOTStartHr.Text = "00";
            txtOTStartMin.Text = "00";
        }

        /// <summary>
        /// Hands the editor that lost focus to TextEditSelectAll. Any TextEdit wired to this
        /// handler goes through the same call.
        /// </summary>
        private void TextEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit source = sender as TextEdit;
            TextEditSelectAll(source);
        }

        /// <summary>
        /// Makes a value fit between single quotes in the concatenated SQL by doubling each quote,
        /// so "a'b" becomes "a''b". A null value becomes an empty string.
        /// </summary>
        private static string ToSqlText(string value)
        {
            return (value == null) ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns text into an unquoted numeric literal using invariant culture, so "05" gives "5".
        /// An empty value, or the placeholder "NULL" the save routine uses for unset rounding,
        /// fails to parse and yields the SQL keyword NULL.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            decimal number;
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number.ToString(CultureInfo.InvariantCulture) : "NULL";
        }

        #endregion User Defined Function

        #region Event
        /// <summary>
        /// Work round-up and round-down exclude each other: entering a value here empties the
        /// round-down box. The OT and short pairs below follow the same pattern.
        /// </summary>
        private void txtWorkRoundUp_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (fixedTime)
                return;
            // The flag must be set before the partner's Text changes, because that change raises
            // the partner's handler synchronously; the handler sees the flag and returns, leaving
            // this box's value in place.
            fixedTime = true;
            txtWorkRoundDown.Text = string.Empty;
            fixedTime = false;
        }

        private void txtOTRoundUp_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (fixedTime)
                return;
            fixedTime = true;
            txtOTRoundDown.Text = string.Empty;
            fixedTime = false;
        }

        private void txtWorkRoundDown_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (fixedTime)
                return;
            fixedTime = true;
            txtWorkRoundUp.Text = string.Empty;
            fixedTime = false;
        }

        private void txtOTRoundDown_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (fixedTime)
                return;
            fixedTime = true;
            txtOTRoundUp.Text = string.Empty;
            fixedTime = false;
        }

        private void txtShortRoundUp_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (fixedTime)
                return;
            fixedTime = true;
            txtShortRoundDown.Text = string.Empty;
            fixedTime = false;
        }

        private void txtShortRoundDown_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (fixedTime)
                return;
            fixedTime = true;
            txtShortRoundUp.Text = string.Empty;
            fixedTime = false;
        }

        /// <summary>
        /// Shows the clock-out row at 120 units when late punch is enabled and collapses it to 0
        /// when disabled. Both handlers do nothing until the constructor finishes.
        /// </summary>
        private void rdbLatePunchYes_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfClockOut.Height = new GridLength(120);
        }

        private void rdbLatePunchNo_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfClockOut.Height = new GridLength(0);
        }

        /// <summary>
        /// Switches txtClockOut to a 12 or 24 hour time mask and restores the end-of-day default,
        /// so the field holds a clock time that the save routine can pass through
        /// ProcessDateTimeFormat.
        /// </summary>
        private void rdbPossibleClockOutYes_Checked(object sender, RoutedEventArgs e)
        {
            if (!isInitialized)
                return;
            tblSpecifyClockOut.Text = PopulateMultilangual("3683");
            // The mask strings escape the colons with a backslash so they are taken as literal
            // separators.
            if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                TextEditChangeMask(txtClockOut, "hh\\:mm\\:ss tt");
            else
                TextEditChangeMask(txtClockOut, "HH\\:mm\\:ss");
            txtClockOut.Text = (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ? "11:59:59 PM" : "23:59:59";
        }

        /// <summary>
        /// Switches txtClockOut to a simple mask, chosen by the hour format setting, and to the
        /// text "00:00 AM". In this mode the save routine stores the raw text as the late-punch
        /// value instead of a clock-out time.
        /// </summary>
        private void rdbPossibleClockOutNo_Checked(object sender, RoutedEventArgs e)
        {
            if (!isInitialized)
                return;
            tblSpecifyClockOut.Text = PopulateMultilangual("3684");
            if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                TextEditChangeSimpleMask(txtClockOut, "{0\\:99} {LongTime}");
            else
                TextEditChangeSimpleMask(txtClockOut, "{0-29}{0-9}\\:99 {ShortTime}");
            txtClockOut.Text = "00:00 AM";
        }

        /// <summary>
        /// Capturing breaks opens its row to 150 units and shows the break-count combo. The No
        /// handler collapses the row and hides the combo, and the save routine then skips the break
        /// values.
        /// </summary>
        private void rdbCaptureBreakYes_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
            {
                rdfCaptureBreak.Height = new GridLength(150);
                cboBreakAllowed.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void rdbCaptureBreakNo_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
            {
                rdfCaptureBreak.Height = new GridLength(0);
                cboBreakAllowed.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void rdbOTMinYes_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfOTMin.Height = new GridLength(60);
        }

        private void rdbOTMinNo_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfOTMin.Height = new GridLength(0);
        }

        private void rdbOTMaxYes_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfOTMax.Height = new GridLength(60);
        }

        private void rdbOTMaxNo_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfOTMax.Height = new GridLength(0);
        }

        private void rdbWorkExceedsYes_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfOTStart.Height = new GridLength(60);
        }

        private void rdbWorkExceedsNo_Checked(object sender, RoutedEventArgs e)
        {
            if (isInitialized)
                rdfOTStart.Height = new GridLength(0);
        }

        /// <summary>
        /// Disables both duration boxes first, so an EditValue other than "1" or "2" leaves both
        /// unclickable.
        /// </summary>
        private void cboBreakAllowed_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            txtBreakDuration_1.IsHitTestVisible = txtBreakDuration_2.IsHitTestVisible = false;
            switch (cboBreakAllowed.EditValue.ToString())
            {
                case "1":
                    txtBreakDuration_1.IsHitTestVisible = true;
                    txtBreakDuration_2.IsHitTestVisible = false;
                    // With one break, any second duration is wiped so it cannot linger in the
                    // form.
                    txtBreakDuration_2.Text = "";
                    break;
                case "2":
                    txtBreakDuration_1.IsHitTestVisible = true;
                    txtBreakDuration_2.IsHitTestVisible = true;
                    break;
            }
        }
        #endregion Event

        #region Save Event
        /// <summary>
        /// Validates the name, then builds every stored value from the form while advancing the
        /// progress bar. It creates the schedule, writes the weekly and flexi rows as one batch,
        /// then adds a roster and resets the form. Any exception is logged, and the wait state is
        /// cleared afterwards in every case.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            string doublePunch = "0";
            string latePunch = "0";
            string clockOut = string.Empty;
            string breakallowed = "0";
            string breakDuration1 = "0";
            string breakDuration2 = "0";
            string workround = "NULL";
            string otround = "NULL";
            string shortround = "NULL";
            string otStart = string.Empty;
            string minOT = string.Empty;
            string maxOT = string.Empty;
            int roundUpMethod_WorkingTime = 0;
            int roundUpMethod_Overtime = 0;
            int roundUpMethod_WorkingTimeShort = 0;

            try
            {
                // The trimmed name is both the schedule name and the starting point of the roster
                // name.
                string name = txtNameSchedule.Text.Trim();
                if (String.IsNullOrEmpty(name))
                {
                    MainWindow.ShowMessageBox(PopulateMultilangual("4102"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Both validation exits return before the wait cursor and progress bar are shown,
                // so nothing needs restoring.
                if (clsSQL.Schedule_CheckNameExisted(name))
                {
                    MainWindow.ShowMessageBox(PopulateMultilangual("2726"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                Cursor = Cursors.Wait;
                Waitform(true);
                // Passed as null on purpose: SetColor_Progress assigns the delegate itself.
                SetValueHandler setValue = null;
                // Seven steps: form parsing (1), breaks (2), rounding (3), overtime (4), schedule
                // row (5), weekly and flexi rows (6), roster (7).
                barProgress.Maximum = 7;
                SetColor_Progress(setValue, 0);

                // Index 0 is Sunday through index 6 Saturday, written below as day numbers 1 to 7.
                // A checked box is "1" and an unchecked or indeterminate one is "0".
                string[] restday = new string[7];
                restday[0] = (chkSun.IsChecked == true) ? "1" : "0";
                restday[1] = (chkMon.IsChecked == true) ? "1" : "0";
                restday[2] = (chkTue.IsChecked == true) ? "1" : "0";
                restday[3] = (chkWed.IsChecked == true) ? "1" : "0";
                restday[4] = (chkThur.IsChecked == true) ? "1" : "0";
                restday[5] = (chkFri.IsChecked == true) ? "1" : "0";
                restday[6] = (chkSat.IsChecked == true) ? "1" : "0";

                // An empty double-punch box falls back to 60, the same value the reset puts in it.
                doublePunch = (String.IsNullOrEmpty(txtDoublePunch.Text.Trim())) ? "60" : txtDoublePunch.Text.Trim();
                // With late punch off, latePunch stays "0" and clockOut stays empty. With it on,
                // exactly one of them is filled, depending on the clock-out mode.
                if (rdbLatePunchYes.IsChecked == true)
                {
                    // The clock-out text is passed through clsFuncs.ProcessDateTimeFormat with
                    // true before it is stored.
                    if (rdbPossibleClockOutYes.IsChecked == true)
                        clockOut = clsFuncs.ProcessDateTimeFormat(txtClockOut.Text.Trim(), true);
                    else
                        latePunch = txtClockOut.Text.Trim();
                }

                SetColor_Progress(setValue, 1);

                // With break capture off, breakallowed and both durations stay "0".
                if (rdbCaptureBreakYes.IsChecked == true)
                {
                    switch (cboBreakAllowed.EditValue.ToString())
                    {
                        case "1":
                            // With one break, an empty box defaults to 30 minutes and
                            // breakDuration2 keeps its initial "0".
                            breakDuration1 = txtBreakDuration_1.Text.Trim() != String.Empty ? txtBreakDuration_1.Text.Trim() : "30";
                            break;
                        case "2":
                            // With two breaks, either empty box becomes "0".
                            breakDuration1 = txtBreakDuration_1.Text.Trim() != String.Empty ? txtBreakDuration_1.Text.Trim() : "0";
                            breakDuration2 = txtBreakDuration_2.Text.Trim() != String.Empty ? txtBreakDuration_2.Text.Trim() : "0";
                            break;
                    }
                    breakallowed = "1";
                }
                SetColor_Progress(setValue, 2);

                #region Round to 1 minute
                // Method code 0 with NULL, 1 with the up value, or 2 with the down value. If both
                // boxes somehow hold text, up wins. For example, up empty and down "10" gives
                // method 2 and value 10, stored through ToSqlNumber.
                if (String.IsNullOrEmpty(txtWorkRoundDown.Text.Trim()) && String.IsNullOrEmpty(txtWorkRoundUp.Text.Trim()))
                {
                    roundUpMethod_WorkingTime = 0;  // to specify round to 1 minute
                    workround = "NULL";
                }
                else
                    if (!String.IsNullOrEmpty(txtWorkRoundUp.Text.Trim()))
                    {
                        roundUpMethod_WorkingTime = 1;  // to specify round up
                        workround = txtWorkRoundUp.Text.Trim();
                    }
                    else
                        if (!String.IsNullOrEmpty(txtWorkRoundDown.Text.Trim()))
                        {
                            roundUpMethod_WorkingTime = 2;  // to specify round down
                            workround = txtWorkRoundDown.Text.Trim();
                        }
                #endregion

                #region Round to 1 minute
                // Same selection for overtime rounding: 0 when both boxes are blank, otherwise 1
                // for up or 2 for down, with up taking precedence.
                if (String.IsNullOrEmpty(txtOTRoundDown.Text.Trim()) && String.IsNullOrEmpty(txtOTRoundUp.Text.Trim()))
                {
                    roundUpMethod_Overtime = 0;     // to specify round to 1 minute
                    otround = "NULL";
                }
                else
                    if (!String.IsNullOrEmpty(txtOTRoundUp.Text.Trim()))
                    {
                        roundUpMethod_Overtime = 1; // to specify round up
                        otround = txtOTRoundUp.Text.Trim();
                    }
                    else
                        if (!String.IsNullOrEmpty(txtOTRoundDown.Text.Trim()))
                        {
                            roundUpMethod_Overtime = 2;
                            otround = txtOTRoundDown.Text.Trim();
                        }
                #endregion

                #region Round to 1 minute
                // Same selection for the short working-time rounding fields.
                if (String.IsNullOrEmpty(txtShortRoundDown.Text.Trim()) && String.IsNullOrEmpty(txtShortRoundUp.Text.Trim()))
                {
                    roundUpMethod_WorkingTimeShort = 0;  // to specify round to 1 minute
                    shortround = "NULL";
                }
                else
                    if (!String.IsNullOrEmpty(txtShortRoundUp.Text.Trim()))
                    {
                        roundUpMethod_WorkingTimeShort = 1;  // to specify round up
                        shortround = txtShortRoundUp.Text.Trim();
                    }
                    else
                        if (!String.IsNullOrEmpty(txtShortRoundDown.Text.Trim()))
                        {
                            roundUpMethod_WorkingTimeShort = 2;  // to specify round down
                            shortround = txtShortRoundDown.Text.Trim();
                        }

                #endregion
                SetColor_Progress(setValue, 3);
                // Builds "H:MM" from the start-of-overtime boxes. Blank boxes count as 0, so hour
                // "1" and minute "5" give "1:05", and both blank give "0:00". When the option is
                // off, otStart stays empty.
                if (rdbWorkExceedsYes.IsChecked == true)
                {
                    string hour = (txtOTStartHr.Text.Trim() == string.Empty) ? "0" : txtOTStartHr.Text.Trim();
                    string min = (txtOTStartMin.Text.Trim() == string.Empty) ? "0" : txtOTStartMin.Text.Trim();
                    // Only single-character minutes are padded; a longer entry such as "123"
                    // passes through unchanged.
                    min = (min.Length < 2) ? "0" + min : min;
                    otStart = hour + ":" + min;
                }
                // Minimum overtime is stored as the raw trimmed text, and stays empty when the
                // option is off.
                if (rdbOTMinYes.IsChecked == true)
                {
                    minOT = txtMinOT.Text.Trim();
                }
                // Builds "H:MM:00" from the maximum-overtime boxes, so the reset defaults "5" and
                // "00" give "5:00:00".
                if (rdbOTMaxYes.IsChecked == true)
                {
                    string hour = (txtMaxOTHr.Text.Trim() == string.Empty) ? "0" : txtMaxOTHr.Text.Trim();
                    string min = (txtMaxOTMin.Text.Trim() == string.Empty) ? "0" : txtMaxOTMin.Text.Trim();
                    min = (min.Length < 2) ? "0" + min : min;

                    maxOT = hour + ":" + min + ":00";
                }

                // Under a culture whose decimal separator is a comma, every comma in maxOT is
                // replaced with a dot. Only maxOT is adjusted.
                if (IngressLib.SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ",")
                    maxOT = maxOT.Replace(",", ".");
                SetColor_Progress(setValue, 4);

                // The id is the first gap found by getScheduleNewID. The same id is reused for the
                // weekly rows, the flexi row and the roster.
                string id = getScheduleNewID().ToString();
                string query = string.Empty;
                // If the schedule row is not created, the method skips every later step, and the
                // form keeps its values.
                if (clsSQL.Schedule_Create(id, name, "", 2))
                {
                    SetColor_Progress(setValue, 5);
                    for (int i = 1; i <= 7; i++)
                    {
                        // One row per day, for example day 1 takes restday[0] (Sunday). Each
                        // statement ends in CRLF so the batch can be split per statement.
                        query += "INSERT INTO [Schedule_Weekly_New](Sche_ID,Sche_W_New_ID,Sche_W_New_IsWork)VALUES('" + id + "'," + i.ToString() + ",'" + restday[i - 1] + "')" + "\r\n";
                    }
                    // Rounding values go in as bare numbers or NULL through ToSqlNumber, while the
                    // method codes are quoted integers. All other values are quoted text escaped
                    // by ToSqlText.
                    query += "INSERT INTO [Schedule_Flexi_New](Sche_ID,Sche_F_New_LateIn,Sche_F_New_ClockOut,Sche_F_New_Double,Sche_F_New_RoundWork,Sche_F_New_RoundOT,Sche_F_New_RoundShort,Sche_F_New_RoundMethod_Work,Sche_F_New_RoundMethod_OT,Sche_F_New_RoundMethod_Short,Sche_F_New_BreakAllowed,Sche_F_New_BreakDuration1,Sche_F_New_BreakDuration2,Sche_F_New_Extracted_Start,Sche_F_New_MinOT,Sche_F_New_MaxOT)VALUES('" +
                        id + "','" + ToSqlText(latePunch) + "','" + ToSqlText(clockOut) + "','" + ToSqlText(doublePunch) + "'," + ToSqlNumber(workround) + "," + ToSqlNumber(otround) + "," + ToSqlNumber(shortround) + ",'" +
                        roundUpMethod_WorkingTime + "','" + roundUpMethod_Overtime + "','" + roundUpMethod_WorkingTimeShort + "','" + ToSqlText(breakallowed) + "','" + ToSqlText(breakDuration1) + "','" + ToSqlText(breakDuration2) + "','" +
                        ToSqlText(otStart) + "','" + ToSqlText(minOT) + "','" + ToSqlText(maxOT) + "')";

                    // All eight INSERTs go through clsCommon.SQLUpdateCommand_Split as one string.
                    // Only on success does the roster get created and the form reset.
                    if (clsCommon.SQLUpdateCommand_Split(query))
                    {
                        SetColor_Progress(setValue, 6);
                        // The roster name is passed through clsFuncs.Roster_CheckExistedName
                        // before use, and the roster takes the schedule's id.
                        name = clsFuncs.Roster_CheckExistedName(name);
                        CreateRoster(id, name);
                        SetColor_Progress(setValue, 7);
                        MainWindow.ShowMessageBox(PopulateMultilangual("3557"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // The form is reset only after a fully successful save, and it gets a
                        // fresh default name.
                        wSetupWizardSchedule_ResetForm();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above ends up here. Work already committed, such as the
                // schedule row, is not undone.
                WriteErrorLog(IngressLib.SystemSettings.ModuleName, "102. Create new Schedule", "Please check the date/time format.", ex.ToString());
            }
            // Runs after both success and failure, so the progress bar hides and the Add and Reset
            // buttons come back.
            Waitform(false);
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the access-control wizard window on top and closes the window that hosts this
        /// panel, which moves the wizard to its next step.
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            wSetupWizardAccessControl wWizardSetupAccessControl = new wSetupWizardAccessControl();
            wWizardSetupAccessControl.Show();
            wWizardSetupAccessControl.Topmost = true;
            Window newWindow = Window.GetWindow(this);
            newWindow.Close();
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            wSetupWizardSchedule_ResetForm();
        }

        /// <summary>
        /// Walks the rows in the order clsSQL.Sche_Get returns them, counting up from 1 while each
        /// Sche_ID equals the counter. For ids 1, 2, 4 it returns 3, for ids 1, 2, 3 it returns 4,
        /// and for no rows it returns 1.
        /// </summary>
        private int getScheduleNewID()
        {
            int scheduleId = 1;
            try
            {
                using (DataTable dt = clsSQL.Sche_Get())
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The loop stops at the first mismatch, so the result depends on the rows
                        // arriving in ascending id order.
                        if (scheduleId != clsCommon.ToInt(dr["Sche_ID"]))
                            break;
                        else
                            scheduleId = scheduleId + 1;
                    }
                }
            }
            catch (Exception) { }
            // If reading fails, the error is swallowed and the count reached so far is returned.
            return scheduleId;
        }

        /// <summary>
        /// Writes a roster for the schedule id unless one already has that id. The weekly roster is
        /// added only when the roster row is created, and any exception is swallowed so a roster
        /// failure does not undo the saved schedule.
        /// </summary>
        private void CreateRoster(string rosterId, string name)
        {

            try
            {
                if (clsSQL.Roster_CheckExisted(rosterId))
                    return;

                if (clsSQL.Roster_Create(rosterId, name, string.Empty, 0))
                    clsSQL.Roster_Weekly_Create(rosterId);
            }
            catch { }
        }

        /// <summary>
        /// Toggles the waiting state: show=true displays the progress bar and hides Add and Reset,
        /// and show=false does the reverse. DoEvents lets the change paint before the long save
        /// continues on the UI thread.
        /// </summary>
        private void Waitform(bool show)
        {
            barProgress.Visibility = (show) ? Visibility.Visible : Visibility.Hidden;
            btnAdd.Visibility = btnReset.Visibility = (!show) ? Visibility.Visible : Visibility.Hidden;
            DoEvents();
        }

        private delegate void SetValueHandler(DependencyProperty dp, object value);
        /// <summary>
        /// The passed delegate is replaced with barProgress.SetValue. It runs through the
        /// dispatcher at Background priority to set the bar's value, for example 3 of a maximum of
        /// 7, and DoEvents lets the bar repaint.
        /// </summary>
        private void SetColor_Progress(SetValueHandler dp, int percentage)
        {
            try
            {
                dp = barProgress.SetValue;
                this.Dispatcher.Invoke(dp, DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (double)percentage);
                DoEvents();
            }
            catch (Exception ex)
            {
                WriteErrorLog(IngressLib.SystemSettings.ModuleName, "107. Edit progress color", "Coding issue", ex.ToString());
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends when a Background-priority callback runs.
        /// Work queued at higher priority, such as layout and rendering, runs first, so the UI
        /// updates while the save continues on this thread.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate(object f)
            {
                ((DispatcherFrame)f).Continue = false;
            }), frame);
            // Blocks here, processing queued dispatcher work, until the callback sets Continue to
            // false.
            Dispatcher.PushFrame(frame);
        }
        #endregion Save Event
    }
}
