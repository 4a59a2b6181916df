using System;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;

namespace Ingress
{
    /// <summary>
    /// The main window's members that the access, door and device screens name and that no other
    /// piece declares.
    /// </summary>
    public partial class MainWindow
    {
        // The function panel the access screens dock their detail panels into.
        internal static LayoutPanel doclayFuncPanel => Current.Tool1;

        // The door chosen in the door tree (cleared by screens that have no door nodes).
        internal static string m_iSelectedDoor = string.Empty;

        // Tag[3] of the device tree's root node (DeviceManagement.LoadTreeView).
        internal const string DeviceRootMenu = "4502";

        // The first part of a device group's stored path.
        internal static string strmachinename => Environment.MachineName;

        // The "Name" column header text in the current language.
        internal static TextBlock oTxtName => new TextBlock { Text = AppLib.lib.clsLanguage.Name };

        // The unit whose blink-light command ran last (named in the door panel's load error).
        internal static string sUnitBlinkLight = string.Empty;

        // The ESS module and the roles whose visual-map alarms go to the monitoring page.
        internal const string ESSEMSModuleName = "ESSEMSModuleName";
        internal const string ESSRoleName = "ESSRoleName";
        internal const string ESSPLUSUserRole = "ESSPLUSUserRole";

        // The node kinds that AddTreeNode's first argument names ("Zone,<zone type>").
        internal static class Node
        {
            internal const string Zone = AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE;
        }

        /// <summary>The header of a new module tree node: the icon of its node kind and its text.</summary>
        internal static StackPanel AddTreeNode(string nodeKind, string text)
        {
            return Ingress.Modules.TreeViewHelper.CreateItemHeader("Bitmaps/" + nodeKind.Split(',')[0] + ".bmp", text);
        }
    }
}
