namespace Ingress.Access
{
    /// <summary>The kinds of door controller a device's ControllerFlag names.</summary>
    public static class ControllerType
    {
        public const string ADMS = "ADMS";
        public const string OHX = "OHX";
    }
}
