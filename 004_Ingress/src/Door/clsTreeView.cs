namespace Ingress
{
    /// <summary>Node kinds kept at index 3 of a door tree item's Tag.</summary>
    public static class clsTreeView
    {
        public const string Door = "Door";
        public const string DoorGroupAll = "DoorGroupAll";
    }
}
