/*
 * Rebuilds the user grid of the batch duty window from the tick state of DepartmentTreeView, whose
 * first item is treated as the root. LoadUsersOfSelectedDepartments first keeps the rows already
 * ticked in gridControl1 through getUserChecked. It then copies matching rows from dtSourceUsers
 * using DataTable.Select filter text and binds a sorted copy. The three FilterBy methods instead
 * build IN-list text over DutyGUID, DeptGUID or CenterID, store it in filterRoster,
 * filterDepartment or filterDesignation, set a per-tree flag, pass the table from kgFHqGnIETP to
 * helper methods and keep a copy of the bound table in WI5HuJn2YLr. Each method calls SetViewFlag
 * after binding and logs exceptions through clsFuncs.WriteErrorLog instead of rethrowing.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class winUserDutyBatch : DXWindow
    {
        /// <summary>
        /// Replaces the grid's contents with the ticked users plus users picked through the tree;
        /// whether the clicked node is the root decides which branch runs. Rows copied from
        /// dtSourceUsers get Select set to false, so only rows carried over by getUserChecked come
        /// back ticked.
        /// </summary>
        private void LoadUsersOfSelectedDepartments(TreeViewItem selectedTreeViewItem)
        {
            string deptParameter = string.Empty;
            string strSelectedDeptsGUID = string.Empty;
            // Clone copies only the schema of dtSourceUsers, so dt starts empty but already has
            // every column the copied rows write to.
            DataTable dt = dtSourceUsers.Clone();


            try
            {
                //keep the users already ticked in the grid
                getUserChecked(dt, ref strSelectedDeptsGUID);

                // The root is always the first item of DepartmentTreeView, and its checkbox state
                // decides which filters apply below; an empty tree throws here and the catch logs
                // it.
                var selectedRootItem = (TreeViewItem)DepartmentTreeView.Items[0];
                CheckBox checkBox = Ingress.Modules.TreeViewHelper.GetCheckBox(selectedRootItem);

                //if selectedTreeViewItem is the root
                if (selectedTreeViewItem == (TreeViewItem)DepartmentTreeView.Items[0])
                {
                    //if root checkbox is unchecked
                    if (checkBox.IsChecked == false)
                    {
                        // Drops the leading ",'" and the closing quote of the ID list. The list is
                        // built with a leading ",'" per ID, so the outer quotes added below complete
                        // it. An empty list stays empty.
                        strSelectedDeptsGUID = strSelectedDeptsGUID != string.Empty ? strSelectedDeptsGUID.Substring(2, strSelectedDeptsGUID.Length - 3) : string.Empty;
                        // A non-empty list limits the copy to rows whose DeptGUIDs matches one of
                        // the carried IDs, and an empty one copies every source user. When the
                        // root's box is checked neither block runs, so the grid shows only the
                        // ticked rows.
                        if (strSelectedDeptsGUID != string.Empty)
                        {
                            DataRow[] dr = dtSourceUsers.Select("DeptGUIDs IN ('" + strSelectedDeptsGUID + "')");
                            foreach (DataRow item in dr)
                            {
                                // Each column is copied through ToString and Password through
                                // clsCommon.ToInt, so the new row holds converted values;
                                // ImageIndex is left unset here, unlike in the ticked rows.
                                DataRow newRow = dt.NewRow();
                                newRow["UserID"] = item["UserID"].ToString();
                                newRow["FirstName"] = item["FirstName"].ToString();
                                newRow["LastName"] = item["LastName"].ToString();
                                newRow["NationalCode"] = item["NationalCode"].ToString();
                                newRow["DutyCaption"] = item["DutyCaption"].ToString();
                                newRow["FingerPrintBackup"] = item["FingerPrintBackup"].ToString();
                                newRow["Select"] = false;
                                newRow["Password"] = clsCommon.ToInt(item["Password"].ToString());
                                newRow["AliasFirstName"] = item["AliasFirstName"].ToString();
                                newRow["AliasLastName"] = item["AliasLastName"].ToString();
                                newRow["CenterCaption"] = item["CenterCaption"].ToString();
                                dt.Rows.Add(newRow);
                            }
                        }
                        else
                        {
                            // With no ticked users there is nothing to match, so every row of
                            // dtSourceUsers is copied.
                            foreach (DataRow item in dtSourceUsers.Rows)
                            {
                                DataRow newRow = dt.NewRow();
                                newRow["UserID"] = item["UserID"].ToString();
                                newRow["FirstName"] = item["FirstName"].ToString();
                                newRow["LastName"] = item["LastName"].ToString();
                                newRow["NationalCode"] = item["NationalCode"].ToString();
                                newRow["DutyCaption"] = item["DutyCaption"].ToString();
                                newRow["FingerPrintBackup"] = item["FingerPrintBackup"].ToString();
                                newRow["Select"] = false;
                                newRow["Password"] = clsCommon.ToInt(item["Password"].ToString());
                                newRow["AliasFirstName"] = item["AliasFirstName"].ToString();
                                newRow["AliasLastName"] = item["AliasLastName"].ToString();
                                newRow["CenterCaption"] = item["CenterCaption"].ToString();
                                dt.Rows.Add(newRow);
                            }
                        }
                    }
                }
                else
                {
                    // A checked root adds the "1=1 " marker, which the StartsWith test below
                    // detects to build the AND form of the filter.
                    if (checkBox.IsChecked == true)
                        deptParameter += "1=1 ";
                    foreach (TreeViewItem node in selectedRootItem.Items)
                    {
                        // GeneratePrivilegeDept returns the text contributed by each child node for the
                        // clicked node. Its output is joined as is.
                        deptParameter += GeneratePrivilegeDept(node, selectedTreeViewItem);
                    }

                    string deptGUIDs = string.Empty;
                    string userGUIDs = string.Empty;

                    // Trims the last two characters of the joined child text; the empty check
                    // keeps Remove from being called on a string shorter than two characters,
                    // where it would throw.
                    deptParameter = deptParameter != string.Empty ? deptParameter.Remove(deptParameter.Length - 2, 2) : deptParameter;
                    // Worked example: ticked users 5 and 7 give ",'5','7'" (length 8);
                    // Substring(2, 5) gives "5','7", and the quotes added for userGUIDs turn it
                    // into ('5','7').
                    strSelectedDeptsGUID = strSelectedDeptsGUID != string.Empty ? strSelectedDeptsGUID.Substring(2, strSelectedDeptsGUID.Length - 3) : string.Empty;

                    // Three outcomes: text starting with the marker becomes "1=1 AND DeptGUID IN
                    // ('...') " with the marker's four characters cut off; other non-empty text
                    // becomes "DeptGUID IN ('...') "; empty text leaves deptGUIDs empty.
                    deptGUIDs = deptParameter.StartsWith("1=1 ") ? "1=1 AND DeptGUID IN ('" + deptParameter.Substring(4) + "') " : deptParameter != string.Empty ? "DeptGUID IN ('" + deptParameter + "') " : deptGUIDs;
                    userGUIDs = strSelectedDeptsGUID != string.Empty ? "DeptGUIDs IN ('" + strSelectedDeptsGUID + "') " : userGUIDs;

                    // Without a department part no source rows are added, even if ticked IDs
                    // exist, so the grid keeps only the ticked rows.
                    if (deptGUIDs != string.Empty)
                    {
                        // The ticked-ID part is joined with OR, so a source row is copied if it
                        // matches either part; DataTable expressions bind AND tighter than OR, so
                        // the 1=1 AND prefix applies only to the department part.
                        userGUIDs = ((deptGUIDs != string.Empty) && (userGUIDs != string.Empty)) ? "OR " + userGUIDs : userGUIDs;
                        DataRow[] dr = dtSourceUsers.Select(deptGUIDs+userGUIDs);
                        foreach (DataRow item in dr)
                        {
                            DataRow newRow = dt.NewRow();
                            newRow["UserID"] = item["UserID"].ToString();
                            newRow["FirstName"] = item["FirstName"].ToString();
                            newRow["LastName"] = item["LastName"].ToString();
                            newRow["NationalCode"] = item["NationalCode"].ToString();
                            newRow["DutyCaption"] = item["DutyCaption"].ToString();
                            newRow["FingerPrintBackup"] = item["FingerPrintBackup"].ToString();
                            newRow["Select"] = false;
                            newRow["Password"] = clsCommon.ToInt(item["Password"].ToString());
                            newRow["AliasFirstName"] = item["AliasFirstName"].ToString();
                            newRow["AliasLastName"] = item["AliasLastName"].ToString();
                            newRow["CenterCaption"] = item["CenterCaption"].ToString();
                            dt.Rows.Add(newRow);
                        }
                    }
                }

                DataView dView = dt.DefaultView;
                // The sort column follows SystemSettings.SystemUserIDMode: UserID ascending in
                // UserID mode, NationalCode ascending otherwise. ToTable then builds a new table
                // in that order, and that table is what gets bound.
                dView.Sort = IngressLib.SystemSettings.SystemUserIDMode == SystemUserIDMode.UserID ? "UserID ASC" : "NationalCode ASC";
                DataTable dt2 = dView.ToTable();

                gridControl1.ItemsSource = dt2;

                // SetViewFlag runs only after a successful bind; an exception above skips it, and
                // the grid keeps its previous source.
                SetViewFlag();
            }
            catch (Exception ec)
            {
                // Errors are logged with the module name, this method and the window's type name,
                // then swallowed, so the caller sees no failure.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod(), GetType().FullName,
                    ec.Message);
            }
        }

        /// <summary>
        /// Filters the grid by the duty tree. Clicking the root with its box unchecked hands off to
        /// FpCHqnY9emL and lists every root child's DutyGUID. Clicking the root while it is checked
        /// clears filterRoster and binds the unfiltered copy of kgFHqGnIETP's table. Any other node
        /// builds the list from GeneratePrivilegeDept and passes it to SyGHqjAVuoT.
        /// </summary>
        private void FilterByDutyTree(TreeViewItem selectedTreeViewItem)
        {
            try
            {
                DataTable dtTemp = new DataTable();
                DataTable dtTemp2 = new DataTable();
                DataTable dtTemp3 = new DataTable();

                var selectedRootItem = (TreeViewItem)DepartmentTreeView.Items[0];
                var checkBox = Ingress.Modules.TreeViewHelper.GetCheckBox(selectedRootItem);

                dtTemp2 = kgFHqGnIETP();
                // dtTemp starts as a Copy of the base table, so the root-checked path binds an
                // independent copy rather than dtTemp2 itself.
                dtTemp = dtTemp2.Copy();

                string deptGUID = string.Empty;

                if (selectedTreeViewItem == (TreeViewItem)selectedRootItem)
                {
                    if (checkBox.IsChecked == false)
                    {
                        dtTemp = FpCHqnY9emL(dtTemp2, dtTemp3);
                        // DxlHu7lW1Dh is set true here, and on the non-root path only when the
                        // root box is checked; the other two cases set it false.
                        DxlHu7lW1Dh = true;
                        deptGUID = " DutyGUID IN ('";
                        foreach (TreeViewItem tvi in selectedRootItem.Items)
                        {
                            // Each root child's Tag must be an object[] holding the duty ID at
                            // index 0, or the cast throws and the catch logs it. Worked: children
                            // a and b give " DutyGUID IN ('a', 'b', '".
                            deptGUID = deptGUID + ((object[])tvi.Tag)[0].ToString() + "', '";
                        }
                    }
                    else
                    {
                        DxlHu7lW1Dh = false;
                        deptGUID = "";
                    }
                    // Remove drops the trailing space and quote, so " DutyGUID IN ('a', 'b', '"
                    // becomes " DutyGUID IN ('a', 'b',". The IsNullOrWhiteSpace guard keeps Remove
                    // away from the empty string of the checked case, where it would throw.
                    deptGUID = String.IsNullOrWhiteSpace(deptGUID) ? deptGUID : deptGUID.Remove(deptGUID.Length - 2, 2);
                    filterRoster = deptGUID;
                }
                else
                {
                    // On a non-root click the prefix depends on the root box: checked opens
                    // "DutyGUID IN ('" (no leading space, unlike the root path), and unchecked
                    // starts empty, so only GeneratePrivilegeDept's text is kept.
                    if (checkBox.IsChecked == true)
                    {
                        DxlHu7lW1Dh = true;
                        deptGUID = "DutyGUID IN ('";
                    }
                    else
                    {
                        DxlHu7lW1Dh = false;
                        deptGUID = "";
                    }
                    foreach (TreeViewItem tvi in selectedRootItem.Items)
                    {
                        deptGUID += GeneratePrivilegeDept(tvi, selectedTreeViewItem);
                    }
                    deptGUID = String.IsNullOrWhiteSpace(deptGUID) ? deptGUID : deptGUID.Remove(deptGUID.Length - 2, 2);
                    filterRoster = deptGUID;
                    // Unlike the root path, the filter text itself goes to SyGHqjAVuoT along with
                    // both tables.
                    dtTemp = SyGHqjAVuoT(dtTemp2, dtTemp3, deptGUID);
                }

                gridControl1.ItemsSource = dtTemp;
                // WI5HuJn2YLr gets its own Copy of the bound table, so later edits to the grid's
                // rows do not reach it.
                WI5HuJn2YLr = dtTemp.Copy();
                SetViewFlag();
            }
            catch (Exception esq)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod(), GetType().FullName,
                   esq.Message);
            }
        }

        /// <summary>
        /// Follows the same flow as FilterByDutyTree over DeptGUID. It uses clnHqwG3kB6 for a click
        /// on the unchecked root and R8wHqodfx5w for other nodes, sets fNtHuZLcdwJ as the flag and
        /// stores the list text in filterDepartment.
        /// </summary>
        private void FilterByDepartmentTree(TreeViewItem selectedTreeViewItem)
        {
            try
            {
                DataTable dtTemp = new DataTable();
                DataTable dtTemp2 = new DataTable();
                DataTable dtTemp3 = new DataTable();

                var selectedRootItem = (TreeViewItem)DepartmentTreeView.Items[0];
                var checkBox = Ingress.Modules.TreeViewHelper.GetCheckBox(selectedRootItem);

                dtTemp2 = kgFHqGnIETP();
                dtTemp = dtTemp2.Copy();

                string deptGUID = string.Empty;

                if (selectedTreeViewItem == (TreeViewItem)selectedRootItem)
                {
                    if (checkBox.IsChecked == false)
                    {
                        dtTemp = clnHqwG3kB6(dtTemp2, dtTemp3);
                        fNtHuZLcdwJ = true;
                        deptGUID = " DeptGUID IN ('";
                        foreach (TreeViewItem tvi in selectedRootItem.Items)
                        {
                            // Index 0 of each child's object[] Tag supplies the department ID,
                            // with one "', '"-terminated entry per child.
                            deptGUID = deptGUID + ((object[])tvi.Tag)[0].ToString() + "', '";
                        }
                    }
                    else
                    {
                        fNtHuZLcdwJ = false;
                        deptGUID = "";
                    }
                    // This is the same two-character trim and empty guard as in the duty filter,
                    // so two children a and b leave " DeptGUID IN ('a', 'b',".
                    deptGUID = String.IsNullOrWhiteSpace(deptGUID) ? deptGUID : deptGUID.Remove(deptGUID.Length - 2, 2);
                    filterDepartment = deptGUID;
                }
                else
                {
                    if (checkBox.IsChecked == true)
                    {
                        fNtHuZLcdwJ = true;
                        deptGUID = "DeptGUID IN ('";
                    }
                    else
                    {
                        fNtHuZLcdwJ = false;
                        deptGUID = "";
                    }
                    foreach (TreeViewItem tvi in selectedRootItem.Items)
                    {
                        deptGUID += GeneratePrivilegeDept(tvi, selectedTreeViewItem);
                    }
                    deptGUID = String.IsNullOrWhiteSpace(deptGUID) ? deptGUID : deptGUID.Remove(deptGUID.Length - 2, 2);
                    filterDepartment = deptGUID;
                    // R8wHqodfx5w receives the list text built from the clicked node, which is
                    // also what filterDepartment now holds.
                    dtTemp = R8wHqodfx5w(dtTemp2, dtTemp3, deptGUID);
                }

                gridControl1.ItemsSource = dtTemp;
                WI5HuJn2YLr = dtTemp.Copy();
                SetViewFlag();
            }
            catch (Exception esq)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod(), GetType().FullName,
                   esq.Message);
            }
        }

        /// <summary>
        /// Has the same shape for CenterID, using xnRHqDNiZ59, thJHqeaj7AV, XyWHuC6HWK1 and
        /// filterDesignation. Here the IDs come from index 1 of each child's Tag, and every entry
        /// is wrapped in "', '" on both sides.
        /// </summary>
        private void FilterByCenterTree(TreeViewItem selectedTreeViewItem)
        {
            try
            {
                DataTable dtTemp = new DataTable();
                DataTable dtTemp2 = new DataTable();
                DataTable dtTemp3 = new DataTable();

                var selectedRootItem = (TreeViewItem)DepartmentTreeView.Items[0];
                var checkBox = Ingress.Modules.TreeViewHelper.GetCheckBox(selectedRootItem);

                dtTemp2 = kgFHqGnIETP();
                dtTemp = dtTemp2.Copy();

                string deptGUID = string.Empty;

                if (selectedTreeViewItem == (TreeViewItem)selectedRootItem)
                {
                    if (checkBox.IsChecked == false)
                    {
                        dtTemp = xnRHqDNiZ59(dtTemp2, dtTemp3);
                        XyWHuC6HWK1 = true;
                        deptGUID = " CenterID IN ('";
                        foreach (TreeViewItem tvi in selectedRootItem.Items)
                        {
                            // Worked: children with center IDs x and y give " CenterID IN ('',
                            // 'x', '', 'y', '", which the trim below turns into " CenterID IN ('',
                            // 'x', '', 'y',", so empty-string entries sit between the IDs.
                            deptGUID = deptGUID + "', '" + ((object[])tvi.Tag)[1].ToString() + "', '";
                        }
                    }
                    else
                    {
                        XyWHuC6HWK1 = false;
                        deptGUID = "";
                    }
                    deptGUID = String.IsNullOrWhiteSpace(deptGUID) ? deptGUID : deptGUID.Remove(deptGUID.Length - 2, 2);
                    filterDesignation = deptGUID;
                }
                else
                {
                    if (checkBox.IsChecked == true)
                    {
                        XyWHuC6HWK1 = true;
                        deptGUID = "CenterID IN ('";
                    }
                    else
                    {
                        XyWHuC6HWK1 = false;
                        deptGUID = "";
                    }
                    foreach (TreeViewItem tvi in selectedRootItem.Items)
                    {
                        // GeneratePrivilegeDept is called twice per child, once to skip empty
                        // output and once to build the entry; ", " is stripped from its text
                        // before it is wrapped in "', '" on both sides.
                        if (GeneratePrivilegeDept(tvi, selectedTreeViewItem) != string.Empty)
                            deptGUID = deptGUID + "', '" + GeneratePrivilegeDept(tvi, selectedTreeViewItem).Replace(", ", "") + "', '";
                    }
                    deptGUID = String.IsNullOrWhiteSpace(deptGUID) ? deptGUID : deptGUID.Remove(deptGUID.Length - 2, 2);
                    filterDesignation = deptGUID;
                    // thJHqeaj7AV receives the same text stored in filterDesignation.
                    dtTemp = thJHqeaj7AV(dtTemp2, dtTemp3, deptGUID);
                }

                gridControl1.ItemsSource = dtTemp;
                WI5HuJn2YLr = dtTemp.Copy();
                SetViewFlag();
            }
            catch (Exception esq)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod(), GetType().FullName,
                   esq.Message);
            }
        }

        /// <summary>
        /// Adds a row to dtChecked for every non-group grid row whose Select cell is true and
        /// appends ",'UserID'" to checkedUserIDs for each, so the string grows by one quoted ID per
        /// ticked row; LoadUsersOfSelectedDepartments later trims its leading ",'" and final quote.
        /// </summary>
        private void getUserChecked(DataTable dtChecked, ref string checkedUserIDs)
        {
            // Any exception ends the scan silently; rows and IDs added before it stay in dtChecked
            // and checkedUserIDs, and the caller goes on with them.
            try
            {
                //Runs through all visible rows
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    // Converts the visible index to a row handle; group rows have handles too, and
                    // they are skipped because they hold no user's cells.
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        // Select is read through ToString and Convert.ToBoolean, so a null cell or
                        // text other than True or False throws and ends the scan.
                        var isSelected = Convert.ToBoolean(gridControl1.GetCellValue(rHandle, "Select").ToString());
                        if (isSelected == true)
                        {
                            DataRow row = dtChecked.NewRow();
                            row["UserID"] = gridControl1.GetCellValue(rHandle, "UserID").ToString();
                            row["FirstName"] = gridControl1.GetCellValue(rHandle, "FirstName").ToString();
                            row["LastName"] = gridControl1.GetCellValue(rHandle, "LastName").ToString();
                            row["NationalCode"] = gridControl1.GetCellValue(rHandle, "NationalCode").ToString();
                            row["DutyCaption"] = gridControl1.GetCellValue(rHandle, "DutyCaption").ToString();
                            // FingerPrintBackup and Password go through clsCommon.ToInt here,
                            // while the other columns are kept as text.
                            row["FingerPrintBackup"] = clsCommon.ToInt(gridControl1.GetCellValue(rHandle, "FingerPrintBackup"));
                            row["Password"] = clsCommon.ToInt(gridControl1.GetCellValue(rHandle, "Password").ToString());
                            row["AliasFirstName"] = gridControl1.GetCellValue(rHandle, "AliasFirstName").ToString();
                            row["AliasLastName"] = gridControl1.GetCellValue(rHandle, "AliasLastName").ToString();
                            row["CenterCaption"] = gridControl1.GetCellValue(rHandle, "CenterCaption").ToString();
                            row["Select"] = true;
                            // Kept rows get Select true and ImageIndex 0; the rows copied from
                            // dtSourceUsers set Select false and leave ImageIndex unset.
                            row["ImageIndex"] = 0;
                            dtChecked.Rows.Add(row);
                            checkedUserIDs += ",'" + gridControl1.GetCellValue(rHandle, "UserID").ToString() + "'";
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
