using System.Windows.Controls;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The department tree of the setup wizard: each item's Tag holds { ID, name, ... }; items
        // added in the wizard and not stored yet have IDs below 1.

        /// <summary>Whether an item other than the given one directly under the parent has the name.</summary>
        private static bool IsNameUnderItem(ItemsControl parent, TreeViewItem except, string sName)
        {
            if (parent == null)
                return false;
            foreach (object objChild in parent.Items)
            {
                if (objChild is TreeViewItem child && child != except && child.Tag is object[] arrTag && arrTag.Length > 1 &&
                    string.Equals(System.Convert.ToString(arrTag[1]).Trim(), sName, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>The name for a new department under the item: the given one, numbered ("Name (2)") when an item under it already has it.</summary>
        public static string GetUniqueDepartmentName(string sName, TreeViewItem parent)
        {
            return GetFreeName(sName, sCandidate => IsNameUnderItem(parent, null, sCandidate));
        }

        /// <summary>
        /// Renames a department of the tree: false when another department under the same parent
        /// has the name; a stored department (ID above 0) gets the name in the database as well.
        /// </summary>
        public static bool UpdateDepartmentChangedName(TreeViewItem item, string sName)
        {
            string sNewName = (sName ?? string.Empty).Trim();
            if (item == null || sNewName == string.Empty || IsNameUnderItem(ItemsControl.ItemsControlFromItemContainer(item), item, sNewName))
                return false;
            int iDepartmentID = item.Tag is object[] arrTag && arrTag.Length > 0 ? clsCommon.ToInt(arrTag[0]) : 0;
            return iDepartmentID < 1 || clsCommon.SQLUpdateCommand("UPDATE department SET DepartmentName = @name WHERE DepartmentID = @id", Params("@name", sNewName, "@id", iDepartmentID));
        }
    }
}
