using System;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using Ingress.Access;

namespace TreeViewHelpers
{
    /// <summary>The ControlInvoker helpers that the access-level panels call (time boxes and tree names).</summary>
    public static partial class ControlInvoker
    {
        /// <summary>
        /// A time box's text as "hh:mm" (with its AM/PM part, if any) that Convert.ToDateTime reads:
        /// blanks of the mask count as zeros, e.g. " 8: 5" gives "08:05", "   :   " gives "00:00".
        /// </summary>
        public static string Convert_CorrectTime(string text)
        {
            string value = (text ?? string.Empty).Trim();
            string suffix = string.Empty;
            int space = value.LastIndexOf(' ');
            if (space > 0 && !char.IsDigit(value[value.Length - 1]))
            {
                suffix = " " + value.Substring(space + 1);
                value = value.Substring(0, space);
            }
            string[] parts = value.Split(':');
            int hour, minute;
            int.TryParse(parts[0].Replace(" ", "").Replace("_", ""), out hour);
            int.TryParse(parts.Length > 1 ? parts[1].Replace(" ", "").Replace("_", "") : "0", out minute);
            return hour.ToString("00") + ":" + minute.ToString("00") + suffix;
        }

        /// <summary>When the user leaves a time box (Enter or Tab), its text becomes a complete time.</summary>
        public static void SetTextEdit_MaskTimeFormat_Validation(string key, object sender)
        {
            TextEdit box = sender as TextEdit;
            if (box != null && (key == "Enter" || key == "Return" || key == "Tab"))
                box.Text = Convert_CorrectTime(box.Text);
        }

        /// <summary>True when no other node beside this one has the name (false: the name is a duplicate).</summary>
        public static bool IsDuplicate_IsTreeView(TreeViewItem node, string name)
        {
            return clsTreeViewHelper.GetTreeViewNameValidator(node, name);
        }

        /// <summary>A tree node's header holding the icon and the caption (as the access tree builds them).</summary>
        public static object populateTreeViewMenu(string text, string menuKind, bool isChecked, bool isEditing)
        {
            TreeViewItem item = clsTreeViewHelper.CreateTreeViewItem(text, menuKind, isChecked, isEditing);
            object header = item.Header;
            item.Header = null;
            return header;
        }
    }
}
