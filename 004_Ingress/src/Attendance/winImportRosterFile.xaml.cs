/*
 * Loads a roster file picked by the user (comma or tab separated text, or an Excel workbook),
 * checks each row against employee, schedule and leave-type lookups, shows the checked rows in a
 * grid, and then writes the usable rows into the ts_t_planner table. Browsing sets the path
 * editor, whose change event reads the file into a raw ten-column DataTable and passes it to
 * PopulateGrid. PopulateGrid builds the display table kept in dtGlobal and the quoted id list kept
 * in strEmpID. The import button reads those two fields on a BackgroundWorker, updating or
 * inserting one planner record per usable row and reporting progress through the dispatcher, then
 * closes the window. Import therefore depends on PopulateGrid having run first; PopulateGrid
 * enables the import button only when it produced rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using System.Data.OleDb;
using System.IO;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Data;
using System.Data;
using System.Windows.Threading;
using System.ComponentModel;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winImportRosterFile.xaml
    /// </summary>
    public partial class winImportRosterFile : DXWindow
    {
        public DataTable dTableNewLeave;
        /// <summary>
        /// Replaced on every successful PopulateGrid call and bound to the grid; btnImport_Click
        /// walks its rows in order and skips those whose isValid column holds "1".
        /// </summary>
        public DataTable dtGlobal;
        private DataRow newrow;
        /// <summary>
        /// The signature matches DependencyObject.SetValue, so barProgress.SetValue can be wrapped
        /// in it and marshalled to the UI thread by updatePbValue and updatePbMax.
        /// </summary>
        private delegate void updatePb(DependencyProperty dp, Object value);
        /// <summary>
        /// Set by btnBrowse_Click only when the CSV filter is chosen; the text loader in
        /// txtFileName_EditValueChanging picks its own delimiter from the file's first line.
        /// </summary>
        private string strFilterDelimiter = String.Empty;
        /// <summary>
        /// Ids of matched employees joined by "','", for example "E01','E02", rebuilt by
        /// PopulateGrid and passed to Function.Planner_GetUser at import time.
        /// </summary>
        private string strEmpID = String.Empty;

        public winImportRosterFile()
        {
            InitializeComponent();
            Ingress.Helpers.AppHelper.InitializeWindow(this);
            // Bindings in the XAML that give no explicit source resolve against the main window
            // object.
            this.DataContext = MainWindow.objMainWindow;
            dTableNewLeave = new DataTable();
            dtGlobal = new DataTable();
            dTableNewLeave.Columns.Add("ID");
            // Must run after InitializeComponent, because it writes into the named controls that
            // the XAML creates.
            this.populateMultilangual();
        }

        private void populateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("IMPORT ROSTER");

            tblSelect.Text = clsFuncs.PopulateMultilangual("SELECT") + " :";
            btnBrowse.Content = clsFuncs.PopulateMultilangual("BROWSE");
            tblNoteInline.Text = clsFuncs.PopulateMultilangual("NOTE: COLORED COLUMN TEXT IS EQUALS TO THE FIELDS IN SAMPLE FILES");

            grcNo.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("NO"));
            // The header follows SystemUserIDMode, the same setting PopulateGrid uses to decide
            // whether file column 0 is matched against employeeid or userid.
            grcUserID.HeaderTemplate = SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID ? TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("EMPLOYEE ID")) : TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("USER ID"));
            grcDate.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("DATE"));
            grcLeaveHour.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("LEAVE HOUR"));
            grcScheId.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("SCHEDULE ID"));
            grcLeaveType.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("LEAVE TYPE"));
            grcDayTypeDisplay.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("DAY TYPE"));
            // The "\r\n" puts the header on two lines, for example WAGES above WORKING, which
            // keeps the three wage columns narrow.
            grcWagesWork.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("WAGES") + "\r\n" + clsFuncs.PopulateMultilangual("WORKING"));
            grcWagesOt.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("WAGES") + "\r\n" + clsFuncs.PopulateMultilangual("OT"));
            grcWagesDiffot.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("WAGES") + "\r\n" + clsFuncs.PopulateMultilangual("DIFF OT"));
            grcRemark.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("REMARK"));

            btnViewSample.Content = clsFuncs.PopulateMultilangual("VIEW SAMPLE");
            btnImport.Content = clsFuncs.PopulateMultilangual("IMPORT");
            btnCancel.Content = clsFuncs.PopulateMultilangual("CANCEL");
        }

        /// <summary>
        /// Tries comma first, then tab, and returns the first delimiter whose first record splits
        /// into more than one field. For a first line "A\tB\tC", the comma attempt gives one field
        /// and the tab attempt gives three, so "\t" is returned. An empty file, a single-column
        /// first line, or any exception (a locked file, a malformed quoted field) falls through to
        /// ",".
        /// </summary>
        protected string findDelimiter(string strFilename)
        {
            String[] arrayDelimitersToCheck = new String[] { ",", "\t" };
            try
            {
                // loop all delimit chars
                for (int i = 0; i < arrayDelimitersToCheck.Length; i++)
                {
                    // A fresh parser is opened for each delimiter because reading the first record
                    // advances the parser; disposing it closes the file before the next attempt.
                    using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(strFilename))
                    {
                        // setting up the reader
                        parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                        parser.SetDelimiters(new String[] { arrayDelimitersToCheck[i] });

                        //  check for quoted fields
                        parser.HasFieldsEnclosedInQuotes = true;

                        // check the first line
                        if (!parser.EndOfData)
                        {
                            String[] listHeaders = parser.ReadFields();

                            // found more than one column for this delimiter char
                            if (listHeaders.Length > 1)
                                return arrayDelimitersToCheck[i];

                        }
                    }
                }
            }

            catch { }

            return ",";
        }

        /// <summary>
        /// Converts the raw file table, read by position (0 id, 1 date, 2 day type, 3 schedule, 4
        /// leave type, 5 leave hour, 6 to 8 wages work/ot/diffot, 9 remark), into the display
        /// table. Each row gets a flag for whether it passed every lookup. The input table must
        /// have at least ten columns, or the row access throws and the catch clears the grid.
        /// </summary>
        protected void PopulateGrid(DataTable dTableFile)
        {
            DataTable dtTablesData;
            DataRow newRow;

            // Several values are kept in pairs: date shows a formatted date and date_value keeps
            // the file text; day_type keeps the code and day_type_display the label; leave_type
            // keeps the looked-up id and leave_type_code keeps the file code.
            dtTablesData = new DataTable();
            dtTablesData.Columns.Add("no");
            dtTablesData.Columns.Add("userid");
            dtTablesData.Columns.Add("employeeid");
            dtTablesData.Columns.Add("date");
            dtTablesData.Columns.Add("date_value");
            dtTablesData.Columns.Add("day_type");
            dtTablesData.Columns.Add("day_type_display");
            dtTablesData.Columns.Add("sche_id");
            dtTablesData.Columns.Add("leave_type");
            dtTablesData.Columns.Add("leave_type_code");
            dtTablesData.Columns.Add("leave_hour");
            dtTablesData.Columns.Add("wages_work");
            dtTablesData.Columns.Add("wages_ot");
            dtTablesData.Columns.Add("wages_diffot");
            dtTablesData.Columns.Add("remark");
            dtTablesData.Columns.Add("isValid");
            
            // This local shadows the field of the same name; this.strEmpID is the field, reset
            // here so each load starts a new id list.
            string strEmpID = string.Empty;
            string strDateTime = string.Empty;
            string strDayType = string.Empty;
            string strScheID = string.Empty;
            string strLeaveType = string.Empty;
            string strLeaveHour = string.Empty;
            // Reset for every row; any failed check below sets it to 1, and it ends up in the
            // isValid column.
            int iCheckInvalid = 0;
            int iCount = 1;
            this.strEmpID = "";

            try
            {
                // The three lookups are loaded once per call, and each row is then checked with
                // in-memory DataTable.Select instead of a query per row; all three are disposed
                // when the loop ends.
                using (DataTable dtAllEmp = Function.User_GetEmployeeID())
                using (DataTable dtAllSche = Function.Schedule_GetScheduleID())
                using (DataTable dtAllLeaveType = clsSQL.LeaveType_Get())
                {
                    foreach (DataRow row in dTableFile.Rows)
                    {
                        iCheckInvalid = 0;

                        newRow = dtTablesData.NewRow();
                        newRow["no"] = iCount;

                        #region User ID / Employee ID

                        // A blank id leaves both id columns empty without touching iCheckInvalid;
                        // the isValid formula at the end still marks such a row as 1.
                        strEmpID = row[0].ToString().Trim();
                        if (!string.IsNullOrWhiteSpace(strEmpID))
                        {
                            // In employee-id mode the file value is an employeeid and its userid
                            // is looked up; otherwise the file value is a userid and its
                            // employeeid is looked up.
                            if (SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID)
                            {
                                newRow["employeeid"] = strEmpID;
                                // EscapeSql doubles apostrophes, so an id such as O'Neil stays
                                // inside the quoted filter literal.
                                DataRow[] drSelect = dtAllEmp.Select("employeeid = '" + EscapeSql(strEmpID) + "'");
                                if (drSelect.Length > 0)
                                {
                                    newRow["userid"] = drSelect[0]["userid"].ToString().Trim();
                                    // Every matched row appends another "','" plus id, so an
                                    // employee who appears on several file rows is listed several
                                    // times.
                                    this.strEmpID = this.strEmpID + "','" + drSelect[0]["employeeid"].ToString().Trim() + "";
                                }
                                else
                                {
                                    iCheckInvalid = 1;
                                }
                            }
                            else
                            {
                                newRow["userid"] = strEmpID;
                                // Same matching in user-id mode; the userid from the lookup, not
                                // the file text, is appended to the id list.
                                DataRow[] drSelect = dtAllEmp.Select("userid = '" + EscapeSql(strEmpID) + "'");
                                if (drSelect.Length > 0)
                                {
                                    newRow["employeeid"] = drSelect[0]["employeeid"].ToString();
                                    this.strEmpID = this.strEmpID + "','" + drSelect[0]["userid"].ToString() + "";
                                }
                                else
                                {
                                    iCheckInvalid = 1;
                                }
                            }
                        }

                        #endregion

                        #region Date

                        // Column 1 may carry a date followed by a time; only the text before the
                        // first space is kept.
                        strDateTime = row[1].ToString().Trim();
                        string[] splitDateTime = strDateTime.Split(' ');

                        string strDate = splitDateTime[0].ToString().Trim();
                        // The "date" column is the value the import later parses back with
                        // clsCommon.ToDateTime, so its format has to round-trip through that call.
                        newRow["date"] = clsCommon.ToDateFormatByCalendarType_NoDDD(strDate);
                        newRow["date_value"] = strDate;

                        #endregion

                        #region Sche ID

                        // A schedule cell may hold one id or several joined by '|'. For "S1|S2"
                        // both parts must exist in the schedule lookup; "S1|" has an empty second
                        // part and is rejected. A blank single cell is allowed and leaves sche_id
                        // empty.
                        strScheID = row[3].ToString().Trim();
                        if (strScheID.Contains('|'))
                        {
                            bool bValid = true;

                            string[] splitSche = strScheID.Split('|');
                            foreach (string strSche in splitSche)
                            {
                                if (!string.IsNullOrWhiteSpace(strSche))
                                {
                                    DataRow[] drSelect = dtAllSche.Select("scheid = '" + EscapeSql(strSche) + "'");
                                    if (drSelect.Length == 0)
                                    {
                                        bValid = false;
                                    }
                                }
                                else
                                {
                                    bValid = false;
                                }
                            }

                            // The whole pipe-joined text is kept; the import splits it again into
                            // sche_id, sche_id2 and sche_id3.
                            if (bValid) newRow["sche_id"] = strScheID;
                            else
                            {
                                newRow["sche_id"] = "";
                                iCheckInvalid = 1;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(strScheID))
                            {
                                DataRow[] drSelect = dtAllSche.Select("scheid = '" + EscapeSql(strScheID) + "'");
                                if (drSelect.Length > 0) newRow["sche_id"] = strScheID;
                                else
                                {
                                    newRow["sche_id"] = "";
                                    iCheckInvalid = 1;
                                }
                            }
                        }

                        #endregion

                        #region Day Type

                        // Only the codes R, O, F and H are accepted and mapped to the main
                        // window's day labels; a blank cell is allowed and leaves both day columns
                        // empty. Any other code flags the row. Because of this rule, the import
                        // can place day_type into SQL without escaping it.
                        strDayType = row[2].ToString().Trim();
                        if (!string.IsNullOrWhiteSpace(strDayType))
                        {
                            if (strDayType == "R"
                            || strDayType == "O"
                            || strDayType == "F"
                            || strDayType == "H")
                            {
                                newRow["day_type"] = strDayType;

                                switch (strDayType)
                                {
                                    case "R":
                                        newRow["day_type_display"] = MainWindow.gContentWorkday;
                                        break;
                                    case "O":
                                        newRow["day_type_display"] = MainWindow.gContentRestday;
                                        break;
                                    case "F":
                                        newRow["day_type_display"] = MainWindow.gContentOffday;
                                        break;
                                    case "H":
                                        newRow["day_type_display"] = MainWindow.gContentHoliday;
                                        break;
                                }
                            }
                            else
                            {
                                newRow["day_type"] = "";
                                newRow["day_type_display"] = "";
                                iCheckInvalid = 1;
                            }
                        }

                        #endregion

                        #region Leave Type

                        // The leave code is matched against the code column, and the matching id
                        // is stored. An unknown code leaves leave_type empty and flags the row;
                        // leave_type_code always keeps the file text for display.
                        strLeaveType = row[4].ToString().Trim();
                        if (!string.IsNullOrWhiteSpace(strLeaveType))
                        {
                            DataRow[] drSelect = dtAllLeaveType.Select("code = '" + EscapeSql(strLeaveType) + "'");
                            if (drSelect.Length > 0)
                            {
                                newRow["leave_type"] = drSelect[0]["id"].ToString().Trim();
                            }
                            else
                            {
                                iCheckInvalid = 1;
                            }
                        }
                        newRow["leave_type_code"] = strLeaveType;

                        #endregion

                        // Columns 5 to 9 are copied as trimmed text without any check; the import
                        // sends them to the database as quoted strings.
                        newRow["leave_hour"] = row[5].ToString().Trim();
                        newRow["wages_work"] = row[6].ToString().Trim();
                        newRow["wages_ot"] = row[7].ToString().Trim();
                        newRow["wages_diffot"] = row[8].ToString().Trim();
                        newRow["remark"] = row[9].ToString().Trim();
                        // A blank id or date text forces 1; otherwise the row takes iCheckInvalid.
                        // For example, a known id with a date and the unknown schedule "S9" gets
                        // 1, and the import skips it.
                        newRow["isValid"] = (strEmpID == "" || strDateTime == "") ? 1 : iCheckInvalid;

                        dtTablesData.Rows.Add(newRow);
                        iCount++;
                    }
                }

                // Strips the leading "','" left by the first append: "','E01','E02" becomes
                // "E01','E02".
                this.strEmpID = this.strEmpID.Length > 0 ? this.strEmpID.Remove(0, 3) : this.strEmpID;

                // Only reached when every row was processed, so dtGlobal and the import button
                // always describe the last complete load.
                this.dtGlobal = dtTablesData;
                this.gridControl1.ItemsSource = dtTablesData;
                btnImport.IsEnabled = (dtTablesData.Rows.Count > 0);

            }
            catch (Exception ex)
            {
                // On any exception the grid is emptied, while dtGlobal, strEmpID and the import
                // button keep whatever an earlier load left in them.
                this.gridControl1.ItemsSource = null;
            }

        }

        /// <summary>
        /// Passing false locks browse, import, cancel and the grid and hides the sample button
        /// while the import runs; passing true restores them.
        /// </summary>
        protected void DisableController(bool isEditable)
        {
            btnBrowse.IsEnabled = isEditable;
            btnImport.IsEnabled = isEditable;
            btnViewSample.Visibility = isEditable ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            btnCancel.IsEnabled = isEditable;
            this.gridControl1.IsEnabled = isEditable;
        }

        /// <summary>
        /// Doubles every apostrophe so the value stays inside a single-quoted literal, for example
        /// O'Hara becomes O''Hara; null is returned unchanged. Used for both DataTable.Select
        /// filters and the planner SQL text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #region Events

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".txt";
            dlg.Filter = "CSV Files (*.csv)|*.csv|Text Files (*.txt)|*.txt|Excel Workbook 97-2003 Files (*.xls)|*.xls|Excel Workbook Files (*.xlsx)|*.xlsx";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                // FilterIndex is 1-based, so 1 is the CSV entry in the filter list; for other
                // choices strFilterDelimiter keeps its earlier value.
                if (dlg.FilterIndex == 1)
                {
                    strFilterDelimiter = findDelimiter(dlg.FileName);
                }
               
                // Setting the text hands the chosen path to txtFileName_EditValueChanging, which
                // does the actual loading.
                txtFileName.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Reads the path from e.NewValue, because during the Changing event the editor has not
        /// committed the new value yet. A blank path does nothing. Files ending in .xls or .xlsx go
        /// through OleDb; every other file is read as delimited text. Both paths end in
        /// PopulateGrid, and any failure clears the grid and is logged.
        /// </summary>
        private void txtFileName_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            string strFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            if (strFileName.Trim() == string.Empty) return;

            string sName = string.Empty;
            string sEmail = string.Empty;
            string strConnectionString = string.Empty;

            try
            {
                using (Function.User_GetEmployeeID())
                using (Function.Schedule_GetScheduleID())
                using (clsSQL.LeaveType_Get())
                {
                    FileInfo fileInfo = new FileInfo(strFileName.Trim());
                    if (fileInfo.Extension == ".xls" || fileInfo.Extension == ".xlsx")
                    {
                        strConnectionString = clsCommon.Excel_ConnectionString(strFileName.Trim(), true);
                        using (OleDbConnection objConn = new OleDbConnection(strConnectionString))
                        {
                            objConn.Open();

                            // The provider's table list is read, and only its first entry's
                            // TABLE_NAME is queried, so just that one sheet or range is imported.
                            using (DataTable dtExcelSchema = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                            {
                                if (dtExcelSchema != null && dtExcelSchema.Rows.Count > 0)
                                {
                                    using (DataTable dataTable = new DataTable())
                                    {
                                        OleDbDataAdapter reader = new OleDbDataAdapter("SELECT * FROM [" + dtExcelSchema.Rows[0]["TABLE_NAME"].ToString() + "]", objConn);
                                        // FillSchema before Fill takes column types from the
                                        // source; PopulateGrid only uses positions 0 to 9 and
                                        // ToString, so the types matter only as far as their text
                                        // form does.
                                        reader.FillSchema(dataTable, SchemaType.Source);
                                        reader.Fill(dataTable);

                                        PopulateGrid(dataTable);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        using (TextReader sr = new StreamReader(strFileName))
                        {
                            string strLine;
                            // True only for the first line, which decides the delimiter for the
                            // whole file and is then added as an ordinary data row, not skipped.
                            bool ColumnsExist = true;
                            char[] delimiter = new char[] { ',' };
                            DataRow row;
                            // Ten unnamed columns match the positions PopulateGrid reads; each
                            // line must yield at least ten fields, or the index access throws into
                            // the outer catch.
                            DataTable dataTable = new DataTable();

                            try
                            {
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();
                                dataTable.Columns.Add();

                                while ((strLine = sr.ReadLine()) != null)
                                {
                                    if (ColumnsExist)
                                    {
                                        // A comma split is used when it gives more than one field.
                                        // Each of the ten fields then must contain double quotes,
                                        // and the first and last quote are removed: "\"E01\""
                                        // becomes E01. A field with no quote makes IndexOf return
                                        // -1, and Remove throws into the outer catch.
                                        string[] fields = strLine.Split(',');

                                        if (fields.Length > 1)
                                        {
                                            row = dataTable.NewRow();

                                            fields[0] = fields[0].Remove(fields[0].IndexOf('\"'), 1);
                                            fields[0] = fields[0].Remove(fields[0].LastIndexOf('\"'), 1);
                                            fields[1] = fields[1].Remove(fields[1].IndexOf('\"'), 1);
                                            fields[1] = fields[1].Remove(fields[1].LastIndexOf('\"'), 1);
                                            fields[2] = fields[2].Remove(fields[2].IndexOf('\"'), 1);
                                            fields[2] = fields[2].Remove(fields[2].LastIndexOf('\"'), 1);
                                            fields[3] = fields[3].Remove(fields[3].IndexOf('\"'), 1);
                                            fields[3] = fields[3].Remove(fields[3].LastIndexOf('\"'), 1);
                                            fields[4] = fields[4].Remove(fields[4].IndexOf('\"'), 1);
                                            fields[4] = fields[4].Remove(fields[4].LastIndexOf('\"'), 1);
                                            fields[5] = fields[5].Remove(fields[5].IndexOf('\"'), 1);
                                            fields[5] = fields[5].Remove(fields[5].LastIndexOf('\"'), 1);
                                            fields[6] = fields[6].Remove(fields[6].IndexOf('\"'), 1);
                                            fields[6] = fields[6].Remove(fields[6].LastIndexOf('\"'), 1);
                                            fields[7] = fields[7].Remove(fields[7].IndexOf('\"'), 1);
                                            fields[7] = fields[7].Remove(fields[7].LastIndexOf('\"'), 1);
                                            fields[8] = fields[8].Remove(fields[8].IndexOf('\"'), 1);
                                            fields[8] = fields[8].Remove(fields[8].LastIndexOf('\"'), 1);
                                            fields[9] = fields[9].Remove(fields[9].IndexOf('\"'), 1);
                                            fields[9] = fields[9].Remove(fields[9].LastIndexOf('\"'), 1);

                                            row[0] = fields[0];
                                            row[1] = fields[1];
                                            row[2] = fields[2];
                                            row[3] = fields[3];
                                            row[4] = fields[4];
                                            row[5] = fields[5];
                                            row[6] = fields[6];
                                            row[7] = fields[7];
                                            row[8] = fields[8];
                                            row[9] = fields[9];

                                            dataTable.Rows.Add(row);
                                        }
                                        else
                                        {
                                            // No comma split was found, so the file is treated as
                                            // tab separated from here on, and fields are copied as
                                            // they are, quotes included.
                                            string[] fieldsTab = strLine.Split('\t');

                                            delimiter = new char[] { '\t' };

                                            row = dataTable.NewRow();
                                            row[0] = fieldsTab[0];
                                            row[1] = fieldsTab[1];
                                            row[2] = fieldsTab[2];
                                            row[3] = fieldsTab[3];
                                            row[4] = fieldsTab[4];
                                            row[5] = fieldsTab[5];
                                            row[6] = fieldsTab[6];
                                            row[7] = fieldsTab[7];
                                            row[8] = fieldsTab[8];
                                            row[9] = fieldsTab[9];

                                            dataTable.Rows.Add(row);
                                        }

                                        ColumnsExist = false;
                                    }
                                    else
                                    {
                                        // Later lines use the delimiter chosen on the first line;
                                        // the quote stripping applies only when that delimiter is
                                        // a comma.
                                        string[] fields = strLine.Split(delimiter);

                                        row = dataTable.NewRow();

                                        if (delimiter.Contains(','))
                                        {

                                            fields[0] = fields[0].Remove(fields[0].IndexOf('\"'), 1);
                                            fields[0] = fields[0].Remove(fields[0].LastIndexOf('\"'), 1);
                                            fields[1] = fields[1].Remove(fields[1].IndexOf('\"'), 1);
                                            fields[1] = fields[1].Remove(fields[1].LastIndexOf('\"'), 1);
                                            fields[2] = fields[2].Remove(fields[2].IndexOf('\"'), 1);
                                            fields[2] = fields[2].Remove(fields[2].LastIndexOf('\"'), 1);
                                            fields[3] = fields[3].Remove(fields[3].IndexOf('\"'), 1);
                                            fields[3] = fields[3].Remove(fields[3].LastIndexOf('\"'), 1);
                                            fields[4] = fields[4].Remove(fields[4].IndexOf('\"'), 1);
                                            fields[4] = fields[4].Remove(fields[4].LastIndexOf('\"'), 1);
                                            fields[5] = fields[5].Remove(fields[5].IndexOf('\"'), 1);
                                            fields[5] = fields[5].Remove(fields[5].LastIndexOf('\"'), 1);
                                            fields[6] = fields[6].Remove(fields[6].IndexOf('\"'), 1);
                                            fields[6] = fields[6].Remove(fields[6].LastIndexOf('\"'), 1);
                                            fields[7] = fields[7].Remove(fields[7].IndexOf('\"'), 1);
                                            fields[7] = fields[7].Remove(fields[7].LastIndexOf('\"'), 1);
                                            fields[8] = fields[8].Remove(fields[8].IndexOf('\"'), 1);
                                            fields[8] = fields[8].Remove(fields[8].LastIndexOf('\"'), 1);
                                            fields[9] = fields[9].Remove(fields[9].IndexOf('\"'), 1);
                                            fields[9] = fields[9].Remove(fields[9].LastIndexOf('\"'), 1);
                                        }

                                        row[0] = fields[0];
                                        row[1] = fields[1];
                                        row[2] = fields[2];
                                        row[3] = fields[3];
                                        row[4] = fields[4];
                                        row[5] = fields[5];
                                        row[6] = fields[6];
                                        row[7] = fields[7];
                                        row[8] = fields[8];
                                        row[9] = fields[9];

                                        dataTable.Rows.Add(row);
                                    }
                                }

                                // PopulateGrid copies every value into its own table, so disposing
                                // dataTable in the finally block does not affect the grid or
                                // dtGlobal.
                                PopulateGrid(dataTable);
                            }
                            finally
                            {
                                if (dataTable != null)
                                    dataTable.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read or parse failure leaves an empty grid and writes the full exception
                // text to the error log.
                this.gridControl1.ItemsSource = null;
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winUploadFile.xaml.cs", "LoadDataFromFile", ex.ToString());
            }
        }

        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {
            // Opens the sample layout as a modal dialog, so this window waits until the dialog
            // closes.
            winRosterSample dialog = new winRosterSample(false, "roster_sample_");
            dialog.ShowDialog();
        }
        
        /// <summary>
        /// Locks the window, resets the progress bar, and runs the import on a BackgroundWorker.
        /// For each usable row of dtGlobal it looks up an existing planner record by user and date
        /// and either updates it or inserts a new one, building each statement from only the
        /// non-empty cells. When the worker finishes, a message is shown and the window closes.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            string sQuery = string.Empty;
            string sQueryString = string.Empty;
            string sField = string.Empty;
            string sValue = string.Empty;

            try
            {
                // The controls stay locked for the whole run; RunWorkerCompleted closes the window
                // instead of unlocking them.
                DisableController(false);
                updatePb updatePbDelegate = null;
                updatePbValue(updatePbDelegate, 0);
                barProgress.Visibility = Visibility.Visible;

                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    // The DoWork event handler contains code you want to run on another thread.
                    worker.DoWork += delegate (object s, DoWorkEventArgs args)
                    {
                        // Fetches the existing planner rows for the ids collected by PopulateGrid;
                        // these rows decide between UPDATE and INSERT for each file row.
                        using (DataTable dt = Function.Planner_GetUser(strEmpID))
                        using (DataTable dt2 = dtGlobal)
                        {
                            // The maximum counts every row, including skipped ones, and skipped
                            // rows still advance the bar, so the bar reaches its end when the loop
                            // ends.
                            updatePbMax(updatePbDelegate, dt2.Rows.Count);

                            for (int i = 0; i < dt2.Rows.Count; i++)
                            {
                                if (dt2.Rows[i]["isValid"].ToString() == "1")
                                {
                                    updatePbValue(updatePbDelegate, i + 1);
                                    continue;
                                }

                                DateTime actualDt = clsCommon.ToDateTime(dt2.Rows[i]["date"].ToString());

                                // A planner row matches on userid plus a code equal to
                                // actualDt.ToString(); a match leads to an UPDATE, no match to an
                                // INSERT.
                                DataRow[] drSelect = dt.Select("userid = '" + EscapeSql(dt2.Rows[i]["userid"]?.ToString()) + "' and code = '" + actualDt.ToString() + "'");
                                if (drSelect.Length > 0)
                                {
                                    sQueryString = "";
                                    // wages_work is written only when the file gave no day type;
                                    // any row with R, O, F or H leaves wages_work and
                                    // wages_work_str untouched.
                                    if (dt2.Rows[i]["day_type"].ToString() == string.Empty)
                                    {
                                        sQueryString += ((dt2.Rows[i]["wages_work"].ToString() != string.Empty) ? ", wages_work = '" + EscapeSql(dt2.Rows[i]["wages_work"].ToString()) + "'" : "");
                                        // On PostgreSQL with a comma decimal separator,
                                        // wages_work_str is set to wages_work cast to varchar with
                                        // '.' replaced by ','; in every other setup it is set
                                        // straight from wages_work.
                                        if (SystemSettings.Database == DatabaseType.PostgreSQL && SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ",")
                                        {
                                            sQueryString += ((dt2.Rows[i]["wages_work"].ToString() != string.Empty) ? ", wages_work_str = REPLACE(wages_work::varchar(20), '.', ',')" : "");
                                        }
                                        else
                                        {
                                            sQueryString += ((dt2.Rows[i]["wages_work"].ToString() != string.Empty) ? ", wages_work_str = wages_work" : "");
                                        }
                                    }
                                    // "S1|S2|S3" fills sche_id, sche_id2 and sche_id3, and any
                                    // part after the third is ignored; a single value fills only
                                    // sche_id, and a blank cell writes no schedule column.
                                    string[] arrays = dt2.Rows[i]["sche_id"].ToString().Split('|');
                                    if (arrays.Length > 1)
                                    {
                                        sQueryString += (arrays[0] != string.Empty) ? ", sche_id = '" + EscapeSql(arrays[0]) + "'" : "";
                                        sQueryString += (arrays[1] != string.Empty) ? ", sche_id2 = '" + EscapeSql(arrays[1]) + "'" : "";
                                        sQueryString += (arrays.Length > 2) ? ((arrays[2] != string.Empty) ? ", sche_id3 = '" + EscapeSql(arrays[2]) + "'" : "") : "";
                                    }
                                    else
                                    {
                                        sQueryString += (arrays[0] != string.Empty) ? ", sche_id = '" + EscapeSql(arrays[0]) + "'" : "";
                                    }
                                    // day_type goes into the SQL unescaped; PopulateGrid lets only
                                    // R, O, F, H or blank reach a row that is not flagged.
                                    sQueryString += ((dt2.Rows[i]["day_type"].ToString() != string.Empty) ? ", day_type = '" + dt2.Rows[i]["day_type"].ToString() + "'" : "");
                                    sQueryString += ((dt2.Rows[i]["wages_ot"].ToString() != string.Empty) ? ", wages_ot = '" + EscapeSql(dt2.Rows[i]["wages_ot"].ToString()) + "'" : "");
                                    sQueryString += ((dt2.Rows[i]["wages_diffot"].ToString() != string.Empty) ? ", wages_diffot = '" + EscapeSql(dt2.Rows[i]["wages_diffot"].ToString()) + "'" : "");
                                    sQueryString += ((dt2.Rows[i]["leave_hour"].ToString() != string.Empty) ? ", leave_hour = '" + EscapeSql(dt2.Rows[i]["leave_hour"].ToString()) + "'" : "");
                                    sQueryString += ((dt2.Rows[i]["leave_type"].ToString() != string.Empty) ? ", leave_type = '" + clsCommon.AddSlashToSpecialChar(dt2.Rows[i]["leave_type"].ToString()) + "'" : "");
                                    // Each optional piece starts with ", ", so it can follow the
                                    // always-present remark assignment. With remark "late",
                                    // wages_ot "2", day type R and the rest blank, the SET part
                                    // becomes: remark = 'late' , wages_ot = '2'. A blank remark
                                    // still overwrites the stored one, while a blank optional cell
                                    // keeps the stored value.
                                    sQueryString += " ";
                                    // The WHERE clause takes the user id from the matched planner
                                    // row and writes the date as dd/MM/yyyy.
                                    sQuery = "UPDATE ts_t_planner SET "
                                        + "remark = '" + EscapeSql(dt2.Rows[i]["remark"].ToString()) + "' "
                                        + sQueryString + " "
                                        + "WHERE userid ='" + EscapeSql(drSelect[0]["userid"]?.ToString()) + "' and code = '" + actualDt.ToString("dd/MM/yyyy") + "';";

                                    clsCommon.SQLUpdateCommand(sQuery);
                                }
                                else
                                {
                                    // The column list and the value list grow in step, so the n-th
                                    // name in sField always pairs with the n-th value in sValue;
                                    // for example, wages_ot "2" alone gives ", wages_ot" and ",
                                    // '2'".
                                    sField = sValue = "";
                                    if (dt2.Rows[i]["day_type"].ToString() == string.Empty)
                                    {
                                        sField += ((dt2.Rows[i]["wages_work"].ToString() != string.Empty) ? ", wages_work" : "");
                                        sValue += ((dt2.Rows[i]["wages_work"].ToString() != string.Empty) ? ", '" + EscapeSql(dt2.Rows[i]["wages_work"].ToString()) + "'" : "");
                                    }
                                    string[] arrays = dt2.Rows[i]["sche_id"].ToString().Split('|');
                                    if (arrays.Length > 1)
                                    {
                                        sField += (arrays[0] != string.Empty) ? ", sche_id" : "";
                                        sValue += (arrays[0] != string.Empty) ? ", '" + EscapeSql(arrays[0]) + "'" : "";
                                        sField += (arrays[1] != string.Empty) ? ", sche_id2" : "";
                                        sValue += (arrays[1] != string.Empty) ? ", '" + EscapeSql(arrays[1]) + "'" : "";
                                        sField += (arrays.Length > 2) ? ((arrays[2] != string.Empty) ? ", sche_id3" : "") : "";
                                        sValue += (arrays.Length > 2) ? ((arrays[2] != string.Empty) ? ", '" + EscapeSql(arrays[2]) + "'" : "") : "";
                                    }
                                    else
                                    {
                                        sField += (arrays[0] != string.Empty) ? ", sche_id" : "";
                                        sValue += (arrays[0] != string.Empty) ? ", '" + EscapeSql(arrays[0]) + "'" : "";
                                    }
                                    sField += ((dt2.Rows[i]["day_type"].ToString() != string.Empty) ? ", day_type" : "");
                                    sValue += ((dt2.Rows[i]["day_type"].ToString() != string.Empty) ? ", '" + dt2.Rows[i]["day_type"].ToString() + "'" : "");
                                    sField += ((dt2.Rows[i]["wages_ot"].ToString() != string.Empty) ? ", wages_ot" : "");
                                    sValue += ((dt2.Rows[i]["wages_ot"].ToString() != string.Empty) ? ", '" + EscapeSql(dt2.Rows[i]["wages_ot"].ToString()) + "'" : "");
                                    sField += ((dt2.Rows[i]["wages_diffot"].ToString() != string.Empty) ? ", wages_diffot" : "");
                                    sValue += ((dt2.Rows[i]["wages_diffot"].ToString() != string.Empty) ? ", '" + EscapeSql(dt2.Rows[i]["wages_diffot"].ToString()) + "'" : "");
                                    sField += ((dt2.Rows[i]["leave_hour"].ToString() != string.Empty) ? ", leave_hour" : "");
                                    sValue += ((dt2.Rows[i]["leave_hour"].ToString() != string.Empty) ? ", '" + EscapeSql(dt2.Rows[i]["leave_hour"].ToString()) + "'" : "");
                                    sField += ((dt2.Rows[i]["leave_type"].ToString() != string.Empty) ? ", leave_type" : "");
                                    sValue += ((dt2.Rows[i]["leave_type"].ToString() != string.Empty) ? ", '" + clsCommon.AddSlashToSpecialChar(dt2.Rows[i]["leave_type"].ToString()) + "'" : "");

                                    sField += "";
                                    sValue += "";
                                    // Inserts userid, remark, the optional columns, code as the
                                    // row's date in dd/MM/yyyy, and change_date filled from
                                    // clsSQL.gSqlGetDate as a quoted value.
                                    sQuery = "INSERT INTO ts_t_planner (userid, remark" + sField + ", code, change_date) VALUES "
                                        + "("
                                        + "'" + EscapeSql(dt2.Rows[i]["userid"].ToString()) + "'"
                                        + ", '" + EscapeSql(dt2.Rows[i]["remark"].ToString()) + "'"
                                        + sValue + ""
                                        + ", '" + clsCommon.ToDateTime(dt2.Rows[i]["date"].ToString()).ToString("dd/MM/yyyy") + "'"
                                        + ", '" + clsSQL.gSqlGetDate + "'"
                                        + ");";

                                    clsCommon.SQLUpdateCommand(sQuery);
                                }

                                // Progress advances once per processed row, so the bar shows the
                                // row index reached so far.
                                updatePbValue(updatePbDelegate, i + 1);
                            } //END row loop
                        }
                    }; // END DoWork

                    worker.ProgressChanged += delegate (object s, ProgressChangedEventArgs args)
                    {
                    };

                    // The RunWorkerCompleted event handler contains code you want to run when the BackgroundWorker is done.
                    worker.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs args)
                    {
                        // The worker was started from the UI thread, so this handler runs on the
                        // UI thread and may show a message box and close the window.
                        // isImportSuccess records whether DoWork ended without an exception.
                        isImportSuccess = args.Error == null;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("IMPORT ROSTER SUCCESS"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        this.Close();
                    };
                    // Fire and forget.  Plan your cleanup or listen for progress updates.
                    worker.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPlannerAddEdit.xaml.cs", "btnSave_Click", ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region UpdateBarProgress
        /// <summary>
        /// Wraps barProgress.SetValue in the updatePb delegate and runs it through
        /// Dispatcher.Invoke at Background priority with the value as a double. Invoke is
        /// synchronous, so the worker waits until the UI thread has applied the value; when called
        /// on the UI thread itself, as at the start of the import, the call simply runs in place.
        /// Failures are logged and not rethrown.
        /// </summary>
        private void updatePbValue(updatePb a, int barValue)
        {
            try
            {
                a = new updatePb(barProgress.SetValue);
                base.Dispatcher.Invoke(a, DispatcherPriority.Background, new object[] { ProgressBarEdit.ValueProperty, Convert.ToDouble(barValue) });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPlannerAddEdit.xaml.cs", "updateProgress", ex.ToString());
            }
        }
        /// <summary>
        /// Same marshalling as updatePbValue, but sets the bar's Maximum; the import calls it once,
        /// before the row loop.
        /// </summary>
        private void updatePbMax(updatePb a, int barMax)
        {
            try
            {
                a = new updatePb(barProgress.SetValue);
                base.Dispatcher.Invoke(a, DispatcherPriority.Background, new object[] { ProgressBarEdit.MaximumProperty, Convert.ToDouble(barMax) });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winPlannerAddEdit.xaml.cs", "updateProgressMax", ex.ToString());
            }
        }
        #endregion

    }
}
