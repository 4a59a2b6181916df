using System;
using System.Data;
using AppLib.lib;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// The steps that read the expanded panels into the fields CreateSchedule and CreateRoster pass
    /// on. A value no panel control shows keeps what the other pieces left in its field.
    /// </summary>
    public partial class winNewSchedule
    {
        /// <summary>Reads the expanded weekly panel: its week grid becomes the weekday table (also for the compressed copy).</summary>
        private void ReadExpandWeekly(string scheduleId)
        {
            Save_Expand_Weekly(scheduleId);
        }

        /// <summary>Reads the expanded daily panel into the daily fields.</summary>
        private void ReadExpandDaily(string scheduleId)
        {
            Save_Information(scheduleId);
        }

        /// <summary>Reads the expanded flexible panel: its fields, and its grid as the weekday table.</summary>
        private void ReadExpandFlexi(string scheduleId)
        {
            NewControl(scheduleId);
            dtFlexiWeekdays = dtGrid;
        }

        /// <summary>Reads the expanded weekly roster panel: description and calendar grid. False when the panel cannot be read.</summary>
        private bool ReadRosterWeekly(string rosterId)
        {
            try
            {
                sDesc = pnlRosterExpWeekly.txtDesc.Text.Trim() != "" ? pnlRosterExpWeekly.txtDesc.Text.Trim() : scheduleUCDll.txtDesc.Text.Trim();
                dtWeeklyRosterCalendar = pnlRosterExpWeekly.grdAutoSchedule.ItemsSource as DataTable;
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(winNewSchedule), nameof(ReadRosterWeekly), ex.ToString());
                return false;
            }
        }

        /// <summary>Reads the expanded shift roster panel: description and calendar grid. False when the panel cannot be read.</summary>
        private bool ReadRosterShift(string rosterId)
        {
            try
            {
                sDesc = scheduleUCDll.txtDesc.Text.Trim();
                dtShiftRosterCalendar = pnlRosterExpShift.grdAutoSchedule.ItemsSource as DataTable;
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(winNewSchedule), nameof(ReadRosterShift), ex.ToString());
                return false;
            }
        }

        /// <summary>Reads the expanded weekly panel into the weekly fields: name, description and its week grid.</summary>
        private void Save_Expand_Weekly(string scheduleId)
        {
            sName = pnlScheExpWeekly.txtName.Text.Trim();
            if (pnlScheExpWeekly.txtDesc.Text.Trim() != "") sDesc = pnlScheExpWeekly.txtDesc.Text.Trim();
            dtWeeklyWeekdays = pnlScheExpWeekly.gridControl1.ItemsSource as DataTable;
            dtCompressedWeekdays = dtWeeklyWeekdays;
        }

        /// <summary>Reads the daily panel's settings before the schedule is added; false (nothing added) when the first shift has no work start or end.</summary>
        private bool SaveSettings()
        {
            Save_Information(sWindowMode);
            return !string.IsNullOrEmpty(sD_workstart_1) && !string.IsNullOrEmpty(sD_workend_1);
        }
    }
}
