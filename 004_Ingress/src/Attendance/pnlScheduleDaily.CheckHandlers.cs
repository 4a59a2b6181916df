/*
 * These handlers keep the daily schedule panel's dependent controls in step with its check boxes,
 * combo boxes and grid data. Several return early unless isEditState is true, so outside edit mode
 * they leave the controls as they are. The OT-break pair disables and clears fields, then restores
 * them from strFlexiOTBreakLoaded and isExcludeOTBreakLoaded. A cell change in the daily grid sets
 * chkBreak from gridControl2's lunch column, and the chkBreak handlers then lock or unlock the
 * break options. The double-ignore pair shows or hides a label and box chosen by the sender's name
 * suffix.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using DevExpress.XtraCharts;
using DevExpress.Xpf.Charts;
using System.Windows.Threading;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleDaily.xaml
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// Fills the last-round fields from the most common grid Name that contains
        /// "DailyData_Intime", plus a window of one hour on each side. For example, if the text
        /// parses as 18:00, From shows 17:00 and To 19:00.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This does nothing unless isEditState is true.
            if (!isEditState)
                return;

            try
            {
                // Any exception thrown in this block ends in the catch below and is only logged.
                using (DataTable dt = gridControl1.ItemsSource as DataTable)
                {
                    // The groups are sorted by row count, most first, so the loop sees the most
                    // frequent Name first. OrderByDescending keeps the table order for names with
                    // equal counts. The round time is the key's text from index 33 on.
                    var wData = dt.AsEnumerable()
                              .Where(r => r.Field<string>("Name").Contains("DailyData_Intime"))
                              .GroupBy(r => r.Field<string>("Name"))
                              .OrderByDescending(r => r.Count())
                              .Select(s => new
                                  {
                                      sche_out = s.Key.Substring(33)
                                  });

                    // The break at the end means at most one item is written to the fields.
                    foreach (var item in wData)
                    {

                        if (item.sche_out != null)
                        {
                            // Both ends are taken from the same parsed time, so the window is
                            // always two hours wide.
                            DateTime dtFrom = AppLib.lib.clsCommon.ToDateTime(item.sche_out).AddHours(-1);
                            DateTime dtTo = AppLib.lib.clsCommon.ToDateTime(item.sche_out).AddHours(1);


                            // Focus and SelectAll leave the round text selected, so typing
                            // replaces it.
                            txtLastRound.Text = item.sche_out;
                            txtLastRound.Focus();
                            txtLastRound.SelectAll();

                            // The pattern follows the system time setting: "H:mm" gives 17:00,
                            // while "h:mmtt" gives 5:00PM with no space.
                            txtLastRoundFrom.Text = AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24 ? AppLib.lib.clsCommon.ToDateFormat(dtFrom, "H:mm") : AppLib.lib.clsCommon.ToDateFormat(dtFrom, "h:mmtt");
                            txtLastRoundFrom.SelectAll();

                            txtLastRoundTo.Text = AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24 ? AppLib.lib.clsCommon.ToDateFormat(dtTo, "H:mm") : AppLib.lib.clsCommon.ToDateFormat(dtTo, "h:mmtt");
                            txtLastRoundTo.SelectAll();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the panel still loads, with the fields unchanged or only
                // partly filled.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Att Daily Duration for Early OT", "", ex.ToString());
            }
        }

        /// <summary>
        /// Turns off the OT-break options: it disables and unchecks chkExcludeOTBreak, empties the
        /// flexi break text, and disables both grace fields. It also switches the OT and Done
        /// headers of both grids to blue image templates.
        /// </summary>
        private void chkExcludeOTBreak_Unchecked(object sender, RoutedEventArgs e)
        {
            // One chained assignment sets all three flags to false.
            chkExcludeOTBreak.IsTabStop = chkExcludeOTBreak.IsHitTestVisible = chkExcludeOTBreak.IsEnabled = false;
            chkExcludeOTBreak.IsChecked = false;

            txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsEnabled = false;
            // The break text is emptied so a disabled field keeps no old value. The Checked
            // handler restores it from strFlexiOTBreakLoaded.
            txtFlexiOTBreak.Text = string.Empty;

            txtGraceOT.IsTabStop = txtGraceOT.IsHitTestVisible = txtGraceOT.IsEnabled = false;
            txtGraceDone.IsTabStop = txtGraceDone.IsHitTestVisible = txtGraceDone.IsEnabled = false;

            // The Checked handler sets Header text on these same four columns.
            grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Blue);
            grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Blue);

            grcOTRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, System.Windows.Media.Colors.Blue);
            grcDoneRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, System.Windows.Media.Colors.Blue);
        }

        /// <summary>
        /// Turns the OT-break options back on and reloads their values from the fields saved at
        /// load, instead of keeping whatever was typed before.
        /// </summary>
        private void chkExcludeOTBreak_Checked(object sender, RoutedEventArgs e)
        {
            chkExcludeOTBreak.IsTabStop = chkExcludeOTBreak.IsHitTestVisible = chkExcludeOTBreak.IsEnabled = true;

            txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsEnabled = true;
            txtFlexiOTBreak.Text = strFlexiOTBreakLoaded;
            // The check state is restored from isExcludeOTBreakLoaded, not left as it was.
            chkExcludeOTBreak.IsChecked = isExcludeOTBreakLoaded;

            txtGraceOT.IsTabStop = txtGraceOT.IsHitTestVisible = txtGraceOT.IsEnabled = true;
            txtGraceDone.IsTabStop = txtGraceDone.IsHitTestVisible = txtGraceDone.IsEnabled = true;

            // The headers get the multilingual text for "OT" and "Done".
            grcOT.Header = AppLib.lib.clsFuncs.PopulateMultilangual("OT");
            grcDone.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Done");

            grcOTRange.Header = AppLib.lib.clsFuncs.PopulateMultilangual("OT");
            grcDoneRange.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Done");
        }

        /// <summary>
        /// One handler serves six combo boxes and uses the sender's Name to pick which range column
        /// and IO check box it acts on. A name outside these six cases changes nothing.
        /// </summary>
        private void chkTiming_CheckedChanged(object sender, EditValueChangedEventArgs e)
        {
            // This ignores changes made while the server configuration is being applied, and
            // changes made while isEditState is false.
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (!isEditState)
                return;

            // Any value other than "Don't Care" locks the matching range column. It also unchecks
            // the matching IO box and locks it against mouse and keyboard.
            if (((ComboBoxEdit)sender).EditValue.ToString() != "Don't Care")
            {
                switch (((ComboBoxEdit)sender).Name)
                {
                    case "chkIN":
                        // ClearRangeColumn is called with an empty string in every case of this
                        // branch.
                        ClearRangeColumn("");
                        grcInRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        // IsChecked is set false here, so a locked IO box never stays ticked.
                        chkIOIn.IsChecked = chkIOIn.IsHitTestVisible = chkIOIn.IsTabStop = false;
                        break;
                    case "chkBreakOut":
                        ClearRangeColumn("");
                        grcBreakRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOBreak.IsChecked = chkIOBreak.IsHitTestVisible = chkIOBreak.IsTabStop = false;
                        break;
                    case "chkBreakIn":
                        ClearRangeColumn("");
                        grcResumeRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOResume.IsChecked = chkIOResume.IsHitTestVisible = chkIOResume.IsTabStop = false;
                        break;
                    case "chkOut":
                        ClearRangeColumn("");
                        grcOutRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOOut.IsChecked = chkIOOut.IsHitTestVisible = chkIOOut.IsTabStop = false;
                        break;
                    case "chkOT":
                        ClearRangeColumn("");
                        grcOTRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIOOT.IsChecked = chkIOOT.IsHitTestVisible = chkIOOT.IsTabStop = false;
                        break;
                    case "chkDone":
                        ClearRangeColumn("");
                        grcDoneRange.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        chkIODone.IsChecked = chkIODone.IsHitTestVisible = chkIODone.IsTabStop = false;
                        break;
                }
            }
            else
            {
                switch (((ComboBoxEdit)sender).Name)
                {
                    case "chkIN":
                        // Only editing and input are restored. The IO box stays unchecked until
                        // the user ticks it again.
                        grcInRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOIn.IsHitTestVisible = chkIOIn.IsTabStop = true;
                        break;
                    case "chkBreakOut":
                        grcBreakRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOBreak.IsHitTestVisible = chkIOBreak.IsTabStop = true;
                        break;
                    case "chkBreakIn":
                        grcResumeRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOResume.IsHitTestVisible = chkIOResume.IsTabStop = true;
                        break;
                    case "chkOut":
                        grcOutRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOOut.IsHitTestVisible = chkIOOut.IsTabStop = true;
                        break;
                    case "chkOT":
                        grcOTRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIOOT.IsHitTestVisible = chkIOOT.IsTabStop = true;
                        break;
                    case "chkDone":
                        grcDoneRange.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        chkIODone.IsHitTestVisible = chkIODone.IsTabStop = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Acts only on columns whose FieldName contains "DailyData_Intime". It ticks chkBreak if
        /// any data row in gridControl2 has lunch-in text, and clears it otherwise. Any exception,
        /// such as a null cell value, is swallowed and leaves chkBreak as it was.
        /// </summary>
        private void GridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            bool flag = false;
            try
            {
                if (e.Column.FieldName.Contains("DailyData_Intime"))
                {
                    // If there are no visible rows, flag stays false and chkBreak is cleared
                    // below.
                    for (int i = 0; i <= gridControl2.VisibleRowCount - 1; i++)
                    {
                        int rowHandle = gridControl2.GetRowHandleByVisibleIndex(i);
                        // Group rows hold no cell data and are skipped.
                        if (!gridControl2.IsGroupRowHandle(rowHandle))
                        {
                            string s = gridControl2.GetCellValue(rowHandle, "DailyData_LunchIn").ToString();
                            if (s != "")
                            {
                                // A disabled chkBreak is forced unchecked even when lunch data
                                // exists.
                                if (chkBreak.IsEnabled == true)
                                    chkBreak.IsChecked = true;
                                else
                                    chkBreak.IsChecked = false;

                                flag = true;
                                break;
                            }
                        }
                    }
                    // Reached with flag false only when no data row had lunch-in text.
                    if (!flag)
                        chkBreak.IsChecked = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// In edit state, makes the include-break and auto-deduct options reachable again and shows
        /// the auto-deduct box and its label at full opacity.
        /// </summary>
        private void chkBreak_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isEditState)
                    return;

                chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = true;
                chkDeductBreakAuto.IsTabStop = chkDeductBreakAuto.IsHitTestVisible = true;

                tblDeductBreakAuto.Opacity = chkDeductBreakAuto.Opacity = 1;
            }
            catch (Exception ee)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance Checked, in  PnlSceduleDaily", "", ee.ToString());
            }
        }

        /// <summary>
        /// The reverse of chkBreak_Checked. It works only in edit state and also dims the
        /// auto-deduct box and its label to half opacity.
        /// </summary>
        private void chkBreak_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isEditState)
                    return;

                // Both options are cleared before they are locked, so no dependent option stays
                // ticked while the break is off.
                chkIncludeBreak.IsChecked = false;
                chkDeductBreakAuto.IsChecked = false;

                chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = false;
                chkDeductBreakAuto.IsTabStop = chkDeductBreakAuto.IsHitTestVisible = false;


                tblDeductBreakAuto.Opacity = chkDeductBreakAuto.Opacity = 0.5;
            }
            catch (Exception ee)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance Checked, in  PnlSceduleDaily", "", ee.ToString());
            }       
        }

        /// <summary>
        /// Splits the sender's name on '_' and looks only at the second part. A name with no
        /// underscore shows the _R label and chkDoubleIgnore. "H" or "O" shows that pair, and any
        /// other suffix changes nothing. For example, "chkX_O" splits into "chkX" and "O".
        /// </summary>
        private void chkDoubleIgnore_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the sender is not a CheckEdit, chk is null and the empty catch ignores the
                // failure.
                CheckEdit chk = sender as CheckEdit;
                string[] wName = chk.Name.Split('_');
                if (wName.Length == 1)
                {
                    tblDoubleIgnore_R.Visibility = System.Windows.Visibility.Visible;
                    chkDoubleIgnore.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    if (wName[1] == "H")
                    {
                        tblDoubleIgnore_H.Visibility = System.Windows.Visibility.Visible;
                        chkDoubleIgnore_H.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (wName[1] == "O")
                    {
                        tblDoubleIgnore_O.Visibility = System.Windows.Visibility.Visible;
                        chkDoubleIgnore_O.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Hides the same pairs as chkDoubleIgnore_Checked and also unchecks the hidden box, so a
        /// hidden option does not stay on. Visibility.Hidden keeps the layout space, so the
        /// controls around it do not move.
        /// </summary>
        private void chkDoubleIgnore_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckEdit chk = sender as CheckEdit;
                string[] wName = chk.Name.Split('_');
                if (wName.Length == 1)
                {
                    tblDoubleIgnore_R.Visibility = System.Windows.Visibility.Hidden;
                    chkDoubleIgnore.Visibility = System.Windows.Visibility.Hidden;
                    chkDoubleIgnore.IsChecked = false;
                }
                else
                {
                    if (wName[1] == "H")
                    {
                        tblDoubleIgnore_H.Visibility = System.Windows.Visibility.Hidden;
                        chkDoubleIgnore_H.Visibility = System.Windows.Visibility.Hidden;
                        chkDoubleIgnore_H.IsChecked = false;
                    }
                    else if (wName[1] == "O")
                    {
                        tblDoubleIgnore_O.Visibility = System.Windows.Visibility.Hidden;
                        chkDoubleIgnore_O.Visibility = System.Windows.Visibility.Hidden;
                        chkDoubleIgnore_O.IsChecked = false;
                    }
                }
            }
            catch { }
        }
    }
}
