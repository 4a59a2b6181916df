using System;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>The save steps of pnlSchedule (after the weekday times) that no piece held.</summary>
    public partial class pnlSchedule
    {
        /// <summary>Step 2: writes each weekday's day type (work, rest, off, holiday) that differs from the stored one.</summary>
        private void UpdateHoliday(Callback mode, DataTable dtbl, DataTable dtblSetting)
        {
            try
            {
                string stored = dtbl.Columns.Contains("DAY_TYPE") ? "DAY_TYPE" : "Day_Type";
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle)) continue;
                    string dayType = Convert.ToString(gridControl1.GetCellValue(rowHandle, "Day_Type"));
                    if (!dtbl.Columns.Contains(stored) || dayType == dtbl.Rows[gridControl1.GetListIndexByRowHandle(rowHandle)][stored].ToString()) continue;
                    clsSQL.Schedule_Weekday_UpdateMultiRecord(iScheduleID.ToString(), Convert.ToString(gridControl1.GetCellValue(rowHandle, "ID")), new[] { clsSQL.ScheduleWeekday_DayType }, new[] { dayType });
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule.UpdateHoliday", "", ex.ToString());
            }
            SynGetAllControlValues(mode, 2);
        }

        // Steps 3 to 6: the working hour and tolerance, rounding, break and overtime, and the
        // remaining settings, each saved when changed.
        private void UpdateScheduleFunctionSettings(Callback mode, DataTable dtblSetting)
        {
            BindScheduleSetting(mode, dtblSetting);
        }

        private void UpdateScheduleTimeRange(Callback mode, DataTable dtblSetting)
        {
            BindRoundingType(mode, dtblSetting);
        }

        private void UpdateStartWeekFrom(Callback mode, DataTable dtblSetting)
        {
            BindOtherSettings(mode, dtblSetting);
        }

        private void UpdateOvertime(Callback mode, DataTable dtblSetting)
        {
            UpdateScheduleSetting(mode, dtblSetting);
        }
    }
}
