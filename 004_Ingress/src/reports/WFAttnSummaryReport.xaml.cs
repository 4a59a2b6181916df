/*
 * Runs a dialog that lets the user choose which of sixteen attendance summary columns to include.
 * The constructor sets the control captions and then ticks the option boxes from a comma-separated
 * string of sixteen values. GetAttSummaryOptions writes the boxes back out in that same order, and
 * the OK handler fills selectedOptions with the same sixteen flags before closing with a true
 * dialog result. A shared isSelectAllxx flag links the Select All box to the option boxes: it is
 * raised while one side updates the other, and the handlers that see it return at once instead of
 * feeding the change back.
 */
using System.Windows;
using AppLib.lib;

using DevExpress.Xpf.Editors;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for WFAttnSummaryReport.xaml
    /// </summary>
    public partial class winReport_AttnSummaryReport
    {
        private bool isTotal;
        private string pSelectedUsers = string.Empty;
        /// <summary>
        /// Holds the constructor's sAttSummaryList, which InitParam splits on commas and reads by
        /// position, index 0 for Workrate through index 15 for the last OT box.
        /// </summary>
        private string pAttSummaryOptions = string.Empty;
        System.Collections.Generic.List<string> tUserList = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> tArrListUserID = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Starts as an empty list, so selectedOptions has no entries until OK has been clicked
        /// with at least one box ticked.
        /// </summary>
        System.Collections.Generic.List<bool> lstSelectedOptions = new System.Collections.Generic.List<bool>();

        /// <summary>
        /// The constructor replaces this with its obj argument, so the instance created here lasts
        /// only until construction runs.
        /// </summary>
        AppLib.model.Report rp = new AppLib.model.Report();
        private pnlReport rpt;

        /// <summary>
        /// Returns the list itself, not a copy. Each OK click swaps in a new list, so a reference
        /// taken before the final click does not see the later values. Read it after the dialog has
        /// closed.
        /// </summary>
        public System.Collections.Generic.List<bool> selectedOptions
        {
            get
            {
                return lstSelectedOptions;
            }
        }

        /// <summary>
        /// The order matters: the controls must exist before Translate and InitParam touch them,
        /// and InitParam runs last so the saved option string, not the Select All state, decides
        /// each box's final tick.
        /// </summary>
        public winReport_AttnSummaryReport(AppLib.model.Report obj, string sUserList, string sAttSummaryList, bool isTotal, pnlReport pnl)
        {
            // Any exception is swallowed here. For example, an option string with fewer than
            // sixteen parts stops InitParam partway, and the window still opens with only the
            // boxes before the failing index set from the string.
            try
            {
                InitializeComponent();
                WindowHelper.ApplySettings(this);

                rp = obj;
                this.pSelectedUsers = sUserList;
                this.pAttSummaryOptions = sAttSummaryList;
                this.isTotal = isTotal;
                this.rpt = pnl;
                Translate();
                // This runs before InitParam, so Select All starts ticked even when the string
                // then leaves some option boxes unticked.
                chkSelectAll.IsChecked = true;
                InitParam();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each caption goes through clsFuncs.PopulateMultilangual. The day-type rows instead start
        /// with the MainWindow day-name strings, and only the part after the separator is passed
        /// through it.
        /// </summary>
        private void Translate()
        {
            this.Title = clsFuncs.PopulateMultilangual("Attendance Summary Options");
            chkSelectAll.Content = clsFuncs.PopulateMultilangual("Select All");
            tblWorkrate.Text = clsFuncs.PopulateMultilangual("Workrate");
            tblTotalDays.Text = clsFuncs.PopulateMultilangual("Total Days");
            tblPresent.Text = clsFuncs.PopulateMultilangual("Present/Working in");
            // Builds the caption as the workday name, then " - ", then the translated text, so the
            // same phrase can be reused for each day type.
            tblWPresent.Text = MainWindow.gContentWorkday + " - " + clsFuncs.PopulateMultilangual("Present Days");
            // One box covers two day types, so both names are joined with "/" before the shared "
            // - Present Days" suffix.
            tblRHPresent.Text = MainWindow.gContentRestday + "/" + MainWindow.gContentHoliday + " - " + clsFuncs.PopulateMultilangual("Present Days");
            tblOPresent.Text = MainWindow.gContentOffday + " - " + clsFuncs.PopulateMultilangual("Present Days");
            tblAbsent.Text = clsFuncs.PopulateMultilangual("Absent/Off-day");
            tblLeaveTaken.Text = clsFuncs.PopulateMultilangual("Leave Taken");
            tblLateIn.Text = clsFuncs.PopulateMultilangual("Late-in");
            tblEarlyOut.Text = clsFuncs.PopulateMultilangual("Early-out");
            tblMissPunch.Text = clsFuncs.PopulateMultilangual("Miss-Punch");
            tblSchedule.Text = clsFuncs.PopulateMultilangual("Schedule");
            tblWOT.Text = MainWindow.gContentWorkday + " - " + clsFuncs.PopulateMultilangual("OT Hours");
            tblHOT.Text = MainWindow.gContentHoliday + " - " + clsFuncs.PopulateMultilangual("OT Hours");
            tblROT.Text = MainWindow.gContentRestday + " - " + clsFuncs.PopulateMultilangual("OT Hours");
            tblOOT.Text = MainWindow.gContentOffday + " - " + clsFuncs.PopulateMultilangual("OT Hours");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        private void InitParam()
        {
            // Split keeps empty entries, so an empty string gives one empty element and fails at
            // index 1. A string with more than sixteen parts is accepted, and the parts after
            // index 15 are ignored. Positions here must stay in step with GetAttSummaryOptions and
            // OnClickOKBtn.
            string[] getAttSummaryOptions = pAttSummaryOptions.Split(',');
            // Each part is converted by clsCommon.ToBoolean and assigned straight to the box, so
            // the text GetAttSummaryOptions writes is what this reads back.
            chkWorkrate.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[0]);
            chkTotalDays.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[1]);
            chkPresent.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[2]);
            chkWPresent.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[3]);
            chkRHPresent.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[4]);
            chkOPresent.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[5]);
            chkAbsent.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[6]);
            chkLeaveTaken.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[7]);
            chkLateIn.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[8]);
            chkEarlyOut.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[9]);
            chkMissPunch.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[10]);
            chkSchedule.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[11]);
            chkWOT.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[12]);
            chkHOT.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[13]);
            chkROT.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[14]);
            chkOOT.IsChecked = clsCommon.ToBoolean(getAttSummaryOptions[15]);
        }

        /// <summary>
        /// CheckEdit.IsChecked is a nullable bool, so comparing with true maps both false and the
        /// indeterminate null state to 0. Only a definite tick gives 1.
        /// </summary>
        protected int GetCheckBoxValue(CheckEdit chk)
        {
            if (chk.IsChecked == true)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Produces sixteen 0/1 digits joined by fifteen commas, in the same order InitParam reads
        /// them. For example, with every box ticked except Workrate, the result is
        /// "0,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1". The caller can store this string and pass it back as
        /// sAttSummaryList the next time the dialog is built.
        /// </summary>
        public string GetAttSummaryOptions()
        {
            return (GetCheckBoxValue(chkWorkrate).ToString() + "," +
                GetCheckBoxValue(chkTotalDays).ToString() + "," +
                GetCheckBoxValue(chkPresent).ToString() + "," +
                GetCheckBoxValue(chkWPresent).ToString() + "," +
                GetCheckBoxValue(chkRHPresent).ToString() + "," +
                GetCheckBoxValue(chkOPresent).ToString() + "," +
                GetCheckBoxValue(chkAbsent).ToString() + "," +
                GetCheckBoxValue(chkLeaveTaken).ToString() + "," +
                GetCheckBoxValue(chkLateIn).ToString() + "," +
                GetCheckBoxValue(chkEarlyOut).ToString() + "," +
                GetCheckBoxValue(chkMissPunch).ToString() + "," +
                GetCheckBoxValue(chkSchedule).ToString() + "," +
                GetCheckBoxValue(chkWOT).ToString() + "," +
                GetCheckBoxValue(chkHOT).ToString() + "," +
                GetCheckBoxValue(chkROT).ToString() + "," +
                GetCheckBoxValue(chkOOT).ToString());
        }

        #region EDITING REPORT
        /// <summary>
        /// Captures the ticks into selectedOptions, refuses to close while none is ticked, and
        /// otherwise closes with a true dialog result. Indeterminate boxes count as unticked
        /// because of the == true comparison.
        /// </summary>
        private void OnClickOKBtn(object sender, RoutedEventArgs e)
        {
            // A fresh list is created on each click, so a click that failed validation earlier
            // does not leave sixteen stale entries ahead of the new ones.
            lstSelectedOptions = new System.Collections.Generic.List<bool>();
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // The order of these sixteen adds is the contract with whoever reads
                // selectedOptions. It matches the order of InitParam and GetAttSummaryOptions.
                lstSelectedOptions.Add(chkWorkrate.IsChecked == true);
                lstSelectedOptions.Add(chkTotalDays.IsChecked == true);
                lstSelectedOptions.Add(chkPresent.IsChecked == true);
                lstSelectedOptions.Add(chkWPresent.IsChecked == true);
                lstSelectedOptions.Add(chkRHPresent.IsChecked == true);
                lstSelectedOptions.Add(chkOPresent.IsChecked == true);
                lstSelectedOptions.Add(chkAbsent.IsChecked == true);
                lstSelectedOptions.Add(chkLeaveTaken.IsChecked == true);
                lstSelectedOptions.Add(chkLateIn.IsChecked == true);
                lstSelectedOptions.Add(chkEarlyOut.IsChecked == true);
                lstSelectedOptions.Add(chkMissPunch.IsChecked == true);
                lstSelectedOptions.Add(chkSchedule.IsChecked == true);
                lstSelectedOptions.Add(chkWOT.IsChecked == true);
                lstSelectedOptions.Add(chkHOT.IsChecked == true);
                lstSelectedOptions.Add(chkROT.IsChecked == true);
                lstSelectedOptions.Add(chkOOT.IsChecked == true);

                bool hasSelectedOption = false;
                // Stops at the first true entry. For example, if only chkOOT is ticked, the loop
                // runs all sixteen entries and sets the flag on the last one.
                foreach (bool sel in lstSelectedOptions)
                {
                    if (sel == true)
                    {
                        hasSelectedOption = true;
                        break;
                    }
                }

                // When nothing is ticked, the dialog stays open and the list keeps its sixteen
                // false entries. The cursor is reset here because the early return skips the reset
                // after the catch.
                if (hasSelectedOption == false)
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select at least one (1) attendance summary option."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // In WPF, setting DialogResult on a window opened with ShowDialog ends the dialog
                // with that value. Close follows so the window also closes when it was shown
                // another way. An exception from either call is swallowed below.
                this.DialogResult = true;
                this.Close();

            }
            catch { }
            // Restores the arrow cursor after a successful close or a swallowed exception. The
            // validation-failure path has already done this itself.
            this.Cursor = System.Windows.Input.Cursors.Arrow;

        }
        #endregion

        /// <summary>
        /// Closes without setting DialogResult, so the caller gets no true result and
        /// selectedOptions keeps whatever an earlier OK click left.
        /// </summary>
        private void OnClickCancelBtn(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// While true, OnCheckChanged_Checked and OnClickUnSelectAll return at once. That stops a
        /// bulk change made by one handler from being re-evaluated, or undone, by the others.
        /// </summary>
        bool isSelectAllxx = false;
        /// <summary>
        /// Ticks all sixteen option boxes. The flag is raised for the whole run, so the per-box
        /// checked handler does not repeat its fifteen-box test once for every box ticked.
        /// </summary>
        private void OnClickSelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                isSelectAllxx = true;
                chkWorkrate.IsChecked = true;
                chkTotalDays.IsChecked = true;
                chkPresent.IsChecked = true;

                chkWPresent.IsChecked = true;
                chkRHPresent.IsChecked = true;
                chkOPresent.IsChecked = true;

                chkAbsent.IsChecked = true;
                chkLeaveTaken.IsChecked = true;
                chkLateIn.IsChecked = true;

                chkEarlyOut.IsChecked = true;
                chkMissPunch.IsChecked = true;
                chkSchedule.IsChecked = true;

                chkWOT.IsChecked = true;
                chkHOT.IsChecked = true;
                chkROT.IsChecked = true;
                chkOOT.IsChecked = true;

                // Lowered only on the normal path, after every box is set, so later single-box
                // changes are handled again.
                isSelectAllxx = false;
            }
            catch { }
        }

        /// <summary>
        /// Clears all sixteen option boxes. The early return lets OnCheckChange_UnChecked untick
        /// Select All without wiping the user's other choices when only one option was unticked.
        /// </summary>
        private void OnClickUnSelectAll(object sender, RoutedEventArgs e)
        {
            if (isSelectAllxx) return;

            try
            {
                chkWorkrate.IsChecked = false;
                chkTotalDays.IsChecked = false;
                chkPresent.IsChecked = false;

                chkWPresent.IsChecked = false;
                chkRHPresent.IsChecked = false;
                chkOPresent.IsChecked = false;

                chkAbsent.IsChecked = false;
                chkLeaveTaken.IsChecked = false;
                chkLateIn.IsChecked = false;

                chkEarlyOut.IsChecked = false;
                chkMissPunch.IsChecked = false;
                chkSchedule.IsChecked = false;

                chkWOT.IsChecked = false;
                chkHOT.IsChecked = false;
                chkROT.IsChecked = false;
                chkOOT.IsChecked = false;
            }
            catch { }
        }


        /// <summary>
        /// Ticks Select All once the box that changed makes all sixteen ticked. The switch finds
        /// the box by its control name and tests the other fifteen. This handler only ever sets
        /// Select All to true. Unticking is left to OnCheckChange_UnChecked.
        /// </summary>
        private void OnCheckChanged_Checked(object sender, RoutedEventArgs e)
        {
            // Skipped while OnClickSelectAll is ticking every box, because Select All is already
            // in the state this test would produce.
            if (isSelectAllxx) return;

            string senderName = string.Empty;
            try
            {
                // If the sender is not a CheckEdit, the cast gives null and reading Name throws.
                // The catch below then ends the handler with Select All unchanged.
                CheckEdit snd = (sender as CheckEdit);
                senderName = snd.Name;

                // A name that matches no case falls through the switch and does nothing. Renaming
                // a box in the XAML therefore silently disables this check for it.
                switch (senderName)
                {
                    case "chkWorkrate":
                        // Example: with all boxes but Workrate ticked, ticking Workrate makes
                        // every one of these fifteen tests true, so Select All becomes ticked. If
                        // even one other box is still clear, Select All stays as it was.
                        if (chkTotalDays.IsChecked == true && chkPresent.IsChecked == true && chkWPresent.IsChecked == true &&
                            chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true && chkAbsent.IsChecked == true &&
                            chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkTotalDays":
                        if (chkWorkrate.IsChecked == true && chkPresent.IsChecked == true && chkWPresent.IsChecked == true &&
                            chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true && chkAbsent.IsChecked == true &&
                            chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkPresent":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkWPresent.IsChecked == true &&
                            chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true && chkAbsent.IsChecked == true &&
                            chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkWPresent":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true && chkAbsent.IsChecked == true &&
                            chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkRHPresent":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkOPresent.IsChecked == true && chkAbsent.IsChecked == true &&
                            chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkOPresent":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkAbsent.IsChecked == true &&
                            chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkAbsent":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkLeaveTaken":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLateIn.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkLateIn":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkEarlyOut.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkEarlyOut":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true &&
                            chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkMissPunch":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true &&
                            chkEarlyOut.IsChecked == true && chkSchedule.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkSchedule":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true &&
                            chkEarlyOut.IsChecked == true && chkMissPunch.IsChecked == true && chkWOT.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkWOT":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true &&
                            chkEarlyOut.IsChecked == true && chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true &&
                            chkHOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkHOT":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true &&
                            chkEarlyOut.IsChecked == true && chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true &&
                            chkWOT.IsChecked == true && chkROT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkROT":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true &&
                            chkEarlyOut.IsChecked == true && chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true &&
                            chkWOT.IsChecked == true && chkHOT.IsChecked == true && chkOOT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;

                    case "chkOOT":
                        if (chkWorkrate.IsChecked == true && chkTotalDays.IsChecked == true && chkPresent.IsChecked == true &&
                            chkWPresent.IsChecked == true && chkRHPresent.IsChecked == true && chkOPresent.IsChecked == true &&
                            chkAbsent.IsChecked == true && chkLeaveTaken.IsChecked == true && chkLateIn.IsChecked == true &&
                            chkEarlyOut.IsChecked == true && chkMissPunch.IsChecked == true && chkSchedule.IsChecked == true &&
                            chkWOT.IsChecked == true && chkHOT.IsChecked == true && chkROT.IsChecked == true)
                            chkSelectAll.IsChecked = true;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any option box being unticked means the set is no longer complete, so Select All is
        /// cleared unconditionally, with no need to check which box changed.
        /// </summary>
        private void OnCheckChange_UnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Raised around the change so that OnClickUnSelectAll, if it runs in response to
                // Select All being cleared, returns at once and the remaining ticked boxes keep
                // their state.
                isSelectAllxx = true;
                chkSelectAll.IsChecked = false;
                isSelectAllxx = false;
            }
            catch
            {
            }
        }
    }
}
