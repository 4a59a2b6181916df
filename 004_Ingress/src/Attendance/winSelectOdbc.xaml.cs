/*
 * Lets the user pick a system ODBC data source from a grid, enter a login, password and table
 * name, test the connection and save changed settings for an attendance export record. The
 * constructor parses the stored path of the passed ODBCSystemDataSource into name, table, server
 * and database, fills the text boxes, then loads the driver grid and focuses the matching row.
 * Selecting a row by mouse or keyboard refills the boxes and, through CheckFilePath, sets the
 * drive, mdb value and hosting flag. Save is enabled only after a successful test, writes only the
 * changed columns to the summary or details table chosen by status, and rebuilds the path. The
 * caller reads the result through objODBC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AppLib.lib;
using AppLib.Data.model;
using Newtonsoft.Json;
using AppLib.Data;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winSelectOdbc.xaml
    /// </summary>
    public partial class winSelectOdbc : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Grid row last focused or clicked; negative values from the grid mean no data row was
        /// found or hit.
        /// </summary>
        private int rowHandle = 0;
        /// <summary>
        /// Set true only after a successful connection test and false after a failed one;
        /// btnSave_Click refuses to save while it is false.
        /// </summary>
        private bool connection = false;
        /// <summary>
        /// Chosen by CheckFilePath from the selected row's Username column; decides which path
        /// format btnSave_Click rebuilds.
        /// </summary>
        private bool isServiceHosted = false;
        private ODBCSystemDataSource objOdbc = new ODBCSystemDataSource();
        /// <summary>
        /// Command table name that picks the summary or details update in btnSave_Click; any value
        /// other than the summary one goes to details.
        /// </summary>
        private string status = string.Empty;

        /// <summary>
        /// Save starts disabled so that a connection test must succeed before anything can be
        /// written.
        /// </summary>
        public winSelectOdbc(ODBCSystemDataSource obj, string s)
        {
            InitializeComponent();
            DataContext = this;
            LoadMultilanguage();
            status = s;
            Constructor(obj);
            btnSave.IsEnabled = false;
        }

        /// <summary>
        /// Returns the same object the dialog edits, so after it closes the caller sees the updated
        /// username, password, table, path, drive and mdb.
        /// </summary>
        public ODBCSystemDataSource objODBC
        {
            get { return objOdbc; }
        }

        void Constructor(ODBCSystemDataSource a)
        {
            // The mask accepts one or more letters, digits or underscores, so the table name
            // cannot contain spaces or punctuation.
            txtTableName.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
            txtTableName.Mask = "[a-zA-Z0-9_]+";
            objOdbc = a;

            // The verbatim prefix is four backslash characters. Example: a path made of four
            // backslashes, then DSN1, a backslash and T1, gives name DSN1 and table T1 after
            // removing the prefix and splitting on backslash.
            if (a.path != string.Empty)
            {
                if (a.path.StartsWith(@"\\\\"))
                {
                    string tmp = a.path.Remove(0, 4);
                    string[] tmpSplit = tmp.Split(new Char[] { '\\' });
                    if (tmpSplit.Length > 0)
                    {
                        a.name = tmpSplit[0];
                        if (tmpSplit.Length > 1)
                        {
                            a.table = tmpSplit[1];
                        }
                    }
                }
                else
                {
                    // Semicolon-separated form, read by position: for
                    // DSN=A;TABLE=B;SERVER=C;DATABASE=D, segment 0 gives name A, segment 2 gives
                    // server C and segment 3 gives database D. The TABLE segment is not read here,
                    // and a missing segment or one without '=' leaves that value empty.
                    string[] vPath = a.path.Split(new Char[] { ';' });
                    string[] name = vPath[0].Split(new Char[] { '=' });
                    a.name = name.Length > 1 ? name[1] : "";

                    string[] server = vPath.Length > 2 ? vPath[2].Split(new Char[] { '=' }) : new string[] { "" };
                    a.server = server.Length > 1 ? server[1] : "";

                    string[] database = vPath.Length > 3 ? vPath[3].Split(new Char[] { '=' }) : new string[] { "" };
                    a.database = database.Length > 1 ? database[1] : "";
                }
            }

            // Text boxes are only filled when a path was stored; for a new record they stay empty.
            if (!string.IsNullOrEmpty(a.path))
            {
                txtLoginID.Text = a.username;
                txtPassword.Text = a.password;
                txtTableName.Text = a.table;
            }
            ServiceDatasourceStatus();
        }

        /// <summary>
        /// Loads the system drivers into the grid and focuses the row for the stored name, or row 0
        /// when no name is stored. If the stored name is not in the list, no row is focused and
        /// CheckFilePath is not called, so the hosting flag stays false.
        /// </summary>
        private void ServiceDatasourceStatus()
        {
            var dataSource = Function.GetSystemDriverList();
            grdDataSource1.ItemsSource = dataSource;

            if (!string.IsNullOrEmpty(objOdbc.name))
            {
                rowHandle = grdDataSource1.FindRowByValue("DSNname", objOdbc.name);
                if (rowHandle >= 0)
                {
                    tableview1.FocusedRowHandle = rowHandle;
                    CheckFilePath(grdDataSource1.GetCellValue(rowHandle, "Username").ToString());
                }
            }
            else
            {
                rowHandle = 0;
                tableview1.FocusedRowHandle = rowHandle;
                // Convert.ToString turns a null cell into an empty string, which CheckFilePath
                // treats as not hosted.
                CheckFilePath(Convert.ToString(grdDataSource1.GetCellValue(rowHandle, "Username")));
            }
        }

        /// <summary>
        /// Every caption comes from a multilanguage key, so the window text follows the loaded
        /// language.
        /// </summary>
        private void LoadMultilanguage()
        {
            this.Title = clsFuncs.PopulateMultilangual("Abc.2611.Caption");
            tblSystemData.Text = clsFuncs.PopulateMultilangual("Abc.2607.Caption") + " []";
            grcName.Header = clsFuncs.PopulateMultilangual("Abc.2608.Caption");
            grcKey.Header = clsFuncs.PopulateMultilangual("Abc.2609.Caption");
            lblLoginID.Text = clsFuncs.PopulateMultilangual("Abc.2612.Caption");
            lblPassword.Text = clsFuncs.PopulateMultilangual("Abc.2613.Caption");
            lblTable.Text = clsFuncs.PopulateMultilangual("Abc.2626.Caption");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Abc.2614.Caption");
            btnSave.Content = clsFuncs.PopulateMultilangual("Abc.2615.Caption");
            btntestConnection.Content = clsFuncs.PopulateMultilangual("Abc.2625.Caption");
        }

        /// <summary>
        /// A value containing two consecutive backslashes counts as hosted: it is kept as the drive
        /// and mdb becomes 2. Anything else clears the drive and sets mdb to 1.
        /// </summary>
        private void CheckFilePath(string filePath)
        {
            if (filePath.Contains(@"\\"))
            {
                isServiceHosted = true;
                objOdbc.drive = filePath;
                objOdbc.mdb = 2;
            }
            else
            {
                isServiceHosted = false;
                objOdbc.drive = "";
                objOdbc.mdb = 1;
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag comes only from btntestConnection_Click, so saving without a passing
                // test shows a warning and keeps the window open.
                if (!connection)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Abc.2623.Msg"), MessageBoxImage.Warning);
                    return;
                }

                if (!string.IsNullOrEmpty(txtLoginID.Text.Trim()) && !string.IsNullOrEmpty(txtPassword.Text.Trim()) && !string.IsNullOrEmpty(txtTableName.Text.Trim()))
                {
                    // Parallel lists: colName[i] is the database column and newData[i] its new
                    // trimmed value, so the update writes only the fields that differ from the
                    // stored object.
                    List<string> colName = new List<string>();
                    List<string> newData = new List<string>();

                    if (objOdbc.username != txtLoginID.Text.Trim())
                    {
                        colName.Add("username");
                        newData.Add(txtLoginID.Text.Trim());
                        clsFuncs.WriteClientAttendanceLog("Update Admin Driver", objOdbc.id.ToString(), "username", "Data name", objOdbc.username, txtLoginID.Text.Trim());
                    }
                    if (objOdbc.password != txtPassword.Text.Trim())
                    {
                        colName.Add("password");
                        newData.Add(txtPassword.Text.Trim());
                        // Old and new passwords are logged as asterisks, so the log records that a
                        // change happened without the values.
                        clsFuncs.WriteClientAttendanceLog("Update Admin Driver", objOdbc.id.ToString(), "password", "Data name", "******", "******");
                    }
                    if (objOdbc.table != txtTableName.Text.Trim())
                    {
                        colName.Add("tbl_name");
                        newData.Add(txtTableName.Text.Trim());
                        clsFuncs.WriteClientAttendanceLog("Update Admin Driver", objOdbc.id.ToString(), "tbl_name", "Data name", objOdbc.table, txtTableName.Text.Trim());
                    }

                    if(colName.Count > 0)
                    {
                        // The in-memory object changes only when the update call returns true. The
                        // new path keeps just DSN and TABLE, or the backslash form when the source
                        // is hosted.
                        switch (status)
                        {
                            case SQLCommandTable.ExportAttendanceSummary:
                                if (clsSQL.ExportAttn_Summary_UpdateMultiRecord(objOdbc.id.ToString(), colName, newData))
                                {
                                    objOdbc.username = txtLoginID.Text.Trim();
                                    objOdbc.password = txtPassword.Text.Trim();
                                    objOdbc.table = txtTableName.Text.Trim();
                                    objOdbc.path = isServiceHosted ? @"\\\\" + objOdbc.name + "\\Postas" : @"DSN=" + objOdbc.name + @";TABLE=" + objOdbc.table;
                                }
                                break;
                            case SQLCommandTable.ExportAttendanceDetails:
                            default:
                                if (clsSQL.ExportAttn_Details_UpdateMultiRecord(objOdbc.id.ToString(), colName, newData))
                                {
                                    objOdbc.username = txtLoginID.Text.Trim();
                                    objOdbc.password = txtPassword.Text.Trim();
                                    objOdbc.table = txtTableName.Text.Trim();
                                    objOdbc.path = isServiceHosted ? @"\\\\" + objOdbc.name + "\\Postas" : @"DSN=" + objOdbc.name + @";TABLE=" + objOdbc.table;
                                }
                                break;
                        }
                    }

                    // The dialog result is true whenever all three fields are filled, even when
                    // nothing changed or the update returned false.
                    btnSave.IsEnabled = false;
                    DialogResult = true;
                    
                }
                else
                {
                    // Appends one message for each empty field, in the order login, password,
                    // table, then shows them together and keeps the window open.
                    StringBuilder strB = new StringBuilder();
                    if (string.IsNullOrEmpty(txtLoginID.Text.Trim()))
                    {
                        strB.Append(clsFuncs.PopulateMultilangual("Abc.2621.Msg"));
                    }
                    if (string.IsNullOrEmpty(txtPassword.Text.Trim()))
                    {
                        strB.Append(clsFuncs.PopulateMultilangual("Abc.2622.Msg"));
                    }
                    if (string.IsNullOrEmpty(txtTableName.Text.Trim()))
                    {
                        strB.Append(clsFuncs.PopulateMultilangual("Abc.2627.Msg"));
                    }
                    MainWindow.ShowMessageBox(String.Join(" and ", new object[] { strB }) + "Abc.2618.Msg1" + clsFuncs.PopulateMultilangual("Abc.2619.Msg"), MessageBoxImage.Information);
                    return;
                }
            }
            catch(Exception ex)
            {
                
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds an ODBC connection string from the selected DSN, adding UID and PWD only when
        /// those boxes are non-empty, then opens and closes a connection. Example: DSN X with login
        /// u and no password produces a string with DSN and UID only. A failed Open raises an
        /// exception, and the catch block shows the warning, the red status and the log entry.
        /// </summary>
        private void btntestConnection_Click(object sender, RoutedEventArgs e)
        {
            bool isConnected = false;
            string connectionString = string.Empty;
            var odbcGrid = new objODBCdataSource();
            try
            {
                odbcGrid = grdDataSource1.SelectedItem as objODBCdataSource;
                if (odbcGrid == null)
                {
                    return;
                }
                // Copies the selected DSN into the edited object before the test, so the name
                // changes even when the test then fails.
                objOdbc.name = odbcGrid.DSNname;
                System.Data.Odbc.OdbcConnectionStringBuilder builder = new System.Data.Odbc.OdbcConnectionStringBuilder();
                builder.Dsn = objOdbc.name;
                if (!String.IsNullOrEmpty(txtLoginID.Text.Trim()))
                {
                    builder["UID"] = txtLoginID.Text.Trim();
                }
                if (!String.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    builder["PWD"] = txtPassword.Text.Trim();
                }
                connectionString = builder.ConnectionString;
                using (System.Data.Odbc.OdbcConnection con = new System.Data.Odbc.OdbcConnection(connectionString))
                {
                    con.Open();
                    con.Close();
                    isConnected = true;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Abc.2624.Msg"), MessageBoxImage.Information);
                }
                if (isConnected)
                {
                    btnSave.IsEnabled = true;
                    lblStatus.Content = clsFuncs.PopulateMultilangual("Abc.2628.Caption");
                    lblStatus.Foreground = new SolidColorBrush(Colors.Green);
                    lblStatus.Visibility = Visibility.Visible;
                    connection = true;
                }
                else
                {
                    lblStatus.Content = clsFuncs.PopulateMultilangual("Abc.2629.Caption");
                    lblStatus.Foreground = new SolidColorBrush(Colors.Red);
                    lblStatus.Visibility = Visibility.Visible;
                }

            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Abc.2602.Msg"), MessageBoxImage.Warning);
                lblStatus.Content = clsFuncs.PopulateMultilangual("Abc.2630.Caption");
                lblStatus.Foreground = new SolidColorBrush(Colors.Red);
                lblStatus.Visibility = Visibility.Visible;
                connection = false;
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, nameof(winSelectOdbc), nameof(btntestConnection_Click), ex.Message);
            }
        }

        /// <summary>
        /// Uses the row under the pointer; clicks on headers or empty space give a negative handle
        /// and are ignored. The boxes are cleared and refilled only when the row is the stored data
        /// source, so another row starts with empty fields.
        /// </summary>
        private void tableview_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                rowHandle = grdDataSource1.View.GetRowHandleByMouseEventArgs(e);
                if (rowHandle < 0)
                {
                    return;
                }
                var name = grdDataSource1.GetCellValue(rowHandle, "DSNname").ToString();
                var drive = grdDataSource1.GetCellValue(rowHandle, "Username").ToString();
                txtLoginID.Text = txtPassword.Text = txtTableName.Text = "";
                if (name == objOdbc.name)
                {
                    txtLoginID.Text = objOdbc.username;
                    txtPassword.Text = objOdbc.password;
                    txtTableName.Text = objOdbc.table;
                }
                CheckFilePath(drive);
            }
            catch (Exception ex) {  }
        }

        /// <summary>
        /// Keyboard counterpart of tableview_MouseUp: it reads the row that arrow keys moved focus
        /// to and applies the same clearing, refilling and CheckFilePath steps.
        /// </summary>
        private void tableview_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                rowHandle = grdDataSource1.View.FocusedRowHandle;
                if (rowHandle < 0)
                {
                    return;
                }
                var name = grdDataSource1.GetCellValue(rowHandle, "DSNname").ToString();
                var drive = grdDataSource1.GetCellValue(rowHandle, "Username").ToString();
                txtLoginID.Text = txtPassword.Text = txtTableName.Text = "";
                if (name == objOdbc.name)
                {
                    txtLoginID.Text = objOdbc.username;
                    txtPassword.Text = objOdbc.password;
                    txtTableName.Text = objOdbc.table;
                }
                CheckFilePath(drive);
            }
            catch (Exception ex) { }
        }
    }
}
