namespace Ingress.Attendance
{
    /// <summary>How a mobile terminal's punch was verified, from its photo file's name.</summary>
    public enum FingerAttendSeg
    {
        CardOnly,
        LOCATION,
        FACE
    }
}
