// Stand-in for VideoOS.Platform.HasChildren: whether an item has children.
namespace VideoOS.Platform
{
    public enum HasChildren
    {
        No,
        Yes
    }
}
