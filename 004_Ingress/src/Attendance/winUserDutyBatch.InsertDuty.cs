/*
 * Applies a batch of duty-planner settings to one user over a date range, and keeps the batch
 * window's grid, header check box and progress bar in step. InsertUserDuty walks each day, takes
 * the base schedule from the monthly row in dtUser, lets the date's entry in dtOverWrite override
 * it, and creates a planner record when the user has none for that date. It then writes only the
 * columns the planner control enables and logs every day. SetViewFlag, SetViewHeaderChecked and
 * OnSetChecked all work on gridControl1's "Select" column, and GetNewUser builds the table that
 * grid shows from dtSourceUsers.
 */
using AppLib;
using Ingress.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winUserDutyBatch.xaml
    /// </summary>
    public partial class winUserDutyBatch
    {
        void InsertUserDuty(System.Data.DataTable dtUser, System.Data.DataTable dtOverWrite, System.Data.DataRow drUser, DateTime startDate, 
                                DateTime endDate, UserDutyPlanner ucPlanner)
        {
            List<string> lstColumn = new List<string>();
            List<object> lstData = new List<object>();

            // Fallback schedule code, used when no monthly row exists for the first day processed.
            string strScheduleCode = AppLib.IngressLib.attLanguage.getLanguage_ScheduleCode(32);
            // These values live outside the day loop, so a day with no matching monthly row or
            // override row keeps the previous day's values.
            string strSche1 = string.Empty;
            string strSche2 = string.Empty;
            string strSche3 = string.Empty;
            string strLeaveCode = string.Empty;
            string strScheDesc1 = string.Empty;
            string strScheDesc2 = string.Empty;
            string strScheDesc3 = string.Empty;

            string strLeaveType = string.Empty;
            string strDayType = string.Empty;
            string strDescr = string.Empty;

            try
            {
                // One pass per calendar day; an exception on any day stops the loop, and days
                // already written stay written.
                foreach (System.DateTime datLoopDate in AppLib.lib.clsFuncs.EachDay(startDate, endDate))
                {
                    // Days before the user's StartDate or after their EndDate are skipped, so
                    // nothing is created or logged for them.
                    if (AppLib.lib.clsCommon.ToDateTime(drUser[AppLib.IngressLib.Enum.eIngressUserFields.StartDate].ToString()) > datLoopDate ||
                        AppLib.lib.clsCommon.ToDateTime(drUser[AppLib.IngressLib.Enum.eIngressUserFields.EndDate].ToString()) < datLoopDate) continue;

                    // dtUser holds one row per user, year and month, with one column per day of
                    // the month.
                    System.Data.DataRow[] dr = dtUser.Select("UserID=" + drUser[AppLib.IngressLib.Enum.eIngressUserFields.UserID].ToString()
                                                                        + " And Year = " + datLoopDate.Year.ToString() + " And Month = " + datLoopDate.Month.ToString());

                    // The column name is a prefix plus the day number, so the 7th reads "NO7",
                    // "Sche17", "Sche27", "Sche37" and "LeaveType7".
                    if (dr.Length > 0)
                    {
                        strScheduleCode = dr[0]["NO" + datLoopDate.Day.ToString()].ToString();
                        strSche1 = dr[0]["Sche1" + datLoopDate.Day.ToString()].ToString();
                        strSche2 = dr[0]["Sche2" + datLoopDate.Day.ToString()].ToString();
                        strSche3 = dr[0]["Sche3" + datLoopDate.Day.ToString()].ToString();
                        strLeaveCode = dr[0]["LeaveType" + datLoopDate.Day.ToString()].ToString();
                    }

                    // This lookup matches on the date alone in "yyyy-MM-dd" form and takes the
                    // first row found.
                    System.Data.DataRow[] drOver = dtOverWrite.Select("ListDate='" + datLoopDate.ToString("yyyy-MM-dd") + "'");

                    if (drOver.Length > 0)
                    {
                        // When the override row has a schedule ID, the code becomes "code-name";
                        // otherwise the monthly value is kept.
                        strScheduleCode = AppLib.lib.clsCommon.ToString(drOver[0][AppLib.IngressLib.Enum.eDef_Field.intScheduleCodeID]) != string.Empty ?
                                                AppLib.lib.clsCommon.ToString(drOver[0][AppLib.IngressLib.Enum.eDef_Field.strScheduleCode]) + "-" + AppLib.lib.clsCommon.ToString(drOver[0][AppLib.IngressLib.Enum.eDef_Field.strScheduleName]) : strScheduleCode;
                        // Each override description replaces the monthly value only when it is
                        // non-empty.
                        strSche1 = AppLib.lib.clsCommon.ToString(drOver[0]["Sche1Desc"]) != string.Empty ? AppLib.lib.clsCommon.ToString(drOver[0]["Sche1Desc"]) : strSche1;
                        strSche2 = AppLib.lib.clsCommon.ToString(drOver[0]["Sche2Desc"]) != string.Empty ? AppLib.lib.clsCommon.ToString(drOver[0]["Sche2Desc"]) : strSche2;
                        strSche3 = AppLib.lib.clsCommon.ToString(drOver[0]["Sche3Desc"]) != string.Empty ? AppLib.lib.clsCommon.ToString(drOver[0]["Sche3Desc"]) : strSche3;
                        strLeaveCode = AppLib.lib.clsCommon.ToString(drOver[0]["LeaveDesc"]) != string.Empty ? AppLib.lib.clsCommon.ToString(drOver[0]["LeaveDesc"]) : strLeaveCode;
                    }

                    // This lookup matches on both the user and the date, using the display date
                    // format, and decides whether a planner record already exists.
                    System.Data.DataRow[] single = dtOverWrite.Select("UserID=" + drUser[AppLib.IngressLib.Enum.eIngressUserFields.UserID].ToString()
                                                                        + " And ListDate='" + datLoopDate.ToString(AppLib.AppLibConst.EN_DB_DATEFORMAT_DISPLAY) + "'");

                    if (single.Length > 0)
                    {
                        strScheDesc1 = AppLib.lib.clsCommon.ToString(single[0]["Sche1Desc"]);
                        strScheDesc2 = AppLib.lib.clsCommon.ToString(single[0]["Sche2Desc"]);
                        strScheDesc3 = AppLib.lib.clsCommon.ToString(single[0]["Sche3Desc"]);
                        // The leave type is held as "ID-description" so it can be compared with
                        // the planner control's LeaveType string.
                        strLeaveType = AppLib.lib.clsCommon.ToString(single[0][AppLib.IngressLib.Enum.eDef_Field.intLeaveTypeID]) + "-" + AppLib.lib.clsCommon.ToString(single[0]["LeaveDesc"]);
                        strDayType = AppLib.lib.clsCommon.ToString(single[0][AppLib.IngressLib.Enum.eDef_Field.strDayType]);
                        strDescr = AppLib.lib.clsCommon.ToString(single[0][AppLib.IngressLib.Enum.eDef_Field.strDescription]);
                    }
                    else
                    {
                        // With no record for this user and date, one is created first so the
                        // update below has a row to write. The stored values are cleared so every
                        // comparison below runs against empty strings.
                        AppLib.lib.clsSQL.Planner_Create(drUser[AppLib.IngressLib.Enum.eIngressUserFields.UserID].ToString(), datLoopDate,
                                                                            drUser[AppLib.IngressLib.Enum.eIngressUserFields.EnrollNumber].ToString());
                        strDescr = strScheDesc3 = strScheDesc2 = strScheDesc1 = strDayType = strLeaveType = string.Empty;
                    }

                    // Fresh lists each day stop one day's columns from leaking into the next day's
                    // update. The two lists pair by index.
                    lstColumn = new List<string>();
                    lstData = new List<object>();

                    if (ucPlanner.IsSche)
                    {
                        // A schedule column is written only when the control's value differs from
                        // the stored override. A value equal to the monthly schedule is written as
                        // an empty string instead of being repeated.
                        if (ucPlanner.Sche1 != strScheDesc1)
                        {
                            strScheDesc1 = (ucPlanner.Sche1 == strSche1 ? "" : ucPlanner.Sche1);
                            lstColumn.Add("Sche1");
                            lstData.Add(strScheDesc1);
                        }
                        if (ucPlanner.Sche2 != strScheDesc2)
                        {
                            strScheDesc2 = (ucPlanner.Sche2 == strSche2 ? "" : ucPlanner.Sche2);
                            lstColumn.Add("Sche2");
                            lstData.Add(strScheDesc2);
                        }
                        if (ucPlanner.Sche3 != strScheDesc3)
                        {
                            strScheDesc3 = (ucPlanner.Sche3 == strSche3 ? "" : ucPlanner.Sche3);
                            lstColumn.Add("Sche3");
                            lstData.Add(strScheDesc3);
                        }
                    }

                    // Wage fields are written every day whenever wages are enabled, each converted
                    // to an integer, with no comparison to stored values.
                    if (ucPlanner.IsWages)
                    {
                        lstColumn.Add("WagesWork");
                        lstColumn.Add("WagesOT");
                        lstColumn.Add("WagesDiffOT");
                        lstData.Add(AppLib.lib.clsCommon.ToInt(ucPlanner.WagesWork));
                        lstData.Add(AppLib.lib.clsCommon.ToInt(ucPlanner.WagesOT));
                        lstData.Add(AppLib.lib.clsCommon.ToInt(ucPlanner.WagesDiffOT));
                    }

                    // DayType is written here only when the leave type changed. LeaveType and
                    // LeaveHour are written every time leave editing is enabled.
                    if (ucPlanner.IsLeaveType)
                    {
                        if (ucPlanner.LeaveType != strLeaveType)
                        {
                            strLeaveType = (ucPlanner.LeaveType == strScheduleCode ? "" : ucPlanner.LeaveType);
                            lstColumn.Add("DayType");
                            lstData.Add(ucPlanner.DayType);
                        }
                        lstColumn.Add("LeaveType");
                        // The default full-leave code is stored as the string itself; any other
                        // leave type is converted to an integer ID.
                        if (ucPlanner.LeaveType == AppLib.AppLibConst.EN_DEFAULT_FULLLEAVETYPE) lstData.Add(ucPlanner.LeaveType);
                        else lstData.Add(AppLib.lib.clsCommon.ToInt(ucPlanner.LeaveType));
                        lstColumn.Add("LeaveHour");
                        // In hour-minute mode the entered hours go through ConvertHHTOHM before
                        // being stored as a double.
                        if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute) lstData.Add(AppLib.lib.clsCommon.ToDouble(AppLib.lib.clsFuncs.ConvertHHTOHM(ucPlanner.LeaveHour)));
                        else lstData.Add(AppLib.lib.clsCommon.ToDouble(ucPlanner.LeaveHour));
                    }
                    else if (ucPlanner.IsDayType)
                    {
                        if (ucPlanner.DayType != strDayType)
                        {
                            // A day type equal to the first monthly schedule value is stored as an
                            // empty string.
                            strDayType = ucPlanner.DayType == strSche1 ? "" : ucPlanner.DayType;
                            lstColumn.Add("DayType");
                            lstData.Add(strDayType);
                        }
                    }

                    if (ucPlanner.IsRemark)
                    {
                        if (ucPlanner.Desc != strDescr)
                        {
                            // The column name goes through SQLEscape and the text through
                            // AddSlashToSpecialChar before being handed to the update.
                            lstColumn.Add(AppLib.lib.clsFuncs.SQLEscape("Description"));
                            lstData.Add(AppLib.lib.clsCommon.AddSlashToSpecialChar(ucPlanner.Desc));
                        }
                    }
                    // Called every day, even when no planner option added any column.
                    AppLib.lib.clsSQL.Planner_UpdateMultiRecord(drUser[AppLib.IngressLib.Enum.eIngressUserFields.UserID].ToString(), datLoopDate, lstColumn, lstData);

                    // One attendance-log entry per processed day, keyed by user ID and enroll
                    // number.
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog(" (" + AppLib.IngressLib.attLanguage.getLanguage_ScheduleCode(22) + ") "
                                            , drUser[AppLib.IngressLib.Enum.eIngressUserFields.UserID].ToString() + "[" + drUser[AppLib.IngressLib.Enum.eIngressUserFields.EnrollNumber].ToString()
                                            , AppLib.lib.clsConst.EN_Campaign_Insert, AppLib.lib.clsConst.EN_Log_Insert, ""
                                            , datLoopDate.ToString(AppLib.AppLibConst.EN_DB_DATEFORMAT_DISPLAY));
                }// of datLoopDate
            }// of try
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller cannot tell whether every
                // day was written.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "InsertUserDuty"
                                                            , ex.Message);
            }
        }

        //Delegate method to assgin the Value of Progress to the ProgressBar
        delegate void ProgressDelegate(DependencyProperty valueProperty, object v);
        /// <summary>
        /// Whatever delegate the caller passes is replaced with one bound to barProgress.SetValue.
        /// Dispatcher.Invoke waits until the UI thread has set the value at Background priority.
        /// The count is cast to double to match the editor's Value property.
        /// </summary>
        void SetProgressBar(ProgressDelegate progress, int intProcessed)
        {
            try
            {
                progress = new ProgressDelegate(barProgress.SetValue);
                base.Dispatcher.Invoke(progress, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)intProcessed });
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "SetProgressBar"
                                                            , ex.Message);
            }
        }

        /// <summary>
        /// Lets the UI process pending work without returning from the current method. PushFrame
        /// runs a nested message loop. The Background-priority callback queued just before it is
        /// reached only after higher-priority items such as rendering have run, and it ends the
        /// frame by setting Continue to false.
        /// </summary>
        void NonBlockingSleep()
        {
            System.Windows.Threading.DispatcherFrame _PendingFrame = new System.Windows.Threading.DispatcherFrame();

            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                            new SendOrPostCallback(delegate
            {
                _PendingFrame.Continue = false;
            }), _PendingFrame);

            System.Windows.Threading.Dispatcher.PushFrame(_PendingFrame);
        }

        /// <summary>
        /// Recounts ticked rows so the header check box shows checked only when every visible row
        /// is ticked.
        /// </summary>
        protected void SetViewFlag()
        {
            int intSelected = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rsHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group rows have no "Select" value and are left out of the count.
                    if (!gridControl1.IsGroupRowHandle(rsHandle))
                    {
                        bool bSelected = AppLib.lib.clsCommon.ToBoolean(gridControl1.GetCellValue(rsHandle, "Select"));
                        if (bSelected == true)
                        {
                            intSelected += 1;
                            // The ticked value is written back and committed so any pending cell
                            // edit is pushed into the data source.
                            gridControl1.SetCellValue(rsHandle, "Select", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }
                // The count must equal VisibleRowCount and be non-zero. Five of five ticked gives
                // a checked header, four of five gives unchecked, and an empty grid stays
                // unchecked.
                if (intSelected == gridControl1.VisibleRowCount && intSelected != 0)
                    SetViewHeaderChecked(true);
                else SetViewHeaderChecked(false);
            }
            catch (Exception exp)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Tree Diagram"
                                                        , "SetViewFlag()", exp.Message);
            }
        }

        /// <summary>
        /// Rebuilds the first column's header as a check box in the given state and wires its mouse
        /// handler.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckEdit(status, delegate (object sender, System.Windows.Input.MouseButtonEventArgs e)
                {
                    try
                    {
                        CheckEdit _obj = sender as CheckEdit;
                        // The handler goes by the check box's state when it runs. If checked, it
                        // clears every row's "Select" and the grid selection; otherwise it sets
                        // both.
                        if (_obj.IsChecked == true)
                        {
                            OnSetChecked(false);
                            gridControl1.UnselectAll();
                        }
                        else
                        {
                            OnSetChecked(true);
                            gridControl1.SelectAll();
                        }
                        // Committing and refocusing push the new values into the data source
                        // before the user keeps working.
                        gridControl1.View.CommitEditing();
                        gridControl1.Focus();
                    }
                    catch (Exception ex)
                    {
                        AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winUserDutyBatch"
                                                                , "SetViewHeaderChecked()", ex.Message);
                    }
                });
            }
            catch (Exception exp)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Tree Diagram"
                                                        , "SetViewHeaderChecked()", exp.Message);
            }
        }

        /// <summary>
        /// Writes the same "Select" value into every visible data row, skipping group rows.
        /// </summary>
        private void OnSetChecked(bool status)
        {
            // BeginDataUpdate holds grid refreshes until EndDataUpdate. The finally block calls
            // EndDataUpdate even when a row update throws.
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rsHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rsHandle))
                    {
                        gridControl1.SetCellValue(rsHandle, "Select", status);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Tree Diagram"
                                                        , "OnSetChecked()", ex.Message);
            }
            finally { gridControl1.EndDataUpdate(); }
        }
        
        /// <summary>
        /// Builds the grid table by copying dtSource and appending user rows from dtSourceUsers.
        /// Whatever dtUser the caller passes is replaced inside the method, and the caller's
        /// reference is left unchanged.
        /// </summary>
        DataTable GetNewUser(DataTable dtSource, DataTable dtUser)
        {
            DataTable dtFinal = dtSource.Copy();
            DataRow drNew;

            if (dtSource.Rows.Count > 0)
            {
                // Keeps the users in dtSourceUsers whose user ID is absent from dtSource, ordered
                // by attendance group and then user. If dtSource holds users 1 and 2 and
                // dtSourceUsers holds 1, 2 and 3, only user 3 is appended.
                var differenceQuery = (from DataRow order in dtSourceUsers.AsEnumerable()
                                                    select order).Except(dtSource.AsEnumerable(), new DataRowsComparer_UserID())
                                                   .OrderBy(x => x.Field<string>(AppLib.IngressLib.Enum.eDef_Field.IngressAttGrp))
                                                   .ThenBy(x => x.Field<string>(AppLib.IngressLib.Enum.eDef_Field.User));

                // CopyToDataTable needs at least one row, so an empty difference becomes an empty
                // clone of dtSource's schema.
                dtUser = differenceQuery.Any() ? differenceQuery.CopyToDataTable() : dtSource.Clone();

                foreach (DataRow dr in dtUser.Rows)
                {
                    // Each new row copies eleven fields as strings. It starts unticked with a
                    // progress value of 0, so dtFinal must have "Select" and "barProgress"
                    // columns.
                    drNew = dtFinal.NewRow();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.EnrollNumber] = dr[AppLib.IngressLib.Enum.eIngressUserFields.EnrollNumber].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.UserID] = dr[AppLib.IngressLib.Enum.eIngressUserFields.UserID].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.EmpCode] = dr[AppLib.IngressLib.Enum.eIngressUserFields.EmpCode].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.SortName] = dr[AppLib.IngressLib.Enum.eIngressUserFields.SortName].ToString();
                    drNew[AppLib.IngressLib.Enum.eDef_Field.IngressAttGrp] = dr[AppLib.IngressLib.Enum.eDef_Field.IngressAttGrp].ToString();
                    drNew[AppLib.IngressLib.Enum.eCostCenter.CostName] = dr[AppLib.IngressLib.Enum.eCostCenter.CostName].ToString();
                    drNew[AppLib.IngressLib.Enum.eLevelAccess.LevelName] = dr[AppLib.IngressLib.Enum.eLevelAccess.LevelName].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.Department] = dr[AppLib.IngressLib.Enum.eIngressUserFields.Department].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.Position] = dr[AppLib.IngressLib.Enum.eIngressUserFields.Position].ToString();
                    drNew[AppLib.IngressLib.Enum.eDef_Field.strGender] = dr[AppLib.IngressLib.Enum.eDef_Field.strGender].ToString();
                    drNew[AppLib.IngressLib.Enum.eDef_Field.User] = dr[AppLib.IngressLib.Enum.eDef_Field.User].ToString();
                    drNew["Select"] = false;
                    drNew["barProgress"] = 0;

                    dtFinal.Rows.Add(drNew);
                }
                return dtFinal;
            }
            else
            {
                // With an empty dtSource, every row of dtSourceUsers is appended in its existing
                // order, without the sort used above.
                foreach (DataRow dr in dtSourceUsers.Rows)
                {
                    drNew = dtFinal.NewRow();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.EnrollNumber] = dr[AppLib.IngressLib.Enum.eIngressUserFields.EnrollNumber].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.UserID] = dr[AppLib.IngressLib.Enum.eIngressUserFields.UserID].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.EmpCode] = dr[AppLib.IngressLib.Enum.eIngressUserFields.EmpCode].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.SortName] = dr[AppLib.IngressLib.Enum.eIngressUserFields.SortName].ToString();
                    drNew[AppLib.IngressLib.Enum.eDef_Field.IngressAttGrp] = dr[AppLib.IngressLib.Enum.eDef_Field.IngressAttGrp].ToString();
                    drNew[AppLib.IngressLib.Enum.eCostCenter.CostName] = dr[AppLib.IngressLib.Enum.eCostCenter.CostName].ToString();
                    drNew[AppLib.IngressLib.Enum.eLevelAccess.LevelName] = dr[AppLib.IngressLib.Enum.eLevelAccess.LevelName].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.Department] = dr[AppLib.IngressLib.Enum.eIngressUserFields.Department].ToString();
                    drNew[AppLib.IngressLib.Enum.eIngressUserFields.Position] = dr[AppLib.IngressLib.Enum.eIngressUserFields.Position].ToString();
                    drNew[AppLib.IngressLib.Enum.eDef_Field.strGender] = dr[AppLib.IngressLib.Enum.eDef_Field.strGender].ToString();
                    drNew[AppLib.IngressLib.Enum.eDef_Field.User] = dr[AppLib.IngressLib.Enum.eDef_Field.User].ToString();
                    drNew["Select"] = false;
                    drNew["barProgress"] = 0;

                    dtFinal.Rows.Add(drNew);
                }
                return dtFinal;
            }
        }
    }
}
