namespace AppLib.Constants.Ingress
{
    /// <summary>The module names that SystemSettings.ModuleName is compared with.</summary>
    public static class ModuleType
    {
        public const string MODULE_TYPE_DEVICE_MANAGEMENT = "MODULE_TYPE_DEVICE_MANAGEMENT";
    }
}
