using System.Data;
using System.Windows;

namespace Ingress.Attendance
{
    public partial class winUserDutyBatch
    {
        // Set while the window loads its lists; the radio, hour and leave handlers do nothing then.
        private bool isLoading = true;
        // The users the background load fills, and the value and display columns of the lists.
        private DataTable dtUsers = new DataTable();
        private string valueMember = string.Empty;
        private string displayMember = string.Empty;
        // Whether the duty, department and centre trees have a node ticked, and the users those trees
        // last filtered to.
        private bool DxlHu7lW1Dh, fNtHuZLcdwJ, XyWHuC6HWK1;
        private DataTable WI5HuJn2YLr;
        // The last key pressed in the user grid.
        private string RQRHuR4uCWM = string.Empty;

        /// <summary>
        /// An option box (schedule, day type, leave type, wages, remark) enables the inputs of its
        /// row while ticked; the wage hours and leave hour follow their own rules once enabled.
        /// </summary>
        private void chkOption_Checked(object sender, RoutedEventArgs e)
        {
            SetOptionInputs(sender, true);
        }

        private void chkOption_Unchecked(object sender, RoutedEventArgs e)
        {
            SetOptionInputs(sender, false);
        }

        private void SetOptionInputs(object sender, bool isEnabled)
        {
            if (sender == chkSche)
                cboAttendanceSchedule1.IsEnabled = cboAttendanceSchedule2.IsEnabled = cboAttendanceSchedule3.IsEnabled = isEnabled;
            else if (sender == chkDayType)
                cboAttendanceDaytype.IsEnabled = isEnabled;
            else if (sender == chkLeaveType)
                cboAttendanceLeaveType.IsEnabled = txtAttendanceLeaveHour.IsEnabled = isEnabled;
            else if (sender == chkWages)
                txtWork.IsEnabled = txtOT.IsEnabled = txtDiffOT.IsEnabled = btnReset.IsEnabled = isEnabled;
            else if (sender == chkRemark)
                txtRemark.IsEnabled = isEnabled;
        }

        /// <summary>Sets the duties of the chosen users and keeps the window open for the next batch.</summary>
        private void btnSetCont_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            Set();
        }
    }
}
