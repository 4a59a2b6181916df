// Stand-in for VideoOS.Platform.FolderType: whether an item is a folder.
namespace VideoOS.Platform
{
    public enum FolderType
    {
        No,
        UserDefined
    }
}
