namespace Ingress.Device
{
    /// <summary>Language keys of the device audit entries.</summary>
    public static class LanguageCode
    {
        public const string serial_no = "serial_no";
    }
}
