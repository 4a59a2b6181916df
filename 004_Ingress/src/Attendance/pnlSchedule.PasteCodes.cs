/*
 * Copies a day's schedule fields (DayName and Value1–Value5) from one row of gridControl1 to other
 * rows, treating the grid as a seven-row week indexed 0 to 6. One handler fills the rows between
 * the configured working-day start and end with the start day's values, wrapping past the end of
 * the week. Another copies the row above into the clicked row, wrapping from the first row to the
 * last. Both check isEditState first. Two mouse handlers show, hide and reset the "double ignore"
 * controls that match the hovered check box.
 */
using System;
using System.Data.OleDb;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Takes the start day's row as a template and copies its six fields into each later row up
        /// to the end day's row, wrapping around the week when the end comes before the start.
        /// </summary>
        private void btnPasteSameWeekCode_Click(object sender, RoutedEventArgs e)
        {
            if (!isEditState)
                return;

            string DayName = string.Empty;
            string DayValue1 = string.Empty;
            string DayValue2 = string.Empty;
            string DayValue3 = string.Empty;
            string DayValue4 = string.Empty;
            string DayValue5 = string.Empty;
            int StartRow = 0;
            int EndRow = 0;
            // FindRowByValue gives a negative handle when no row has that DayId, so both rows may
            // be missing.
            StartRow = this.gridControl1.FindRowByValue("DayId", AppLib.Data.Function.WorkDayStartID(SystemSettings.WorkingDay.ToString()));
            EndRow = this.gridControl1.FindRowByValue("DayId", AppLib.Data.Function.WorkDayEndID(SystemSettings.WorkingDay.ToString()));
            // Without a start row there is nothing to copy from. A missing end row is handled
            // below by the loop bounds.
            if (StartRow < 0)
                return;
            // All source values are read before any write, so filling later rows cannot change the
            // template.
            DayName = Convert.ToString(this.gridControl1.GetCellValue(StartRow, "DayName"));
            DayValue1 = Convert.ToString(this.gridControl1.GetCellValue(StartRow, "Value1"));
            DayValue2 = Convert.ToString(this.gridControl1.GetCellValue(StartRow, "Value2"));
            DayValue3 = Convert.ToString(this.gridControl1.GetCellValue(StartRow, "Value3"));
            DayValue4 = Convert.ToString(this.gridControl1.GetCellValue(StartRow, "Value4"));
            DayValue5 = Convert.ToString(this.gridControl1.GetCellValue(StartRow, "Value5"));

            int i = 0;
            int StartWeek = 0;
            // The copy begins on the row after the start row, e.g. StartRow 2 gives StartWeek 3. A
            // start row past 6 restarts at row 0.
            StartWeek = StartRow > 6 ? 0 : StartRow + 1;

            // Start 1 and end 4 gives a plain pass over rows 2, 3 and 4.
            if (StartRow < EndRow)
            {
                for (i = StartWeek; i <= EndRow; i++)
                {
                    // Each row gets its own BeginDataUpdate/EndDataUpdate pair, so the grid
                    // refreshes once per row and not once per cell.
                    this.gridControl1.BeginDataUpdate();
                    this.gridControl1.SetCellValue(i, "DayName", DayName);
                    this.gridControl1.SetCellValue(i, "Value1", DayValue1);
                    this.gridControl1.SetCellValue(i, "Value2", DayValue2);
                    this.gridControl1.SetCellValue(i, "Value3", DayValue3);
                    this.gridControl1.SetCellValue(i, "Value4", DayValue4);
                    this.gridControl1.SetCellValue(i, "Value5", DayValue5);
                    
                    this.gridControl1.EndDataUpdate();
                }
            }
            else
            {
                // Wrap case: first fill from StartWeek to the last row of the week.
                for (i = StartWeek; i <= 6; i++)
                {
                    this.gridControl1.BeginDataUpdate();
                    this.gridControl1.SetCellValue(i, "DayName", DayName);
                    this.gridControl1.SetCellValue(i, "Value1", DayValue1);
                    this.gridControl1.SetCellValue(i, "Value2", DayValue2);
                    this.gridControl1.SetCellValue(i, "Value3", DayValue3);
                    this.gridControl1.SetCellValue(i, "Value4", DayValue4);
                    this.gridControl1.SetCellValue(i, "Value5", DayValue5);
                    this.gridControl1.EndDataUpdate();
                }

                // StartWeek never exceeds 7, so this loop always leaves i at 7 and the second pass
                // always runs. For start 5 and end 2 the rows written are 6, 0, 1 and 2. An end of
                // -1 adds no rows.
                if (i == 7)
                {
                    // Second pass: continue from the first row of the week up to the end row.
                    for (i = 0; i <= EndRow; i++)
                    {
                        this.gridControl1.BeginDataUpdate();
                        this.gridControl1.SetCellValue(i, "DayName", DayName);
                        this.gridControl1.SetCellValue(i, "Value1", DayValue1);
                        this.gridControl1.SetCellValue(i, "Value2", DayValue2);
                        this.gridControl1.SetCellValue(i, "Value3", DayValue3);
                        this.gridControl1.SetCellValue(i, "Value4", DayValue4);
                        this.gridControl1.SetCellValue(i, "Value5", DayValue5);
                        this.gridControl1.EndDataUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the six fields of the row above into the row whose button was clicked. For the
        /// first row it copies from row 6.
        /// </summary>
        private void btnPrevDayScheduleCodes_Click(object sender, RoutedEventArgs e)
        {
            if (!isEditState)
                return;

            // Resolves the clicked button to its grid row through the visual tree. A negative
            // handle means the click was not inside a data row.
            int RowHandle = tableView1.GetRowHandleByTreeElement((DependencyObject)sender);
            if (RowHandle < 0)
                return;

            string DayName = string.Empty;
            string DayValue1 = string.Empty;
            string DayValue2 = string.Empty;
            string DayValue3 = string.Empty;
            string DayValue4 = string.Empty;
            string DayValue5 = string.Empty;
            int i = 0;


            try
            {
                i = RowHandle - 1;
                i = i < 0 ? 6 : i;

                // A null cell makes ToString throw here, before BeginDataUpdate, so the target row
                // stays unchanged and the error goes to the catch.
                DayName = this.gridControl1.GetCellValue(i, "DayName").ToString();
                DayValue1 = this.gridControl1.GetCellValue(i, "Value1").ToString();
                DayValue2 = this.gridControl1.GetCellValue(i, "Value2").ToString();
                DayValue3 = this.gridControl1.GetCellValue(i, "Value3").ToString();
                DayValue4 = this.gridControl1.GetCellValue(i, "Value4").ToString();
                DayValue5 = this.gridControl1.GetCellValue(i, "Value5").ToString();

                this.gridControl1.BeginDataUpdate();
                this.gridControl1.SetCellValue(RowHandle, "DayName", DayName);
                this.gridControl1.SetCellValue(RowHandle, "Value1", DayValue1);
                this.gridControl1.SetCellValue(RowHandle, "Value2", DayValue2);
                this.gridControl1.SetCellValue(RowHandle, "Value3", DayValue3);
                this.gridControl1.SetCellValue(RowHandle, "Value4", DayValue4);
                this.gridControl1.SetCellValue(RowHandle, "Value5", DayValue5);
                this.gridControl1.EndDataUpdate();
            }
            catch (Exception ER)
            {
                // Failures are only written to the error log under the module name. The user sees
                // no message.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "مجلد حضور و غیاب", "خطا در محاسبه ی کارکرد / پر کردن اقلام برنامه", ER.ToString());
            }
        }

        /// <summary>
        /// Shows the double-ignore label and check box that belong to the hovered check box, chosen
        /// by the part of its Name after '_'.
        /// </summary>
        private void CheckEdit_MouseEnter(object sender, RoutedEventArgs e)
        {
            // A sender that is not a CheckEdit leaves obj null. The resulting exception is
            // silently swallowed by the empty catch.
            try
            {
                DevExpress.Xpf.Editors.CheckEdit obj = sender as DevExpress.Xpf.Editors.CheckEdit;
                string[] Words = obj.Name.Split('_');

                // A name with no underscore selects the R pair, whose check box is chkDoubleIgnore
                // with no suffix.
                if (Words.Length == 1)
                {
                    tblDoubleIgnore_R.Visibility = Visibility.Visible;
                    chkDoubleIgnore.Visibility = Visibility.Visible;
                }
                else
                {
                    // Only the second segment is compared, so a name with an unknown suffix
                    // changes nothing.
                    if (Words[1] == "H")
                    {
                        tblDoubleIgnore_H.Visibility = Visibility.Visible;
                        chkDoubleIgnore_H.Visibility = Visibility.Visible;
                    }
                    else if (Words[1] == "O")
                    {
                        tblDoubleIgnore_O.Visibility = Visibility.Visible;
                        chkDoubleIgnore_O.Visibility = Visibility.Visible;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Mirror of CheckEdit_MouseEnter: hides the matching pair again when the pointer leaves,
        /// using the same name rule.
        /// </summary>
        private void CheckEdit_MouseLeave(object sender, RoutedEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit obj = sender as DevExpress.Xpf.Editors.CheckEdit;
                string[] Words = obj.Name.Split('_');

                if (Words.Length == 1)
                {
                    tblDoubleIgnore_R.Visibility = Visibility.Hidden;
                    chkDoubleIgnore.Visibility = Visibility.Hidden;
                    // Unchecking when the pointer leaves means a double-ignore choice never stays
                    // set once the controls are hidden.
                    chkDoubleIgnore.IsChecked = false;
                }
                else
                {
                    if (Words[1] == "H")
                    {
                        tblDoubleIgnore_H.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_H.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_H.IsChecked = false;
                    }
                    else if (Words[1] == "O")
                    {
                        tblDoubleIgnore_O.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_O.Visibility = Visibility.Hidden;
                        chkDoubleIgnore_O.IsChecked = false;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
