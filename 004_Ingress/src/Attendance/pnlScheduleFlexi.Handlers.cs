/*
 * Event handlers for a schedule panel built around gridControl1, whose day rows 0 to 6 hold
 * time-in, time-out, break, OT1 and round-number columns, plus check boxes and combos that show,
 * hide or lock related fields. Handlers that edit the grid return early until _isloaded is set, so
 * events raised while the panel is being filled don't rewrite rows. Autofill pushes a newly typed
 * value down to later disabled rows, Paste spreads the working-day start row across the
 * working-day range with wrap-around, and Copy pulls the row above into the clicked row. Grid
 * writes are wrapped in BeginDataUpdate/EndDataUpdate pairs, and the check-box pairs forward to
 * shared helpers with the new state.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.Data;
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using AppLib.lib;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
  /// <summary>
  /// Interaction logic for pnlScheduleFlexi.xaml
  /// </summary>
  public partial class pnlScheduleFlexi : UserControl
  {
    private void cboDefMealTime_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
    {
      // While MainWindow.IsServerConfigurationChange() returns true, the combo change is ignored
      // and chkInOut keeps its current state.
      if (MainWindow.IsServerConfigurationChange())
      {
        return;
      }

      if (_isloaded)
      {
        ComboBoxEdit combo = sender as ComboBoxEdit;
        string editvalue = combo.EditValue.ToString();
        // Any value other than "1" unticks chkInOut and makes it unclickable and unfocusable.
        // Value "1" only unlocks it and leaves IsChecked false, so the user has to tick it again.
        if (editvalue != "1")
        {
          chkInOut.IsChecked = chkInOut.IsHitTestVisible = chkInOut.IsTabStop = false;
        }
        else
        {
          chkInOut.IsTabStop = chkInOut.IsHitTestVisible = true;
        }
      }
    }

    private void gridControl1_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
    {
      if (!_isloaded) return;
      // IsChecked is a nullable bool, so an indeterminate (null) autofill box does not stop the
      // fill; only an explicit false does.
      if (chkAutofill.IsChecked == false) return;
      int rowHandle = e.RowHandle;
      if (rowHandle < 0) return;
      // Only rows 0 to 5 are sources, because row 6 has no later row to fill.
      if (rowHandle >= 6) return;
      string Value = (gridControl1.GetCellValue(rowHandle, e.Column.FieldName)).ToString();
      // An empty value is not propagated, so clearing a cell never clears the rows below it.
      if (Value == string.Empty) return;
      try
      {
        // Cell values are compared by their string form, so cllEnabled must render as "True" or
        // "False".
        string cellvalue = (gridControl1.GetCellValue(rowHandle, "cllEnabled")).ToString();
        if (cellvalue == "True")
        {
          gridControl1.BeginDataUpdate();
          // Example: typing "08:00" into an enabled row 2 writes "08:00" into each of rows 3 to 6
          // whose cllEnabled is "False" and whose cell is still empty. Rows that are enabled or
          // already filled keep their values.
          for (int i = rowHandle + 1; i < 7; i++)
          {
            if (gridControl1.GetCellValue(i, "cllEnabled").ToString() == "False")
            {
              if (gridControl1.GetCellValue(i, e.Column.FieldName).ToString() == string.Empty)
              {
                gridControl1.SetCellValue(i, e.Column.FieldName, Value);
              }
            }
          }
          gridControl1.EndDataUpdate();
        }
      }
      catch (Exception ex)
      {
        // The error is logged and not rethrown, so a failed autofill never interrupts the edit
        // itself.
        clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "gridControl1_CellValueChanged", "", ex.ToString());
      }
    }

    private void btnRoundBreak_Clicked(object sender, RoutedEventArgs e)
    {
      // Hidden, unlike Collapsed, keeps the space these eight controls take, so the layout does
      // not shift when they are toggled.
      txtRoundBreak.Visibility = Visibility.Hidden;
      txtRoundResume.Visibility = Visibility.Hidden;
      txtRoundOT.Visibility = Visibility.Hidden;
      txtRoundDone.Visibility = Visibility.Hidden;
      cboRoundBreak.Visibility = Visibility.Hidden;
      cboRoundResume.Visibility = Visibility.Hidden;
      cboRoundOT.Visibility = Visibility.Hidden;
      cboRoundDone.Visibility = Visibility.Hidden;
    }

    private void btnRoundBreak_Unclicked(object sender, RoutedEventArgs e)
    {
      // Restores all eight controls that btnRoundBreak_Clicked hides.
      txtRoundBreak.Visibility =  Visibility.Visible;
      txtRoundResume.Visibility =  Visibility.Visible; 
      txtRoundOT.Visibility =  Visibility.Visible; 
      txtRoundDone.Visibility =  Visibility.Visible;
      cboRoundBreak.Visibility =  Visibility.Visible;
      cboRoundResume.Visibility =  Visibility.Visible; 
      cboRoundOT.Visibility =  Visibility.Visible; 
      cboRoundDone.Visibility =  Visibility.Visible;
    }

    private void btnShowMessage_Checked(object sender, RoutedEventArgs e)
    {
    }

    private void btnShowMessage_Unchecked(object sender, RoutedEventArgs e)
    {
    }

    private void chkMarkDefFriday_Checked(object sender, RoutedEventArgs e)
    {
      // Both Friday handlers share one helper, which receives the new checked state.
      ChkMarkDefFridayChanged(true); 
    }

    private void chkMarkDefFriday_Unchecked(object sender, RoutedEventArgs e)
    {
       ChkMarkDefFridayChanged(false); 
    }

    private void chkMarkDefWeekend_Checked(object sender, RoutedEventArgs e)
    {
      // Both weekend handlers share one helper, which receives the new checked state.
      ChkMarkDefWeekendChanged(true);
    }

    private void chkMarkDefWeekend_Unchecked(object sender, RoutedEventArgs e)
    {
      ChkMarkDefWeekendChanged(false);
    }

    private void ChkDoubleIgnore_Checked(object sender, RoutedEventArgs e)
    {
      try
      {
          DevExpress.Xpf.Editors.CheckEdit chkDoubleIgnoreChecked = sender as DevExpress.Xpf.Editors.CheckEdit;
          // One handler serves several check boxes, and the target row is chosen from the sender's
          // Name. A name with no '_' maps to the _R label and chkDoubleIgnore, a suffix "H" maps
          // to the _H pair, and "O" maps to the _O pair. Any other suffix does nothing, and any
          // exception is swallowed.
          string[] ParentRow = chkDoubleIgnoreChecked.Name.Split('_');
          if (ParentRow.Length == 1)
          {
               tblDoubleIgnore_R.Visibility = Visibility.Visible;
               chkDoubleIgnore.Visibility = Visibility.Visible;
          }
          else
          {
              if (ParentRow[1] == "H")
              {
                  tblDoubleIgnore_H.Visibility = Visibility.Visible;
                  chkDoubleIgnore_H.Visibility = Visibility.Visible;
              } else if (ParentRow[1] == "O")
              {
                  tblDoubleIgnore_O.Visibility = Visibility.Visible;
                  chkDoubleIgnore_O.Visibility = Visibility.Visible;
              }
          }
      }catch {}

    }

    private void ChkDoubleIgnore_Unchecked(object sender, RoutedEventArgs e)
    {
      try
      {
          DevExpress.Xpf.Editors.CheckEdit chkDoubleIgnoreUnchecked = sender as DevExpress.Xpf.Editors.CheckEdit;
          string[] ParentRow = chkDoubleIgnoreUnchecked.Name.Split('_');
          if (ParentRow.Length == 1)
          {
              tblDoubleIgnore_R.Visibility = Visibility.Hidden;
              chkDoubleIgnore.Visibility = Visibility.Hidden;
              // The dependent box is also unticked, so a hidden chkDoubleIgnore never stays
              // checked.
              chkDoubleIgnore.IsChecked = false;
          }
          else
          {
              if (ParentRow[1] == "H")
              {
                  tblDoubleIgnore_H.Visibility = Visibility.Hidden;
                  chkDoubleIgnore_H.Visibility = Visibility.Hidden;
                  chkDoubleIgnore_H.IsChecked = false;
              } else if (ParentRow[1] == "O")
              {
                  tblDoubleIgnore_O.Visibility = Visibility.Hidden;
                  chkDoubleIgnore_O.Visibility = Visibility.Hidden;
                  chkDoubleIgnore_O.IsChecked = false;
              }
          }
      }catch {}

    }

    private void pnlSchedule_CheckedBreak(object sender, RoutedEventArgs e)
    {
      // Both break handlers forward to SetBreakFieldsEnabled with the new state.
      SetBreakFieldsEnabled(true); 
    }

    private void pnlSchedule_UncheckedBreak(object sender, RoutedEventArgs e)
    {
      SetBreakFieldsEnabled(false); 
    }

    private void ChkWorkingDay_Checked(object sender, RoutedEventArgs e)
    {
      // Both working-day handlers forward to ChkWorkingDayChanged with the new state.
      ChkWorkingDayChanged(true); 
    }

    private void ChkWorkingDay_Unchecked(object sender, RoutedEventArgs e)
    {
      ChkWorkingDayChanged(false); 
    }

    private void gridControl1_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // The time-input key helper runs only when TimeFormat is 0; with any other format the grid's
      // default key handling applies.
      if (IngressLib.SystemSettings.TimeFormat != 0) return;
      TreeViewHelpers.ControlInvoker.HandleTimeInputKey(e.Key.ToString(), sender);
    }


    private void BtnPaste_Clicked(object sender, RoutedEventArgs e)
    {
      if (!_isloaded) return;
      string WorkDayStartTimeIn = string.Empty;
      string WorkDayStartTimeOut = string.Empty;
      string WorkDayStartBreakTimeIn = string.Empty;
      string WorkDayStartBreakTimeOut = string.Empty;
      string WorkDayStartOT1TimeIn = string.Empty;
      string WorkDayStartRoundNO = string.Empty;
      int WorkDayStartIDRow = 0;
      int WorkDayEndIDRow = 0;

      // Start and end rows are found by matching cllDayname against IDs derived from
      // SystemSettings.WorkingDay. FindRowByValue gives a negative handle when there is no match.
      WorkDayStartIDRow = gridControl1.FindRowByValue("cllDayname", Function.WorkDayStartID(IngressLib.SystemSettings.WorkingDay.ToString()));
      WorkDayEndIDRow = gridControl1.FindRowByValue("cllDayname", Function.WorkDayEndID(IngressLib.SystemSettings.WorkingDay.ToString()));
      // Only a missing start row aborts. A missing end row (-1) is never greater than the start,
      // so it falls into the wrap branch, which then fills only up to row 6 because the second
      // loop runs zero times.
      if (WorkDayStartIDRow < 0) return;
      

      WorkDayStartTimeIn = Convert.ToString(gridControl1.GetCellValue(WorkDayStartIDRow, "cllTimeIn"));
      WorkDayStartTimeOut = Convert.ToString(gridControl1.GetCellValue(WorkDayStartIDRow, "cllTimeOut"));
      WorkDayStartBreakTimeIn = Convert.ToString(gridControl1.GetCellValue(WorkDayStartIDRow, "cllBreakTimeIn"));
      WorkDayStartBreakTimeOut = Convert.ToString(gridControl1.GetCellValue(WorkDayStartIDRow, "cllBreakTimeOut"));
      WorkDayStartOT1TimeIn = Convert.ToString(gridControl1.GetCellValue(WorkDayStartIDRow, "cllOT1TimeIn"));
      WorkDayStartRoundNO = Convert.ToString(gridControl1.GetCellValue(WorkDayStartIDRow, "cllRoundNo"));


      int dayInt = 0;
      int dayint = 0;
      // The fill begins at the row after the start row. A start at row 6 gives 7, so the first
      // wrap loop is skipped and filling begins at row 0.
      dayInt = WorkDayStartIDRow > 6 ? 0 : WorkDayStartIDRow+1;

      // Example: start 0 and end 4 fill rows 1 to 4. Start 5 and end 1 fill row 6, then rows 0 and
      // 1. Equal start and end, such as 3 and 3, take the wrap branch and rewrite rows 4 to 6 and
      // then 0 to 3, so the whole week gets the start row's values.
      if (WorkDayStartIDRow < WorkDayEndIDRow)
      {
          
          for (dayint = dayInt; dayint <= WorkDayEndIDRow; dayint++)
          {
              // Each row gets its own Begin/EndDataUpdate pair, so the grid refreshes once per row
              // rather than once per cell.
              gridControl1.BeginDataUpdate();
              gridControl1.SetCellValue(dayint, "cllTimeIn", WorkDayStartTimeIn);
              gridControl1.SetCellValue(dayint, "cllTimeOut", WorkDayStartTimeOut);
              gridControl1.SetCellValue(dayint, "cllBreakTimeIn", WorkDayStartBreakTimeIn);
              gridControl1.SetCellValue(dayint, "cllBreakTimeOut", WorkDayStartBreakTimeOut);
              gridControl1.SetCellValue(dayint, "cllOT1TimeIn", WorkDayStartOT1TimeIn);
              gridControl1.SetCellValue(dayint, "cllRoundNo", WorkDayStartRoundNO);
              gridControl1.EndDataUpdate();
          }
      }
      else
      {
          for (dayint = dayInt; dayint < 7; dayint++)
          {
              gridControl1.BeginDataUpdate();
              gridControl1.SetCellValue(dayint, "cllTimeIn", WorkDayStartTimeIn);
              gridControl1.SetCellValue(dayint, "cllTimeOut", WorkDayStartTimeOut);
              gridControl1.SetCellValue(dayint, "cllBreakTimeIn", WorkDayStartBreakTimeIn);
              gridControl1.SetCellValue(dayint, "cllBreakTimeOut", WorkDayStartBreakTimeOut);
              gridControl1.SetCellValue(dayint, "cllOT1TimeIn", WorkDayStartOT1TimeIn);
              gridControl1.SetCellValue(dayint, "cllRoundNo", WorkDayStartRoundNO);
              gridControl1.EndDataUpdate();
          }
          // dayInt is never above 7, so the loop above always ends with dayint equal to 7, and the
          // wrap to row 0 always runs.
          if (dayint == 7)
          {
              for (dayint = 0; dayint <= WorkDayEndIDRow; dayint++)
              {
                  gridControl1.BeginDataUpdate();
                  gridControl1.SetCellValue(dayint, "cllTimeIn", WorkDayStartTimeIn);
                  gridControl1.SetCellValue(dayint, "cllTimeOut", WorkDayStartTimeOut);
                  gridControl1.SetCellValue(dayint, "cllBreakTimeIn", WorkDayStartBreakTimeIn);
                  gridControl1.SetCellValue(dayint, "cllBreakTimeOut", WorkDayStartBreakTimeOut);
                  gridControl1.SetCellValue(dayint, "cllOT1TimeIn", WorkDayStartOT1TimeIn);
                  gridControl1.SetCellValue(dayint, "cllRoundNo", WorkDayStartRoundNO);
                  gridControl1.EndDataUpdate();
              }
          }
      }
    }

    private void Copy_Clicked(object sender, RoutedEventArgs e)
    {
      if (!_isloaded) return;
      // The row handle comes from the clicked element's position in the grid's visual tree. A
      // click outside a data row gives a negative handle and is ignored.
      int rowindex = tableView1.GetRowHandleByTreeElement(sender as DependencyObject);
      if (rowindex < 0) return;


      string copyWorkDayTimeIn = string.Empty;
      string copyWorkDayTimeOut = string.Empty;
      string copyBreakTimeIn = string.Empty;
      string copyBreakTimeOut = string.Empty;
      string copyOT1TimeIn = string.Empty;
      string copyRoundNo = string.Empty;
      

      int _RowIndex = 0;
      try
      {
          _RowIndex = rowindex - 1;
          // The source is the row above, and row 0 wraps to row 6. For example, clicking Copy on
          // row 0 copies row 6, and clicking it on row 3 copies row 2.
          _RowIndex = _RowIndex < 0 ? 6 : _RowIndex;
          // All six source values are read before any write, so a failure while reading, such as a
          // null cell, leaves the target row unchanged. The failure is then only logged.
          copyWorkDayTimeIn = (gridControl1.GetCellValue(_RowIndex, "cllTimeIn")).ToString();
          copyWorkDayTimeOut = (gridControl1.GetCellValue(_RowIndex, "cllTimeOut")).ToString();
          copyBreakTimeIn = (gridControl1.GetCellValue(_RowIndex, "cllBreakTimeIn")).ToString();
          copyBreakTimeOut = (gridControl1.GetCellValue(_RowIndex, "cllBreakTimeOut")).ToString();
          copyOT1TimeIn = (gridControl1.GetCellValue(_RowIndex, "cllOT1TimeIn")).ToString();
          copyRoundNo = (gridControl1.GetCellValue(_RowIndex, "cllRoundNo")).ToString();

          gridControl1.BeginDataUpdate();
          gridControl1.SetCellValue(rowindex, "cllTimeIn", copyWorkDayTimeIn);
          gridControl1.SetCellValue(rowindex, "cllTimeOut", copyWorkDayTimeOut);
          gridControl1.SetCellValue(rowindex, "cllBreakTimeIn", copyBreakTimeIn);
          gridControl1.SetCellValue(rowindex, "cllBreakTimeOut", copyBreakTimeOut);
          gridControl1.SetCellValue(rowindex, "cllOT1TimeIn", copyOT1TimeIn);
          gridControl1.SetCellValue(rowindex, "cllRoundNo", copyRoundNo);
          gridControl1.EndDataUpdate();
     
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Copy_Clicked", "", ex.ToString());
      }
    }
    
  }
}
