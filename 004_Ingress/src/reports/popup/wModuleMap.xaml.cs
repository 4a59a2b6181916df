/*
 * Shows a modal module picker: a tree with one checkable root and a checkable child per module,
 * pre-checked from the constructor arguments. Ticking a checkbox re-selects its tree item so the
 * tree's Selected handler runs. That handler either pushes the root's state down to all children
 * or sets the root checked only when every child is checked. On OK the tree is read back into
 * lSelectedTreeView and bAllSelected and the dialog closes with DialogResult true, while Cancel
 * closes with false.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.reports.popup {
    /// <summary>
    /// Interaction logic for wModuleMap.xaml
    /// </summary>
    public partial class wModuleMap : DXWindow {

        /// <summary>
        /// Module names in, and results out after OK: either the single entry "All" or the English
        /// names of the checked modules.
        /// </summary>
        public List<string> lSelectedTreeView;
        /// <summary>
        /// When true on entry, every box starts checked and lSelectedTreeView is ignored; after OK
        /// it mirrors the root checkbox.
        /// </summary>
        public bool bAllSelected;

        public wModuleMap(bool bSelected, List<string> lSelected) {
            lSelectedTreeView = new List<string>();
            bAllSelected = false;
            bAllSelected = bSelected;
            // The caller's list object is kept, not copied, so GetSelectedTreeView clears and
            // refills the very list the caller passed in.
            lSelectedTreeView = lSelected;
            // InitializeComponent must run before the next two calls, because they use the buttons
            // and tree created from the XAML.
            InitializeComponent();
            PopulateMultilangual();
            GenerateTreeView();
            this.InvalidateVisual();
        }

        protected void PopulateMultilangual() {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Module Map");
            this.btnOK.Content = AppLib.lib.clsLanguage.Label_OK;
            this.btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
        }

        protected void GenerateTreeView() {
            try {
                // After clearing, the root added below is the only top-level item, which later
                // methods read as Items[0].
                treeViewModule.Items.Clear();
                TreeViewItem itemModule = new TreeViewItem();
                itemModule.Header = clsTreeViewCheckBox.ChkBox_CreateTreeView(AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "Module Map"), chk_Click);
                itemModule.Tag = new object[] { "0", "Module Map" };
                itemModule.IsExpanded = true;

                bool bEmployee = false;
                bool bAttendance = false;
                bool bPayroll = false;
                bool bLeave = false;
                bool bOT = false;
                bool bIndividualAccess = false;
                bool bCardStockMgmt = false;

                if (bAllSelected) {
                    clsTreeViewCheckBox.ChkBox_SetBoxSelected(itemModule, true);
                    bIndividualAccess = bCardStockMgmt = bOT = bLeave = bPayroll = bAttendance = bEmployee = true;
                } else {
                    clsTreeViewCheckBox.ChkBox_SetBoxSelected(itemModule, false);

                    // Matching is exact and case-sensitive on English names; unknown or repeated
                    // entries change nothing.
                    foreach (string sSelected in lSelectedTreeView) {
                        if (sSelected.Equals("Employee")) bEmployee = true;
                        if (sSelected.Equals("Attendance")) bAttendance = true;
                        if (sSelected.Equals("Payroll")) bPayroll = true;
                        if (sSelected.Equals("Leave")) bLeave = true;
                        if (sSelected.Equals("Overtime")) bOT = true;
                        if (sSelected.Equals("Individual Access")) bIndividualAccess = true;
                        if (sSelected.Equals("Card Stock Management")) bCardStockMgmt = true;
                    }
                }

                // Each child's index is stored in its Tag and mapped back to an English name in
                // GetSelectedTreeView, so these numbers must match that switch; for example Leave
                // uses 4 and is read back as "Leave". Six children are created, which is the count
                // treeViewModule_Selected compares against.
                CreateTreeItem(itemModule, 1, AppLib.lib.clsFuncs.PopulateMultilangual("Employee"), bEmployee);
                CreateTreeItem(itemModule, 2, AppLib.lib.clsFuncs.PopulateMultilangual("Attendance"), bAttendance);
                CreateTreeItem(itemModule, 4, AppLib.lib.clsFuncs.PopulateMultilangual("Leave"), bLeave);
                CreateTreeItem(itemModule, 5, AppLib.lib.clsFuncs.PopulateMultilangual("Overtime"), bOT);
                CreateTreeItem(itemModule, 6, AppLib.lib.clsFuncs.PopulateMultilangual("Individual Access"), bIndividualAccess);
                CreateTreeItem(itemModule, 7, AppLib.lib.clsFuncs.PopulateMultilangual("Card Stock Management"), bCardStockMgmt);
                itemModule.IsExpanded = true;
                this.treeViewModule.Items.Add(itemModule);
            } catch (Exception ex) {
                // On failure the error is logged and the tree stays empty, since the root is only
                // added on the last step.
                AppLib.lib.clsFuncs.WriteErrorLog("MapWin.GenerateTreeView()", AppLib.lib.clsLanguage.WriteErrorLog_MessageError, "0888", ex.ToString());
            }
        }

        private void CreateTreeItem(TreeViewItem _ParentNode, int _Index, string _Name, bool _Checked) {
            TreeViewItem _tv = new TreeViewItem();
            _tv.Header = clsTreeViewCheckBox.ChkBox_CreateTreeView(_Name, chk_Click);
            // Tag holds the index as a string and the translated display name; only the index is
            // read back later.
            _tv.Tag = new object[] { _Index.ToString(), _Name };
            clsTreeViewCheckBox.ChkBox_SetBoxSelected(_tv, _Checked);
            _ParentNode.Items.Add(_tv);
        }

        protected void chk_Click(object sender, RoutedEventArgs e) {
            try {
                this.Cursor = Cursors.Wait;
                TreeViewItem ClickedItem = clsTreeViewCheckBox.ChkBox_GetClickedHeader(sender as DependencyObject);
                if (ClickedItem != null) {
                    ClickedItem.Focus();
                    // Setting IsSelected off and then on makes WPF raise Selected even when the
                    // item was already selected, so every checkbox click reaches
                    // treeViewModule_Selected.
                    ClickedItem.IsSelected = false;
                    ClickedItem.IsSelected = true;
                    // Marking the event handled stops the click from being processed further up
                    // the tree.
                    e.Handled = true;
                }
                this.Cursor = Cursors.Arrow;
            } catch { }
        }

        private void btnCancel_Click(object sender, EventArgs e) {

            // Cancel leaves lSelectedTreeView and bAllSelected exactly as they were on entry.
            this.DialogResult = false;
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e) {
            GetSelectedTreeView();
        }

        private void treeViewModule_Selected(object sender, RoutedEventArgs e) {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try {
                TreeViewItem tvi = new TreeViewItem();

                // OriginalSource is the item re-selected in chk_Click; its checkbox already shows
                // the new state.
                tvi = e.OriginalSource as TreeViewItem;
                bool _Boxchecked = clsTreeViewCheckBox.ChkBox_GetSelected(tvi);

                // The root is tagged "0": its state is copied to every child, so ticking it checks
                // all modules and unticking it clears them all.
                if ((tvi.Tag as object[])[0].ToString() == "0") {
                    foreach (TreeViewItem item in tvi.Items) {
                        clsTreeViewCheckBox.ChkBox_SetBoxSelected(item, _Boxchecked);
                    }
                } else {
                    TreeViewItem parent_Item = treeViewModule.Items[0] as TreeViewItem;

                    // A child change recomputes the root, which is checked only when all six
                    // children are; for example, five checked leaves the root unchecked.
                    if (CountTreeItem2Checked() == 6) {
                        // select all header button
                        clsTreeViewCheckBox.ChkBox_SetBoxSelected(parent_Item, true);
                    } else {
                        clsTreeViewCheckBox.ChkBox_SetBoxSelected(parent_Item, false);
                    }

                }
            } catch { }
            this.Cursor = Cursors.Arrow;
        }

        protected int CountTreeItem2Checked() {
            int nCount = 0;

            // The single root item's children are counted; a root with no children gives 0.
            TreeViewItem item = treeViewModule.Items[0] as TreeViewItem;

            foreach (TreeViewItem item1 in item.Items) {
                if (clsTreeViewCheckBox.ChkBox_GetSelected(item1)) nCount++;
            }
            return nCount;
        }

        protected void GetSelectedTreeView() {
            try {
                TreeViewItem item = treeViewModule.Items[0] as TreeViewItem;
                // A checked root takes precedence: the list becomes just "All" and the individual
                // children are not read.
                if (clsTreeViewCheckBox.ChkBox_GetSelected(item)) {
                    lSelectedTreeView.Clear();
                    lSelectedTreeView.Add("All");
                    bAllSelected = true;
                } else {
                    lSelectedTreeView.Clear();
                    bAllSelected = false;
                    foreach (TreeViewItem item1 in item.Items) {
                        if (clsTreeViewCheckBox.ChkBox_GetSelected(item1)) {
                            // The index comes from the Tag set in CreateTreeItem; an index with no
                            // case below adds nothing.
                            int nPos = AppLib.lib.clsCommon.ToInt((item1.Tag as object[])[0].ToString());
                            switch (nPos) {
                                case 1:
                                    lSelectedTreeView.Add("Employee");
                                    break;
                                case 2:
                                    lSelectedTreeView.Add("Attendance");
                                    break;
                                case 3:
                                    lSelectedTreeView.Add("Payroll");
                                    break;
                                case 4:
                                    lSelectedTreeView.Add("Leave");
                                    break;
                                case 5:
                                    lSelectedTreeView.Add("Overtime");
                                    break;
                                case 6:
                                    lSelectedTreeView.Add("Individual Access");
                                    break;
                                case 7:
                                    lSelectedTreeView.Add("Card Stock Management");
                                    break;
                            }
                        }
                    }
                }

                // This is reached only if reading the tree succeeded; an exception leaves the
                // window open, with the list already cleared or partly filled.
                this.DialogResult = true;
                this.Close();
            } catch { }
        }

    }
}
