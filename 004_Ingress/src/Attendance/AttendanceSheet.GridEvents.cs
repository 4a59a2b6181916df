/*
 * Handles the attendance grid's user actions: toggling hand-edited flags with a recalculated row,
 * custom sorting, a select-all menu action, the job dialog and the exception filter checkboxes. A
 * double-click on a "stdColumn_" cell flips that cell's "_edited" flag. It then rebuilds an
 * ObjAttendance from the row's display text and runs clsFuncs.CalculateWorkOTShort. Every time
 * cell still flagged "0" gets the computed value, and the roster's week-end and seventh-day
 * overtime rules may then update other rows of the same DataTable. The filter handler always
 * rebuilds the grid's ItemsSource from dtAttnSheet, so that table stays the full unfiltered source
 * between filter changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Threading;
using AppLib;
using AppLib.model;
using AppLib.core;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet : System.Windows.Controls.UserControl
    {
        #region System Functions

        //Event Handling Functions                        

        void gridControl1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-clicks do nothing while MainWindow.IsServerConfigurationChange() returns true
            // or while the sheet is not in edit state.
            if (MainWindow.IsServerConfigurationChange()) return;
            if (!isEditState) return;

            //Test if datalist control is valid
            var rowHandle2 = gridControl1.View.GetRowHandleByMouseEventArgs(e);
            // A negative handle means the click was not on a data row, such as a header or group
            // row, so there is nothing to toggle.
            if (rowHandle2 < 0) return;

            try
            {                
                // The split keeps at most two parts, so "stdColumn_att_in" gives "stdColumn" and
                // "att_in", and the flag column becomes "att_in_edited" even though the field name
                // itself has an underscore.
                string[] arrayColumn = gridControl1.CurrentColumn.FieldName.Split(new char[] { '_' }, 2);

                if (arrayColumn[0] == "stdColumn")          //Std Columns
                {
                    //Test if the Schedule record is valid for schedule usage                    
                    int iSche = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle2, "iSche"));
                    String strReturn = clsSQL.Schedule_GetSingleRecord(iSche.ToString(), "WorkMode");
                    int iMode = clsCommon.ToInt(strReturn);
                    // Rows whose schedule WorkMode is 2 or 3 are skipped. The return comes before
                    // BeginDataUpdate, so no data update is left open.
                    if (iMode == 2 || iMode == 3) return;

                    // BeginDataUpdate is paired with EndDataUpdate at the end of this block, so
                    // the many SetCellValue calls below are applied as one batch.
                    gridControl1.BeginDataUpdate();

                    string bEdited = ((gridControl1.GetCellValue(rowHandle2, arrayColumn[1] + "_edited")).ToString());

                    // Only the text "0" counts as unedited. Any other stored value, including 1,
                    // is turned back to 0.
                    if (bEdited == "0") gridControl1.SetCellValue(rowHandle2, arrayColumn[1] + "_edited", 1);
                    else gridControl1.SetCellValue(rowHandle2, arrayColumn[1] + "_edited", 0);

                    //re-calculate/recheck row value					
                    DateTime date = Convert.ToDateTime((gridControl1.GetCellValue(rowHandle2, "date")));

                    // Times are read as display text because ProcessDateTimeFormat below
                    // normalises them before minute totals are taken.
                    string shiftNo = (gridControl1.GetCellDisplayText(rowHandle2, "shiftno"));
                    string user = (gridControl1.GetCellDisplayText(rowHandle2, "user"));
                    string att_in = (gridControl1.GetCellDisplayText(rowHandle2, "att_in"));
                    string att_break = (gridControl1.GetCellDisplayText(rowHandle2, "att_break"));
                    string att_resume = (gridControl1.GetCellDisplayText(rowHandle2, "att_resume"));
                    string att_out = (gridControl1.GetCellDisplayText(rowHandle2, "att_out"));
                    string att_ot = (gridControl1.GetCellDisplayText(rowHandle2, "att_ot"));
                    string att_done = (gridControl1.GetCellDisplayText(rowHandle2, "att_done"));

                    string timeRoster = ((gridControl1.GetCellValue(rowHandle2, "timeroster"))).ToString();
                    string workMode = ((gridControl1.GetCellValue(rowHandle2, "workmode"))).ToString();

                    ObjSche objSche = new ObjSche();
                    ObjScheSettings objScheSettings = new ObjScheSettings();

                    // Fills objSche and objScheSettings from the row's schedule number for this
                    // date. CalculateWorkOTShort then reads them.
                    clsFuncs.SetObjectSchedule(objSche, objScheSettings, date, iSche);

                    ObjRoster rost = new ObjRoster();                    
                    // The user's roster is needed later only for its OT_Only_After,
                    // OT_Only_After_If and Seventh_Day_OT rules.
                    AttendanceAlgorithm.GetCurrentRoster(rost, user);

                    //execute shift algorithm                        
                    att_in = clsFuncs.ProcessDateTimeFormat(att_in, true);
                    att_break = clsFuncs.ProcessDateTimeFormat(att_break, true);
                    att_resume = clsFuncs.ProcessDateTimeFormat(att_resume, true);
                    att_out = clsFuncs.ProcessDateTimeFormat(att_out, true);
                    att_ot = clsFuncs.ProcessDateTimeFormat(att_ot, true);
                    att_done = clsFuncs.ProcessDateTimeFormat(att_done, true);

                    ObjAttendance objAtt = new ObjAttendance();
                    objAtt.cDate = date;
                    objAtt.userid = user;
                    objAtt.iSche = iSche;
                    objAtt.shiftNo = shiftNo;
                    objAtt.att_in = att_in;
                    objAtt.att_break = att_break;
                    objAtt.att_resume = att_resume;
                    objAtt.att_out = att_out;
                    objAtt.att_ot = att_ot;
                    objAtt.att_done = att_done;

                    //minute lai, phai tinh lai minute de no ko bi lay minute luc truoc
                    objAtt.total_in = clsFuncs.GetTotalMinute(att_in);
                    objAtt.total_break = clsFuncs.GetTotalMinute(att_break);
                    objAtt.total_resume = clsFuncs.GetTotalMinute(att_resume);
                    objAtt.total_out = clsFuncs.GetTotalMinute(att_out);
                    objAtt.total_ot = clsFuncs.GetTotalMinute(att_ot);
                    objAtt.total_done = clsFuncs.GetTotalMinute(att_done);

                    // The _x counters come from display text through ToInt, so they are passed to
                    // the calculation as they currently show.
                    objAtt.in_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle2, "in_x"));
                    objAtt.break_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle2, "break_x"));
                    objAtt.resume_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle2, "resume_x"));
                    objAtt.out_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle2, "out_x"));
                    objAtt.ot_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle2, "ot_x"));
                    objAtt.done_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle2, "done_x"));

                    // Below, result[0] is written to att_in, result[1] holds the overtime split
                    // between att_break and att_resume, and result[2] is written to att_out.
                    string[] result = clsFuncs.CalculateWorkOTShort(objAtt, objSche, objScheSettings, timeRoster, workMode);

                    //**********************************
                    //Overtime tinh lai tung o OT 2
                    string[] ot2 = result[1].Split(new char[] { '|' });

                    string ot_01 = "";
                    string ot_02 = "";
                    if (ot2.Length == 2)
                    {
                        ot_01 = ot2[0];
                        ot_02 = ot2[1];
                    }
                    else ot_01 = ot2[0];

                    //minute In, Break, Resume, Out, OT
                    if ((gridControl1.GetCellValue(rowHandle2, "att_in_edited")).ToString() == "0")
                    {
                        if (result[0] != string.Empty)
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_in", result[0]);
                            gridControl1.SetCellValue(rowHandle2, "in_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_in", "");
                            gridControl1.SetCellValue(rowHandle2, "in_x", 0);
                        }
                    }

                    // The break column receives the first overtime piece, not a break time from
                    // the calculation.
                    if ((gridControl1.GetCellValue(rowHandle2, "att_break_edited")).ToString() == "0")
                    {
                        if (ot_01 != string.Empty)
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_break", ot_01);
                            gridControl1.SetCellValue(rowHandle2, "break_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_break", "");
                            gridControl1.SetCellValue(rowHandle2, "break_x", 0);
                        }
                    }

                    // The resume column receives the second overtime piece and is cleared when
                    // there is none.
                    if ((gridControl1.GetCellValue(rowHandle2, "att_resume_edited")).ToString() == "0")
                    {
                        if (ot_02 != string.Empty)
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_resume", ot_02);
                            gridControl1.SetCellValue(rowHandle2, "resume_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_resume", "");
                            gridControl1.SetCellValue(rowHandle2, "resume_x", 0);
                        }

                    }

                    // Only in, break, resume and out are written back. att_ot and att_done serve
                    // only as inputs to the calculation.
                    if ((gridControl1.GetCellValue(rowHandle2, "att_out_edited")).ToString() == "0")
                    {
                        if (result[2] != string.Empty)
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_out", result[2]);
                            gridControl1.SetCellValue(rowHandle2, "out_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle2, "att_out", "");
                            gridControl1.SetCellValue(rowHandle2, "out_x", 0);
                        }
                    }

                    //***************
                    //weekend payrate
                    if ((rost.OT_Only_After_If != 0 && rost.OT_Only_After != 0) || rost.Seventh_Day_OT != 0)
                    {
                        //Day 1, 2, 3, 4, 5, 6, 7
                        DateTime startDate = default(DateTime), endDate = default(DateTime);
                        DayOfWeek weekStarts = SystemSettings.FirstDayOfWeek;

                        // Both rules work directly on the grid's DataTable, so they can change
                        // rows other than the clicked one.
                        DataTable dataTableEdit = (gridControl1.ItemsSource as DataTable);

                        //weekend, rule for End of week.
                        //OT_Only_After == 1 (1.5x OT after 5 days, End of Week), Tinh ngay payroll cuoi tuan
                        if (rost.OT_Only_After_If != 0 && rost.OT_Only_After != 0)
                        {                            
                            // The payroll period containing the clicked date is found using a
                            // frequency chosen from OT_Only_After_If. Its bounds come back through
                            // startDate and endDate.
                            AttendanceAlgorithm.GetNextAndLastPaymentDate(SystemSettings.PayrollDate, date, clsFuncs.ReturnCurrentSelectionDate(rost.OT_Only_After_If), weekStarts, ref startDate, ref endDate);

                            // Apostrophes in the user name are doubled so the DataTable expression
                            // stays valid. The "yyy" format still prints a four-digit year such as
                            // 2024.
                            string strSelect = "Date >='" + endDate.ToString("yyy-MM-dd") + "' and [User] = '" + (user ?? string.Empty).Replace("'", "''") + "'";
                            DataRow[] dataRows = dataTableEdit.Select(strSelect);

                            // SetBonusOTHour receives the rows dated on or after the period end
                            // plus both period bounds, and applies the bonus for this user.
                            SetBonusOTHour(rost, dataTableEdit, dataRows, date, startDate, endDate, user);
                        }

                        //Process for 7day
                        if (rost.Seventh_Day_OT != 0)
                        {
                            //Ngay payroll cuoi cung tu ngay hien tai
                            AttendanceAlgorithm.GetNextAndLastPaymentDate(SystemSettings.PayrollDate, date, PaymentFrequency.Weekly, weekStarts, ref startDate, ref endDate);

                            //Last day of Selection date == Last day of Payroll, then process 7 days OT
                            if (date.ToString("yyy-MM-dd") == endDate.ToString("yyy-MM-dd"))
                            {
                                SetTravelBonus(dataTableEdit, startDate, endDate, user);
                            }
                        }
                    }

                    //Update Act Day and Part Day of leave
                    SetLeaveAndMC(objAtt, objSche, rowHandle2);

                    gridControl1.EndDataUpdate();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The grid is left with whatever values were already
                // set.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "gridControl1_MouseDoubleClick", "Toggle edited cell and recalculate row", ex.ToString());
            }
        }

        #region Grid Custom Sort
        private void gridControl1_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {            
            try
            {
                // Null values become empty strings, so a null date falls into the length check
                // below and is left to the grid's own sort.
                String value1 = (e.Value1 == null) ? string.Empty : e.Value1.ToString();
                String value2 = (e.Value2 == null) ? string.Empty : e.Value2.ToString();

                if (e.Column.FieldName == "user")
                {
                    e.Handled = true;
                    // The user column always uses TreeViewHelpers' alphanumeric comparison instead
                    // of plain text order.
                    e.Result = TreeViewHelpers.ControlInvoker.CompareAlphanumeric(value1, value2);                                     
                }
                
                if (e.Column.FieldName == "date")
                {
                    // Text shorter than ten characters cannot hold a full date, so Handled stays
                    // false and the grid sorts it by default.
                    if (value1.Length >= 10 && value2.Length >= 10)
                    {
                        e.Handled = true;
                        Int32 from1 = 0, from2 = 0, from3 = 0;

                        // These offsets pick out the year (4 characters) and the two 2-character
                        // parts of the display text according to SystemSettings.DateFormat, so the
                        // text can be rebuilt as yyyy-MM-dd. A "y" format reads year, month and
                        // day at offsets 0, 5 and 8. With an "m" or "M" format the month comes from
                        // offset 0 and the day from offset 3. Any other format reads the day at
                        // offset 0, the month at offset 3 and the year at offset 6.
                        if (SystemSettings.DateFormat.StartsWith("y"))
                        {
                            from1 = 0; from2 = 5; from3 = 8;
                        }
                        else if (SystemSettings.DateFormat.StartsWith("m", StringComparison.OrdinalIgnoreCase))
                        {
                            from1 = 6; from2 = 0; from3 = 3;
                        }
                        else
                        {
                            from1 = 6; from2 = 3; from3 = 0;
                        }

                        // With a "dd/MM/yyyy" format, "05/03/2024" reads "2024" at offset 6, "03"
                        // at 3 and "05" at 0, giving "2024-03-05" before conversion.
                        DateTime DateTime1 = clsCommon.ToDateTime(
                                        value1.Substring(from1, 4) + "-" +
                                        value1.Substring(from2, 2) + "-" +
                                        value1.Substring(from3, 2)
                                    );

                        DateTime DateTime2 = clsCommon.ToDateTime(
                                        value2.Substring(from1, 4) + "-" +
                                        value2.Substring(from2, 2) + "-" +
                                        value2.Substring(from3, 2)
                                    );

                        // Comparer.Default compares the two DateTime values, so dates sort in time
                        // order whatever the display format.
                        e.Result = Comparer.Default.Compare(DateTime1, DateTime2);
                    }
                    else
                    {
                        // Sets Handled to false so the grid's built-in comparison is used for
                        // these values.
                        e.Handled = false;
                    }
                }                
            }
            catch { }                                                
        }
        #endregion
        
        #endregion

        #region Code set Job

        private void O_MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Acts only when sheet parameters exist, the work mode equals clsCommon.PUB and
                // the stored ItemsSource is a DataTable. Otherwise the click does nothing.
                if (sheetParams != null)
                {
                    if (sheetParams["workmode"].ToString() == clsCommon.PUB)
                    {
                        DataTable dt = sheetParams["ItemsSource"] as DataTable;
                        if (dt != null)
                        {
                            // Select_All_Forward_Backward is called on the parameter table, not
                            // the grid's current filtered copy.
                            Select_All_Forward_Backward(dt, 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "O_MenuItem_Click", "Select all forward", ex.ToString());
            }
        }

        private void JobChange(object sender, System.Windows.RoutedEventArgs e)
        {
            DateTime date = DateTime.Now;
            string user = string.Empty;

            try
            {
                //Show job dialog                
                if (focusedRowHandle >= 0)
                {
                    // The stored focusedRowHandle is preferred when it is non-negative. Otherwise
                    // the grid's own focused row supplies the date and user.
                    date = Convert.ToDateTime(gridControl1.GetCellValue(focusedRowHandle, "Date"));
                    user = (gridControl1.GetCellValue(focusedRowHandle, "User")).ToString();
                }
                else
                {
                    date = Convert.ToDateTime(gridControl1.GetFocusedRowCellValue("Date"));
                    user = (gridControl1.GetFocusedRowCellValue("User")).ToString();
                }

                // The OK handler is attached before ShowDialog, because ShowDialog blocks until
                // the job window closes.
                win_job = new winJobList(user, date, jobQueryString);
                win_job.btnOK.Click += new RoutedEventHandler(btnOK_Click);
                win_job.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "JobChange", "Show job dialog", ex.ToString());
            }                         
        }

        private void chkFillter_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // suppressHandlers lets code change the checkboxes without rebuilding the grid each
            // time.
            if (suppressHandlers) return;
            System.Text.StringBuilder sFillter = new System.Text.StringBuilder();

            try
            {
                // Each checked box adds one condition, and the conditions are joined with OR, so a
                // row matching any ticked exception is shown.
                if (chkLateIn.IsChecked == true) { sFillter.Append("late_x >0"); }
                if (chkEarlyOut.IsChecked == true) { sFillter.Append(sFillter.Length == 0 ? "early_x >0" : " OR early_x >0"); }
                if (chkExtendedBreak.IsChecked == true) { sFillter.Append(sFillter.Length == 0 ? "extBreak_x >0" : " OR extBreak_x >0"); }
                if (chkMissPunch.IsChecked == true) { sFillter.Append(sFillter.Length == 0 ? "missedinout > 0" : " OR missedinout > 0"); }
                if (chkOvertime.IsChecked == true) { sFillter.Append(sFillter.Length == 0 ? "ot_x > 0" : " OR ot_x > 0"); }
                if (chkLeave.IsChecked == true) { sFillter.Append(sFillter.Length == 0 ? "ac > 0" : " OR ac > 0"); }
                if (chkAbsent.IsChecked == true)
                {
                    // The absent test uses a different cast expression depending on
                    // SystemSettings.Database.
                    if (SystemSettings.Database == DatabaseType.MSSQLServer)
                        sFillter.Append(sFillter.Length == 0 ? "Convert(absent,'System.Int32') > 0" : " OR Convert(absent,'System.Int32') > 0");
                    else
                        sFillter.Append(sFillter.Length == 0 ? "CAST(absent AS INTEGER) > 0" : " OR CAST(absent AS INTEGER) > 0");
                }
                if (chkDiffOT.IsChecked == true) { sFillter.Append(sFillter.Length == 0 ? "diffOvertimeType = 1" : " OR diffOvertimeType = 1"); }

                DataRow[] foundRows;
                
                // With no box checked the filter string is empty and Select returns every row.
                // Rows come back newest date first.
                foundRows = dtAttnSheet.Select(sFillter.ToString(), "date DESC");
                // Clone copies only the schema and ImportRow copies each row, so dtAttnSheet keeps
                // all rows for the next filter change.
                using (DataTable dtCopy = dtAttnSheet.Clone())
                {
                    foreach (DataRow dr in foundRows)
                    {
                        dtCopy.ImportRow(dr);
                    }

                    gridControl1.ItemsSource = dtCopy;
                }

                // The total text is recomputed only while chkTotal is checked, after the grid
                // source has been replaced.
                if (chkTotal.IsChecked == true) tblTotal.Text = GetTotalText();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "chkFillter_Checked", "Apply filter", ex.ToString());
            }                        
        }        

        #endregion        
    }
}
