/*
 * Lets the user choose which columns an export will contain and which users it covers. Column
 * choices live in arraySource, built by fillTemplate from a fixed list plus user-defined aliases,
 * and arrSelected holds one flag per entry. LoadTransferredItem splits the entries into the
 * available list (_collection) and the chosen list (_collectionSelected) from those flags, so the
 * add and remove buttons and the double-clicks change a flag and then rebuild. Users are read once
 * into dTableGlobal and shown in gridControl1, filtered by the group node in
 * MainWindow.selectedNode and later by the department tree's checkboxes. The constructor must
 * build dTableGlobal's columns and arraySource before either loader runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using AppLib;
using AppLib.lib;
using AppLib.Data;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ExportToFile.xaml
    /// </summary>
    public partial class ExportToFile : UserControl
    {
        /// <summary>
        /// Master list of column choices in display order. Entry i is governed by arrSelected[i],
        /// which UpdatingGridHeaderTable reaches from the entry's ActualHeader.
        /// </summary>
        private List<DefaultColumnName> arraySource;
        /// <summary>
        /// Columns not yet chosen, bound to listBoxEdit1; LoadTransferredItem clears and refills
        /// it.
        /// </summary>
        public  ObservableCollection<DefaultColumnName> _collection;
        /// <summary>
        /// Chosen columns in the user's export order, bound to listBoxEdit2; the up and down
        /// buttons reorder it in place.
        /// </summary>
        public  ObservableCollection<DefaultColumnName> _collectionSelected;

        /// <summary>
        /// dTableGlobal holds every user loaded at start-up. The grid is bound to copies or
        /// filtered extracts of it, so ticks made in the grid do not reach it.
        /// </summary>
        public DataTable dTableGlobal, dtTemplate;
        /// <summary>
        /// Name of the key currently held over the grid: set on key-down and emptied on key-up.
        /// gridControl1_MouseDown reads it to decide what a click does.
        /// </summary>
        string strKey;
        /// <summary>
        /// One flag per arraySource entry; true means the column is chosen.
        /// </summary>
        bool[] arrSelected;
        /// <summary>
        /// Set when the mouse goes down on a list item, and read by item_MouseMove to start a drag.
        /// </summary>
        bool dragging;
        /// <summary>
        /// Number of arraySource entries LoadTransferredItem may index.
        /// </summary>
        int actualArrayCount;

        public ExportToFile()
        {
            InitializeComponent();

            arraySource = new List<DefaultColumnName>();
            _collection = new ObservableCollection<DefaultColumnName>();
            _collectionSelected = new ObservableCollection<DefaultColumnName>();
            strKey = string.Empty;
            // Sized for the fixed columns only: 32 without Payment Rule, 33 with it. fillTemplate
            // replaces it with an array as long as arraySource, which also counts user-defined
            // columns.
            arrSelected = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite ? new bool[32] : new bool[33];
            actualArrayCount = 0;

            dTableGlobal = new DataTable();
            dTableGlobal.Columns.Add("selected", typeof(bool));
            dTableGlobal.Columns.Add("userid", typeof(int));
            dTableGlobal.Columns.Add("UserName", typeof(string));
            dTableGlobal.Columns.Add("FirstName", typeof(string));
            dTableGlobal.Columns.Add("LastName", typeof(string));
            dTableGlobal.Columns.Add("DepartmentName", typeof(string));
            dTableGlobal.Columns.Add("DeptID", typeof(int));
            // Computed column: UserGroupID equals DeptID, or 0 when DeptID is null. Every group
            // filter in this control selects on it rather than on DeptID.
            dTableGlobal.Columns.Add("UserGroupID", typeof(int), "ISNULL(DeptID,0)");

            // Same count as above; fillTemplate overwrites it during Initialise below.
            actualArrayCount = (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite ? 32 : 33);

            // Labels and column lists are set up first. The user grid and the department tree are
            // filled afterwards from one department query.
            InitializeLanguage();
            Initialise();

            // One department query feeds both the visitor-group filter in functionReadGlobalTable
            // (through its Parent_DeptID links) and the tree. The table is disposed once both are
            // built, and GenerateTreeView receives dTableGlobal only after functionReadGlobalTable
            // has filled it.
            using (DataTable dTableSQL = clsSQL.Department_Get())
            {
                functionReadGlobalTable(dTableSQL);
                GenerateTreeView(dTableSQL);
            }

        }

        private void InitializeLanguage()
        {
            // Group box headers get a leading asterisk and a trailing colon around the translated
            // text.
            groupBox1.Header = "*  " + clsFuncs.PopulateMultilangual("Select the data column") + ":" + "";
            groupBox2.Header = "*  " + clsFuncs.PopulateMultilangual("Selected Data Colums") + ":" + "";

            grcNo.Header = clsFuncs.PopulateMultilangual("No.");
            grcUserID.Header = clsFuncs.PopulateMultilangual("User ID");
            grcName.Header = clsFuncs.PopulateMultilangual("User Name");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Group");

            btnRight.ToolTip = clsFuncs.PopulateMultilangual("ADD");
            btnLeft.ToolTip = clsFuncs.PopulateMultilangual("REMOVE");

            btnRightArrow.ToolTip = clsFuncs.PopulateMultilangual("ADD ALL");
            btnLeftArrow.ToolTip = clsFuncs.PopulateMultilangual("REMOVE ALL");


            tblSearch.Text = clsFuncs.PopulateMultilangual("Search");
        }

        /// <summary>
        /// Builds the department tree, styles it, and pre-ticks the nodes that match the group
        /// chosen in MainWindow.selectedNode. Any exception is written to the error log and the
        /// constructor carries on.
        /// </summary>
        public void GenerateTreeView(DataTable dTableSQL)
        {
            try
            {
                Ingress.Modules.TreeViewHelper.PopulateTreeView(DepartmentTreeView, dTableSQL, dTableGlobal);

                // The tree's container style applies to the root item. The root's
                // ItemContainerStyle is set to the no-check style for its direct children, and
                // TreeViewSetStyle then puts TreeViewItemStyle on every level below them.
                DepartmentTreeView.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as Style;
                // Items[0] is taken as the root, so PopulateTreeView must add at least one item;
                // otherwise the calls below fail and land in the catch.
                TreeViewItem root = DepartmentTreeView.Items[0] as TreeViewItem;
                root.ItemContainerStyle = this.FindResource("TreeViewItemNoCheckStyle") as Style;
                TreeViewSetStyle(root);

                // Tag is an object[] whose first element is the group id. "0" means the whole
                // organisation, so the root and all its descendants are ticked.
                if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "0")
                {
                    Ingress.Modules.TreeViewHelper.ToggleCheckBox(root, true);
                    Ingress.Modules.TreeViewHelper.SetChildrenChecked(root, true);
                }
                else
                {
                    // Otherwise only the matching node is ticked. The root is ticked as well when
                    // its first child reports checked.
                    Ingress.Modules.TreeViewHelper.CheckNodeById(clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]), DepartmentTreeView);
                    if (root.Items.Count > 0 && Ingress.Modules.TreeViewHelper.IsChecked(root.Items[0] as TreeViewItem))
                    {
                        Ingress.Modules.TreeViewHelper.ToggleCheckBox(root, true);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "LoadDepartmentTreeView", ex.ToString());
            }
        }

        /// <summary>
        /// Recursively sets TreeViewItemStyle as the container style for each item's children,
        /// depth first, so every level beneath the starting item is covered.
        /// </summary>
        public void TreeViewSetStyle(TreeViewItem treeViewItem)
        {
            foreach (TreeViewItem item in treeViewItem.Items)
            {
                item.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as Style;
                TreeViewSetStyle(item);
            }
        }

        /// <summary>
        /// fillTemplate must run first because it rebuilds arraySource and resets arrSelected,
        /// which LoadTransferredItem reads. Selecting index 0 leaves the first available column
        /// highlighted.
        /// </summary>
        void Initialise()
        {
            this.fillTemplate();          
            this.LoadTransferredItem();
            listBoxEdit1.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds both column lists from arrSelected while keeping the user's order in the chosen
        /// list. The current chosen order is saved as a snapshot, and the chosen list is refilled
        /// in that order. Each flag is then walked: a false flag sends the entry to the available
        /// list, and a true flag not already in the snapshot appends the entry to the chosen list.
        /// Example: with chosen [Date, No.] and the User ID flag just set, the rebuild gives [Date,
        /// No., User ID], and every unflagged column goes to the available list in arraySource
        /// order.
        /// </summary>
        void LoadTransferredItem()
        {
 
            int ctr = 0;
            DataTable dtval = new DataTable();
            dtval.Columns.Add("ActualHeader");

            try
            {
                DataRow drparam;

                // On the first call listBoxEdit2 has no source yet, so the snapshot stays empty.
                ObservableCollection<DefaultColumnName> ItemsSource = (ObservableCollection<DefaultColumnName>)listBoxEdit2.ItemsSource;
                if (ItemsSource != null)
                {
                    foreach (DefaultColumnName tt in ItemsSource)
                    {
                        drparam = dtval.NewRow();
                        drparam["ActualHeader"] = tt.ActualHeader;
                        dtval.Rows.Add(drparam);
                    }
                }


                _collectionSelected.Clear();

                foreach (DataRow ss in dtval.Rows)
                {
                    // Entries are matched by ActualHeader, and the arraySource instance is
                    // re-added, replacing any copy made by a drop. A snapshot entry whose flag was
                    // just cleared is re-added here too (and also lands in the available list
                    // below). Callers that clear a flag therefore remove the entry from
                    // _collectionSelected after this call.
                    DefaultColumnName selectedItem = arraySource.Find(x => x.ActualHeader == ss["ActualHeader"].ToString());
                    if (selectedItem != null)
                        _collectionSelected.Add(selectedItem);
                }

                _collection.Clear();

                // After fillTemplate, arrSelected and arraySource have the same length, so ctr
                // walks both together. The actualArrayCount check keeps arraySource indexing in
                // range.
                foreach (bool value in arrSelected)
                {
                    if (ctr < actualArrayCount)
                    {
                        if (!value)
                            _collection.Add(arraySource[ctr]);
                        else
                        {
                            // The header is quoted inside the filter; ActualHeader values are
                            // digit strings, so no escaping is needed.
                            DataRow[] dr = dtval.Select("ActualHeader='" + arraySource[ctr].ActualHeader + "'");

                            if (dr.Length == 0)
                                _collectionSelected.Add(arraySource[ctr]);
                        }
                    }

                    ctr++;
                }

                // Both lists show the translated Header and use ActualHeader as the value.
                listBoxEdit1.ItemsSource = _collection;
                listBoxEdit1.DisplayMember = "Header";
                listBoxEdit1.ValueMember = "ActualHeader";
                listBoxEdit2.ItemsSource = _collectionSelected;
                listBoxEdit2.DisplayMember = "Header";
                listBoxEdit2.ValueMember = "ActualHeader";

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "LoadTransferredItem", ex.ToString());
            }
        }

        /// <summary>
        /// Builds the master column list. ActualHeader values are fixed numbers, not positions. The
        /// Lite edition skips "21" (Payment Rule), so from "22" upward its entries sit one place
        /// lower than their number suggests, which UpdatingGridHeaderTable corrects for.
        /// </summary>
        void fillTemplate()
        {
            arraySource = new List<DefaultColumnName>();

            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("No."), ActualHeader = "1" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("User ID"), ActualHeader = "2" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("User Name"), ActualHeader = "3" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Group"), ActualHeader = "4" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Date"), ActualHeader = "5" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Day"), ActualHeader = "6" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Time"), ActualHeader = "7" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Log Message"), ActualHeader = "8" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Status"), ActualHeader = "9" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("E-Code"), ActualHeader = "10" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Terminal"), ActualHeader = "11" });        


            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Area"), ActualHeader = "12" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Reader"), ActualHeader = "13" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("IN/OUT"), ActualHeader = "14" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Earliest Time"), ActualHeader = "15" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Lastest Time"), ActualHeader = "16" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Duress"), ActualHeader = "17" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("M&E"), ActualHeader = "18" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Special Duty"), ActualHeader = "19" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Flex Time"), ActualHeader = "20" });

            // Lite adds 5 entries here and the full edition 6, giving 32 and 33 fixed columns in
            // all.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite)
            {
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Flag"), ActualHeader = "22" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Remarks"), ActualHeader = "23" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("PIN"), ActualHeader = "24" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Match Type"), ActualHeader = "25" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("E-Mail"), ActualHeader = "26" });        
            }
            else
            {
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Payment Rule"), ActualHeader = "21" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Flag"), ActualHeader = "22" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Remarks"), ActualHeader = "23" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("PIN"), ActualHeader = "24" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Match Type"), ActualHeader = "25" });
                arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("E-Mail"), ActualHeader = "26" });
            }

            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Remaining Annual Leave"), ActualHeader = "27" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Remaining Medical Leave"), ActualHeader = "28" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Off Day Earned"), ActualHeader = "29" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Day Type"), ActualHeader = "30" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Private flag"), ActualHeader = "31" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Attachment Path"), ActualHeader = "32" });
            arraySource.Add(new DefaultColumnName() { Header = clsFuncs.PopulateMultilangual("Clock Time"), ActualHeader = "33" });

            // User-defined fields are appended after the fixed columns and numbered from 34 in row
            // order; the third row, for example, gets ActualHeader "36".
            using (DataTable dUserDefine = clsSQL.User_GetUserDefined())
            {
                for (int i = 0; i < dUserDefine.Rows.Count; i++)
                {
                    arraySource.Add(new DefaultColumnName() { Header = dUserDefine.Rows[i]["Alias"].ToString(), ActualHeader = (34 + i).ToString() });
                }
            }

            // Every flag starts false, so after this call all columns begin in the available list.
            actualArrayCount = arraySource.Count;
            arrSelected =new bool [arraySource.Count];
        }

        /// <summary>
        /// Handles a drop onto a column list. Without Ctrl the item is removed from the list it
        /// came from (a move); with Ctrl the source keeps it (a copy). A fresh DefaultColumnName is
        /// added. The column's flag becomes true only when the receiving collection is
        /// _collectionSelected, and false otherwise.
        /// </summary>
        void listBoxEdit2_Drop(object sender, DragEventArgs e)
        {
            DefaultColumnName semp = (DefaultColumnName)e.Data.GetData(typeof(DefaultColumnName));

            ObservableCollection<DefaultColumnName> ItemsSource = (ObservableCollection<DefaultColumnName>)((ListBoxEdit)sender).ItemsSource;

            // If copying or we don't already contain this item then add a copy to us
            if (!ItemsSource.Contains(semp) || IsControlPressed(e))
            {

                if (!IsControlPressed(e))
                {
                    // The source list box travels in the data object under the same key that
                    // item_MouseMove stores it with.
                    ListBoxEdit source = (ListBoxEdit)e.Data.GetData("Process.Example.SourceListBox");
                    ObservableCollection<DefaultColumnName> SourceItems = (ObservableCollection<DefaultColumnName>)source.ItemsSource;
                    SourceItems.Remove(semp);
                }

                DefaultColumnName temp = new DefaultColumnName() { Header = semp.Header, ActualHeader = semp.ActualHeader };

                ItemsSource.Add(temp);
                UpdatingGridHeaderTable(temp.ActualHeader, ItemsSource == _collectionSelected);
            }
        }

        /// <summary>
        /// Sets the cursor effect while dragging over a list. There is no drop when the list
        /// already holds the item and Ctrl is up, a copy when Ctrl is held, and a move otherwise.
        /// </summary>
        void listBoxEdit2_DragEnter(object sender, DragEventArgs e)
        {

            DefaultColumnName semp = (DefaultColumnName)e.Data.GetData(typeof(DefaultColumnName));

            ObservableCollection<DefaultColumnName> ItemsSource = (ObservableCollection<DefaultColumnName>)((ListBoxEdit)sender).ItemsSource;

            // If the dragging list already contains our item then don't allow to drag
            // unless the user is holding ctrl (in which case we're just copying)
            if (ItemsSource.Contains(semp))
            {
                e.Effects = IsControlPressed(e) ? DragDropEffects.Copy : DragDropEffects.None;
            }
            else
            {
                e.Effects = IsControlPressed(e) ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            // Marking the event handled keeps the effect chosen here.
            e.Handled = true;
        }

        /// <summary>
        /// Tests only the Ctrl bit of the key-state flags, so other modifiers held at the same time
        /// do not matter.
        /// </summary>
        bool IsControlPressed(DragEventArgs e)
        {
            return (e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey;
        }

        /// <summary>
        /// Starts a drag only while the left button is down and item_MouseDown has flagged a press
        /// on a list item. DoDragDrop blocks until the drop finishes; the flag is then cleared, so
        /// one press starts one drag.
        /// </summary>
        void item_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (dragging)
                {
                    ListBoxEdit source = (ListBoxEdit)sender;
                    DefaultColumnName semp = (DefaultColumnName)source.SelectedItem;
                    if (semp != null)
                    {
                        DataObject data = CreateDataObject(semp);
                        // The source list box is stored so the drop handler can remove the item
                        // from it on a move.
                        data.SetData("Process.Example.SourceListBox", source);
                        DragDrop.DoDragDrop(source, data, DragDropEffects.Move | DragDropEffects.Copy);
                        dragging = false;
                    }
                }
            }
        }

        /// <summary>
        /// Hit-tests the point under the mouse and walks up to the enclosing ListBoxEditItem.
        /// Presses on empty space or on the scroll bar find none and do not arm a drag.
        /// </summary>
        void item_MouseDown(object sender, MouseButtonEventArgs e)
        {

            ListBoxEdit item = (ListBoxEdit)sender;
            DependencyObject s = item.InputHitTest(e.GetPosition(item)) as DependencyObject;
            FrameworkElement ss = LayoutHelper.FindParentObject<ListBoxEditItem>(s);
            if (ss != null)
            {

                dragging = true;
            }
        }

        /// <summary>
        /// Stores the item keyed by its type, which is the key the drop and drag-enter handlers use
        /// to read it back.
        /// </summary>
        DataObject CreateDataObject(DefaultColumnName m)
        {
            DataObject data = new DataObject();
            data.SetData(typeof(DefaultColumnName), m);
            return data;
        }

        /// <summary>
        /// Loads all users into dTableGlobal and binds the grid to the rows of the group chosen in
        /// MainWindow.selectedNode. Element 0 of the node's Tag is the group id, and element 3
        /// marks a visitor group. Errors are logged, and the grid keeps whatever source it had.
        /// </summary>
        public void functionReadGlobalTable(DataTable dTableSQL)
        {
            bool IsGroupVisitor = false;
            int UserGroupID = 0;

            try
            {
                // The visitor flag is read before loading because it is passed to the user query.
                IsGroupVisitor = ((object[])MainWindow.selectedNode.Tag)[3].ToString() == "1";     // 0= Null , 1=VisitorGroupOnly,2=WithoutVisitorGroup   
                // UserGroupID is still 0 at this call; it takes the node's id only afterwards, for
                // filtering.
                using (DataTable dTransferMain = AppLib.Data.Function.User_GetTransferList(UserGroupID, IsGroupVisitor))
                {
                    if (dTransferMain != null && dTransferMain.Rows.Count > 0)
                    {
                        DataRow drData;
                        foreach (DataRow mdr in dTransferMain.Rows)
                        {
                            drData = dTableGlobal.NewRow();
                            drData["selected"] = false;
                            drData["userid"] = mdr["UserID"].ToString();
                            drData["UserName"] = mdr["UserName"].ToString();
                            // The display name depends on IsLastNameFirst: first name A and last
                            // name B become "B,A" or "A B". The raw LastName is kept in its own
                            // column.
                            drData["FirstName"] = (IngressLib.SystemSettings.IsLastNameFirst ? mdr["LastName"].ToString() + "," + mdr["FirstName"].ToString() : mdr["FirstName"].ToString() + " " + mdr["LastName"].ToString());
                            drData["LastName"] = mdr["LastName"].ToString();
                            drData["DepartmentName"] = mdr["DepartmentName"].ToString();
                            drData["DeptID"] = clsCommon.ToInt(mdr["DeptID"].ToString());
                            dTableGlobal.Rows.Add(drData);
                        }
                    }

                }

                UserGroupID = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString());
                if (UserGroupID == 0)
                {
                    // Group 0 shows every user. Binding a copy keeps grid ticks out of
                    // dTableGlobal.
                    using (DataTable dTableTemp = dTableGlobal.Copy())
                    {
                        gridControl1.ItemsSource = dTableTemp;
                        SetViewHeaderChecked(false);
                    }
                }
                else
                {
                    if (!IsGroupVisitor)
                    {
                        // A normal group shows only users whose UserGroupID equals the node's id.
                        // CopyToDataTable throws when no row matches, which ends in the catch
                        // below without rebinding the grid.
                        DataRow[] drfilter = dTableGlobal.Select("UserGroupID=" + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) + "");
                        gridControl1.ItemsSource = drfilter.CopyToDataTable<DataRow>();
                    }
                    else
                    {
                        // A visitor group also takes in every descendant group. The filter is a
                        // chain of "UserGroupID IN (id) OR " terms. For group 5 with child 7 and
                        // grandchild 9, it becomes "UserGroupID IN (5) OR UserGroupID IN (7) OR
                        // UserGroupID IN (9)".
                        string s = string.Empty;
                        s += "UserGroupID IN (" + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) + ") OR ";
                        DataRow[] drfilter = dTableSQL.Select("Parent_DeptID=" + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) + "");
                        if (drfilter.Length > 0) //  jika punyai child , ambil child id sekali
                        {
                            functionAppendChildGroupFilter(dTableSQL, drfilter, ref s); 
                        }
                        if (s.Length > 0)
                        {
                            // Removes the four characters of the trailing " OR " so the expression
                            // parses.
                            s = s.Remove(s.Length - 4, 4);

                            DataRow[] dr = dTableGlobal.Select(s);
                            gridControl1.ItemsSource = dr.CopyToDataTable<DataRow>();

                        }

                    }
                    SetViewHeaderChecked(false);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "functionReadGlobalTable", ex.ToString());
            }
        }

        /// <summary>
        /// Appends one "UserGroupID IN (id) OR " term per child row, then recurses into that
        /// child's own children through Parent_DeptID, depth first. The parent links must form a
        /// tree, since each call stops only when a group has no children.
        /// </summary>
        void functionAppendChildGroupFilter(DataTable dTableSQL, DataRow[] dr, ref string s)
        {
            for (int i = 0; i < dr.Length; i++)
            {
                s += "UserGroupID IN (" + dr[i]["ID"].ToString() + ") OR ";
                DataRow[] drfilter = dTableSQL.Select("Parent_DeptID=" + dr[i]["ID"].ToString() + "");
                if (drfilter.Length > 0)
                {
                    functionAppendChildGroupFilter(dTableSQL, drfilter, ref s);
                }
            }
        }

        /// <summary>
        /// Rebinds the grid after a tree checkbox click. It runs from the preview mouse-down,
        /// before the checkbox toggles, so an unticked box here is about to become ticked. Rows
        /// already ticked in the grid are copied first and stay ticked; users of the newly covered
        /// groups are then appended unticked.
        /// </summary>
        void functionFilterGridByTreeView(TreeViewItem tree)
        {
            string filter = string.Empty;
            string filter1 = string.Empty;
            // Clone copies the schema only, including the computed UserGroupID column.
            DataTable dTransferMain = dTableGlobal.Clone();
            try
            {
                // Copies the ticked grid rows into dTransferMain and collects their ids as "id,
                // id, ".
                functionGetSelectedGridRows(dTransferMain, ref filter1);

                DataRow drData;

                //For All Department
                TreeViewItem root = DepartmentTreeView.Items[0] as TreeViewItem;
                System.Windows.Controls.CheckBox cbox = Ingress.Modules.TreeViewHelper.GetHeaderCheckBox(root);
                // A click on the root either adds every user or, when the root is being unticked,
                // leaves only the rows that were ticked before.
                if (root == tree)
                {

                    if (cbox.IsChecked == false) //select all
                    {
                        // Strips the trailing ", " from the id list, so "12, 15, " becomes "12,
                        // 15" for the IN clause.
                        filter1 = filter1 != string.Empty ? filter1.Remove(filter1.Length - 2, 2) : string.Empty;
                        if (filter1 != string.Empty)
                        {
                            // With ticked rows present, every other user is copied here unticked,
                            // next to the ticked copies already added. Without
                            // ticked rows, every user is copied.
                            DataRow[] dr = dTableGlobal.Select("userid not in (" + filter1 + ")", "userid");
                            foreach (DataRow mdr in dr)
                            {
                                drData = dTransferMain.NewRow();
                                drData["userid"] = mdr["UserID"].ToString();
                                drData["selected"] = false;
                                drData["UserName"] = mdr["UserName"].ToString();
                                drData["FirstName"] = mdr["FirstName"].ToString();
                                drData["LastName"] = mdr["LastName"].ToString();
                                drData["DepartmentName"] = mdr["DepartmentName"].ToString();
                                drData["DeptID"] = mdr["DeptID"].ToString();
                                dTransferMain.Rows.Add(drData);
                            }
                        }
                        else
                        {
                            foreach (DataRow mdr in dTableGlobal.Rows)
                            {
                                drData = dTransferMain.NewRow();
                                drData["userid"] = mdr["UserID"].ToString();
                                drData["selected"] = false;
                                drData["UserName"] = mdr["UserName"].ToString();
                                drData["FirstName"] = mdr["FirstName"].ToString();
                                drData["LastName"] = mdr["LastName"].ToString();
                                drData["DepartmentName"] = mdr["DepartmentName"].ToString();
                                drData["DeptID"] = mdr["DeptID"].ToString();
                                dTransferMain.Rows.Add(drData);
                            }
                        }


                    }
                }
                else
                {
                    string filters = string.Empty;
                    string filter2 = string.Empty;

                    // Gathers the ids of every group that is ticked or about to be ticked, walking
                    // the whole tree below the root.
                    foreach (TreeViewItem item in root.Items)
                    {
                        filter = filter + functionGetSelectedItemTreeview(item, tree) ;
                    }
                    filters = string.Empty;
                    filter2 = string.Empty;
                    filter = filter != string.Empty ? filter.Remove(filter.Length - 2, 2) : filter;
                    filter1 = filter1 != string.Empty ? filter1.Remove(filter1.Length - 2, 2) : string.Empty;
                  
                        // Builds "UserGroupID in (…)" from the groups and "userid in (…)" from the
                        // ticked users.
                        filters = filter != string.Empty ? "UserGroupID in (" + filter + ")" : filters;
                        filter2 = filter1 != string.Empty ? "userid in (" + filter1 + ")" : filter2;
                    if (filters != string.Empty)
                    {
                        // The two conditions are joined with OR, so a row matches if its group is
                        // covered or its user was ticked. Nothing is appended when no group is
                        // covered.
                        filter2 = (filters != string.Empty && filter2 != string.Empty) ? "OR " + filter2 : filter2;
                        DataRow[] dr = dTableGlobal.Select(filters + filter2, "userid");
                        foreach (DataRow mdr in dr)
                        {
                            drData = dTransferMain.NewRow();
                            drData["userid"] = mdr["UserID"].ToString();
                            drData["selected"] = false;
                            drData["UserName"] = mdr["UserName"].ToString();
                            drData["FirstName"] = mdr["FirstName"].ToString();
                            drData["LastName"] = mdr["LastName"].ToString();
                            drData["DepartmentName"] = mdr["DepartmentName"].ToString();
                            drData["DeptID"] = mdr["DeptID"].ToString();
                            dTransferMain.Rows.Add(drData);
                        }
                    }
   
                }

                // SetViewFlag then sets the header checkbox from the new rows.
                gridControl1.ItemsSource = dTransferMain;
                SetViewFlag();
            }
            catch 
            {
            }

        }

        /// <summary>
        /// Returns "id, " for this item when it counts as ticked, then does the same for each
        /// descendant. The clicked item counts when its box is still unticked, because it is about
        /// to be ticked. Any other item counts when its box is ticked.
        /// </summary>
        string functionGetSelectedItemTreeview(TreeViewItem item, TreeViewItem tree)
        {
            string filter = string.Empty;

            System.Windows.Controls.CheckBox cbox = Ingress.Modules.TreeViewHelper.GetHeaderCheckBox(item);

            if (item == tree)
            {

                if (cbox.IsChecked == false) //select all
                {
                    filter = filter + ((object[])item.Tag)[0].ToString() + ", ";
                }

            }
            else
            {
                //select spec	
                if (cbox.IsChecked == true) //select all
                {
                    filter = filter + ((object[])item.Tag)[0].ToString() + ", ";
                }
            }

            foreach (TreeViewItem item1 in item.Items)
            {
                filter += functionGetSelectedItemTreeview(item1, tree);
            }
            return filter;
        }

        /// <summary>
        /// Walks the visible grid rows, skipping group rows. Each ticked row is copied into
        /// dTransferMain with selected set to true, and its userid plus ", " is appended to filter.
        /// DeptID is not copied, so the copy's computed UserGroupID is 0. Any exception ends the
        /// walk, keeping the rows gathered so far.
        /// </summary>
        void functionGetSelectedGridRows(DataTable dTransferMain, ref string filter)
        {
            try
            {
                DataRow drData;
                for (int ctr = 0; ctr <= gridControl1.VisibleRowCount - 1; ctr++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(ctr);
                    if (!gridControl1.IsGroupRowHandle((rHandle)))
                    {
                        bool chk = Convert.ToBoolean(gridControl1.GetCellValue(rHandle, "selected").ToString());

                        if (chk)
                        {
                            drData = dTransferMain.NewRow();
                            drData["userid"] = gridControl1.GetCellValue(rHandle, "userid").ToString();
                            drData["UserName"] = gridControl1.GetCellValue(rHandle, "UserName").ToString();
                            drData["FirstName"] = gridControl1.GetCellValue(rHandle, "FirstName").ToString();
                            drData["selected"] = true;
                            drData["LastName"] = gridControl1.GetCellValue(rHandle, "LastName").ToString();
                            drData["DepartmentName"] = gridControl1.GetCellValue(rHandle, "DepartmentName").ToString();
                            dTransferMain.Rows.Add(drData);
                            filter = filter + gridControl1.GetCellValue(rHandle, "userid").ToString() + ", ";
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates a row with id, name and an unticked flag but does not add it; the caller must
        /// call Rows.Add.
        /// </summary>
        DataRow functiondTableGlobalNewRow(DataTable dTransferMain, string userid, string username)
        {
            DataRow drData = dTransferMain.NewRow();
            drData["userid"] = userid;
            drData["selected"] = false;
            drData["UserName"] = username;
            return drData;
        }

        /// <summary>
        /// Counts the ticked visible data rows, writing each tick back and committing the edit. The
        /// header checkbox is ticked only when that count equals VisibleRowCount and is above zero,
        /// so an empty grid shows an unticked header.
        /// </summary>
        protected void SetViewFlag()
        {
            int count = 0;
            try
            {
                for (int ctr = 0; ctr <= gridControl1.VisibleRowCount - 1; ctr++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(ctr);
                    if (!gridControl1.IsGroupRowHandle((rHandle)))
                    {
                        bool chk = clsCommon.ToBoolean(gridControl1.GetCellValue(rHandle, "selected"));

                        if (chk)
                        {
                            count += 1;
                            gridControl1.SetCellValue(rHandle, "selected", true);
                            gridControl1.View.CommitEditing();
                        }

                    }
                }

                if(count == gridControl1.VisibleRowCount && count!=0)
                SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "SetViewFlag", ex.ToString());
            }

        }

        /// <summary>
        /// Replaces the first column's header template with a check editor in the given state,
        /// wired to Header_Template_MouseDown. The header is rebuilt each time rather than toggled.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, new MouseButtonEventHandler(Header_Template_MouseDown));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "SetViewHeaderChecked", ex.ToString());
            }

        }


        /// <summary>
        /// The editor's state is read before the click changes it. A ticked header clears every
        /// row's tick and the grid selection; an unticked one ticks and selects every row. Focus
        /// then returns to the grid.
        /// </summary>
        void Header_Template_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit checkbox = sender as DevExpress.Xpf.Editors.CheckEdit;
                if (checkbox.IsChecked == true)
                {
                    SetPropertyOfRows(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetPropertyOfRows(true);
                    gridControl1.SelectAll();

                }
                gridControl1.View.CommitEditing();

                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "Header_Template_MouseDown", ex.ToString());

            }
        }


        /// <summary>
        /// Sets the selected cell of every visible data row inside one data update. The finally
        /// block ensures EndDataUpdate runs even when a row fails.
        /// </summary>
        private void SetPropertyOfRows(bool bFlag)
        {

            gridControl1.BeginDataUpdate();
            try
            {
                for (int ctr = 0; ctr <= gridControl1.VisibleRowCount - 1; ctr++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(ctr);
                    if (!gridControl1.IsGroupRowHandle((rHandle)))
                    {
                        gridControl1.SetCellValue(rHandle, "selected", bFlag);
                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "SetPropertyOfRows", ex.ToString());

            }
            finally
            {
                gridControl1.EndDataUpdate();

            }


        }

        /// <summary>
        /// Exchanges the positions of two items in an observable collection. It does nothing when
        /// either item is missing or both resolve to the same index. With duplicates, IndexOf picks
        /// the first match.
        /// </summary>
        public static void Swap<T>(ObservableCollection<T> collection, T obj1, T obj2)
        {
            if (!(collection.Contains(obj1) && collection.Contains(obj2)))
                // If the collection doesn't contain either item
                // we shouldn't do anything
                return;
            List<Int32> indices = new List<Int32> { collection.IndexOf(obj1),
                              collection.IndexOf(obj2) };
            if (indices[0] == indices[1])
                // If the indices are the same,
                // don't bother switching the items
                return;
            // Sort the indices to make the code easier
            indices.Sort();
            // The items are captured before removal. The higher index is removed first so the
            // lower one stays valid. The item taken from the higher index then goes in at the
            // lower index, and the other goes in at the higher one. Example: swapping B and D in
            // [A,B,C,D] gives [A,C] after the removals, then [A,D,C], and finally [A,D,C,B].
            List<T> objects = new List<T> { collection[indices[0]],
                              collection[indices[1]] };
            // Remove the items from the collection first
            collection.RemoveAt(indices[1]);
            collection.RemoveAt(indices[0]);
            collection.Insert(indices[0], objects[1]);
            // Insert the items into the collection in their new, correct
            // positions
            collection.Insert(indices[1], objects[0]);
        }



        #region adding row / updating tag "selected" node

        /// <summary>
        /// for adding selected array value nad index
        /// </summary>
        /// <param name="en">value will be added in that index(en)</param>
        /// <param name="ss">true or false value added index (en)</param>
        private void UpdatingGridHeaderTable(string en, bool ss)
        {
            // Maps an ActualHeader to an arrSelected index. Numbers up to 20 sit at number minus 1
            // in both editions; above 20, the Lite edition subtracts 2 because it has no "21".
            // Example: Lite "22" (Flag) maps to index 20, full "21" (Payment Rule) to index 20,
            // and full "22" to index 21.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite && clsCommon.ToInt(en) >20)
                arrSelected[clsCommon.ToInt(en) - 2] = ss;
            else
                arrSelected[clsCommon.ToInt(en) - 1] = ss;
        }

        #endregion

        /// <summary>
        /// The No column shows the row handle plus one, so handle 0 reads "1". The number follows
        /// the handle, not a stored value.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }





        #region set custom sort to avoid junk 1 and 10 appearing close

        /// <summary>
        /// custom sorting for no issue numbering sequence
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridControl1_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Orders userid by text length first and compares the text only when the lengths
            // match. So "9" sorts before "10", where a plain text compare would put "10" first.
            // This matches numeric order for non-negative ids written without leading zeros.
            if (e.Column.FieldName == "userid")
            {
                e.Handled = true;
                string intA = e.Value1.ToString();
                string intB = e.Value2.ToString();

                if (intA.Length > intB.Length)
                    e.Result = 1;
                else
                    if (intA.Length == intB.Length)
                        e.Result = Comparer.Default.Compare(intA, intB);
                    else
                        e.Result = -1;
            }
        }


        #endregion


        /// <summary>
        /// Acts only when a key is held during the click, as recorded by gridControl1_KeyDown.
        /// Enter toggles the tick of the focused row. Space clears every tick and then ticks
        /// exactly the rows in the grid's selection. SetViewFlag then refreshes the header, and the
        /// finally block closes the data update and commits the edit.
        /// </summary>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();

                if (strKey != "")
                {
                    int nSelCount = gridControl1.View.FocusedRowHandle;
                    int iSelCount = 0;

                    bool iRdWrSelChk = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("selected"));

                    if (strKey == "Return" || strKey == "NumPadEnter")
                    {
                        gridControl1.SetFocusedRowCellValue("selected", !iRdWrSelChk);
                    }
                    else if (strKey == "Space" || strKey == "MouseLeftButtonDown")
                    {
                        for (int ii = 0; ii < gridControl1.VisibleRowCount; ii++)
                        {
                            int rHandle = gridControl1.GetRowHandleByVisibleIndex(ii);
                            if (!gridControl1.IsGroupRowHandle((rHandle)))
                            {

                                gridControl1.SetCellValue(rHandle, "selected", false);
                            }
                        }

                        // Ticks are written through the DataRowView of each selected item, that
                        // is, straight into the bound table.
                        foreach (DataRowView rg in gridControl1.SelectedItems)
                        {
                            rg["selected"] = true;

                            iSelCount += 1;

                        }

                    }
                }
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "View_MouseDown", ex.ToString());

            }
            finally
            {

                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }


        /// <summary>
        /// Clearing the key on release means a plain click with no key held leaves the ticks
        /// unchanged.
        /// </summary>
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            strKey = "";
        }

        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            strKey = e.Key.ToString();

        }

        /// <summary>
        /// Refreshes the header checkbox after a row checkbox is clicked.
        /// </summary>
        private void chkbox_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        /// <summary>
        /// A double-click on an available column marks it as chosen and rebuilds, which appends it
        /// to the end of the chosen list. Double-clicks that miss every item are ignored.
        /// </summary>
        private void listBoxEdit1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            ListBoxEdit item = (ListBoxEdit)sender;
            DependencyObject s = item.InputHitTest(e.GetPosition(item)) as DependencyObject;
            FrameworkElement ss = LayoutHelper.FindParentObject<ListBoxEditItem>(s);

            if (ss == null)
                return;

            if (listBoxEdit1.SelectedItem != null)
            {
                DefaultColumnName myDel = (DefaultColumnName)listBoxEdit1.SelectedItem;

                UpdatingGridHeaderTable(myDel.ActualHeader, true);

            }

            LoadTransferredItem();
        }

        /// <summary>
        /// Removes a chosen column on double-click. The flag is cleared, and the rebuild re-adds
        /// the column from its snapshot while also listing it as available. The Remove afterwards
        /// drops it from the chosen list; it is given the arraySource instance, which is what the
        /// rebuild put in the list.
        /// </summary>
        private void listBoxEdit2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            ListBoxEdit item = (ListBoxEdit)sender;
            DependencyObject s = item.InputHitTest(e.GetPosition(item)) as DependencyObject;
            FrameworkElement ss = LayoutHelper.FindParentObject<ListBoxEditItem>(s);

            if (ss == null)
                return;

            if (listBoxEdit2.SelectedItem != null)
            {
                DefaultColumnName myDel = (DefaultColumnName)listBoxEdit2.SelectedItem;

                UpdatingGridHeaderTable(myDel.ActualHeader, false);

                LoadTransferredItem();

                _collectionSelected.Remove(arraySource.Find(x => x.ActualHeader == myDel.ActualHeader));
            }
        }

        /// <summary>
        /// Same steps as the double-click remove, then highlights the first chosen column when any
        /// remain. Exceptions are swallowed.
        /// </summary>
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {

            try
            {

                if (listBoxEdit2.SelectedItem != null)
                {
                    DefaultColumnName myDel = (DefaultColumnName)listBoxEdit2.SelectedItem;

                    UpdatingGridHeaderTable(myDel.ActualHeader, false);

                    LoadTransferredItem();

                    _collectionSelected.Remove(arraySource.Find(x => x.ActualHeader == myDel.ActualHeader));

                    if (_collectionSelected.Count > 0)
                        listBoxEdit2.SelectedIndex = 0;
                }
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// Adds the highlighted available column. The rebuild appends it last, so selecting index
        /// Count - 1 highlights it. With three columns already chosen, it lands at index 3 and is
        /// scrolled into view.
        /// </summary>
        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxEdit1.SelectedItem != null)
                {
                    DefaultColumnName myDel = (DefaultColumnName)listBoxEdit1.SelectedItem;

                    UpdatingGridHeaderTable(myDel.ActualHeader, true);

                    LoadTransferredItem();

                    if (_collection.Count > 0)
                        listBoxEdit1.SelectedIndex = 0;

                    listBoxEdit2.SelectedIndex = _collectionSelected.Count - 1;

                    listBoxEdit2.ScrollIntoView(listBoxEdit2.SelectedItem);
                }
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// Clears the flag of every chosen column and rebuilds, which makes all of them available.
        /// The rebuild also re-adds them from the snapshot, so the chosen list is cleared
        /// afterwards.
        /// </summary>
        private void btnLeftArrow_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                foreach (DefaultColumnName myDel in _collectionSelected)
                {
                    UpdatingGridHeaderTable(myDel.ActualHeader, false);
                }
                LoadTransferredItem();
                _collectionSelected.Clear();
            }
            catch 
            {
                //do nothing
            }
        }

        /// <summary>
        /// Flags every available column and rebuilds; they are appended after the existing choices
        /// in arraySource order. The loop only reads _collection, which the rebuild refills after
        /// the loop ends.
        /// </summary>
        private void btnRightArrow_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                foreach (DefaultColumnName myDel in _collection)
                {

                    UpdatingGridHeaderTable(myDel.ActualHeader, true);

                }
                LoadTransferredItem();
            }
            catch 
            {
                //do nothing
            }
        }



        /// <summary>
        /// Moves the highlighted chosen column up one place by swapping it with its predecessor.
        /// Nothing happens at the top.
        /// </summary>
        private void btnUpArrow_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxEdit2.SelectedItem != null)
                {
                    ObservableCollection<DefaultColumnName> ItemsSource = (ObservableCollection<DefaultColumnName>)listBoxEdit2.ItemsSource;
                    DefaultColumnName myDel = (DefaultColumnName)listBoxEdit2.SelectedItem;

                    int position = listBoxEdit2.SelectedIndex-1;

                    if (position >= 0)
                    {
                        Swap(ItemsSource, myDel, ItemsSource[position]); 
                        listBoxEdit2.SelectedIndex = position;
                    }
                }
            }
            catch 
            {
                //do nothing
            }
        }

        /// <summary>
        /// Moves the highlighted chosen column down one place through a series of swaps, keeping it
        /// highlighted. position starts two below the selection. The three branches cover a
        /// two-item list, a selection with at least two items below it, and the second-to-last
        /// item. Nothing happens on the last item or in a one-item list.
        /// </summary>
        private void btnDownArrow_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxEdit2.SelectedItem != null)
                {
                    ObservableCollection<DefaultColumnName> ItemsSource = (ObservableCollection<DefaultColumnName>)listBoxEdit2.ItemsSource;
                    DefaultColumnName myDel = (DefaultColumnName)listBoxEdit2.SelectedItem;

                    int position = listBoxEdit2.SelectedIndex + 2;

                    // Two items with the first highlighted: the pair is rebuilt in reverse order.
                    if (ItemsSource.Count == 2 && position == ItemsSource.Count )
                    {
                        DefaultColumnName myDel1 = (DefaultColumnName)listBoxEdit2.SelectedItem;
                        DefaultColumnName myDel2 = ItemsSource[1];
                        ItemsSource.Clear();
                        ItemsSource.Add(myDel2);
                        ItemsSource.Add(myDel1);
                        listBoxEdit2.SelectedIndex = 1;
                    }
                    else if (position < ItemsSource.Count)
                    {
                        // With selection X and Y and Z below it: swapping X and Z gives [Z,Y,X],
                        // swapping X and Y gives [Z,X,Y], and swapping Z and Y gives [Y,X,Z]. X
                        // has moved down one place and Z is back where it was.
                        Swap(ItemsSource, myDel, ItemsSource[position]); 
                        listBoxEdit2.SelectedIndex = position;

                        myDel = (DefaultColumnName)listBoxEdit2.SelectedItem;
                        position = listBoxEdit2.SelectedIndex -1;

                        if (position >= 0)
                        {
                            Swap(ItemsSource, myDel, ItemsSource[position]); 
                            listBoxEdit2.SelectedIndex = position;
                        }



                        Swap(ItemsSource, ItemsSource[position - 1], ItemsSource[position + 1]); 

                        listBoxEdit2.SelectedIndex = position-1;
                        listBoxEdit2.SelectedIndex = position;
                    }
                    else if (position-1 != ItemsSource.Count)
                    {
                        // Reached only for the second-to-last item in a list of three or more.
                        // With W, X, Y as the last three and X highlighted: swapping X and W gives
                        // [X,W,Y], swapping X and Y gives [Y,W,X], and swapping Y and W gives
                        // [W,Y,X], so X ends last.
                        position = listBoxEdit2.SelectedIndex - 1;
                        Swap(ItemsSource, myDel, ItemsSource[position]); 
                        listBoxEdit2.SelectedIndex = position;

                        myDel = (DefaultColumnName)listBoxEdit2.SelectedItem;
                        position = listBoxEdit2.SelectedIndex + 2;

                        if (position >= 0)
                        {
                            Swap(ItemsSource, myDel, ItemsSource[position]); 
                            listBoxEdit2.SelectedIndex = position;
                        }



                        Swap(ItemsSource, ItemsSource[position - 2], ItemsSource[position - 1]); 

                        listBoxEdit2.SelectedIndex = position - 1;
                        listBoxEdit2.SelectedIndex = position;
                    }
                }

               
            }
            catch 
            {
                //do nothing
            }
        }

        #region treeview event

        /// <summary>
        /// for checking first child selected item in department/ group list
        /// </summary>
        private void DepartmentTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The checkbox sits in a StackPanel that is the header of a TreeViewItem, and that
            // item is selected. The box still holds its state from before this click. A ticked box
            // unticks its children and an unticked one ticks them; the parent chain is then
            // updated and the grid is refiltered.
            try
            {

                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    System.Windows.Controls.CheckBox chk = e.Source as System.Windows.Controls.CheckBox;
                    StackPanel stkParent = chk.Parent as StackPanel;
                    TreeViewItem treeViewItem = stkParent.Parent as TreeViewItem;
                    treeViewItem.IsSelected = true;

                    if (chk.IsChecked == true)
                    {
                        Ingress.Modules.TreeViewHelper.SetChildrenChecked(treeViewItem, false);
                        Ingress.Modules.TreeViewHelper.UpdateParentChecked(treeViewItem);
                    }
                    else
                    {
                        Ingress.Modules.TreeViewHelper.SetChildrenChecked(treeViewItem, true);
                        Ingress.Modules.TreeViewHelper.UpdateParentChecked(treeViewItem);
                    }
                    functionFilterGridByTreeView(treeViewItem);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ExportToFile.xaml", "tvDepartment_MouseDown", ex.ToString());
            }
        }


        /// <summary>
        /// for checkbox and image clicking prevent default behaviour
        /// </summary>
        private void DepartmentTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            // A right-click on a node's checkbox, icon or body selects that node. Other sources
            // are ignored, and errors are swallowed.
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    System.Windows.Controls.CheckBox chk = e.Source as System.Windows.Controls.CheckBox;
                    StackPanel stkParent = chk.Parent as StackPanel;
                    TreeViewItem treeViewItem = stkParent.Parent as TreeViewItem;
                    treeViewItem.IsSelected = true;

                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem treeViewItem = e.Source as TreeViewItem;
                    treeViewItem.IsSelected = true;

                }
                else if (e.Source is Image)
                {
                    Image chk = e.Source as Image;
                    StackPanel stkParent = chk.Parent as StackPanel;
                    TreeViewItem treeViewItem = stkParent.Parent as TreeViewItem;
                    treeViewItem.IsSelected = true;
                }
                
            }
            catch
            {
                //won't do anything                              
            }
        }

        /// <summary>
        /// for text changing
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Filtering the tree by the typed text is delegated to SearchTreeView on every
                // change.
                TreeViewHelpers.ControlInvoker.SearchTreeView(DepartmentTreeView, txtSearch.Text);
            }
            catch
            {
                //won't do anything
            }
        }

        #endregion  

    }
}
