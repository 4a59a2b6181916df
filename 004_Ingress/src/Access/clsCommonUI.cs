using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.IngressLib;

namespace Ingress.Access
{
    /// <summary>Small screen helpers of the access screens (tab captions, time masks, tree headers).</summary>
    public static class clsCommonUI
    {
        /// <summary>A tab caption with a space either side.</summary>
        public static string sAddSpace(string text)
        {
            return " " + text + " ";
        }

        /// <summary>Gives the time boxes the input mask and display format of the system's time format.</summary>
        public static void SetTimeMask(params TextEdit[] edits)
        {
            string format = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? "HH:mm" : "hh:mm tt";
            foreach (TextEdit edit in edits)
            {
                edit.MaskType = MaskType.DateTimeAdvancingCaret;
                edit.Mask = format;
                edit.DisplayFormatString = format;
            }
        }

        /// <summary>
        /// True when no other node beside the given tree node carries the name (the name is the
        /// second element of a node's Tag).
        /// </summary>
        public static bool ValidateNameInput(TreeViewItem current, string name)
        {
            ItemsControl parent = current?.Parent as ItemsControl;
            if (parent == null)
                return true;
            foreach (object item in parent.Items)
            {
                if (item is TreeViewItem node && node != current && node.Tag is object[] tag && tag.Length > 1
                    && string.Equals(tag[1]?.ToString(), name, System.StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>The header of an access tree node that a panel renames: its image and name, with the box that renames it in place, as the tree builds them.</summary>
        public static StackPanel ShowGridHierarchy(string name, string image, bool hasCheckBox, bool isChecked)
        {
            return (StackPanel)TreeViewHelpers.ControlInvoker.populateTreeViewMenu(name, image, isChecked, false);
        }

        /// <summary>A grid column header holding a check box that reports its clicks.</summary>
        public static DataTemplate GridHeaderStyleCheckBox(bool isChecked, MouseButtonEventHandler handler)
        {
            return Ingress.Defines.CreateCheckEditTemplate(isChecked, handler);
        }
    }
}
