/*
 * Event handlers for a report options window that let the user narrow a report by duty roster
 * group, schedule, leave type and zone type. Each picker button opens a modal dialog seeded with
 * the current selection. On confirmation it copies the dialog's results into the window's fields
 * and shows a short text plus a full-list tooltip in the matching text box. The remaining handlers
 * keep two clocking check boxes mutually exclusive and tie the per-user email option to the main
 * email check box.
 */
using AppLib.Data;
using AppLib.lib;
using Ingress.reports.popup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions : DevExpress.Xpf.Core.DXWindow
    {
        #region Form event
        private void btnGroupDutyRoster_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gets the stored table, the box text and the all-selected flag, so it
            // reopens with the previous choice.
            wAttendance frm = new wAttendance(dtRoster, txtGroupDutyRoster.Text.Trim(), bAllRoster, true, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(936986));
            // ShowDialog returns a nullable bool, so a cancelled or closed dialog leaves every
            // stored field and the text box untouched.
            if (frm.ShowDialog() == true)
            {
                bAllRoster = frm.AllSelected;
                dtRoster = frm.ScheInfo;
                sRosterName = frm.ScheduleName;
                // Both display strings are reset first, so no text from the previous selection
                // survives whichever branch runs.
                sRosterText = string.Empty;
                sRosterName_hint = string.Empty;
                if (bAllRoster)
                {
                    sRosterText = sRosterName;
                    // A null tooltip shows none, because the box already reads as the all-selected
                    // name.
                    sRosterName_hint = null;
                }
                else
                {
                    // The dialog returns the chosen names as one comma-joined string. They are
                    // split back into a list for the two display helpers.
                    lstRosterName = sRosterName.Split(',').ToList();
                    if (lstRosterName.Count > 0)
                    {
                        // The Text helper builds the compact box caption, while the List helper
                        // builds the full tooltip.
                        sRosterText = Function.Report_tbDisplayFormat_Text(lstRosterName);
                        sRosterName_hint = Function.Report_tbDisplayFormat_List(lstRosterName);
                    }
                    else
                    {
                        bAllRoster = true;
                        if (dtRoster != null)
                            dtRoster.Clear();
                        sRosterText = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937002));
                        sRosterName_hint = null;
                    }
                }
                txtGroupDutyRoster.Text = sRosterText;
                txtGroupDutyRoster.ToolTip = sRosterName_hint;
            }
        }

        private void btnSchedule_Click(object sender, RoutedEventArgs e)
        {
            // A null EditValue becomes an empty string before ToInt. Report 34 passes a different
            // schedule type to the dialog than every other report.
            string scheduleType = clsCommon.ToInt((cboReportName.EditValue ?? string.Empty).ToString()) == 34
                ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937034)
                : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937014);
            // Same flow as the roster picker, but the schedule fields are used and the type
            // argument varies with the report.
            wAttendance frm = new wAttendance(dtSchedule, txtSchedule.Text.Trim(), bAllSchedule, true, scheduleType);
            if (frm.ShowDialog() == true)
            {
                bAllSchedule = frm.AllSelected;
                dtSchedule = frm.ScheInfo;
                sScheduleName = frm.ScheduleName;
                sScheduleText = string.Empty;
                sScheduleName_hint = string.Empty;
                if (bAllSchedule)
                {
                    sScheduleText = sScheduleName;
                    sScheduleName_hint = null;
                }
                else
                {
                    lstScheduleName = sScheduleName.Split(',').ToList();
                    if (lstScheduleName.Count > 0)
                    {
                        sScheduleText = Function.Report_tbDisplayFormat_Text(lstScheduleName);
                        sScheduleName_hint = Function.Report_tbDisplayFormat_List(lstScheduleName);
                    }
                    else
                    {
                        bAllSchedule = true;
                        if (dtSchedule != null)
                            dtSchedule.Clear();
                        sScheduleText = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937054));
                        sScheduleName_hint = null;
                    }
                }
                txtSchedule.Text = sScheduleText;
                txtSchedule.ToolTip = sScheduleName_hint;
            }
        }

        private void btnLeaveType_Click(object sender, RoutedEventArgs e)
        {
            // This dialog works on a key/value dictionary rather than a table. Only the values,
            // which are the display names, are shown.
            wOnLeaveLeaveType frm = new wOnLeaveLeaveType(dictLeaveType, bAllLeaveType, true);
            if (frm.ShowDialog() == true)
            {
                bAllLeaveType = frm.AllSelected;
                dictLeaveType = frm.ListLeaveType;
                sLeaveTypeText = string.Empty;
                sLeaveTypeName_hint = string.Empty;
                if (bAllLeaveType)
                {
                    // All-selected shows the shared sAllText caption instead of a name returned by
                    // the dialog.
                    sLeaveTypeText = sAllText;
                    sLeaveTypeName_hint = null;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<string, string> item in dictLeaveType)
                    {
                        // A separator follows every value. For values X and Y the builder holds X,
                        // sep, Y, sep.
                        sb.Append(item.Value + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937066));
                    }
                    // Trimming one character assumes a one-character separator, leaving X, sep, Y.
                    // An empty dictionary leaves the builder empty.
                    if (sb.Length > 0)
                        sb.Remove(sb.Length - 1, 1);
                    sLeaveTypeName = sb.ToString();
                    // The comma split yields one entry per value only when the appended separator
                    // is a comma.
                    lstLeaveTypeName = sLeaveTypeName.Split(',').ToList();
                    if (lstLeaveTypeName.Count > 0)
                    {
                        sLeaveTypeText = Function.Report_tbDisplayFormat_Text(lstLeaveTypeName);
                        sLeaveTypeName_hint = Function.Report_tbDisplayFormat_List(lstLeaveTypeName);
                    }
                }
                txtLeaveType.Text = sLeaveTypeText;
                txtLeaveType.ToolTip = sLeaveTypeName_hint;
            }
        }

        private void btnZoneType_Click(object sender, RoutedEventArgs e)
        {
            // Zone selection follows the leave type flow, but the joined names are built in a
            // different place.
            wZoneZoneType frm = new wZoneZoneType(dictZoneType, bAllZone, true);
            if (frm.ShowDialog() == true)
            {
                bAllZone = frm.AllSelected;
                dictZoneType = frm.DictionaryZone;
                sZoneTypeText = string.Empty;
                sZoneTypeName_hint = string.Empty;
                if (bAllZone)
                {
                    sZoneTypeText = sAllText;
                    sZoneTypeName_hint = null;
                }
                else
                {
                    // txtZoneType.Text is used as a scratch buffer to join the values. It is
                    // overwritten with the final caption after the branch.
                    txtZoneType.Text = string.Empty;
                    foreach (KeyValuePair<string, string> item in dictZoneType)
                    {
                        txtZoneType.Text = txtZoneType.Text + item.Value + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937074);
                    }
                    // RemoveLastChar drops the trailing separator from the joined text before it
                    // is split.
                    sZoneTypeName = clsCommon.RemoveLastChar(txtZoneType.Text, 1);
                    lstZoneTypeName = sZoneTypeName.Split(',').ToList();
                    if (lstZoneTypeName.Count > 0)
                    {
                        sZoneTypeText = Function.Report_tbDisplayFormat_Text(lstZoneTypeName);
                        sZoneTypeName_hint = Function.Report_tbDisplayFormat_List(lstZoneTypeName);
                    }
                }
                txtZoneType.Text = sZoneTypeText;
                txtZoneType.ToolTip = sZoneTypeName_hint;
            }
        }

        /// <summary>
        /// Clearing the other box raises its Unchecked event, not Checked, so the two handlers do
        /// not trigger each other.
        /// </summary>
        private void chkClockingCount_Checked(object sender, RoutedEventArgs e)
        {
            chkInOutClocking.IsChecked = false;
        }

        private void chkInOutClocking_Checked(object sender, RoutedEventArgs e)
        {
            chkClockingCount.IsChecked = false;
        }

        private void chkSendEmail_Unchecked(object sender, RoutedEventArgs e)
        {
            // The per-user option is cleared so it cannot stay set while disabled.
            chkSendEmailUser.IsChecked = false;
            // The chained assignment sets both IsEnabled and IsTabStop to false, so the box also
            // drops out of keyboard navigation.
            chkSendEmailUser.IsEnabled = chkSendEmailUser.IsTabStop = false;
        }

        private void chkSendEmail_Checked(object sender, RoutedEventArgs e)
        {
            // Re-enabling does not restore the per-user tick. The user must check it again.
            chkSendEmailUser.IsEnabled = chkSendEmailUser.IsTabStop = true;
        }
        #endregion
        
        #region Form load data
        /// <summary>
        /// Exposes bReloadData to callers. With no setter, only code inside this class can change
        /// it.
        /// </summary>
        public bool ReloadData
        {
            get { return bReloadData; }
        }
        #endregion
    }
}
