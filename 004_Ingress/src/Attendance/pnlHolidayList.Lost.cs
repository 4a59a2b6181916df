using System;
using System.Data;
using AppLib.lib;

namespace Ingress.Attendance
{
    // The save of the holiday list (ApplyChanged): the shown year's holidays are replaced by the
    // grid's rows, then the public planner marks their days as holidays.
    public partial class pnlHolidayList
    {
        /// <summary>Removes the holidays of the shown year.</summary>
        private void RemoveHolidayFromHolidayGroup()
        {
            int year = clsCommon.ToInt(cboYear.EditValue);
            using (DataTable holidays = clsSQL.Access_GetHoliday(year, year))
                foreach (DataRow row in holidays.Rows)
                    if (clsCommon.ToDateTime(row["StartDate"]).Year == year)
                        clsSQL.Holiday_Remove(clsCommon.ToInt(row["HolidayID"]));
        }

        /// <summary>Adds the grid's holidays (Name, MonthStart, DayStart, MonthEnd, DayEnd) for the shown year.</summary>
        private void InsertHolidayIntoHolidayGroup()
        {
            int year = clsCommon.ToInt(cboYear.EditValue);
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (gridControl1.IsGroupRowHandle(rowHandle)) continue;
                clsSQL.Holiday_Create(gridControl1.GetCellValue(rowHandle, "Name")?.ToString(),
                    clsFuncs.Convert_ToActualDateTime(year, clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "MonthStart")), clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "DayStart"))),
                    clsFuncs.Convert_ToActualDateTime(year, clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "MonthEnd")), clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "DayEnd"))));
            }
        }

        /// <summary>Marks every day of the shown year's holidays as a holiday (DayType) on the public (all users') planner.</summary>
        private void UpdateScheduleFromHoliday()
        {
            int year = clsCommon.ToInt(cboYear.EditValue);
            using (DataTable holidays = clsSQL.Access_GetHoliday(year, year))
                foreach (DataRow row in holidays.Rows)
                    for (DateTime day = clsCommon.ToDateTime(row["StartDate"]).Date; day <= clsCommon.ToDateTime(row["EndDate"]).Date; day = day.AddDays(1))
                    {
                        if (!clsSQL.Planner_CheckExisted(string.Empty, day)) clsSQL.Planner_Create(string.Empty, day, string.Empty);
                        clsSQL.Planner_UpdateMultiRecord(string.Empty, day, new[] { "DayType" }, new[] { "Holiday" });
                    }
        }
    }
}
