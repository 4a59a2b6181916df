namespace Ingress.Attendance
{
    /// <summary>
    /// Values the flexible schedule panel sets its controls and settings to: opacities of enabled
    /// and disabled rows, true and false, and the defaults of blank boxes.
    /// </summary>
    internal static class SM
    {
        public const double Op100 = 1.0;
        public const double Op50 = 0.5;
        public const bool IsTrue = true;
        public const bool IsFalse = false;
        public const string AddSecond = "AddSecond";
        public const string RoundMin30 = "30";
        public const string VR55 = "VR55";
        public const string VR61 = "VR61";
        public const string VR63 = "VR63";
    }
}
