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

        /// <summary>The header of a device tree node: its image and its name (with the edit box its rename finds).</summary>
        public static object GenerateTreeViewHeader(string image, string text)
        {
            return Modules.TreeViewHelper.BuildTreeViewHeader(image, text);
        }

        public enum DeviceVendor
        {
            Suprema,
            Unknown
        }
    }
}
