namespace AppLib
{
    /// <summary>The approval state of attendance that the overtime passes take.</summary>
    public enum DisplayAttendanceApproval
    {
        Approve
    }
}
