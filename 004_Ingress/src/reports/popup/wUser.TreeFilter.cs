/*
 * Rebuilds the user grid of the wUser window from the checked state of the tree in
 * DepartmentTreeView, and keeps the grid's selection header in step with the rows.
 * ClearDepartmentTree and ClearFormNameTree take the active visible rows from
 * GridControlFilteredRows, build an ID string from the tree with CreateDeptString, and pass it to
 * the department or form-name filter. They then rebind gridControl1, store a copy in dtShownUsers
 * and call SetViewFlag. SetViewFlag, SetViewHeaderChecked, CheckBoxHeader_Click and
 * SetGridCheckAll link the header check box in column 0 to the IsActive cells. Sravch marks rows
 * that match the search text in specialColSelect.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Printing;
using Ingress.reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wUser.xaml
    /// </summary>
    public partial class wUser : DevExpress.Xpf.Core.DXWindow
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearDepartmentTree(TreeViewItem item)
        {
            // Any exception is logged through clsFuncs.WriteErrorLog and swallowed, so the grid
            // keeps whatever it showed before.
            try
            {
                DataTable filteredTable = new DataTable();
                DataTable dt = new DataTable();
                DataTable filterTable = new DataTable();
                // The first item of DepartmentTreeView is taken as the root, and each child's Tag
                // is read as an object[] with the department ID at index 0.
                TreeViewItem departmentsRootItem = (TreeViewItem)DepartmentTreeView.Items[0];
                CheckBox departmentsRootCB = WPFControl.GetTreeViewItemCheckBox(departmentsRootItem);

                // The starting rows are the active visible grid rows, and filteredTable is a copy
                // of them. When no filter is applied, that unchanged copy is what gets rebound.
                dt = GridControlFilteredRows();
                filteredTable = dt.Copy();

                string EmployeeId = string.Empty;

                // Clicking the root sets the all-departments flag and lists every direct child ID.
                // Clicking any other node walks the whole tree to collect the selected IDs.
                if (departmentsRootItem == item)
                {
                    //Uncheck
                    if (departmentsRootCB.IsChecked == false)
                    {
                        // In the root branch the clicked item's box counts as selected when it
                        // reads false, which matches the "Uncheck" convention in CreateDeptString.
                        filteredTable = FilterAllDepartments(dt, filterTable);

                        bAllPersonal = true;

                        EmployeeId = "base deps : ";

                        foreach (TreeViewItem childItem in departmentsRootItem.Items)
                        {
                            EmployeeId += ((object[])childItem.Tag)[0].ToString() + ", ";
                        }
                    }
                    else
                    {
                        bAllPersonal = false;

                        EmployeeId = "";
                    }
                    // Each ID is written with a trailing ", ", so the last two characters are
                    // trimmed. For example, "base deps : 3, 7, " becomes "base deps : 3, 7". With
                    // no children, the prefix's own ": " is trimmed instead, leaving "base deps ".
                    EmployeeId = string.IsNullOrWhiteSpace(EmployeeId) ? EmployeeId : EmployeeId.Remove(EmployeeId.Length - 2, 2);
                    sPersonalIDs = EmployeeId;
                }
                else
                {
                    // Off the root, the all-departments flag follows the root's current check
                    // state, and the prefix is added only when that flag is set.
                    if (departmentsRootCB.IsChecked == true)
                    {
                        bAllPersonal = true;

                        EmployeeId = "base deps : ";
                    }
                    else
                    {
                        bAllPersonal = false;

                        EmployeeId = "";
                    }

                    foreach (TreeViewItem childItem in departmentsRootItem.Items)
                    {
                        EmployeeId += CreateDeptString(childItem, item);
                    }
                    EmployeeId = string.IsNullOrWhiteSpace(EmployeeId) ? EmployeeId : EmployeeId.Remove(EmployeeId.Length - 2, 2);
                    sPersonalIDs = EmployeeId;

                    // The joined ID string, with any prefix included, is what FilterByDepartments
                    // receives.
                    filteredTable = FilterByDepartments(dt, filterTable, EmployeeId);
                }

                gridControl1.ItemsSource = filteredTable;

                // dtShownUsers is a separate copy, so later edits to the bound table do not change
                // it.
                dtShownUsers = filteredTable.Copy();

                // Called after rebinding, so the header check box reflects the new rows.
                SetViewFlag();
            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "ClearDepartmentTree", e.Message);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearFormNameTree(TreeViewItem item)
        {
            try
            {
                DataTable filteredTable = new DataTable();
                DataTable dt = new DataTable();
                DataTable filterTable = new DataTable();
                TreeViewItem departmentsRootItem = (TreeViewItem)DepartmentTreeView.Items[0];
                CheckBox departmentsRootCB = WPFControl.GetTreeViewItemCheckBox(departmentsRootItem);

                dt = GridControlFilteredRows();
                filteredTable = dt.Copy();

                string EmployeeId = string.Empty;

                // Mirrors ClearDepartmentTree but sets bAllDesignation and sDesignationIDs, and
                // reads the name from Tag index 1 for the root listing.
                if (departmentsRootItem == item)
                {
                    //Uncheck
                    if (departmentsRootCB.IsChecked == false)
                    {
                        filteredTable = FilterAllFormNames(dt, filterTable);

                        bAllDesignation = true;

                        EmployeeId = "form names : ";

                        foreach (TreeViewItem childItem in departmentsRootItem.Items)
                        {
                            // Each name is added with a leading space, so one child "A" gives
                            // "form names :  A, " before trimming.
                            EmployeeId = EmployeeId + " " + ((object[])childItem.Tag)[1].ToString() + ", ";
                        }
                    }
                    else
                    {
                        bAllDesignation = false;
                        EmployeeId = "";
                    }

                    EmployeeId = string.IsNullOrWhiteSpace(EmployeeId) ? EmployeeId : EmployeeId.Remove(EmployeeId.Length - 2, 2);
                    sDesignationIDs = EmployeeId;
                }
                else
                {
                    if (departmentsRootCB.IsChecked == true)
                    {
                        bAllDesignation = true;
                        EmployeeId = "form names : ";
                    }
                    else
                    {
                        bAllDesignation = false;
                        EmployeeId = "";
                    }

                    foreach (TreeViewItem childItem in departmentsRootItem.Items)
                    {
                        // CreateDeptString returns the IDs of a whole subtree as "5, 9, ". Its
                        // commas are removed and one ", " is appended, so that subtree contributes
                        // " 5 9 , ". The call runs twice, once for the test and once for the
                        // value.
                        if (CreateDeptString(childItem, item) != string.Empty)
                            EmployeeId = EmployeeId + " " + CreateDeptString(childItem, item).Replace(",", "") + ", ";
                    }

                    EmployeeId = string.IsNullOrWhiteSpace(EmployeeId) ? EmployeeId : EmployeeId.Remove(EmployeeId.Length - 2, 2);
                    sDesignationIDs = EmployeeId;

                    // FilterByFormNames receives the same trimmed string that is stored in
                    // sDesignationIDs.
                    filteredTable = FilterByFormNames(dt, filterTable, EmployeeId);
                }

                gridControl1.ItemsSource = filteredTable;

                dtShownUsers = filteredTable.Copy();

                SetViewFlag();
            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "ClearFormNameTree", e.Message);
            }
        }

        /// <summary>
        /// Walks the subtree depth-first and collects Tag[0] of each selected node, each followed
        /// by ", ". The node equal to checkeditem counts as selected when its box reads false;
        /// every other node counts when it reads true. A null (indeterminate) box never counts.
        /// Children are always visited, whatever the parent's state.
        /// </summary>
        private string CreateDeptString(TreeViewItem item, TreeViewItem checkeditem)
        {
            string retVal = string.Empty;
            CheckBox cb = WPFControl.GetTreeViewItemCheckBox(item);

            //Uncheck
            if (item == checkeditem)
            {
                if (cb.IsChecked == false)
                {
                    retVal += ((object[])item.Tag)[0].ToString() + ", ";// BaseDepartID
                }
            }
            else
            {
                if (cb.IsChecked == true)
                {
                    retVal += ((object[])item.Tag)[0].ToString() + ", ";// BaseDepartID

                }
            }

            foreach (TreeViewItem childItem in item.Items)
            {
                retVal += CreateDeptString(childItem, checkeditem);
            }

            return retVal;
        }
        private int getUserSelection()
        {
            // With bUseUserSelection off, or for any UserFilterBy value other than the three
            // listed, the result is 0.
            if (!bUseUserSelection) return 0;

            switch (SystemSettings.UserFilterBy)
            {
                case UserSelection.Submit:
                    return 0;
                case UserSelection.Confirm:
                    return 1;
                case UserSelection.Approve:
                    return 2;
            }
            return 0;
        }

        private DataTable GridControlFilteredRows()
        {
            // Clone copies only the schema of dtUserSource, so the result starts empty with the
            // same columns.
            DataTable dt = dtUserSource.Clone();

            try
            {
                // Only data rows whose IsActive cell is true are copied. Group rows and inactive
                // rows are skipped.
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; ++i)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle))
                        continue;
                    // A null IsActive cell makes ToString throw. Like any other exception here, it
                    // ends the loop, and the rows gathered so far are returned.
                    bool isActive = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "IsActive").ToString());
                    if (isActive == false)
                        continue;


                    DataRow newRow = dt.NewRow();// DataRow object

                    newRow["Fld_ELEME"] = gridControl1.GetCellValue(rowHandle, "Fld_ELEME").ToString();
                    newRow["EmployeeID"] = gridControl1.GetCellValue(rowHandle, "EmployeeID").ToString();
                    newRow["Fld_NAME"] = gridControl1.GetCellValue(rowHandle, "Fld_NAME").ToString();
                    newRow["EmployeeGroupID"] = gridControl1.GetCellValue(rowHandle, "EmployeeGroupID").ToString();
                    newRow["EmployeeGroupTitle"] = gridControl1.GetCellValue(rowHandle, "EmployeeGroupTitle").ToString();
                    newRow["BaseDepartmentID"] = gridControl1.GetCellValue(rowHandle, "BaseDepartmentID").ToString();
                    newRow["DepartmentTitle"] = gridControl1.GetCellValue(rowHandle, "DepartmentTitle").ToString();
                    // The target column is spelled BaseFormNameId while the grid field read is
                    // BaseFormNameID.
                    newRow["BaseFormNameId"] = gridControl1.GetCellValue(rowHandle, "BaseFormNameID").ToString();
                    newRow["BaseFormName"] = gridControl1.GetCellValue(rowHandle, "BaseFormName").ToString();
                    // Every copied row is stored as active with IsOpsUser 0, whatever the grid
                    // held.
                    newRow["IsActive"] = true;
                    newRow["IsOpsUser"] = 0;

                    dt.Rows.Add(newRow);
                }
            }
            catch
            {
            }

            return dt;
        }

        /// <summary>
        /// Returns false if any check box in a top-level tree item's StackPanel header reads false.
        /// Only the direct items of DepartmentTreeView are examined, and indeterminate boxes are
        /// ignored.
        /// </summary>
        bool AllFormNameNotCheck()
        {
            try
            {
                bool retVal = true;
                foreach (TreeViewItem item in DepartmentTreeView.Items)
                {
                    StackPanel sp = item.Header as StackPanel;
                    foreach (var obj in sp.Children)
                    {
                        if (obj is CheckBox)
                        {
                            CheckBox cb = obj as CheckBox;
                            if (cb.IsChecked == false)
                            {
                                retVal = false;
                            }
                        }
                    }
                }
                return retVal;
            }
            catch
            {
                // If a header is not a StackPanel, sp is null and the loop throws, so the method
                // returns true.
                return true;
            }
        }

        private void Sravch()
        {
            try
            {
                // The search is case-insensitive because both the text and the cell values are
                // upper-cased before Contains.
                string _SearchText = puX1hA52y6O.ToUpper();

                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; ++i)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle))
                        continue;

                    // A blank search clears specialColSelect to 0 on every data row.
                    if (string.IsNullOrWhiteSpace(_SearchText))
                    {
                        gridControl1.SetCellValue(rowHandle, "specialColSelect", 0);
                        continue;
                    }

                    string department = (gridControl1.GetCellValue(rowHandle, "DepartmentTitle") ?? string.Empty).ToString().ToUpper();
                    string formName = (gridControl1.GetCellValue(rowHandle, "BaseFormName") ?? string.Empty).ToString().ToUpper();
                    string user = (gridControl1.GetCellValue(rowHandle, "Fld_ELEME") ?? string.Empty).ToString().ToUpper();

                    // A row is marked 1 if DepartmentTitle, BaseFormName or Fld_ELEME contains the
                    // text. For example, "acc" matches a department "Accounting". Otherwise the
                    // row is set to 0, and a null cell is treated as an empty string.
                    if (department.Contains(_SearchText))
                    {
                        gridControl1.SetCellValue(rowHandle, "specialColSelect", 1);
                    }
                    else
                        if (formName.Contains(_SearchText))
                    {
                        gridControl1.SetCellValue(rowHandle, "specialColSelect", 1);
                    }
                    else
                            if (user.Contains(_SearchText))
                    {
                        gridControl1.SetCellValue(rowHandle, "specialColSelect", 1);
                    }
                    else
                        gridControl1.SetCellValue(rowHandle, "specialColSelect", 0);

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// تغییر هدکلکت چک باکس هدر
        /// </summary>
        protected void SetViewFlag()
        {
            try
            {
                // Counts the active data rows. Each one is rewritten as true and committed, so
                // pending edits are pushed to the source.
                int sumCount = 0;
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; ++i)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        continue;
                    }

                    bool isTrue = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "IsActive"));

                    if (isTrue == false) continue;

                    sumCount++;

                    gridControl1.SetCellValue(rowHandle, "IsActive", true);
                    gridControl1.View.CommitEditing();
                }

                // The header is checked only when every visible row was counted and there was at
                // least one. For example, 5 of 5 gives checked, while 4 of 5 or 0 of 0 gives
                // unchecked.
                if (sumCount == gridControl1.VisibleRowCount && sumCount != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "SetViewFlag", ex.Message);
            }
        }

        /// <summary>
        /// کردن normal یا checked تغییر اینمیج هدر
        /// <param name="status">false or true قیمت اینمیج هدر</param>
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Replaces the column 0 header template with a fresh one, and each new template is
                // wired to CheckBoxHeader_Click.
                gridControl1.Columns[0].HeaderTemplate = WPFControl.CustomHeader(status, CheckBoxHeader_Click);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "SetViewHeaderChecked", ex.Message);
            }
        }

        private void CheckBoxHeader_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If the sender is not a CheckEdit, cb is null and the exception is logged.
                DevExpress.Xpf.Editors.CheckEdit cb = sender as DevExpress.Xpf.Editors.CheckEdit;

                // A header that reads checked clears IsActive on all rows and unselects them.
                // Otherwise every row is set active and selected.
                if (cb.IsChecked == true)
                {
                    SetGridCheckAll(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetGridCheckAll(true);
                    gridControl1.SelectAll();
                }
                // Commits the cell changes and then returns focus to the grid.
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "CheckBoxHeader_Click", ex.Message);
            }
        }

        private void SetGridCheckAll(bool specialColSelect)
        {
            // Wraps the cell writes in one batch update. The finally block ensures EndDataUpdate
            // runs even after an exception, so the grid is not left in update mode.
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; ++i)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        continue;
                    }

                    gridControl1.SetCellValue(rowHandle, "IsActive", specialColSelect);
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "SetGridCheckAll", ex.Message);
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Returns true as soon as one visible data row has IsActive true. It returns false when
        /// none do or when reading a cell fails.
        /// </summary>
        private bool GridAllSelectStatus(DevExpress.Xpf.Grid.GridControl pgridControl)
        {
            try
            {
                for (int i = 0; i < pgridControl.VisibleRowCount; i++)
                {
                    int rowHandle = pgridControl.GetRowHandleByVisibleIndex(i);
                    if (pgridControl.IsGroupRowHandle(rowHandle))
                    {
                        continue;
                    }
                    bool f = Convert.ToBoolean(pgridControl.GetCellValue(rowHandle, "IsActive"));
                    if (f == true)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "GridAllSelectStatus", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// همه انتخاب شده
        /// </summary>
        private bool GridAllSelectStatus3(DevExpress.Xpf.Grid.GridControl pgridControl)
        {
            // Starts from true and clears it on any inactive row, so an empty table yields true.
            try
            {
                bool retVal = true;
                // The loop bound is the row count of the bound DataTable, but rows are looked up
                // by visible index. If ItemsSource is not a DataTable, the cast throws and the
                // method returns false.
                for (int i = 0; i < ((DataTable)pgridControl.ItemsSource).Rows.Count; i++)
                {
                    int rowHandle = pgridControl.GetRowHandleByVisibleIndex(i);
                    if (pgridControl.IsGroupRowHandle(rowHandle))
                    {
                        continue;
                    }

                    bool f = Convert.ToBoolean(pgridControl.GetCellValue(rowHandle, "IsActive"));

                    if (f == false)
                    {
                        retVal = false;
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wUser", "GridAllSelectStatus3", ex.Message);
                return false;
            }
        }
    }
}
