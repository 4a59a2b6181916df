namespace AppLib.IngressLib
{
    /// <summary>The licence state of this run: whether the device licence was changed or reset.</summary>
    public static class Prop
    {
        public static bool isChangeLicenseDevice = false;
        public static bool isResetLicense = false;
    }
}
