namespace Ingress.lib
{
    /// <summary>The language keys of the payroll windows' messages, each its own name.</summary>
    internal static class PayrollData
    {
        public const string Msg_PleaseConfigure = "Msg_PleaseConfigure";
    }
}
