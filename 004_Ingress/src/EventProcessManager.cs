using AppLib.lib;

namespace Ingress
{
    /// <summary>The alarm side of a real-time event: the event's alarm sound is played.</summary>
    internal static class EventProcessManager
    {
        public static void ProcessRealTimeAlarm(string eventType, string controllerFlag)
        {
            MainWindow.SystemEvents_PlaySound(clsCommon.ToInt(controllerFlag), eventType);
        }
    }
}
