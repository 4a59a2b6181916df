/*
 * Code-behind input handlers for a weekly schedule editing panel. They set time masks for the
 * differential OT boxes, handle focus and key input on text edits, and copy a grid row's six time
 * columns from the row above. Combo handlers enable or dim dependent options and restyle the OT
 * and Done column headers. The copy-from selector uses one index into _objScheWeekday, _objSche
 * and _objScheSettings to rebind gridControl1 and fill every settings control. Each handler that
 * has a try block logs errors to the error log and swallows them.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Docking;
using AppLib.lib;
using clsFuncs = AppLib.lib.clsFuncs;
using AppLib.model;
using AppLib.IngressLib;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Settings;
using System.Data.SqlClient;

using AppLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheExpandWeekly.xaml
    /// </summary>
    public partial class pnlScheExpandWeekly : UserControl
    {
        #region Set proper format

        /// <summary>
        /// Picks one of two pairs of mask identifiers for the differential OT start and end boxes,
        /// depending on whether the system uses the 12-hour time format.
        /// </summary>
        private void SetProperTimeFormat()
        {
            try
            {
                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    TreeViewHelpers.ControlInvoker.SetTimeTextEditMask(this.txtDiffOT_Start, "DIB093");
                    TreeViewHelpers.ControlInvoker.SetTimeTextEditMask(this.txtDiffOT_End, "DIB094");
                }
                else
                {
                    TreeViewHelpers.ControlInvoker.SetTimeTextEditMask(this.txtDiffOT_Start, "DIB111");
                    TreeViewHelpers.ControlInvoker.SetTimeTextEditMask(this.txtDiffOT_End, "DIB112");
                }
            }
            catch (Exception ex)
            {
                // Logging and swallowing the error leaves both boxes with whatever mask they
                // already had.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.expand.weekly.xaml.cs", "SetProperTimeFormat", ex.ToString());
            }
        }

        #endregion

        #region GotFocus_SelectAll

        /// <summary>
        /// Selects the whole text on focus so that typing replaces it. The sender is cast with
        /// "as", so a non-TextEdit sender reaches TextEditSelectAll as null.
        /// </summary>
        private void GotFocus_SelectAll(object target, RoutedEventArgs e)
        {
            TextEdit sender = target as TextEdit;
            clsFuncs.TextEditSelectAll(sender);
        }

        /// <summary>
        /// Shows the "__:__" hour and minute placeholder while the box has focus.
        /// </summary>
        private void GotFocus_HourForm(object target, RoutedEventArgs e)
        {
            TextEdit txtBox = target as TextEdit;
            MaskManager.ShowMask(txtBox, "__:__");
        }

        private void PreviewKeyDownCheckTimePeriod(object target, KeyEventArgs e)
        {
            // In 24-hour mode the key is not forwarded and goes through unchanged; only 12-hour
            // mode needs the period keys handled.
            if (SystemSettings.TimeFormat != DateTimeFormat_TimeFormat.Hour12)
                return;

            TreeViewHelpers.ControlInvoker.HandleTimeInputKey(e.Key.ToString(), target);
        }

        private void PreviewKeDownCheckInput(object target, KeyEventArgs e)
        {
            // Every key name is forwarded, whatever the time format.
            TreeViewHelpers.ControlInvoker.HandleKeyInput(target, e.Key.ToString());
        }

        #endregion

        #region gridControl1_KeyDown

        /// <summary>
        /// Copies in, break, resume, out, OT and done from the day above into the row that raised
        /// the event, on whichever grid the selected tab shows.
        /// </summary>
        private void gridControl1_KeyDown(object target, RoutedEventArgs e)
        {
            int rowHandle = this.tableView1.GetRowHandleByTreeElement((DependencyObject)target);

            // A negative handle means the element is not inside a data row, so there is nothing to
            // copy into.
            if (rowHandle < 0)
                return;

            string in_r = string.Empty;
            string break_r = string.Empty;
            string resume_r = string.Empty;
            string out_r = string.Empty;
            string ot_r = string.Empty;
            string done_r = string.Empty;

            int rowHandleTopDay = 0;

            try
            {
                // Source row is the previous row; the first row wraps to row 6. Example: rowHandle
                // 0 gives -1, then 6; rowHandle 3 copies from row 2.
                rowHandleTopDay = rowHandle - 1;
                rowHandleTopDay = rowHandleTopDay < 0 ? 6 : rowHandleTopDay;

                // Tab index 0 edits gridControl1; any other tab edits gridControl2. The two
                // branches do the same steps.
                if (this.dXTabControl1.SelectedIndex == 0)
                {
                    // All six source values are read before any target cell is written.
                    in_r = this.gridControl1.GetCellValue(rowHandleTopDay, "in_r").ToString();
                    break_r = this.gridControl1.GetCellValue(rowHandleTopDay, "break_r").ToString();
                    resume_r = this.gridControl1.GetCellValue(rowHandleTopDay, "resume_r").ToString();
                    out_r = this.gridControl1.GetCellValue(rowHandleTopDay, "out_r").ToString();
                    ot_r = this.gridControl1.GetCellValue(rowHandleTopDay, "ot_r").ToString();
                    done_r = this.gridControl1.GetCellValue(rowHandleTopDay, "done_r").ToString();
                    // The six writes are wrapped in BeginDataUpdate and EndDataUpdate so the grid
                    // refreshes once instead of once per cell.
                    this.gridControl1.BeginDataUpdate();

                    this.gridControl1.SetCellValue(rowHandle, "in_r", in_r);
                    this.gridControl1.SetCellValue(rowHandle, "break_r", break_r);
                    this.gridControl1.SetCellValue(rowHandle, "resume_r", resume_r);
                    this.gridControl1.SetCellValue(rowHandle, "out_r", out_r);
                    this.gridControl1.SetCellValue(rowHandle, "ot_r", ot_r);
                    this.gridControl1.SetCellValue(rowHandle, "done_r", done_r);

                    this.gridControl1.EndDataUpdate();
                }
                else
                {
                    in_r = this.gridControl2.GetCellValue(rowHandleTopDay, "in_r").ToString();
                    break_r = this.gridControl2.GetCellValue(rowHandleTopDay, "break_r").ToString();
                    resume_r = this.gridControl2.GetCellValue(rowHandleTopDay, "resume_r").ToString();
                    out_r = this.gridControl2.GetCellValue(rowHandleTopDay, "out_r").ToString();
                    ot_r = this.gridControl2.GetCellValue(rowHandleTopDay, "ot_r").ToString();
                    done_r = this.gridControl2.GetCellValue(rowHandleTopDay, "done_r").ToString();

                    this.gridControl2.BeginDataUpdate();

                    this.gridControl2.SetCellValue(rowHandle, "in_r", in_r);
                    this.gridControl2.SetCellValue(rowHandle, "break_r", break_r);
                    this.gridControl2.SetCellValue(rowHandle, "resume_r", resume_r);
                    this.gridControl2.SetCellValue(rowHandle, "out_r", out_r);
                    this.gridControl2.SetCellValue(rowHandle, "ot_r", ot_r);
                    this.gridControl2.SetCellValue(rowHandle, "done_r", done_r);

                    this.gridControl2.EndDataUpdate();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under this method name, and the row keeps whatever had been
                // written before the failure.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.expand.weekly.xaml.cs", "gridControl1_KeyDown", ex.ToString());
            }
        }

        #endregion

        #region EditValueChanged

        /// <summary>
        /// Index 0 enables the include-break combo at full opacity. Any other index disables it,
        /// dims its label to half opacity and forces include-break to index 1.
        /// </summary>
        private void cboAddRemainingBreak_EditValueChanged(object target, EditValueChangedEventArgs e)
        {
            if (cboAddRemainingBreak.SelectedIndex == 0)
            {
                cboIncludeBreak.IsEnabled = true;
                tblIncludeBreak.Opacity = 1.0;
            }
            else
            {
                cboIncludeBreak.IsEnabled = false;
                tblIncludeBreak.Opacity = .50;
                cboIncludeBreak.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Index 0 gives the OT and Done columns blue image headers; any other index gives them
        /// plain text headers.
        /// </summary>
        private void cboOTDoneToWork_EditValueChanged(object target, EditValueChangedEventArgs e)
        {
            if (cboOTDoneToWork.SelectedIndex == 0)
            {
                grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual("XML479"), Colors.Blue);
                grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual("XML480"), Colors.Blue);
            }
            else
            {
                grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("XML479"));
                grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("XML480"));
            }
        }

        /// <summary>
        /// Loads the schedule chosen in the copy-from combo into the grid and all settings fields.
        /// </summary>
        private void cboCopyFrom_EditValueChanged(object target, EditValueChangedEventArgs e)
        {
            try
            {
                // Clears the replaced flag and hides the second tab before loading.
                bReplaced = false;
                dXTabControl1.HideTabItem(dXTabItem2, true);

                // The same index is used in all three arrays, so their entries must line up by
                // position.
                int index = cboCopyFrom.SelectedIndex;

                // Adds an empty-string "autobreak" text column when the table lacks one, so the
                // grid's autobreak column has a field to bind to.
                if(!_objScheWeekday[index].dt.Columns.Contains("autobreak"))
                {
                    DataColumn dc = new DataColumn();
                    dc.DataType = typeof(string);
                    dc.ColumnName = "autobreak";
                    dc.DefaultValue = "";

                    _objScheWeekday[index].dt.Columns.Add(dc);
                }

                // Index 0 runs autoMatch unless skipAutoMatch is set, then resets replace-latest
                // to 0. The grid is not rebound in this branch.
                if(cboCopyFrom.SelectedIndex == 0)
                {
                    if (!skipAutoMatch)
                    {
                        autoMatch();
                    }
                    cboReplaceLatest.SelectedIndex = 0;
                }
                else
                {
                    // For other indexes, replace-latest becomes 1 only when all six stored times
                    // are non-empty. If any one is empty it stays 0.
                    cboUseTemplate.SelectedIndex = 0;
                    if (_objSche[index].in_r != "" && _objSche[index].break_r != "" && _objSche[index].resume_r != "" && _objSche[index].out_r != "" && _objSche[index].ot_r != "" && _objSche[index].done_r != "")
                        cboReplaceLatest.SelectedIndex = 1;
                    else
                        cboReplaceLatest.SelectedIndex = 0;

                    // Rebinds the grid to the selected table, then reassigns the autobreak column
                    // editor's items to autoBreakItems.
                    gridControl1.ItemsSource = _objScheWeekday[index].dt;
                    ((ComboBoxEditSettings)gridControl1.Columns["autobreak"].EditSettings).ItemsSource = autoBreakItems;
                }

                // Zero flexi break and zero minimum OT show as empty boxes rather than "0".
                txtFlexiBreak.Text = _objScheSettings[index].flexi_lunch.ToString() == "0" ? "" : _objScheSettings[index].flexi_lunch.ToString();
                cboDeductBreakW.SelectedIndex = _objScheSettings[index].lunch == "1" ? 0 : 1;
                txtMinOT.Text = _objScheSettings[index].min_ot == 0 ? "" : _objScheSettings[index].min_ot.ToString();

                // In 12-hour mode the formatted max OT is converted to 24-hour text before
                // display.
                string maxOT = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.ConvertAMPMTo2400(clsFuncs.Convert_ProperHourMinute(_objScheSettings[index].max_ot)) : clsFuncs.Convert_ProperHourMinute(_objScheSettings[index].max_ot);
                // Zero shows "00:00". Otherwise the colon and leading zeros are stripped: "01:30"
                // gives "0130" and then "130". Decimal format shows that text, and other formats
                // pass it to ConvertHMToHH.
                txtMaxOT.Text = _objScheSettings[index].max_ot == 0 ? "00:00" : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? maxOT.Replace(":", "").TrimStart(new char[] { '0' }) : clsFuncs.ConvertHMToHH(maxOT.Replace(":", "").TrimStart(new char[] { '0' }));

                txtDiffOT_Start.Text = _objScheSettings[index].diff_ot_in != "" ? _objScheSettings[index].diff_ot_in : "";
                txtDiffOT_End.Text = _objScheSettings[index].diff_ot_out != "" ? _objScheSettings[index].diff_ot_out : "";
                // A stored flag of "1" selects index 0 and any other value selects index 1, here
                // and in the next two lines.
                cboInTime.SelectedIndex = _objScheSettings[index].early_hour == "1" ? 0 : 1;
                cboDeductShortOT.SelectedIndex = _objScheSettings[index].deduct_short == "1" ? 0 : 1;
                cboDeductLunchHalfDay.SelectedIndex = _objScheSettings[index].deduct_lunch == "1" ? 0 : 1;

                // otdonetowork equal to 2 selects index 1; every other value selects index 0.
                cboOTDoneToWork.SelectedIndex = _objSche[index].otdonetowork == 2 ? 1 : 0;
                // define_in_out equal to "F" selects index 0; any other value selects index 1.
                cboInOut.SelectedIndex = _objSche[index].define_in_out != "F" ? 1 : 0;
                cboAddRemainingBreak.SelectedIndex = _objScheSettings[index].auto_add_break == "1" ? 0 : 1;
                cboDeductBreak.SelectedIndex = _objScheSettings[index].deduct_extra_break == "1" ? 0 : 1;
                // The mapping here is reversed: include_break "0" selects index 0 and anything
                // else selects index 1.
                cboIncludeBreak.SelectedIndex = _objScheSettings[index].include_break.ToString() == "0" ? 0 : 1;
                // Zero grace and zero rounding minutes show as empty boxes.
                txtDeductShortWork.Text = _objSche[index].in_grace == 0 ? "" : _objSche[index].in_grace.ToString();
                txtRoundWork.Text = _objSche[index].round_in_min == 0 ? "" : _objSche[index].round_in_min.ToString();
                // round_in 0 leaves the rounding combo with no selection (-1). Other values are
                // used directly as the item index.
                cboRoundWork.SelectedIndex = _objSche[index].round_in == 0 ? -1 : _objSche[index].round_in;

                // Headers are set again here, so they match the loaded OT setting whether or not
                // the assignment above raised the combo's own handler.
                if (cboOTDoneToWork.SelectedIndex == 0)
                {
                    grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual("XML479"), Colors.Blue);
                    grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual("XML480"), Colors.Blue);
                }
                else
                {
                    grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("XML479"));
                    grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("XML480"));
                }
            }
            catch (Exception ex)
            {
                // Logged under the name CopyFrom_EditChanged. Fields after the failing step keep
                // their earlier values.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.expand.weekly.xaml.cs", "CopyFrom_EditChanged", ex.ToString());
            }
        }

        #endregion
    } // end of the class
}
