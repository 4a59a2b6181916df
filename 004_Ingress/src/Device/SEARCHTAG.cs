namespace Ingress
{
    /// <summary>
    /// The node types pnlGroup searches the device tree for (as the tree tags them): a device and
    /// a top-level group.
    /// </summary>
    public static class SEARCHTAG
    {
        public const string DEVICE = clsMapping.NodeType_Device;
        public const string DEVICEGROUP = clsMapping.NodeType_All;
    }
}
