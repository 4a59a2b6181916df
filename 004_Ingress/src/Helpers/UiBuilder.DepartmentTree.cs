/*
 * Builds WPF tree nodes from DataRow records. The three Add*Node helpers each turn one row into a
 * TreeViewItem: they pick a header icon and a separate tooltip icon from the software type,
 * LevelId, Visibility and DownloadPermission, set a four-element Tag, and append the item to the
 * given parent. PopulateDepartmentTree adds a root node and one child per top-level department
 * row, then labels each child with a lecturer-place count taken from direct matches plus the
 * AddPlaceAndLecByUser or GetNumOfHierarchy result. Exceptions are logged, not rethrown.
 */
using IngressLib = AppLib.IngressLib;
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;

namespace Ingress.Helpers
{
    internal partial class UiBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddAvailableItemNode(TreeViewItem parent, DataRow row) 
        {
            // The column is compared as text, so only rows that read exactly "0" are skipped; a
            // DBNull value gives "" and the row is kept.
            if (row["IsAvailable"].ToString() == "0")
                return;
            
            // str is the tooltip icon only; it is chosen apart from the header icon below, so the
            // two can differ.
            string str = string.Empty;
            TreeViewItem trv_node = new TreeViewItem();

            // In campus mode KindOfLearning "1" selects the online-course icon; any other value,
            // including DBNull, selects my-course.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.BadwanCampus)
            {
                str = row["KindOfLearning"].ToString() != "1" ? "Lib/Resources/my-course.png" : "Lib/Resources/online-course.png";
            }
            else
            {
                // LevelId 9 or 6 gets the test icon; every other level gets a file icon chosen by
                // the permission test.
                if (clsCommon.ToInt(row["LevelId"].ToString()) != 9 && clsCommon.ToInt(row["LevelId"].ToString()) != 6)
                {
                    // Closed is chosen only when both tests pass: Visibility "1" with
                    // DownloadPermission "0" gives closed-file, while DownloadPermission "1" gives
                    // opened-file whatever Visibility is.
                    str =
                        row["Visibility"].ToString() != "0" && row["DownloadPermission"].ToString() != "1"
                            ? "Lib/Resources/closed-file.png"
                            : "Lib/Resources/opened-file.png";
                }
                else
                {
                    str = "Lib/Resources/test-icon.png";
                }

            }

            // The text must read "True", which is how a Boolean column prints; an integer 1 would
            // not match and the row would be treated as a file.
            if (row["IsDirectory"].ToString() == "True")
            {
                // The last MakeTreeViewItemContent flag is true exactly when the closed icon is
                // used, so icon and flag stay in step.
                trv_node.Header =
                    row["Visibility"].ToString() != "0" && row["DownloadPermission"].ToString() != "1"
                        ? MakeTreeViewItemContent(@"Lib/Resources/direct-closed.png", row["Title"].ToString(), true, true)
                        : MakeTreeViewItemContent(@"Lib/Resources/direct.png", row["Title"].ToString(), true, false);
            }
            else
            {
                // Campus non-directory rows always show my-course in the header, even when the
                // tooltip got online-course; the last flag is true when LeadTeacherName is
                // non-empty.
                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.BadwanCampus)
                    trv_node.Header = row["LeadTeacherName"].ToString() != "" ? MakeTreeViewItemContent(@"Lib/Resources/my-course.png", row["Title"].ToString(), true, true) : MakeTreeViewItemContent(@"Lib/Resources/my-course.png", row["Title"].ToString(), true, false);
                else
                {
                    if (clsCommon.ToInt(row["LevelId"].ToString()) != 9 && clsCommon.ToInt(row["LevelId"].ToString()) != 6)
                    {
                        trv_node.Header = row["Visibility"].ToString() != "0" && row["DownloadPermission"].ToString() != "1"
                            ? MakeTreeViewItemContent(@"Lib/Resources/closed-file.png", row["Title"].ToString(), true, true)
                            : MakeTreeViewItemContent(@"Lib/Resources/opened-file.png", row["Title"].ToString(), true, false);
                    }
                    else
                    {
                        trv_node.Header = MakeTreeViewItemContent(@"Lib/Resources/test-icon.png", row["Title"].ToString(), true, false);
                    }
                }
            }
            // Because str is passed here, a directory's tooltip carries a file or course icon, not
            // the folder icon used in its header.
            trv_node.ToolTip = SetHintForTrvFile(row["Caption"].ToString(), row["Title"].ToString(), row["KeyWords"].ToString(), str);
            // Tag layout is Id, PId, IsDirectory, "1"; the root node built in
            // PopulateDepartmentTree uses "0" in the fourth slot.
            trv_node.Tag = new object[] { row["Id"], row["PId"], row["IsDirectory"], "1" };
            parent.Items.Add(trv_node);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddTestNode(TreeViewItem parent, DataRow row) 
        {
            // Builds a test node: it always uses the test icon with both flags false, and it has
            // no IsAvailable check, so every row passed in is added.
            string str = "Lib/Resources/test-icon.png";
            TreeViewItem trv_node = new TreeViewItem();
            trv_node.Header = MakeTreeViewItemContent(@"Lib/Resources/test-icon.png", row["Title"].ToString(), false, false);
            trv_node.ToolTip = SetHintForTrvFile(row["Caption"].ToString(), row["Title"].ToString(), row["KeyWords"].ToString(), str);
            trv_node.Tag = new object[] { row["Id"], row["PId"], row["IsDirectory"], "1" };
            parent.Items.Add(trv_node);  
        }

        /// <summary>
        /// Same rules as AddAvailableItemNode, but with no IsAvailable filter and an extra category
        /// case for LevelId "-1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddItemNode(TreeViewItem parent, DataRow row) 
        {
            string str = string.Empty;
            TreeViewItem trv_node = new TreeViewItem();

            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.BadwanCampus)
            {
                str = row["KindOfLearning"].ToString() != "1" ? "Lib/Resources/my-course.png" : "Lib/Resources/online-course.png";
            }
            else
            {
                if (clsCommon.ToInt(row["LevelId"].ToString()) != 9 && clsCommon.ToInt(row["LevelId"].ToString()) != 6)
                {
                    str =
                        row["Visibility"].ToString() != "0" && row["DownloadPermission"].ToString() != "1" ? "Lib/Resources/closed-file.png" : "Lib/Resources/opened-file.png";
                }
                else
                {
                    str = "Lib/Resources/test-icon.png";
                }
            }

            if (row["IsDirectory"].ToString() == "True")
            {
                trv_node.Header =
                    row["Visibility"].ToString() != "0" && row["DownloadPermission"].ToString() != "1"
                        ? MakeTreeViewItemContent(@"Lib/Resources/direct-closed.png", row["Title"].ToString(), true, true)
                        : MakeTreeViewItemContent(@"Lib/Resources/direct.png", row["Title"].ToString(), true, false);
            }
            else if (row["LevelId"].ToString() == "-1")
            {
                // Non-directory rows whose LevelId text is exactly "-1" get the category icon in
                // both software modes; this branch runs before the software-type test, while the
                // tooltip still uses str.
                trv_node.Header = MakeTreeViewItemContent(
                    @"Lib/Resources/category.png"
                    , row["Title"].ToString(), true, false);
            }
            else
            {
                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.BadwanCampus)
                    trv_node.Header = row["LeadTeacherName"].ToString() != "" ? MakeTreeViewItemContent(@"Lib/Resources/my-course.png", row["Title"].ToString(), true, true) : MakeTreeViewItemContent(@"Lib/Resources/my-course.png", row["Title"].ToString(), true, false);
                else
                {
                    if (clsCommon.ToInt(row["LevelId"].ToString()) != 9 && clsCommon.ToInt(row["LevelId"].ToString()) != 6)
                    {
                        trv_node.Header = row["Visibility"].ToString() != "0" && row["DownloadPermission"].ToString() != "1"
                            ? MakeTreeViewItemContent(@"Lib/Resources/closed-file.png", row["Title"].ToString(), true, true)
                            : MakeTreeViewItemContent(@"Lib/Resources/opened-file.png", row["Title"].ToString(), true, false);
                    }
                    else
                    {
                        trv_node.Header = MakeTreeViewItemContent(@"Lib/Resources/test-icon.png", row["Title"].ToString(), true, false);
                    }
                }
            }
            trv_node.ToolTip = SetHintForTrvFile(row["Caption"].ToString(), row["Title"].ToString(), row["KeyWords"].ToString(), str);
            trv_node.Tag = new object[] { row["Id"], row["PId"], row["IsDirectory"], "1" };
            parent.Items.Add(trv_node);   
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PopulateDepartmentTree(TreeView treeView, DataTable departments, DataTable lecturerPlaces) 
        {
            string str = string.Empty;
            // num1 holds how many lecturer places sit directly under the current department,
            // meaning rows whose PId is 0.
            int num1 = 0;
            int num2 = 0;
            try
            {
                // The root caption is the multilingual text for "Root"; the same text is also
                // stored in the root Tag.
                str = clsFuncs.PopulateMultilangual("Root");
                // dataTable is disposed when the using block ends; rows matched below are removed
                // from it before it is passed to GetNumOfHierarchy.
                using (DataTable dataTable = clsFuncs.GetTable_Department())
                {
                    TreeViewItem trv_node = MakeTheFirstNode(str, "Lib/Resources/customer.png", true, false);
                        
                    // Root Tag is Id 0, the caption in the PId slot, null and "0".
                    trv_node.Tag = new object[] { 0, str, null, "0" };
                    trv_node.IsExpanded = true;
                    treeView.Items.Add(trv_node);
                    
                    // The root count is the total number of lecturerPlaces rows, passed with flag
                    // "1".
                    SetCountDepLecturerPlaceItem(trv_node, lecturerPlaces.Rows.Count, "1");
                    
                    DataSet dataSet = new DataSet();
                    dataSet.Tables.Add(departments);
                    // Adding departments to a new DataSet throws if it already belongs to another
                    // one. With default constraints, the Id-to-PId relation needs unique Ids and a
                    // matching Id for every non-null PId; if either rule fails, the catch logs it
                    // and the tree keeps only the root.
                    dataSet.Relations.Add("", dataSet.Tables[0].Columns["Id"], dataSet.Tables[0].Columns["PId"]);
                    
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        // Only rows with a null PId become nodes here; the others are reached
                        // through the helper calls.
                        if (dataRow.IsNull("PId"))
                        {
                            // Directory departments take this branch when UserRoleDepartment is
                            // "0"; otherwise they need a match in dataTable.
                            if (dataRow["IsDir"].ToString() != "0" && IngressLib.SystemSettings.UserRoleDepartment == "0")
                            {
                                // The filter is built by concatenating the raw Id. For example, if
                                // 2 places match and AddPlaceAndLecByUser returns 5, the node
                                // shows 7.
                                DataRow[] dataRowArray1 = lecturerPlaces.Select("DepPlaceId=" + dataRow["Id"].ToString() + " and PId = 0");
                                num1 = dataRowArray1.Length;
                                TreeViewItem trv_node1 = MakeTheFirstNode(dataRow["Title"].ToString(), "Lib/Resources/place.png", true, false);
                                // The fourth Tag slot holds the literal "AuxCode", not a column
                                // value.
                                trv_node1.Tag = new object[]
                                {
                                  dataRow["Id"],
                                  dataRow["PId"],
                                  dataRow["IsDir"],
                                  "AuxCode"
                                };
                                trv_node1.IsExpanded = true;
                                trv_node.Items.Add(trv_node1);
                                int numOfPlaceTLec = AddPlaceAndLecByUser(lecturerPlaces, dataRow, trv_node1);
                                int num3 = num1 + numOfPlaceTLec;
                                SetCountDepLecturerPlaceItem(trv_node1, num3, "0");
                            }
                            else if (dataRow["IsDir"].ToString() != "0")
                            {
                                // Takes the first dataTable row with this Id whose PId is not -1;
                                // if none exists, the department gets no node.
                                DataRow[] dataRowArray2 = dataTable.Select("Id = " + dataRow["Id"]?.ToString() + " and PId <> -1");
                                if (dataRowArray2.Length != 0)
                                {
                                    dataTable.Rows.Remove(dataRowArray2[0]);
                                    ++num2;
                                    DataRow[] dataRowArray3 = lecturerPlaces.Select("DepPlaceId=" + dataRow["Id"].ToString() + " and PId = 0");
                                    num1 = dataRowArray3.Length;
                                    TreeViewItem trv_node1 = MakeTheFirstNode(dataRow["Title"].ToString(), "Lib/Resources/my-place.png", true, false);
                                    // This Tag stores the literal texts "IsDir" and "AuxCode" in
                                    // the last two slots, unlike the first branch, which stores
                                    // the IsDir value.
                                    trv_node1.Tag = new object[]
                                    {
                                      dataRow["Id"],
                                      dataRow["PId"],
                                      "IsDir",
                                      "AuxCode"
                                    };
                                    trv_node1.IsExpanded = true;
                                    trv_node.Items.Add(trv_node1);
                                    int NumOfHierarchy = GetNumOfHierarchy(dataTable, lecturerPlaces, dataRow, trv_node1);
                                    int num3 = num1 + NumOfHierarchy;
                                    
                                    // This branch passes flag "1" where the first branch passes
                                    // "0", so the two node kinds get different count styles.
                                    SetCountDepLecturerPlaceItem(trv_node1, num3, "1");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry carries the name "fu_AddSubItems"; nodes added before the failure
                // stay in the tree.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "fu_AddSubItems", "Error", ex.ToString());
            }
        }
    }
}
