using System;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using TreeViewHelpers;

namespace Ingress
{
    /// <summary>
    /// The helpers the transfer to the cloud server uses: its caption and style names, its tree
    /// of devices (on the tree view helpers) and the time of its status lines.
    /// </summary>
    public partial class wSyncAdms
    {
        private static class wSyncWithAttendanceSoftWare
        {
            public const string Caption = "wSyncWithAttendanceSoftWare";
        }

        /// <summary>The name a status line carries when it is the device's heading.</summary>
        private static class TransferScript
        {
            public const string DeviceStyleName = "DeviceStyleName";
        }

        private static class AppFunctions
        {
            public static void SetDefaultLanguage(FrameworkElement element)
            {
                clsFuncs.RegisterLocalizationSource(element);
            }

            public static TreeViewItem CreateTreeViewItem(string image, string text, bool hasCheckBox, bool isEnabled, bool isChecked)
            {
                return new TreeViewItem { Header = ControlInvoker.CreateCheckBoxPanel(image, text, hasCheckBox, isEnabled, isChecked), IsExpanded = true };
            }

            public static StackPanel CreateTreeViewItemHeader(string image, string text, bool hasCheckBox, bool isEnabled)
            {
                return ControlInvoker.BasicSetCheckBoxControl(image, text, hasCheckBox, isEnabled);
            }

            public static void TreeViewItemAddParentItems(TreeViewItem item, int count, string caption)
            {
                ControlInvoker.SetNodeCount(item, count, caption);
            }
        }
    }

    /// <summary>The time of a status line, in the chosen time format.</summary>
    internal static class DateTimeStatusExtensions
    {
        public static string Process_Time(this DateTime value)
        {
            return clsFuncs.Process_Time(value);
        }
    }
}
