namespace Ingress.Attendance
{
    /// <summary>The kind of change a schedule's audit entry records.</summary>
    public enum AuditType
    {
        UPDATE
    }
}
