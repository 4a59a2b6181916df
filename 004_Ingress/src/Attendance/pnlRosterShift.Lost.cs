using System;
using AppLib.lib;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>Members of pnlRosterShift that its pieces call and that no piece held.</summary>
    public partial class pnlRosterShift
    {
        /// <summary>The panel opens in view mode, its buttons shown (no load running).</summary>
        private void InitControls()
        {
            _IsEditState = false;
            EnableEdit(false);
            ControlShiftMode(false);
        }

        /// <summary>Edit mode on or off: the edit fields and the grid's cell menu follow it.</summary>
        private void RowHighlight(bool isEditing)
        {
            EnableEdit(isEditing);
        }

        /// <summary>Loads the roster's shifts of the chosen year again.</summary>
        private void PopulateData()
        {
            ListRosterShiftWithFillter();
        }

        // After an edit toggle or a refresh: the shift calendar, the roster's users, and the ID
        // column the user list shows.
        private void znw1zxMeqwO()
        {
            ListRosterShiftWithFillter();
        }

        private void TJK1zk6OvZw()
        {
            ListRosterPerson(iRoster_ID);
        }

        private void tJq1zCtiNRv()
        {
            ControlEmployeeColumn();
        }

        /// <summary>One, two or three shifts a day: the day columns of shifts 2 and 3 show only when used.</summary>
        private void enabledStatus(bool oneShift, bool twoShifts, bool threeShifts)
        {
            for (int day = 1; day <= 31; day++)
            {
                if (FindName("grc2_" + day) is GridColumn shift2) shift2.Visible = twoShifts || threeShifts;
                if (FindName("grc3_" + day) is GridColumn shift3) shift3.Visible = threeShifts;
            }
        }
        /// <summary>The regeneration dialog's OK: the roster's year is written again.</summary>
        private void MkN1zgEKwjX(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateRosterRegular();
        }

        /// <summary>The rows the roster import brought in.</summary>
        private System.Data.DataTable iXE1zMiBMlT()
        {
            return winRiss.dTableCurrent ?? new System.Data.DataTable();
        }

        /// <summary>One imported row, written on the calling thread (MS Access), as the other databases' tasks write it.</summary>
        private void psy1zWPNauu(System.Data.DataRow importedRow)
        {
            if (!AppLib.IngressLib.SystemSettings.ExceptionDayOff) UpdateRosterSummaryForImportSQL(importedRow);
            if (winRiss.isImportSuccess)
            {
                UpdateNewRosterImportSQL(importedRow);
                UpdateNewRosterDetailsImportSQL(importedRow);
            }
        }

        /// <summary>The leave dialog's OK: the ticked leave type goes into the selected day's leave cell (SLV&lt;day&gt;).</summary>
        private void XdU1zdP7nVf(object sender, System.Windows.RoutedEventArgs e)
        {
            GridColumn column = gridControl_Shift1.CurrentColumn as GridColumn;
            if (column == null || _SelectedRowHnadler < 0) return;
            string[] caption = column.HeaderCaption.ToString().Split('_');
            if (caption.Length < 2) return;
            foreach (LeaveType leave in winLeave._leaveCollection)
            {
                if (!leave.bLeave) continue;
                gridControl_Shift1.SetCellValue(_SelectedRowHnadler, "SLV" + caption[1], leave.iLeave);
                break;
            }
        }
        // An imported row (winImportRosterFile: userid, date_value, day_type, sche_id, leave_type,
        // leave_hour, wages_work, wages_ot, wages_diffot, remark) written to the user's planner
        // day, to this roster's calendar day, and to the planner day's details.
        private void UpdateRosterSummaryForImportSQL(System.Data.DataRow importedRow)
        {
            string code = importedRow["sche_id"].ToString();
            if (code == string.Empty) code = importedRow["leave_type"].ToString();
            if (code == string.Empty) code = importedRow["day_type"].ToString();
            clsSQL.Planner_Create(importedRow["userid"].ToString(), clsCommon.ToDateTime(importedRow["date_value"]), code);
        }

        private void UpdateNewRosterImportSQL(System.Data.DataRow importedRow)
        {
            DateTime date = clsCommon.ToDateTime(importedRow["date_value"]);
            clsSQL.Roster_Calendar_UpdateSingleRecord(iRoster_ID.ToString(), date, "SHIFT_" + date.Day, importedRow["sche_id"].ToString());
        }

        private void UpdateNewRosterDetailsImportSQL(System.Data.DataRow importedRow)
        {
            string[] fields = { "day_type", "leave_type", "leave_hour", "wages_work", "wages_ot", "wages_diffot", "remark" };
            string[] values = Array.ConvertAll(fields, f => importedRow[f].ToString());
            clsSQL.Planner_UpdateMultiRecord(importedRow["userid"].ToString(), clsCommon.ToDateTime(importedRow["date_value"]), fields, values);
        }
    }
}
