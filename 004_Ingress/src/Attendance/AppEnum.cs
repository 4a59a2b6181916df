namespace Ingress.Attendance
{
    /// <summary>The stored procedures the module calls through clsAppDBHandler.</summary>
    public static class AppEnum
    {
        public enum StoreProcedure
        {
            usp_Roster
        }
    }
}
