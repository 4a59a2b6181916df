/*
 * Loads leave records from a CSV or Excel file into a preview grid. Choosing a file sets the file
 * name box, whose EditValueChanging handler reads every row into a fixed table. The handler
 * resolves each roster ID against the leave types from clsSQL.LeaveType_Get, marks unknown ones as
 * "MISSING" and collects those IDs in dTableNewLeave. User IDs from kept rows are joined into one
 * quoted list, sent to clsSQL.User_GetUserInfo_ImportLeave, and the returned full names replace
 * the file's names before the table is bound to gridControl1. Parsing failures are written to the
 * error log rather than shown.
 */
using AppLib;
using AppLib.ControlHelper;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using Microsoft.Win32;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace Ingress.Attendance
{
    public partial class winImportLeave
    {
        /// <summary>
        /// Roster IDs found in a file with no matching leave type, in a single "LeaveType" column.
        /// Rows are added while files are parsed and are never cleared here, so IDs from earlier
        /// file choices stay in it.
        /// </summary>
        public DataTable dTableNewLeave;
        /// <summary>
        /// Row being built for the current file line, shared by the Excel and CSV branches; it
        /// reaches the table only if the line passes the keep checks.
        /// </summary>
        private DataRow oDr;

        public winImportLeave()
        {
            InitializeComponent();

            // Bindings in the window resolve against the main window instance, not against this
            // window.
            DataContext = MainWindow.objMainWindow;
            // Created once per window, so new leave IDs build up across every file picked while
            // the window is open.
            dTableNewLeave = new DataTable();
            dTableNewLeave.Columns.Add("LeaveType");

            InitializeControls();
        }

        private void InitializeControls()
        {
            Title = clsFuncs.PopulateMultilangual("Import_Leave");
            tblSelect.Text = clsFuncs.PopulateMultilangual("Select") + " : ";
            btnBrowse.Content = clsFuncs.PopulateMultilangual("Browse");
            tblNoteInline.Text = clsFuncs.PopulateMultilangual("Note_Import");

            grcNo.HeaderTemplate = AppLib.ControlHelper.DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("No"));
            // The user column header follows the ID mode: "User_ID" in CardNumber mode, otherwise
            // "Staff_ID". This matches the name lookup, which compares against CardNumber or
            // UserID in the same way.
            grcUserID.HeaderTemplate = SystemSettings.SystemUserIDMode == SystemUserIDMode.CardNumber ? DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("User_ID"))
                                                                                                      : DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("Staff_ID"));
            grcName.HeaderTemplate = DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("Name"));
            grcDate.HeaderTemplate = DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("Date"));
            grcLeaveTaken.HeaderTemplate = DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("Taken"));
            grcLeaveHour.HeaderTemplate = DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("Hour(s)"));
            grcRemark.HeaderTemplate = DataTemplate.SetDataTemplate(clsFuncs.PopulateMultilangual("Remark"));
            tblLeaveTaken.Text = clsFuncs.PopulateMultilangual("Asterisk_Shift_Holiday");
            btnViewSample.Content = clsFuncs.PopulateMultilangual("View_Sample...");
            btnImport.Content = clsFuncs.PopulateMultilangual("Import");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        private void btnBrowse_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenFileDialog oOpenFileDialog = new OpenFileDialog();
            oOpenFileDialog.DefaultExt = ".csv";
            // The dialog lists .csv with the older Excel files, but the parser is chosen later by
            // extension alone: only .xlsx and .xls use OLE DB, and anything else, .xlsm included,
            // is read as comma-separated text.
            oOpenFileDialog.Filter = "Ms.Excel 97-2003 Files|*.csv;*.xls; |Ms.Excel 2007-2010 Files|*.xlsx;*.xlsm; ";
            System.Nullable<bool> result = oOpenFileDialog.ShowDialog();
            if (result == true)
            {
                // Changing the box's value raises txtFileName_EditValueChanging, so the file is
                // parsed and previewed as soon as it is picked.
                txtFileName.Text = oOpenFileDialog.FileName;
            }

        }

        private void btnViewSample_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Opens the sample window with a path relative to the application; any exception
                // here is ignored and this window stays open.
                winRosterSample win = new winRosterSample(false, @"\Docs\RosterLeaveImportSample.csv");
                win.ShowDialog();
            }
            catch
            {
            }
        }

        private void btnImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                // The full exception text is logged under this module with the "Import
                // Leave/btnImport_Click" tag; nothing is shown to the user.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Import Leave/btnImport_Click", clsGeneral.WRT_ERR_MODE, ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing drops the preview grid contents; dTableNewLeave is not written anywhere by
            // this window.
            Close();
        }

        /// <summary>
        /// Works on e.NewValue, the value about to be committed. A null, empty or blank name
        /// returns at once, so the grid keeps its previous preview.
        /// </summary>
        private void txtFileName_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            string strFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            if(strFileName.Trim() == string.Empty)
                return;
            
            string sExcel_UserSQL = string.Empty;
            string sAllUserNo = string.Empty;
            string sConnection = string.Empty;

            // Preview table columns. RosterID keeps the raw ID from the file, and LeaveType holds
            // the name resolved from it, or "MISSING".
            DataTable dTable = new DataTable();
            dTable.Columns.Add("No");
            dTable.Columns.Add("User_ID");
            dTable.Columns.Add("Name");
            dTable.Columns.Add("Date");
            dTable.Columns.Add("RosterID");
            dTable.Columns.Add("Taken");
            dTable.Columns.Add("LeaveType");
            dTable.Columns.Add("Hour(s)");
            dTable.Columns.Add("Remark");
            try
            {
                // Leave types are read once per file and reused for the roster ID lookup on every
                // row.
                using (DataTable dTableLvTaken = clsSQL.LeaveType_Get())
                {
                    FileInfo Fi = new FileInfo(strFileName.Trim());
                    // The extension match is exact and case-sensitive, so only lowercase .xlsx and
                    // .xls take the OLE DB path.
                    if (Fi.Extension == ".xlsx" || Fi.Extension == ".xls") //excel file
                    {
                        sConnection = AppLib.lib.clsCommon.Excel_ConnectionString(strFileName.Trim(), true);
                        using (OleDbConnection objConn = new OleDbConnection(sConnection))
                        {
                            objConn.Open();
                            // Only the first table the schema lists is read, using its TABLE_NAME
                            // in the SELECT.
                            using (DataTable dtExcelSchema = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                            {
                                if (dtExcelSchema != null && dtExcelSchema.Rows.Count > 0)
                                {
                                    using (DataTable dT = new DataTable())
                                    {
                                        OleDbDataAdapter oDa = new OleDbDataAdapter("Select * From [" +
                                                        dtExcelSchema.Rows[0]["TABLE_NAME"].ToString() + "]", objConn);
                                        // Cells are read by position: 0 No, 1 user ID, 2 name, 3
                                        // date, 4 roster ID, 5 taken, 6 hours.
                                        oDa.FillSchema(dT, SchemaType.Source);
                                        oDa.Fill(dT);

                                        foreach (DataRow dr in dT.Rows)
                                        {
                                            oDr = dTable.NewRow();
                                            oDr["No"] = dr[0].ToString();
                                            oDr["User_ID"] = dr[1].ToString();
                                            oDr["Name"] = dr[2].ToString();
                                            // Only the text before the first space is kept, so a
                                            // cell that reads as a date followed by a time loses
                                            // the time part. That date text is parsed by
                                            // clsCommon.ToDateTime and written back as yyyy-MM-dd.
                                            string[] sDate = dr[3].ToString().Split(' ');
                                            oDr["Date"] = clsCommon.ToDateTime(sDate[0]).ToString("yyyy-MM-dd");
                                            oDr["RosterID"] = dr[4].ToString();
                                            // The roster ID goes into the filter without quotes,
                                            // so it is compared as a value against the RosterID
                                            // column.
                                            DataRow[] rws = dTableLvTaken.Select("RosterID = " + dr[4].ToString() + "");
                                            if (rws.Length > 0)
                                                oDr["LeaveType"] = rws[0]["LeaveType"].ToString();
                                            else
                                            {
                                                // Rows whose roster ID is not a known leave type
                                                // stay in the preview, tagged "MISSING".
                                                oDr["LeaveType"] = "MISSING";
                                                DataRow[] rwsN = dTableNewLeave.Select("LeaveType = " + dr[4].ToString() + "");
                                                // A new ID is added only if it is not already listed
                                                // and the known plus new count is under 30. For
                                                // example, 27 known types and 2 new IDs make 29, so
                                                // a third is added; with 28 known and 2 new the
                                                // total is 30 and nothing more is added.
                                                if (rwsN.Length == 0 && dTableLvTaken.Rows.Count + dTableNewLeave.Rows.Count < 30)
                                                {
                                                    DataRow dR = dTableNewLeave.NewRow();
                                                    dR["LeaveType"] = dr[4].ToString();
                                                    dTableNewLeave.Rows.Add(dR);
                                                }
                                            }
                                            // With five or fewer columns, Taken stays DBNull while
                                            // Hour(s) gets an empty string.
                                            if (dT.Columns.Count > 5)
                                                oDr["Taken"] = dr[5].ToString();
                                            oDr["Hour(s)"] = dT.Columns.Count > 6 ? dr[6].ToString() : "";

                                            // A row is kept when it has a user ID or a date, and
                                            // also a roster ID or hours. The nested checks reduce
                                            // to exactly that second condition.
                                            bool chk = false;
                                            if (dr[1].ToString() != string.Empty || dr[3].ToString() != string.Empty)
                                            {
                                                if (dr[4].ToString() != string.Empty || dr[6].ToString() != string.Empty)
                                                {
                                                    if (dr[4].ToString() == string.Empty)
                                                    {
                                                        if (dr[6].ToString() != string.Empty)
                                                        {
                                                            chk = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        chk = true;
                                                    }

                                                    if (chk)
                                                    {
                                                        // Each ID has its single quotes doubled and is
                                                        // followed by "','". Two IDs A1 and B2 give
                                                        // "A1','B2','", and removing the last two characters
                                                        // leaves "A1','B2".
                                                        sAllUserNo = sAllUserNo + dr[1].ToString().Replace("'", "''") + "','";
                                                        dTable.Rows.Add(oDr);
                                                    }
                                                }
                                            }
                                        }

                                        if (sAllUserNo != string.Empty)
                                        {
                                            sAllUserNo = sAllUserNo.Remove(sAllUserNo.Length - 2, 2);
                                            // One query fetches user info for all collected IDs,
                                            // and the name lookup below runs against that result.
                                            // It runs only if at least one row was kept.
                                            using (DataTable dt = clsSQL.User_GetUserInfo_ImportLeave(sAllUserNo))
                                            {
                                                foreach (DataRow dRow in dTable.Rows)
                                                {
                                                    // Rows with no match keep the name read from the
                                                    // file.
                                                    DataRow[] rws = SystemSettings.SystemUserIDMode == SystemUserIDMode.CardNumber ? dt.Select("CardNumber = '" + dRow["User_ID"].ToString() + "'")
                                                                                                                                   : dt.Select("UserID = '" + dRow["User_ID"].ToString() + "'");
                                                    if (rws.Length > 0)
                                                        dRow["Name"] = rws[0]["FullName"].ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Bound even when the schema lists no tables, in which case the grid
                            // shows an empty table with headers.
                            gridControl1.ItemsSource = dTable;

                        }
                    }
                    else
                    {
                        int i = 0;
                        // Opens the untrimmed file name, while the extension test used the trimmed
                        // one.
                        using (TextReader re = new StreamReader(strFileName))
                        {
                            string text;
                            while ((text = re.ReadLine()) != null)
                            {
                                // Each line is split on every comma, with no quote handling.
                                // Fields 1 to 4, and 5 and 6 when present, lose their first and
                                // last double quote, so "S001" becomes S001; field 0 is used as
                                // is.
                                string[] values = text.Split(',');
                                oDr = dTable.NewRow();
                                values[1] = values[1].Remove(values[1].IndexOf("\""), 1);
                                values[1] = values[1].Remove(values[1].LastIndexOf("\""), 1);
                                values[2] = values[2].Remove(values[2].IndexOf("\""), 1);
                                values[2] = values[2].Remove(values[2].LastIndexOf("\""), 1);
                                values[3] = values[3].Remove(values[3].IndexOf("\""), 1);
                                values[3] = values[3].Remove(values[3].LastIndexOf("\""), 1);
                                values[4] = values[4].Remove(values[4].IndexOf("\""), 1);
                                values[4] = values[4].Remove(values[4].LastIndexOf("\""), 1);
                                if (values.Length > 5)
                                {
                                    values[5] = values[5].Remove(values[5].IndexOf("\""), 1);
                                    values[5] = values[5].Remove(values[5].LastIndexOf("\""), 1);
                                }
                                if (values.Length > 6)
                                {
                                    values[6] = values[6].Remove(values[6].IndexOf("\""), 1);
                                    values[6] = values[6].Remove(values[6].LastIndexOf("\""), 1);
                                }

                                oDr["No"] = values[0].ToString();
                                oDr["User_ID"] = values[1].ToString();
                                oDr["Name"] = values[2].ToString();
                                // Unlike the Excel branch, the date is kept exactly as it appears
                                // in the file, with no reparsing or reformatting.
                                oDr["Date"] = values[3].ToString();
                                oDr["RosterID"] = values[4].ToString();
                                DataRow[] rws = dTableLvTaken.Select("RosterID = " + values[4].ToString() + "");
                                if (rws.Length > 0)
                                    oDr["LeaveType"] = rws[0]["LeaveType"].ToString();
                                else
                                {
                                    oDr["LeaveType"] = "MISSING";
                                    DataRow[] rwsN = dTableNewLeave.Select("LeaveType = " + values[4].ToString() + "");
                                    if (rwsN.Length == 0 && dTableLvTaken.Rows.Count + dTableNewLeave.Rows.Count < 30)
                                    {
                                        DataRow dR = dTableNewLeave.NewRow();
                                        dR["LeaveType"] = values[4].ToString();
                                        dTableNewLeave.Rows.Add(dR);
                                    }
                                }
                                oDr["Taken"] = values.Length > 5 ? values[5].ToString() : "";
                                oDr["Hour(s)"] = values.Length > 6 ? values[6].ToString() : "";

                                // Here a row needs both a user ID and a date before the roster ID
                                // and hours check, while the Excel branch accepts either one.
                                if (values[1].ToString() != string.Empty && values[3].ToString() != string.Empty)
                                {
                                    bool chk = false;
                                    if (values[4].ToString() != string.Empty || values[6].ToString() != string.Empty)
                                    {
                                        if (values[4].ToString() == string.Empty)
                                        {
                                            if (values[6].ToString() != string.Empty)
                                            {
                                                chk = true;
                                            }
                                        }
                                        else
                                        {
                                            chk = true;
                                        }

                                        if (chk)
                                        {
                                            sAllUserNo = sAllUserNo + values[1].ToString().Replace("'", "''") + "','";
                                            dTable.Rows.Add(oDr);
                                        }
                                    }
                                }
                                i++;
                            }

                            if (sAllUserNo != string.Empty)
                            {
                                // Drops the trailing "'," from the last appended ID, as in the
                                // Excel branch.
                                sAllUserNo = sAllUserNo.Remove(sAllUserNo.Length - 2, 2);
                                using (DataTable dt = clsSQL.User_GetUserInfo_ImportLeave(sAllUserNo))
                                {
                                    foreach (DataRow dRow in dTable.Rows)
                                    {
                                        DataRow[] rws = SystemSettings.SystemUserIDMode == SystemUserIDMode.CardNumber ? dt.Select("CardNumber = '" + dRow["User_ID"].ToString() + "'")
                                                                                                                       : dt.Select("UserID = '" + dRow["User_ID"].ToString() + "'");
                                        if (rws.Length > 0)
                                            dRow["Name"] = rws[0]["FullName"].ToString();
                                    }
                                }
                            }
                        }

                        // Bound after the reader is closed, with every kept line and the names
                        // filled in from the lookup.
                        gridControl1.ItemsSource = dTable;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the grid keeps whatever was bound before. Rows already added to
                // dTableNewLeave stay there, and the log tag names the file box handler.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Import Leave/iExtTextBox_EditValueChanging", clsGeneral.WRT_ERR_MODE, ex.ToString());
            }
        }

    }


}
