/*
 * Lists zones and multicard groups in a grid, choosing which rows to show from the Tag of the tree
 * node currently selected in the main window. Double-clicking a row selects the matching tree node
 * and shows a detail panel for it. LoadUI must run first: it rebuilds the column headers when the
 * language has changed, stores the four detail panels that the double-click handler later shows,
 * and fills the grid. Each node Tag is read as an object array: index 0 is compared with row ids,
 * index 3 holds a node kind, and index 4 holds a zone type. Loading and navigation both read
 * static MainWindow state, and opening a row writes selectedNode and selectedNodeID back.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using System.Configuration;
using DevExpress.Xpf.Docking;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlZoneGroup.xaml
    /// </summary>
    public partial class pnlZoneGroup : UserControl
    {
        /// <summary>
        /// Detail panels handed in by LoadUI. They stay null until LoadUI has run, and
        /// LoadUIPanelDetails calls LoadUI on them without checking.
        /// </summary>
        private zone.pnlZone_MulticardAddCombination multicardCombinationPanel;       
        private zone.pnlZone_MulticardAddUserGroup multicardUserGroupPanel;        
        private pnlZone zonePanel;
        private zone.pnlZone_FirstCardUnlock firstCardUnlockPanel;

        /// <summary>
        /// Language the headers were last built for. It starts empty, so the first LoadUI always
        /// builds the headers.
        /// </summary>
        private String currentLanguageCode;

        public pnlZoneGroup()
        {
            currentLanguageCode = "";
            InitializeComponent();
        }

        protected void PopulateMultilangual()
        {
            try
            {
                rowNum.Header = clsLanguage.GridControl_No;
                // Header text comes from decrypting a stored key and passing the result through
                // the translation lookup. If any step throws, the empty catch leaves whatever
                // headers were already set.
                name.Header = clsFuncs.PopulateMultilangual(SSCipher.Decrypt("KvlA/B6UL1PrV+S/S3afOA=="));
                Dtype.Header = clsFuncs.PopulateMultilangual(SSCipher.Decrypt("s/n8qshzekUa3fkJqfuK4A=="));
            }
            catch
            {
            }
        }

        public void LoadUI(zone.pnlZone_MulticardAddCombination com, zone.pnlZone_MulticardAddUserGroup user, pnlZone zone, zone.pnlZone_FirstCardUnlock firstcard)
        {
            // Headers are rebuilt only when the system language differs from the cached code, so
            // repeated LoadUI calls in the same language skip the lookups.
            if (currentLanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                currentLanguageCode = SystemSettings.LanguageCode;
            }

            // The panels are stored before the grid loads so that a later double-click can switch
            // to them.
            multicardCombinationPanel = com;
            multicardUserGroupPanel = user;
            zonePanel = zone;
            firstCardUnlockPanel = firstcard;
            LoadGridViewZone();
        }

        protected void LoadGridViewZone()
        {
            try
            {
                // When the selected node is itself a multicard group kind, its kind at index 3
                // decides which group table is shown.
                if (IsMulticardSubGroup())
                {
                    string zoneType = ((Object[])MainWindow.selectedNode.Tag)[3].ToString();
                    if (zoneType.Equals("MulticardAddCombination")) //multicard combination group
                    {
                        grdZone.ItemsSource = clsFuncs.GetGridViewZoneMulticardCombinationGroup();
                        grdZone.RefreshData();

                    }
                    else if (zoneType.Equals("MulticardAddUserGroup")) //multicard userzone group
                    {
                        grdZone.ItemsSource = clsFuncs.GetGridViewZoneMulticardUserGroup();
                        grdZone.RefreshData();

                    }
                    else
                    {
                        DataTable dt = clsFuncs.GetAllGridViewZone();
                        clsFuncs.PopulateMultilangual_DataTable(dt, "Name");

                        DataTable tmpUsr = clsFuncs.GetGridViewZoneMulticardUserGroup();
                        DataTable tmpCom = clsFuncs.GetGridViewZoneMulticardCombinationGroup();

                        dt.Merge(tmpUsr);
                        dt.Merge(tmpCom);

                        grdZone.ItemsSource = dt;
                        grdZone.RefreshData();
                    }
                }
                else
                {
                    // Otherwise the zone type at index 4 chooses the rows. "0" lists all zones
                    // plus both group kinds, "AllUserZonAddtnl" lists only the two group kinds,
                    // and any other value is passed to GetGridViewZone as a filter.
                    string zoneType = ((Object[])MainWindow.selectedNode.Tag)[4].ToString();
                    DataTable dt = new DataTable();

                    switch (zoneType)
                    {
                        case "0":
                            dt = clsFuncs.GetAllGridViewZone();
                            // Only the zone rows go through translation. The group tables merged
                            // afterwards keep their Name values as returned. By default, Merge
                            // adds any columns the target lacks, so rows from one source show
                            // empty cells in the other source's extra columns.
                            clsFuncs.PopulateMultilangual_DataTable(dt, "Name");

                            dt.Merge(clsFuncs.GetGridViewZoneMulticardUserGroup());
                            dt.Merge(clsFuncs.GetGridViewZoneMulticardCombinationGroup());
                            break;
                        case "AllUserZonAddtnl":
                            // dt is still the empty new table here, so the first Merge also copies
                            // that table's schema.
                            dt.Merge(clsFuncs.GetGridViewZoneMulticardUserGroup());
                            dt.Merge(clsFuncs.GetGridViewZoneMulticardCombinationGroup());
                            break;
                        default:
                            dt = clsFuncs.GetGridViewZone(zoneType);
                            clsFuncs.PopulateMultilangual_DataTable(dt, "Name");
                            break;
                    }

                    grdZone.ItemsSource = dt;
                    grdZone.RefreshData();
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the grid keeps its previous ItemsSource.
                clsFuncs.WriteErrorLog("pnlZoneGroup", "LoadGridViewZone", "Operator", ex.Message);
            }
        }

        /// <summary>
        /// Returns true when the selected node's kind at index 3 is one of the two multicard group
        /// kinds. Both callers run it inside try blocks, so a missing node or a short Tag array
        /// ends up in their catch.
        /// </summary>
        protected Boolean IsMulticardSubGroup()
        {
            string zoneType = ((Object[])MainWindow.selectedNode.Tag)[3].ToString();
            if (zoneType.Equals("MulticardAddCombination") || zoneType.Equals("MulticardAddUserGroup"))
            {
                return true;
            }
            return false;
        }

        private void grdZone_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            // The double-click is ignored whenever IsServerConfigurationChange returns true.
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {

                // Clicks outside any row give InvalidRowHandle, and group rows are skipped, so
                // only data rows navigate.
                int row = grdZone.View.GetRowHandleByMouseEventArgs(e);

                if (row != GridControl.InvalidRowHandle)
                {
                    if (grdZone.IsGroupRowHandle(row))
                        return;
                    else
                    {
                        // The type and rowid columns drive navigation. A null cell throws on
                        // ToString and is logged by the catch below.
                        String r_type = grdZone.GetCellValue(row, "type").ToString();
                        String r_id = grdZone.GetCellValue(row, "rowid").ToString();

                        // For group rows: if the current node is already a group kind node, its
                        // own children are searched. Otherwise the group is looked up under the
                        // AllUserZonAddtnl node in the second root item.
                        if (r_type == "pnlZone_MulticardAddCombination" || r_type == "pnlZone_MulticardAddUserGroup")
                        {
                            if (IsMulticardSubGroup()) //if it is subgroup
                            {
                                SearchSelectedRowTreeNode_MulticardByMySelctedItem(r_id, r_type);
                            }
                            else
                            {
                                SearchSelectedRowTreeNode_Multicard(r_id, r_type);
                            }

                        }
                        else
                        {
                            // For zone rows: if the list came from the AllUserZonAddtnl node, the
                            // whole second root is searched two levels deep. Otherwise only the
                            // children of the selected node are searched.
                            if (((Object[])MainWindow.selectedNode.Tag)[4].ToString() == "AllUserZonAddtnl")
                            {
                                SearchWholeTreeNode((TreeViewItem)MainWindow.tvMain.Items[1], r_id);
                            }
                            else
                            {
                                SearchSelectedRowTreeNode(MainWindow.selectedNode, r_id);
                            }
                        }

                        // The detail panel is shown even when no tree node matched. In that case
                        // selectedNode still points at the previously selected node.
                        LoadUIPanelDetails(r_type);

                    }
                }
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlZoneGroup", "grdZone_MouseDoubleClick", "Sam ", ex.Message);
            }

        }

        /// <summary>
        /// Maps a row type to its panel and reloads that panel before making it the detail content.
        /// Any type not listed falls through to the zone panel.
        /// </summary>
        protected void LoadUIPanelDetails(String type)
        {
            if (type == "pnlZone_MulticardAddCombination")
            {
                multicardCombinationPanel.LoadUI();
                MainWindow.pnlDetails.Content = multicardCombinationPanel;
            }
            else if (type == "pnlZone_MulticardAddUserGroup")
            {
                multicardUserGroupPanel.LoadUI();
                MainWindow.pnlDetails.Content = multicardUserGroupPanel;
            }
            else if (type == "pnlZone_FirstCardUnlock")
            {
                firstCardUnlockPanel.LoadUI();
                MainWindow.pnlDetails.Content = firstCardUnlockPanel;
            }
            else
            {
                zonePanel.LoadUI();
                MainWindow.pnlDetails.Content = zonePanel;
            }
        }

        /// <summary>
        /// Scans only the direct children of the first root item for a node whose index 4 equals
        /// zoneType. Returns null when nothing matches or when any Tag access throws.
        /// </summary>
        protected TreeViewItem GetSelectedNodeByZoneType(string zoneType)
        {
            try
            {
                TreeViewItem _tvWholeTree = (TreeViewItem)MainWindow.tvMain.Items[0];
                foreach (TreeViewItem tn in _tvWholeTree.Items)
                {
                    if (((Object[])tn.Tag)[4].ToString() == zoneType)
                    {
                        return tn;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Looks two levels below tn for the first node of kind "pnlZone" whose id matches. It
        /// expands both ancestors, then selects the node and scrolls it into view. selectedNodeID
        /// comes from clsCommon.ToInt on the id string.
        /// </summary>
        protected void SearchWholeTreeNode(TreeViewItem tn, String idZone)
        {
            foreach (TreeViewItem tn1 in tn.Items)
            {
                foreach (TreeViewItem tn2 in tn1.Items)
                {
                    if (((Object[])tn2.Tag)[3].ToString().Equals("pnlZone"))
                    {
                        if (((Object[])tn2.Tag)[0].ToString().Equals(idZone))
                        {
                            MainWindow.selectedNode = tn2;
                            MainWindow.selectedNodeID = clsCommon.ToInt(idZone);
                            tn.IsExpanded = true;
                            tn1.IsExpanded = true;
                            tn2.IsSelected = true;
                            tn2.BringIntoView();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the grid's row type into the tree's kind string by dropping the "pnlZone_" prefix.
        /// For example, "pnlZone_MulticardAddUserGroup" becomes "MulticardAddUserGroup". Any other
        /// type leaves tmptype empty.
        /// </summary>
        protected void SearchSelectedRowTreeNode_Multicard(string idGroup, string type)
        {
            string tmptype = "";
            if (type == "pnlZone_MulticardAddCombination")
            {
                tmptype = "MulticardAddCombination";
            }
            else if (type == "pnlZone_MulticardAddUserGroup")
            {
                tmptype = "MulticardAddUserGroup";
            }

            TreeViewItem tnAll = (TreeViewItem)MainWindow.tvMain.Items[1];
            // Starts as an empty item, so if no child of the second root carries
            // "AllUserZonAddtnl", the loop below finds no children and nothing is selected.
            TreeViewItem tnUZAll = new TreeViewItem();

            foreach (TreeViewItem tn1 in tnAll.Items)
            {
                if (((Object[])tn1.Tag)[4].ToString().Equals("AllUserZonAddtnl"))
                {
                    tnUZAll = tn1;
                    break;
                }
            }

            // Walks the kind nodes under the AllUserZonAddtnl node, then their children, matching
            // the group id. It expands each ancestor before scrolling the found node into view.
            foreach (TreeViewItem tn in tnUZAll.Items)
            {
                if (((Object[])tn.Tag)[3].ToString().Equals(tmptype))
                {
                    foreach (TreeViewItem tn1 in tn.Items)
                    {
                        if (((Object[])tn1.Tag)[0].ToString().Equals(idGroup))
                        {
                            MainWindow.selectedNode = tn1;
                            MainWindow.selectedNodeID = clsCommon.ToInt(idGroup);
                            tn1.IsSelected = true;
                            tnAll.IsExpanded = true;
                            tnUZAll.IsExpanded = true;
                            tn.IsExpanded = true;
                            tn1.BringIntoView();
                            return;
                        }
                    }
                }
            }
        }

        protected void SearchSelectedRowTreeNode_MulticardByMySelctedItem(string idGroup, string type)
        {
            // Matches ids only among the direct children of the currently selected group kind
            // node. No expansion is needed because that node is already the open selection.
            foreach (TreeViewItem tn in MainWindow.selectedNode.Items)
            {
                if (((Object[])tn.Tag)[0].ToString().Equals(idGroup))
                {
                    MainWindow.selectedNode = tn;
                    MainWindow.selectedNodeID = clsCommon.ToInt(idGroup);
                    tn.IsSelected = true;
                    tn.BringIntoView();
                    return;
                }
            }
        }


        /// <summary>
        /// Searches only the direct children of tn, and only nodes of kind "pnlZone", for the first
        /// id match.
        /// </summary>
        protected void SearchSelectedRowTreeNode(TreeViewItem tn, String idZone)
        {

            foreach (TreeViewItem tn1 in tn.Items)
            {

                if (((Object[])tn1.Tag)[3].ToString().Equals("pnlZone"))
                {
                    if (((Object[])tn1.Tag)[0].ToString().Equals(idZone))
                    {
                        MainWindow.selectedNode = tn1;
                        MainWindow.selectedNodeID = clsCommon.ToInt(idZone);
                        tn1.IsSelected = true;
                        tn1.BringIntoView();
                        return;
                    }
                }

            }
        }

        /// <summary>
        /// The column with an empty field name acts as the row-number column. A row handle of 0
        /// displays "1", handle 1 displays "2", and so on.
        /// </summary>
        private void grdZone_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                //Setting NO Column Value
                if (e.Column.FieldName == "") e.DisplayText = (e.RowHandle + 1).ToString();
            }
            catch
            {
            }
        }

    }
}
