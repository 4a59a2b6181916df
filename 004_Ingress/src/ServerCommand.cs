namespace Ingress
{
    /// <summary>
    /// The commands that the application server sends the main window ("command-argument"; the
    /// number comes first), as MainWindow.ListenForServerSignal_TaskStart handles them.
    /// </summary>
    internal enum ServerCommand
    {
        TurnOffAlarm,
        TurnOnAlarm,
        UserVerify,
        ChangeServerConfig,
        ChangeDB,
        RemoteEvent,
        RefreshDoorStatus,
        DoorEvent,
        DoorEvent2Email,
        DeviceEvent,
        RefreshControllerDoor,
        ServerReady,
        Ping,
        EventLogCountdown,
        GapPeriodAlarm_Stop,
        DatabaseConnectionError,
        DatabaseConnectOK,
        FailedSendEmail
    }
}
