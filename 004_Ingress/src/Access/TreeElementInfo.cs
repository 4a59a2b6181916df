namespace Ingress.Access
{
    /// <summary>The kinds of node in the door and device trees (each has its own image).</summary>
    public enum TreeElementInfo
    {
        DeviceType,
        DoorIN,
        DoorOUT,
        Device,
        Palm,
        iComm
    }
}
