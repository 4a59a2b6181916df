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
        private void fCSHTkI4TKB(string scheduleId)
        {
            Save_Expand_Weekly(scheduleId);
        }

        /// <summary>Reads the expanded daily panel into the daily fields.</summary>
        private void iyoHT2IyDiS(string scheduleId)
        {
            Save_Information(scheduleId);
        }

        /// <summary>Reads the expanded flexible panel: its fields, and its grid as the weekday table.</summary>
        private void CQVHTiIixDw(string scheduleId)
        {
            NewControl(scheduleId);
            XJeH3iwsfbm = dtGrid;
        }

        /// <summary>Reads the expanded weekly roster panel: description and calendar grid. False when the panel cannot be read.</summary>
        private bool wmoHTCeZNSl(string rosterId)
        {
            try
            {
                sDesc = pnlRosterExpWeekly.txtDesc.Text.Trim() != "" ? pnlRosterExpWeekly.txtDesc.Text.Trim() : scheduleUCDll.txtDesc.Text.Trim();
                VuHHtvQQnFF = pnlRosterExpWeekly.grdAutoSchedule.ItemsSource as DataTable;
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(winNewSchedule), nameof(wmoHTCeZNSl), ex.ToString());
                return false;
            }
        }

        /// <summary>Reads the expanded shift roster panel: description and calendar grid. False when the panel cannot be read.</summary>
        private bool jxcHTnBKoJN(string rosterId)
        {
            try
            {
                sDesc = scheduleUCDll.txtDesc.Text.Trim();
                WkuHE1vi5pY = pnlRosterExpShift.grdAutoSchedule.ItemsSource as DataTable;
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, nameof(winNewSchedule), nameof(jxcHTnBKoJN), ex.ToString());
                return false;
            }
        }

        /// <summary>Reads the expanded weekly panel into the weekly fields: name, description and its week grid.</summary>
        private void Save_Expand_Weekly(string scheduleId)
        {
            sName = pnlScheExpWeekly.txtName.Text.Trim();
            if (pnlScheExpWeekly.txtDesc.Text.Trim() != "") sDesc = pnlScheExpWeekly.txtDesc.Text.Trim();
            WtsHhtDZ1hK = pnlScheExpWeekly.gridControl1.ItemsSource as DataTable;
            WXuHhEpU3t0 = WtsHhtDZ1hK;
        }

        /// <summary>Reads the daily panel's settings before the schedule is added; false (nothing added) when the first shift has no work start or end.</summary>
        private bool SaveSettings()
        {
            Save_Information(edLHEp3Pb4E);
            return !string.IsNullOrEmpty(sD_workstart_1) && !string.IsNullOrEmpty(sD_workend_1);
        }
    }
}
