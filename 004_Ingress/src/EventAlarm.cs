namespace Ingress
{
    /// <summary>
    /// How the main window announces one event type (MainWindow.InitializeEventsSound,
    /// SystemEvents_PlaySound): of a door controller (flag 0) or a terminal (1), its priority,
    /// its sound (0 none), how often it plays and whether an e-mail goes out.
    /// </summary>
    internal class EventAlarm
    {
        public int Priority { get; set; }
        public int EventType_ControllerFlag { get; set; }
        public string EventTypeID { get; set; }
        public int PlayCount { get; set; }
        public int SoundID { get; set; }
        public int SendEmailFlag { get; set; }
    }
}
