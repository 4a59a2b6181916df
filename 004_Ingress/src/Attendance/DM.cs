namespace Ingress.Attendance
{
    /// <summary>
    /// The true and false of a schedule's on/off settings.
    /// </summary>
    internal static class DM
    {
        public const bool True = true;
        public const bool False = false;
    }
}
