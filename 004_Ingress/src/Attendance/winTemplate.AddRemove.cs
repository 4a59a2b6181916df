/*
 * Adds and removes nodes in the template tree of the attendance template window, keeping each
 * change in step with a database record. Adding looks at the kind of the selected group node and
 * inserts a new record through the matching Insert method. Only when that returns a non-zero id
 * does it build a child node, attach it, and make it the current node. Removing first deletes the
 * record through the data layer, then detaches the node and selects its parent. Both paths share
 * mySelectedItem and its Tag array, keep the parent's child count in Tag[4] and its header in
 * step, and do not open a confirmation dialog.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DXWindow
    {
        #region -- Add --
        /// <summary>
        /// Creates a new child under the selected group node. The group's kind, read from Tag[3],
        /// picks the insert call, the Tag kind and the context menu for the child. Tag is an
        /// Object[] whose slots are read as id [0], name [1], an unused string [2] and kind [3];
        /// group nodes also keep a child count in [4]. Before the switch, the selected node gets
        /// the "MultilangNode" item container style, even when the kind matches no case or the
        /// insert fails.
        /// </summary>
        private void TemplateItemAdd()
        {
            // Adding is ignored while a rename is in progress, so a node in edit mode is not
            // replaced as the current node.
            if (isRenaming) return;

            // name and newID are overwritten in each matched case; with no match they keep these
            // values and nothing is inserted.
            String name = string.Empty;
            Int64 newID = 0;

            //Multilangual
            mySelectedItem.ItemContainerStyle = FindResource("MultilangNode") as Style;

            //bind to proper context menu
            switch (((Object[])(mySelectedItem.Tag))[3].ToString())
            {
                // Every case follows the same steps: build a name, insert a record, and continue
                // only if the returned id is non-zero. It then adds the child, updates the
                // parent's count and header, and moves the selection to the child.
                case "Details":
                    // The default description XML goes through PopulateMultilangual, and that
                    // result is passed again together with the selected node. The final string is
                    // both stored in the record and shown as the node's header.
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Detail</Description></Multilang>"), mySelectedItem);
                    // A return of 0 is read as a failed insert: the tree, the counts and the
                    // selection stay as they were.
                    newID = this.InsertNewDetails(name);
                    if (newID != 0)
                    {
                        // The new node is created with empty secondary text and both flags false.
                        // Its Tag uses the four-slot layout: id, name, an empty string, and kind
                        // "Detail". That kind is what TemplateItemRemove later passes to the data
                        // layer.
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Detail" };
                        // Children of "Details" get cmnuTemplate. Children of "Summaries" get
                        // cmnuTimeCalculation. Every other case gets cmnuPayroll.
                        tbNewTabItem.ContextMenu = cmnuTemplate;

                        // The parent is expanded so the new child is visible before it is
                        // selected.
                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        // The header is redrawn from the old count plus one, using the label in
                        // Header[1], and then Tag[4] is stored with the same value. Example: a
                        // parent holding 3 gets a header showing 4, and Tag[4] becomes 4.
                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        // From here on the new child is the current node. iSelectedTemplateID holds its id
                        // narrowed to Int32, and Convert.ToInt32 throws OverflowException if the
                        // Int64 id exceeds Int32.MaxValue.
                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        // The follow-up calls run only when the node has a parent. They select it
                        // and then refresh the node state, the detail panel and the node bar, in
                        // that order. All of them read the mySelectedItem and iSelectedTemplateID
                        // that were just set.
                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }

                    break;
                // Same flow as "Details", but the record is created by InsertNewSummary with a
                // "New Summary" description.
                case "Summaries":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Summary</Description></Multilang>"), mySelectedItem);
                    // A summary id of 0 leaves the "Summaries" node unchanged.
                    newID = this.InsertNewSummary(name);
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        // Summary children reuse the "Detail" kind in Tag[3], the same kind as
                        // "Details" children.
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Detail" };
                        tbNewTabItem.ContextMenu = cmnuTimeCalculation;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        // Same count update as above; the "Summaries" parent must also carry a
                        // count in Tag[4].
                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }

                    break;
                // This case and those below use the "New Data Processing" description, give the
                // child the kind "Item" and attach cmnuPayroll. They differ only in the insert
                // call.
                case "Payrolls":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    // "Payrolls" calls InsertNewPayroll with the name alone.
                    newID = this.InsertNewPayroll(name);
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        // The parent's Tag[4] and header grow by one, as in the cases above.
                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }

                    break;
                // "MonthlyProcess" calls InsertNewPayroll with an empty string as the second
                // argument.
                case "MonthlyProcess":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    // The same call with "" is made for "BreakCheckin" and "ContinuousRossa".
                    newID = this.InsertNewPayroll(name, "");
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }
                    break;
                // "DailyProcess" passes its own case label as the second argument to
                // InsertNewPayroll.
                case "DailyProcess":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    // The label passed is the literal "DailyProcess", the same text as the group
                    // kind.
                    newID = this.InsertNewPayroll(name, "DailyProcess");
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }
                    break;
                // "WeekNight" also passes its own label to InsertNewPayroll.
                case "WeekNight":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    newID = this.InsertNewPayroll(name, "WeekNight");
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }
                    break;
                // "WeekHoliday" is the only case that calls InsertNewPayrollMillion rather than
                // passing a label.
                case "WeekHoliday":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    // Like the other cases, a zero id from InsertNewPayrollMillion means nothing
                    // is added.
                    newID = this.InsertNewPayrollMillion(name);
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }
                    break;
                // "WeekOT" passes its own label to InsertNewPayroll.
                case "WeekOT":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    newID = this.InsertNewPayroll(name, "WeekOT");
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }
                    break;
                // "MonthlyProcessUSA" uses the separate InsertNewPayrollUSA call, with the name
                // only.
                case "MonthlyProcessUSA":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    newID = this.InsertNewPayrollUSA(name);
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }

                    break;
                // "BreakCheckin" inserts exactly as "MonthlyProcess" does, with an empty second
                // argument.
                case "BreakCheckin":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    newID = this.InsertNewPayroll(name, "");
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }
                        break;
                // "ContinuousRossa" also inserts with an empty second argument. Its child
                // therefore looks the same in the tree as a "BreakCheckin" or "MonthlyProcess"
                // child.
                case "ContinuousRossa":
                    name = clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.PopulateMultilangual("<Multilang><Description>New Data Processing</Description></Multilang>"), mySelectedItem);
                    newID = this.InsertNewPayroll(name, "");
                    if (newID != 0)
                    {
                        TreeViewItem tbNewTabItem = clsFuncs.CreateItem(name, string.Empty, false, false);
                        tbNewTabItem.Tag = new Object[] { newID, name, "", "Item" };
                        tbNewTabItem.ContextMenu = cmnuPayroll;

                        mySelectedItem.Items.Add(tbNewTabItem);
                        mySelectedItem.IsExpanded = true;

                        clsFuncs.SetHeaderText(mySelectedItem, clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1, ((Object[])mySelectedItem.Header)[1].ToString());
                        ((Object[])mySelectedItem.Tag)[4] = clsCommon.ToInt(((Object[])mySelectedItem.Tag)[4]) + 1;

                        mySelectedItem = tbNewTabItem;
                        iSelectedTemplateID = System.Convert.ToInt32(newID);

                        if (tbNewTabItem != null && tbNewTabItem.Parent != null)
                        {
                            mySelectedItem.IsSelected = true;
                            NodeSelect(true);
                            CallTemplateDetailPanel();
                            ShowTreeNodeBarItem();
                        }
                    }
                    break;
                // Group kinds with no case here, including leaf kinds such as "Detail" and "Item",
                // add nothing. They do keep the style applied before the switch.
                default:
                    break;
            }
        }
        #endregion
        #region -- Update --
        /// <summary>
        /// Deletes the selected node's record and removes the node from the tree. The record id
        /// from Tag[0] and the kind from Tag[3] are passed, so the data layer can tell which table
        /// or record type is meant.
        /// </summary>
        private void TemplateItemRemove()
        {
            String msgBoxIDSelect = string.Empty;
            String msgBoxIDConfirm = string.Empty;
            String recIDs = string.Empty;
            Boolean outdata = false;

            // The Boolean result only decides whether a log entry is written. The tree is updated
            // below whether or not the delete succeeded.
            outdata = AppLib.Data.Function.ExportAttn_PayrollTemplate_Remove(((Object[])mySelectedItem.Tag)[0].ToString(), ((Object[])mySelectedItem.Tag)[3].ToString());

            //Logs
            if (outdata)
            {
                // The log record reference joins the node's id and name with "~".
                recIDs = ((Object[])mySelectedItem.Tag)[0].ToString() + "~" + ((Object[])mySelectedItem.Tag)[1].ToString() + ")";
                // The entry is logged under the "rbLogDeleted" action and the "rbTemplate" area,
                // with the node name as its description.
                AppLib.lib.clsFuncs.WriteClientAttendanceLog(msgBoxIDConfirm, recIDs, "rbLogDeleted", "rbTemplate", ((Object[])mySelectedItem.Tag)[1].ToString(), "");
            }

            // The parent is captured before removal because Parent is cleared once the node leaves
            // its Items collection.
            TreeViewItem newSelected = mySelectedItem.Parent as TreeViewItem;
            newSelected.Items.Remove(mySelectedItem);

            // Mirror of the add step: the header shows the old count minus one, then Tag[4] stores
            // it. Example: 4 becomes 3.
            clsFuncs.SetHeaderText(newSelected, clsCommon.ToInt(((Object[])newSelected.Tag)[4]) - 1, ((Object[])newSelected.Header)[1].ToString());
            ((Object[])newSelected.Tag)[4] = clsCommon.ToInt(((Object[])newSelected.Tag)[4]) - 1;

            // The parent becomes the selected node. mySelectedItem is not reassigned here, so it
            // still refers to the removed node until selection handling changes it.
            newSelected.IsSelected = true;
        }
        #endregion
    }
}
