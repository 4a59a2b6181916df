/*
 * Builds the user lists shown in the wUser popup grid from the shared dtUserSource table, and
 * handles that grid's row numbering and sorting. GetUserList, GetUserList_DoubleClick and
 * AddUserGroupList_Checked each start from a set of users already present or ticked. They then
 * append the source users missing from that set, matched by UserID through
 * DataRowsComparer_UserID, with Select false and RowID 0. Exc reads the rows currently ticked in
 * gridControl1 back into a table and collects their department codes, which
 * AddUserGroupList_Checked turns into an IN filter before it rebinds the grid.
 * GetUserDepartmentDesc looks up a department description by code, and the two grid events give
 * the SerialNumber column its displayed numbers and a custom sort.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Ingress.Resources;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wUser.xaml
    /// </summary>
    public partial class wUser : DXWindow
    {
        #region Functions
        /// <summary>
        /// Get Select User all
        /// </summary>
        /// <param name="dt">temporary space</param>
        /// <param name="dtUsers">Story Selected data</param>
        /// <returns></returns>
        private DataTable GetUserList(DataTable dt, DataTable dtUsers)
        {
            DataRow dr;
            DataTable _dt;
            // _cloneDt starts as a full copy of dt, so the rows already in dt stay first and the
            // other users are appended after them; dt itself is not changed.
            var _cloneDt = dt.Copy();

            if (dt.Rows.Count > 0)
            {
                // Source users whose UserID is not already in dt, sorted by Name. Example: if the
                // source has users 1, 2 and 3 and dt holds user 2, users 1 and 3 are appended
                // after user 2.
                var var = dtUserSource.AsEnumerable().Except(dt.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(r => r["Name"]).ThenBy(r => r["Name"]);
                // CopyToDataTable throws on an empty sequence, so an empty clone of dt's schema
                // stands in when every source user is already present.
                _dt = var.Any() ? var.CopyToDataTable() : dt.Clone();

                // Each value is copied as a string and the row is marked unselected; _cloneDt must
                // have all these columns plus Select and RowID.
                foreach (DataRow row in _dt.Rows)
                {
                    dr = _cloneDt.NewRow();
                    dr["Name"] = row["Name"].ToString();
                    dr["UserID"] = row["UserID"].ToString();
                    dr["UserPassword"] = row["UserPassword"].ToString();
                    dr["UserGroup"] = row["UserGroup"].ToString();
                    dr["UserAddDate"] = row["UserAddDate"].ToString();
                    dr["DepartmentCode"] = row["DepartmentCode"].ToString();
                    dr["MachinePosition"] = row["MachinePosition"].ToString();
                    dr["End_Date"] = row["End_Date"].ToString();
                    dr["ConfTmp"] = row["ConfTmp"].ToString();
                    dr["AttSearch_Level"] = row["AttSearch_Level"].ToString();
                    dr["DepartmentDesc"] = row["DepartmentDesc"].ToString();
                    dr["Select"] = false;
                    dr["RowID"] = 0;
                    _cloneDt.Rows.Add(dr);
                }
                return _cloneDt;
            }
            else
            {
                // With nothing in dt, every source user is appended in dtUserSource's own order,
                // without the Name sort used in the other branch.
                foreach (DataRow row in dtUserSource.Rows)
                {
                    dr = _cloneDt.NewRow();
                    dr["Name"] = row["Name"].ToString();
                    dr["UserID"] = row["UserID"].ToString();
                    dr["UserPassword"] = row["UserPassword"].ToString();
                    dr["UserGroup"] = row["UserGroup"].ToString();
                    dr["UserAddDate"] = row["UserAddDate"].ToString();
                    dr["DepartmentCode"] = row["DepartmentCode"].ToString();
                    dr["MachinePosition"] = row["MachinePosition"].ToString();
                    dr["End_Date"] = row["End_Date"].ToString();
                    dr["ConfTmp"] = row["ConfTmp"].ToString();
                    dr["AttSearch_Level"] = row["AttSearch_Level"].ToString();
                    dr["DepartmentDesc"] = row["DepartmentDesc"].ToString();
                    dr["Select"] = false;
                    dr["RowID"] = 0;
                    _cloneDt.Rows.Add(dr);
                }
                return _cloneDt;
            }
        }
        /// <summary>
        /// Get Selected select role
        /// </summary>
        /// <param name="popupFilter">popup Filter</param>
        /// <param name="dtUsers">Story Selected data</param>
        /// <param name="filter">temporary space</param>
        /// <returns> DataTable </returns>
        private DataTable GetUserList_DoubleClick(DataTable popupFilter, DataTable dtUsers, string filter)
        {
            string _filter = string.Empty;
            string _operatorAnd = string.Empty;
            // Rows already in popupFilter are kept, and the users matched by the filter are
            // appended after them.
            DataTable _cloneDt = popupFilter.Copy();
            // The localised "and" word in the typed filter is turned into AND. The
            // filter text is then spliced directly into the DataTable.Select expression, so it
            // must be valid DataColumn expression syntax after the word is replaced.
            if (filter.Contains(clsFuncs.PopulateMultilangual("_and")))
                _operatorAnd = " AND";
            // Example: for a typed filter of X, the localised word and Y, _filter becomes " X  AND
            // Y ". A filter without the word is only padded with spaces.
            _filter = string.IsNullOrWhiteSpace(filter) ? _filter : (" " + filter.Replace(clsFuncs.PopulateMultilangual("_and"), _operatorAnd + " ") + " ");

            // An empty or blank filter adds nothing, and the method returns only the copy of
            // popupFilter.
            if (string.IsNullOrWhiteSpace(_filter))
            {
                return _cloneDt;
            }
            DataRow dr;
            // Select throws on an expression it cannot parse, and nothing here catches it, so the
            // error reaches the caller.
            DataRow[] foundRows = dtUserSource.Select(_filter, "Name ASC");

            // Users already in the copy are dropped by UserID, so running the same filter twice
            // adds no duplicates.
            var var = from r in foundRows.AsEnumerable()
                      .Except(_cloneDt.AsEnumerable(), new DataRowsComparer_UserID())
                      orderby r["Name"], r["Name"] ascending
                      select r;

            // As in GetUserList, an empty clone stands in because CopyToDataTable cannot take an
            // empty sequence.
            var _dt = var.Any() ? (var).CopyToDataTable() : popupFilter.Clone();

            foreach (DataRow row in _dt.Rows)
            {
                dr = _cloneDt.NewRow();
                dr["Name"] = row["Name"].ToString();
                dr["UserID"] = row["UserID"].ToString();
                dr["UserPassword"] = row["UserPassword"].ToString();
                dr["UserGroup"] = row["UserGroup"].ToString();
                dr["UserAddDate"] = row["UserAddDate"].ToString();
                dr["DepartmentCode"] = row["DepartmentCode"].ToString();
                dr["MachinePosition"] = row["MachinePosition"].ToString();
                dr["End_Date"] = row["End_Date"].ToString();
                dr["ConfTmp"] = row["ConfTmp"].ToString();
                dr["AttSearch_Level"] = row["AttSearch_Level"].ToString();
                dr["DepartmentDesc"] = row["DepartmentDesc"].ToString();
                dr["Select"] = false;
                dr["RowID"] = 0;
                _cloneDt.Rows.Add(dr);
            }
            return _cloneDt;
        }
        /// <summary>
        /// Add User Group List Checked
        /// </summary>
        /// <param name="targetItem">Target Item user group parent(all department name)</param>
        private void AddUserGroupList_Checked(TreeViewItem targetItem)
        {
            string _filter = string.Empty;
            string departmentCode = string.Empty;
            // dt is an empty table with dtUserSource's schema; Exc fills it first with the rows
            // currently ticked in the grid.
            DataTable dt = dtUserSource.Clone();
            try
            {
                // departmentCode comes back as text like 'D1', 'D2', with a trailing comma and
                // space.
                Exc(dt, ref departmentCode);
                DataRow dr;
                // Only the first top-level item of DepartmentTreeView is treated as the node that
                // loads users.
                TreeViewItem parentItem = (TreeViewItem)DepartmentTreeView.Items[0];
                CheckBox targetCheckBox = itemsSource.recursiveUserGroupList.FindVisualChild(parentItem);
                // If targetItem is another node, or the root's check box is not checked, dt keeps
                // only the ticked rows, and the grid is rebound to just those.
                if (parentItem == targetItem)
                {
                    if (targetCheckBox.IsChecked == true)
                    {
                        // Removes the trailing comma and space. Example: 'D1', 'D2', becomes 'D1',
                        // 'D2', so the filter reads DepartmentCode IN('D1', 'D2').
                        departmentCode = departmentCode != string.Empty ? departmentCode.Remove(departmentCode.Length - 2, 2) : string.Empty;
                        if (departmentCode != string.Empty)
                        {
                            // Adds the users in the ticked departments who are not already ticked,
                            // compared by UserID; they go in unselected, after the ticked rows.
                            var foundRows = dtUserSource.Select(@"DepartmentCode IN(" + departmentCode + ")").Except(dt.AsEnumerable(), new DataRowsComparer_UserID()).ToList();
                            foreach (DataRow row in foundRows)
                            {
                                dr = dt.NewRow();
                                dr["Name"] = row["Name"].ToString();
                                dr["UserID"] = row["UserID"].ToString();
                                dr["UserPassword"] = row["UserPassword"].ToString();
                                dr["UserGroup"] = row["UserGroup"].ToString();
                                dr["UserAddDate"] = row["UserAddDate"].ToString();
                                dr["DepartmentCode"] = row["DepartmentCode"].ToString();
                                dr["MachinePosition"] = row["MachinePosition"].ToString();
                                dr["End_Date"] = row["End_Date"].ToString();
                                dr["ConfTmp"] = row["ConfTmp"].ToString();
                                dr["AttSearch_Level"] = row["AttSearch_Level"].ToString();
                                dr["DepartmentDesc"] = row["DepartmentDesc"].ToString();
                                dr["Select"] = false;
                                dr["RowID"] = 0;
                                dt.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            // When no row is ticked, every source user is loaded unselected, in
                            // source order.
                            foreach (DataRow row in dtUserSource.Rows)
                            {
                                dr = dt.NewRow();
                                dr["Name"] = row["Name"].ToString();
                                dr["UserID"] = row["UserID"].ToString();
                                dr["UserPassword"] = row["UserPassword"].ToString();
                                dr["UserGroup"] = row["UserGroup"].ToString();
                                dr["UserAddDate"] = row["UserAddDate"].ToString();
                                dr["DepartmentCode"] = row["DepartmentCode"].ToString();
                                dr["MachinePosition"] = row["MachinePosition"].ToString();
                                dr["End_Date"] = row["End_Date"].ToString();
                                dr["ConfTmp"] = row["ConfTmp"].ToString();
                                dr["AttSearch_Level"] = row["AttSearch_Level"].ToString();
                                dr["DepartmentDesc"] = row["DepartmentDesc"].ToString();
                                dr["Select"] = false;
                                dr["RowID"] = 0;
                                dt.Rows.Add(dr);
                            }
                        }
                    }
                }
                // The grid is rebound to dt whichever branch ran above.
                gridControl1.ItemsSource = dt;
                SetViewFlag();
            }
            catch (Exception ex)
            {
                // An exception raised before the rebind, such as from a missing tree item or check
                // box, is logged, and the grid keeps its previous source.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, nameof(wUser), nameof(AddUserGroupList_Checked) + "_Interface", ex.Message);
            }
        }
        /// <summary>
        /// Set default Check all 
        /// </summary>
        private void SetCheckDefault()
        {
            // Works on the same root tree item that AddUserGroupList_Checked compares targetItem
            // against.
            TreeViewItem parentItem = (TreeViewItem)DepartmentTreeView.Items[0];
            parentItem.SetForChild(false);
            parentItem.CheckIsChecked();
        }
        /// <summary>
        /// Get the rows selected in the grid
        /// </summary>
        /// <param name="dt">temporary space</param>
        /// <param name="filter">string template</param>
        private void Exc(DataTable dt, ref string filter)
        {
            // Any exception stops the scan silently; rows and codes added before it stay in dt and
            // filter.
            try
            {
                DataRow dr;
                // Walks the rows by visible index, so rows the grid is not showing are not read.
                for (int k = 0; k < this.gridControl1.VisibleRowCount; k++)
                {
                    int willBeRowHandle = this.gridControl1.GetRowHandleByVisibleIndex(k);
                    // Group rows carry no user cells and are skipped.
                    if (!this.gridControl1.IsGroupRowHandle(willBeRowHandle))
                    {
                        // The Select cell is read as text and then parsed, so it must hold True or
                        // False.
                        bool resulting = System.Convert.ToBoolean(this.gridControl1.GetCellValue(willBeRowHandle, "Select").ToString());
                        if (resulting)
                        {
                            dr = dt.NewRow();
                            // The grid field names differ from the table's column names, for
                            // example Password maps to UserPassword and Department_Code to
                            // DepartmentCode, so both sides must be changed together.
                            dr["Name"] = this.gridControl1.GetCellValue(willBeRowHandle, "Name").ToString();
                            dr["UserID"] = this.gridControl1.GetCellValue(willBeRowHandle, "UserID").ToString();
                            dr["UserPassword"] = this.gridControl1.GetCellValue(willBeRowHandle, "Password").ToString();
                            dr["UserGroup"] = this.gridControl1.GetCellValue(willBeRowHandle, "User_Group").ToString();
                            dr["UserAddDate"] = this.gridControl1.GetCellValue(willBeRowHandle, "Add_Date").ToString();
                            dr["DepartmentCode"] = this.gridControl1.GetCellValue(willBeRowHandle, "Department_Code").ToString();
                            dr["MachinePosition"] = this.gridControl1.GetCellValue(willBeRowHandle, "Machine_Position").ToString();
                            dr["End_Date"] = this.gridControl1.GetCellValue(willBeRowHandle, "End_Date").ToString();
                            dr["ConfTmp"] = this.gridControl1.GetCellValue(willBeRowHandle, "ConfTmp").ToString();
                            dr["AttSearch_Level"] = this.gridControl1.GetCellValue(willBeRowHandle, "AttSearch_Level").ToString();
                            dr["DepartmentDesc"] = this.gridControl1.GetCellValue(willBeRowHandle, "DepartmentDesc").ToString();
                            dr["Select"] = true;
                            dr["RowID"] = 0;
                            dt.Rows.Add(dr);
                            // Each ticked row appends its department code in quotes, followed by a
                            // comma and space; a code repeats once for each ticked user in that
                            // department.
                            filter += "'" + this.gridControl1.GetCellValue(willBeRowHandle, "Department_Code").ToString() + "', ";
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Get the department description of a user group
        /// </summary>
        /// <param name="userGroup">user group Code</param>
        /// <param name="dtDepartment">Department Reposoitory</param>
        /// <returns>UserGroupDescription</returns>
        protected string GetUserDepartmentDesc(string userGroup, DataTable dtDepartment)
        {
            // An empty code or O has no department and gives an empty description.
            if (userGroup == "" || userGroup == "O")
            { return ""; }
            else
            {
                try 
                {
                    // The code is quoted straight into the Select expression text.
                    DataRow[] rows = dtDepartment.Select(@"Department_Code ='" + userGroup + @"'");
                    if (rows.Length != 0)
                    {
                        // The description is taken from the second column by position, so the
                        // column order of dtDepartment matters.
                        return rows[0][1].ToString();
                    }
                }
                catch { }
                // No matching department, or an exception from Select, gives an empty string.
                return "";
            }
        }
        #endregion Functions
        #region Event
        /// <summary>
        /// set SerialNumber Display Values
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Row handles start at 0, so the first row shows 1.
            if (e.Column.FieldName == "SerialNumber") e.DisplayText = (e.RowHandle + 1).ToString();
        }
        /// <summary>
        /// set SerialNumber and End_Date Sort Values
        /// </summary>
        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "SerialNumber")
            {
                // Setting Handled to true replaces the grid's default comparison with
                // recursiveUserGroupList.Compare on the values as text.
                e.Handled = true;
                e.Result = recursiveUserGroupList.Compare(e.Value1.ToString(), e.Value2.ToString());
            }
            if (e.Column.FieldName == "End_Date")
            {
                e.Handled = true;
                // A null End_Date is compared as an empty string, since calling ToString on null
                // would throw.
                string value1 = e.Value1 == null ? string.Empty : e.Value1.ToString();
                string value2 = e.Value2 == null ? string.Empty : e.Value2.ToString();
                e.Result = recursiveUserGroupList.Compare(value1, value2);
            }
        }
        #endregion Event

    }
}
