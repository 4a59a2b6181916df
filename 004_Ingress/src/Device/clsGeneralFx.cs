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

        public enum DeviceVendor
        {
            Suprema,
            Unknown
        }
    }
}
