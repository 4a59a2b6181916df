using System.Collections.Generic;
using System.Data;
using System.Windows;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>
    /// The constructor of pnlScheduleFlexi, the state its pieces share and the handlers its wiring
    /// names that no piece holds.
    /// </summary>
    public partial class pnlScheduleFlexi
    {
        public pnlScheduleFlexi()
        {
            InitializeComponent();
            ConnectElements();
        }

        private bool _isloaded;
        /// <summary>Set while the panel is in edit mode; the handlers do nothing outside it.</summary>
        private bool isEditState;
        /// <summary>The flexible break and flexible OT break as loaded, restored on cancel.</summary>
        private string strFlexiBreakSaved = string.Empty;
        private string strFlexiOTBreakSaved = string.Empty;
        /// <summary>The grid's rows kept aside while the pair type hides their columns.</summary>
        private List<string> savedBreakTimes = new List<string>();
        private List<string> savedResumeTimes = new List<string>();
        /// <summary>The stored maximum work hours and automatic break, before any format change.</summary>
        private string maxworkhours = string.Empty;
        private string breaktime = string.Empty;

        /// <summary>
        /// A box of minutes: whole minutes, and none (0 or no number) shows as an empty box, as a
        /// stored "0" does when the schedule is loaded.
        /// </summary>
        private void txtValue_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null) return;
            int iMinutes = clsCommon.ToInt(txt.Text.Trim());
            txt.Text = iMinutes <= 0 ? string.Empty : iMinutes.ToString();
        }

        /// <summary>
        /// A box of hours: written in the system's hour format, "HH:mm" or hours with decimals
        /// ("1.5" and "01:30" are the same amount); an empty box stays empty.
        /// </summary>
        private void txtBreakSetting_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null || txt.Text.Trim() == string.Empty) return;
            txt.Text = SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute
                ? clsFuncs.ConvertHHTOHM(txt.Text)
                : clsFuncs.ConvertHMToHH(clsFuncs.ConvertHHTOHM(txt.Text));
        }

        /// <summary>
        /// A box of hours: written in the system's hour format, "HH:mm" or hours with decimals
        /// ("1.5" and "01:30" are the same amount); an empty box stays empty.
        /// </summary>
        private void txtHours_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null || txt.Text.Trim() == string.Empty) return;
            txt.Text = SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute
                ? clsFuncs.ConvertHHTOHM(txt.Text)
                : clsFuncs.ConvertHMToHH(clsFuncs.ConvertHHTOHM(txt.Text));
        }

        private void chkFILO_Checked(object sender, RoutedEventArgs e) { SetFILOFieldsState(true); }

        private void chkFILO_Unchecked(object sender, RoutedEventArgs e) { SetFILOFieldsState(false); }

        private void chkAutoDeduction_Checked(object sender, RoutedEventArgs e) { SetDeductionFieldsEnabled(true); }

        private void chkAutoDeduction_Unchecked(object sender, RoutedEventArgs e) { SetDeductionFieldsEnabled(false); }

        private void chkAutoAddition_Checked(object sender, RoutedEventArgs e) { SetAutoAddFieldsEnabled(true); }

        private void chkAutoAddition_Unchecked(object sender, RoutedEventArgs e) { SetAutoAddFieldsEnabled(false); }

        /// <summary>A pay class chosen: the panel shows its settings.</summary>
        private void cboPayClass_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (!_isloaded) return;
            LoadPayClassSettings(cboPayClass.SelectedIndex);
        }

        /// <summary>Edit switches the panel between view and edit mode.</summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            EnabledController();
        }

        /// <summary>Cancel leaves edit mode and shows the stored schedule again.</summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            EnabledController();
            ShowPanel();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            ApplyChanged();
        }

        /// <summary>The names of the listed device IDs, comma-separated, from the device table; IDs of no device are left out.</summary>
        private string GetDeviceNames(string[] deviceIDs, DataTable devices)
        {
            List<string> names = new List<string>();
            foreach (string id in deviceIDs)
                foreach (DataRow row in devices.Rows)
                    if (row["DeviceID"].ToString() == id.Trim())
                        names.Add(row["DeviceName"].ToString());
            return string.Join(",", names);
        }
    }
}
