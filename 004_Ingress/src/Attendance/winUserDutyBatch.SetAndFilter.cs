/*
 * Validates a batch duty request, gathers the ticked rows of gridControl1 and applies a
 * UserDutyPlanner to each row in the background. Set reads the date range and the five option
 * boxes, then copies the selected rows into a local table and a delimited user list. It fills the
 * planner from the editors and locks the form with CtrlLock(false). It then runs one task per row
 * inside a BackgroundWorker, advancing barProgress, and unlocks the form when the worker
 * completes. GetUserFilter and SearchUsers walk the same visible, non-group rows, InitControl
 * restores editor defaults, and GeneratePrivilegeDept flattens a department tree into a string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using DevExpress.Data;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winUserDutyBatch.xaml
    /// </summary>
    public partial class winUserDutyBatch : DXWindow
    {
        #region | Private methods |
        /// <summary>
        /// Walks the tree depth-first in pre-order and concatenates Tag[0] plus a suffix for each
        /// selected node. The node equal to tvi counts when it is unchecked, and every other node
        /// counts when it is checked. For example, with A checked, child B being tvi and unchecked,
        /// and child C checked, the result is A, B, C in that order. Each visited item must have a
        /// checkbox and an object[] Tag; otherwise the casts or property reads throw.
        /// </summary>
        private string GeneratePrivilegeDept(System.Windows.Controls.TreeViewItem moditem, System.Windows.Controls.TreeViewItem tvi)
        {
            string strDept = string.Empty;
            CheckBox checkBox = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(moditem);
            if (moditem == tvi)
            {
                // An indeterminate (null) checkbox equals neither false nor true, so such a node
                // is never appended itself, though its children are still visited.
                if (checkBox.IsChecked == false)
                    strDept += ((object[])moditem.Tag)[0].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810468);
            }
            else
            {
                if (checkBox.IsChecked == true)
                    strDept += ((object[])moditem.Tag)[0].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810476);
            }
            // Children are recursed whether or not the parent was appended, so a checked child
            // under an unchecked parent is still included.
            foreach (System.Windows.Controls.TreeViewItem item in moditem.Items)
            {
                strDept += GeneratePrivilegeDept(item, tvi);
            }
            return strDept;
        }

        /// <summary>
        /// Returns false when validation fails or an exception occurs before the worker starts. It
        /// returns true as soon as the BackgroundWorker is started, before any row is processed.
        /// The outcome of the run is reported later, as a message box from RunWorkerCompleted.
        /// </summary>
        private bool Set()
        {
            // Placeholders only; both are overwritten from datStart and datEnd inside the try
            // block.
            DateTime dTimeStart = DateTime.Now;
            DateTime dTimeEnd = DateTime.Now;

            // Per-row input for UserDutySetBatch.SetData, with five columns. The third column is
            // typed int and is filled through clsCommon.ToInt, and the others hold strings.
            DataTable dtUser = new DataTable();
            dtUser.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811150), typeof(string));
            dtUser.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811166), typeof(string));
            dtUser.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811178), typeof(int));
            dtUser.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811200), typeof(string));
            dtUser.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811222), typeof(string));

            UserDutyPlanner objPlanner = new UserDutyPlanner();
            string sUserList = string.Empty;
            int iCount = 0;
            bool blLocked = false;

            try
            {
                dTimeStart = datStart.DateTime;
                dTimeEnd = datEnd.DateTime;

                // Only an end before the start is rejected, so a one-day range with equal start
                // and end passes.
                if (dTimeEnd < dTimeStart)
                {
                    MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811246))), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                // At least one option must be ticked. A box is treated as unticked here only when
                // IsChecked is exactly false.
                if (chkSche.IsChecked == false && chkDayType.IsChecked == false && chkLeaveType.IsChecked == false && chkWages.IsChecked == false && chkRemark.IsChecked == false)
                {
                    MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811282))), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                DataRow drow;

                // Iterates by visible index, so rows hidden by a grid filter or inside collapsed
                // groups are not considered. Group header rows are skipped by the next check.
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int RowIndex = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(RowIndex) != true)
                    {
                        // A null selection cell makes ToString throw. The outer catch then returns
                        // false with no message, and the form is not locked at that point.
                        var isSelect = Convert.ToBoolean(gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811336)).ToString());
                        if (isSelect)
                        {
                            drow = dtUser.NewRow();
                            drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811350)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811366)).ToString();
                            drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811382)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811394)).ToString();
                            drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811406)] = clsCommon.ToInt(gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811428)));
                            drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811462)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811484)).ToString();
                            drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811506)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811530)).ToString();
                            dtUser.Rows.Add(drow);

                            // Each selected row appends a prefix, the row value and a suffix, in
                            // visible order, to build the list handed to UserDutySetBatch.
                            sUserList = sUserList + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811554) + gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811560)).ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811576);
                        }
                    }
                }
                // Nothing ticked: the user is told, and no planner is built.
                if (dtUser.Rows.Count == 0)
                {
                    MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811584))), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                // Drops the final character of the list, which is the last character of the suffix
                // appended after the last selected row. The rows check above ensures the list is
                // not empty here.
                sUserList = sUserList.Remove(sUserList.Length - 1, 1);

                // lock control
                CtrlLock(false);
                // Tells the catch block that the controls were disabled and the wait cursor set,
                // so it must undo both.
                blLocked = true;
                this.Cursor = Cursors.Wait;
                // A null (indeterminate) box maps to false, because only an explicit true enables
                // an option on the planner.
                objPlanner.IsSche = chkSche.IsChecked == true ? true : false;
                objPlanner.IsDayType = chkDayType.IsChecked == true ? true : false;
                objPlanner.IsLeaveType = chkLeaveType.IsChecked == true ? true : false;
                objPlanner.IsWages = chkWages.IsChecked == true ? true : false;
                objPlanner.IsRemark = chkRemark.IsChecked == true ? true : false;

                // Combo indices 0 to 4 map to fixed day-type strings. Any other index, including
                // -1 when nothing is selected, falls to the default.
                switch (cboAttendanceDaytype.SelectedIndex)
                {
                    case 0:
                        objPlanner.DayType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811628);
                        break;
                    case 1:
                        objPlanner.DayType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811640);
                        break;
                    case 2:
                        objPlanner.DayType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811646);
                        break;
                    case 3:
                        objPlanner.DayType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811652);
                        break;
                    case 4:
                        objPlanner.DayType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811658);
                        break;
                    default:
                        objPlanner.DayType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811664);
                        break;
                }
                // When a combo still shows its sentinel value, the planner keeps the default it
                // already holds; otherwise the combo's value is used. A null EditValue throws and
                // is caught, giving false.
                objPlanner.LeaveType = cboAttendanceLeaveType.EditValue.ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811676) ? objPlanner.LeaveType : cboAttendanceLeaveType.EditValue.ToString();
                objPlanner.Sche1 = cboAttendanceSchedule1.EditValue.ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811682) ? objPlanner.Sche1 : cboAttendanceSchedule1.EditValue.ToString();
                objPlanner.Sche2 = cboAttendanceSchedule2.EditValue.ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811688) ? objPlanner.Sche2 : cboAttendanceSchedule2.EditValue.ToString();
                objPlanner.Sche3 = cboAttendanceSchedule3.EditValue.ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811694) ? objPlanner.Sche3 : cboAttendanceSchedule3.EditValue.ToString();
                // A blank or whitespace-only leave hour keeps the planner's existing LeaveHour.
                objPlanner.LeaveHour = txtAttendanceLeaveHour.Text.Trim() == "" ? objPlanner.LeaveHour : txtAttendanceLeaveHour.Text.Trim();
                // When a wage editor still equals the value remembered in rememberWork, rememberOT
                // or rememberDiffOT, a fixed string is sent instead of the number. Only edited
                // values are passed through as typed.
                objPlanner.WagesWork = txtWork.EditValue.ToString() == rememberWork ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811700) : txtWork.EditValue.ToString();
                objPlanner.WagesOT = txtOT.EditValue.ToString() == rememberOT ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811708) : txtOT.EditValue.ToString();
                objPlanner.WagesDiffOT = txtDiffOT.EditValue.ToString() == rememberDiffOT ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811716) : txtDiffOT.EditValue.ToString();
                objPlanner.Desc = txtRemark.Text.Trim();

                // Runs after the day-type switch, so it overrides the combo choice. Any leave type
                // other than empty or the two listed strings forces DayType to one fixed value.
                if (objPlanner.LeaveType != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811724) &&
                        objPlanner.LeaveType != "" &&
                        objPlanner.LeaveType != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811730))
                    objPlanner.DayType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811742);

                // Still null when SetProgressBar is called below; each task assigns it before
                // marshalling a progress update to the UI thread.
                ProgressDelegate updatePbDelegate = null;

                // One progress step per selected row, so the bar's maximum equals
                // dtUser.Rows.Count.
                barProgress.Maximum = dtUser.Rows.Count;
                SetProgressBar(updatePbDelegate, 0);

                barProgress.Visibility = System.Windows.Visibility.Visible;

                List<Task> _task = new List<Task>();

                using (BackgroundWorker bwHttp = new BackgroundWorker())
                {
                    bwHttp.DoWork += (z, zz) =>
                    {
                        // A single UserDutySetBatch is shared by all tasks, so SetData is called
                        // for several rows at once from thread-pool threads.
                        UserDutySetBatch UserDutyTmp = new UserDutySetBatch(objPlanner, sUserList, dTimeStart, dTimeEnd);

                        foreach (DataRow dr in dtUser.Rows)
                        {
                            // Each iteration captures its own dr, so every task works on a
                            // distinct row of dtUser.
                            var task = Task.Factory.StartNew(() =>
                            {
                                UserDutyTmp.SetData(dr);
                                updatePbDelegate = (DependencyProperty dp, object val) => barProgress.SetValue(dp, val);
                                // Sets the bar's Value on the UI thread through its Dispatcher.
                                // The value passed is iCount as read before this task's increment.
                                barProgress.Dispatcher.Invoke(updatePbDelegate, DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, iCount++ });
                            });

                            _task.Add(task);
                        }
                        // Blocks the worker thread until every task ends. A task exception
                        // surfaces here as an AggregateException, which becomes zz.Error in
                        // RunWorkerCompleted.
                        Task.WhenAll(_task.ToArray()).Wait();
                    };

                    // Raised on the UI thread that started the worker, so controls and the cursor
                    // can be touched directly here.
                    bwHttp.RunWorkerCompleted += (z, zz) =>
                    {
                        this.Cursor = Cursors.Arrow;

                        barProgress.Visibility = System.Windows.Visibility.Hidden;
                        CtrlLock(true);

                        // The auto-save update runs before the error check, so it happens whether
                        // or not a task failed.
                        if (SystemSettings.AutoSave == true)
                            new AddingFunction().Update(clsConstant.AutoSaveTreeName.EmplView.ToString(), SystemSettings.SystemUserID, SystemSettings.LogonServerAddress);
                        if (zz.Error != null)
                        {
                            // GetBaseException unwraps the AggregateException from the wait above
                            // and shows the innermost message.
                            MainWindow.ShowMessageBox(zz.Error.GetBaseException().Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                        MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual(vChdUmS9oLXzyBgeMrWp.FFijmekjtA3yCkwXNaHL.KEtimrP8YEP(677674))), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                    };

                    // Starts the worker and returns immediately, so Set reaches return true while
                    // rows are still being processed.
                    bwHttp.RunWorkerAsync();
                }

                return true;
            }
            catch
            {
                // The lock is undone only if it was applied. A failure during validation or row
                // collection leaves the controls as they were.
                if (blLocked)
                {
                    this.Cursor = Cursors.Arrow;
                    barProgress.Visibility = System.Windows.Visibility.Hidden;
                    CtrlLock(true);
                }
                return false;
            }
        }

        /// <summary>
        /// Maps SystemSettings.UserFilterBy to an index: Employee is 0, Visitor is 1 and All is 2.
        /// Any other value also yields 0, the same as Employee.
        /// </summary>
        private int GetUserFilterByValue()
        {
            int i = 0;
            switch (AppLib.IngressLib.SystemSettings.UserFilterBy)
            {
                case AppLib.UserSelection.Employee:
                    i = 0;
                    break;
                case AppLib.UserSelection.Visitor:
                    i = 1;
                    break;
                case AppLib.UserSelection.All:
                    i = 2;
                    break;
            }
            return i;
        }

        /// <summary>
        /// Copies the ticked, non-group visible rows into a table with the same schema as
        /// dtSourceUsers. Two columns are forced to fixed values on every row. Any exception is
        /// swallowed, so the table may hold only the rows copied before the failure.
        /// </summary>
        private DataTable GetUserFilter()
        {
            DataTable data = dtSourceUsers.Clone();

            try
            {
                DataRow drow;

                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int RowIndex = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(RowIndex)) continue;

                    var isSelect = Convert.ToBoolean(gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810484)).ToString());
                    if (isSelect == false) continue;

                    drow = data.NewRow();
                    // Every copied cell is converted with ToString, so the target columns receive
                    // text whatever the grid type. A null cell throws, and copying stops at that
                    // row.
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810498)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810506)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810514)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810530)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810546)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810570)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810594)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810606)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810618)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810642)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810666)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810684)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810702)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810736)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810770)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810796)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810822)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810844)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810866)] = gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810890)).ToString();
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810914)] = true;
                    drow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810928)] = 0;
                    data.Rows.Add(drow);
                }
            }
            catch
            {
            }

            return data;
        }

        /// <summary>
        /// Matches filterSearch against each visible row by case-insensitive substring and writes 1
        /// to a cell on a match and 0 otherwise. The fields are tried in order: number, first ID or
        /// visitor card, then name. For example, the filter "jo" becomes "JO" and matches a name
        /// "John" when neither earlier field contains "JO". An empty or whitespace filter writes 0
        /// to every row, and any exception silently ends the pass.
        /// </summary>
        private void SearchUsers()
        {
            try
            {
                string FilterVal = filterSearch.ToUpper();
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int RowIndex = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(RowIndex)) continue;

                    if (string.IsNullOrWhiteSpace(FilterVal))
                    {
                        gridControl1.SetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810954), 0);
                        continue;
                    }

                    // Null cells become empty strings, so they never contain a non-empty filter
                    // and never throw here.
                    string EmpOrNo = ((gridControl1.GetCellValue(RowIndex, sNoColumn) ?? string.Empty)).ToString().ToUpper();
                    string EmpFirstIDOrVisitorCard = ((gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810980))) ?? "").ToString().ToUpper();
                    string EmpName = ((gridControl1.GetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1810992))) ?? "").ToString().ToUpper();

                    if (EmpOrNo.Contains(FilterVal))
                        gridControl1.SetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811016), 1);
                    else if (EmpFirstIDOrVisitorCard.Contains(FilterVal))
                        gridControl1.SetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811042), 1);
                    else if (EmpName.Contains(FilterVal))
                        gridControl1.SetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811068), 1);
                    else
                        gridControl1.SetCellValue(RowIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811094), 0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passing false disables every input and all three buttons while a batch runs, which
        /// prevents a second Set from starting. Passing true enables all of them, including the
        /// wage, leave-hour and leave-type editors that InitControl starts disabled.
        /// </summary>
        private void CtrlLock(Boolean blStatus)
        {
            chkDayType.IsEnabled = blStatus;
            chkLeaveType.IsEnabled = blStatus;
            chkRemark.IsEnabled = blStatus;
            chkSche.IsEnabled = blStatus;
            chkWages.IsEnabled = blStatus;

            DepartmentTreeView.IsEnabled = blStatus;
            gridControl1.IsEnabled = blStatus;
            datStart.IsEnabled = blStatus;
            datEnd.IsEnabled = blStatus;
            cboAttendanceSchedule1.IsEnabled = blStatus;
            cboAttendanceSchedule2.IsEnabled = blStatus;
            cboAttendanceSchedule3.IsEnabled = blStatus;
            cboAttendanceDaytype.IsEnabled = blStatus;
            cboAttendanceLeaveType.IsEnabled = blStatus;
            txtAttendanceLeaveHour.IsEnabled = blStatus;
            txtWork.IsEnabled = blStatus;
            txtOT.IsEnabled = blStatus;
            txtDiffOT.IsEnabled = blStatus;
            txtRemark.IsEnabled = blStatus;

            btnSetCont.IsEnabled = blStatus;
            btnSet.IsEnabled = blStatus;
            btnClose.IsEnabled = blStatus;
        }

        /// <summary>
        /// Restores defaults: today's date in both pickers, the first item in each combo, blank
        /// texts and all option boxes unticked. The wage and leave editors start disabled, while
        /// the option boxes, tree, grid, date pickers and buttons start enabled.
        /// </summary>
        private void InitControl()
        {
            datStart.DisplayDate_Today();
            datEnd.DisplayDate_Today();

            cboAttendanceSchedule1.SelectedIndex = 0;
            cboAttendanceSchedule2.SelectedIndex = 0;
            cboAttendanceSchedule3.SelectedIndex = 0;
            cboAttendanceDaytype.SelectedIndex = 0;
            cboAttendanceLeaveType.SelectedIndex = 0;
            txtAttendanceLeaveHour.Text = "";

            List<string> lstCbo = new List<string>();
            lstCbo = clsRegistrySetting.GetRegSetting(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811120), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811128), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811136), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1811144));
            // The stored wage values are applied only when exactly three are returned. Otherwise
            // txtWork, txtOT and txtDiffOT keep their current text.
            if (lstCbo.Count == 3)
            {
                txtWork.Text = lstCbo[0];
                txtOT.Text = lstCbo[1];
                txtDiffOT.Text = lstCbo[2];
            }

            txtRemark.Text = "";

            // These editors start disabled. Their enabled state is changed again by CtrlLock,
            // which enables them all.
            txtWork.IsEnabled = false;
            txtOT.IsEnabled = false;
            txtDiffOT.IsEnabled = false;
            txtAttendanceLeaveHour.IsEnabled = false;
            cboAttendanceLeaveType.IsEnabled = false;

            chkDayType.IsChecked = false;
            chkLeaveType.IsChecked = false;
            chkRemark.IsChecked = false;
            chkSche.IsChecked = false;
            chkWages.IsChecked = false;

            chkDayType.IsEnabled = true;
            chkLeaveType.IsEnabled = true;
            chkRemark.IsEnabled = true;
            chkSche.IsEnabled = true;
            chkWages.IsEnabled = true;

            DepartmentTreeView.IsEnabled = true;
            gridControl1.IsEnabled = true;
            btnSetCont.IsEnabled = true;
            btnSet.IsEnabled = true;
            btnClose.IsEnabled = true;
            datStart.IsEnabled = true;
            datEnd.IsEnabled = true;
        }
  #endregion
    }
}
