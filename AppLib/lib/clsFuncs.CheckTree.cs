using System.Windows;
using System.Windows.Controls;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The check box trees: each item's header is a StackPanel holding a CheckBox and the item's
        // text. The screens call these from the check box's preview mouse event, before the box
        // toggles, so an item's own box is left to the click and only the items around it change.

        /// <summary>A tree item whose header is a check box and the text; expanded, checked as asked. The theme is the caller's (the check box takes the window's).</summary>
        public static TreeViewItem Controller_CreateTreeViewItem(string sText, object objTheme, bool isExpanded, bool isChecked)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new CheckBox { IsChecked = isChecked, VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(new TextBlock { Text = sText, Margin = new Thickness(4, 0, 0, 0) });
            return new TreeViewItem { Header = panel, IsExpanded = isExpanded };
        }

        /// <summary>The check box of a tree item's header; null when it has none.</summary>
        public static CheckBox Tree_GetCheckbox(TreeViewItem item)
        {
            if (item?.Header is CheckBox chk)
                return chk;
            if (item?.Header is Panel panel)
            {
                foreach (UIElement child in panel.Children)
                {
                    if (child is CheckBox found)
                        return found;
                }
            }
            return null;
        }

        /// <summary>Checks or clears the boxes of every item below the item.</summary>
        public static void Tree_SelectItems(TreeViewItem item, bool isChecked)
        {
            Device_SetChildCheckBox(item, isChecked);
        }

        /// <summary>Checks or clears the boxes of every item below the item.</summary>
        public static void Device_SetChildCheckBox(TreeViewItem item, bool isChecked)
        {
            if (item == null)
                return;
            foreach (object objChild in item.Items)
            {
                TreeViewItem child = objChild as TreeViewItem;
                CheckBox chk = Tree_GetCheckbox(child);
                if (chk != null)
                    chk.IsChecked = isChecked;
                Device_SetChildCheckBox(child, isChecked);
            }
        }

        /// <summary>
        /// Sets the boxes of the items above an item whose box is about to take the given state:
        /// checked when all their items are, cleared when none are, else neither (three-state).
        /// </summary>
        private static void SetParentBoxes(TreeViewItem item, bool isChecked)
        {
            TreeViewItem current = item;
            bool? state = isChecked;
            TreeViewItem parent = ItemsControl.ItemsControlFromItemContainer(current) as TreeViewItem;
            while (parent != null)
            {
                int iChecked = 0, iCount = 0;
                bool isMixed = false;
                foreach (object objChild in parent.Items)
                {
                    TreeViewItem child = objChild as TreeViewItem;
                    CheckBox chk = Tree_GetCheckbox(child);
                    if (chk == null)
                        continue;
                    bool? childState = child == current ? state : chk.IsChecked;
                    iCount++;
                    if (childState == true) iChecked++;
                    else if (childState == null) isMixed = true;
                }
                state = isMixed || (iChecked > 0 && iChecked < iCount) ? (bool?)null : iChecked > 0;
                CheckBox parentChk = Tree_GetCheckbox(parent);
                if (parentChk != null)
                {
                    parentChk.IsThreeState = state == null || parentChk.IsThreeState;
                    parentChk.IsChecked = state;
                }
                current = parent;
                parent = ItemsControl.ItemsControlFromItemContainer(current) as TreeViewItem;
            }
        }

        /// <summary>Sets the boxes of the items above an item whose box is about to toggle: checked, cleared or neither by their items.</summary>
        public static void Device_ToggleParentCheckBox(TreeViewItem item)
        {
            CheckBox chk = Tree_GetCheckbox(item);
            SetParentBoxes(item, chk == null || chk.IsChecked != true);
        }

        /// <summary>Expands the tree item and every item below it.</summary>
        public static void Device_ExpandTreeView(TreeViewItem item)
        {
            if (item == null)
                return;
            item.IsExpanded = true;
            foreach (object objChild in item.Items)
                Device_ExpandTreeView(objChild as TreeViewItem);
        }

        /// <summary>A tree item (no check box) that shows an image (a pack path) before the text.</summary>
        public static TreeViewItem InsertTreeViewItemOnly(string sText, string sImagePath, bool isExpanded)
        {
            return clsCommon.CreateMenuItem(sText, sImagePath ?? string.Empty, isExpanded, false);
        }
    }
}
