namespace Ingress.systemsetting
{
    /// <summary>
    /// What pnlVisitorRole lists: status "V" is the visitor roles, any other the vehicle types.
    /// </summary>
    public static class VisitorRole
    {
        public const string MenuRole_General = "V";
        public const string MenuRole_VisitorType = "MenuRole_VisitorType";
    }
}
