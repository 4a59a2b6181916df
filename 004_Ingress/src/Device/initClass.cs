namespace Ingress.Device
{
    /// <summary>The module the device screens log their errors under.</summary>
    public static class initClass
    {
        public static string ModuleCode => AppLib.IngressLib.SystemSettings.ModuleName;
    }
}
