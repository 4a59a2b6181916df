using System.Windows;
using System.Windows.Controls;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Shows a group item's number of children in its count text (LblDepartmentCount of an
        /// item made by CreateTreeViewItem). With any mode but "WithoutChild" a group that has
        /// children gets an empty child, so that it shows its expander before they are added.
        /// </summary>
        public static void AddEmptyTreeviewItem(TreeViewItem item, int iCount, string sMode)
        {
            if (item == null)
                return;
            if (item.Header is StackPanel panel && LogicalTreeHelper.FindLogicalNode(panel, "LblDepartmentCount") is TextBlock count)
                count.Text = " (" + iCount + ")";
            if (sMode != "WithoutChild" && iCount > 0 && item.Items.Count == 0)
                item.Items.Add(new TreeViewItem());
        }
    
        /// <summary>
        /// The text for a new child of a group item: the text itself, or "text (2)", "text (3)" ...
        /// when a child (its Tag[1], or its header) already has it.
        /// </summary>
        public static string PopulateMultilangual(string sText, object parent)
        {
            // object, not TreeViewItem: a WPF type in this overload's signature stops Mono from
            // binding the other PopulateMultilangual overloads, which 005 calls without WPF.
            System.Collections.Generic.HashSet<string> names = new System.Collections.Generic.HashSet<string>();
            if (parent is ItemsControl items)
                foreach (object child in items.Items)
                    if (child is TreeViewItem item)
                        names.Add(item.Tag is object[] tag && tag.Length > 1 ? tag[1]?.ToString() : item.Header?.ToString());
            string sName = sText;
            for (int i = 2; names.Contains(sName); i++)
                sName = sText + " (" + i + ")";
            return sName;
        }
    
        /// <summary>Makes two editors take a time of day (HH:mm), from 00:00 to 23:59.</summary>
        public static void SetTimeEditProperties(DevExpress.Xpf.Editors.TextEdit txtStart, DevExpress.Xpf.Editors.TextEdit txtEnd)
        {
            foreach (DevExpress.Xpf.Editors.TextEdit txt in new[] { txtStart, txtEnd })
            {
                txt.MaskType = DevExpress.Xpf.Editors.MaskType.DateTime;
                txt.Mask = "HH:mm";
                txt.MaskUseAsDisplayFormat = true;
            }
            txtStart.EditValue = "00:00";
            txtEnd.EditValue = "23:59";
        }
    }
}
