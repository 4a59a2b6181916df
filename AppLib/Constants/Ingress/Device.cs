namespace AppLib.Constants.Ingress
{
    /// <summary>Text keys of the device screens.</summary>
    public static class Device
    {
        public const string Zone_TimerUnit = "Zone_TimerUnit";
    }
}
