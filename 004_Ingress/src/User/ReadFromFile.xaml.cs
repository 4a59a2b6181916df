/*
 * Lets an operator pick a tab-delimited text, CSV or Excel file of users, map its header columns
 * onto user fields, preview the rows in a checkable grid, and then insert or update the checked
 * users. Choosing a path either lists the workbook's sheets or shows the CSV delimiter choice. One
 * of the Read*File methods then loads only the header row into lstColumnList, which backs all
 * seven mapping combos and is pre-mapped from fixed header names. Populate re-reads the whole file
 * through an Extract* method to fill the grid. The public ReadFile reads it again through a
 * Verify* method and passes that table to toBeProcess, which finds each checked grid row in the
 * file by user ID and calls FilterUsertoUpdate for it. The mapping combos must be set before
 * either step, and fields carry the add and update counters, the last key pressed and the
 * path-replacement flag between handlers.
 */
using FarsiLibrary;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;

using System.Collections;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ReadFromFile.xaml
    /// </summary>
    public partial class ReadFromFile : UserControl
    {
        /// <summary>
        /// Header list shared as ItemsSource by all seven column-mapping combos. Each Read*File
        /// method replaces it with a new list whose first entry has an empty Header, so a combo can
        /// be left unmapped.
        /// </summary>
        List<ColumnName> lstColumnList = new List<ColumnName>();
        /// <summary>
        /// Sheet names read from the workbook schema for cboSheetName. It is replaced with a new
        /// list each time the file name changes.
        /// </summary>
        List<TableName> lstTableList = new List<TableName>();
        /// <summary>
        /// After the purge dialog is confirmed, this receives the dialog's selected entries, and
        /// each entry then has its audit data deleted.
        /// </summary>
        public List<string> lSelectedUserTreeView = new List<string>();
        /// <summary>
        /// Checked users that already existed before the import ran. toBeProcess fills it before
        /// any insert or update; a non-empty table makes it offer the purge prompt.
        /// </summary>
        DataTable dtUserDel = new DataTable();
        /// <summary>
        /// Name of the key currently held over the grid. KeyDown sets it and KeyUp clears it, so
        /// gridControl1_MouseDown can tell a plain click from Space/Select or A/X held during the
        /// click.
        /// </summary>
        string strKeyPress = string.Empty;
        /// <summary>
        /// Count of users inserted in one import. Each Verify* method resets it to zero,
        /// FilterUsertoUpdate increments it, and the summary message shows it.
        /// </summary>
        int UserSuccessAdd = 0;
        /// <summary>
        /// Count of existing users updated in one import, reset and reported together with
        /// UserSuccessAdd.
        /// </summary>
        int UserSuccessUpdate = 0;
        /// <summary>
        /// Progress bar owned by the host and passed in through the constructor. toBeProcess shows
        /// it, steps it once per checked row and hides it again.
        /// </summary>
        DevExpress.Xpf.Editors.ProgressBarEdit barProgress;
        /// <summary>
        /// True only while BrowseFile writes a new path and runs NewPathSelection. During that time
        /// cboSheetName_SelectedIndexChanged returns early, so the header load for that path comes
        /// only from NewPathSelection.
        /// </summary>
        bool blnReplacePath = false;

        /// <summary>
        /// The host supplies its own progress bar, which this control drives during an import.
        /// </summary>
        public ReadFromFile(DevExpress.Xpf.Editors.ProgressBarEdit progressBarUser)
        {
            InitializeComponent();

            // Captions are filled before anything else, so labels are localised before the control
            // is first shown.
            PopulateMultilingual();

            barProgress = progressBarUser;

            // The duty-group combo lists rosters: it displays RosterName and its EditValue is
            // RosterGroupID. FilterUsertoUpdate sends that EditValue as the group for new and
            // replaced users.
            this.cboDutyGroup.ItemsSource = clsFuncs.List_GetAllRoster();
            this.cboDutyGroup.DisplayMember = "RosterName";
            this.cboDutyGroup.ValueMember = "RosterGroupID";
            // Index 0 preselects the first roster, so EditValue is set even when the user never
            // touches this combo.
            this.cboDutyGroup.SelectedIndex = 0;
            // Issue-date editor: blank input is ignored and it starts at today. ClearSetting
            // resets it to now again.
            this.datIssueDate.IgnoreBlank = true;
            this.datIssueDate.DisplayDate(DateTime.Now);
        }

        /// <summary>
        /// Sets every caption, label and grid header from the language resources by key. Both
        /// replace labels use the same "CReplace" key, so they always show the same text.
        /// </summary>
        public void PopulateMultilingual()
        {
            #region Left Panel
            tblSelect.Text = clsFuncs.PopulateMultilangual("MsgFileBrowse") + " :";
            btnBrowse.Content = clsFuncs.PopulateMultilangual("Browse");
            btnParse.Content = clsFuncs.PopulateMultilangual("btnParse");
            tblSheet.Text = clsFuncs.PopulateMultilangual("lblSheetname");
            #endregion
            #region Right Panel
            grp.Header = clsFuncs.PopulateMultilangual("MsgColumn");
            tblUserID.Text = clsFuncs.PopulateMultilangual("MsgUserID");
            tblUsername.Text = clsFuncs.PopulateMultilangual("lblUserName");
            tblName.Text = clsFuncs.PopulateMultilangual("lblFirstName");
            tblLName.Text = clsFuncs.PopulateMultilangual("lblLastName");
            tblCard.Text = clsFuncs.PopulateMultilangual("MsgCardNo");
            tblDepartment.Text = clsFuncs.PopulateMultilangual("MsgDepartment");
            tblEmployee.Text = clsFuncs.PopulateMultilangual("MsgEmployeeID");
            tblIssueDate.Text = clsFuncs.PopulateMultilangual("CIssueDate");
            tblReplaceIssue.Text = clsFuncs.PopulateMultilangual("CReplace");
            tblGroup.Text = clsFuncs.PopulateMultilangual("grpadd");
            tblReplaceGroup.Text = clsFuncs.PopulateMultilangual("CReplace");

            btnViewSample.Content = clsFuncs.PopulateMultilangual("ViewSampleFile");
            btnPopulate.Content = clsFuncs.PopulateMultilangual("Populate");
            #endregion
            chkReplace.Content = clsFuncs.PopulateMultilangual("MsgReplaceUserInfo");

            #region GridControl1
            // Grid column headers use the same resource keys as the matching mapping labels, so a
            // column and its mapping read the same.
            grcNo.Header = clsFuncs.PopulateMultilangual("colNo");
            grcUserID.Header = clsFuncs.PopulateMultilangual("MsgUserID");
            grcUsername.Header = clsFuncs.PopulateMultilangual("lblUserName");
            grcName.Header = clsFuncs.PopulateMultilangual("lblFirstName");
            grcLastName.Header = clsFuncs.PopulateMultilangual("lblLastName");
            grcCardNum.Header = clsFuncs.PopulateMultilangual("MsgCardNo");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("MsgDepartment");
            grcEmployeeID.Header = clsFuncs.PopulateMultilangual("MsgEmployeeID");
            #endregion
        }

        /// <summary>
        /// Enables or disables the upper and lower panels together, so the host can lock the whole
        /// control while other work runs.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            GridTop.IsEnabled = isEnabled;
            GridBottom.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Runs after a path is chosen in the browse dialog. It enables the mapping combos, clears
        /// old mappings and grid rows, then loads the header row for the file type. A blank path
        /// does nothing.
        /// </summary>
        private void NewPathSelection()
        {
            if (txtFileName.Text.Trim() == "")
                return;

            cboCardID.IsEnabled = true;
            cboName.IsEnabled = true;
            cboLName.IsEnabled = true;
            cboUsername.IsEnabled = true;
            // Department mapping is editable only when the user-role department setting is "0".
            // Otherwise the combo stays disabled and the department comes from the tree selection
            // or the existing record.
            cboDepartment.IsEnabled = IngressLib.SystemSettings.UserRoleDepartment == "0" ? true : false;
            cboUserID.IsEnabled = true;
            cboEmployeeID.IsEnabled = true;
            datIssueDate.IsEnabled = true;
            cboDutyGroup.IsEnabled = true;

            // Clearing first means a header that is missing from the new file cannot keep a
            // mapping left over from the previous file.
            ClearSetting();
            String filename = System.IO.Path.GetExtension(txtFileName.Text);
            // Dispatch is an exact string match on the extension, so only the four lower-case
            // extensions load headers. Any other extension leaves the combos with their previous
            // item lists.
            switch (filename)
            {
                case ".txt":
                    ReadTxtFile();
                    break;
                case ".xls":
                    ReadXlsFile();
                    break;
                case ".csv":
                    ReadCsvFile();
                    break;
                case ".xlsx":
                    ReadXlsFile();
                    break;
            }
        }

        /// <summary>
        /// Public import entry point. It requires the User ID and Username mappings and shows a
        /// message if either is blank. It then re-reads the file with the Verify* method for its
        /// extension and returns that result; an unknown extension returns false with no message.
        /// </summary>
        public bool ReadFile()
        {
            if (cboUserID.Text.Trim() == "" || cboUsername.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MsgNotRead"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;                
            }

            String filename = System.IO.Path.GetExtension(txtFileName.Text.Trim());
            switch (filename)
            {
                case ".txt":
                    return VerifyTxt();
                case ".xls":
                    return VerifyXlsAccess();
                case ".csv":
                    return VerifyCsv();
                case ".xlsx":
                    return VerifyXlsAccess();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Loads only the first line of a text file as column names, then auto-maps the combos.
        /// </summary>
        public void ReadTxtFile()
        {
            try
            {
                // A fresh list is built, not the old one cleared, because the combos still hold a
                // reference to the previous list.
                lstColumnList = new List<ColumnName>();
                lstColumnList.Add(new ColumnName() { Header = "" });

                string[] txtColumns;
                using (TextReader topReader = new StreamReader(txtFileName.Text))
                {
                    string topString = topReader.ReadLine();
                    // Apostrophes are removed, and commas and semicolons become tabs, so a header
                    // row with any of the three delimiters splits the same way. For example,
                    // "PERSON_ID,PERSON_NAME;CARD_NO" becomes three names.
                    topString = topString.Replace("\'", "").Replace(',', '\t').Replace(';', '\t').Replace('\'', '_');
                    txtColumns = topString.Split('\t');

                    for (int i = 0; i < txtColumns.Length; i++)
                        lstColumnList.Add(new ColumnName() { Header = txtColumns[i] });
                }

                // All seven combos share one list instance, so each offers the same headers plus
                // the blank first entry.
                cboCardID.ItemsSource = lstColumnList;
                cboName.ItemsSource = lstColumnList;
                cboUsername.ItemsSource = lstColumnList;
                cboDepartment.ItemsSource = lstColumnList;
                cboUserID.ItemsSource = lstColumnList;
                cboEmployeeID.ItemsSource = lstColumnList;
                cboLName.ItemsSource = lstColumnList;

                cboCardID.DisplayMember = "Header";
                cboName.DisplayMember = "Header";
                cboUsername.DisplayMember = "Header";
                cboDepartment.DisplayMember = "Header";
                cboUserID.DisplayMember = "Header";
                cboEmployeeID.DisplayMember = "Header";
                cboLName.DisplayMember = "Header";

                // Each combo is preset only when the exact, case-sensitive header name is present:
                // PERSON_ID goes to User ID, PERSON_NAME to Username, and so on. Otherwise the
                // combo stays blank for the user to pick.
                cboUserID.Text = Array.IndexOf(txtColumns, "PERSON_ID") > -1 ? "PERSON_ID" : "";
                cboUsername.Text = Array.IndexOf(txtColumns, "PERSON_NAME") > -1 ? "PERSON_NAME" : "";
                cboName.Text = Array.IndexOf(txtColumns, "ALIAS") > -1 ? "ALIAS" : "";
                cboLName.Text = Array.IndexOf(txtColumns, "LAST_NAME") > -1 ? "LAST_NAME" : "";
                cboCardID.Text = Array.IndexOf(txtColumns, "CARD_NO") > -1 ? "CARD_NO" : "";
                cboDepartment.Text = Array.IndexOf(txtColumns, "DEPT_ID") > -1 ? "DEPT_ID" : "";
                cboEmployeeID.Text = Array.IndexOf(txtColumns, "PERSON_NUM") > -1 ? "PERSON_NUM" : "";

                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgRefreshDone"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Refreshfail"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Loads the column names of one worksheet through OLE DB and auto-maps the combos the same
        /// way as the text path.
        /// </summary>
        public void ReadXlsFile()
        {
            List<string> cellList = new List<string>();
            try
            {
                lstColumnList = new List<ColumnName>();
                lstColumnList.Add(new ColumnName() { Header = "" });
                // Starts with the Jet provider and then picks a provider by extension: Jet 4.0
                // with Excel 8.0 for .xls, ACE 12.0 with Excel 12.0 for .xlsx. HDR=yes makes the
                // first row the column names, and IMEX=1 reads mixed-type columns as text.
                OleDbConnection excelOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 8.0;hdr=yes;IMEX=1;\"");

                FileInfo fileInfo = new FileInfo(txtFileName.Text);
                switch (fileInfo.Extension)
                {
                    case ".xls":
                        excelOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 8.0;hdr=yes;IMEX=1;\"");
                        break;
                    case ".xlsx":
                        excelOleConnection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;" + "Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 12.0;hdr=yes;IMEX=1;\"");
                        break;
                }

                // Defaults to "Sheet1$" when no sheet is chosen. A sheet picked from the list keeps
                // its "$", so OLE DB reads it as a worksheet.
                String ExSheet = "Sheet1$";

                if (cboSheetName.Text.Trim() != "")
                {
                    ExSheet = cboSheetName.Text.Trim();
                }

                // The sheet name goes inside square brackets in the query, so names with spaces
                // still work as table names.
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM [" + ExSheet + "]", excelOleConnection);
                using (DataTable dtSheets = new DataTable())
                {
                    // FillSchema sets the columns from the source before Fill loads the rows. Only
                    // the column names are used afterwards.
                    dataAdapter.FillSchema(dtSheets, SchemaType.Source);

                    dataAdapter.Fill(dtSheets);

                    for (int i = 0; i < dtSheets.Columns.Count; i++)
                    {
                        lstColumnList.Add(new ColumnName() { Header = dtSheets.Columns[i].ColumnName.ToString() });
                        cellList.Add(dtSheets.Columns[i].ColumnName.ToString());
                    }
                }
                // The adapter opens the closed connection itself for Fill and closes it again, so
                // this Close is a final release.
                excelOleConnection.Close();

                cboCardID.ItemsSource = lstColumnList;
                cboName.ItemsSource = lstColumnList;
                cboUsername.ItemsSource = lstColumnList;
                cboDepartment.ItemsSource = lstColumnList;
                cboUserID.ItemsSource = lstColumnList;
                cboEmployeeID.ItemsSource = lstColumnList;
                cboLName.ItemsSource = lstColumnList;

                cboCardID.DisplayMember = "Header";
                cboName.DisplayMember = "Header";
                cboUsername.DisplayMember = "Header";
                cboDepartment.DisplayMember = "Header";
                cboUserID.DisplayMember = "Header";
                cboEmployeeID.DisplayMember = "Header";
                cboLName.DisplayMember = "Header";

                // Column names are copied to an array so the same Array.IndexOf auto-mapping as
                // the text path can run on them.
                string[] arr = cellList.ToArray();
                cboUserID.Text = Array.IndexOf(arr, "PERSON_ID") > -1 ? "PERSON_ID" : "";
                cboUsername.Text = Array.IndexOf(arr, "PERSON_NAME") > -1 ? "PERSON_NAME" : "";
                cboName.Text = Array.IndexOf(arr, "ALIAS") > -1 ? "ALIAS" : "";
                cboLName.Text = Array.IndexOf(arr, "LAST_NAME") > -1 ? "LAST_NAME" : "";
                cboCardID.Text = Array.IndexOf(arr, "CARD_NO") > -1 ? "CARD_NO" : "";
                cboDepartment.Text = Array.IndexOf(arr, "DEPT_ID") > -1 ? "DEPT_ID" : "";
                cboEmployeeID.Text = Array.IndexOf(arr, "PERSON_NUM") > -1 ? "PERSON_NUM" : "";

                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgRefreshDone"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Refreshfail"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Loads only the first CSV line as column names, split by the delimiter radio buttons,
        /// then auto-maps the combos.
        /// </summary>
        public void ReadCsvFile()
        {
            List<string> cellList = new List<string>();
            try
            {
                lstColumnList = new List<ColumnName>();
                lstColumnList.Add(new ColumnName() { Header = "" });

                string[] csvColumns;
                using (StreamReader sr = new StreamReader(txtFileName.Text))
                {
                    string columnList = "";
                    string[] dataRows = null;
                    columnList = sr.ReadLine();
                    // When the semicolon option is checked the header is split on ';'; in every
                    // other case, including neither option checked, it is split on ','.
                    dataRows = rbnSemicolon.IsChecked == true ?
                       columnList.Split(';') : columnList.Split(',');

                    for (int i = 0; i < dataRows.Length; i++)
                    {
                        // Double quotes become single quotes and spaces are trimmed, so a header
                        // of "PERSON_ID" in double quotes becomes 'PERSON_ID' and will not match
                        // the auto-mapping names.
                        dataRows[i] = dataRows[i].Replace("\"", "'").Trim();
                        lstColumnList.Add(new ColumnName() { Header = dataRows[i] });
                        cellList.Add(dataRows[i]);
                    }
                }
                cboCardID.ItemsSource = lstColumnList;
                cboName.ItemsSource = lstColumnList;
                cboUsername.ItemsSource = lstColumnList;
                cboDepartment.ItemsSource = lstColumnList;
                cboUserID.ItemsSource = lstColumnList;
                cboEmployeeID.ItemsSource = lstColumnList;
                cboLName.ItemsSource = lstColumnList;

                cboCardID.DisplayMember = "Header";
                cboName.DisplayMember = "Header";
                cboUsername.DisplayMember = "Header";
                cboDepartment.DisplayMember = "Header";
                cboUserID.DisplayMember = "Header";
                cboEmployeeID.DisplayMember = "Header";
                cboLName.DisplayMember = "Header";

                csvColumns = cellList.ToArray();
                cboUserID.Text = Array.IndexOf(csvColumns, "PERSON_ID") > -1 ? "PERSON_ID" : "";
                cboUsername.Text = Array.IndexOf(csvColumns, "PERSON_NAME") > -1 ? "PERSON_NAME" : "";
                cboName.Text = Array.IndexOf(csvColumns, "ALIAS") > -1 ? "ALIAS" : "";
                cboLName.Text = Array.IndexOf(csvColumns, "LAST_NAME") > -1 ? "LAST_NAME" : "";
                cboCardID.Text = Array.IndexOf(csvColumns, "CARD_NO") > -1 ? "CARD_NO" : "";
                cboDepartment.Text = Array.IndexOf(csvColumns, "DEPT_ID") > -1 ? "DEPT_ID" : "";
                cboEmployeeID.Text = Array.IndexOf(csvColumns, "PERSON_NUM") > -1 ? "PERSON_NUM" : "";

                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgRefreshDone"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Refreshfail"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #region Load GridView
        /// <summary>
        /// Fills the preview grid from the whole file. Each source row becomes one unchecked grid
        /// row holding the mapped values. Rows with non-digit user IDs are dropped unless any
        /// user-ID format is allowed.
        /// </summary>
        public void LoadGridView()
        {
            DataTable dt = new DataTable();
            // Fixed display schema. The grid columns bind to these names, and GetCheckedItems and
            // createDataTable read UserID, Username, Department and CardNo back by the same names.
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("IsChecked", typeof(bool));
            dt.Columns.Add("UserID", typeof(string));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("FirstName", typeof(string));
            dt.Columns.Add("LastName", typeof(string));
            dt.Columns.Add("CardNo", typeof(string));
            dt.Columns.Add("Department", typeof(string));
            dt.Columns.Add("EmployeeID", typeof(string));

            bool blnSkip = false;
            DataRow dr;
            DataTable ds = new DataTable();
            // Numbering starts at 1 and advances for every source row, dropped or not. For three
            // rows with the second dropped, the stored No values are 1 and 3.
            int i = 1;
            string UserID = string.Empty, Username = string.Empty, FirstName = string.Empty, LastName = string.Empty, CardNo = string.Empty, Department = string.Empty, EmployeeID = string.Empty;

            try
            {
                // An unknown extension leaves ds as an empty table, so the loop adds nothing and
                // the grid is cleared.
                String columnName = Path.GetExtension(txtFileName.Text);
                switch (columnName)
                {
                    case ".txt":
                        ds = ExtractFromTxt();
                        break;
                    case ".xls":
                        ds = ExtractFromXlsAccess();
                        break;
                    case ".csv":
                        ds = ExtractFromCsv();
                        break;
                    case ".xlsx":
                        ds = ExtractFromXlsAccess();
                        break;
                }

                // Mapped header names are read once, before the loop, and used as column names in
                // every source row.
                UserID = cboUserID.Text.Trim();
                Username = cboUsername.Text.Trim();
                FirstName = cboName.Text.Trim();
                LastName = cboLName.Text.Trim();
                CardNo = cboCardID.Text.Trim();
                Department = cboDepartment.Text.Trim();
                EmployeeID = cboEmployeeID.Text.Trim();

                foreach (DataRow row in ds.Rows)
                {
                    dr = dt.NewRow();
                    dr["No"] = i;
                    dr["IsChecked"] = false;

                    // User ID and Username pass through the correction helpers. The optional
                    // fields are copied unchanged when mapped and left empty when not.
                    dr["UserID"] = clsFuncs.UserID_AutoCorrection(row[UserID].ToString());
                    dr["Username"] = clsFuncs.Username_AutoCorrection(row[Username].ToString());
                    dr["FirstName"] = FirstName != "" ? row[FirstName] : string.Empty;
                    dr["LastName"] = LastName != "" ? row[LastName] : string.Empty;
                    dr["CardNo"] = CardNo != "" ? row[CardNo] : string.Empty;
                    dr["Department"] = Department != "" ? row[Department] : string.Empty;
                    dr["EmployeeID"] = EmployeeID != "" ? row[EmployeeID] : string.Empty;

                    // With user-ID format 1 every row is kept. Otherwise only rows whose raw ID
                    // (before correction) is all digits are kept; any other row sets blnSkip.
                    if (IngressLib.SystemSettings.UserIDFormat == 1)
                        dt.Rows.Add(dr);
                    else
                    {
                        if (clsCommon.String_IsDigitsOnly(row[UserID].ToString()))
                            dt.Rows.Add(dr);
                        else
                            blnSkip = true;
                    }
                    i++;
                }

                // The Begin/End pair makes the grid rebind once to the new table instead of
                // refreshing part-way through.
                gridControl1.BeginDataUpdate();
                gridControl1.ItemsSource = dt;
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
                gridControl1.Focus();

                // Every new row starts unchecked, so the header checkbox is reset to unchecked to
                // match.
                SetViewHeaderChecked(false);

                if (blnSkip)
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgUserExist"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Parses the whole text file into a table using tabs only. The first line supplies the
        /// column names, and each later line becomes one row.
        /// </summary>
        private DataTable ExtractFromTxt()
        {
            DataTable dt = new DataTable();

            DataRow dr;
            int i = 0;
            int j = 0;
            try
            {
                using (TextReader topReader = new StreamReader(txtFileName.Text))
                {
                    string strLine;
                    while ((strLine = topReader.ReadLine()) != null)
                    {
                        string[] dataRows = strLine.Split('\t');
                        if (i == 0)
                        {
                            for (int k = 0; k < dataRows.Length; k++)
                            {
                                // Blank header cells are skipped, so a trailing tab does not
                                // create an extra column.
                                if (dataRows[k].Trim() != "")
                                    dt.Columns.Add(dataRows[k].Trim());
                            }
                        }
                        else
                        {
                            dr = dt.NewRow();
                            // Blank data cells are skipped and the rest are packed to the left.
                            // Under headers X, Y, Z, the line "1<tab><tab>3" gives X=1, Y=3 and Z
                            // empty.
                            j = 0;
                            for (int k = 0; k < dataRows.Length; k++)
                            {
                                if (dataRows[k].Trim() != "")
                                {
                                    dr[j] = dataRows[k].Trim();
                                    j++;
                                }
                            }
                            dt.Rows.Add(dr);
                        }
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgtxtFileFormatSep"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return dt;
        }

        /// <summary>
        /// Loads every row of the selected worksheet into a table. It uses the same provider choice
        /// as ReadXlsFile, but the sheet name comes straight from cboSheetName with no default.
        /// </summary>
        private DataTable ExtractFromXlsAccess()
        {
            OleDbConnection excelOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 8.0;HDR=YES;\"");
            DataTable dt = new DataTable();
            try
            {
                FileInfo fileInfo = new FileInfo(txtFileName.Text);

                if (fileInfo.Extension.Equals(".xls"))
                {
                    excelOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 8.0;hdr=yes;IMEX=1;\"");
                }
                else if (fileInfo.Extension.Equals(".xlsx"))
                {
                    excelOleConnection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;" + "Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 12.0;hdr=yes;IMEX=1;\"");
                }
                string str = cboSheetName.Text.Trim();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM [" + str + "]", excelOleConnection);

                // Reading the schema first keeps the source column names and types in the returned
                // table.
                dataAdapter.FillSchema(dt, SchemaType.Source);
                dataAdapter.Fill(dt);
                excelOleConnection.Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgxlsFileFormat"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                // Dispose runs on success and on failure, so the workbook is released either way.
                excelOleConnection.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// Parses the whole CSV file into a table. The first line supplies the column names, and
        /// each later line becomes one row with positions matching the header.
        /// </summary>
        private DataTable ExtractFromCsv()
        {
            DataTable dt = new DataTable();
            DataRow dr;
            string strQuot = string.Empty;
            string[] dataRow = null;
            int i = 0;

            try
            {
                using (StreamReader sr = new StreamReader(txtFileName.Text))
                {
                    while (!sr.EndOfStream)
                    {
                        strQuot = sr.ReadLine();
                        // With the comma option checked lines split on ','; in every other case
                        // they split on ';'. Split does not honour quotes, so a delimiter inside a
                        // quoted value starts a new field.
                        if (rbnColon.IsChecked == true)
                        {
                            dataRow = strQuot.Split(',');
                        }
                        else
                        {
                            dataRow = strQuot.Split(';');
                        }

                        if (i == 0)
                        {
                            for (int j = 0; j < dataRow.Length; j++)
                            {
                                // Double quotes in header names become single quotes, the same
                                // as the mapping combo headers built in ReadCsvFile.
                                dataRow[j] = dataRow[j].Replace("\"", "'");
                                dt.Columns.Add(dataRow[j].Trim());
                            }
                        }
                        else
                        {
                            dr = dt.NewRow();
                            // Data values are trimmed but keep their quotes. A line with more
                            // fields than header columns throws and ends the parse with the format
                            // message.
                            for (int j = 0; j < dataRow.Length; j++)
                            {
                                dr[j] = dataRow[j].Trim();

                            }
                            dt.Rows.Add(dr);
                        }
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgcsvFileFormatSep"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return dt;
        }

        /// <summary>
        /// Sets IsChecked to the given state on every visible data row, skipping group rows. Rows
        /// hidden by a filter or search keep their state.
        /// </summary>
        private void gridView_SelectAll(bool status)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "IsChecked", status);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Name, MethodBase.GetCurrentMethod().ToString(), ex.ToString());
            }
            finally
            {
                // EndDataUpdate is in finally so the grid's update lock is released even if
                // setting a cell throws.
                gridControl1.EndDataUpdate();
            }
        }

        #endregion

        /// <summary>
        /// Resets all column mappings, the duty group and the issue date, and binds an empty table
        /// so the preview grid shows no rows.
        /// </summary>
        private void ClearSetting()
        {
            cboCardID.Text = string.Empty;
            cboDepartment.Text = string.Empty;
            cboEmployeeID.Text = string.Empty;
            cboLName.Text = string.Empty;
            cboName.Text = string.Empty;
            cboUserID.Text = string.Empty;
            cboUsername.Text = string.Empty;
            cboDutyGroup.SelectedIndex = 0;
            datIssueDate.DisplayDate(DateTime.Now);

            gridControl1.ItemsSource = new DataTable();
        }

        /// <summary>
        /// Recounts checked visible rows and updates the header checkbox. It is checked only when
        /// every visible row is checked and there is at least one row; zero rows leaves it
        /// unchecked.
        /// </summary>
        protected void SetViewFlag()
        {
            int intChecked = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool blnChecked = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "IsChecked"));
                        if (blnChecked)
                        {
                            intChecked++;
                            // Writing the checked value back and committing ends any pending
                            // in-cell edit, so the grid source holds the value just counted.
                            gridControl1.SetCellValue(rowHandle, "IsChecked", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                if (intChecked == gridControl1.VisibleRowCount && intChecked != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the first column's header with a check-box template in the given state, wired
        /// to chkSelectAll_Click. Column 0 therefore has to remain the check column.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, new MouseButtonEventHandler(chkSelectAll_Click));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Opens a file dialog and, on OK, stores a favourite export format matching the file type,
        /// then loads the chosen file's headers.
        /// </summary>
        private void BrowseFile(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = clsFuncs.PopulateMultilangual("MsgFileBrowse");
            dlg.DefaultExt = ".txt";
            dlg.Filter = AppLib.Data.Function.GetExtensionFilterOrder();

            if (dlg.ShowDialog() == true)
            {
                ExportFormat ef = ExportFormat.HTML;
                // ef is only written back to the setting when the helper reports a match for the
                // chosen extension; otherwise the setting keeps its old value.
                if (AppLib.Data.Function.SaveFavouriteExportExtension(Path.GetExtension(dlg.FileName), ref ef))
                {
                    IngressLib.SystemSettings.DefaultExportFormat = ef;
                }

                // The flag is raised only around writing the path and loading headers, so
                // sheet-selection events raised in between do not reload the sheet a second time.
                blnReplacePath = true;
                txtFileName.Text = dlg.FileName;
                NewPathSelection();
                blnReplacePath = false;
            }
        }

        /// <summary>
        /// A search can change which rows are visible, so the header checkbox state is recomputed
        /// for the new visible set.
        /// </summary>
        private void tableView1_SearchCriteriaChanged(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        /// <summary>
        /// Runs while the path is changing, so it reads the new value from the event arguments
        /// rather than from Text. It hides every format-specific control, then shows the sheet
        /// picker for Excel files or the delimiter choice for CSV files.
        /// </summary>
        private void txtFileName_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            string strFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            try
            {
                cboSheetName.Visibility = Visibility.Hidden;
                tblSheet.Visibility = Visibility.Hidden;
                rbnColon.Visibility = Visibility.Hidden;
                rbnSemicolon.Visibility = Visibility.Hidden;
                lstTableList = new List<TableName>();

                // Jet/Excel 8.0 is the starting connection. It is replaced below when the
                // extension is .xls or .xlsx.
                string connectionPath = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFileName + ";Extended Properties=\"Excel 8.0;HDR=YES;\"";
                OleDbConnection excelOleConnection = new OleDbConnection(connectionPath);

                // An empty path makes FileInfo throw. That is caught below and only logged, so all
                // format controls stay hidden.
                FileInfo fileInfo = new FileInfo(strFileName);
                if (fileInfo.Extension == ".xls" || fileInfo.Extension == ".xlsx")
                {
                    cboSheetName.Visibility = Visibility.Visible;
                    tblSheet.Visibility = Visibility.Visible;
                    tblSheet.Text = clsFuncs.PopulateMultilangual("lblSheetname");

                    switch (fileInfo.Extension)
                    {
                        case ".xls":
                            excelOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + strFileName + ";Extended Properties=\"Excel 8.0;hdr=yes;IMEX=1;\"");
                            break;
                        case ".xlsx":
                            excelOleConnection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;" + "Data Source=" + strFileName + ";Extended Properties=\"Excel 12.0;hdr=yes;IMEX=1;\"");
                            break;
                    }

                    excelOleConnection.Open();
                    // The Tables schema lists one row per worksheet or named range, and TABLE_NAME
                    // is exactly the text the SELECT statements put in brackets.
                    DataTable dtSheets = excelOleConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                    foreach (DataRow dr in dtSheets.Rows)
                    {
                        string strTable = dr["TABLE_NAME"].ToString();
                        lstTableList.Add(new TableName() { Name = strTable });
                    }
                    excelOleConnection.Close();

                    cboSheetName.ItemsSource = lstTableList;
                    cboSheetName.DisplayMember = "Name";
                    // The first listed table is preselected. A schema with no rows makes the index
                    // throw, which is caught and logged.
                    cboSheetName.Text = lstTableList[0].Name;

                    cboSheetName.IsEnabled = true;
                    cboSheetName.SelectedIndex = 0;
                }
                else if (fileInfo.Extension == ".csv")
                {
                    // For CSV files the sheet label is reused as the delimiter caption, next to
                    // the two delimiter options.
                    tblSheet.Visibility = Visibility.Visible;
                    tblSheet.Text = clsFuncs.PopulateMultilangual("lblDelimiter");
                    rbnColon.Visibility = Visibility.Visible;
                    rbnSemicolon.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }
              
        /// <summary>
        /// Fills the preview grid only when both mandatory mappings are set, showing a separate
        /// message for a missing User ID or Username column.
        /// </summary>
        private void btnPopulate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cboUserID.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgUserIDCol"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (cboUsername.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgUsernameCol"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                LoadGridView();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Name, MethodBase.GetCurrentMethod().ToString(), ex.ToString());
            }
        }

        /// <summary>
        /// Shows the sample-file window modally; any error opening it is ignored.
        /// </summary>
        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {  
            try
            {
                winSample wnd = new winSample();
                wnd.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        /// Handles clicks while a key is held. Space or Select toggles the focused row. A or X
        /// first unchecks every visible row, then checks each row the grid has selected. A plain
        /// click only recomputes the header checkbox.
        /// </summary>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();

                if (strKeyPress != "")
                {
                    var intFocusRecord = gridControl1.View.FocusedRowHandle;
                    int Selected = 0;
                    // The focused row's current value is read first so the toggle writes its
                    // opposite.
                    bool blnSelect = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("IsChecked"));

                    if (strKeyPress == "Space" || strKeyPress == "Select")
                    {
                        gridControl1.SetFocusedRowCellValue("IsChecked", !blnSelect);
                    }
                    else if (strKeyPress == "A" || strKeyPress == "X")
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                gridControl1.SetCellValue(rowHandle, "IsChecked", false);
                            }
                        }

                        foreach (DataRowView row in gridControl1.SelectedItems)
                        {
                            row["IsChecked"] = true;
                            Selected++;
                        }
                    }
                }
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Name, MethodBase.GetCurrentMethod().ToString(), ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        /// <summary>
        /// Releasing any key clears the held-key state, so the next click counts as a plain click.
        /// </summary>
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            strKeyPress = "";
        }

        /// <summary>
        /// The key name is stored as text, such as "Space" or "A", and compared by name in
        /// gridControl1_MouseDown.
        /// </summary>
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            strKeyPress = e.Key.ToString();
        }

        /// <summary>
        /// The No column shows the row handle plus one instead of the stored number, so row handle
        /// 0 is shown as 1.
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }
        /// <summary>
        /// Sorts the No column as numbers held in strings: a shorter string sorts first, and
        /// strings of equal length are compared as text. For "9" against "10", length 1 is less
        /// than 2, so 9 comes first, where a plain text compare would put "10" first.
        /// </summary>
        private void gridControl1_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "No")
            {
                e.Handled = true;
                string str1 = e.Value1.ToString();
                string str2 = e.Value2.ToString();

                if (str1.Length > str2.Length)
                    e.Result = 1;
                else if (str1.Length == str2.Length)
                    e.Result = System.Collections.Comparer.Default.Compare(str1, str2);
                else
                    e.Result = -1;
            }
        }

        /// <summary>
        /// Header checkbox handler. If the checkbox reads checked here, every visible row is
        /// unchecked and unselected; otherwise every visible row is checked and selected.
        /// </summary>
        private void chkSelectAll_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If the sender is not a CheckEdit, obj is null and the next line throws, which is
                // caught and logged.
                CheckEdit obj = sender as CheckEdit;
                if (obj.IsChecked == true)
                {
                    gridView_SelectAll(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    gridView_SelectAll(true);
                    gridControl1.SelectAll();
                }
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Reloads the header row as CSV whenever this fires with a non-empty path, whatever the
        /// file's extension.
        /// </summary>
        private void txtFileName_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (txtFileName.Text == "")
                return;

            ClearSetting();
            ReadCsvFile();
        }

        /// <summary>
        /// Reloads the worksheet header when a different sheet is chosen. It does nothing while
        /// BrowseFile is replacing the path or when no path is set.
        /// </summary>
        private void cboSheetName_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (txtFileName.Text == "" || blnReplacePath)
                return;

            ClearSetting();
            ReadXlsFile();
        }

        #region Delegate
        /// <summary>
        /// Matches the signature of SetValue(DependencyProperty, object), so the progress bar's
        /// SetValue can be passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(
            System.Windows.DependencyProperty dp, Object value);
        #endregion
        /// <summary>
        /// Import path for text files. It resets the counters, parses the whole file with tabs into
        /// a table, runs toBeProcess on it and then shows the add and update summary or a failure
        /// message.
        /// </summary>
        private bool VerifyTxt()
        {
            UserSuccessAdd = 0;
            UserSuccessUpdate = 0;

            DataTable dt = new DataTable();
            DataRow dr;
            int i = 0;
            try
            {
                using (TextReader topReader = new StreamReader(txtFileName.Text))
                {
                    string strLine;
                    while ((strLine = topReader.ReadLine()) != null)
                    {
                        string[] dataRows = strLine.Split('\t');
                        if (i == 0)
                        {
                            // Unlike the preview parse, every header cell becomes a column and
                            // every data cell keeps its position, blank cells included. A repeated
                            // header name throws when the column is added.
                            for (int k = 0; k < dataRows.Length; k++)
                            {
                                dt.Columns.Add(dataRows[k].Trim());
                            }
                        }
                        else
                        {
                            dr = dt.NewRow();
                            for (int k = 0; k < dataRows.Length; k++)
                            {
                                dr[k] = dataRows[k].Trim();
                            }
                            dt.Rows.Add(dr);
                        }
                        i++;
                    }

                    if (toBeProcess(dt))
                    {
                        // The summary joins two localised messages, each with its "{0}" replaced
                        // by one of the counters filled during toBeProcess.
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgUserDone").Replace("{0}", UserSuccessAdd.ToString())
                            + clsFuncs.PopulateMultilangual("msgUserEdit").Replace("{0}", UserSuccessUpdate.ToString()), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return true;
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNotSuccess"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }

                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgFileRead"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return true;
        }

        /// <summary>
        /// Import path for Excel files. It loads the selected sheet with the provider for its
        /// extension and runs toBeProcess on the table.
        /// </summary>
        private bool VerifyXlsAccess()
        {
            UserSuccessAdd = 0;
            UserSuccessUpdate = 0;
            OleDbConnection excelOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 8.0;HDR=YES;IMEX=1;\"");
            try
            {
                FileInfo fileInfo = new FileInfo(txtFileName.Text);

                if (fileInfo.Extension.Equals(".xls"))
                {
                    excelOleConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 8.0;HDR=YES;IMEX=1;\"");
                }
                else if (fileInfo.Extension.Equals(".xlsx"))
                {
                    excelOleConnection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;" + "Data Source=" + txtFileName.Text + ";Extended Properties=\"Excel 12.0;HDR=YES;IMEX=1;\"");
                }

                // The sheet name is used exactly as shown in the combo, so it must match a
                // TABLE_NAME listed from the schema.
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM [" + cboSheetName.Text + "]", excelOleConnection);

                DataTable dt = new DataTable();
                dataAdapter.FillSchema(dt, SchemaType.Source);
                dataAdapter.Fill(dt);
                excelOleConnection.Close();

                if (toBeProcess(dt))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgUserDone").Replace("{0}", UserSuccessAdd.ToString())
                        + clsFuncs.PopulateMultilangual("msgUserEdit").Replace("{0}", UserSuccessUpdate.ToString()), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return true;
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNotSuccess"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgFileRead"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                // The connection is closed in finally, so the workbook is released after success,
                // failure or an early return.
                if (excelOleConnection != null)
                {
                    excelOleConnection.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Import path for CSV files. It parses the file with the same delimiter rule as
        /// ExtractFromCsv, then runs toBeProcess and reports the counters.
        /// </summary>
        private bool VerifyCsv()
        {
            UserSuccessAdd = 0;
            UserSuccessUpdate = 0;

            DataTable dt = new DataTable();
            DataRow dr;
            string strQuot = string.Empty;
            string[] dataRow = null;
            int i = 0;

            try
            {
                using (StreamReader sr = new StreamReader(txtFileName.Text))
                {
                    while (!sr.EndOfStream)
                    {
                        strQuot = sr.ReadLine();
                        if (rbnColon.IsChecked == true)
                        {
                            dataRow = strQuot.Split(',');
                        }
                        else
                        {
                            dataRow = strQuot.Split(';');
                        }

                        if (i == 0)
                        {
                            for (int j = 0; j < dataRow.Length; j++)
                            {
                                dataRow[j] = dataRow[j].Replace("\"", "'");
                                dt.Columns.Add(dataRow[j].Trim());
                            }
                        }
                        else
                        {
                            dr = dt.NewRow();
                            for (int j = 0; j < dataRow.Length; j++)
                            {
                                dr[j] = dataRow[j].Trim();
                            }
                            dt.Rows.Add(dr);
                        }
                        i++;
                    }
                    if (toBeProcess(dt))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgUserDone").Replace("{0}", UserSuccessAdd.ToString())
                            + clsFuncs.PopulateMultilangual("msgUserEdit").Replace("{0}", UserSuccessUpdate.ToString()), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return true;
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgNotSuccess"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgFileRead"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return true;
        }

        /// <summary>
        /// Main import loop. It takes the checked user IDs from the grid, finds each one's rows in
        /// the freshly parsed file table dt, resolves or creates a department, and calls
        /// FilterUsertoUpdate per row. Afterwards it may offer to purge users that already existed.
        /// A run with no checked rows shows a message and returns false.
        /// </summary>
        private bool toBeProcess(DataTable dt)
        {
            bool blnProcess = false;
            string strCategory = string.Empty;
            string strEmployeeID = string.Empty;
            int No = 1;
            try
            {
                using (DataTable dtChecked = GetCheckedItems())
                {
                    if (dtChecked.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgUserNotChoose"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                    // Existing users are recorded before the loop. Run after it, every user just
                    // inserted would also count as already existing.
                    dtUserDel = cls_dbms.CheckUserExistPreviously(createDataTable());
                    barProgress.Visibility = Visibility.Visible;

                    UpdateProgressBarDelegate updProgress = null;
                    // The bar runs from 0 up to the number of checked rows, and each checked row
                    // moves it to its 1-based position No.
                    barProgress.Maximum = dtChecked.Rows.Count;

                    foreach (DataRow chkRow in dtChecked.Rows)
                    {
                        updProgress = new UpdateProgressBarDelegate(barProgress.SetValue);
                        // Invoking SetValue at Background priority on the UI thread lets pending
                        // higher-priority work, such as rendering, run first, so the bar redraws
                        // during this loop.
                        Dispatcher.Invoke(updProgress, System.Windows.Threading.DispatcherPriority.Background, new object[] { ProgressBarEdit.ValueProperty, (double)No });

                        // Filters the file table on the mapped User ID column, with single quotes
                        // doubled for the filter literal: O'Neil becomes 'O''Neil'. Every matching
                        // file row is processed, so a duplicated ID is handled once per row.
                        DataRow[] data = dt.Select(cboUserID.Text + "='" + chkRow["UserID"]?.ToString().Replace("'", "''") + "'");
                        foreach (DataRow dr in data)
                        {
                            DateTime dtIssue = datIssueDate.DateTime;
                            // The category text is rebuilt from scratch on every row.
                            strCategory = cboName.Text.Trim() != "" ? "CardHolder, " : string.Empty;
                            strCategory += cboLName.Text.Trim() != "" ? "CardHolder, " : string.Empty;
                            if (chkReplaceIssue.IsChecked == true)
                                strCategory += datIssueDate.DisplayDateTime.Trim() != "" ? "CardNumber " + dtIssue.ToString("dd/MM/yyyy HH:mm") + ", " : string.Empty;
                            strEmployeeID = cboEmployeeID.Text.Trim() != "" ? "EmployeeID, " : strEmployeeID;
                            // The checked ID without leading zeros: "000123" gives "123". An ID
                            // made only of zeros gives an empty string, and that row is skipped
                            // except for the count call below.
                            String Card_No = chkRow["UserID"].ToString().TrimStart(new Char[] { '0' });
                            if (Card_No != string.Empty)
                            {
                                // The username cell, cut to its first 26 characters, becomes the
                                // cardholder name passed to FilterUsertoUpdate.
                                string strAccessory = dr[cboUsername.Text.Trim()].ToString();
                                if (strAccessory.Length > 26)
                                {
                                    strAccessory = strAccessory.Substring(0, 26);
                                }

                                // Rows whose username or user ID cell is empty are skipped.
                                if (dr[cboUsername.Text.Trim()].ToString() != "" && dr[cboUserID.Text.Trim()].ToString() != "")
                                {
                                    // When a department column is mapped and the cell is filled,
                                    // the department is looked up by that text and created if
                                    // missing. A department ID of 0 from either step skips the
                                    // row.
                                    if (cboDepartment.Text.Trim() != "" && dr[cboDepartment.Text.Trim()].ToString() != "")
                                    {
                                        if (!clsSQL.Department_CheckDepartmentExisted(dr[cboDepartment.Text.Trim()].ToString()))
                                        {
                                            #region Create New Department
                                            int intDepartmentNo = CreateSingleDepartment(dr);
                                            if (intDepartmentNo != 0)
                                            {
                                                blnProcess = FilterUsertoUpdate(strAccessory, dr[cboUserID.Text.Trim()].ToString(), intDepartmentNo, dtIssue, dr, strCategory, strEmployeeID);
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            int intExistDepartment = clsSQL.Department_GetDeptID(dr[cboDepartment.Text.Trim()].ToString());
                                            if (intExistDepartment != 0)
                                            {
                                                blnProcess = FilterUsertoUpdate(strAccessory, dr[cboUserID.Text.Trim()].ToString(), intExistDepartment, dtIssue, dr, strCategory, strEmployeeID);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        #region Team Blank
                                        // With no department column mapped, the team is 0 except
                                        // under one module name. There it comes from the selected
                                        // tree node's first Tag value. For node "0" with role
                                        // department "0" that value is 0 itself; for node "0"
                                        // otherwise it is the role's first department.
                                        int intTeam = 0;
                                        if (IngressLib.SystemSettings.ModuleName == "zkteco")
                                        {
                                            if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "0")
                                                intTeam = IngressLib.SystemSettings.UserRoleDepartment == "0" ? clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]) : clsCommon.ToInt(clsFuncs.Get_UserRoles_FirstDepartment());
                                            else
                                                intTeam = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]);
                                        }
                                        blnProcess = FilterUsertoUpdate(strAccessory, dr[cboUserID.Text.Trim()].ToString(), intTeam, dtIssue, dr, strCategory, strEmployeeID);
                                        #endregion
                                    }
                                }
                            }
                            // Runs for every matched file row, including rows skipped above.
                            clsFuncs.CountFPFaceUser(Card_No);
                        }
                        No++;
                    }

                }

                barProgress.Visibility = Visibility.Hidden;

                // Only under the user-service API module, the stored user details are pushed once
                // per import, passing this machine's host name for both arguments.
                if (IngressLib.SystemSettings.ModuleName == AppLib.GlobalConstants.UserServiceLibraryAPI)
                {
                    UserManagement um = new UserManagement();
                    um.StoreUserDetailsCallPanel(System.Net.Dns.GetHostName(), System.Net.Dns.GetHostName());
                }

                // If any checked user already existed, a Yes/No prompt offers the purge dialog. On
                // OK each selected entry has its audit data deleted, and the selection stays in
                // lSelectedUserTreeView.
                if (dtUserDel.Rows.Count > 0)
                {
                    wMessageBox wMsg = new wMessageBox(clsFuncs.PopulateMultilangual("msgDeleteUser"), IngressLib.SystemSettings.SoftwareName,
                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.None);
                    wMsg.ShowDialog();
                    if (wMsg.Result == MessageBoxResult.Yes)
                    {
                        WinMultiplePurge wnd = new WinMultiplePurge(dtUserDel);
                        if (wnd.ShowDialog() == true)
                        {
                            lSelectedUserTreeView = wnd.lSelectedTreeView;
                            foreach (string stUser in lSelectedUserTreeView)
                            {
                                cls_dbms.DeleteUserAuditData(stUser);
                            }
                        }
                    }
                }
                return blnProcess;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns a one-column table with the UserID display text of every checked visible grid
        /// row. Display text is used, so the value is the corrected ID shown in the grid.
        /// </summary>
        private DataTable GetCheckedItems()
        {
            DataTable tempTable = new DataTable();
            tempTable.Columns.Add("UserID", typeof(string));
            try
            {
                DataRow row;
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool chk = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "IsChecked"));
                        if (chk)
                        {
                            row = tempTable.NewRow();
                            row["UserID"] = gridControl1.GetCellDisplayText(rowHandle, "UserID").ToString();
                            tempTable.Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                return null;
            }
            return tempTable;
        }

        /// <summary>
        /// Builds the table for the purge dialog. It holds the checked visible rows whose user IDs
        /// already exist, numbered 1, 2, 3 over the rows added, each starting unchecked.
        /// </summary>
        private DataTable createDataTable()
        {
            DataTable tempTable = new DataTable();
            tempTable.Columns.Add("IsChecked", typeof(bool));
            tempTable.Columns.Add("No", typeof(int));
            tempTable.Columns.Add("UserID", typeof(string));
            tempTable.Columns.Add("UserName", typeof(string));
            tempTable.Columns.Add("Department", typeof(string));
            tempTable.Columns.Add("CardNo", typeof(string));
            try
            {
                DataRow row;
                int No = 1;

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool chk = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "IsChecked"));
                        if (chk)
                        {
                            row = tempTable.NewRow();
                            row["IsChecked"] = false;
                            row["No"] = No;
                            row["UserID"] = gridControl1.GetCellDisplayText(rowHandle, "UserID").ToString();
                            row["UserName"] = gridControl1.GetCellDisplayText(rowHandle, "Username").ToString();
                            row["Department"] = gridControl1.GetCellDisplayText(rowHandle, "Department").ToString();
                            row["CardNo"] = gridControl1.GetCellDisplayText(rowHandle, "CardNo").ToString();

                            // Only users that already exist are added, and No advances only for
                            // rows that are added, so the numbering has no gaps.
                            if (cls_dbms.CheckUserExistPreviously(row["UserID"].ToString()))
                            {
                                tempTable.Rows.Add(row);
                                No++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                return null;
            }
            return tempTable;
        }

        /// <summary>
        /// Inserts a new user or updates an existing one from one file row. It returns the insert
        /// or update result, true when an existing user is left unchanged, or false on an
        /// exception.
        /// </summary>
        private bool FilterUsertoUpdate(string strCardHolderName, string strUserID, int intDept, DateTime dtIssueDate, DataRow drRecord, string strCategory, string strEmployeeID)
        {
            bool blnResult = true;
            bool blnFirstname = false;
            bool blnLastname = false;
            bool blnReplace = false;
            bool blnIssueDate = false;
            bool blnEmployeeID = false;
            bool blnCardID = false;
            bool blnUpdateGroup = false;
            bool blnUpdateDepartment = false;

            string strFirstname = string.Empty;
            string strLastname = string.Empty;
            string strEmployee = string.Empty;
            string strCheck = string.Empty;
            try
            {
                // Leading zeros are stripped, so "00123" and "123" are the same user in every
                // lookup and write below.
                strUserID = strUserID.TrimStart(new char[] { '0' });
                // Each field flag is true when that column is mapped in its combo. These flags
                // decide which fields User_UpdateUserRead writes.
                blnFirstname = cboName.Text.Trim() != "";
                blnLastname = cboLName.Text.Trim() != "";
                blnCardID = cboCardID.Text.Trim() != "";
                blnUpdateDepartment = cboDepartment.Text.Trim() != "";
                blnEmployeeID = cboEmployeeID.Text.Trim() != "";
                // Existing users are updated only when the replace-info checkbox is not checked.
                blnReplace = chkReplace.IsChecked == false ? true : false;
                // The issue date is written only when its replace box is checked and the date
                // editor shows a value. The duty group is written only when its replace box is
                // checked and a group is chosen.
                blnIssueDate = chkReplaceIssue.IsChecked == true ? (datIssueDate.DisplayDateTime.Trim() != "" ? true : false) : false;
                blnUpdateGroup = chkReplaceGroup.IsChecked == true ? (cboDutyGroup.Text.Trim() != "" ? true : false) : false;

                if (!clsSQL.User_CheckUserExisted(strUserID))
                {
                    // A new user is inserted with the cardholder name, department and duty group
                    // first; the optional fields are written by the update below.
                    blnResult = clsSQL.User_InsertUserInfo(strUserID, strCardHolderName, string.Empty, 0, true, intDept.ToString(), cboDutyGroup.EditValue.ToString());
                    if (blnResult)
                    {
                        UserSuccessAdd++;
                        strFirstname = cboName.Text != string.Empty ? drRecord[cboName.Text].ToString() : string.Empty;
                        strLastname = cboLName.Text != string.Empty ? drRecord[cboLName.Text].ToString() : string.Empty;
                        strEmployee = cboEmployeeID.Text != string.Empty ? drRecord[cboEmployeeID.Text].ToString() : string.Empty;

                        // Group and department flags are false here because the insert already
                        // stored them. The issue date is sent as yyyy-MM-dd, for example
                        // 2024-03-05.
                        if (clsSQL.User_UpdateUserRead(strUserID, blnFirstname, blnLastname, blnIssueDate, blnEmployeeID, false, false, strCardHolderName,
                            strFirstname, strLastname, strEmployee, dtIssueDate.ToString("yyyy-MM-dd"), "", ""))
                        {
                            if (cboCardID.Text != "")
                            {
                                // A mapped card number is stored only when the check call reports
                                // false; a card change is logged only when the update succeeds.
                                if (!clsSQL.User_CheckCardNoExisted(strUserID, drRecord[cboCardID.Text].ToString(), ref strCheck))
                                {
                                    if (clsSQL.User_UpdateCardNo(strUserID, drRecord[cboCardID.Text].ToString()))
                                    {
                                        clsFuncs.InsertCardClientLog(strUserID, strCardHolderName, drRecord[cboCardID.Text].ToString(), string.Empty);
                                    }
                                }
                            }
                            clsFuncs.InsertUserClientLog(strUserID, strCardHolderName, "Create New User");
                        }
                    }
                }
                else
                {
                    if (blnReplace)
                    {
                        // With no department column mapped, an existing user keeps the department
                        // code already on their record.
                        if (cboDepartment.Text == "")
                        {
                            intDept = clsCommon.ToInt(clsSQL.User_GetSingleRecord(strUserID, "Dep_Code"));
                        }

                        strFirstname = cboName.Text != string.Empty ? drRecord[cboName.Text].ToString() : string.Empty;
                        strLastname = cboLName.Text != string.Empty ? drRecord[cboLName.Text].ToString() : string.Empty;
                        strEmployee = cboEmployeeID.Text != string.Empty ? drRecord[cboEmployeeID.Text].ToString() : string.Empty;
                        blnResult = clsSQL.User_UpdateUserRead(strUserID, blnFirstname, blnLastname, blnIssueDate, blnEmployeeID, blnUpdateGroup, blnUpdateDepartment, strCardHolderName,
                            strFirstname, strLastname, strEmployee, dtIssueDate.ToString("yyyy-MM-dd"), cboDutyGroup.EditValue.ToString(), intDept.ToString());

                        if (blnResult)
                        {
                            UserSuccessUpdate++;
                            clsFuncs.InsertUserClientLog(strUserID, strCardHolderName, "Update User");

                            // The card number follows the same check, update and log steps as for
                            // a new user, but only after a successful update.
                            if (blnCardID)
                            {
                                if (!clsSQL.User_CheckCardNoExisted(strUserID, drRecord[cboCardID.Text].ToString(), ref strCheck))
                                {
                                    if (clsSQL.User_UpdateCardNo(strUserID, drRecord[cboCardID.Text].ToString()))
                                    {
                                        clsFuncs.InsertCardClientLog(strUserID, strCardHolderName, drRecord[cboCardID.Text].ToString(), string.Empty);
                                    }
                                }
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                return false;
            }
            return blnResult;
        }

        /// <summary>
        /// Creates a department from the mapped cell of one file row and returns its new ID, or 0
        /// when creation fails or throws.
        /// </summary>
        private int CreateSingleDepartment(DataRow drRecord)
        {
            //Use to create a department where before check that the department is not existed.
            int intDeptNo = 0;
            try
            {
                // Under one module name the parent comes from the selected tree node. A node whose
                // first Tag value is not "0" gives that parent ID and a description of the node's
                // Name, a "%" and the department, such as "HQ%Sales". Node "0" uses the default
                // team setting.
                if (IngressLib.SystemSettings.ModuleName == "zkteco")
                {
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() != "0")
                    {
                        intDeptNo = clsSQL.Department_Create(drRecord[cboDepartment.Text.Trim()].ToString(), ((object[])MainWindow.selectedNode.Tag)[0].ToString().Trim(),
                            ((DataRowView)((object[])MainWindow.selectedNode.Tag)[1]).Row.Field<String>("Name")?.ToString().Trim() + "%" + drRecord[cboDepartment.Text.Trim()]?.ToString());
                    }
                    else
                    {
                        intDeptNo = clsSQL.Department_Create(drRecord[cboDepartment.Text.Trim()].ToString(), IngressLib.SystemSettings.DefaultTeam,
                            drRecord[cboDepartment.Text.Trim()].ToString());
                    }
                }
                else
                {
                    intDeptNo = clsSQL.Department_Create(drRecord[cboDepartment.Text.Trim()].ToString(), "1,2,3", drRecord[cboDepartment.Text.Trim()].ToString());
                }

                // Only a created department is logged. For ID 7 and department Sales the logged
                // values read "7, Sales, N/A, 1".
                if (intDeptNo != 0)
                {
                    string strCardHolderName = drRecord[cboDepartment.Text.Trim()].ToString();
                    string Values = intDeptNo.ToString() + ", " + drRecord[cboDepartment.Text.Trim()].ToString() + ", N/A, 1";
                    clsFuncs.WriteClientUserLog("Department", Values, "Create New Department", "Write", "", strCardHolderName);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.Name, "", ex.ToString());
            }
            return intDeptNo;
        }
    }
}
