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

        /// <summary>Adds the grid's holidays (Description, StartMonth, StartDay, EndMonth, EndDay, as ApplyChanged reads them) for the shown year.</summary>
        private void InsertHolidayIntoHolidayGroup()
        {
            int year = clsCommon.ToInt(cboYear.EditValue);
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (gridControl1.IsGroupRowHandle(rowHandle)) continue;
                clsSQL.Holiday_Create(gridControl1.GetCellValue(rowHandle, "Description")?.ToString(),
                    clsFuncs.Convert_ToActualDateTime(year, clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "StartMonth")), clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "StartDay"))),
                    clsFuncs.Convert_ToActualDateTime(year, clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "EndMonth")), clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "EndDay"))));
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
