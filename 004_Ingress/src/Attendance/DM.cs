namespace Ingress.Attendance
{
    /// <summary>
    /// The true and false of a schedule's on/off settings.
    /// </summary>
    internal static class DM
    {
        public const string True = "1";
        public const string False = "0";
    }
}
