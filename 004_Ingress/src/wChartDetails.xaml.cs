/*
 * Opens a window that lists the users behind one chart slice in a DevExpress grid. The constructor
 * sets the headings, stores the bare slice label, translates the grid headers, loads the rows and
 * then reveals one column chosen by chart ID. Load_Data picks a user list by chart ID, series
 * period and slice label. It copies each source row into a fixed-schema table and adds a
 * department colour, a duty roster name and translated status, password and gender text, then
 * binds the table and sets the search columns. Errors in the constructor, Load_Data and the close
 * handler are written to the error log and not rethrown.
 */
using System;
using System.Data;
using System.Windows;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;

namespace Ingress
{
    public partial class wChartDetails : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Holds the rows shown in the grid; Load_Data replaces this instance on each call and
        /// binds the new one as the grid's ItemsSource.
        /// </summary>
        DataTable dtDetails = new DataTable();
        /// <summary>
        /// Bare slice label, without the "Chart Details (...)" wrapping; the user list lookups use
        /// it as their filter key, and the designation and roster cases copy it into every row.
        /// </summary>
        string chartTitleHD = string.Empty;

        /// <summary>
        /// Runs the whole setup in one pass, and the order matters: controls must exist before
        /// headings and headers are set, and chartTitleHD must be stored before Load_Data reads it.
        /// If any step throws, the rest are skipped, the error is logged under the constructor's
        /// name, and the constructor still returns normally.
        /// </summary>
        public wChartDetails(int chartID, string pieChartDetailsTitle, string pieChartTitle, ChartSeriesTitle seriesTitle)
        {
            try
            {
                InitializeComponent();
                this.Init_MultiLingual();
                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Chart Details");
                // Only an exact empty string hides the upper heading; a null pieChartTitle takes
                // the else branch. When hidden, the details heading is centred so it fills the
                // space alone.
                if (pieChartTitle == "")
                {
                    chartTitle.Visibility = Visibility.Collapsed;
                    chartDetailsTitle.VerticalAlignment = VerticalAlignment.Center;
                    chartDetailsTitle.Text = pieChartDetailsTitle;
                }
                else
                {
                    chartTitle.Text = pieChartTitle;
                    // For example, a details title of "Sales" shows "Chart Details (Sales)";
                    // unlike the window title, this text is not passed through
                    // PopulateMultilangual.
                    chartDetailsTitle.Text = "Chart Details (" + pieChartDetailsTitle + ")";
                }
                // Stored before Load_Data is called below, because every yearly case and chart 10
                // filter their user list by this value.
                chartTitleHD = pieChartDetailsTitle;
                // With IsCancel set, pressing Escape activates btnClose, so its click handler
                // closes the window.
                btnClose.IsCancel = true;
                Init_Grid();
                Load_Data(chartID, seriesTitle);
                // The same chartID that chose the data source also chooses which column to reveal;
                // an exception here is caught by the constructor's handler, not Load_Data's.
                HideShow_GridColumn(chartID);
            }
            catch (Exception er)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("wChartDetails", "wChartDetails", "", er.Message);
            }
        }

        /// <summary>
        /// Uses each English caption as the lookup key for PopulateMultilangual; the column objects
        /// come from InitializeComponent, which is why the constructor calls this only after it.
        /// </summary>
        private void Init_Grid()
        {
            grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("No.");
            grcUserID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("User ID");
            grcName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Full Name");
            grcLastName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Last Name");
            grcDepartment.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Department");
            grcPassword.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Password");
            grcCard.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Card No.");
            grcGender.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Gender");
            grcStatus.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Status");
            grcFP9.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint1");
            grcFP10.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint2");
            grcFaceCount.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Face Count");
            grcDesignation.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Designation");
            grcGroupDutyRoster.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Group Duty Roster");
            grcEmployeeID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee ID");
            grcGroupID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Group ID");
            grcIssueDate.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Issue Date");
            btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Close");
        }

        /// <summary>
        /// One branch fills dtDetails: chart 10 first, then yearly charts 1 to 3, then every other
        /// non-yearly request. After filling, it sets the grid's search columns and binds the
        /// table. Each branch copies the same fields. Rows come out in source order, numbered from
        /// 1.
        /// </summary>
        private void Load_Data(int chartID, ChartSeriesTitle seriesTitle)
        {
            try
            {
                // Clears the old rows and then swaps in a fresh table, so each call starts from
                // the schema below with no rows.
                dtDetails.Clear();
                dtDetails = new DataTable();
                // EmployeeID below is typed int, so a source value that cannot convert makes that
                // row assignment throw and sends the whole load to the catch block.
                dtDetails.Columns.Add("No", typeof(int));
                dtDetails.Columns.Add("UserID", typeof(string));
                dtDetails.Columns.Add("Name", typeof(string));
                dtDetails.Columns.Add("LastName", typeof(string));
                dtDetails.Columns.Add("Department", typeof(string));
                dtDetails.Columns.Add("DepartmentID", typeof(string));
                dtDetails.Columns.Add("DesColor", typeof(string));
                dtDetails.Columns.Add("Password", typeof(object));
                dtDetails.Columns.Add("Card", typeof(string));
                dtDetails.Columns.Add("Gender", typeof(string));
                dtDetails.Columns.Add("Status", typeof(object));
                dtDetails.Columns.Add("Fingerprint1", typeof(string));
                dtDetails.Columns.Add("Fingerprint2", typeof(string));
                dtDetails.Columns.Add("Designation", typeof(string));
                dtDetails.Columns.Add("GroupDutyRoster", typeof(string));
                dtDetails.Columns.Add("EmployeeID", typeof(int));
                dtDetails.Columns.Add("GroupID", typeof(string));
                dtDetails.Columns.Add("IssueDate", typeof(string));

                DataRow dr;
                string searchColumns, searchColumnsEmpID;

                // Chart 10 is checked first and is taken whatever seriesTitle is. Its rows come
                // from the year/month user list for the picked slice.
                if (chartID == 10)
                {
                    // Three tables are read here: roster IDs and names, department colours, and
                    // the users for the picked slice. The using blocks dispose them once their
                    // rows have been copied into dtDetails.
                    using (DataTable dtRoster = clsSQL.Roster_All_Get_IDName())
                    {
                        using (DataTable dtColor = Function.RearrangeDepartmentColor_Get())
                        {
                            using (DataTable dt = Function.YearMonthUsersList(seriesTitle, chartTitleHD))
                            {
                                // A null or empty source adds no rows; the empty table is still
                                // bound below, so the grid shows just its headers.
                                if (dt != null)
                                {
                                    if (dt.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dt.Rows.Count; i++)
                                        {
                                            dr = dtDetails.NewRow();
                                            // Numbers rows in source order, so the row at index 0
                                            // gets No 1 and the row at index 4 gets No 5.
                                            dr["No"] = i + 1;
                                            dr["UserID"] = dt.Rows[i]["UserID"];
                                            dr["Name"] = dt.Rows[i]["FullName"];
                                            dr["LastName"] = dt.Rows[i]["LastName"];
                                            dr["Department"] = dt.Rows[i]["Department"];
                                            // The department name is placed inside a DataTable
                                            // filter literal, so each single quote is doubled: R'D
                                            // becomes 'R''D'. A null cell makes ?. yield null, and
                                            // the filter becomes DepartmentName =''. When several
                                            // rows match, only the first is used.
                                            DataRow[] drDep = dtColor.Select("DepartmentName ='" + dt.Rows[i]["Department"]?.ToString().Replace("'", "''") + "'");
                                            // With no matching department, both the ID and the
                                            // colour are stored as empty strings.
                                            dr["DepartmentID"] = drDep.Length > 0 ? drDep[0]["DepartmentID"].ToString() : "";
                                            dr["DesColor"] = drDep.Length > 0 ? drDep[0]["DesColor"].ToString() : "";
                                            // The password text itself is never copied. Any
                                            // non-empty value maps through
                                            // ReturnStringStatus("Password1") and an empty one
                                            // through "Password0"; DBNull turns into "" and counts
                                            // as empty.
                                            dr["Password"] = !string.IsNullOrEmpty(dt.Rows[i]["Password"].ToString()) ? Function.ReturnStringStatus("Password1") : Function.ReturnStringStatus("Password0");
                                            dr["Card"] = dt.Rows[i]["CardNo"];
                                            // The stored gender code is turned into display text
                                            // by clsFuncs.ReturnStringGenderByCharGender.
                                            dr["Gender"] = clsFuncs.ReturnStringGenderByCharGender(dt.Rows[i]["Gender"].ToString());
                                            dr["Status"] = Function.ReturnStringStatus(dt.Rows[i]["Status"].ToString());
                                            dr["Fingerprint1"] = dt.Rows[i]["Fingerprint1"];
                                            dr["Fingerprint2"] = dt.Rows[i]["Fingerprint2"];
                                            dr["Designation"] = dt.Rows[i]["Designation"];
                                            // The roster ID is passed through clsCommon.ToInt and
                                            // used unquoted, so ID 5 gives the filter
                                            // "DutyRosterID =5". With no match, the roster name is
                                            // an empty string.
                                            DataRow[] drRoster = dtRoster.Select("DutyRosterID =" + clsCommon.ToInt(dt.Rows[i]["GroupDutyRosterID"]) + "");
                                            dr["GroupDutyRoster"] = drRoster.Length > 0 ? drRoster[0]["DutyRosterName"].ToString() : "";
                                            dr["EmployeeID"] = dt.Rows[i]["EmployeeID"];
                                            dr["GroupID"] = dt.Rows[i]["GroupID"];
                                            // The date is read as text, parsed by
                                            // clsCommon.ToDateTime and formatted by
                                            // Process_DateTime. It is stored as a string, so grid
                                            // sorting on this column compares text.
                                            dr["IssueDate"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt.Rows[i]["IssueDate"].ToString()), string.Empty, false, false);
                                            dtDetails.Rows.Add(dr);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (seriesTitle == ChartSeriesTitle.Yearly) // If seriesTitle is yearly
                {
                    // For yearly series, only chart IDs 1, 2 and 3 have a case. Any other ID adds
                    // no rows, and the grid is bound to an empty table.
                    switch (chartID)
                    {
                        case 1:
                            // If the chartID is 1 which is Department
                            using (DataTable dtRoster = clsSQL.Roster_All_Get_IDName())
                            {
                                using (DataTable dtColor = Function.RearrangeDepartmentColor_Get())
                                {
                                    // Filters by the slice label alone; the yearly period is not
                                    // passed to this lookup.
                                    using (DataTable dt = Function.DepartmentUsersList(chartTitleHD))
                                    {
                                        if (dt != null)
                                        {
                                            if (dt.Rows.Count > 0)
                                            {
                                                for (int i = 0; i < dt.Rows.Count; i++)
                                                {
                                                    dr = dtDetails.NewRow();
                                                    dr["No"] = i + 1;
                                                    dr["UserID"] = dt.Rows[i]["UserID"];
                                                    dr["Name"] = dt.Rows[i]["FullName"];
                                                    dr["LastName"] = dt.Rows[i]["LastName"];
                                                    dr["Department"] = dt.Rows[i]["Department"];
                                                    DataRow[] drDep = dtColor.Select("DepartmentName ='" + dt.Rows[i]["Department"]?.ToString().Replace("'", "''") + "'");
                                                    dr["DepartmentID"] = drDep.Length > 0 ? drDep[0]["DepartmentID"].ToString() : "";
                                                    dr["DesColor"] = drDep.Length > 0 ? drDep[0]["DesColor"].ToString() : "";
                                                    dr["Password"] = !string.IsNullOrEmpty(dt.Rows[i]["Password"].ToString()) ? Function.ReturnStringStatus("Password1") : Function.ReturnStringStatus("Password0");
                                                    dr["Card"] = dt.Rows[i]["CardNo"];
                                                    dr["Gender"] = clsFuncs.ReturnStringGenderByCharGender(dt.Rows[i]["Gender"].ToString());
                                                    dr["Status"] = Function.ReturnStringStatus(dt.Rows[i]["Status"].ToString());
                                                    dr["Fingerprint1"] = dt.Rows[i]["Fingerprint1"];
                                                    dr["Fingerprint2"] = dt.Rows[i]["Fingerprint2"];
                                                    dr["Designation"] = dt.Rows[i]["Designation"];
                                                    DataRow[] drRoster = dtRoster.Select("DutyRosterID =" + clsCommon.ToInt(dt.Rows[i]["GroupDutyRosterID"]) + "");
                                                    dr["GroupDutyRoster"] = drRoster.Length > 0 ? drRoster[0]["DutyRosterName"].ToString() : "";
                                                    dr["EmployeeID"] = dt.Rows[i]["EmployeeID"];
                                                    dr["GroupID"] = dt.Rows[i]["GroupID"];
                                                    dr["IssueDate"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt.Rows[i]["IssueDate"].ToString()), string.Empty, false, false);
                                                    dtDetails.Rows.Add(dr);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case 2:
                            // If the chartID is 2 which is Designation  
                            using (DataTable dtRoster = clsSQL.Roster_All_Get_IDName())
                            {
                                using (DataTable dtColor = Function.RearrangeDepartmentColor_Get())
                                {
                                    // The department colour and roster lookups work as in the
                                    // department case; only the user source changes.
                                    using (DataTable dt = Function.DesignationUsersList(chartTitleHD))
                                    {
                                        if (dt != null)
                                        {
                                            if (dt.Rows.Count > 0)
                                            {
                                                for (int i = 0; i < dt.Rows.Count; i++)
                                                {
                                                    dr = dtDetails.NewRow();
                                                    dr["No"] = i + 1;
                                                    dr["UserID"] = dt.Rows[i]["UserID"];
                                                    dr["Name"] = dt.Rows[i]["FullName"];
                                                    dr["LastName"] = dt.Rows[i]["LastName"];
                                                    dr["Department"] = dt.Rows[i]["Department"];
                                                    DataRow[] drDep = dtColor.Select("DepartmentName ='" + dt.Rows[i]["Department"]?.ToString().Replace("'", "''") + "'");
                                                    dr["DepartmentID"] = drDep.Length > 0 ? drDep[0]["DepartmentID"].ToString() : "";
                                                    dr["DesColor"] = drDep.Length > 0 ? drDep[0]["DesColor"].ToString() : "";
                                                    dr["Password"] = !string.IsNullOrEmpty(dt.Rows[i]["Password"].ToString()) ? Function.ReturnStringStatus("Password1") : Function.ReturnStringStatus("Password0");
                                                    dr["Card"] = dt.Rows[i]["CardNo"];
                                                    dr["Gender"] = clsFuncs.ReturnStringGenderByCharGender(dt.Rows[i]["Gender"].ToString());
                                                    dr["Status"] = Function.ReturnStringStatus(dt.Rows[i]["Status"].ToString());
                                                    dr["Fingerprint1"] = dt.Rows[i]["Fingerprint1"];
                                                    dr["Fingerprint2"] = dt.Rows[i]["Fingerprint2"];
                                                    dr["Designation"] = dt.Rows[i]["Designation"];
                                                    // Overwrites the value copied on the line above, so
                                                    // every row shows the designation picked in the
                                                    // chart, not the one in the source row.
                                                    dr["Designation"] = chartTitleHD;
                                                    DataRow[] drRoster = dtRoster.Select("DutyRosterID =" + clsCommon.ToInt(dt.Rows[i]["GroupDutyRosterID"]) + "");
                                                    dr["GroupDutyRoster"] = drRoster.Length > 0 ? drRoster[0]["DutyRosterName"].ToString() : "";
                                                    dr["EmployeeID"] = dt.Rows[i]["EmployeeID"];
                                                    dr["GroupID"] = dt.Rows[i]["GroupID"];
                                                    dr["IssueDate"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt.Rows[i]["IssueDate"].ToString()), string.Empty, false, false);
                                                    dtDetails.Rows.Add(dr);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case 3:
                            // If the chartID is 3 which is Duty Roster
                            using (DataTable dtColor = Function.RearrangeDepartmentColor_Get())
                            {
                                using (DataTable dt = Function.RosterUsersList(chartTitleHD))
                                {
                                    if (dt != null)
                                    {
                                        if (dt.Rows.Count > 0)
                                        {
                                            for (int i = 0; i < dt.Rows.Count; i++)
                                            {
                                                dr = dtDetails.NewRow();
                                                dr["No"] = i + 1;
                                                dr["UserID"] = dt.Rows[i]["UserID"];
                                                dr["Name"] = dt.Rows[i]["FullName"];
                                                dr["LastName"] = dt.Rows[i]["LastName"];
                                                dr["Department"] = dt.Rows[i]["Department"];
                                                DataRow[] drDep = dtColor.Select("DepartmentName ='" + dt.Rows[i]["Department"]?.ToString().Replace("'", "''") + "'");
                                                dr["DepartmentID"] = drDep.Length > 0 ? drDep[0]["DepartmentID"].ToString() : "";
                                                dr["DesColor"] = drDep.Length > 0 ? drDep[0]["DesColor"].ToString() : "";
                                                dr["Password"] = !string.IsNullOrEmpty(dt.Rows[i]["Password"].ToString()) ? Function.ReturnStringStatus("Password1") : Function.ReturnStringStatus("Password0");
                                                dr["Card"] = dt.Rows[i]["CardNo"];
                                                dr["Gender"] = clsFuncs.ReturnStringGenderByCharGender(dt.Rows[i]["Gender"].ToString());
                                                dr["Status"] = Function.ReturnStringStatus(dt.Rows[i]["Status"].ToString());
                                                dr["Fingerprint1"] = dt.Rows[i]["Fingerprint1"];
                                                dr["Fingerprint2"] = dt.Rows[i]["Fingerprint2"];
                                                dr["Designation"] = dt.Rows[i]["Designation"];
                                                // Every row gets the picked roster name, with no
                                                // lookup by GroupDutyRosterID.
                                                dr["GroupDutyRoster"] = chartTitleHD;
                                                dr["EmployeeID"] = dt.Rows[i]["EmployeeID"];
                                                dr["GroupID"] = dt.Rows[i]["GroupID"];
                                                dr["IssueDate"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt.Rows[i]["IssueDate"].ToString()), string.Empty, false, false);
                                                dtDetails.Rows.Add(dr);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // This covers the non-yearly periods for every chart except 10. The rows are
                    // chosen by chartID and period, not by the slice label.
                    using (DataTable dtRoster = clsSQL.Roster_All_Get_IDName())
                    {
                        using (DataTable dtColor = Function.RearrangeDepartmentColor_Get())
                        {
                            // The rows come from chartID and the period alone; chartTitleHD is not
                            // passed, so every slice of the same chart and period lists the same
                            // users.
                            using (DataTable dt = Function.TotalUsersList(chartID, seriesTitle))
                            {
                                if (dt != null)
                                {
                                    if (dt.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dt.Rows.Count; i++)
                                        {
                                            dr = dtDetails.NewRow();
                                            dr["No"] = i + 1;
                                            dr["UserID"] = dt.Rows[i]["UserID"];
                                            dr["Name"] = dt.Rows[i]["FullName"];
                                            dr["LastName"] = dt.Rows[i]["LastName"];
                                            dr["Department"] = dt.Rows[i]["Department"];
                                            DataRow[] drDep = dtColor.Select("DepartmentName ='" + dt.Rows[i]["Department"]?.ToString().Replace("'", "''") + "'");
                                            dr["DepartmentID"] = drDep.Length > 0 ? drDep[0]["DepartmentID"].ToString() : "";
                                            dr["DesColor"] = drDep.Length > 0 ? drDep[0]["DesColor"].ToString() : "";
                                            dr["Password"] = !string.IsNullOrEmpty(dt.Rows[i]["Password"].ToString()) ? Function.ReturnStringStatus("Password1") : Function.ReturnStringStatus("Password0");
                                            dr["Card"] = dt.Rows[i]["CardNo"];
                                            dr["Gender"] = clsFuncs.ReturnStringGenderByCharGender(dt.Rows[i]["Gender"].ToString());
                                            dr["Status"] = Function.ReturnStringStatus(dt.Rows[i]["Status"].ToString());
                                            dr["Fingerprint1"] = dt.Rows[i]["Fingerprint1"];
                                            dr["Fingerprint2"] = dt.Rows[i]["Fingerprint2"];
                                            dr["Designation"] = dt.Rows[i]["Designation"];
                                            DataRow[] drRoster = dtRoster.Select("DutyRosterID =" + clsCommon.ToInt(dt.Rows[i]["GroupDutyRosterID"]) + "");
                                            dr["GroupDutyRoster"] = drRoster.Length > 0 ? drRoster[0]["DutyRosterName"].ToString() : "";
                                            dr["EmployeeID"] = dt.Rows[i]["EmployeeID"];
                                            dr["GroupID"] = dt.Rows[i]["GroupID"];
                                            dr["IssueDate"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dt.Rows[i]["IssueDate"].ToString()), string.Empty, false, false);
                                            dtDetails.Rows.Add(dr);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The first search field follows the system-wide user ID mode: EmployeeID mode
                // gives "EmployeeID|", and any other mode gives "UserID|".
                searchColumns = AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.EmployeeID ? "EmployeeID|" : "UserID|";
                // The field names are joined by pipes, so in UserID mode the value begins
                // "UserID|Name|LastName|Department|".
                searchColumnsEmpID = searchColumns + "Name|LastName|Department|CardNo|Finger|FaceImage|Status|Password|DutyRoster|Finger1|Finger2|FaceCount|Designation|FaceImage|IssueDate";
                gridControl1.View.SearchColumns = searchColumnsEmpID;
                // Binding happens only after all rows are added. Because Load_Data replaces
                // dtDetails at the start, this assignment is what points the grid at the new
                // table.
                gridControl1.ItemsSource = dtDetails;
            }
            catch (Exception er)
            {
                // Logged under this method's name. If the failure comes before the binding line,
                // the grid keeps whatever ItemsSource it had before.
                AppLib.lib.clsFuncs.WriteErrorLog("wChartDetails", "Load_Data", "", er.Message);
            }
        }

        /// <summary>
        /// Reveals one column, looked up by name, for the given chart ID. It only sets Visible to
        /// true and never hides a column, so all other columns keep their XAML settings. IDs
        /// outside 0 to 9, including chart 10, change nothing, and IDs 0 and 1 reveal the same
        /// column.
        /// </summary>
        private void HideShow_GridColumn(int value)
        {
            switch (value)
            {
                case 0: // Total User
                    gridControl1.Columns["DepartmentName"].Visible = true;
                    break;

                case 1: // Department
                    gridControl1.Columns["DepartmentName"].Visible = true;
                    break;

                case 2: // Designation
                    gridControl1.Columns["Designation"].Visible = true;
                    break;

                case 3: // Duty Roster
                    gridControl1.Columns["DutyRoster"].Visible = true;
                    break;

                case 4: // Password
                    gridControl1.Columns["Password"].Visible = true;
                    break;

                case 5: // Card No
                    gridControl1.Columns["Card"].Visible = true;
                    break;

                case 6: // Fingerprint1
                    gridControl1.Columns["Finger1"].Visible = true;
                    break;

                case 7: // Fingerprint2
                    gridControl1.Columns["Finger2"].Visible = true;
                    break;

                case 8: // Face Count
                    gridControl1.Columns["FaceCount"].Visible = true;
                    break;

                // Chart 9 reveals the issue date column.
                case 9:
                    gridControl1.Columns["IssueDate"].Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Reached by a click or, through IsCancel, by the Escape key. Any exception from Close is
        /// logged and not rethrown.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception er)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("wChartDetails", "btnClose_Click", "", er.Message);
            }
        }
    }
}
