namespace Ingress
{
    public partial class pnlTemplatePayrollSQL
    {
        /// <summary>
        /// The stored values of the payroll template's options: a ticked export (overtime, leave,
        /// short hours) and the chosen kind of ID (user ID or employment ID) are stored as "1".
        /// </summary>
        private static class Constants
        {
            public const string EXPORT_OT = "1";
            public const string EXPORT_LEAVE = "1";
            public const string EXPORT_SHORT = "1";
            public const string USERID = "1";
            public const string EMPLOYEMENTID = "1";
        }
    }
}
