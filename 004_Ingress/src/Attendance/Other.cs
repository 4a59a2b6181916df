namespace Ingress.Attendance
{
    /// <summary>Values the payroll windows store for their user choice.</summary>
    internal static class Other
    {
        /// <summary>Stored instead of a user list when every user is chosen.</summary>
        public const string Report_Default_EmpNoAll = "All";
    }
}
