using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>The attendance tree's entries.</summary>
    public static class TreeviewHelper
    {
        /// <summary>The entry's tooltip shows its ID under the given label, e.g. "Schedule ID: 5".</summary>
        public static void Treeview_UpdateNodeTooltip(TreeViewItem item, string id, string label)
        {
            if (item != null) item.ToolTip = label + ": " + id;
        }
    }
}
