using System.Windows;
using AppLib;
using AppLib.IngressLib;
using DevExpress.Data;
using DevExpress.Xpf.Grid;

namespace Ingress.User
{
    // Steps of pnlUser that its pieces call and whose piece is lost: the attendance tab's save
    // steps, the extra values of the user and the groups shown for the edition and settings.
    public partial class pnlUser
    {
        /// <summary>The shift: the user's roster.</summary>
        private void UpdateShift()
        {
            Save_User_Roster();
        }

        /// <summary>The leave of the card: suspension and expiry.</summary>
        private void UpdateLeave()
        {
            saveIsSuspended();
            saveDateExpiry();
        }

        /// <summary>The holidays and schedules set on the days of the user's roster.</summary>
        private void UpdateHoliday()
        {
            UpdateTimeAndAttendance();
        }

        /// <summary>The user's privilege and verification type on the terminals.</summary>
        private void UpdateAttendancePrivilege()
        {
            DeviceSettings();
        }

        /// <summary>The doors the user may pass: the access group.</summary>
        private void UpdateAllowedLocation()
        {
            SaveAccessGroup();
        }

        private void DisplayCRM(int iClass)
        {
            txtClass.Text = iClass.ToString();
        }

        private void DisplayArea(int iArea)
        {
            txtArea.Text = iArea.ToString();
        }

        private void DisplayUserStatus(int iVerified)
        {
            chkVerified.IsChecked = iVerified == 1;
        }

        // Attendance-only editions have no doors; access-only editions have no attendance.
        private static bool IsAccessEdition
        {
            get { return SystemSettings.SoftwareType != TypeOfSoftware.ATTENDANCE && SystemSettings.SoftwareType != TypeOfSoftware.PCATTENDANCE; }
        }

        private static bool IsAttendanceEdition
        {
            get { return SystemSettings.SoftwareType != TypeOfSoftware.ACCESS && SystemSettings.SoftwareType != TypeOfSoftware.ACCESS_CONTROL; }
        }

        private static Visibility Shown(bool bShown)
        {
            return bShown ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>The pay class is shown only when the pay class setting is on ("1").</summary>
        private void cbDisplay_Banking()
        {
            tblPayClass.Visibility = cboPayClass.Visibility = btnEditPayClass.Visibility = Shown(SystemSettings.ShowPayClass == "1");
            tblPayType.Visibility = cboPayType.Visibility = tblPayRate.Visibility = txtPayRate.Visibility = Shown(IsAttendanceEdition);
        }

        /// <summary>The terminal privilege, for editions with doors.</summary>
        private void cbDisplay_Permissions()
        {
            tblPrivilege.Visibility = cboPrivilege.Visibility = Shown(IsAccessEdition);
        }

        /// <summary>The access group tab, for editions with doors.</summary>
        private void cbDisplay_Access()
        {
            dXTabItem5.Visibility = Shown(IsAccessEdition);
        }

        /// <summary>The employment details, for editions with attendance.</summary>
        private void cbDisplay_Employment()
        {
            tblEmployeeID.Visibility = txtEmployeeID.Visibility = tblDesignation.Visibility = cboDesignation.Visibility = Shown(IsAttendanceEdition);
        }

        /// <summary>The verification type, for editions with doors.</summary>
        private void cbDisplay_SecureMode()
        {
            tblVerifyType.Visibility = cboVerifyType.Visibility = Shown(IsAccessEdition);
        }

        /// <summary>The leave of the schedule tab, for editions with attendance.</summary>
        private void cbDisplay_LeaveSetting()
        {
            tblAttendanceLeaveType.Visibility = cboAttendanceLeaveType.Visibility = tblAttendanceLeaveHour.Visibility = txtLeaveHour.Visibility = Shown(IsAttendanceEdition);
        }

        /// <summary>The door log's total: the number of entries, under the check time column.</summary>
        private void CustomSummarySetValueTotal()
        {
            gridControlLog.TotalSummary.Clear();
            gridControlLog.TotalSummary.Add(new GridSummaryItem { FieldName = grcCheckTime.FieldName, SummaryType = SummaryItemType.Count });
        }
    }
}
