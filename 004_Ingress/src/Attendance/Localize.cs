namespace Ingress.Attendance
{
    /// <summary>Texts that the export window passes to the error log and the message box.</summary>
    internal static class Localize
    {
        public const string MsgErrorLoad = "MsgErrorLoad";
        public const string MsgErrorMessage = "MsgErrorMessage";
    }
}
