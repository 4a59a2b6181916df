using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>The attendance tree's entries.</summary>
    public static class CommonMethod
    {
        /// <summary>The entry's tooltip shows its ID after the label, e.g. "Schedule ID: 5".</summary>
        public static void AddToolTip(TreeViewItem item, string id, string label)
        {
            if (item != null) item.ToolTip = label + id;
        }
    }
}
