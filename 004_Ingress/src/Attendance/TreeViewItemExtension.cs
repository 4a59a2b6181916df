using System.Linq;
using System.Windows.Controls;
using TreeViewHelpers;

namespace Ingress.Attendance
{
    /// <summary>
    /// The department tree's check-box nodes of SelectDepartment: a header with a check box and a
    /// caption that can carry a count.
    /// </summary>
    public static class TreeViewItemExtension
    {
        public static TreeViewItem AddHeaderCheckbox(this TreeViewItem item, string text, string name, bool isEnabled, bool isChecked)
        {
            item.Header = ControlInvoker.CreateCheckBoxPanel(null, text, true, isEnabled, isChecked);
            item.Name = name;
            return item;
        }

        // The caption gets the count and its unit, e.g. "Sales (6 人)".
        public static TreeViewItem AddHeaderCheckboxCount(this TreeViewItem item, int count, string unit)
        {
            TextBlock caption = (item.Header as Panel)?.Children.OfType<TextBlock>().FirstOrDefault();
            if (caption != null) caption.Text = caption.Text + " (" + count + " " + unit + ")";
            return item;
        }

        public static void CheckAllChildItemCheckbox(TreeViewItem item, bool isChecked)
        {
            clsUICommon.SelectAllChildItem(item, isChecked);
        }

        public static void UpdateParentItem(TreeViewItem item)
        {
            clsUICommon.SelectParentCheck(item);
        }
    }
}
