using System.Windows.Controls;

namespace Ingress.Access
{
    /// <summary>Tree helpers of the access screens.</summary>
    public static class clsAccessFuncs
    {
        /// <summary>True when no other node beside the given one carries the name (the name is the second element of a node's Tag).</summary>
        public static bool GetUsedZoneSchedule(TreeViewItem node, string name)
        {
            return clsCommonUI.ValidateNameInput(node, name);
        }

        /// <summary>The header of an access tree node: its image and name, with the box that renames it in place.</summary>
        public static StackPanel GetHeader(string name, string image, bool hasCheckBox, bool isChecked)
        {
            return clsCommonUI.ShowGridHierarchy(name, image, hasCheckBox, isChecked);
        }
    }
}
