/*
 * Lets the user pick a system ODBC data source from a grid, enter a login, password and table
 * name, test the connection and save the settings. The constructor takes a preset DSN from a
 * "key=value" path, loads stored settings into the text boxes and a baseline dictionary, then
 * fills the grid and focuses the matching row. Save starts disabled and is enabled only by a
 * successful test. Saving writes back only values that differ from the baseline and records each
 * write in the audit trail. Picking a grid row clears the boxes and refills them from the baseline
 * only when that row's DSN equals dsnName.
 */
#region using directives

using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion using directives

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winODBCSetup.xaml
    /// </summary>
    public partial class winODBCSetup : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Row handle of the grid row last found, clicked or focused; a negative handle means no
        /// data row, and the grid handlers return early on it.
        /// </summary>
        private int current_row_handle = 0;
        private List<string> objDeletedCustomFieldIDs = new List<string>();
        /// <summary>
        /// True only after the latest connection test opened the connection; it decides whether
        /// Save is left enabled after each test.
        /// </summary>
        private bool isTestConnection = false;

        // Store original values for audit trail comparison
        private Dictionary<string, string> originalDataDict = new Dictionary<string, string>();

        //output values
        public string dsnName = string.Empty;

        /// <summary>
        /// Order matters: loadSettings must run before populateDSNlist so that a DSN read from
        /// stored settings is already in dsnName when the grid looks for the row to focus.
        /// </summary>
        public winODBCSetup(string path)
        {
            InitializeComponent();

            this.DataContext = MainWindow.objMainWindow;

            // Only a path with exactly one '=' sets dsnName: "DSN=Sales" splits into two parts and
            // gives "Sales", while "a=b=c" gives three parts and text with no '=' gives one, both
            // leaving dsnName unchanged.
            string[] text = path.Split('=');
            if (text.Length == 2)
            {
                dsnName = text[1];
            }

            populateMultiLingual();

            loadSettings();

            populateDSNlist();
        }

        private void populateMultiLingual()
        {
            this.Title = clsFuncs.PopulateMultilangual(Languages.Text_0001);
            tblUsername.Text = clsFuncs.PopulateMultilangual(Languages.Text_0003);
            tblPassword.Text = clsFuncs.PopulateMultilangual(Languages.Text_0005);
            tblTable.Text = clsFuncs.PopulateMultilangual(Languages.Text_0007);
            lblStatus.Content = clsFuncs.PopulateMultilangual(Languages.Text_0009);
            lblSuccess.Content = clsFuncs.PopulateMultilangual(Languages.Text_0011);
            btnTestConnection.Content = clsFuncs.PopulateMultilangual(Languages.Text_0013);
            btnSave.Content = clsFuncs.PopulateMultilangual(Languages.Text_0015);
            btnCancel.Content = clsFuncs.PopulateMultilangual(Languages.Text_0017);
        }

        private void populateDSNlist()
        {
            var l = Function.GetSystemDriverList();

            grdDataSource1.ItemsSource = l;

            //find by DSN
            if (!string.IsNullOrEmpty(dsnName))
            {
                // FindRowByValue searches the column named by Languages.Text_0019 for dsnName; if
                // no row matches, the handle is negative and focus is not changed.
                current_row_handle = grdDataSource1.FindRowByValue(Languages.Text_0019, dsnName);
                if (current_row_handle >= 0)
                {
                    tableview1.FocusedRowHandle = current_row_handle;
                }
            }
            else
            {
                current_row_handle = 0;
                tableview1.FocusedRowHandle = current_row_handle;
            }

            // Save starts disabled whatever row is focused, so settings cannot be saved before a
            // connection test succeeds.
            btnSave.IsTabStop = btnSave.IsEnabled = false;
        }

        private void loadSettings() //load system driver settings
        {
            // Seeds four baseline entries with empty strings before stored rows overwrite them.
            // Any exception ends loading silently, keeping whatever was read up to that point.
            try
            {
                // Initialize audit trail tracking values
                originalDataDict[Languages.Text_0021] = "";
                originalDataDict[Languages.Text_0023] = "";
                originalDataDict[Languages.Text_0025] = "";
                originalDataDict[Languages.Text_0027] = "";

                //load from table
                using (DataTable dt = Function.GetAuditData_ODBC())
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each row is dispatched on the value in one column; matching rows
                            // fill a text box and keep the stored value as baseline, and rows with
                            // other values are skipped.
                            string value = dt.Rows[i][Languages.Text_0029].ToString();
                            switch (value)
                            {
                                case Languages.Text_0028:
                                    originalDataDict[Languages.Text_0030] = dt.Rows[i][Languages.Text_0032].ToString();
                                    // A DSN from the constructor's path wins; the stored DSN is
                                    // used only when dsnName is still empty.
                                    dsnName = string.IsNullOrEmpty(dsnName) ? dt.Rows[i][Languages.Text_0034].ToString() : dsnName;
                                    break;
                                case Languages.Text_0036:
                                    txtLoginID.Text = dt.Rows[i][Languages.Text_0038].ToString();
                                    originalDataDict[Languages.Text_0040] = dt.Rows[i][Languages.Text_0042].ToString();
                                    break;
                                case Languages.Text_0044:
                                    // The box shows the decoded password, while the baseline keeps
                                    // the value read from the row without decoding.
                                    txtPassword.Text = PowerBIEncryption.Decode(dt.Rows[i][Languages.Text_0046].ToString());
                                    originalDataDict[Languages.Text_0048] = dt.Rows[i][Languages.Text_0050].ToString();
                                    break;
                                case Languages.Text_0052:
                                    txtTableName.Text = dt.Rows[i][Languages.Text_0054].ToString();
                                    originalDataDict[Languages.Text_0056] = dt.Rows[i][Languages.Text_0058].ToString();
                                    break;
                                default:
                                    break;
                            }
                            // The loop ends after the first row whose value in this column
                            // converts to 8 or more, so any rows after it are not read.
                            if (clsCommon.ToInt(dt.Rows[i][Languages.Text_0060]) >= 8)
                                break;
                        }
                    }
                }
            }
            catch { }
        }

        private void enableControlProperties(bool value)
        {
            // Chained assignment: every listed control gets both IsTabStop and IsEnabled set to
            // value, locking the form during a test and unlocking it afterwards.
            txtLoginID.IsTabStop = txtLoginID.IsEnabled =
            txtPassword.IsTabStop = txtPassword.IsEnabled =
            txtTableName.IsTabStop = txtTableName.IsEnabled =
            btnTestConnection.IsTabStop = btnTestConnection.IsEnabled =
            btnSave.IsTabStop = btnSave.IsEnabled =
            btnCancel.IsTabStop = btnCancel.IsEnabled = value;
        }

        private void btnTestConnection_Click(object sender, RoutedEventArgs e)
        {
            bool status = false;
            string connectionString = string.Empty;

            AppLib.Data.model.objODBCdataSource row = new AppLib.Data.model.objODBCdataSource();

            try
            {
                // With no selected row the handler returns before any control is disabled, so the
                // form stays as it was.
                row = grdDataSource1.SelectedItem as AppLib.Data.model.objODBCdataSource;
                if (row == null)
                    return;

                enableControlProperties(false);

                // dsnName takes the selected row's DSN here, before the test runs, so it changes
                // even if the test fails; Save and the grid handlers then compare against this new
                // name.
                dsnName = row.DSNname;
                // The connection string is built by concatenation; the login and password segments
                // are added only when their trimmed text is not empty.
                connectionString = Languages.Text_0061 + dsnName + Languages.Text_0063;
                connectionString += string.IsNullOrEmpty(txtLoginID.Text.Trim()) ? "" : Languages.Text_0065 + txtLoginID.Text.Trim() + Languages.Text_0067;
                connectionString += string.IsNullOrEmpty(txtPassword.Text.Trim()) ? "" : Languages.Text_0069 + txtPassword.Text.Trim() + Languages.Text_0071;

                using (OdbcConnection conn = new OdbcConnection(connectionString))
                {
                    // Reaching status = true requires Open to succeed; any failure throws and goes
                    // to the catch, which leaves isTestConnection false.
                    conn.Open();
                    conn.Close();
                    status = true;
                }

                if (status)
                {
                    btnSave.IsEnabled = true;
                    lblStatus.Visibility = Visibility.Hidden;
                    lblSuccess.Visibility = Visibility.Visible;

                    isTestConnection = true;
                }
                else
                {
                    btnSave.IsEnabled = false;
                    lblStatus.Visibility = Visibility.Visible;
                    lblSuccess.Visibility = Visibility.Hidden;

                    isTestConnection = false;
                }
            }
            catch (Exception exc)
            {
                // The status label text is replaced with the failure message and shown, and the
                // error is written to the error log with the exception message.
                lblStatus.Content = clsFuncs.PopulateMultilangual(Languages.Text_0077);
                lblStatus.Visibility = Visibility.Visible;
                isTestConnection = false;
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Languages.Text_0079, Languages.Text_0081, exc.Message);
            }
            // This runs after both the success path and the catch, so the form is always usable
            // again after a test. Save stays enabled only after a successful test.
            enableControlProperties(true);
            btnSave.IsTabStop = btnSave.IsEnabled = isTestConnection;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each of the four settings is written only when it differs from its baseline, and
                // an audit entry is added only if the update returns true.
                if (originalDataDict[Languages.Text_0083] != dsnName) //System DSN
                {
                    if (Function.UpdateAuditData_ODBC(Languages.Text_0085, dsnName))
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientSystemSettings.ToString(), Languages.Text_0087, String.Empty, String.Empty, Languages.Text_0089, originalDataDict[Languages.Text_0091], dsnName, Languages.Text_0093);
                }
                if (originalDataDict[Languages.Text_0095] != txtLoginID.Text.Trim()) //Username
                {
                    if (Function.UpdateAuditData_ODBC(Languages.Text_0097, txtLoginID.DisplayText.Trim()))
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientSystemSettings.ToString(), Languages.Text_0099, String.Empty, String.Empty, Languages.Text_0101, originalDataDict[Languages.Text_0103], txtLoginID.Text.Trim(), Languages.Text_0105);
                }
                if (originalDataDict[Languages.Text_0107] != txtPassword.Text.Trim()) //Password
                {
                    string encodedPassword = PowerBIEncryption.Encode(txtPassword.Text.Trim());
                    // The new password is encoded before storage, and the audit entry shows only
                    // asterisks of the old length and the new untrimmed length; for example a
                    // 6-character baseline and a new "abc" are logged as "******" and "***".
                    if (Function.UpdateAuditData_ODBC(Languages.Text_0109, encodedPassword))
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientSystemSettings.ToString(), Languages.Text_0111, String.Empty, String.Empty, Languages.Text_0113, new string('*', originalDataDict[Languages.Text_0115].Length), new string('*', txtPassword.Text.Length), Languages.Text_0117);
                }
                if (originalDataDict[Languages.Text_0119] != txtTableName.Text.Trim()) //Table Name
                {
                    if (Function.UpdateAuditData_ODBC(Languages.Text_0121, txtTableName.DisplayText.Trim()))
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientSystemSettings.ToString(), Languages.Text_0123, String.Empty, String.Empty, Languages.Text_0125, originalDataDict[Languages.Text_0127], txtTableName.Text.Trim(), Languages.Text_0129);
                }

                // Only reached if no step threw; on an exception the error is logged and the
                // dialog stays open, with any updates already made kept.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception exc)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Languages.Text_0131, Languages.Text_0133, exc.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything; the caller sees a false dialog result.
            this.DialogResult = false;
            this.Close();
        }

        #region Field Level Logic

        private void txtField_GotFocus(object sender, RoutedEventArgs e)
        {
            // Hides both result labels so an old test outcome is not shown while a field is being
            // edited.
            lblStatus.Visibility = Visibility.Hidden;
            lblSuccess.Visibility = Visibility.Hidden;
        }

        private void grdDataSource1_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A negative handle means the mouse was not over a data row, so the fields are
                // left unchanged.
                current_row_handle = grdDataSource1.View.GetRowHandleByMouseEventArgs(e);
                if (current_row_handle < 0)
                    return;
                string DSN = grdDataSource1.GetCellValue(current_row_handle, Languages.Text_0135).ToString();
                string value = grdDataSource1.GetCellValue(current_row_handle, Languages.Text_0137).ToString();
                // The three boxes are cleared for any data row; the stored values come back only
                // when the row's DSN equals dsnName, since they belong to that source.
                txtLoginID.Text = txtPassword.Text = txtTableName.Text = string.Empty;
                if (DSN == dsnName)
                {
                    txtLoginID.Text = originalDataDict[Languages.Text_0139];
                    // The password is decoded from the baseline value before display.
                    txtPassword.Text = PowerBIEncryption.Decode(originalDataDict[Languages.Text_0141]);
                    txtTableName.Text = originalDataDict[Languages.Text_0143];
                }
            }
            catch { }
        }

        private void tblField_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Same refresh as the mouse handler, but driven by the focused row so keyboard
                // moves through the grid update the fields too.
                current_row_handle = grdDataSource1.View.FocusedRowHandle;
                if (current_row_handle < 0)
                    return;
                string DSN = grdDataSource1.GetCellValue(current_row_handle, Languages.Text_0145).ToString();
                string value = grdDataSource1.GetCellValue(current_row_handle, Languages.Text_0147).ToString();
                txtLoginID.Text = txtPassword.Text = txtTableName.Text = string.Empty;
                if (DSN == dsnName)
                {
                    txtLoginID.Text = originalDataDict[Languages.Text_0149];
                    txtPassword.Text = PowerBIEncryption.Decode(originalDataDict[Languages.Text_0151]);
                    txtTableName.Text = originalDataDict[Languages.Text_0153];
                }
            }
            catch { }
        }

        #endregion Field Level Logic
    }
}
