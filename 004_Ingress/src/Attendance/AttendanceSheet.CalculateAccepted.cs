/*
 * Rebuilds one attendance row's punch list from the rows ticked in the win_job grid, then writes
 * the resulting times and special-day codes back into the sheet's own grid. The accept handler
 * walks the visible job-grid rows in order, pairing them into IN and OUT punches in the DataTable
 * held in the row's DATA column. The schedule's device lists and double-punch window decide which
 * ticked rows become punches. Surplus rows are then trimmed, grace-period rounding is applied to
 * the first IN and last OUT, and CalculateWorkOTShortJobCosting supplies the calendar codes. Two
 * small handlers convert typed time input in 24-hour mode and open a payroll window chosen by
 * country name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using DevExpress.Data.Filtering;



using AppLib.lib;
using AppLib.core;
using AppLib.IngressLib;
using Newtonsoft.Json;
using AppLib;
using AppLib.model;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl
    {
        private void btnCalculateAccepted_Click(object sender, RoutedEventArgs e)
        {
            string strMark = string.Empty;
            string strTime = string.Empty;

            bool IsChecked = false;
            bool isIn = false;

            // round_in and round_in_min are reused for both the IN and the OUT rounding settings.
            // nPunch counts the IN punches placed and is later the cutoff below which dt rows are
            // kept.
            int round_in = 0, round_in_min = 0, nPunch = 0, count = 0;

            // list_index is the dt row the next punch is written to, and it advances only after an
            // OUT is placed. round_min and round_index start at -1; round_index and strTime come
            // back by ref from Get_Rounding_Audit.
            int list_index = 0, round_min = -1, round_index = -1, total = 0, rowHandle = 0;

            try
            {
                if (dr != null)
                {
                    // Only timeclock-category employees are recalculated; for any other category
                    // the method skips straight to closing win_job.
                    if (drv.Row[clsEnum.Employee.Category.ToString()].ToString() == Constants.CATEGORY_TIMECLOCK)
                    {
                        // The `as` cast yields null if the DATA cell holds no DataTable; the first
                        // use of dt would then throw, and the catch below logs the error.
                        DataTable dt = drv.Row[clsEnum.Attendance.DATA.ToString()] as DataTable;

                        ObjSche objSche = new ObjSche();
                        ObjScheSettings objScheSettings = new ObjScheSettings();

                        DateTime currentDate = clsCommon.ToDateTime(drv.Row[clsEnum.Attendance.AttendanceDate.ToString()].ToString());
                        // objSche is filled for this attendance date and schedule ID. It supplies
                        // in_device, out_device, double_punch and the rounding values used below.
                        clsFuncs.SetObjectSchedule(objSche, objScheSettings, currentDate, clsCommon.ToInt(drv.Row[clsEnum.Employee.ScheduleID.ToString()]));

                        DataControlBase dataControl = (DataControlBase)win_job.gridControl1;

                        // Rows are visited in visible order, so the job grid's current sort and
                        // filter decide the punch order. Group rows are skipped because they carry
                        // no cell values.
                        for (int i = 0; i < dataControl.VisibleRowCount; i++)
                        {
                            rowHandle = win_job.gridControl1.GetRowHandleByVisibleIndex(i);

                            if (!win_job.gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                IsChecked = Convert.ToBoolean(dataControl.GetCellValue(rowHandle, Constants.CHECKBOX));

                                strMark = IsChecked ? "True" : "False";

                                // Only rows whose tick differs from status_accepted are appended
                                // to strQuery. For example, a ticked row with status_accepted
                                // "False" and in_out_id 57 adds "True|57,".
                                if (strMark != ((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "status_accepted").ToString())
                                    strQuery += strMark + "|" + ((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "in_out_id").ToString() + ",";


                                // total is the minute-of-day of the reference punch for the
                                // double-punch check. When not inside a pair it comes from the
                                // previous dt row, and when inside a pair from the current one. In
                                // Hour24 format the time column is converted with
                                // ConvertAMPMTo2400; otherwise time_24 is read directly.
                                if (isIn == false && list_index != 0)
                                    total = clsFuncs.GetTotalMinute(SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsFuncs.ConvertAMPMTo2400(dt.Rows[list_index - 1]["time"].ToString()) : dt.Rows[list_index - 1]["time_24"].ToString());
                                else if (isIn)
                                    total = clsFuncs.GetTotalMinute(SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsFuncs.ConvertAMPMTo2400(dt.Rows[list_index]["time"].ToString()) : dt.Rows[list_index]["time_24"].ToString());

                                // This realigns dt before the tick is considered. Past the end,
                                // AddRow(dt, 0) supplies a row; otherwise doublePunch is applied
                                // to the existing one. If that row is already an IN, the state
                                // flips to inside a pair and nPunch counts it, even when this grid
                                // row is unticked.
                                if (isIn == false)
                                {
                                    if (list_index + 1 > dt.Rows.Count)
                                        AddRow(dt, 0);
                                    else
                                        doublePunch(dt, list_index);

                                    if (dt.Rows[list_index]["punch_type"].ToString() == Constants.PTYPE_IN)
                                    {
                                        isIn = true;
                                        nPunch++;
                                    }
                                }
                                else
                                {
                                    // Inside a pair, a row is ensured at list_index. If it is
                                    // already an OUT, the pair is closed and list_index moves on.
                                    if (list_index + 1 > dt.Rows.Count)
                                        AddRow(dt, 0);

                                    if (dt.Rows[list_index]["punch_type"].ToString() == Constants.PTYPE_OUT)
                                    {
                                        isIn = false;
                                        list_index++;
                                    }
                                }

                                // A ticked row then tries to add a punch. The branch follows isIn
                                // as just updated above, so the row becomes an IN when outside a
                                // pair and an OUT when inside one.
                                if (IsChecked == true)
                                {
                                    if (!isIn)
                                    {
                                        // The first pair (list_index 0) takes an IN with only the
                                        // device check. Later INs from rows with an empty
                                        // device_name must also pass the double-punch window.
                                        if (list_index != 0)
                                        {
                                            // With a named device, the IN is accepted when
                                            // in_device is empty or contains that device name.
                                            if (((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "device_name").ToString() != "")
                                            {
                                                if ((objSche.in_device.Count == 0) || (objSche.in_device.Contains(((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "device_name").ToString())))
                                                {
                                                    _InsertDataToDataTable(dt, list_index, rowHandle, clsEnum.PunchType.IN.ToString(), string.Empty);

                                                    isIn = true;
                                                    nPunch++;
                                                }
                                            }
                                            else
                                            {
                                                // A double_punch of 0 disables the window. Otherwise
                                                // diff_min must exceed total + double_punch: with
                                                // total 540 and double_punch 5, a diff_min of 543 is
                                                // rejected because 545 < 543 is false, while 550 is
                                                // accepted.
                                                if (objSche.double_punch == 0 || total + objSche.double_punch < clsCommon.ToInt(((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "diff_min")))
                                                {
                                                    if ((objSche.in_device.Count == 0) || (objSche.in_device.Contains(((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "device_name").ToString())))
                                                    {
                                                        // 已有In時，計算double punch是否有效
                                                        _InsertDataToDataTable(dt, list_index, rowHandle, clsEnum.PunchType.IN.ToString(), string.Empty);

                                                        isIn = true;
                                                        nPunch++;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if ((objSche.in_device.Count == 0) || (objSche.in_device.Contains(((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "device_name").ToString())))
                                            {
                                                _InsertDataToDataTable(dt, list_index, rowHandle, clsEnum.PunchType.IN.ToString(), string.Empty);

                                                isIn = true;
                                                nPunch++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // OUT punches mirror the IN rules but use out_device. Rows
                                        // with an empty device_name must also pass the
                                        // double-punch window.
                                        if (((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "device_name").ToString() != "")
                                        {
                                            if ((objSche.out_device.Count == 0) || (objSche.out_device.Contains(((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "device_name").ToString())))
                                            {
                                                _InsertDataToDataTable(dt, list_index, rowHandle, clsEnum.PunchType.OUT.ToString(), string.Empty);

                                                isIn = false;
                                                list_index++;
                                            }
                                        }
                                        else
                                        {
                                            if ((objSche.out_device.Count == 0) || (objSche.out_device.Contains(((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "device_name").ToString())))
                                            {
                                                if (objSche.double_punch == 0 || total + objSche.double_punch < clsCommon.ToInt(((DataControlBase)win_job.gridControl1).GetCellValue(rowHandle, "diff_min")))
                                                {
                                                    _InsertDataToDataTable(dt, list_index, rowHandle, clsEnum.PunchType.OUT.ToString(), string.Empty);

                                                    isIn = false;
                                                    list_index++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Rows from index nPunch upward are surplus. The loop runs backward so
                        // that removing a row does not shift rows still to be visited; with 5 rows
                        // and nPunch 2 it visits 4, 3, then 2.
                        if (dt.Rows.Count > nPunch)
                        {
                            count = dt.Rows.Count - 1;

                            for (int i = count; i >= nPunch; --i)
                            {
                                // Rows with an approved, pre-approved or auto-approved overtime
                                // status, a valid exception group, or cradle-out mode are kept and
                                // passed through doublePunch. All other surplus rows are removed.
                                if ((dt.Rows[i]["eg_id"].ToString() == Constants.OVERTIME_APPROVAL_APPROVED) ||
                                    (dt.Rows[i]["eg_id"].ToString() == Constants.OVERTIME_APPROVAL_PRE_APPROVED) ||
                                    (dt.Rows[i]["eg_id"].ToString() == Constants.OVERTIME_APPROVAL_AUTO_APPROVED) ||
                                    (dt.Rows[i]["eg_id"].ToString() == Constants.EXCEPTION_GROUP_VALID) ||
                                    (dt.Rows[i]["punch_mode"].ToString() == Constants.PMODE_CRADLE_OUT))
                                {
                                    doublePunch(dt, i);
                                }
                                else
                                    dt.Rows.Remove(dt.Rows[i]);
                            }
                        }

                        // Grace-period rounding runs only under that rounding mode and only when
                        // dt has rows. Each end is rounded only when both of its rounding values
                        // are nonzero.
                        if (objSche.rounding == Constants.GRACE_PERIOD_ROUND && dt.Rows.Count > 0)
                        {
                            // The first row is rounded only when its time is non-empty and its
                            // in_out_id is IN. The time returned in strTime is written back,
                            // converted with Convert2400ToAMPM when the format is Hour24.
                            if (dt.Rows[0]["time"].ToString() != string.Empty && dt.Rows[0]["in_out_id"].ToString() == Constants.IN)
                            {
                                round_in = objSche.round_in;
                                round_in_min = objSche.round_in_min;

                                if (round_in != 0 && round_in_min != 0)
                                {
                                    round_min = clsFuncs.GetTotalMinute(SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsFuncs.ConvertAMPMTo2400(dt.Rows[0]["time"].ToString()) : dt.Rows[0]["time_24"].ToString());
                                    AttendanceAlgorithm.Get_Rounding_Audit(objSche, round_in, round_in_min, round_min, clsFuncs.ConvertAMPMTo2400(dt.Rows[0]["time"].ToString()), ref round_index, ref strTime);

                                    dt.Rows[0]["time"] = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsFuncs.Convert2400ToAMPM(strTime) : strTime;
                                }
                            }

                            // The last row uses the OUT settings. With a single-row dt, both
                            // roundings can apply to the same row, and the second works from the
                            // already rounded time.
                            if (dt.Rows[dt.Rows.Count - 1]["time"].ToString() != string.Empty && dt.Rows[dt.Rows.Count - 1]["in_out_id"].ToString() == Constants.OUT)
                            {
                                round_in = objSche.round_out;
                                round_in_min = objSche.round_out_min;

                                if (round_in != 0 && round_in_min != 0)
                                {
                                    round_min = clsFuncs.GetTotalMinute(SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsFuncs.ConvertAMPMTo2400(dt.Rows[dt.Rows.Count - 1]["time"].ToString()) : dt.Rows[dt.Rows.Count - 1]["time_24"].ToString());
                                    AttendanceAlgorithm.Get_Rounding_Audit(objSche, round_in, round_in_min, round_min, clsFuncs.ConvertAMPMTo2400(dt.Rows[dt.Rows.Count - 1]["time"].ToString()), ref round_index, ref strTime);

                                    dt.Rows[dt.Rows.Count - 1]["time"] = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? clsFuncs.Convert2400ToAMPM(strTime) : strTime;
                                }
                            }
                        }

                        int groupIndex = clsCommon.ToInt(drv.Row[clsEnum.Overtime.GroupIndex.ToString()].ToString());
                        // rowHandle here still holds the value left by the final pass of the
                        // job-grid loop, and it is also the handle used for every SetCellValue
                        // below.
                        int totalMinute = clsFuncs.GetTotalMinuteByHour(((DataControlBase)gridControl1).GetCellDisplayText(rowHandle, clsEnum.Employee.TotalHour.ToString()));
                        string allowancePattern = drv.Row[clsEnum.Overtime.AllowancePattern.ToString()].ToString();

                        // arrCalendar is indexed 0 to 2, with "-" meaning no code. Entry 1 may
                        // hold two calendars separated by "|": "X|Y" gives X and Y, while "X"
                        // gives X and leaves the second as "-".
                        string[] arrCalendar = clsFuncs.CalculateWorkOTShortJobCosting(objSche, dt, groupIndex, drv.Row[clsEnum.Overtime.SpecialDayType.ToString()].ToString(), totalMinute, allowancePattern);
                        string[] arr = arrCalendar[1].Split('|');

                        string strSpecialCalendar = "-", strSpecialCalendar2 = "-";

                        if (arr.Length == 2)
                        {
                            strSpecialCalendar = arr[0];
                            strSpecialCalendar2 = arr[1];
                        }
                        else
                            strSpecialCalendar = arr[0];

                        ((DataControlBase)gridControl1).BeginDataUpdate();

                        // The first dt row supplies the in times and the last row supplies the out
                        // times, with charge values taken from hr_time. These cell writes happen
                        // between BeginDataUpdate and EndDataUpdate.
                        if (dt.Rows.Count > 0) // 修改班表時顯示正確時間
                        {
                            gridControl1.SetCellValue(rowHandle, "actual_in", dt.Rows[0]["time"].ToString());             // Time IN
                            gridControl1.SetCellValue(rowHandle, "valid_in", dt.Rows[0]["time"].ToString());
                            gridControl1.SetCellValue(rowHandle, "charge_in", dt.Rows[0]["hr_time"].ToString());

                            gridControl1.SetCellValue(rowHandle, "actual_out", dt.Rows[dt.Rows.Count - 1]["time"].ToString());      // Time OUT
                            gridControl1.SetCellValue(rowHandle, "valid_out", dt.Rows[dt.Rows.Count - 1]["time"].ToString());
                            gridControl1.SetCellValue(rowHandle, "charge_out", dt.Rows[dt.Rows.Count - 1]["hr_time"].ToString());
                        }
                        else // 沒有出席記錄時必須清空Time In/Out & Charge Hr欄位
                        {
                            gridControl1.SetCellValue(rowHandle, "actual_in", string.Empty);
                            gridControl1.SetCellValue(rowHandle, "valid_in", string.Empty);
                            gridControl1.SetCellValue(rowHandle, "charge_in", 0);

                            gridControl1.SetCellValue(rowHandle, "actual_out", string.Empty);
                            gridControl1.SetCellValue(rowHandle, "valid_out", string.Empty);
                            gridControl1.SetCellValue(rowHandle, "charge_out", 0);
                        }

                        // Each code column gets its value, or an empty string for "-". The
                        // matching charge_hr column is set to 0 in both branches.
                        if (arrCalendar[0] != "-")
                        {
                            gridControl1.SetCellValue(rowHandle, "special_day_type", arrCalendar[0]);
                            gridControl1.SetCellValue(rowHandle, "special_day_type_charge_hr", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "special_day_type", "");
                            gridControl1.SetCellValue(rowHandle, "special_day_type_charge_hr", 0);
                        }

                        if (strSpecialCalendar != "-")
                        {
                            gridControl1.SetCellValue(rowHandle, "special_calendar", strSpecialCalendar);
                            gridControl1.SetCellValue(rowHandle, "special_calendar_charge_hr", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "special_calendar", "");
                            gridControl1.SetCellValue(rowHandle, "special_calendar_charge_hr", 0);
                        }

                        if (strSpecialCalendar2 != "-")
                        {
                            gridControl1.SetCellValue(rowHandle, "special_calendar2", strSpecialCalendar2);
                            gridControl1.SetCellValue(rowHandle, "special_calendar2_charge_hr", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "special_calendar2", "");
                            gridControl1.SetCellValue(rowHandle, "special_calendar2_charge_hr", 0);
                        }

                        if (arrCalendar[2] != "-")
                        {
                            gridControl1.SetCellValue(rowHandle, "special_calendar3", arrCalendar[2]);
                            gridControl1.SetCellValue(rowHandle, "special_calendar3_charge_hr", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "special_calendar3", "");
                            gridControl1.SetCellValue(rowHandle, "special_calendar3_charge_hr", 0);
                        }

                        ((DataControlBase)gridControl1).EndDataUpdate();
                    }
                }

                // win_job is closed after a normal run even for non-timeclock rows. When an
                // exception is thrown, Close is skipped because it sits inside the try.
                win_job.Close();
            }
            catch (Exception ex)
            {
                // Exceptions are logged with module, class and method names and are not rethrown,
                // so the user sees no error.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "AttendanceSheet", "btnCalculateAccepted_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Only in 24-hour format is the key name passed with the sender to
        /// TimeInput.ConvertToHourMinute; in other formats typed input is left unchanged.
        /// </summary>
        private void lueWorkSch_KeyUp(object sender, KeyEventArgs e)
        {
            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
                TimeInput.ConvertToHourMinute(e.Key.ToString(), sender);
        }

        private void btnEmpTicket_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string country = SystemSettings.CountryName;

                // EU and US both open winPayrollUS, and the export setting opens winExportPayroll
                // from another namespace. Each window is shown modally, and a country matching no
                // case opens nothing.
                switch (country)
                {
                    case Constants.COUNTRY_NAME_EU: new winPayrollUS().ShowDialog(); break;
                    case Constants.COUNTRY_NAME_US: new winPayrollUS().ShowDialog(); break;
                    case Constants.COUNTRY_NAME_EXPORT: new Elranor.Attendance.winExportPayroll().ShowDialog(); break;
                    case Constants.COUNTRY_NAME_HK: new winPayrollHK().ShowDialog(); break;
                    case Constants.COUNTRY_NAME_AU: new winPayrollAU().ShowDialog(); break;
                    case Constants.COUNTRY_NAME_DE: new winPayrollDE().ShowDialog(); break;
                    case Constants.COUNTRY_NAME_SG: new winPayrollSG().ShowDialog(); break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "AttendanceSheet", "btnEmpTicket_Click", ex.ToString());
            }
        }
    }
}
