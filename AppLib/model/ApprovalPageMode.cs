namespace AppLib.model
{
    /// <summary>The screen whose approval ranges are asked for.</summary>
    public enum ApprovalPageMode
    {
        Attendance
    }
}
