using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>
    /// The fields of pnlPayClass's lost pieces, as its pieces use them.
    /// </summary>
    public partial class pnlPayClass
    {
        // The pay class shown (its schedule ID) and the audit text of its changes.
        private int iScheduleID;
        private string sAuditCaption = string.Empty;
        private string sShowMode = string.Empty, sLanguageCode = string.Empty, sLastKey = string.Empty;
        private bool isEditState, isTabLoaded, _isEditMode;
        private IEnumerable roundingList;
        private DataTable dtSelectedUsers = new DataTable(), dtKnownUsers = new DataTable();
        private DataTable _dtPayClass = new DataTable(), dtCombobox = new DataTable();

        private delegate void DoThreadDelegate1(DependencyProperty dp, object value);

        // Edit mode opens the pay class's editors and its user list's buttons.
        private void SetEditMode(bool isEdit)
        {
            _isEditMode = isEdit;
            SystemSettings.IsEditState = isEdit;
            BtnSetEnabled(isEdit);
        }

        private void BtnSetEnabled(bool enabled)
        {
            btnEdit.IsEnabled = !enabled;
            btnApply.IsEnabled = btnCancel.IsEnabled = btnAdd1.IsEnabled = enabled;
            txtName.IsReadOnly = txtDesc.IsReadOnly = !enabled;
            BtnSetEnabled_CountText();
        }

        // Delete is open while editing and some user of the list is ticked.
        private void BtnSetEnabled_CountText()
        {
            DataTable dt = gridControl2.ItemsSource as DataTable;
            btnDelete1.IsEnabled = _isEditMode && dt != null && dt.Columns.Count > 0 && dt.AsEnumerable().Any(r => r[0] is bool && (bool)r[0]);
        }

        // Ticks or clears every user of the list (its first column).
        private void User_SelectAllRow(bool isChecked)
        {
            DataTable dt = gridControl2.ItemsSource as DataTable;
            if (dt == null || dt.Columns.Count == 0 || dt.Columns[0].DataType != typeof(bool)) return;
            foreach (DataRow row in dt.Rows) row[0] = isChecked;
            BtnSetEnabled_CountText();
        }

        // The "ignore" box of the double pay options shows only with double time.
        private void Show_DoubleIgnore(bool show)
        {
            chkDoubleIgnore.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Show_DoubleIgnore_O(bool show)
        {
            chkDoubleIgnore_O.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        private void chkDoubleTime_Checked(object sender, RoutedEventArgs e) { Show_DoubleIgnore(true); }

        private void chkDoubleTime_Unchecked(object sender, RoutedEventArgs e) { Show_DoubleIgnore(false); }

        private void chkAutoDeduction_Checked(object sender, RoutedEventArgs e) { SetOvertimeStartPoint(true); }

        private void chkAutoDeduction_Unchecked(object sender, RoutedEventArgs e) { SetOvertimeStartPoint(false); }

        private void chkAutoAddition_Checked(object sender, RoutedEventArgs e) { SetAutoAddTime(true); }

        private void chkAutoAddition_Unchecked(object sender, RoutedEventArgs e) { SetAutoAddTime(false); }

        private void btnApply_Click(object sender, RoutedEventArgs e) { ApplyChanged(); }

        // Cancel leaves edit mode and shows the stored pay class again.
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            SetEditMode(false);
            ShowPanel();
        }

        // The ticked users leave the list; they are kept until saving so that the save takes them out.
        private void btnDelete1_Click(object sender, RoutedEventArgs e)
        {
            DataTable dt = gridControl2.ItemsSource as DataTable;
            if (dt == null || dt.Columns.Count == 0) return;
            foreach (DataRow row in dt.AsEnumerable().Where(r => r[0] is bool && (bool)r[0]).ToList())
            {
                if (dt.Columns.Contains(CommonConstant.sUserID)) dtDeleteUserInPayClass.Rows.Add(row[CommonConstant.sUserID], string.Empty);
                dt.Rows.Remove(row);
            }
            BtnSetEnabled_CountText();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e) { BtnSetEnabled_CountText(); }

        // Times typed as "H:mm" or hours with decimals are shown in the configured hour format.
        private void txtMaxWorkHours_LostFocus(object sender, RoutedEventArgs e) { FormatHourBox(sender); }

        private void txtLastOut_LostFocus(object sender, RoutedEventArgs e) { FormatHourBox(sender); }

        private void txtRoundWork_LostFocus(object sender, RoutedEventArgs e) { FormatHourBox(sender); }

        private void txtDeductBreakFromOT_LostFocus(object sender, RoutedEventArgs e) { FormatHourBox(sender); }

        private void FormatHourBox(object sender)
        {
            TextEdit box = sender as TextEdit;
            if (box != null && box.Text.Trim().Length != 0) box.Text = clsFuncs.Hour_Format(box.Text.Trim());
        }

        // Time boxes take digits, the separator and the editing keys only.
        private void txtLastOut_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Key k = e.Key;
            bool allowed = (k >= Key.D0 && k <= Key.D9) || (k >= Key.NumPad0 && k <= Key.NumPad9) || k == Key.OemSemicolon || k == Key.Decimal || k == Key.OemPeriod
                || k == Key.Back || k == Key.Delete || k == Key.Tab || k == Key.Left || k == Key.Right || k == Key.Home || k == Key.End;
            if (!allowed) e.Handled = true;
        }
    }
}
