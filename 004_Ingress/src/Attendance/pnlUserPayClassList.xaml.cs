/*
 * Lists users with their pay class in a grid and opens a detail panel for the user whose row is
 * double-clicked. ShowPanel re-translates the column headers only when the system language has
 * changed, reloads the rows through LoadData, and then shows either the employee ID or the user ID
 * column depending on the system user ID mode. LoadData copies the rows from
 * clsSQL.PayClass_GetUser into a table whose column names are the field names the grid and the
 * double-click handler read. The double-click handler passes the focused row's values to one
 * pnlUserPayClass instance, which it also places as the main panel's content.
 */
using System;

using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AppLib.lib;
using AppLib;

using AppLib.IngressLib;

namespace Ingress.Attendance
{
    #region Class start
    /// <summary>
    /// Interaction logic for pnlUserPayClassList.xaml
    /// </summary>
    /// 
    public partial class pnlUserPayClassList : UserControl
    {
        #region Methods ##1

        /// <summary>
        /// Holds the language code the headers were last translated for, so SetTranslation runs
        /// only when SystemSettings.LanguageCode differs from it.
        /// </summary>
        string LanguageCode = string.Empty;

        /// <summary>
        /// Created on the first double-click and reused by later ones instead of being rebuilt.
        /// </summary>
        pnlUserPayClass user = null;

        public pnlUserPayClassList()
        {
            InitializeComponent();
        }

        private void SetTranslation()
        {
            MainWindow.MainPanel.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("User Pay Class");
            this.grcNo.Header = AppLib.lib.clsLanguage.GridControl_No;
            this.grcUserID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("User ID");
            this.grcEmployeeID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Employee ID");
            this.grcName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Name");
            this.grclName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Latin Name");
            this.grcDepartment.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Department");
            this.grcGroupDutyRoster.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Group Duty Roster");
        }

        public void ShowPanel()
        {
            if (LanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                SetTranslation();
                LanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }

            // Rows are reloaded on every ShowPanel call, whether or not the language changed.
            LoadData();
           

            // All columns are hidden first. Each branch below then turns on the same set, except
            // that the EmployeeID mode shows grcEmployeeID and the other mode shows grcUserID.
            this.grcNo.Visible = false;
            this.grcUserID.Visible = false;
            this.grcEmployeeID.Visible = false;
            this.grcName.Visible = false;
            this.grclName.Visible = false;
            this.grcDepartment.Visible = false;
            this.grcGroupDutyRoster.Visible = false;


            if (AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.EmployeeID)
            {
                this.grcGroupDutyRoster.Visible = true;
                this.grcDepartment.Visible = true;
                this.grclName.Visible = true;
                this.grcName.Visible = true;
                this.grcEmployeeID.Visible = true;

                this.grcNo.Visible = true;
            }
            else
            {
                this.grcGroupDutyRoster.Visible = true;
                this.grcDepartment.Visible = true;
                this.grclName.Visible = true;
                this.grcName.Visible = true;
                this.grcUserID.Visible = true;

                this.grcNo.Visible = true;
            }
        }

        private void LoadData()
        {
           
                // These column names must match the field names that the grid columns and
                // gridControl1_MouseDoubleClick use. Both Name and UserName are filled from the
                // source UserName.
                System.Data.DataTable dt = new System.Data.DataTable();

                dt.Columns.Add("No", typeof(int));
                dt.Columns.Add("UserID", typeof(string));
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("EmployeeID", typeof(string));
                dt.Columns.Add("lName", typeof(string));
                dt.Columns.Add("Department", typeof(string));
                dt.Columns.Add("GroupDutyRoster", typeof(string));
                dt.Columns.Add("PayClassID", typeof(string));
                dt.Columns.Add("UserName", typeof(string));

                try
                {
                    using (System.Data.DataTable dtData = AppLib.lib.clsSQL.PayClass_GetUser())
                    {
                        // A null or empty result leaves dt with its columns but no rows, and the
                        // grid is still bound to that empty table.
                        if (dtData != null && dtData.Rows.Count > 0)
                        {


                            foreach (DataRow r in dtData.Rows)
                            {
                                DataRow row = dt.NewRow();
                                row["No"] = r["rowNumber"];
                                row["EmployeeID"] = r["EmployeeID"];
                                row["Department"] = r["Department"];
                                row["lName"] = r["UserLatinName"];
                                row["Name"] = r["UserName"];
                                row["GroupDutyRoster"] = r["GroupDutyRoster"];
                                row["UserID"] = r["UserID"];
                                row["PayClassID"] = r["PayClassID"];
                                row["UserName"] = r["UserName"];

                                dt.Rows.Add(row);
                            }


                        }
                    }

                    // If the query or a source column lookup throws, this line is skipped, so the
                    // grid keeps its previous ItemsSource and the exception is only logged.
                    gridControl1.ItemsSource = dt;

                }
                catch (Exception Ex)
                {
                    AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUserPayClassList", "LoadGroup", Ex.ToString());
                }
        }

        private void gridControl1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Does nothing when MainWindow.IsServerConfigurationChange returns true.
            if (MainWindow.IsServerConfigurationChange()) return;

            int rowHandle = gridControl1.View.GetRowHandleByMouseEventArgs(e);

            // A negative handle means the double-click did not land on a data row, so nothing
            // opens.
            if (rowHandle < 0) return;

            string employeeID = string.Empty;
            string UserID = string.Empty;
            string UserName = string.Empty;
            string UserLatinName = string.Empty;
            string User_Department = string.Empty;
            string UserGDR = string.Empty;
            string payClassID = string.Empty;

            this.Cursor = System.Windows.Input.Cursors.Wait;


            try
            {
                // Values are read from the focused row, not from rowHandle, so this depends on the
                // double-click having focused the clicked row. A null cell makes ToString throw;
                // the catch below logs it and the panel is not shown.
                UserLatinName = gridControl1.GetFocusedRowCellValue("lName").ToString();
                User_Department = gridControl1.GetFocusedRowCellValue("Department").ToString();
                UserName = gridControl1.GetFocusedRowCellValue("Name").ToString();
                UserGDR = gridControl1.GetFocusedRowCellValue("GroupDutyRoster").ToString();
                employeeID = gridControl1.GetFocusedRowCellValue("EmployeeID").ToString();
                payClassID = gridControl1.GetFocusedRowCellValue("PayClassID").ToString();
                UserID = gridControl1.GetFocusedRowCellValue("UserID").ToString();

                if (user == null)
                    user = new pnlUserPayClass();

                // The panel is placed as content before ShowPanel fills it with the selected
                // user's values.
                MainWindow.MainPanel.Content = user;
                user.ShowPanel(UserID, UserName, UserLatinName, User_Department, UserGDR, employeeID, payClassID);
            }
            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlUserPayClassList", "gridControl1_MouseDoubleClick", ex.ToString());
            }


            // Runs after the try/catch, so the wait cursor is reset even when an exception was
            // logged.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void TableView1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // Numbers rows by their current grid position rather than by the stored rowNumber, so
            // the numbering follows the current sort. For example, row handle 0 shows "1".
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void TableView1_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Only Department and GroupDutyRoster are ordered by JetCompare.LikCompare. Setting
            // Handled makes the grid use e.Result instead of its default comparison, and the
            // comparison uses the ToString text of both values.
            if (e.Column.FieldName == "Department" || e.Column.FieldName == "GroupDutyRoster")
            {
                e.Handled = true;
                e.Result = JetCompare.LikCompare(e.Value1.ToString(), e.Value2.ToString());
            }
        }
        #endregion
    }
    #endregion
}
