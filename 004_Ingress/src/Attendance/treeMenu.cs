using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>The state of an entry of the attendance tree, and the change of its ID.</summary>
    public static class treeMenu
    {
        /// <summary>Stored in Tag[2] of an entry: how it came to be (new) or was last changed (edited).</summary>
        public enum TreeMenuStatus
        {
            New,
            Edit
        }

        /// <summary>The entry (and, when selected, the main window's selected ID) takes the new ID.</summary>
        public static void UpdateNodeID(TreeViewItem item, string id, string kind)
        {
            if (item == null || !(item.Tag is object[] tag) || tag.Length == 0) return;
            tag[0] = clsCommon.ToInt(id);
            if (item == MainWindow.YPMBulAOhq) MainWindow.KoEB5fXsgN = clsCommon.ToInt(id);
        }
    }
}
