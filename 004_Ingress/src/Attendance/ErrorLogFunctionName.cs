namespace Ingress.Attendance
{
    /// <summary>Texts that the export window passes to the error log and the message box.</summary>
    internal static class ErrorLogFunctionName
    {
        public const string Attendance_ModuleWindow = "Attendance_ModuleWindow";
    }
}
