using AppLib.lib;
using System;
using System.Data;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet
    {
        // Late minutes for an "in" type punch: counted only past the grace, as the full gap to the
        // scheduled time, written to the row's column in GetTotalShort form.
        private void fn_cal_in(DataRow[] dr, int sche, int total, int grace, string column, int leave, int hour)
        {
            decimal late = 0;
            fn_cal_in(dr, sche, total, grace, column, leave, hour, ref late);
        }

        private void fn_cal_in(DataRow[] dr, int sche, int total, int grace, string column, int leave, int hour, ref decimal late)
        {
            late = total > sche + grace ? Convert.ToDecimal(clsFuncs.GetTotalShort(total - sche)) : 0;
            dr[0][column] = late;
        }

        // Early minutes for an "out" type punch: counted only before the grace, as the full gap to
        // the scheduled time.
        private void fn_cal_done(DataRow[] dr, int sche, int total, int grace, string column, int leave, int hour)
        {
            dr[0][column] = sche - grace > total ? Convert.ToDecimal(clsFuncs.GetTotalShort(sche - total)) : 0;
        }
    }
}
