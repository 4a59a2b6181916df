namespace Ingress.User
{
    /// <summary>The kinds of terminal (DeviceInfo.DeviceType) that the user import reads differently.</summary>
    public static class DeviceMemberModel
    {
        public const string HIK = "HIK";
        public const string AX = "AX";
        public const string WDMS = "WDMS";
        public const string ACF = "ACF";
    }
}
