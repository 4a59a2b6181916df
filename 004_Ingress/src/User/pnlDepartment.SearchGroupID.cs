using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.User
{
    public partial class pnlDepartment
    {
        /// <summary>Shows the colour on the image of the department's node (Tag[0] its ID), searching the node and all below it.</summary>
        private void SearchGroupID(TreeViewItem item, string sGroupID, string sColor)
        {
            if (item.Tag is object[] tag && tag[0]?.ToString() == sGroupID && item.Header is StackPanel panel
                && panel.Children.Count > 0 && panel.Children[0] is Image image)
                image.Source = clsFuncs.ConvertColor(clsFuncs.getColorFrom(sColor));
            foreach (object child in item.Items)
                if (child is TreeViewItem node)
                    SearchGroupID(node, sGroupID, sColor);
        }
    }
}
