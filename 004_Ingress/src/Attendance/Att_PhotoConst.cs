namespace Ingress.Attendance
{
    /// <summary>The columns of a terminal's attendance photo list, by name.</summary>
    public static class Att_PhotoConst
    {
        public enum AttPhotoColumn { PIN, CaptureTime }
    }
}
