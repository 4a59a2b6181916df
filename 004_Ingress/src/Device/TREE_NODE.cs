namespace Ingress
{
    /// <summary>
    /// Node codes of wSearchDevice's tree, each named by itself.
    /// </summary>
    public static class TREE_NODE
    {
        public const string STANDALONE_DEVICE = "STANDALONE_DEVICE";
    }
}
