/*
 * Reacts to edits on a schedule panel. Two buttons find the most common value in a column of
 * gridControl1's table and put it into the first-round or last-round text box, along with a window
 * from one hour before to one hour after it. The Ext handlers switch a group of overtime-related
 * controls and four column headers between an enabled state with black headers and a disabled
 * state with blue headers. Grid handlers copy an edited value into later rows when autofill is on,
 * and keep chkBreak in step with gridControl2's contents. Most handlers do nothing unless
 * isEditState is set.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : UserControl
    {

        /// <summary>
        /// Picks the time used by the most rows and writes it plus a window of one hour either
        /// side. For example, if three rows hold "08:00" and one holds "09:00", "08:00" is chosen,
        /// and the From and To boxes get 07:00 and 09:00 in the configured format.
        /// </summary>
        private void btnFillInFirstRound_Click(object sender, RoutedEventArgs e)
        {
            // Nothing runs unless the isEditState flag is set; the same guard applies to the other
            // fill handlers.
            if (!isEditState) return;
        try
            {
                // If ItemsSource is not a DataTable, dt is null and AsEnumerable throws, so the
                // catch below logs the exception and no text box changes.
                using (var dt = gridControl1.ItemsSource as DataTable)
                {
                // Empty values are filtered out before grouping. A null cell makes the ToString
                // call throw, which also ends in the catch. LINQ's orderby is stable, so groups
                // with equal counts stay in the order their first row appears.
                var ret = from a in dt.AsEnumerable()
                          where a.Field<string>(global::Language.Find(3727)).ToString() != string.Empty
                          group a by a.Field<string>(global::Language.Find(3727))
                              into g
                          orderby g.Count() descending
                          select new
                          {
                              sche_in = g.Key
                          };

                // Because of the break, only the first non-null key is used. The loop exists just
                // to reach the top group.
                foreach (var itm in ret)
                    if (itm.sche_in != null)
                    {
                        // The same parsed time is shifted back and forward by one hour to bound
                        // the round. dateIn feeds the From box and dateOut the To box.
                        DateTime dateIn = clsCommon.ToDateTime(itm.sche_in).AddHours(-1);
                        DateTime dateOut = clsCommon.ToDateTime(itm.sche_in).AddHours(1);
                        // The text boxes are filled even if they already hold values, so an
                        // earlier entry is overwritten.
                        txtFirstRound.Text = itm.sche_in;
                        txtFirstRound.Focus();
                        txtFirstRound.SelectAll();
                        // The format string is chosen by SystemSettings.TimeFormat: one Language
                        // key for 24-hour display and another otherwise. The From and To boxes
                        // each have their own pair of keys.
                        txtFirstRoundFrom.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsCommon.ToDateFormat(dateIn, global::Language.Find(3745)) : clsCommon.ToDateFormat(dateIn, global::Language.Find(3731));
                        txtFirstRoundFrom.SelectAll();
                        txtFirstRoundTo.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsCommon.ToDateFormat(dateOut, global::Language.Find(3779)) : clsCommon.ToDateFormat(dateOut, global::Language.Find(3765));
                        txtFirstRoundTo.SelectAll();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookup, parsing or formatting is logged here and is not
                // rethrown, so the click simply leaves the fields as they were.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, global::Language.Find(3827), global::Language.Find(3903), ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors the first-round handler, using a different grouping column and the last-round
        /// text boxes. The most common value becomes the last-round time, with its From and To set
        /// one hour before and one hour after.
        /// </summary>
        private void btnFillInLastRound_Click(object sender, RoutedEventArgs e)
        {
            if (!isEditState) return;
        try
            {
                using (var dt = gridControl1.ItemsSource as DataTable)
                {
                var ret = from a in dt.AsEnumerable()
                          where a.Field<string>(global::Language.Find(4027)).ToString() != string.Empty
                          group a by a.Field<string>(global::Language.Find(4027))
                              into g
                          orderby g.Count() descending
                          select new
                          {
                              sche_out = g.Key
                          };

                foreach (var itm in ret)
                    if (itm.sche_out != null)
                    {
                        DateTime dateIn = clsCommon.ToDateTime(itm.sche_out).AddHours(-1);
                        DateTime dateOut = clsCommon.ToDateTime(itm.sche_out).AddHours(1);
                        txtLastRound.Text = itm.sche_out;
                        txtLastRound.Focus();
                        txtLastRound.SelectAll();
                        txtLastRoundFrom.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsCommon.ToDateFormat(dateIn, global::Language.Find(4045)) : clsCommon.ToDateFormat(dateIn, global::Language.Find(4031));
                        txtLastRoundFrom.SelectAll();
                        txtLastRoundTo.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsCommon.ToDateFormat(dateOut, global::Language.Find(4079)) : clsCommon.ToDateFormat(dateOut, global::Language.Find(4065));
                        txtLastRoundTo.SelectAll();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, global::Language.Find(4109), global::Language.Find(4185), ex.ToString());
            }
        }

        /// <summary>
        /// Disables the OT-break and grace inputs and clears their values. Ext_Checked later puts
        /// back strFlexiOTBreakLoaded and isExcludeOTBreakLoaded, not what the user had typed, so
        /// any unsaved text in these fields is lost when this runs.
        /// </summary>
        private void Ext_UnChecked(object sender, RoutedEventArgs e)
        {
            chkExcludeOTBreak.IsChecked = false;
            // Each chained assignment sets all three properties of the control to false in a
            // single statement.
            chkExcludeOTBreak.IsEnabled = chkExcludeOTBreak.IsHitTestVisible = chkExcludeOTBreak.IsTabStop = false;
            txtFlexiOTBreak.IsEnabled = txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsTabStop = false;
            txtFlexiOTBreak.Text = string.Empty;
            txtGraceOT.IsEnabled = txtGraceOT.IsHitTestVisible = txtGraceOT.IsTabStop = false;
            txtGraceDone.IsEnabled = txtGraceDone.IsHitTestVisible = txtGraceDone.IsTabStop = false;
            // The four column headers are rebuilt in blue from MainWindow's stored names.
            // Ext_Checked rebuilds them in black from Language lookups.
            grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Blue);
            grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Blue);
            grcOTRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Blue);
            grcDoneRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Blue);
        }

        /// <summary>
        /// When autofill applies, copies a value typed into one of the first rows down into later
        /// rows. Only empty cells are filled, and only in rows whose marker column holds a given
        /// value.
        /// </summary>
        private void GridControl1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            int rowIndex;
            string rowData;
            if (!isEditState) return;
            // IsChecked is a nullable bool, so an indeterminate (null) checkbox passes this test
            // and autofill still runs.
            if (chkAutofill.IsChecked == false) return;
            rowIndex = e.RowHandle;
            // Only row handles 0 through 5 are sources. Negative handles, such as the new-item
            // row, and rows from 6 on are ignored.
            if (rowIndex < 0) return;
            if ((rowIndex >= 6)) return;
            rowData = gridControl1.GetCellValue(rowIndex, e.Column.FieldName).ToString();
            if (rowData == string.Empty) return;
            try
            {
                string val = gridControl1.GetCellValue(rowIndex, global::Language.Find(4353)).ToString();
                // Copying happens only when the edited row's marker column equals one particular
                // value. Otherwise the edit stays in its own row.
                if (val == global::Language.Find(4371))
                {
                    // BeginDataUpdate and EndDataUpdate group the SetCellValue calls into a single
                    // grid refresh.
                    gridControl1.BeginDataUpdate();
                    // Targets run from the row after the edited one through handle 6. For example,
                    // an edit in row 2 may fill rows 3 to 6, and a row's existing non-empty value
                    // is never overwritten.
                    for (int i = rowIndex + 1; i <= 6; i++)
                    {
                        if (gridControl1.GetCellValue(i, global::Language.Find(4377)).ToString() == global::Language.Find(4395))
                        {
                            if (gridControl1.GetCellValue(i, e.Column.FieldName).ToString() == string.Empty)
                            {
                                gridControl1.SetCellValue(i, e.Column.FieldName, rowData);
                            }
                        }
                    }
                    gridControl1.EndDataUpdate();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, global::Language.Find(4401), global::Language.Find(4475), ex.ToString());
            }
        }

        /// <summary>
        /// Enables the same controls that Ext_UnChecked disables. It reloads the OT-break text and
        /// the exclude flag from the values kept when the schedule was loaded, and redraws the four
        /// headers in black with text from Language lookups.
        /// </summary>
        private void Ext_Checked(object sender, RoutedEventArgs e)
        {

            chkExcludeOTBreak.IsTabStop = chkExcludeOTBreak.IsHitTestVisible = chkExcludeOTBreak.IsEnabled = true;
            txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsEnabled = true;
            txtFlexiOTBreak.Text = strFlexiOTBreakLoaded;
            chkExcludeOTBreak.IsChecked = isExcludeOTBreakLoaded;
            txtGraceOT.IsTabStop = txtGraceOT.IsHitTestVisible = txtGraceOT.IsEnabled = true;
            txtGraceDone.IsTabStop = txtGraceDone.IsHitTestVisible = txtGraceDone.IsEnabled = true;
            grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual(global::Language.Find(4501)), System.Windows.Media.Colors.Black);
            grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual(global::Language.Find(4519)), System.Windows.Media.Colors.Black);
            grcOTRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual(global::Language.Find(4537)), System.Windows.Media.Colors.Black);
            grcDoneRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(clsFuncs.PopulateMultilangual(global::Language.Find(4555)), System.Windows.Media.Colors.Black);

        }

        /// <summary>
        /// Runs when one of six combo boxes changes in edit mode; it does nothing while MainWindow
        /// reports a server configuration change. The sender's Name selects which range column and
        /// chkIO checkbox are affected, and a name matching none of the branches leaves everything
        /// unchanged.
        /// </summary>
        private void chkIOCheck_Check(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (isEditState)
            {
                var edit = sender as ComboBoxEdit;
                // For any value other than the one compared here, the matching range column is
                // refreshed through GridRange_Update, locked against editing, and its checkbox is
                // unchecked and made unreachable by mouse and Tab.
                if (edit.EditValue.ToString() != global::Language.Find(5963))
                {
                    string name = edit.Name;
                    if (name == global::Language.Find(6383))
                    {
                        GridRange_Update(global::Language.Find(6407));
                        grcInRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOIn.IsChecked = chkIOIn.IsHitTestVisible = chkIOIn.IsTabStop = false;
                    }
                    else if (name == global::Language.Find(6713))
                    {
                        GridRange_Update(global::Language.Find(6737));
                        grcBreakRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOBreak.IsChecked = chkIOBreak.IsHitTestVisible = chkIOBreak.IsTabStop = false;
                    }
                    else if (name == global::Language.Find(8219))
                    {
                        GridRange_Update(global::Language.Find(8243));
                        grcResumeRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOResume.IsChecked = chkIOResume.IsHitTestVisible = chkIOResume.IsTabStop = false;
                    }
                    else if (name == global::Language.Find(8601))
                    {
                        GridRange_Update(global::Language.Find(8625));
                        grcOutRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOOut.IsChecked = chkIOOut.IsHitTestVisible = chkIOOut.IsTabStop = false;
                    }
                    else if (name == global::Language.Find(8927))
                    {
                        GridRange_Update(global::Language.Find(8951));
                        grcOTRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOOT.IsChecked = chkIOOT.IsHitTestVisible = chkIOOT.IsTabStop = false;
                    }
                    else if (name == global::Language.Find(9175))
                    {
                        GridRange_Update(global::Language.Find(9199));
                        grcDoneRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIODone.IsChecked = chkIODone.IsHitTestVisible = chkIODone.IsTabStop = false;
                    }
                }
                else
                {
                    // When the combo holds the compared value, the range column becomes editable
                    // and the checkbox becomes reachable again. IsChecked is not restored, so the
                    // user must tick it again.
                    string name = edit.Name;
                    if (name == global::Language.Find(7405))
                    {
                        grcInRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOIn.IsTabStop = chkIOIn.IsHitTestVisible = true;
                    }
                    else if (name == global::Language.Find(7611))
                    {
                        grcBreakRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOBreak.IsTabStop = chkIOBreak.IsHitTestVisible = true;
                    }
                    else if (name == global::Language.Find(7803))
                    {
                        grcResumeRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOResume.IsTabStop = chkIOResume.IsHitTestVisible = true;
                    }
                    else if (name == global::Language.Find(7981))
                    {
                        grcOutRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOOut.IsTabStop = chkIOOut.IsHitTestVisible = true;
                    }
                    else if (name == global::Language.Find(8149))
                    {
                        grcOTRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOOT.IsTabStop = chkIOOT.IsHitTestVisible = true;
                    }
                    else if (name == global::Language.Find(8513))
                    {
                        grcDoneRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIODone.IsTabStop = chkIODone.IsHitTestVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps chkBreak in step with gridControl2. It is checked when at least one data row has a
        /// non-empty value in the inspected column, and unchecked when none does.
        /// </summary>
        private void gridControl2_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            bool checker = false;
            try
            {
                // Only edits to columns whose field name contains the looked-up text trigger the
                // scan. Edits to other columns leave chkBreak alone.
                if (e.Column.FieldName.Contains(global::Language.Find(4571)))
                {
                    // The loop walks visible indexes and turns each into a row handle, skipping
                    // group rows, so filtered-out rows are not considered. It stops at the first
                    // non-empty value.
                    for (int i = 0; i <= gridControl2.VisibleRowCount - 1; i++)
                    {
                        int rowHandle = gridControl2.GetRowHandleByVisibleIndex(i);
                        if (!gridControl2.IsGroupRowHandle(rowHandle))
                        {
                            if (gridControl2.GetCellValue(rowHandle, global::Language.Find(4605)).ToString() != "")
                            {
                                this.chkBreak.IsChecked = true;
                                checker = true;
                                break;
                            }
                        }
                    }
                    // If the scan throws before this line, the empty catch leaves chkBreak in its
                    // previous state.
                    if (!checker) chkBreak.IsChecked = false;
                }
            }
            catch {}
        }
    }
}
