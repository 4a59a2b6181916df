using System.IO;

namespace Ingress.Properties
{
    /// <summary>
    /// The program's resources (its Resources.resx is not in the first commit): the texts stand
    /// under their own names, which the callers pass on to the language lookup; the sound is a
    /// blank placeholder embedded beside this file.
    /// </summary>
    internal static class Resources
    {
        public static string Message_Colon => ": ";
        public static string MessageCaption => "MessageCaption";
        public static string MessageProceedClose => "MessageProceedClose";
        public static string ReleaseNote => "ReleaseNote";
        public static string Display_TimeZone_StartTiemGreaterOrEqualEndTime => "Display_TimeZone_StartTiemGreaterOrEqualEndTime";
        public static string STR_5 => "STR_5";
        public static string STR_6 => "STR_6";

        public static Stream Windows_Foreground =>
            typeof(Resources).Assembly.GetManifestResourceStream("Ingress.Properties.Windows_Foreground.wav");
    }
}
