/*
 * Prepares and fills the schedule panel. ShowPanel and ShowPanelByDoubleClick both first run
 * LoadDefault, which sets column headers, the rounding and leave combo sources, the time masks and
 * the edit privilege. They then set status and iScheduleID and call LoadData. LoadData makes sure
 * a card settings record exists, fills the name and description fields while keeping their old
 * values, and passes the weekday rows to dtSchedule_AddColumn. That method binds one DataTable to
 * both grids. The lists that LoadDefault stores in fields (roundingList, defaultColumnNames,
 * dayTypeList) must be filled before the combo helpers and the grid binding read them.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : UserControl
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDefault()
        {
            // Language handling runs only when the cached code differs from the current setting.
            // Storing the new code afterwards makes later loads skip it until the setting changes
            // again.
            if (sLanguageCode != SystemSettings.LanguageCode)
            {
                HandleLanguageChanges();
                sLanguageCode = SystemSettings.LanguageCode;
            }

            // The plain columns and their Range counterparts get the same header content, so both
            // grids label the in, break, resume and out columns the same way.
            grcIn.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentInName);
            grcBreak.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentBreakName);
            grcResume.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentResumeName);
            grcOut.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentOutName);

            grcInRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentInName);
            grcBreakRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentBreakName);
            grcResumeRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentResumeName);
            grcOutRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentOutName);

            // The OT and Done headers are drawn blue while rdbOT is checked and black otherwise.
            // The colour is decided only at the moment LoadDefault runs.
            if (rdbOT.IsChecked == true)
            {
                grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Blue);
                grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Blue);

                grcOTRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Blue);
                grcDoneRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Blue);
            }
            else
            {
                grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Black);
                grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Black);

                grcOTRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Black);
                grcDoneRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Black);
            }

            // These lists must be loaded before the SetCombobox calls below, because SetCombobox
            // binds roundingList. dayTypeList is read later, when dtSchedule_AddColumn sets up the
            // grid Day_Type editors.
            dayTypeList = Ingress.Common.GetListDayTypeForTimeHub(false);
            roundingList = clsFuncs.List_GetRounding();

            SetCombobox(cboRoundIn);
            SetCombobox(cboRoundBreak);
            SetCombobox(cboRoundResume);
            SetCombobox(cboRoundOut);
            SetCombobox(cboRoundOT);
            SetCombobox(cboRoundDone);
            SetCombobox(cboRoundWork);
            SetCombobox(cboRoundOvertime);
            SetCombobox(cboRoundShort);

            deviceList = clsFuncs.List_GetDevice();
            // The list is rebuilt on every load, so reopening the panel does not duplicate
            // entries. The auto_mandatory entry with an empty Header always comes first; with two
            // leave types the list holds three entries.
            defaultColumnNames = new List<DefaultColumnName>();
            defaultColumnNames.Add(new DefaultColumnName() { ActualHeader = "auto_mandatory", Header = "" });
            using (DataTable dt = clsSQL.LeaveType_Get())
            {
                // A null or empty leave table leaves only the auto_mandatory entry in the list.
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0, n = dt.Rows.Count; i < n; i++)
                    {
                        defaultColumnNames.Add(new DefaultColumnName()
                        {
                            ActualHeader = dt.Rows[i]["Leave_Name"].ToString(),
                            Header = dt.Rows[i]["Leave_Description"].ToString()
                        });
                    }
                }
            }

            // These two combos bind defaultColumnNames, so they must run after the leave loop has
            // filled it.
            SetCombobox_Long(cboLeaveLateIn);
            SetCombobox_Long(cboLeaveEarlyOut);

            // The decimal hour format uses a plain four-digit mask; any other format adds an AM/PM
            // part. Only txtLateInDeduct gets optimistic auto-complete, and only in the decimal
            // branch.
            if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
            {
                txtLateInDeduct.Mask = "00:00";
                txtLateInExceed.Mask = "00:00";
                txtLateInHour.Mask = "00:00";
                txtEarlyOutDeduct.Mask = "00:00";
                txtEarlyOutExceed.Mask = "00:00";
                txtEarlyOutHour.Mask = "00:00";
                txtNoofHours.Mask = "00:00";
                txtOvertimeExceed.Mask = "00:00";
                txtMaxOT.Mask = "00:00";

                txtLateInDeduct.MaskAutoComplete = AutoCompleteType.Optimistic;
            }
            else
            {
                txtLateInDeduct.Mask = "00:00 AM";
                txtLateInExceed.Mask = "00:00 AM";
                txtLateInHour.Mask = "00:00 AM";
                txtEarlyOutDeduct.Mask = "00:00 AM";
                txtEarlyOutExceed.Mask = "00:00 AM";
                txtEarlyOutHour.Mask = "00:00 AM";
                txtNoofHours.Mask = "00:00 AM";
                txtOvertimeExceed.Mask = "00:00 AM";
                txtMaxOT.Mask = "00:00 AM";
            }

            btnEdit.IsEnabled = UserPrivilege.Attendance.EditClockingSchedule;

            // Index 6 on AttendanceManagement maps to tab 5 here; every other index carries over
            // as is, so index 3 selects tab 3.
            if (AttendanceManagement.SelectedIndex == 6) dXTabControl1.SelectedIndex = 5;
            else dXTabControl1.SelectedIndex = AttendanceManagement.SelectedIndex;

            chkAutofill.IsChecked = SystemSettings.IsAutoFill;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckDefaultRule()
        {
            #region ========== Card ==========

            // An empty result for the card setting counts as no record. Three default field/value
            // pairs are then written, matched by position: shift_name to Staff_ID, shift_in_date
            // to In_Time, shift_out_date to Out_Time. Both lists must keep the same length and
            // order.
            if (clsSQL.Schedule_Settings_GetSingleRecord(iScheduleID.ToString(), "card") == string.Empty)
            {
                List<string> lstField = new List<string>();
                List<string> lstValue = new List<string>();

                lstField.Add("shift_name");
                lstField.Add("shift_in_date");
                lstField.Add("shift_out_date");

                lstValue.Add("Staff_ID");
                lstValue.Add("In_Time");
                lstValue.Add("Out_Time");

                clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), lstField, lstValue);
            }

            #endregion ========================================
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetCombobox(ComboBoxEdit cbo)
        {
            // All nine rounding combos share one list instance. ActualHeader is the text shown and
            // Header is the value stored.
            cbo.ItemsSource = roundingList;
            cbo.DisplayMember = "ActualHeader";
            cbo.ValueMember = "Header";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetCombobox_Long(ComboBoxEdit cbo)
        {
            // The leave combos bind to the auto_mandatory-plus-leave-types list and start with
            // EditValue 1, which is matched through the Header value member.
            cbo.ItemsSource = defaultColumnNames;
            cbo.DisplayMember = "ActualHeader";
            cbo.ValueMember = "Header";
            cbo.EditValue = 1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanel()
        {
            // Any exception, including a failed cast of the node Tag, is logged and swallowed, so
            // the panel can be left half loaded.
            try
            {
                LoadDefault();
                // status is set after LoadDefault and before LoadData, recording that the panel
                // was opened from the selected tree node.
                status = "new";

                // The node Tag must be an object array with the schedule id first; a stored "12"
                // becomes 12.
                iScheduleID = Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0]);

                LoadData();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.ShowPanel", "", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanelByDoubleClick(int id)
        {
            try
            {
                LoadDefault();
                // Same sequence as ShowPanel, except that the id comes from the caller rather than
                // the selected tree node.
                status = "double_click";

                iScheduleID = id;

                LoadData();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.ShowPanelByDoubleClick", "", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadData()
        {
            string sDayFormat = string.Empty;

            try
            {
                // The default card rule is ensured before any schedule data is read, so a schedule
                // always has its card mapping while this panel displays it.
                CheckDefaultRule();

                using (DataTable dt = clsSQL.Sche_Get(iScheduleID.ToString()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Chained assignments keep the loaded id, name and description as the old
                        // values. This happens only when Sche_Get returns a row; otherwise the
                        // text boxes and old values keep whatever the previous load set.
                        sID_old = txtScheduleID.Text = iScheduleID.ToString();
                        sName_old = txtName.Text = dt.Rows[0]["Description"].ToString();
                        sDesc_old = txtDesc.Text = dt.Rows[0]["Long_Description"].ToString();
                        txtWork.Text = clsFuncs.ReturnStringWorkSchedule(clsCommon.ToInt(dt.Rows[0]["Work_Hour"]));
                    }
                }

                // The format string comes from the system time format and shapes how the weekday
                // query returns its times.
                sDayFormat = clsFuncs.Schedule_GetQueryTimeFormat(SystemSettings.TimeFormat);

                using (DataTable dtSchedule = clsSQL.Schedule_GetScheduleWeekday(iScheduleID.ToString(), sDayFormat))
                {
                    // The grids are bound before LoadScheduleDetails runs.
                    dtSchedule_AddColumn(dtSchedule);
                    LoadScheduleDetails();
                }

                // The auto-add break rule table is hidden when either exclude-break box is
                // checked, and shown only when both are unchecked.
                if (chkExcludeBreak.IsChecked == true || chkExcludeOTBreak.IsChecked == true)
                {
                    tblAutoAddBreakRule.Visibility = Visibility.Hidden;
                }
                else
                {
                    tblAutoAddBreakRule.Visibility = Visibility.Visible;
                }

                // The audit caption joins the id and old name with pipes: id 7 and name Day give
                // "7|Day|".
                sAuditCaption = iScheduleID.ToString() + "|" + sName_old + "|";
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.LoadData", "err at Sche_Get", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void dtSchedule_AddColumn(DataTable dt)
        {
            // The string Description column defaults to empty, so rows already in the table get ""
            // rather than DBNull.
            DataColumn newColumnDesc = new DataColumn();
            newColumnDesc.DataType = typeof(System.String);
            newColumnDesc.ColumnName = "Description";
            newColumnDesc.DefaultValue = string.Empty;

            dt.Columns.Add(newColumnDesc);

            try
            {
                // For Oracle, every cell of every row, including the new Description column, is
                // rewritten as its string with dots turned into colons; "08.30" becomes "08:30".
                if (SystemSettings.Database == DatabaseType.Oracle)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        for (int c = 0; c < dt.Columns.Count; c++)
                        {
                            dt.Rows[i][c] = dt.Rows[i][c].ToString().Replace('.', ':');
                        }
                    }
                }

                // Both grids bind the same DataTable, so they display the same rows. Each grid's
                // Day_Type editor gets dayTypeList, and a missing column or editor type fails the
                // cast and is logged below.
                gridControl1.ItemsSource = dt;

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)((DevExpress.Xpf.Grid.ColumnBase)gridControl1.Columns["Day_Type"]).EditSettings).ItemsSource = dayTypeList;

                gridControl2.ItemsSource = dt;

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)((DevExpress.Xpf.Grid.ColumnBase)gridControl2.Columns["Day_Type"]).EditSettings).ItemsSource = dayTypeList;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.dtSchedule_AddColumn", "", ex.ToString());
            }
        }
    }
}
