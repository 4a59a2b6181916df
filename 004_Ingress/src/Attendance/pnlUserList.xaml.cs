/*
 * Lists users for duty roster planning in a DevExpress grid and opens a roster editor for the user
 * picked. ShowPanel rebuilds the captions only when the language has changed. It then sets both
 * action buttons from one privilege and reloads the rows through LoadUsers. Finally it shows
 * either the UserID or the EmployeeID column, according to the system ID mode. Double-clicking a
 * row copies that row's cells into a roster panel, which replaces the main document panel's
 * content. That panel is created on first use and reused after that. SaveUserPanel and
 * EnabledController forward to the non-RTL roster panel, so they need a double-click to have
 * created it first.
 */
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Attendance
{
    public partial class pnlUserList : UserControl
    {
        /// <summary>
        /// The language code the captions were last built for; ShowPanel compares against it so
        /// unchanged languages skip PopulateLanguage.
        /// </summary>
        private string currentLanguageCode = string.Empty;
        /// <summary>
        /// Created on the first double-click that needs it, then reused for later rows, so it keeps
        /// its state between openings.
        /// </summary>
        private pnlUserRoster user;
        /// <summary>
        /// Created lazily in the same way as user, but only for the cht, sch and jp language codes.
        /// </summary>
        private pnlUserRosterRTL userRosterRTL;

        public pnlUserList()
        {
            InitializeComponent();
        }

        #region New Method....
        /// <summary>
        /// Each caption is a lookup key passed to clsFuncs.PopulateMultilangual; the main document
        /// panel's caption is set here too, not only the grid headers.
        /// </summary>
        private void PopulateLanguage()
        {
            MainWindow.MainDocumentPanel.Caption = clsFuncs.PopulateMultilangual("UserDutyPlanner");
            grcNo.Header = clsFuncs.PopulateMultilangual("No");
            grcUserID.Header = clsFuncs.PopulateMultilangual("UserID");
            grcEmployeeID.Header = clsFuncs.PopulateMultilangual("EmployeeID");
            grcName.Header = clsFuncs.PopulateMultilangual("Name");
            grclName.Header = clsFuncs.PopulateMultilangual("LastName");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Department");
            grcGroupDutyRoster.Header = clsFuncs.PopulateMultilangual("GroupDutyRoster");
            btnBatch.Content = clsFuncs.PopulateMultilangual("BatchDutyRoster");
            btnImportRosterFile.Content = clsFuncs.PopulateMultilangual("ImportRosterFile");
        }

        public void ShowPanel()
        {
            // Captions are rebuilt only on a language change; the stored code is updated after
            // PopulateLanguage succeeds.
            if(currentLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                this.PopulateLanguage();
                currentLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }

            // Both buttons are gated on the same EditUserDutyPlanner privilege.
            btnBatch.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.EditUserDutyPlanner;
            btnImportRosterFile.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.EditUserDutyPlanner;

            // The grid data is rebuilt from the database on every ShowPanel call, not cached.
            LoadUsers();

            // All columns are hidden first, and then one set is shown, so exactly one of UserID
            // and EmployeeID ends up visible.
            grcNo.Visible = false;
            grcUserID.Visible = false;
            grcEmployeeID.Visible = false;
            grcName.Visible = false;
            grclName.Visible = false;
            grcDepartment.Visible = false;
            grcGroupDutyRoster.Visible = false;

            if(AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.UserID)
            {
                grcGroupDutyRoster.Visible = true;
                grcDepartment.Visible = true;
                grclName.Visible = true;
                grcName.Visible = true;
                grcEmployeeID.Visible = true;
                grcNo.Visible = true;
            }
            else
            {
                grcGroupDutyRoster.Visible = true;
                grcDepartment.Visible = true;
                grclName.Visible = true;
                grcName.Visible = true;
                grcUserID.Visible = true;
                grcNo.Visible = true;
            }
        }

        private void LoadUsers()
        {
            // The column names here are the field names that the grid, the search list and the
            // double-click handler read.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("UserID", typeof(string));
            dt.Columns.Add("EmployeeID", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("lName", typeof(string));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("Department", typeof(string));
            dt.Columns.Add("Role", typeof(string));
            dt.Columns.Add("GroupID", typeof(int));
            dt.Columns.Add("RosterGroupID", typeof(int));
            dt.Columns.Add("RosterGroupName", typeof(string));
            dt.Columns.Add("Username_User", typeof(string));
            dt.Columns.Add("IssueDate", typeof(string));
            dt.Columns.Add("ExpiryDate", typeof(string));
            System.Data.DataRow Dr;

            try
            {
                // The using block disposes the query result once its rows have been copied into
                // dt.
                using(System.Data.DataTable DTb = AppLib.lib.clsSQL.Planner_GetUser())
                {
                    // A null or empty result leaves dt with no rows, so the grid shows an empty
                    // list.
                    if(DTb != null && DTb.Rows.Count > 0)
                    {
                        foreach(System.Data.DataRow Drow_1 in DTb.Rows)
                        {
                            Dr = dt.NewRow();
                            Dr["No"] = Drow_1["No"];
                            Dr["UserID"] = Drow_1["UserID"];
                            Dr["EmployeeID"] = Drow_1["EmployeeID"];
                            Dr["Name"] = Drow_1["Name"];
                            Dr["lName"] = Drow_1["lName"];
                            Dr["Username"] = Drow_1["Username"];
                            Dr["Department"] = Drow_1["Department"];
                            // The source column RoleName is stored under Role, which the
                            // double-click handler reads.
                            Dr["Role"] = Drow_1["RoleName"];
                            Dr["GroupID"] = Drow_1["GroupID"];
                            Dr["RosterGroupID"] = Drow_1["RosterGroupID"];
                            // ToString turns these values into text, so DBNull becomes an empty
                            // string; the dates are parsed back by clsCommon.ToDateTime when a row
                            // is opened.
                            Dr["RosterGroupName"] = Drow_1["RosterGroupName"].ToString();
                            Dr["Username_User"] = Drow_1["Username"].ToString();
                            Dr["IssueDate"] = Drow_1["IssueDate"].ToString();
                            Dr["ExpiryDate"] = Drow_1["ExpiryDate"].ToString();
                            dt.Rows.Add(Dr);
                        }
                    }
                }

                // The search columns include whichever ID column ShowPanel makes visible for the
                // current ID mode.
                string Search = string.Empty;

                if(AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.UserID)
                    Search = "lName,Name,Department,UserID,RosterGroupName";
                else
                    Search = "lName,Name,Department,EmployeeID,RosterGroupName";

                gridControl1.View.SearchColumns = Search;
                gridControl1.ItemsSource = dt;                
            }
            catch(Exception ex)
            {
                // On an exception the error is logged and ItemsSource is not reassigned, so the
                // grid keeps its previous rows.
                AppLib.lib.clsFuncs.WriteErrorLog(
                  AppLib.IngressLib.SystemSettings.ModuleName
                , "pnlUserList"
                , "LoadUsers"
                , ex.ToString());
            }
        }

        /// <summary>
        /// Forwards to pnlUserRoster only; the RTL panel is never reached from here.
        /// </summary>
        public void SaveUserPanel()
        {
            user.UpdateGrid();
        }

        /// <summary>
        /// Like SaveUserPanel, this needs user to have been created by an earlier double-click.
        /// </summary>
        public void EnabledController()
        {
            user.EnabledController();
        }

        #endregion

        #region Control events....        

        private void GridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // When MainWindow.IsServerConfigurationChange reports true, the double-click does
            // nothing.
            if (MainWindow.IsServerConfigurationChange())
                return;

            int row_handle = gridControl1.View.GetRowHandleByMouseEventArgs(e);

            // A negative handle means the click was not on a data row, for example on a header or
            // on empty space.
            if (row_handle < 0) return;

            string UserID = string.Empty;
            string UserID2 = string.Empty;
            string Name = string.Empty;
            string lName = string.Empty;
            string Username = string.Empty;
            string role = string.Empty;
            DateTime newIssueDate = DateTime.Now;
            DateTime newExpiryDate = DateTime.Now;
            int GroupID = 0
                , RosterGroupID = 0;

            // The wait cursor is reset after the try/catch, so it is restored even when an
            // exception has been logged.
            this.Cursor = Cursors.Wait;
            try
            {
                // Values are read from the focused row by field name; the No column is not passed
                // on.
                UserID = gridControl1.GetFocusedRowCellValue("UserID").ToString();
                UserID2 = gridControl1.GetFocusedRowCellValue("EmployeeID").ToString();
                Name = gridControl1.GetFocusedRowCellValue("Name").ToString();
                lName = gridControl1.GetFocusedRowCellValue("lName").ToString();
                Username = gridControl1.GetFocusedRowCellValue("Username").ToString();
                role = gridControl1.GetFocusedRowCellValue("Role").ToString();

                GroupID = clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("GroupID"));
                RosterGroupID = clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("RosterGroupID"));
                newIssueDate = clsCommon.ToDateTime(gridControl1.GetFocusedRowCellValue("IssueDate").ToString());
                newExpiryDate = clsCommon.ToDateTime(gridControl1.GetFocusedRowCellValue("ExpiryDate").ToString());

                // The language code chooses the panel type: pnlUserRosterRTL for cht, sch and jp,
                // and pnlUserRoster for all other codes.
                if (AppLib.IngressLib.SystemSettings.LanguageCode == "cht" || AppLib.IngressLib.SystemSettings.LanguageCode == "sch" || AppLib.IngressLib.SystemSettings.LanguageCode == "jp")
                {
                    if (userRosterRTL == null)
                        userRosterRTL = new pnlUserRosterRTL();

                    MainWindow.MainDocumentPanel.Content = userRosterRTL;
                    // The panel is placed in the main document panel before ShowPanel fills it
                    // with the row's values and the year from
                    // clsFuncs.GetCurrentYear_Globalization.
                    userRosterRTL.ShowPanel(UserID, UserID2, Name, lName, Username, role, GroupID, RosterGroupID, clsFuncs.GetCurrentYear_Globalization(), false, newIssueDate, newExpiryDate);
                }
                else
                {
                    if (user == null)
                        user = new pnlUserRoster();

                    MainWindow.MainDocumentPanel.Content = user;
                    user.ShowPanel(UserID, UserID2, Name, lName, Username, role, GroupID, RosterGroupID, clsFuncs.GetCurrentYear_Globalization(), false, newIssueDate, newExpiryDate);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(
                  AppLib.IngressLib.SystemSettings.ModuleName
                , "pnlUserList"
                , "GridControl1_MouseDoubleClick"
                , ex.ToString());
            }

            this.Cursor = Cursors.Arrow;
        }

        private void GridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The No column shows the row handle plus one, so the numbering follows the current
            // sort and filter rather than the stored No value. For example, handle 0 displays "1".
            if (e.Column.FieldName == "No") e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void GridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the ID columns get custom ordering; a null value is compared as an empty
            // string, and clsCommon.CompareNatural decides the result.
            if (e.Column.FieldName == "UserID" || e.Column.FieldName == "EmployeeID")
            {
                string st1 = (e.Value1 ?? string.Empty).ToString();
                string st2 = (e.Value2 ?? string.Empty).ToString();
                // Setting Handled makes the grid use e.Result instead of its default comparison.
                e.Handled = true;
                e.Result = clsCommon.CompareNatural(st1, st2);
            }
        }

        private void BtnBatch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The batch window opens modally; the list is not reloaded here after it closes,
                // so ShowPanel has to be called again to refresh it.
                winUserDutyBatch window = new winUserDutyBatch();
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(
                  AppLib.IngressLib.SystemSettings.ModuleName
                , "pnlUserList"
                , "BtnBatch_Click"
                , ex.ToString());
            }
        }


        private void BtnImportRosterFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opened modally in the same way as the batch window, and any exception is logged
                // under this handler's name.
                winImportRosterFile window = new winImportRosterFile();
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(
                  AppLib.IngressLib.SystemSettings.ModuleName
                , "pnlUserList"
                , "BtnImportRosterFile_Click"
                , ex.ToString());
            }
        }
        #endregion
    }
}
