/*
 * Builds and drives a checkbox tree of designations and the user grid beside it in a window.
 * PopulateTree fills the tree from the designation table: a fixed root, then one node for each
 * designation whose Root is null, each labelled with a count. SubChild and CSubChild add deeper
 * levels recursively through the "Parent_Child" relation and sum counts upward. The Checked_Event
 * methods and CheckedCurent_Event react to checkbox changes by filling gridControl1 from a
 * filtered table, storing the selected IDs and all-selected flags, and copying what is shown into
 * dtShownUsers. That copy is later used to exclude rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraEditors;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib.Data;
using AppLib.IngressLib;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wUser.xaml
    /// </summary>
    public partial class wUser : DXWindow
    {
        private void PopulateTree()
        {
            int intPerantRow = 0;
            int intChildRow = 0;
            // Item template passed to every designation node created here and by SubChild and
            // CSubChild, so it must be set before they run.
            sTreeItemTemplate = "صفحه کارمندی";
            try
            {
                // The negation of bAllDesignation is passed as the last argument when the root
                // node is created.
                Boolean flgAll = !bAllDesignation;
                DepartmentTreeView.Items.Clear();

                //--Parent
                TreeViewItem Root = AppTreeView.AppTreeView.CreateTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("همه واحدها"),"", true, flgAll);
                // Root tag holds five values: id 0, the label, a null parent, "All" and 0. Code
                // that reads node tags finds the id at index 0.
                Root.Tag = new Object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("همه واحدها"), null, "All", 0 };
                //--Style for Expand
                DepartmentTreeView.ItemContainerStyle = this.FindResource("Expanded") as Style;
                DepartmentTreeView.Items.Add(Root);
                using (var dt = AppLib.Data.Function.GetDesignation())
                {
                    //--Fill TreeView

                    DataSet ds = new DataSet();
                    ds.Tables.Add(dt);
                    // The relation pairs Root_Id as the parent column with Root as the child
                    // column. DataRow.GetChildRows("Parent_Child") in SubChild and CSubChild
                    // depends on this name.
                    ds.Relations.Add("Parent_Child", ds.Tables[0].Columns["Root_Id"], ds.Tables[0].Columns["Root"]);
                    // The total row count is kept and later compared with the number of saved
                    // selections.
                    intPerantRow = ds.Tables[0].Rows.Count;
                    foreach (DataRow drFatherSheet in ds.Tables[0].Rows)
                    {
                        // Only rows with a null Root become direct children of the root. Deeper
                        // rows are not added in this method.
                        if (drFatherSheet.IsNull("Root"))
                        {
                            // The count for each top node is the number of User_GetDesignation
                            // rows whose Root equals this ID. For example, three matching rows
                            // give the label "( 3 نفر)".
                            var pdt = AppLib.Data.Function.User_GetDesignation().Select("Root =" + drFatherSheet["ID"].ToString() + "");
                            intChildRow = pdt.Length;
                            TreeViewItem FatherSheet = AppTreeView.AppTreeView.CreateTreeViewItem(drFatherSheet["Title"].ToString(), sTreeItemTemplate, true, false);
                            // Top-level node tags hold four values, with "9" in the fourth slot,
                            // while the root tag has five.
                            FatherSheet.Tag = new Object[] { drFatherSheet["ID"], drFatherSheet["Title"], drFatherSheet["Root"], "9" };
                            Root.ItemContainerStyle = this.FindResource("Expanded") as Style;
                            Root.Items.Add(FatherSheet);
                            AppTreeView.AppTreeView.SetItemCount(FatherSheet, intChildRow, "( {0} نفر)");
                        }
                    }
                }
                Root.IsExpanded = true;
                AppTreeView.AppTreeView.InitializeItem(Root);
                if (bAllDesignation)
                    AppTreeView.AppTreeView.SetChecked(Root, true);
                else
                    AppTreeView.AppTreeView.SetChecked(Root, false);
                // The root count is the full row count of User_GetDesignation, not a sum of the
                // child labels.
                AppTreeView.AppTreeView.SetItemCount(Root, AppLib.Data.Function.User_GetDesignation().Rows.Count, "( {0} نفر)");

                // When Ylb1hlr4bUa or bAllDesignation is set, the root's check state stands and no
                // individual nodes are checked.
                if (Ylb1hlr4bUa || bAllDesignation) return;
                // Presized to the designation count, so when sDesignationIDs is blank the length
                // equals intPerantRow and the check below skips every node.
                string[] selIds = new string[intPerantRow];
                if (!string.IsNullOrWhiteSpace(sDesignationIDs))
                    selIds = sDesignationIDs.Split(',');

                // Nodes are checked by ID only when fewer IDs are saved than designations exist.
                // For example, "3,7" against five rows gives 2 < 5, so items 3 and 7 are checked.
                // Five or more saved IDs check nothing here.
                if ((selIds.Length < intPerantRow))
                {
                    foreach (string v in selIds)
                    {
                        AppTreeView.AppTreeView.CheckItemById(clsCommon.ToInt(v), Root);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The tree is left in whatever partial state
                // it reached.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "PopulateTree", clsFuncs.ErrorLocation(), ex.Message);
            } //method PopulateTree
        }
        /// <summary>
        /// Adds a node under tr for each relation child of dr, recursing depth first. Each node's
        /// label is its own direct count plus the total returned from its subtree, and this method
        /// returns the sum of those labels. For example, if child A has 2 matching rows and A's
        /// child B has 3, then B shows 3, A shows 2 + 3 = 5, and 5 is returned.
        /// </summary>
        private int SubChild(DataTable dt, DataRow dr, TreeViewItem tr)
        {
            int intChildRowCont = 0;
            int intChildRow = 0;
            int intChildRowSum = 0;
            int intSumRow = 0;
            foreach (DataRow dtRow in dr.GetChildRows("Parent_Child"))
            {
                // Direct count is the number of dt rows whose Root equals this row's ID.
                var cdt = dt.Select("Root =" + dtRow["ID"].ToString() + "");
                intChildRowCont = cdt.Length;
                TreeViewItem FatherSheet = AppTreeView.AppTreeView.CreateTreeViewItem(dtRow["Title"].ToString(), sTreeItemTemplate, true, false);
                // These tags hold five values with an empty string in the fourth slot.
                FatherSheet.Tag = new Object[] { dtRow["ID"], dtRow["Title"], dtRow["Root"], "", 0 };

                tr.ItemContainerStyle = this.FindResource("Expanded") as Style;
                tr.Items.Add(FatherSheet);
                FatherSheet.IsExpanded = true;
                // The recursive call must finish before SetItemCount so the label includes all
                // descendants.
                intChildRow = SubChild(dt, dtRow, FatherSheet);
                intSumRow = intChildRowCont + intChildRow;
                AppTreeView.AppTreeView.SetItemCount(FatherSheet, intSumRow, "( {0} نفر)");
                intChildRowSum = intChildRowSum + intSumRow;
            }
            return intChildRowSum;
        }

        /// <summary>
        /// Same recursion as SubChild, but a node is added only when dt has rows with Root equal to
        /// its ID. A skipped node's whole subtree is skipped too. Counts come from dtBackDS instead
        /// of dt.
        /// </summary>
        private int CSubChild(DataTable dt, DataTable dtBackDS, DataRow dr, TreeViewItem tr)
        {
            int intChildRowCont = 0;
            int intChildRow = 0;
            int intChildRowSum = 0;
            int intSumRow = 0;

            foreach (DataRow dtRow in dr.GetChildRows("Parent_Child"))
            {
                var cdt = dt.Select("Root =" + dtRow["ID"]?.ToString() + "");

                if (cdt.Length > 0)
                {
                    var Ndt = dtBackDS.Select("Root =" + dtRow["ID"].ToString() + "");
                    intChildRowCont = Ndt.Length;
                    TreeViewItem FatherSheet = AppTreeView.AppTreeView.CreateTreeViewItem(dtRow["Title"].ToString(), sTreeItemTemplate, true, false);
                    FatherSheet.Tag = new Object[] { dtRow["ID"], dtRow["Title"], dtRow["Root"], "", 0 };
                    tr.ItemContainerStyle = this.FindResource("Expanded") as Style;
                    tr.Items.Add(FatherSheet);
                    FatherSheet.IsExpanded = true;
                    // The recursive result feeds this node's label and the running sum, so parents
                    // show totals taken from dtBackDS.
                    intChildRow = CSubChild(dt, dtBackDS, dtRow, FatherSheet);
                    intSumRow = intChildRowCont + intChildRow;
                    AppTreeView.AppTreeView.SetItemCount(FatherSheet, intSumRow, "( {0} نفر)");
                    intChildRowSum = intChildRowSum + intSumRow;
                }
            }
            return intChildRowSum;
        }

        /// <summary>
        /// Refreshes the grid for the employee selection. Under Ylb1hlr4bUa it shows dtUserSource,
        /// either whole or minus rows already linked from dtShownUsers, and returns early without
        /// updating dtShownUsers. Otherwise it selects from Get_Department_Personals by
        /// bAllEmployee or sEmployeeIDs.
        /// </summary>
        private void Checked_Event()
        {
            try
            {
                string strName = string.Empty;
                DataTable tDT = new DataTable();
                DataTable dt = new DataTable();
                DataTable dtBackDS = new DataTable();
                if (Ylb1hlr4bUa)
                {
                    if (bAllEmployee)
                        tDT = dtUserSource.Copy();
                    else
                    {
                        // Clone copies only the schema, so if the query below yields nothing the
                        // grid still gets an empty table with the right columns.
                        tDT = dtUserSource.Clone();

                        //--Move Selected Personals
                        var OrderedRows =
                        (from DataRow dtRows in dtUserSource.Rows
                        join DataRow dtrows in dtShownUsers.Rows
                        on dtRows.Field<string>("ID")
                        equals dtrows.Field<string>("Root") into jGroup
                        where jGroup.Any() == false
                        select dtRows)
                        //--Move WIth Sort
                        .OrderBy(dr => dr["Root"]).ThenBy(dr => dr["ID"]);
                        // CopyToDataTable throws on an empty sequence, so this check lets the
                        // empty clone stand instead.
                        if (OrderedRows.Any())
                        {
                            OrderedRows.ToList().ForEach(idr => tDT.Rows.Add(idr.ItemArray));
                            // The table built on the line above is replaced here, so the grid gets
                            // the CopyToDataTable result.
                            tDT = OrderedRows.CopyToDataTable();
                        }

                    }
                    gridControl1.ItemsSource = tDT;
                    SetViewHeaderChecked(true);
                    return;
                }

                //--Get Source or Employee Department
                dt = Get_Department_Personals();

                strName = sEmployeeIDs;
                // dtBackDS is a new empty table here. The choice of SelectEmployee overload
                // depends only on bAllEmployee.
                tDT = bAllEmployee ? SelectEmployee(dt, dtBackDS) : SelectEmployee(dt, dtBackDS, strName);

                gridControl1.ItemsSource = tDT;
                // A copy is stored rather than the bound table, so later edits in the grid do not
                // change the exclusion source used above.
                dtShownUsers = tDT.Copy();
                SetViewFlag();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Checked_Event", clsFuncs.ErrorLocation(), ex.Message);
            }
        }
        /// <summary>
        /// Same flow as Checked_Event, but driven by bAllPersonal, sPersonalIDs and SelectPersonal.
        /// </summary>
        private void Checked_Event_Personals()
        {
            try
            {
                string strName = string.Empty;
                DataTable tDT = new DataTable();
                DataTable dt = new DataTable();
                DataTable dtBackDS = new DataTable();
                if (Ylb1hlr4bUa)
                {
                    if (bAllPersonal)
                        tDT = dtUserSource.Copy();
                    else
                    {
                        tDT = dtUserSource.Clone();

                        //--Move Selected Personals
                        var OrderedRows =
                        (from DataRow dtRows in dtUserSource.Rows
                        join DataRow dtrows in dtShownUsers.Rows
                        on dtRows.Field<string>("ID")
                        equals dtrows.Field<string>("Root") into jGroup
                        where jGroup.Any() == false
                        select dtRows)
                        //--Move WIth Sort
                        .OrderBy(dr => dr["Root"]).ThenBy(dr => dr["ID"]);
                        if (OrderedRows.Any())
                        {
                            OrderedRows.ToList().ForEach(idr => tDT.Rows.Add(idr.ItemArray));
                            tDT = OrderedRows.CopyToDataTable();
                        }

                    }
                    gridControl1.ItemsSource = tDT;
                    SetViewHeaderChecked(true);
                    return;
                }

                //--Get Source or Employee Department
                dt = Get_Department_Personals();

                strName = sPersonalIDs;
                tDT = bAllPersonal ? SelectPersonal(dt, dtBackDS) : SelectPersonal(dt, dtBackDS, strName);

                gridControl1.ItemsSource = tDT;
                dtShownUsers = tDT.Copy();
                SetViewFlag();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Checked_Event_Personals", clsFuncs.ErrorLocation(), ex.Message);
            }
        }
        /// <summary>
        /// Same flow as Checked_Event, but driven by bAllDesignation, sDesignationIDs and
        /// SelectDesignation.
        /// </summary>
        private void Checked_Event_Designations()
        {
            try
            {
                string strName = string.Empty;
                DataTable tDT = new DataTable();
                DataTable dt = new DataTable();
                DataTable dtBackDS = new DataTable();
                if (Ylb1hlr4bUa)
                {
                    if (bAllDesignation)
                        tDT = dtUserSource.Copy();
                    else
                    {
                        tDT = dtUserSource.Clone();

                        //--Move Selected Personals
                        var OrderedRows =
                        (from DataRow dtRows in dtUserSource.Rows
                        join DataRow dtrows in dtShownUsers.Rows
                        on dtRows.Field<string>("ID")
                        equals dtrows.Field<string>("Root") into jGroup
                        where jGroup.Any() == false
                        select dtRows)
                        //--Move WIth Sort
                        .OrderBy(dr => dr["Root"]).ThenBy(dr => dr["ID"]);
                        if (OrderedRows.Any())
                        {
                            OrderedRows.ToList().ForEach(idr => tDT.Rows.Add(idr.ItemArray));
                            tDT = OrderedRows.CopyToDataTable();
                        }

                    }
                    gridControl1.ItemsSource = tDT;
                    SetViewHeaderChecked(true);
                    return;
                }

                //--Get Source or Employee Department
                dt = Get_Department_Personals();

                strName = sDesignationIDs;
                tDT = bAllDesignation ? SelectDesignation(dt, dtBackDS) : SelectDesignation(dt, dtBackDS, strName);

                gridControl1.ItemsSource = tDT;
                dtShownUsers = tDT.Copy();
                SetViewFlag();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Checked_Event_Designations", clsFuncs.ErrorLocation(), ex.Message);
            }
        }
        /// <summary>
        /// Handles a check change on currentItem. It rebuilds sEmployeeIDs and bAllEmployee from
        /// the tree, then binds the resulting table to the grid and to dtShownUsers. The root is
        /// always taken as the first item of DepartmentTreeView.
        /// </summary>
        private void CheckedCurent_Event(TreeViewItem currentItem) {
            try
            {
                DataTable dtBackDS = new DataTable();
                DataTable dt = new DataTable();
                DataTable tDT = new DataTable();
                TreeViewItem Root = (TreeViewItem)DepartmentTreeView.Items[0];
                CheckBox cBox1 = AppTreeView.AppTreeView.GetCheckBox(Root);
                dt = Get_Department_Personals();
                // Stays as an unfiltered copy of dt when the root branch below takes its else
                // path, so the grid then shows all department personals.
                dtBackDS = dt.Copy();
                string strName = string.Empty;
                if (Root == currentItem)
                {
                    // A null (indeterminate) check state also falls to the else path, since only
                    // an exact false takes this branch.
                    if (cBox1.IsChecked == false)
                    {
                        //--Move Selected Personal
                        dtBackDS = SelectEmployee(dt, tDT);
                        bAllEmployee = true;
                        strName = "";
                        foreach (TreeViewItem t in Root.Items)
                        {
                            // The IDs of the root's direct children are joined, each followed by a
                            // comma. For example, children 4 and 9 give "4,9," before trimming.
                            strName += ((object[])t.Tag)[0].ToString() + ",";
                        }
                    }
                    else
                    {
                        bAllEmployee = false;
                        strName = "";
                    }
                    // The one trailing comma is dropped, so "4,9," becomes "4,9". Empty text is
                    // left unchanged.
                    strName = string.IsNullOrWhiteSpace(strName) ? strName : strName.Remove(strName.Length - 1, 1);
                    sEmployeeIDs = strName;
                }
                else
                {
                    if (cBox1.IsChecked == true)
                    {
                        bAllEmployee = true;
                        strName = "";
                    }
                    else
                    {
                        bAllEmployee = false;
                        strName = "";
                    }
                    foreach (TreeViewItem t in Root.Items)
                    {
                        // CheckedValueforChilds adds text for each top-level subtree, given the
                        // item that changed.
                        strName += CheckedValueforChilds(t, currentItem);
                    }
                    // The last two characters are dropped here, unlike the root branch, which
                    // drops one.
                    strName = string.IsNullOrWhiteSpace(strName) ? strName : strName.Remove(strName.Length - 2, 2);
                    sEmployeeIDs = strName;
                    dtBackDS = SelectEmployee(dt, tDT, strName);
                }
                gridControl1.ItemsSource = dtBackDS;
                dtShownUsers = dtBackDS.Copy();
                // SetViewFlag runs after the grid and dtShownUsers are updated, as in the
                // Checked_Event methods.
                SetViewFlag();
            }


            catch (Exception ex)
            {
                // The exception is logged and swallowed. The selection fields may already have
                // changed while the grid still shows its earlier rows.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "CheckedCurent_Event", clsFuncs.ErrorLocation(), ex.Message);
            }
        }
    }
}
