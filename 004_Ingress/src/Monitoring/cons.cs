namespace Ingress.Monitoring
{
    /// <summary>
    /// The door states that clsFuncs.GetDoorStatusByDoorID reports for a door (its last state
    /// event), by which the monitor chooses a door's buttons and context menu.
    /// </summary>
    public static class cons
    {
        public const string FullReadySecMode = "FullReadySecMode";
        public const string ClosedSecMode = "ClosedSecMode";
        public const string DoorLock = "DoorLock";
        public const string DoorClose = "DoorClose";
        public const string AlarmOpen = "AlarmOpen";
        public const string NormalOpen = "NormalOpen";
        public const string ExitRequestOpen = "ExitRequestOpen";
    }
}
