namespace Ingress
{
    /// <summary>
    /// Kinds pnlDevice's audit trail and tree use: RecType names the kind of change it records.
    /// </summary>
    public static class clsGeneralFx
    {
        public enum RecType
        {
            Updated,
            New,
            Delete
        }

        public enum TreeViewItemType
        {
            Device
        }

        public enum SystemModule
        {
            AccessControlSystem
        }

        /// <summary>The header of a device tree node: its image and its name.</summary>
        public static System.Windows.Controls.StackPanel GenerateTreeViewHeader(string image, string text)
        {
            return TreeViewHelpers.ControlInvoker.CreateHeader(image, text, false, true, false);
        }

        public enum DeviceVendor
        {
            Suprema,
            Unknown
        }
    }
}
