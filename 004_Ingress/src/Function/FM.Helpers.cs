using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress.Functions
{
    partial class FM
    {
        /// <summary>Whether a clocking type's stored name is the default text or the user's own (UpdateSystemClockingTypeName).</summary>
        private static class DefTxt
        {
            public const string DefaultContent = "DefaultContent";
            public const string CustomContent = "CustomContent";
        }

        /// <summary>The brush of a colour name or code ("Black", "#FF0000"), or of a false-log colour ID that the settings page stores ("4").</summary>
        private static SolidColorBrush GetBrushFromString(string color)
        {
            if (int.TryParse(color, out _)) return Common.clsHelper.GetColor2(color);
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
        }

        /// <summary>The check box in a tree node's header.</summary>
        private static CheckBox GetChildNode(TreeViewItem item)
        {
            return TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(item);
        }
    }
}
