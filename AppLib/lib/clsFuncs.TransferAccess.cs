using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace AppLib.lib
{
    /// <summary>What the access transfer window (winTransferAccess) needs: its culture and its tree's check boxes.</summary>
    public static partial class clsFuncs
    {
        /// <summary>The window takes the program's culture (its formats and text direction).</summary>
        public static void InitializeCultureConstants(FrameworkElement element)
        {
            element.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            element.FlowDirection = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>
        /// The root item and its items get their check boxes (ticked or not by the user); a root
        /// with no items gets instead one disabled item with the translated text of sAbsentKey.
        /// </summary>
        public static void CheckOnOffAbsentTreeviewItem(TreeViewItem root, int iCount, string sAbsentKey)
        {
            if (iCount == 0)
            {
                root.Items.Add(new TreeViewItem { Header = PopulateMultilangual(sAbsentKey), IsEnabled = false });
                return;
            }
            AddHeaderCheckBox(root);
            foreach (object objChild in root.Items)
                AddHeaderCheckBox(objChild as TreeViewItem);
        }

        private static void AddHeaderCheckBox(TreeViewItem item)
        {
            if (item?.Header is Panel panel && Tree_GetCheckbox(item) == null)
                panel.Children.Insert(0, new CheckBox { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 4, 0) });
        }
    }
}
