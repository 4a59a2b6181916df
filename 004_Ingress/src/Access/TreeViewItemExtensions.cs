using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Access
{
    /// <summary>How ticking an item of a door tree spreads: down to its items and up to the items above it.</summary>
    internal static class TreeViewItemExtensions
    {
        /// <summary>Ticks or clears every box below the item (the item's own box toggles by itself).</summary>
        public static void PopulateCheckedState(TreeViewItem item, bool isChecked)
        {
            clsFuncs.Tree_SelectItems(item, isChecked);
        }

        /// <summary>The item's own tick box.</summary>
        public static CheckBox FindCheckBox(TreeViewItem item)
        {
            return clsFuncs.Tree_GetCheckbox(item);
        }

        /// <summary>Sets the boxes above the item, whose box is about to toggle, by their items.</summary>
        public static void SetParentSelected(TreeViewItem item)
        {
            clsFuncs.Device_ToggleParentCheckBox(item);
        }
    }
}
