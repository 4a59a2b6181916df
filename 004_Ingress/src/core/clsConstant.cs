namespace Ingress.core
{
    /// <summary>
    /// The codes the TCMS import reads and writes: the source's in/out mode of a punch, the
    /// check type a punch gets here (as the terminals write it: 0 in, 1 out), and the state a
    /// device it adds starts in.
    /// </summary>
    internal static class clsConstant
    {
        public const string LogType_IN = "LogType_IN";
        public const string AttendanceLogType_IN = "0";
        public const string AttendanceLogType_OUT = "1";

        public enum enumDeviceStatus
        {
            Unknown
        }
    }
}
