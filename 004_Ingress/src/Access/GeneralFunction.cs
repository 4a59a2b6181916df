using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using TreeViewHelpers;

namespace Ingress.Access
{
    /// <summary>The time-box and tree-name helpers of the door time zone panel (pnlTZ).</summary>
    public static class GeneralFunction
    {
        /// <summary>Puts a time box back to its empty mask (e.g. "   :   ").</summary>
        public static void TimeZone_SetDefaultValue(TextEdit box, string value)
        {
            box.Text = value;
        }

        /// <summary>The time of another day's box, complete ("hh:mm"), for copying it to this day.</summary>
        public static string TimeZone_UpdateTimeZone(string time)
        {
            return ControlInvoker.Convert_CorrectTime(time);
        }

        /// <summary>When the user leaves a time box (Enter or Tab), its text becomes a complete time.</summary>
        public static void TimeZone_CheckInput(string key, object sender)
        {
            ControlInvoker.SetTextEdit_MaskTimeFormat_Validation(key, sender);
        }

        /// <summary>True when no other node beside this one has the name (false: the name is taken).</summary>
        public static bool IsNameExist(TreeViewItem node, string name)
        {
            return clsTreeViewHelper.GetTreeViewNameValidator(node, name);
        }

        /// <summary>A tree node's header holding the icon and the caption.</summary>
        public static object GetHeaderContent(string text, string icon, bool isChecked, bool isEditing)
        {
            return ControlInvoker.populateTreeViewMenu(text, icon, isChecked, isEditing);
        }
    }
}
