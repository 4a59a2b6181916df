using System.Windows.Controls;
using TreeViewHelpers;

namespace Ingress.Attendance
{
    public partial class pnlPayClass
    {
        /// <summary>The attendance tree's entries: unique names among siblings, headers and renamed entries.</summary>
        private static class libTreeView
        {
            /// <summary>True when no other entry beside the given one carries the name (Tag[1]).</summary>
            public static bool TV_CheckAvailableName(TreeViewItem item, string name)
            {
                ItemsControl parent = item?.Parent as ItemsControl;
                if (parent == null) return true;
                foreach (object o in parent.Items)
                {
                    TreeViewItem sibling = o as TreeViewItem;
                    if (sibling == null || sibling == item || !(sibling.Tag is object[] tag) || tag.Length < 2) continue;
                    if (string.Equals(tag[1]?.ToString(), name, System.StringComparison.OrdinalIgnoreCase)) return false;
                }
                return true;
            }

            /// <summary>The header of an entry of the module's tree (image of its kind, the name).</summary>
            public static object TreeViewHeaderLeft(string text, string kind, bool hasCheckBox, bool isChecked)
            {
                TreeViewItem temp = ControlInvoker.CreateCustomTreeViewItem(text, "pack://application:,,,/Panoptes;component/Images/note_" + (kind == AppLib.lib.Program.const_Left_TreeView_Schedule ? "Schedule" : "PayClass") + ".png", hasCheckBox, isChecked);
                object header = temp.Header;
                temp.Header = null;
                return header;
            }

            /// <summary>After a rename: the entry shows its stored name (Tag[1]).</summary>
            public static void TV_UpdateRecord(TreeViewItem item, string id, string kind)
            {
                ControlInvoker.SetHeader_InfoByCondition(item, id, ((object[])item.Tag)[1].ToString(), false);
            }
        }
    }
}
