namespace Ingress.Attendance
{
    /// <summary>The error log's mode that the import windows write their errors under (its own name as text).</summary>
    public static class clsGeneral
    {
        public const string WRT_ERR_MODE = "WRT_ERR_MODE";
    }
}
