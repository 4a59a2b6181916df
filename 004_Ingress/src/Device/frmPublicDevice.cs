namespace Ingress.Device
{
    /// <summary>The language keys of the device screens' shared messages.</summary>
    public static class frmPublicDevice
    {
        public static class str
        {
            public const string Sys_ThisDevice = "Sys_ThisDevice";
            public const string Sys_IsExistingAs = "Sys_IsExistingAs";
        }
    }
}
