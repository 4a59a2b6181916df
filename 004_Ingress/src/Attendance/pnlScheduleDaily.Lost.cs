using System;
using System.Data;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>The steps and handlers that pnlScheduleDaily's pieces call and that no piece held.</summary>
    public partial class pnlScheduleDaily
    {
        // The save's steps after the weekday rows (UpdateRecord): each writes one group of the
        // schedule's settings and moves the progress bar.
        private void ScheduleSettingWorkingDays(SetValueDelegate method, DataTable dtWeekday, DataTable dtSettings)
        {
            callWebServiceDailySaveData(method, dtWeekday, dtSettings);
        }

        private void ScheduleSettingIrregularHour(SetValueDelegate method, DataTable dtSettings)
        {
            UpdateSchedule_Settings(method, dtSettings);
        }

        private void ScheduleSettingMultipleShift(SetValueDelegate method, DataTable dtSettings)
        {
            SaveDailySetup_Section1(method, dtSettings);
        }

        private void ScheduleSettingMultiTimeHour(SetValueDelegate method, DataTable dtSettings)
        {
            SaveDailySetup_Section2(method, dtSettings);
        }

        private void CheckPayrollGroupExist(SetValueDelegate method, DataTable dtSettings)
        {
            SaveDailySetup_Section3(method, dtSettings);
        }

        /// <summary>Writes the value into the clocking-range cells (in, break, resume, out, OT, done) of every day.</summary>
        private void ClearRangeColumn(string value)
        {
            DataTable dt = gridControl2.ItemsSource as DataTable;
            if (dt == null) return;
            foreach (GridColumn column in new[] { grcInRange, grcBreakRange, grcResumeRange, grcOutRange, grcOTRange, grcDoneRange })
            {
                if (string.IsNullOrEmpty(column.FieldName) || !dt.Columns.Contains(column.FieldName)) continue;
                foreach (DataRow dr in dt.Rows) dr[column.FieldName] = value;
            }
        }

        /// <summary>Proposes the first round from the busiest block-time day's clock-in (one hour either side).</summary>
        private void btnFirstRecommend_Click(object sender, RoutedEventArgs e)
        {
            pnlScheduleDaily_Loaded(sender, e);
        }

        /// <summary>Proposes the last round from the busiest block-time day's clock-out (one hour either side).</summary>
        private void btnLastRecommend_Click(object sender, RoutedEventArgs e)
        {
            if (!isEditState) return;
            try
            {
                DataTable sourceTable = gridControl1.ItemsSource as DataTable;
                if (sourceTable == null) return;
                var blockTime = from rw in sourceTable.AsEnumerable()
                                where rw[Col.AppSchedule_Time.Type.ToString()].ToString() == "Block Time"
                                group rw by rw[Col.AppSchedule_Time.Date.ToString()].ToString() into g
                                orderby g.Count() descending
                                select g.Max(r => r.Field<string>(Col.AppSchedule_Time.ClockOut.ToString()));
                foreach (string scheOut in blockTime)
                {
                    if (scheOut == null) continue;
                    DateTime dtPre = clsCommon.ToDateTime(scheOut).AddHours(-1);
                    DateTime dtNext = clsCommon.ToDateTime(scheOut).AddHours(1);
                    string format = IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour12 ? "hh:mm tt" : "HH:mm";
                    txtLastRound.Text = scheOut;
                    txtLastRoundFrom.Text = clsCommon.ToDateFormat(dtPre, format);
                    txtLastRoundTo.Text = clsCommon.ToDateFormat(dtNext, format);
                    break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "btnLastRecommend_Click", "[btnLastRecommend_Click]", ex.ToString());
            }
        }
    }
}
