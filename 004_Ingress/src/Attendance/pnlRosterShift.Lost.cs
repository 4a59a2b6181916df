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
    }
}
