/*
 * Fills and filters the person grid of a multiple-change window by department. OnLoadAccount loads
 * transferable persons into the shared dTableGlobal table. It then shows all of them, only the
 * selected node's department, or that department plus its descendants, found by recursing loadDown
 * over the parent_id links of the department table. FilterByDepartment rebuilds the grid from a
 * tree of department checkboxes. Select2 first copies the checked grid rows and their department
 * ids, getCheckedDept collects the checked departments from the tree, and IsKept stops a person
 * being added twice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.User
{
    public partial class winMultipleChange
    {
        // مقداردهی اولیه، جستجو،مقداردهی 
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLoadAccount(DataTable t)
        {
            bool isAccessAllDep;
            int CurentId = 0;

            try
            {
                // isAccessAllDep is true only when element 3 of the selected node's Tag object
                // array, as a string, equals a fixed value; it decides both which list is fetched
                // and whether child departments are included below.
                isAccessAllDep = ((object[])MainWindow.selectedNode.Tag)[3].ToString() == "YOUR_SERIAL_KEY";

                // CurentId is still 0 at this call; it is read from the node only after the list
                // has been loaded.
                using (DataTable atk = AppLib.Data.Function.User_GetTransferList(CurentId, isAccessAllDep))
                {
                    if (atk != null && atk.Rows.Count > 0)
                    {
                        // Each fetched row becomes a new row of dTableGlobal with Select
                        // unchecked, so the grid starts with nothing selected.
                        foreach (DataRow item in atk.Rows)
                        {
                            DataRow dr = dTableGlobal.NewRow();
                            dr["Select"] = false;
                            dr["PersonId"] = item["PersonId"].ToString();
                            // Name order follows IsLastNameFirst: with Fname "A" and Lname "B" the
                            // column holds "B A" when it is true and "A B" otherwise.
                            dr["Fnamelname"] = AppLib.IngressLib.SystemSettings.IsLastNameFirst
                                ? item["Lname"] + " " + item["Fname"]
                                : item["Fname"] + " " + item["Lname"];
                            dr["Personnelcode"] = item["Personnelcode"].ToString();
                            dr["Department_Code"] = clsCommon.ToInt(item["Department_Code"]);
                            dr["PersonelId"] = clsCommon.ToInt(item["PersonelId"]);
                            dr["department_name"] = item["department_name"].ToString();
                            dr["department_id"] = item["department_id"].ToString();
                            dr["edarehId"] = item["edarehId"].ToString();
                            dTableGlobal.Rows.Add(dr);
                        }
                    }
                }

                // Element 0 of the node's Tag is used as the department id; 0 takes the first
                // branch, which shows every loaded row.
                CurentId = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString());

                if (CurentId == 0)
                {
                    using (DataTable dataTable = dTableGlobal.Copy())
                    {
                        gridControl1.ItemsSource = dataTable;
                    }
                }
                else
                {
                    if (isAccessAllDep == false)
                    {
                        // Without all-department access only persons whose Department_Code equals
                        // the node id are shown; CopyToDataTable throws when nothing matches, and
                        // the catch below logs it.
                        var dataRows = dTableGlobal.Select("Department_Code = " + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) + " ");

                        gridControl1.ItemsSource = dataRows.CopyToDataTable();
                    }
                    else
                    {
                        var q = string.Empty;
                        // The filter is an or-chain of Department_Code clauses, starting with the
                        // selected department itself, so q is never empty after this line.
                        q += "Department_Code = " + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) + " or ";

                        // t is the department table; rows whose department_id equals the node id
                        // seed the walk down the hierarchy.
                        var dataRows = t.Select("department_id = " + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) + "");
                        if ((dataRows.Length > 0))
                        {
                            // loadDown adds the seed department again plus every descendant; a
                            // repeated clause does no harm in an or-chain.
                            loadDown(t, dataRows, ref q);
                        }
                        if (q.Length > 0)
                        {
                            // Drops the last 4 characters. "Department_Code = 5 or " becomes
                            // "Department_Code = 5", and a loadDown tail "Department_Code =  8 or
                            // " becomes "Department_Code =  8 ", so the expression stays valid
                            // either way.
                            q = q.Remove(q.Length - 4, 4);
                            var dt = dTableGlobal.Select(q);
                            gridControl1.ItemsSource = dt.CopyToDataTable();
                        }
                    }
                }

                // uncheck all checkbox of header Column
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                // The error is logged under the module name and method name and not rethrown, so
                // the grid keeps whatever source it had before.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "OnLoadAccount", "متد", ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void loadDown(DataTable t, DataRow[] r, ref string q)
        {
            // Depth-first: each row adds its own clause, then recurses into rows whose parent_id
            // is its department_id. For 5 with child 8 and grandchild 12, the clauses come out in
            // the order 5, 8, 12, and recursion stops where no child rows exist.
            for (int i = 0; i < r.Length; i++)
            {
                q += "Department_Code =  " + r[i]["department_id"].ToString() + " or  ";
                var rowforDep = t.Select("parent_id = " + r[i]["department_id"].ToString() + "");
                if (rowforDep.Length > 0)
                {
                    loadDown(t, rowforDep, ref q);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FilterByDepartment(TreeViewItem item)
        {
            var q = string.Empty;
            var k = string.Empty;
            // Clone copies only the schema, so dtG starts empty and is filled in two stages: first
            // the checked rows, then the department matches.
            var dtG = dTableGlobal.Clone(); //*******filtered dataTable
            try
            {
                // Select2 puts the currently checked grid rows into dtG with Select true and
                // appends their department ids to k, each followed by ", ".
                Select2(dtG, ref k);

                TreeViewItem tv = this.DepartmentTreeView.Items[0] as TreeViewItem;
                CheckBox chk = Ingress.Modules.TreeViewHelper.GetHeaderCheckBox(tv);
                // item is the tree node whose checkbox changed; the root gets its own branch.
                if (tv == item)
                {
                    // The changed node counts as selected when its checkbox reads false, the same
                    // rule getCheckedDept applies. When the root reads true, dtG keeps only the
                    // rows from Select2.
                    if (chk.IsChecked == false)
                    {
                        // Strips the trailing ", ", e.g. "3, 7, " becomes "3, 7", ready for the
                        // in-list.
                        k = k != string.Empty ? k.Remove(k.Length - 2, 2) : string.Empty;
                        if (k != string.Empty)
                        {
                            // When rows were checked, persons from their departments are added
                            // unchecked, and IsKept skips anyone already taken from Select2.
                            var dataRows = dTableGlobal.Select("Department_Id in(" + k + ") ");
                            foreach (DataRow item1 in dataRows)
                            {
                                if (IsKept(dtG, item1["PersonId"]))
                                    continue;
                                DataRow dr = dtG.NewRow();
                                dr["PersonId"] = item1["PersonId"].ToString();
                                dr["Select"] = false;
                                dr["Fnamelname"] = item1["Fnamelname"].ToString();
                                dr["Personnelcode"] = item1["Personnelcode"].ToString();
                                dr["department_name"] = item1["department_name"].ToString();
                                dr["department_id"] = item1["department_id"].ToString();
                                dr["edarehId"] = item1["edarehId"].ToString();
                                dr["Department_Code"] = item1["Department_Code"];
                                dr["PersonelId"] = item1["PersonelId"];
                                dtG.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            // When nothing was checked, every person in dTableGlobal is copied
                            // unchecked.
                            foreach (DataRow item1 in dTableGlobal.Rows)
                            {
                                DataRow dr = dtG.NewRow();
                                dr["PersonId"] = item1["PersonId"].ToString();
                                dr["Select"] = false;
                                dr["Fnamelname"] = item1["Fnamelname"].ToString();
                                dr["Personnelcode"] = item1["Personnelcode"].ToString();
                                dr["department_name"] = item1["department_name"].ToString();
                                dr["department_id"] = item1["department_id"].ToString();
                                dr["edarehId"] = item1["edarehId"].ToString();
                                dr["Department_Code"] = item1["Department_Code"];
                                dr["PersonelId"] = item1["PersonelId"];
                                dtG.Rows.Add(dr);
                            }
                        }
                    }
                }
                else
                {
                    // For any other node, each top-level subtree under the root is searched for
                    // checked departments; the root's own id is never collected.
                    foreach (TreeViewItem mem in tv.Items)
                    {
                        q += getCheckedDept(mem, item);
                    }

                    var ids = string.Empty;
                    var ids1 = string.Empty;
                    q = q != string.Empty ? q.Remove(q.Length - 2, 2) : q;
                    k = k != string.Empty ? k.Remove(k.Length - 2, 2) : string.Empty;

                    ids = q != string.Empty ? ids + "Department_Id in (" + q + ")" : ids;
                    ids1 = k != string.Empty ? ids1 + "Department_Id in(" + k + ") " : ids1;

                    //فیلتر داده های در حال چک هستند
                    if (ids != string.Empty)
                    {
                        ids1 = ids != string.Empty && ids1 != string.Empty
                            ? " and " + ids1
                            : ids1;
                        // Only persons in both a checked tree department and a department of a
                        // checked row are added; when q is empty nothing is added beyond the
                        // Select2 rows.
                        var dataRows = dTableGlobal.Select(ids + ids1);

                        foreach (DataRow item1 in dataRows)
                        {
                            if (IsKept(dtG, item1["PersonId"]))
                                continue;
                            var dr = dtG.NewRow();
                            dr["PersonId"] = item1["PersonId"].ToString();
                            dr["Select"] = false;
                            dr["Fnamelname"] = item1["Fnamelname"].ToString();
                            dr["Personnelcode"] = item1["Personnelcode"].ToString();
                            dr["department_name"] = item1["department_name"].ToString();
                            dr["department_id"] = item1["department_id"].ToString();
                            dr["edarehId"] = item1["edarehId"].ToString();
                            dr["Department_Code"] = clsCommon.ToInt(item1["Department_Code"]);
                            dr["PersonelId"] = item1["PersonelId"];
                            dtG.Rows.Add(dr);
                        }
                    }
                }

                // The new table replaces the grid source, and SetViewFlag runs only after the new
                // source is set.
                gridControl1.ItemsSource = dtG;
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "FilterByDepartment", "رویداد", ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        string getCheckedDept(TreeViewItem parent, TreeViewItem item)
        {
            string checkedDepts = string.Empty;
            //*******for maintaining new changes matching->درحال مچ کردن دیتاهایی که چک شده اند

            CheckBox parentChk = Ingress.Modules.TreeViewHelper.GetHeaderCheckBox(parent);
            // The changed node is taken when its checkbox reads false, and any other node when it
            // reads true; a null, indeterminate state is never taken.
            if (parent == item)
            {
                if (parentChk.IsChecked == false)
                {
                    // Each id is followed by ", ", which FilterByDepartment strips once from the
                    // joined string.
                    checkedDepts = checkedDepts + ((object[])parent.Tag)[0] + ", ";
                }
            }
            else
            {
                if (parentChk.IsChecked == true)
                {
                    checkedDepts = checkedDepts + ((object[])parent.Tag)[0] + ", ";
                }
            }

            // Children are visited whatever the parent's state, so a checked child under an
            // unchecked parent is still collected.
            foreach (TreeViewItem mem in parent.Items)
            {
                checkedDepts += getCheckedDept(mem, item);
            }

            return checkedDepts;
        }

        /// <summary>
        /// Linear scan comparing string forms of PersonId, so each call costs one pass over the
        /// rows already in dtG.
        /// </summary>
        private static bool IsKept(DataTable dtG, object personId)
        {
            foreach (DataRow row in dtG.Rows)
            {
                if (row["PersonId"].ToString() == personId.ToString())
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Select2(DataTable dtG, ref string k)
        {
            try
            {
                // Only visible rows are read, so rows hidden by grid filtering are never carried
                // over as checked.
                for (var i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    var rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group rows carry no person data and are skipped.
                    if (gridControl1.IsGroupRowHandle(rowHandle))
                        continue;
                    // Any failure here, such as a null Chk cell, falls to the empty catch, leaving
                    // dtG and k with whatever rows were collected before it.
                    var x = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Chk").ToString());
                    if (x)
                    {
                        var dr = dtG.NewRow();
                        dr["PersonId"] = gridControl1.GetCellValue(rowHandle, "PersonId").ToString();
                        dr["Fnamelname"] = gridControl1.GetCellValue(rowHandle, "Fnamelname").ToString();
                        dr["Personnelcode"] = gridControl1.GetCellValue(rowHandle, "Personnelcode").ToString();
                        dr["department_name"] = gridControl1.GetCellValue(rowHandle, "department_name").ToString();
                        dr["department_id"] = gridControl1.GetCellValue(rowHandle, "department_id").ToString();
                        dr["Select"] = true;
                        dr["Department_Code"] = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "Department_Code"));
                        dr["PersonelId"] = gridControl1.GetCellValue(rowHandle, "PersonelId").ToString();
                        dtG.Rows.Add(dr);

                        // The department id goes to k with a ", " separator, in the same format
                        // that getCheckedDept builds for q.
                        k += gridControl1.GetCellValue(rowHandle, "Department_Id").ToString() + ", ";
                    }
                }

            }
            catch
            {

            }
        }

    }
}
