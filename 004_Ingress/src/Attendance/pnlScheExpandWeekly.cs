/*
 * Reacts to a choice in the template combo box of a weekly schedule panel. Index 0 reloads the
 * existing schedule (unless OnScan is set) and collapses the template area. Indices 1 to 3 rewrite
 * the rows of the matching weekday template tables in place, bind them to the two grids, fill in
 * the rule text, zero the break settings and copy the template's stored settings into the form
 * controls. The arrays _objWeekdayTemplate, _objSettingsTemplate and _objTemplate are all read at
 * the selected index, so their positions must line up with the combo's items. Times are written as
 * strings in the system's 12- or 24-hour format.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class pnlScheExpandWeekly : UserControl
    {

		/// <summary>
		/// Edits the template DataTables directly, so choosing the same template again reruns the
		/// normalisation on rows that were already changed. An index past the end of the arrays
		/// throws.
		/// </summary>
		private void cboUseTemplate_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
            int SelectedIdx = cboUseTemplate.SelectedIndex;

            // Index 0 means no template: the schedule is shown as loaded, not from a template.
            if (SelectedIdx == 0)
            {
                // LoadSchedule is skipped while OnScan is true, so the grids keep whatever they
                // hold.
                if (OnScan == false) 
                    LoadSchedule();

                cboReplaceLatest.SelectedIndex = 0;
                // Zero heights collapse the template grid row and its spacer, and the second tab
                // is hidden.
                grdTemplate.Height = new GridLength(0);
                grdSpace.Height = new GridLength(0);
                dXTabControl1.HideTabItem(dXTabItem2, true);
            }
            else
            {
                // Picking a template resets the copy-from choice to its first item.
                cboCopyFrom.SelectedIndex = 0;
                // Star height gives the template grid the remaining space. The spacer gets 10
                // pixels.
                grdTemplate.Height = new GridLength(1, GridUnitType.Star);
                grdSpace.Height = new GridLength(10);

                // Rows are changed in place, so the grid bound at the end of this loop shows the
                // edited values.
                foreach (DataRow dr in _objWeekdayTemplate[SelectedIdx].dt.Rows)
                {
                    if (SelectedIdx == 1)
                    {
                        // Tab visibility is set once per row inside the loop, so an empty table
                        // leaves the tabs as they were.
                        dXTabControl1.ShowTabItem(dXTabItem1, true);
                        dXTabControl1.HideTabItem(dXTabItem2, true);

                        // A blank break becomes a zero duration, so the checks that follow compare
                        // against "00:00:00" and not an empty string.
                        if (dr["break_1"].ToString() == "")
                            dr["break_1"] = "00:00:00";
                        if (dr["break_2"].ToString() == "")
                            dr["break_2"] = "00:00:00";
                        // Any value other than the two zero forms is forced to one hour. For
                        // example, "00:30:00" and also a blank "" both become "01:00:00".
                        if (dr["it_1"].ToString() != "00:00:00" && dr["it_1"].ToString() != "00:00")
                            dr["it_1"] = "01:00:00";

                        // A day counts as worked only when both in and out are non-blank and not
                        // midnight. Worked days get 04:00 to 19:00 with a break from 12:00 to
                        // 13:00. All other days are cleared.
                        if (dr["in"].ToString() != "00:00:00" && dr["out"].ToString() != "00:00:00" && dr["in"].ToString() != "" && dr["out"].ToString() != "")
                        {
                            // The 12-hour strings are unpadded ("4:00:00 AM"). The 24-hour strings
                            // are zero-padded ("04:00:00").
                            dr["in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "4:00:00 AM" : "04:00:00";
                            dr["break_in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "12:00:00 PM" : "12:00:00";
                            dr["resume_in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "1:00:00 PM" : "13:00:00";
                            dr["out"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "7:00:00 PM" : "19:00:00";
                        }
                        else
                        {
                            dr["in"] = "";
                            dr["break_in"] = "";
                            dr["resume_in"] = "";
                            dr["out"] = "";
                        }
                    }
                    else if (SelectedIdx == 2)
                    {
                        // The one-hour test accepts three string forms, including the seven-digit
                        // fraction form. When it matches, the second break is zeroed.
                        if ((dr["break_1"].ToString() == "01:00:00" || dr["break_1"].ToString() == "01:00") ||
                            dr["break_1"].ToString() == "01:00:00.0000000") 
                            dr["break_2"] = "00:00:00";

                        // This runs after the test above. A break_1 of "00:45:00" therefore keeps
                        // its break_2 but is still raised to "01:00:00". A blank break_1 also
                        // becomes "01:00:00".
                        if (dr["break_1"].ToString() != "00:00:00" && dr["break_1"].ToString() != "00:00" && dr["break_1"].ToString() != "00:00:00.0000000")
                            dr["break_1"] = "01:00:00";
                        
                        // A day with any non-zero gross gets a span from midnight to 17:00 with
                        // blank break times. A zero gross clears the day.
                        if (dr["gross"].ToString() != "00:00:00" && dr["gross"].ToString() != "00:00" && dr["gross"].ToString() != "00:00:00.0000000")
                        {
                            dr["in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "12:00:00 AM" : "00:00:00";
                            dr["break_in"] = "";
                            dr["resume_in"] = "";
                            dr["out"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "5:00:00 PM" : "17:00:00";
                        }
                        else
                        {
                            dr["in"] = "";
                            dr["break_in"] = "";
                            dr["resume_in"] = "";
                            dr["out"] = "";
                        }
                    }
                    else if (SelectedIdx == 3)
                    {
                        // As in template 1, the tab visibility is applied per row, so it does not
                        // change when the table is empty.
                        dXTabControl1.ShowTabItem(dXTabItem1, true);
                        dXTabControl1.HideTabItem(dXTabItem2, true);

                        // The reverse of template 1: zero breaks become one hour. Only the exact
                        // "00:00:00" form matches, so "00:00" is left as it is.
                        if (dr["break_1"].ToString() == "00:00:00")
                            dr["break_1"] = "01:00:00";
                        if (dr["break_2"].ToString() == "00:00:00")
                            dr["break_2"] = "01:00:00";
                        if (dr["it_1"].ToString() != "00:00:00" && dr["it_1"].ToString() != "00:00")
                            dr["it_1"] = "01:00:00";

                        // Three cases. A non-zero gross gives a full day, 09:00 to 18:00, with a
                        // break from 13:00 to 14:00. A zero gross with a gross_in other than
                        // "00:00:00" gives a short day, 09:00 to 15:00, with no break. Anything
                        // else is cleared. A blank gross counts as non-zero here and takes the
                        // first case.
                        if (dr["gross"].ToString() != "00:00:00" && dr["gross"].ToString() != "00:00")
                        {
                            dr["in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "9:00:00 AM" : "09:00:00";
                            dr["break_in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "1:00:00 PM" : "13:00:00";
                            dr["resume_in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "2:00:00 PM" : "14:00:00";
                            dr["out"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "6:00:00 PM" : "18:00:00";
                        }
                        else if (dr["gross_in"].ToString() != "00:00:00" && (dr["gross"].ToString() == "00:00:00" || dr["gross"].ToString() == "00:00"))
                        {
                            dr["in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "9:00:00 AM" : "09:00:00";
                            dr["break_in"] = "";
                            dr["resume_in"] = "";
                            dr["out"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "3:00:00 PM" : "15:00:00";
                        }
                        else
                        {
                            dr["in"] = "";
                            dr["break_in"] = "";
                            dr["resume_in"] = "";
                            dr["out"] = "";
                        }
                    }
                }

                // The grid is bound only after every row has been rewritten.
                gridControl1.ItemsSource = _objWeekdayTemplate[SelectedIdx].dt;

                // The second table is normalised only for template 2, with the same rules as dt.
                // Templates 1 and 3 bind dt1 unchanged.
                foreach (DataRow dr in _objWeekdayTemplate[SelectedIdx].dt1.Rows)
                {
                    if (SelectedIdx == 2)
                    {
                        if ((dr["break_1"].ToString() == "01:00:00" || dr["break_1"].ToString() == "01:00") || dr["break_1"].ToString() == "01:00:00.0000000")
                            dr["break_2"] = "00:00:00";

                        if (dr["break_1"].ToString() != "00:00:00" && dr["break_1"].ToString() != "00:00" && dr["break_1"].ToString() != "00:00:00.0000000")
                            dr["break_1"] = "01:00:00";

                        if (dr["gross"].ToString() != "00:00:00" && dr["gross"].ToString() != "00:00" && dr["gross"].ToString() != "00:00:00.0000000")
                        {
                            dr["in"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "12:00:00 AM" : "00:00:00";
                            dr["break_in"] = "";
                            dr["resume_in"] = "";
                            dr["out"] = IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "5:00:00 PM" : "17:00:00";
                        }
                        else
                        {
                            dr["in"] = "";
                            dr["break_in"] = "";
                            dr["resume_in"] = "";
                            dr["out"] = "";
                        }
                    }
                }

                gridControl2.ItemsSource = _objWeekdayTemplate[SelectedIdx].dt1;
            }

            // row5 is 25 pixels tall only for template 2, the only template that fills tblRules5.
            // The other templates hide that row.
            if (SelectedIdx == 1)
            {
                row5.Height = new GridLength(0);
                tblObjectivesDetails.Text = clsFuncs.PopulateMultilangual("Fixed working hours with a fixed break every working day.");
                tblRules1.Text = "1. " + clsFuncs.PopulateMultilangual("Work starts and ends at the scheduled times.");
                tblRules2.Text = "2. " + clsFuncs.PopulateMultilangual("The break is taken at the scheduled time.");
                tblRules3.Text = "3. " + clsFuncs.PopulateMultilangual("Late arrival is counted as short time.");
                tblRules4.Text = "4. " + clsFuncs.PopulateMultilangual("Work after the scheduled end is counted as overtime.");
                // The lunch and dinner break settings are zeroed every time a template is picked,
                // overwriting any stored values. As a result, txtFlexiBreak shows blank and
                // cboDeductBreakW shows item 0 below.
                _objSettingsTemplate[SelectedIdx].flexi_lunch = 0;
                _objSettingsTemplate[SelectedIdx].lunch = "0";
                _objSettingsTemplate[SelectedIdx].flexi_dinner = 0;
                _objSettingsTemplate[SelectedIdx].dinner = "0";
            }
            else if (SelectedIdx == 2)
            {
                // Template 2 shows both tabs outside the row loop, so the tabs appear even when
                // its table is empty.
                dXTabControl1.ShowTabItem(dXTabItem2, true);
                dXTabControl1.ShowTabItem(dXTabItem1, true);
                row5.Height = new GridLength(25);
                tblObjectivesDetails.Text = clsFuncs.PopulateMultilangual("Flexible working hours counted by the total hours worked each day.");
                tblRules1.Text = "1. " + clsFuncs.PopulateMultilangual("Work may start at any time of the day.");
                tblRules2.Text = "2. " + clsFuncs.PopulateMultilangual("The required hours must be completed each day.");
                tblRules3.Text = "3. " + clsFuncs.PopulateMultilangual("The break may be taken at any time.");
                tblRules4.Text = "4. " + clsFuncs.PopulateMultilangual("Missing hours are counted as short time.");
                tblRules5.Text = "5. " + clsFuncs.PopulateMultilangual("Hours beyond the requirement are counted as overtime.");
                _objSettingsTemplate[SelectedIdx].flexi_lunch = 0;
                _objSettingsTemplate[SelectedIdx].lunch = "0";
                _objSettingsTemplate[SelectedIdx].flexi_dinner = 0;
                _objSettingsTemplate[SelectedIdx].dinner = "0";
            }
            else if (SelectedIdx == 3)
            {
                row5.Height = new GridLength(0);
                tblObjectivesDetails.Text = clsFuncs.PopulateMultilangual("Fixed working hours with a shorter working day on selected weekdays.");
                tblRules1.Text = "1. " + clsFuncs.PopulateMultilangual("Work starts and ends at the scheduled times.");
                tblRules2.Text = "2. " + clsFuncs.PopulateMultilangual("Short working days have no break.");
                tblRules3.Text = "3. " + clsFuncs.PopulateMultilangual("Late arrival is counted as short time.");
                tblRules4.Text = "4. " + clsFuncs.PopulateMultilangual("Work after the scheduled end is counted as overtime.");
                _objSettingsTemplate[SelectedIdx].flexi_lunch = 0;
                _objSettingsTemplate[SelectedIdx].lunch = "0";
                _objSettingsTemplate[SelectedIdx].flexi_dinner = 0;
                _objSettingsTemplate[SelectedIdx].dinner = "0";
            }

            // Stored settings are copied into the controls. A zero or "0" value shows as a blank
            // text box or combo item 0. With index 0, the values come from entry 0 of each array.
            txtFlexiBreak.Text = _objSettingsTemplate[SelectedIdx].flexi_lunch.ToString() != "0" ? _objSettingsTemplate[SelectedIdx].flexi_lunch.ToString() : "";
            cboDeductBreakW.SelectedIndex = _objSettingsTemplate[SelectedIdx].lunch != "0" ? 1 : 0;
            txtMinOT.Text = _objSettingsTemplate[SelectedIdx].min_ot != 0 ? _objSettingsTemplate[SelectedIdx].min_ot.ToString() : "";
            // The helper's text has its colons turned into dots and its leading zeros trimmed. For
            // example, "02:30" is shown as "2.30". Unlike the other boxes, a zero max_ot shows "0"
            // instead of blank.
            txtMaxOT.Text = _objSettingsTemplate[SelectedIdx].max_ot != 0 ? clsFuncs.Convert_ProperHourMinute(_objSettingsTemplate[SelectedIdx].max_ot).Replace(":", ".").TrimStart('0') : "0";
            txtDiffOT_Start.Text = _objSettingsTemplate[SelectedIdx].diff_ot_in != "" ? _objSettingsTemplate[SelectedIdx].diff_ot_in : "";
            txtDiffOT_End.Text = _objSettingsTemplate[SelectedIdx].diff_ot_out != "" ? _objSettingsTemplate[SelectedIdx].diff_ot_out : "";
            cboInTime.SelectedIndex = _objSettingsTemplate[SelectedIdx].early_hour != "0" ? 1 : 0;
            cboDeductShortOT.SelectedIndex = _objSettingsTemplate[SelectedIdx].deduct_short != "0" ? 1 : 0;
            cboDeductLunchHalfDay.SelectedIndex = _objSettingsTemplate[SelectedIdx].deduct_lunch != "0" ? 1 : 0;
            // Only the value 2 selects item 1. Every other otdonetowork value selects item 0.
            cboOTDoneToWork.SelectedIndex = _objTemplate[SelectedIdx].otdonetowork == 2 ? 1 : 0;
            cboInOut.SelectedIndex = _objTemplate[SelectedIdx].define_in_out != "0" ? 1 : 0;
            cboAddRemainingBreak.SelectedIndex = _objSettingsTemplate[SelectedIdx].auto_add_break != "0" ? 1 : 0;
            cboDeductBreak.SelectedIndex = _objSettingsTemplate[SelectedIdx].deduct_extra_break != "0" ? 1 : 0;
            cboIncludeBreak.SelectedIndex = _objSettingsTemplate[SelectedIdx].include_break.ToString() != "0" ? 1 : 0;
            txtDeductShortWork.Text = _objTemplate[SelectedIdx].in_grace != 0 ? _objTemplate[SelectedIdx].in_grace.ToString() : "";
            txtRoundWork.Text = _objTemplate[SelectedIdx].round_in_min != 0 ? _objTemplate[SelectedIdx].round_in_min.ToString() : "";
            // A zero round_in gives -1, which leaves the combo with no selection. Any other value
            // is used directly as the item index.
            cboRoundWork.SelectedIndex = _objTemplate[SelectedIdx].round_in != 0 ? _objTemplate[SelectedIdx].round_in : -1;

            // The OT and Done column headers depend on the OT-done choice. Item 0 builds them with
            // the blue image helper. Otherwise they use the plain header template.
            if (cboOTDoneToWork.SelectedIndex == 0)
            {
                grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual("OT"), Colors.Blue);
                grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual("Done"), Colors.Blue);
            }
            else
            {
                grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("OT"));
                grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Done"));
            }
		}
    }
}
